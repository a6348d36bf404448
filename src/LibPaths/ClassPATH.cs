/*
 * Works out the program's folders under the user's application data and creates them, and reads
 * the running program's icon, version and name. Folder creation errors are dropped, so the paths
 * are returned even when a folder could not be made.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace LibPaths
{
	public class ClassPATH
	{
		/// <summary>
		/// The program's folder in the user's application data, created when missing.
		/// </summary>
		public static string CreaDirAppdataDownload()
		{
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Renrorix");
			try
			{
				// CreateDirectory does nothing when the folder already exists, so it can run on
				// every call.
				Directory.CreateDirectory(path);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			return path;
		}

		/// <summary>
		/// Default folder where the device's files are downloaded.
		/// </summary>
		public static string DirDownload()
		{
			// Only the parent folder is created here; StartCreaPath creates this one.
			return Path.Combine(CreaDirAppdataDownload(), "Download");
		}
	}

	public class GestioneVersioneCompilazione
	{
		public static Icon GetIcon()
		{
			try
			{
				return Icon.ExtractAssociatedIcon(Application.ExecutablePath);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			// Fallback when the executable's own icon cannot be read.
			return SystemIcons.Application;
		}

		public static string GetVersionString()
		{
			// GetEntryAssembly can be null, for example when called from unmanaged code; then the
			// assembly that called this method supplies the version.
			return (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName().Version.ToString();
		}

		public static string GetAppName()
		{
			return (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName().Name;
		}
	}

	public class ClassImpostazioniRenrorix
	{
		/// <summary>
		/// Creates the folders the program writes to.
		/// </summary>
		public static void StartCreaPath()
		{
			try
			{
				Directory.CreateDirectory(ClassPATH.DirDownload());
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}
	}
}
