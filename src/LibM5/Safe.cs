/*
 * Runs small UI changes on the control's own thread from any caller. Esegui does nothing for a
 * null control, uses Invoke when called from another thread, runs the change directly otherwise,
 * and swallows any error. The nested classes only group the helpers by control type.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	/// <summary>
	/// UI calls that may come from any thread: each one runs on the control's own thread.
	/// </summary>
	public class Safe
	{
		private static void Esegui(System.Windows.Forms.Control c, MethodInvoker m)
		{
			try
			{
				if (c == null)
				{
					return;
				}
				if (c.InvokeRequired)
				{
					// Invoke blocks the caller until the UI thread has run the change.
					c.Invoke(m);
				}
				else
				{
					m();
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		public class Control
		{
			public static void Text(string text, System.Windows.Forms.Control c)
			{
				Esegui(c, () => c.Text = text);
			}

			public static void Enabled(bool on, System.Windows.Forms.Control c)
			{
				Esegui(c, () => c.Enabled = on);
			}
		}

		public class Textbox
		{
			public static void AppendText(string text, TextBox t)
			{
				Esegui(t, () => t.AppendText(text));
			}
		}

		public class RichTexbox
		{
			public static void ScrollAnUnselect(RichTextBox r)
			{
				Esegui(r, () =>
				{
					r.SelectionStart = r.TextLength;
					r.SelectionLength = 0;
					r.ScrollToCaret();
				});
			}
		}

		public class Form
		{
			public static void Hide(System.Windows.Forms.Form f)
			{
				Esegui(f, f.Hide);
			}

			public static void Close(System.Windows.Forms.Form f)
			{
				Esegui(f, f.Close);
			}
		}

		/// <summary>
		/// ToolStripMenuItem is not a Control, so the change is sent through the owning form's
		/// thread.
		/// </summary>
		public static void TooStripEnabled(bool on, ToolStripMenuItem mi, System.Windows.Forms.Form f)
		{
			Esegui(f, () => mi.Enabled = on);
		}

		public static void TooStripText(string text, ToolStripMenuItem mi, System.Windows.Forms.Form f)
		{
			Esegui(f, () => mi.Text = text);
		}
	}
}
