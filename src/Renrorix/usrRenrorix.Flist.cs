using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	public partial class usrRenrorix
	{
		public Button btnDTIME = new Button { Name = "btnDTIME", Text = "Set clock", AutoSize = true, Enabled = false };

		/// <summary>
		/// The function list's tab names the model and version the list belongs to.
		/// </summary>
		public void ShowHFLST(string modsv)
		{
			string nome = LibM5Language.ClassLingua.GetTraduction("#usrRenrorix.ImpostaLingua", tabFlist.Name) ?? "Function list";
			LibM5.Safe.Control.Text((nome + " " + modsv).Trim(), tabFlist);
		}

		/// <summary>
		/// The custom command can be typed only while a device answers.
		/// </summary>
		public void ShowCustomCmd(string modsv)
		{
			LibM5.Safe.Control.Enabled(modsv.Length > 0, UsrConfigFile1.txtCustomCmd);
		}

		/// <summary>
		/// Set clock (DTIME=PC time) is enabled when the device's list has DTIME.
		/// </summary>
		public void CmdDTIMEActive(bool active)
		{
			LibM5.Safe.Control.Enabled(active, btnDTIME);
		}

		private void btnDTIME_Click(object sender, EventArgs e)
		{
			string cmd = "DTIME=" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			ThreadPool.QueueUserWorkItem(o =>
			{
				string rx = "";
				AddTxtCmd(cmd, M5Dut, true, ref rx);
			});
		}
	}
}
