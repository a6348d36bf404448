/*
 * Drives a firmware flash over a serial port from a panel with a log, a progress bar and three
 * commands. Init or InitReset set the port, file and mode first; StartFlash or the Start button
 * then call Avvia, which runs FSMFlash.Flash on a background thread and feeds its progress to the
 * bar. _isFlashing is shared by both threads: it keeps a second run from starting and is cleared
 * by the worker when Flash returns. Log lines from COMHandle and from the control collect in _log,
 * and UI moves every control update onto the UI thread.
 */
using M5FlashLib;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Threading;
using System.Windows.Forms;

namespace LibM5FlashUsr
{
	public class M5Flash : UserControl
	{
		public enum enumTypeFlash
		{
			Auto,
			Manual
		}
		private TextBox txtLog = new TextBox();
		private ProgressBar pbFlash = new ProgressBar();
		private FlowLayoutPanel pnlComandi = new FlowLayoutPanel();
		private Button btnFile = new Button();
		private Button btnStart = new Button();
		private CheckBox chkErase = new CheckBox();
		private string _com = "";
		private string _pathM5F = "";
		/// <summary>
		/// Auto or Manual, set by Init or InitReset; StartFlash starts a run by itself only in
		/// Auto.
		/// </summary>
		private enumTypeFlash _tipo;
		private FSMFlash.EnumProgramCaller _caller;
		/// <summary>
		/// Volatile because the worker thread clears it while the UI thread reads it.
		/// </summary>
		private volatile bool _isFlashing;
		/// <summary>
		/// Full log text, and also the lock that orders the writers and the refresh of the text
		/// box.
		/// </summary>
		private System.Text.StringBuilder _log = new System.Text.StringBuilder();

		public bool IsFlashing
		{
			get { return _isFlashing; }
		}

		public M5Flash()
		{
			txtLog.Multiline = true;
			txtLog.ReadOnly = true;
			txtLog.ScrollBars = ScrollBars.Vertical;
			txtLog.Dock = DockStyle.Fill;
			pbFlash.Dock = DockStyle.Bottom;
			pnlComandi.Dock = DockStyle.Top;
			pnlComandi.AutoSize = true;
			btnFile.Text = "File .M5F ...";
			btnStart.Text = "Start";
			chkErase.Text = "Erase only";
			btnFile.AutoSize = btnStart.AutoSize = chkErase.AutoSize = true;
			// Disabled until Init or InitReset has given the port
			btnFile.Enabled = btnStart.Enabled = chkErase.Enabled = false;
			btnFile.Click += btnFile_Click;
			btnStart.Click += btnStart_Click;
			pnlComandi.Controls.AddRange(new Control[] { btnFile, btnStart, chkErase });
			Controls.Add(txtLog);
			Controls.Add(pbFlash);
			Controls.Add(pnlComandi);
			// The event is static, so lines logged by any COMHandle in the process reach this
			// control.
			COMHandle.NuovoLog += PrintLog;
		}

		/// <summary>
		/// On the UI thread m runs at once; from any other thread it is queued with BeginInvoke so
		/// the caller never waits. Failures, for example queueing before the control has a window
		/// handle, are dropped.
		/// </summary>
		private void UI(MethodInvoker m)
		{
			try
			{
				if (InvokeRequired)
					BeginInvoke(m);
				else
					m();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		private void Comandi(bool attivi)
		{
			UI(() => btnFile.Enabled = btnStart.Enabled = chkErase.Enabled = attivi);
		}

		public void PrintLog(string s)
		{
			// The lines are kept in order here: Mono may run queued BeginInvoke calls out of order
			lock (_log)
				_log.Append(s + "\r\n");
			// The whole text is rebuilt from _log instead of appending s, so even when queued
			// updates run late, each one shows every line logged so far.
			UI(() =>
			{
				lock (_log)
					txtLog.Text = _log.ToString();
				txtLog.Select(txtLog.TextLength, 0);
				txtLog.ScrollToCaret();
			});
		}

		// Auto: StartFlash starts with the given file; Manual: the user picks the file and presses Start
		public void Init(string lastCom, string pathM5F, enumTypeFlash t, FSMFlash.EnumProgramCaller c)
		{
			try
			{
				_com = lastCom;
				_pathM5F = pathM5F;
				_tipo = t;
				_caller = c;
				UI(() => pbFlash.Value = 0);
				// Buttons come on only in Manual mode and only while no flash is running.
				Comandi(t == enumTypeFlash.Manual && !_isFlashing);
				PrintLog("Flash on port " + lastCom + (pathM5F == "" ? "" : ", file " + pathM5F));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public void StartFlash(FSMFlash.EnumProgramCaller c)
		{
			try
			{
				// The caller is stored even when a run is already going; it is then used by the
				// next run.
				_caller = c;
				if (_isFlashing)
					return;
				if (_tipo == enumTypeFlash.Auto && _pathM5F != "")
					Avvia();
				else
					PrintLog("Choose the .M5F file and press Start");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		private void Avvia()
		{
			try
			{
				// The checkbox is read before the worker thread starts, so the worker never
				// touches the control.
				bool erase = chkErase.Checked;
				_isFlashing = true;
				Comandi(false);
				// The worker reads _com, _pathM5F and _caller from the fields when it runs, so the
				// values set just before Avvia are the ones used.
				Thread th = new Thread(() =>
				{
					FSMFlash f = new FSMFlash();
					f.Avanzamento += p => UI(() => pbFlash.Value = p);
					f.Flash(_com, _pathM5F, erase, _caller);
					// Cleared by the worker once Flash returns, which lets Start or StartFlash
					// begin another run.
					_isFlashing = false;
					Comandi(true);
				});
				// A background thread does not keep the process alive if the program exits
				// mid-flash.
				th.IsBackground = true;
				th.Start();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				// Clearing the flag when the thread could not be started lets a later Start try
				// again.
				_isFlashing = false;
				ProjectData.ClearProjectError();
			}
		}

		public void InitReset(string lastCom, enumTypeFlash t)
		{
			try
			{
				_com = lastCom;
				_tipo = t;
				UI(() => pbFlash.Value = 0);
				// Buttons stay off during an emergency reset; ResetMicro turns them on again.
				Comandi(false);
				PrintLog("Emergency reset of the micro on port " + lastCom);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public void ResetMicro()
		{
			try
			{
				FSMFlash.ResetMicro(_com);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			finally
			{
				// In finally, so the buttons come back whether the reset worked or threw.
				Comandi(true);
			}
		}

		private void btnFile_Click(object sender, EventArgs e)
		{
			try
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.Filter = "Firmware (*.M5F)|*.M5F;*.m5f";
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						_pathM5F = dlg.FileName;
						PrintLog("File " + _pathM5F);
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

		private void btnStart_Click(object sender, EventArgs e)
		{
			try
			{
				// A file must be chosen first, and pressing Start again while a flash runs does
				// nothing.
				if (_pathM5F == "")
					PrintLog("Choose the .M5F file first");
				else if (!_isFlashing)
					Avvia();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}
	}
}
