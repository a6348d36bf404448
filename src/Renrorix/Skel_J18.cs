using System;
using System.Windows.Forms;

namespace Renrorix
{
	public class ClassAggiorna
	{
		public ClassAggiorna(LibM5.ClassM5Dut m5dut, Form form) { }
		public void StartVerificaAggSilent(bool b) { throw new NotImplementedException("J18"); }
		public void StartAggiorna(ToolStripMenuItem item) { throw new NotImplementedException("J18"); }
	}

	public class DialogAbout : Form
	{
		public static string GetLAstVersion() { throw new NotImplementedException("J18"); }
	}
}
