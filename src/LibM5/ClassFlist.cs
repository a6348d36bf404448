/*
 * Reads the device's function list, filters it by access level, caches it on disk and shows it as
 * tree views in a tab control. At start, thLoadFlist loads the newest cache file. thRefreshFlist
 * waits for the link, then asks MODSV? for the model/version string that names the cache file. It
 * takes the list from that file, or else from FLST?, and writes a list fetched from the device
 * back to the file. Both methods fill sortList through Carica and draw it through Mostra, which
 * rebuilds every tab according to tipo on the tab control's thread via SuTab. The events relay
 * tree clicks and report the model string and the end of each read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LibCtrl;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	/// <summary>
	/// The device's function list (FLST?), kept in a cache file per model/version and shown as tree
	/// views: function nodes tagged with their classFunzione, command nodes with their command.
	/// </summary>
	public class ClassFlist
	{
		public enum enumTipo
		{
			Alphabetical,
			SortedByMenu,
			DividedByMenu
		}

		public class classDataRefreshFlist
		{
			public Button btnRefreshFlist;
			public MenuStrip menustrip;
			public ImageList Imagelist1;
			public ClassM5Dut M5Dut;
			public Label lblDtmsFlist;
			public ClassLedCircle ledCmdAsync;
			public TabControl TabControlFlist;
			public Label lblReading;
			public Label lblNumCmd;
			public TextBox txtCmdRenrorix;
			/// <summary>
			/// Number of successful MODSV? answers required before the list is read; values below 1
			/// count as 1.
			/// </summary>
			public int nFramesMin;
		}

		public class classFunzione
		{
			/// <summary>
			/// One function taken from an FLST? record: fields 0 to 6 in order, with the access
			/// level from the last field.
			/// </summary>
			public string NumeroFunzione = "";
			public string numeroMenu = "";
			public string nomeMenu = "";
			public string nomeFunzioneDisplay = "";
			public string CodiceMnemonicoSenzaPar = "";
			public string descrizioneCodiceMnemonico = "";
			public string Help = "";
			public string LivelloAccessoStr = "";
		}

		public delegate void NodeMouseDoubleClickEventHandler(object sender, TreeNodeMouseClickEventArgs e);
		public event NodeMouseDoubleClickEventHandler NodeMouseDoubleClick;
		public delegate void MouseClickEventHandler();
		public event MouseClickEventHandler MouseClick;
		public delegate void SetModsvEventHandler(string m);
		public event SetModsvEventHandler SetModsv;
		public delegate void ReadFinishEventHandler();
		public event ReadFinishEventHandler ReadFinish;

		/// <summary>
		/// Settings key (section "Flist") of the highest access level the list shows.
		/// </summary>
		internal const string KeyLivelloMax = "LivelloMax";

		public static ClassFlist lastFlist;
		public classDataRefreshFlist DataRefreshFlist;
		/// <summary>
		/// Carica replaces the whole list; a failed parse leaves the previous list in place.
		/// </summary>
		public List<classFunzione> sortList = new List<classFunzione>();
		private enumTipo tipo = enumTipo.Alphabetical;
		/// <summary>
		/// True once a list has been loaded; it lets thRefreshFlist skip the device and only
		/// redraw.
		/// </summary>
		private bool alreadyReaden;
		/// <summary>
		/// Serialises thRefreshFlist calls, so two refreshes do not query the device at the same
		/// time.
		/// </summary>
		private readonly object lockRead = new object();

		public ClassFlist(classDataRefreshFlist data)
		{
			DataRefreshFlist = data;
		}

		public enumTipo GetTipo()
		{
			return tipo;
		}

		/// <summary>
		/// Takes effect at the next Mostra, for example through a thRefreshFlist that finds the
		/// list already read.
		/// </summary>
		public void SetTipo(enumTipo t)
		{
			tipo = t;
		}

		/// <summary>
		/// The next thRefreshFlist asks the device again instead of only rearranging the list.
		/// </summary>
		public void ResetAlreadyReaden()
		{
			alreadyReaden = false;
		}

		public bool DTIMEexist()
		{
			return sortList.Exists(f => f.CodiceMnemonicoSenzaPar == "DTIME");
		}

		public void ClearTabs()
		{
			SuTab(() => DataRefreshFlist.TabControlFlist.TabPages.Clear());
		}

		public void CollapseAll()
		{
			SuTab(() =>
			{
				// Each tab holds a TreeView as its first control, because NuovoTree builds tabs
				// that way.
				foreach (TabPage tp in DataRefreshFlist.TabControlFlist.TabPages)
				{
					((TreeView)tp.Controls[0]).CollapseAll();
				}
			});
		}

		/// <summary>
		/// At start: shows the list of the most recent cache file, before any device answers.
		/// </summary>
		public void thLoadFlist(object o)
		{
			try
			{
				// Picks the newest Flist_*.txt in the download folder by write time; when there is
				// none, nothing is shown.
				var fi = new DirectoryInfo(LibPaths.ClassPATH.CreaDirAppdataDownload()).GetFiles("Flist_*.txt").OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
				if (fi != null && Carica(File.ReadAllText(fi.FullName)))
				{
					alreadyReaden = true;
					Mostra();
					Safe.Control.Text(sortList.Count.ToString() + " cmd", DataRefreshFlist.lblNumCmd);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Waits for the link and nFramesMin answers, then reads MODSV? and the list (from the cache
		/// file of that model/version, or FLST?), and shows it. Once read, only rearranges it.
		/// </summary>
		public void thRefreshFlist(object deleteFileBefore)
		{
			classDataRefreshFlist d = DataRefreshFlist;
			bool ok = false;
			lock (lockRead)
			{
				Stopwatch sw = Stopwatch.StartNew();
				try
				{
					// This early return still runs finally with ok true, so the list is redrawn
					// with the current tipo without touching the device.
					if (alreadyReaden && !Conversions.ToBoolean(deleteFileBefore))
					{
						ok = true;
						return;
					}
					Safe.Control.Text("Waiting link", d.lblReading);
					string modsv = "";
					int frames = 0;
					// Example: with nFramesMin 3, three successful MODSV? replies are needed, and
					// modsv keeps the last one. Each failed try, or try made while the link is
					// down, sleeps 500 ms, and the whole wait stops after 60 s. With no RasDut,
					// the loop does not wait for the link.
					while (frames < Math.Max(1, d.nFramesMin) && sw.ElapsedMilliseconds < 60000)
					{
						if ((d.M5Dut.RasDut == null || d.M5Dut.RasDut.IsConnected) && Invia("MODSV?", ref modsv))
						{
							frames++;
						}
						else
						{
							Thread.Sleep(500);
						}
					}
					// With too few answers, listeners get an empty model string and finally shows
					// "No answer".
					if (frames < Math.Max(1, d.nFramesMin))
					{
						SetModsv?.Invoke("");
						return;
					}
					// From here on, lblDtmsFlist measures only the reading, not the wait.
					sw.Restart();
					Safe.Control.Enabled(false, d.menustrip);
					d.ledCmdAsync.Colore = Color.Yellow;
					Safe.Control.Text("Reading " + modsv, d.lblReading);
					SetModsv?.Invoke(modsv);
					// Characters not allowed in file names become "_". Example: "M5/2.1" gives
					// Flist_M5_2.1.txt.
					string file = Path.Combine(LibPaths.ClassPATH.CreaDirAppdataDownload(), "Flist_" + string.Join("_", modsv.Split(Path.GetInvalidFileNameChars())) + ".txt");
					if (Conversions.ToBoolean(deleteFileBefore))
					{
						File.Delete(file);
					}
					string flst = "";
					bool daCache = File.Exists(file);
					if (daCache)
					{
						flst = File.ReadAllText(file);
					}
					else
					{
						Invia("FLST?", ref flst);
					}
					ok = Carica(flst);
					// A list is written only when it was read from the device and parsed, so a
					// failed FLST? leaves no cache file behind.
					if (ok && !daCache)
					{
						File.WriteAllText(file, flst);
					}
					alreadyReaden = ok;
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception eex = ex;
					ProjectData.ClearProjectError();
				}
				finally
				{
					if (ok)
					{
						Mostra();
					}
					d.ledCmdAsync.Colore = ok ? Color.Lime : Color.Red;
					Safe.Control.Text(ok ? "" : "No answer", d.lblReading);
					Safe.Control.Text(sortList.Count.ToString() + " cmd", d.lblNumCmd);
					Safe.Control.Text(sw.ElapsedMilliseconds.ToString() + " ms", d.lblDtmsFlist);
					Safe.Control.Enabled(true, d.menustrip);
					ReadFinish?.Invoke();
				}
			}
		}

		private bool Invia(string tx, ref string rx)
		{
			string err = "";
			return DataRefreshFlist.M5Dut.SendAsyncWait(tx, ref rx, null, ref err);
		}

		/// <summary>
		/// Fills sortList from an FLST? answer, up to the access level the filters allow.
		/// </summary>
		private bool Carica(string flst)
		{
			var l = new List<classFunzione>();
			try
			{
				// The highest access level shown, "L3" by default, is compared ordinally with each
				// record's last field.
				string max = Interaction.GetSetting("Renrorix", "Flist", KeyLivelloMax, "L3");
				foreach (string r in flst.Split('|'))
				{
					string[] c = r.Split(',');
					// Example with max "L3": "12,3,Setup,Clock,DTIME,Date and time,help,L2" is
					// kept, because "L2" sorts before "L3". Records with fewer than 8 fields are
					// dropped.
					if (c.Length >= 8 && string.CompareOrdinal(c[c.Length - 1], max) <= 0)
					{
						l.Add(new classFunzione { NumeroFunzione = c[0], numeroMenu = c[1], nomeMenu = c[2], nomeFunzioneDisplay = c[3], CodiceMnemonicoSenzaPar = c[4], descrizioneCodiceMnemonico = c[5], Help = c[6], LivelloAccessoStr = c[c.Length - 1] });
					}
				}
				// A reply that has commas but no record allowed by the level still counts as read
				// and empties the list. A reply without any comma fails.
				if (l.Count > 0 || flst.Contains(","))
				{
					sortList = l;
					return true;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return false;
		}

		private void SuTab(MethodInvoker m)
		{
			try
			{
				TabControl tc = DataRefreshFlist.TabControlFlist;
				if (tc.InvokeRequired)
				{
					// Invoke blocks until the UI thread has run m, so callers see the tabs already
					// updated.
					tc.Invoke(m);
				}
				else
				{
					m();
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Alphabetical: one tab, functions at level 0. SortedByMenu: one tab, menus at level 0.
		/// DividedByMenu: one tab a menu. Under each function its commands: query, range, set.
		/// </summary>
		private void Mostra()
		{
			SuTab(() =>
			{
				TabControl tc = DataRefreshFlist.TabControlFlist;
				tc.TabPages.Clear();
				if (tipo == enumTipo.Alphabetical)
				{
					TreeView tv = NuovoTree("Alphabetical");
					foreach (classFunzione f in sortList.OrderBy(x => x.nomeFunzioneDisplay, StringComparer.OrdinalIgnoreCase))
					{
						tv.Nodes.Add(NodoFunzione(f));
					}
					return;
				}
				TreeView tvMenu = tipo == enumTipo.SortedByMenu ? NuovoTree("Menu") : null;
				// GroupBy keeps menus in the order they first appear, and each tab or node takes
				// the menu name of the group's first function.
				foreach (var g in sortList.GroupBy(x => x.numeroMenu))
				{
					string nome = g.Key + " " + g.First().nomeMenu;
					// Image index 0 marks menus, 1 marks functions and 2 marks commands.
					TreeNodeCollection nodi = tvMenu != null ? tvMenu.Nodes.Add(nome, nome, 0, 0).Nodes : NuovoTree(nome).Nodes;
					foreach (classFunzione f in g)
					{
						nodi.Add(NodoFunzione(f));
					}
				}
			});
		}

		private TreeView NuovoTree(string titolo)
		{
			var tp = new TabPage(titolo);
			var tv = new TreeView { Dock = DockStyle.Fill, ImageList = DataRefreshFlist.Imagelist1, HideSelection = false, ShowNodeToolTips = true };
			// The handlers only relay to the class's events, so listeners attached once cover
			// every tree that Mostra builds.
			tv.NodeMouseDoubleClick += (s, e) => NodeMouseDoubleClick?.Invoke(s, e);
			tv.MouseClick += (s, e) => MouseClick?.Invoke();
			tp.Controls.Add(tv);
			DataRefreshFlist.TabControlFlist.TabPages.Add(tp);
			return tv;
		}

		private static TreeNode NodoFunzione(classFunzione f)
		{
			var n = new TreeNode(f.nomeFunzioneDisplay + " (" + f.CodiceMnemonicoSenzaPar + ")", 1, 1) { Tag = f, ToolTipText = f.descrizioneCodiceMnemonico };
			foreach (string cmd in new[] { "?", "=?", "=" })
			{
				// Example: DTIME gets the children DTIME?, DTIME=? and DTIME=, each tagged with
				// its own command string.
				n.Nodes.Add(new TreeNode(f.CodiceMnemonicoSenzaPar + cmd, 2, 2) { Tag = f.CodiceMnemonicoSenzaPar + cmd });
			}
			return n;
		}
	}
}
