using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	/// <summary>
	/// Compares the installed version with the one published at the update address in the
	/// settings. The address holds "version.txt": the latest version on its first line and the
	/// name of its setup file on the second.
	/// </summary>
	public class ClassAggiorna
	{
		private readonly Form form;

		public ClassAggiorna(LibM5.ClassM5Dut m5dut, Form form)
		{
			this.form = form;
		}

		public static string IndirizzoAggiornamenti()
		{
			return Interaction.GetSetting("Renrorix", "Update", "Address", "http://127.0.0.1:8765/");
		}

		/// <summary>
		/// True when the published version is newer than the installed one.
		/// </summary>
		public static bool IsNuova(string pubblicata, string installata)
		{
			return new Version(pubblicata.Trim()) > new Version(installata.Trim());
		}

		private static string[] LeggiPubblicata()
		{
			using (var wc = new WebClient())
			{
				return wc.DownloadString(IndirizzoAggiornamenti() + "version.txt").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		/// <summary>
		/// Help > Check updates: always answers, the menu item is disabled meanwhile.
		/// </summary>
		public void StartAggiorna(ToolStripMenuItem item)
		{
			item.Enabled = false;
			ThreadPool.QueueUserWorkItem(o =>
			{
				Verifica(false);
				LibM5.Safe.TooStripEnabled(true, item, form);
			});
		}

		/// <summary>
		/// The check at start: it speaks only when there is something newer.
		/// </summary>
		public void StartVerificaAggSilent(bool b)
		{
			ThreadPool.QueueUserWorkItem(o => Verifica(true));
		}

		private void Verifica(bool silenzioso)
		{
			try
			{
				string[] pub = LeggiPubblicata();
				string installata = LibPaths.GestioneVersioneCompilazione.GetVersionString();
				if (IsNuova(pub[0], installata))
				{
					if (LibM5.TopMostMessageBox.Show("Version " + pub[0] + " is available (installed " + installata + ").\r\nDownload it?", "Renrorix update", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						string dest = Path.Combine(LibPaths.ClassPATH.DirDownload(), pub[1]);
						Directory.CreateDirectory(LibPaths.ClassPATH.DirDownload());
						using (var wc = new WebClient())
						{
							wc.DownloadFile(IndirizzoAggiornamenti() + pub[1], dest);
						}
						LibM5.TopMostMessageBox.Show("Saved in " + dest, "Renrorix update", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				else if (!silenzioso)
				{
					LibM5.TopMostMessageBox.Show("Renrorix is up to date (" + installata + ").", "Renrorix update", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				if (!silenzioso)
				{
					LibM5.TopMostMessageBox.Show("Cannot check updates: " + ex.Message, "Renrorix update", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				ProjectData.ClearProjectError();
			}
		}
	}

	/// <summary>
	/// Help > About: name, version and what the program is.
	/// </summary>
	public class DialogAbout : Form
	{
		public DialogAbout()
		{
			Text = "About " + LibPaths.GestioneVersioneCompilazione.GetAppName();
			Icon = LibPaths.GestioneVersioneCompilazione.GetIcon();
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = false;
			ClientSize = new System.Drawing.Size(360, 130);
			var lbl = new Label { Dock = DockStyle.Fill, Padding = new Padding(12) };
			lbl.Text = LibPaths.GestioneVersioneCompilazione.GetAppName() + " " + GetLAstVersion() + "\r\n\r\nTerminal and configurator for the M5 measuring converter: console, function list, display, downloads, configuration files and firmware.";
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(lbl);
			Controls.Add(ok);
			AcceptButton = ok;
		}

		public static string GetLAstVersion()
		{
			return "v" + LibPaths.GestioneVersioneCompilazione.GetVersionString();
		}
	}
}
