using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	/// <summary>
	/// A download job: for each day, the file on the device's SD card, where it goes on the PC
	/// (save folder\serial number\file) and the command that fetches it.
	/// Today/All takes today's file; Today/Last takes the most recent file the device has for the
	/// source (today's or, when missing, the nearest earlier day: see ClassUpDownLoad).
	/// </summary>
	public class ClassJobFile
	{
		public enum enumSource { Events, Datalogger, SensorVerify, CustomPath }
		public enum enumTipoDays { Today, Range }
		public enum enumTipoToday { Last, All }

		public enumSource TipoSource;
		public enumTipoDays TipoDays;
		public enumTipoToday TipoToday;
		public string PathSavePc = "";
		public string CustomConvPath = "";
		public DateTime dateFrom;
		public DateTime dateTo;
		public List<string> listFilesSource = new List<string>();
		public List<string> listFilesDest = new List<string>();
		public List<string> listCmdRenrorix = new List<string>();

		public string CreaNomeFileSource(string nomeCustom, string srnum, DateTime d, bool event2)
		{
			try
			{
				string giorno = d.ToString("yyyyMMdd");
				switch (TipoSource)
				{
					case enumSource.Events:
						return event2 ? "EVENTS2/EV2_" + giorno + ".TXT" : "EVENTS/EV_" + giorno + ".TXT";
					case enumSource.Datalogger:
						return "DATALOG/DL_" + giorno + ".CSV";
					case enumSource.SensorVerify:
						return "VERIFY/SV_" + giorno + ".TXT";
				}
				return nomeCustom.Trim();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return "";
		}

		public string CreaPathNomeFileDest(string nomeCustom, string pathSave, string srnum, DateTime d, bool event2)
		{
			try
			{
				return Path.Combine(pathSave, srnum, Path.GetFileName(CreaNomeFileSource(nomeCustom, srnum, d, event2).Replace('\\', '/')));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return "";
		}

		public string CreaCmdNomeFileDownload(int index, bool event2)
		{
			return CreaCmd(listFilesSource[index]);
		}

		public static string CreaCmd(string nomeFile)
		{
			return "FGET=" + nomeFile;
		}

		public string CreaDefaultPathSavePc()
		{
			return LibPaths.ClassPATH.DirDownload();
		}
	}
}
