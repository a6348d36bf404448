/*
 * Runs the console. Commands typed in the box or passed in by other code all go through InviaCmd.
 * It keeps a history without duplicates, echoes the command, sends it to the device and echoes the
 * answer or the error. Up and Down walk that history. After each send the history index is set one
 * past the end, so the first Up recalls the latest command.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	public partial class usrRenrorix
	{
		/// <summary>
		/// Oldest command first. InviaCmd keeps each command at most once.
		/// </summary>
		private readonly List<string> storicoCmd = new List<string>();
		private int indiceStorico;

		private delegate string LeggiTestoDel();
		private delegate void ScriviDel(string s);

		/// <summary>
		/// Sends the command typed in the console and shows it with the device's answer.
		/// </summary>
		public void SendTypedTxt(LibM5.ClassM5Dut m5dut)
		{
			try
			{
				// The box is read through Invoke because this method may run off the UI thread.
				string cmd = ((string)Invoke(new LeggiTestoDel(() => txtCmdRenrorix.Text))).Trim();
				if (cmd.Length == 0)
				{
					return;
				}
				LibM5.Safe.Control.Text("", txtCmdRenrorix);
				InviaCmd(cmd, m5dut);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Puts a command in the console; when asked, sends it at once and gives back the answer.
		/// </summary>
		public void AddTxtCmd(string cmd, LibM5.ClassM5Dut m5dut, bool invia, ref string rx)
		{
			try
			{
				if (invia)
				{
					LibM5.Safe.Control.Text("", txtCmdRenrorix);
					rx = InviaCmd(cmd, m5dut);
				}
				else
				{
					LibM5.Safe.Control.Text(cmd, txtCmdRenrorix);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Up and Down put back the earlier commands in the command box.
		/// </summary>
		public void AddTxtCmdLAstDos(bool up)
		{
			try
			{
				if (storicoCmd.Count == 0)
				{
					return;
				}
				// Clamped to the list. With history [CONTR=7, CONTR?, NOPE?] and index 3, Up gives
				// 2 (NOPE?), then 1, then 0 (CONTR=7). Another Up stays at 0, and Down goes back
				// to 1 (CONTR?).
				indiceStorico = Math.Max(0, Math.Min(storicoCmd.Count - 1, indiceStorico + (up ? -1 : 1)));
				LibM5.Safe.Control.Text(storicoCmd[indiceStorico], txtCmdRenrorix);
				Invoke(new MethodInvoker(() => txtCmdRenrorix.SelectionStart = txtCmdRenrorix.TextLength));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		private string InviaCmd(string cmd, LibM5.ClassM5Dut m5dut)
		{
			string rx = "", err = "";
			// Removing before adding moves a repeated command to the end instead of storing it
			// twice.
			storicoCmd.Remove(cmd);
			storicoCmd.Add(cmd);
			indiceStorico = storicoCmd.Count;
			ScriviConsole("> " + cmd);
			// A null device counts as a failure. rx then takes err, which is still empty in that
			// case.
			if (m5dut != null && m5dut.SendAsyncWait(cmd, ref rx, null, ref err))
			{
				ScriviConsole(rx);
			}
			else
			{
				rx = err;
				ScriviConsole("Error: " + err);
			}
			// The prefix check ignores case, so "hwset=..." also raises HwsetChanged.
			if (cmd.ToUpper().StartsWith("HWSET="))
			{
				HwsetChanged?.Invoke();
			}
			return rx;
		}

		public void ScriviConsole(string s)
		{
			try
			{
				if (RichTextBox1.InvokeRequired)
				{
					// Calls itself again on the UI thread and stops here, so only that thread
					// touches the box.
					RichTextBox1.Invoke(new ScriviDel(ScriviConsole), s);
					return;
				}
				RichTextBox1.AppendText(s + "\n");
				LibM5.Safe.RichTexbox.ScrollAnUnselect(RichTextBox1);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}
	}
}
