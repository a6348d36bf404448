using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LibM5
{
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

		public string CreaNomeFileSource(string nomeCustom, string srnum, DateTime d, bool event2) { throw new NotImplementedException("J11"); }
		public string CreaPathNomeFileDest(string nomeCustom, string pathSave, string srnum, DateTime d, bool event2) { throw new NotImplementedException("J11"); }
		public string CreaCmdNomeFileDownload(int index, bool event2) { throw new NotImplementedException("J11"); }
		public string CreaDefaultPathSavePc() { throw new NotImplementedException("J11"); }
	}

	public class ClassUpDownLoad
	{
		public ClassJobFile JobFile;

		public ClassUpDownLoad(ClassM5Dut m5dut, Form form, LibConnectionType.ClassConnection c)
		{
			throw new NotImplementedException("J11");
		}
	}
}
