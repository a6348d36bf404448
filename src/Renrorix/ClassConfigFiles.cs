using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	/// <summary>
	/// Configuration file: a .txt with one device command per line (blank lines and lines starting
	/// with ';' or '#' are skipped), sent one by one.
	/// </summary>
	public class ClassConfigFiles
	{
		/// <summary>
		/// Picks a .txt (Load button of the config panel) and sends it.
		/// </summary>
		public static void LoadFileDialog(usrRenrorix usr)
		{
			try
			{
				using (OpenFileDialog dlg = new OpenFileDialog { Filter = "Config file (*.txt)|*.txt|All files|*.*" })
				{
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						StartLoadFile(usr.UsrConfigFile1.btnLoad, dlg.FileName, usr.M5Dut, usr, true, usr.UsrConfigFile1.pbarTot, usr.UsrConfigFile1.lblcmdTot);
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Sends the file's commands on a worker thread, the button disabled meanwhile; progress in
		/// bar and label; with console, each command and its answer are shown there. Answers with an
		/// error code (nnn:) are counted and shown at the end.
		/// </summary>
		public static Thread StartLoadFile(Button btn, string path, LibM5.ClassM5Dut m5dut, usrRenrorix usr, bool console, SPB.SmoothProgressBar pbar, Label lbl)
		{
			LibM5.Safe.Control.Enabled(false, btn);
			Thread th = new Thread(() => Invia(btn, path, m5dut, usr, console, pbar, lbl)) { IsBackground = true };
			th.Start();
			return th;
		}

		private static void Invia(Button btn, string path, LibM5.ClassM5Dut m5dut, usrRenrorix usr, bool console, SPB.SmoothProgressBar pbar, Label lbl)
		{
			try
			{
				string[] cmds = File.ReadAllLines(path).Select(x => x.Trim()).Where(x => x.Length > 0 && !x.StartsWith(";") && !x.StartsWith("#")).ToArray();
				int errori = 0;
				usr.ScriviConsole("Config file " + Path.GetFileName(path) + ": " + cmds.Length + " commands");
				for (int i = 0; i < cmds.Length; i++)
				{
					string rx = "", err = "", tx = LibM5.ClassAcode.AccodaPwdIfNoL0(cmds[i]);
					bool ok = m5dut.SendAsyncWait(tx, ref rx, null, ref err);
					rx = ok ? LibM5.ClassAcode.TogliRxOkAcode(tx, rx) : "Error: " + err;
					errori += ok ? rx.Split(';').Count(a => Regex.IsMatch(a.Trim(), @"^\d{3}:")) : 1;
					if (console)
					{
						usr.ScriviConsole("> " + cmds[i] + "   " + rx);
					}
					pbar.Value = (i + 1) * 100 / cmds.Length;
					LibM5.Safe.Control.Text((i + 1) + "/" + cmds.Length + " " + cmds[i], lbl);
				}
				string fine = Path.GetFileName(path) + ": " + cmds.Length + " commands, " + errori + " errors";
				LibM5.Safe.Control.Text(fine, lbl);
				usr.ScriviConsole(fine);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				LibM5.Safe.Control.Text("Config file error: " + eex.Message, lbl);
				ProjectData.ClearProjectError();
			}
			LibM5.Safe.Control.Enabled(true, btn);
		}
	}
}
