using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// WinForms wants one STA thread: every test runs its body there, one at a time
public static class Ui
{
	private static readonly object gate = new object();

	public static void Run(Action body)
	{
		lock (gate)
		{
			Exception err = null;
			Thread t = new Thread(() =>
			{
				try
				{
					body();
				}
				catch (Exception e)
				{
					err = e;
				}
				finally
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
					{
						f.Dispose();
					}
				}
			});
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			if (!t.Join(TimeSpan.FromSeconds(120)))
			{
				throw new TimeoutException("the test's UI thread did not finish");
			}
			if (err != null)
			{
				throw new Exception("on the UI thread: " + err.Message, err);
			}
		}
	}

	// a new main window on a new project, as Program.Main makes it
	public static MELDANO.MainForm NewMainForm()
	{
		MELDANO.MainForm mf = new MELDANO.MainForm();
		GCM.mf = mf;
		mf.Show();
		Application.DoEvents();
		return mf;
	}

	// runs `action`; each modal dialog it opens is handed to `answer` (in order), which closes it.
	// Returns the texts of the dialogs (their title and labels).
	public static List<string> Answering(Action action, params Action<Form>[] answer)
	{
		List<string> seen = new List<string>();
		int next = 0;
		HashSet<Form> known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		timer.Interval = 50;
		timer.Tick += (s, e) =>
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
			{
				if (known.Contains(f) || !f.Visible || !f.Modal)
				{
					continue;
				}
				known.Add(f);
				seen.Add(TextOf(f));
				if (next < answer.Length)
				{
					answer[next++](f);
				}
				else
				{
					f.DialogResult = DialogResult.Cancel;
				}
			}
		};
		timer.Start();
		try
		{
			action();
		}
		finally
		{
			timer.Stop();
			timer.Dispose();
		}
		return seen;
	}

	public static string TextOf(Control c)
	{
		string s = c.Text;
		foreach (Control k in c.Controls)
		{
			s += "\n" + TextOf(k);
		}
		return s;
	}

	public static IEnumerable<T> All<T>(Control c) where T : Control
	{
		foreach (Control k in c.Controls)
		{
			if (k is T t)
			{
				yield return t;
			}
			foreach (T d in All<T>(k))
			{
				yield return d;
			}
		}
	}

	// dialog answers
	public static Action<Form> Press(DialogResult r)
	{
		return f => f.DialogResult = r;
	}

	public static Action<Form> Type(string text)
	{
		return f =>
		{
			All<TextBox>(f).First().Text = text;
			f.DialogResult = DialogResult.OK;
		};
	}

	public static Action<Form> Choose(int index)
	{
		return f =>
		{
			All<ComboBox>(f).First().SelectedIndex = index;
			f.DialogResult = DialogResult.OK;
		};
	}
}
