/*
 * Runs an external driver installer inside a small dialog and shows what it printed. When the form
 * is first shown, Installa runs on a thread-pool thread so the dialog can paint meanwhile. Its
 * text is handed back to the UI thread with BeginInvoke, which appends it to the box and enables
 * Close.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace LibM5DriverInstall
{
	public class FormM5Install : Form
	{
		// The driver installer of the operating system, found on the PATH
		public const string cfINSTALLER = "m5driverinstall.py";
		private TextBox txtOut = new TextBox();
		private Button btnClose = new Button();

		public FormM5Install()
		{
			Text = "Install driver";
			Size = new System.Drawing.Size(520, 320);
			StartPosition = FormStartPosition.CenterParent;
			txtOut.Multiline = true;
			txtOut.ReadOnly = true;
			txtOut.ScrollBars = ScrollBars.Vertical;
			txtOut.Dock = DockStyle.Fill;
			txtOut.Text = "Installing the driver ...\r\n";
			btnClose.Text = "Close";
			btnClose.Dock = DockStyle.Bottom;
			// Close stays disabled until the background run has appended its result; its
			// DialogResult lets it close the dialog without a click handler.
			btnClose.Enabled = false;
			btnClose.DialogResult = DialogResult.OK;
			Controls.Add(txtOut);
			Controls.Add(btnClose);
			Shown += FormM5Install_Shown;
		}

		private void FormM5Install_Shown(object sender, EventArgs e)
		{
			try
			{
				ThreadPool.QueueUserWorkItem(o =>
				{
					string s = Installa();
					BeginInvoke((MethodInvoker)(() =>
					{
						txtOut.AppendText(s);
						btnClose.Enabled = true;
					}));
				});
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		// Runs the installer and returns its output and result
		public string Installa()
		{
			try
			{
				ProcessStartInfo psi = new ProcessStartInfo(cfINSTALLER, "/install M5USB");
				psi.UseShellExecute = false;
				psi.CreateNoWindow = true;
				psi.RedirectStandardOutput = true;
				psi.RedirectStandardError = true;
				using (Process p = Process.Start(psi))
				{
					string s = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
					p.WaitForExit();
					// Lone LF line ends become CRLF for the text box: "a\nb\r\n" turns into
					// "a\r\nb\r\r\n" and then "a\r\nb\r\n". The closing line reports success only
					// for exit code 0.
					return s.Replace("\n", "\r\n").Replace("\r\r", "\r") + (p.ExitCode == 0 ? "Driver installed." : "Driver installation failed, exit code " + p.ExitCode.ToString()) + "\r\n";
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
				// A start failure, such as the installer not being found, comes back as text
				// instead of an exception, so the dialog still shows a reason.
				return "Can't run " + cfINSTALLER + ": " + eex.Message + "\r\n";
			}
		}
	}
}
