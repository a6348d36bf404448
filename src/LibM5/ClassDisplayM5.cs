/*
 * Applies user-picked background and text colours to a drawn display control and keeps them in the
 * "Display" settings section as ARGB integers. Setting Display loads the saved colours onto the
 * new control. ShowDialogChangeColor opens a small window with two buttons, each of which opens a
 * colour picker, and a confirmed choice is applied and saved at once. Applica is where every
 * colour reaches the control, and it runs on the control's thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	/// <summary>
	/// The colours of the drawn device display, chosen by the user and kept in the settings.
	/// </summary>
	public class ClassDisplayM5
	{
		private LibM5Display.usrM5Display _display;

		public LibM5Display.usrM5Display Display
		{
			get { return _display; }
			set
			{
				try
				{
					_display = value;
					string s = "";
					// Colours are stored as Color.ToArgb integers, so FromArgb restores alpha as
					// well. A value that does not parse throws to the catch, which also skips the
					// ForeColor step.
					if (ClassImpostazioniRenrorix.Carica("Display", "BackColor", ref s))
					{
						Applica(true, Color.FromArgb(int.Parse(s)));
					}
					if (ClassImpostazioniRenrorix.Carica("Display", "ForeColor", ref s))
					{
						Applica(false, Color.FromArgb(int.Parse(s)));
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

		public void ShowDialogChangeColor()
		{
			try
			{
				using (Form f = new Form { Text = "Display color", FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(216, 40) })
				{
					Button bSfondo = new Button { Text = "Background...", Location = new Point(8, 8), Width = 96 };
					Button bTesto = new Button { Text = "Text...", Location = new Point(112, 8), Width = 96 };
					bSfondo.Click += (s, e) => ScegliColore(true);
					bTesto.Click += (s, e) => ScegliColore(false);
					f.Controls.AddRange(new Control[] { bSfondo, bTesto });
					f.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		private void ScegliColore(bool sfondo)
		{
			try
			{
				// The picker opens on the display's current colour. On Cancel nothing is changed
				// or saved.
				using (ColorDialog cd = new ColorDialog { Color = sfondo ? Display.BackColor : Display.ForeColor })
				{
					if (cd.ShowDialog() == DialogResult.OK)
					{
						Applica(sfondo, cd.Color);
						ClassImpostazioniRenrorix.Salva("Display", sfondo ? "BackColor" : "ForeColor", cd.Color.ToArgb());
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		private void Applica(bool sfondo, Color c)
		{
			MethodInvoker m = () =>
			{
				if (sfondo)
				{
					Display.BackColor = c;
				}
				else
				{
					Display.ForeColor = c;
				}
			};
			// Invoke waits for the UI thread, so the colour is set before Applica returns.
			if (Display.InvokeRequired)
			{
				Display.Invoke(m);
			}
			else
			{
				m();
			}
		}
	}
}
