/*
 * Translates the panel's own controls by passing each one to the translation lookup under one
 * section key. It then lets the download panel translate its own controls. An exception stops the
 * remaining items and is swallowed.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	public partial class usrRenrorix
	{
		/// <summary>
		/// Translates the panel's own tabs and buttons, then the download panel.
		/// </summary>
		public void ImpostaLingua()
		{
			try
			{
				foreach (Control c in new Control[] { tabConsole, tabFlist, tabConfig, tabDownload, tabFlash, tabDebug, btnReloadCflst, UsrCflst1.btnFlistValues, btnDownload, UsrConfigFile1.btnLoad, UsrConfigFile1.lblCustomCmd, tabFlistValues, btnDTIME, Usrbar1.btnConnect, Usrbar1.btnDisconnect, btnRestart })
				{
					LibM5Language.ClassLingua.GetTraduction("#usrRenrorix.ImpostaLingua", c);
				}
				UsrDownload1.ImpostaLingua();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}
	}
}
