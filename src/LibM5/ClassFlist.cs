using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LibCtrl;

namespace LibM5
{
	public class ClassFlist
	{
		public enum enumTipo
		{
			Alphabetical,
			SortedByMenu,
			DividedByMenu
		}

		public class classDataRefreshFlist
		{
			public Button btnRefreshFlist;
			public MenuStrip menustrip;
			public ImageList Imagelist1;
			public ClassM5Dut M5Dut;
			public Label lblDtmsFlist;
			public ClassLedCircle ledCmdAsync;
			public TabControl TabControlFlist;
			public Label lblReading;
			public Label lblNumCmd;
			public TextBox txtCmdRenrorix;
			public int nFramesMin;
		}

		public class classFunzione
		{
			public string NumeroFunzione = "";
			public string numeroMenu = "";
			public string nomeMenu = "";
			public string nomeFunzioneDisplay = "";
			public string CodiceMnemonicoSenzaPar = "";
			public string descrizioneCodiceMnemonico = "";
			public string Help = "";
			public string LivelloAccessoStr = "";
		}

		public delegate void NodeMouseDoubleClickEventHandler(object sender, TreeNodeMouseClickEventArgs e);
		public event NodeMouseDoubleClickEventHandler NodeMouseDoubleClick;
		public delegate void MouseClickEventHandler();
		public event MouseClickEventHandler MouseClick;
		public delegate void SetModsvEventHandler(string m);
		public event SetModsvEventHandler SetModsv;
		public delegate void ReadFinishEventHandler();
		public event ReadFinishEventHandler ReadFinish;

		public static ClassFlist lastFlist;
		public classDataRefreshFlist DataRefreshFlist;
		public List<classFunzione> sortList = new List<classFunzione>();

		public ClassFlist(classDataRefreshFlist data)
		{
			DataRefreshFlist = data;
		}

		public void ClearTabs() { throw new NotImplementedException("J5"); }
		public void ResetAlreadyReaden() { throw new NotImplementedException("J5"); }
		public void thRefreshFlist(object o) { throw new NotImplementedException("J5"); }
		public void thLoadFlist(object o) { throw new NotImplementedException("J5"); }
		public enumTipo GetTipo() { throw new NotImplementedException("J5"); }
		public void SetTipo(enumTipo t) { throw new NotImplementedException("J5"); }
		public bool DTIMEexist() { throw new NotImplementedException("J5"); }
		public void CollapseAll() { throw new NotImplementedException("J7"); }
	}

	public class DialogAccessCode : Form
	{
		public ClassM5Dut M5Dut;
		public DialogAccessCode() { throw new NotImplementedException("J7"); }
	}

	public class DialFiltersFlist : Form
	{
		public DialFiltersFlist() { throw new NotImplementedException("J6"); }
	}

	public class DiagSearchFlist : Form
	{
		public ClassFlist Flist;
		public DiagSearchFlist() { throw new NotImplementedException("J6"); }
	}
}
