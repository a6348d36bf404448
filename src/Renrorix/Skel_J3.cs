using System;
using System.Windows.Forms;

namespace Renrorix
{
	public class ClassGestioneUsb
	{
		public delegate void InstallDriverEventHandler(string desc);
		public event InstallDriverEventHandler InstallDriver;
		public delegate void ComChangedEventHandler(classUsbRas usb);
		public event ComChangedEventHandler ComChanged;
		public class classUsbRas { }
		public Form ParentForm;
		public string LastComActive = "";
		public ClassGestioneUsb(ListViewNF lv, usrBar bar, LibConnectionType.ClassConnection c, ToolStripMenuItem mi) { }
		public bool IsBusy() { throw new NotImplementedException("J3"); }
		public string GetActiveEntryNameAndActiveCom(string caller, bool b) { throw new NotImplementedException("J3"); }
		public void ResetUsb() { throw new NotImplementedException("J3"); }
	}

	public class DialogLinkSource : Form
	{
		public ClassGestioneUsb GestioneUsb;
		public LibConnectionType.ClassConnection ConnType;
		public LibM5.ClassM5Dut M5Dut;
	}
}
