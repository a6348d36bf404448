using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	public partial class usrRenrorix
	{
		/// <summary>
		/// Gives the download panel its job (from the saved settings) and joins btnDownload to it.
		/// </summary>
		public void InitDownload(LibM5.ClassM5Dut m5dut, LibM5.ClassImpostazioniRenrorix imp, LibConnectionType.ClassConnection c)
		{
			try
			{
				UsrDownload1.upDownLoadFile = new LibM5.ClassUpDownLoad(m5dut, FindForm(), c);
				UsrDownload1.upDownLoadFile.lblProgress = lblProgBarDownUpload;
				UsrDownload1.upDownLoadFile.led = ledupDwnLoad;
				UsrDownload1.impostazioniRenrorix = imp;
				UsrDownload1.Init();
				btnDownload.Click += (s, e) => StartDownload(m5dut, s, e);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Asks the device its serial number (it names the destination folder), hands the panel's
		/// job over, then downloads with the button disabled.
		/// </summary>
		private void StartDownload(LibM5.ClassM5Dut m5dut, object sender, EventArgs e)
		{
			btnDownload.Enabled = false;
			ThreadPool.QueueUserWorkItem(o =>
			{
				try
				{
					string rx = "", err = "";
					if (m5dut.SendAsyncWait("SRNUM?", ref rx, null, ref err) && rx.Trim().Length > 0 && !Regex.IsMatch(rx, @"^\d{3}:"))
					{
						UsrDownload1.srnum = rx.Trim();
					}
					Invoke(new MethodInvoker(() =>
					{
						UsrDownload1.OK_Button_Click(sender, e);
						UsrDownload1.Visible = true;
					}));
					UsrDownload1.upDownLoadFile.StartDownload().Join();
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception eex = ex;
					ProjectData.ClearProjectError();
				}
				LibM5.Safe.Control.Enabled(true, btnDownload);
			});
		}
	}
}
