/*
 * Enables visual styles, stores the main form in GCM.mf, then runs its message loop.
 */
using System;
using System.Windows.Forms;

namespace MELDANO
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault( false );
			MainForm mf = new MainForm();
			GCM.mf = mf;
			Application.Run( mf );
		}
	}
}
