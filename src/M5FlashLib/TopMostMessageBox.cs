/*
 * Shows a WinForms message box owned by a 1×1 topmost form that is created and disposed around the
 * call; if an exception occurs it is swallowed and the result stays DialogResult.None.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows.Forms;

namespace M5FlashLib
{
	internal sealed class TopMostMessageBox
	{
		// The message box gets a topmost owner, so it stays above the other windows
		public static DialogResult Show(string text, string caption, MessageBoxButtons b, MessageBoxIcon i)
		{
			DialogResult result = DialogResult.None;
			try
			{
				using (Form top = new Form())
				{
					top.TopMost = true;
					top.ShowInTaskbar = false;
					top.StartPosition = FormStartPosition.CenterScreen;
					top.Size = new System.Drawing.Size(1, 1);
					// The owner is shown before MessageBox.Show uses it; the tiny size and the
					// missing taskbar entry keep it barely visible.
					top.Show();
					result = MessageBox.Show(top, text, caption, b, i);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return result;
		}
	}
}
