/*
 * Shows message boxes owned by a temporary top-most form, so the box appears above other windows.
 * ShowNoBlock runs the box on the thread pool and returns at once, discarding the result.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	/// <summary>
	/// Message boxes that stay above every window, owned by a hidden top-most form.
	/// </summary>
	public class TopMostMessageBox
	{
		public static DialogResult Show(string text, string caption, MessageBoxButtons b, MessageBoxIcon i)
		{
			try
			{
				// The owner form is disposed when the box closes.
				using (var owner = new Form())
				{
					owner.TopMost = true;
					owner.ShowInTaskbar = false;
					return MessageBox.Show(owner, text, caption, b, i);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			// DialogResult.None means the box could not be shown.
			return DialogResult.None;
		}

		public static void ShowNoBlock(string text)
		{
			ShowNoBlock(text, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static void ShowNoBlock(string text, string caption, MessageBoxButtons b, MessageBoxIcon i)
		{
			ThreadPool.QueueUserWorkItem(o => Show(text, caption, b, i));
		}
	}
}
