using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using LibConnectionType;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	/// <summary>
	/// Finds the serial port that carries the device: the phonebook entries whose port exists; the first one
	/// found stays the active one while it exists. A device port (ttyACM) with no entry needs the driver.
	/// </summary>
	public class ClassGestioneUsb
	{
		public delegate void InstallDriverEventHandler(string desc);
		public event InstallDriverEventHandler InstallDriver;
		public delegate void ComChangedEventHandler(classUsbRas usb);
		public event ComChangedEventHandler ComChanged;

		public class classUsbRas
		{
			public string Com = "";
			public string Entry = "";
		}

		public Form ParentForm;
		public string LastComActive = "";
		private readonly ListViewNF lv;
		private readonly usrBar bar;
		private readonly ClassConnection conn;
		private readonly ToolStripMenuItem mi;
		private readonly List<string> avvisati = new List<string>();
		private string escluso = "", vistoOld = "";
		private bool busy;

		public ClassGestioneUsb(ListViewNF lv, usrBar bar, ClassConnection c, ToolStripMenuItem mi)
		{
			this.lv = lv;
			this.bar = bar;
			conn = c;
			this.mi = mi;
		}

		public bool IsBusy()
		{
			return busy;
		}

		/// <summary>
		/// Searches the ports, sets LastComActive and gives back its entry ("" when none). Unless the caller handles
		/// the change itself (callerHandlesChange), raises ComChanged when the active port changes.
		/// </summary>
		public string GetActiveEntryNameAndActiveCom(string caller, bool callerHandlesChange)
		{
			lock (this)
			{
				busy = true;
				try
				{
					string[] attivo = null;
					var righe = new List<ListViewItem>();
					var voci = ClassConnection.LeggiPbk(conn.PhoneBook());
					foreach (string[] v in voci)
					{
						bool presente = v[1].Length > 0 && File.Exists(v[1]);
						if (presente && (attivo == null || v[1] == LastComActive || attivo[1] == escluso))
						{
							attivo = v;
						}
						righe.Add(new ListViewItem(new[] { v[1], presente ? "M5" : "not present", v[0] }));
					}
					foreach (string p in Directory.GetFiles("/dev", "ttyACM*"))
					{
						if (voci.Find(v => v[1] == p) == null)
						{
							righe.Add(new ListViewItem(new[] { p, "M5, no phonebook entry", "" }));
							if (!avvisati.Contains(p))
							{
								avvisati.Add(p);
								InstallDriver?.Invoke(p);
							}
						}
					}
					string old = LastComActive;
					LastComActive = attivo == null ? "" : attivo[1];
					Mostra(righe, attivo != null);
					if (!callerHandlesChange && old != LastComActive)
					{
						ComChanged?.Invoke(new classUsbRas { Com = LastComActive, Entry = attivo == null ? "" : attivo[0] });
					}
					return attivo == null ? "" : attivo[0];
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
				}
				finally
				{
					busy = false;
				}
				return "";
			}
		}

		/// <summary>
		/// Change USB port: forgets the active port and searches again, another port first.
		/// </summary>
		public void ResetUsb()
		{
			escluso = LastComActive;
			LastComActive = "";
			System.Threading.ThreadPool.QueueUserWorkItem(o => GetActiveEntryNameAndActiveCom("ResetUsb", false));
		}

		private void Mostra(List<ListViewItem> righe, bool trovato)
		{
			string visto = LastComActive;
			foreach (ListViewItem r in righe)
			{
				visto += "|" + r.SubItems[0].Text + r.SubItems[1].Text;
			}
			if (visto == vistoOld)
			{
				return;
			}
			vistoOld = visto;
			MethodInvoker m = () =>
			{
				lv.Items.Clear();
				foreach (ListViewItem r in righe)
				{
					r.BackColor = r.SubItems[0].Text == LastComActive ? System.Drawing.Color.PaleGreen : lv.BackColor;
					lv.Items.Add(r);
				}
			};
			if (lv.IsHandleCreated)
			{
				lv.BeginInvoke(m);
			}
			else
			{
				m();
			}
			if (conn.TipoCon == ClassConnection.enumTipoConn.USB)
			{
				bar.SetConnType("USB " + LastComActive);
			}
			LibM5.Safe.TooStripEnabled(trovato, mi, ParentForm);
		}
	}
}
