/*
 * Records error text: each helper writes it to a timestamped file under c:\temp, the two Msg
 * methods also pass it to COMHandle.Log, and MsgErr also shows it in a top-most message box. Each
 * method catches and discards its own exceptions, so reporting never throws to the caller.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Management;
using System.IO;
using System.Windows.Forms;
namespace M5FlashLib
{
	[StandardModule]
	internal sealed class Module1
	{
		public static void MsgErrFile(string descriz)
		{
			try
			{
				Module1.LogFileErr(descriz);
				COMHandle.Log(descriz);
			}
			catch (Exception ex)
			{
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
			}
		}
		public static void MsgErr(string descriz)
		{
			try
			{
				Module1.LogFileErr(descriz);
				COMHandle.Log(descriz);
				TopMostMessageBox.Show(descriz, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
			}
		}
		public static void LogFileErr(string s)
		{
			try
			{
				// The name carries the date and the time to the second, so calls within one second
				// append to the same file and later calls start a new one.
				string nomeFile = "FlashErr_" + DateAndTime.Now.ToString("dd-MM-yyyy") + "_" + DateAndTime.Now.ToString("HH.mm.ss") + ".txt";
				string cartella = "c:\\temp";
				if (!Directory.Exists(cartella))
				{
					Microsoft.VisualBasic.FileIO.FileSystem.CreateDirectory(cartella);
				}
				nomeFile = Path.Combine(cartella, nomeFile);
				File.AppendAllText(nomeFile, s);
			}
			catch (Exception ex)
			{
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
			}
		}
	}
}
