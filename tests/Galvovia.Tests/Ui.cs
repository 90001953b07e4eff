using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// WinForms wants one STA thread: every test runs its body there, one at a time
public static class Ui
{
	private static readonly object gate = new object();

	public static void Run(Action body)
	{
		// xUnit may run test classes in parallel; the lock keeps every caller waiting for the UI
		// thread in use.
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
					// Caught here and rethrown on the caller, because an exception left unhandled
					// on this thread would end the test process instead of failing the test.
					err = e;
				}
				finally
				{
					// Every form is disposed, pass or fail, so the next test starts with none
					// open; Answering treats forms already open as known.
					foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
					{
						f.Dispose();
					}
				}
			});
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			// A dialog nobody answers would block forever; after 120 s the test fails instead.
			if (!t.Join(TimeSpan.FromSeconds(120)))
			{
				throw new TimeoutException("the test's UI thread did not finish");
			}
			if (err != null)
			{
				// The original stays as InnerException, so its stack trace is kept.
				throw new Exception("on the UI thread: " + err.Message, err);
			}
		}
	}

	// a new main window on a new project, as Program.Main makes it
	public static MELDANO.MainForm NewMainForm()
	{
		MELDANO.MainForm mf = new MELDANO.MainForm();
		// Box adds its panels to GCM.mf, so it has to point at this form.
		GCM.mf = mf;
		mf.Show();
		// Lets pending load and layout messages run before the test inspects the form.
		Application.DoEvents();
		return mf;
	}

	// runs `action`; each modal dialog it opens is handed to `answer` (in order), which closes it.
	// Returns the texts of the dialogs (their title and labels).
	public static List<string> Answering(Action action, params Action<Form>[] answer)
	{
		List<string> seen = new List<string>();
		int next = 0;
		// Forms open before the action are never answered.
		HashSet<Form> known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		// A WinForms timer ticks on this thread, also inside a dialog's modal loop, so it can
		// close dialogs while the action is blocked in ShowDialog.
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
					// Dialogs beyond the given answers are cancelled, so the action cannot hang.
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

	/// <summary>
	/// Depth-first, each control before its children, at every depth.
	/// </summary>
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

	// calls the method `name` of `target` (or of a base class); a handler called without arguments gets (target, EventArgs.Empty)
	public static object Call(object target, string name, params object[] args)
	{
		// The first type up the chain that declares the name wins; overloads within one type make
		// GetMethod throw AmbiguousMatchException.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (m != null)
			{
				return m.Invoke(target, args.Length == 0 && m.GetParameters().Length == 2 ? new object[] { target, EventArgs.Empty } : args);
			}
		}
		throw new MissingMethodException(name);
	}

	public static object Get(object target, string field)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				return f.GetValue(target);
			}
		}
		throw new MissingFieldException(field);
	}

	public class Built
	{
		public ModelProject prj;
		public ModelNode usy, man, req, req3, dpr, opt, arg, req2, evd;
	}

	// a project with every kind of node: prj -> usy -> man -> (req "pump" -> dpr -> opt -> arg -> (req2, evd)), req3
	public static unsafe Built Build(MELDANO.MainForm mf)
	{
		Built p = new Built();
		// Nodes are added before the tree and panel are filled, so both show them.
		p.prj = Module1.get_project(mf.rp_ptr);
		p.usy = Module1.add_node(p.prj, NodeKind.UserStory, p.prj);
		p.man = Module1.add_node(p.prj, NodeKind.Mandate, p.usy);
		p.req = Module1.add_node(p.prj, NodeKind.Requirement, p.man);
		p.req.subject = "pump";
		p.req3 = Module1.add_node(p.prj, NodeKind.Requirement, p.man);
		p.dpr = Module1.add_node(p.prj, NodeKind.DesignProblem, p.req);
		p.opt = Module1.add_node(p.prj, NodeKind.Option, p.dpr);
		p.arg = Module1.add_node(p.prj, NodeKind.Argument, p.opt);
		p.req2 = Module1.add_node(p.prj, NodeKind.Requirement, p.arg);
		p.evd = Module1.add_node(p.prj, NodeKind.Evidence, p.arg);
		mf.populate_mainTreeView();
		mf.populate_mainPanel(false);
		return p;
	}

	// a box of its own, on a panel of its own (the handlers rebuild the main panel)
	public static unsafe objBox Box(ModelNode n)
	{
		Panel pnl = new Panel();
		GCM.mf.Controls.Add(pnl);
		return Helpers.create_obj_box(n.node, pnl, GCM.w_box, GCM.h_box, 10, 10);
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
