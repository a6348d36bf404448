using System;
using System.Windows.Forms;

namespace Renrorix
{
	public class DialogService : Form
	{
		public string PathFileService;
		public LibM5.ClassM5Dut M5Dut;
		public DialogService() { throw new NotImplementedException("J15"); }
	}
}
