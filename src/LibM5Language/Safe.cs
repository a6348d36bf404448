/*
 * Sets a control's Text from any thread: off the UI thread the method calls itself through Invoke,
 * which waits until the UI thread has set it, and any error is dropped.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5Language
{
	public class Safe
	{
		public class Control
		{
			public static void Text(string text, System.Windows.Forms.Control ctrl)
			{
				try
				{
					if (ctrl.InvokeRequired)
					{
						ctrl.Invoke(new Action<string, System.Windows.Forms.Control>(Text), text, ctrl);
					}
					else
					{
						ctrl.Text = text;
					}
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception eex = ex;
					ProjectData.ClearProjectError();
				}
			}
		}
	}
}
