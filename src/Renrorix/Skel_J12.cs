using System;
using System.Windows.Forms;

namespace Renrorix
{
	public class ClassDragDrop
	{
		public enum enumTipo { M5f, txt, unknown }
		public static enumTipo DragGetTipoFileM5F(object sender, DragEventArgs e, ref string pathFileTxt) { throw new NotImplementedException("J12"); }
		public static bool DragDropFileM5F(object sender, DragEventArgs e, ref string pathFileM5F) { throw new NotImplementedException("J13"); }
		public static void DragEnterFileM5F(object sender, DragEventArgs e) { throw new NotImplementedException("J12"); }
	}

	public class ClassConfigFiles
	{
		public static void StartLoadFile(Button btn, string path, LibM5.ClassM5Dut m5dut, usrRenrorix usr, bool b, SPB.SmoothProgressBar pbar, Label lbl) { throw new NotImplementedException("J12"); }
	}
}
