using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace MELDANO
{
	public partial class MainForm
	{
		// asks the licence server to renew the licence and shows its answer.
		// No licence is made here: the program stays unlicensed unless the server
		// hands out one that can be verified, and this version knows no way to verify one.
		private void renew_license()
		{
			string url = Module1.licence_server_url();
			string answer = null;
			HttpStatusCode status = 0;
			try
			{
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(url), "renew"));
				req.Method = "POST";
				req.Timeout = 5000;
				req.ContentType = "application/json";
				byte[] body = Encoding.UTF8.GetBytes("{\"product\":\"Galvovia\"}");
				req.ContentLength = body.Length;
				using (Stream s = req.GetRequestStream())
				{
					s.Write(body, 0, body.Length);
				}
				using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
				{
					status = resp.StatusCode;
					answer = Module1.read_answer(resp);
				}
			}
			catch (WebException we)
			{
				HttpWebResponse resp = we.Response as HttpWebResponse;
				if (resp == null)
				{
					using (var mb = new AppMessageBoxError("The licence server could not be reached:\n\n" + we.Message))
					{
					}
					apply_lic_view(false);
					GC.KeepAlive(this);
					return;
				}
				status = resp.StatusCode;
				answer = Module1.read_answer(resp);
				resp.Close();
			}
			catch (Exception ex)
			{
				using (var mb = new AppMessageBoxError("The licence could not be renewed:\n\n" + ex.Message))
				{
				}
				apply_lic_view(false);
				GC.KeepAlive(this);
				return;
			}

			string reason = Module1.licence_reason(answer);
			if (status == HttpStatusCode.OK)
			{
				using (var mb = new AppMessageBoxInfo("The licence server answered, but its answer is no licence that can be verified:\n\n" + reason))
				{
				}
			}
			else
			{
				using (var mb = new AppMessageBoxError("The licence server refused the licence:\n\n" + reason))
				{
				}
			}
			apply_lic_view(false);
			GC.KeepAlive(this);
		}
	}
}

internal unsafe partial class Module1
{
	// the "licence_server" setting of Galvovia.exe.config (App.config); without it the server cannot be reached
	internal static string licence_server_url()
	{
		return ConfigurationManager.AppSettings["licence_server"];
	}

	// true when the licence server's host answers a TCP connect within 2 s
	internal static bool has_internet_access()
	{
		try
		{
			Uri u = new Uri(licence_server_url());
			using (TcpClient c = new TcpClient())
			{
				var t = c.ConnectAsync(u.Host, u.Port);
				return t.Wait(2000) && c.Connected;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}

	internal static string read_answer(WebResponse resp)
	{
		using (StreamReader r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
		{
			return r.ReadToEnd();
		}
	}

	// the "reason" of a JSON answer, or the answer's plain text
	internal static string licence_reason(string answer)
	{
		if (string.IsNullOrEmpty(answer))
		{
			return "(no reason given)";
		}
		Match m = Regex.Match(answer, "\"reason\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"");
		return m.Success ? Regex.Unescape(m.Groups[1].Value) : answer.Trim();
	}
}
