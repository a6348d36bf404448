using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			ClassProcess.Verifica();
			if (ClassProcess.IsOk)
			{
				Log.InitLog();
			}
			Application.EnableVisualStyles();
			ClassProcess.SplitterOn = true;
			Application.Run(new FormRenrorix());
		}
	}

	/// <summary>
	/// Only one instance may run: the first one holds a lock on a file in the application data
	/// folder for as long as it lives.
	/// </summary>
	public class ClassProcess
	{
		public static bool SplitterOn;
		public static bool IsOk;
		private static FileStream lockFile;

		public static void Verifica()
		{
			try
			{
				lockFile = new FileStream(Path.Combine(LibPaths.ClassPATH.CreaDirAppdataDownload(), "Renrorix.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				lockFile.Lock(0, 1);
				IsOk = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				IsOk = false;
				ProjectData.ClearProjectError();
			}
		}
	}
}
