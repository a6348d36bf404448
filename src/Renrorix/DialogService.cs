/*
 * A dialog for choosing a text file of device commands and sending them through ClassM5Dut,
 * listing each answer. The Send button queues InviaFile on the thread pool with the path as it
 * stands when clicked. The worker disables the button and sends each non-blank trimmed line. It
 * posts each result to the list through BeginInvoke and re-enables the button in finally. M5Dut
 * must be set before Send is clicked; OK only keeps the path in PathFileService.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	/// <summary>
	/// Flash > Service: picks the service file (one device command a line) and sends it to the
	/// device, showing each answer. OK keeps the chosen path.
	/// </summary>
	public class DialogService : Form
	{
		public LibM5.ClassM5Dut M5Dut;
		private readonly TextBox txtPath = new TextBox { Dock = DockStyle.Top };
		private readonly ListBox lstRisposte = new ListBox { Dock = DockStyle.Fill };
		private readonly Button btnInvia = new Button { Text = "Send to device", AutoSize = true };

		public DialogService()
		{
			Text = "Service";
			ClientSize = new System.Drawing.Size(480, 300);
			StartPosition = FormStartPosition.CenterParent;
			var btnSfoglia = new Button { Text = "Browse...", AutoSize = true };
			var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
			var btnAnnulla = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
			var riga = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			riga.Controls.AddRange(new Control[] { btnSfoglia, btnInvia, btnOk, btnAnnulla });
			Controls.Add(lstRisposte);
			Controls.Add(txtPath);
			Controls.Add(riga);
			AcceptButton = btnOk;
			CancelButton = btnAnnulla;
			btnSfoglia.Click += btnSfoglia_Click;
			// The path is captured at click time, so editing the box later does not change a send
			// that is already running.
			btnInvia.Click += (s, e) => ThreadPool.QueueUserWorkItem(InviaFile, txtPath.Text);
		}

		public string PathFileService
		{
			get { return txtPath.Text; }
			set { txtPath.Text = value; }
		}

		private void btnSfoglia_Click(object sender, EventArgs e)
		{
			using (var dial = new OpenFileDialog { Filter = "Service files (*.txt)|*.txt|All files|*.*", FileName = PathFileService })
			{
				if (dial.ShowDialog() == DialogResult.OK)
				{
					PathFileService = dial.FileName;
				}
			}
		}

		private void Aggiungi(string s)
		{
			// BeginInvoke is needed because InviaFile runs on a pool thread, not the UI thread.
			BeginInvoke(new MethodInvoker(() => lstRisposte.Items.Add(s)));
		}

		/// <summary>
		/// Sends the file's commands one by one; blank lines are skipped.
		/// </summary>
		public void InviaFile(object o)
		{
			try
			{
				LibM5.Safe.Control.Enabled(false, btnInvia);
				// The whole file is read at once; a read error lands in the catch and shows as a
				// single error line.
				foreach (string riga in File.ReadAllLines(Conversions.ToString(o)))
				{
					if (riga.Trim().Length == 0)
					{
						continue;
					}
					string rx = "", err = "";
					string tx = LibM5.ClassAcode.AccodaPwdIfNoL0(riga.Trim());
					// A failed send lists "Error:" with its message and the loop goes on to the
					// next line; a successful answer is trimmed by TogliRxOkAcode.
					Aggiungi(riga.Trim() + " -> " + (M5Dut.SendAsyncWait(tx, ref rx, null, ref err) ? LibM5.ClassAcode.TogliRxOkAcode(tx, rx) : "Error: " + err));
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Aggiungi("Error: " + ex.Message);
				ProjectData.ClearProjectError();
			}
			finally
			{
				// Runs on every exit path, so the button is enabled again even after an error.
				LibM5.Safe.Control.Enabled(true, btnInvia);
			}
		}
	}
}
