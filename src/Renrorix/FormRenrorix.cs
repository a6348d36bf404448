/*
 * Main window logic for a desktop tool that drives a device through a connection object (M5Dut and
 * its RasDut) over USB serial, a custom entry and COM port, or IP. Through that connection it
 * shows the device display, sends typed or listed commands, flashes firmware and serves a small
 * web interface. FormRenrorix_Load reads saved settings and builds the shared objects: M5Dut,
 * GestioneUsb, Flist and the web server. FormRenrorix_Shown then waits for ClassProcess.SplitterOn
 * and queues _thSTart, which creates the connection objects and starts the COM monitor loop. Most
 * work runs on ThreadPool callbacks, and controls are touched through the LibM5.Safe helpers or
 * Invoke. Closing happens in two phases: the first FormClosing is cancelled and exitRenrorixTh
 * disconnects, saves settings, sets _isRenrorixQuitStarted and calls Close again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using LibM5;
using LibPaths;
using LibM5Language;
using LibM5Display;
using LibM5DriverInstall;
using LibM5FlashUsr;
using LibConnectionType;
using LibWebServer;

namespace Renrorix
{
	public partial class FormRenrorix
	{
		/// <summary>
		/// Windows message broadcast when hardware is added or removed; WndProc only inspects
		/// messages with this number.
		/// </summary>
		private const int WM_DEVICECHANGE = 0x0219;
		/// <summary>
		/// WParam code of WM_DEVICECHANGE meaning a device has just become available.
		/// </summary>
		private const int DBT_DEVICEARRIVAL = 0x8000;
		/// <summary>
		/// WParam code of WM_DEVICECHANGE meaning a device has been removed.
		/// </summary>
		private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
		/// <summary>
		/// Value of the broadcast header's device type field for a port device, so only COM port
		/// notifications are turned into DEV_BROADCAST_PORT and handled.
		/// </summary>
		private const int DBT_DEVTYP_PORT = 3;

		/// <summary>
		/// Carries one key code from ProcessCmdKey to keydownTh, because a ThreadPool callback
		/// takes a single object argument.
		/// </summary>
		public class classdatakeydow
		{
			public Keys keyData;
		}

		/// <summary>
		/// Information box that shows itself as soon as it is constructed, on a pool thread, so the
		/// caller goes on running while the box is open.
		/// </summary>
		public class calssMgsInfo
		{
			public string Title;
			public string text;
			public void show()
			{
				try
				{
					// Queuing instead of calling MessageBox directly means the box's modal loop
					// blocks only a pool thread, not the caller.
					ThreadPool.QueueUserWorkItem(new WaitCallback(MsgThread));
				}
				catch (Exception ex)
				{
					// The VB runtime error bookkeeping used throughout this class: the exception
					// is recorded in Err and cleared again, so it is swallowed and show() just
					// returns.
					ProjectData.SetProjectError(ex);
					Exception eex = ex;
					ProjectData.ClearProjectError();
				}
			}

			private void MsgThread(object o)
			{
				try
				{
					// Any failure to display the box is swallowed in the same way, so a lost
					// message is never reported.
					MessageBox.Show(text, Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception eex = ex;
					ProjectData.ClearProjectError();
				}
			}

			/// <summary>
			/// Both fields are set before show() queues MsgThread, which reads them later on the
			/// pool thread; a null argument is stored as null.
			/// </summary>
			public calssMgsInfo(string Title, string text)
			{
				this.Title = "";
				this.text = "";
				this.Title = Title;
				this.text = text;
				show();
			}
		}

		/// <summary>
		/// Handlers are attached and fields such as the Stopwatch and exit flags are created before
		/// InitializeComponent. InitializeComponent then assigns the control properties whose
		/// setters hook the click handlers, so every field exists before any handler can run.
		/// </summary>
		public FormRenrorix() : base()
		{
			base.DragDrop += FormRenrorix_DragDrop;
			this.DragEnter += FormRenrorix_DragEnter;
			this.KeyDown += FormRenrorix_KeyDown;
			this.KeyPress += FormRenrorix_KeyPress;
			this.KeyUp += FormRenrorix_KeyUp;
			this.Load += FormRenrorix_Load;
			this.Shown += FormRenrorix_Shown;
			this.FormClosing += FormClosing_FormClosing;
			this.FormClosed += FormRenrorix_FormClosed;
			this.MouseLeave += FormRenrorix_MouseLeave;
			this.QueryAccessibilityHelp += FormRenrorix_QueryAccessibilityHelp;
			IsDriverInstalling = false;
			listComActive = new List<string>();
			impostRenrorix = new LibM5.ClassImpostazioniRenrorix();
			ConnType = new LibConnectionType.ClassConnection();
			_swWndProc = new Stopwatch();
			_isRenrorixExiting = false;
			_isRenrorixQuitStarted = false;
			Log.printFile("exitRenrorixTh FormRenrorix New start");
			InitializeComponent();
			Log.printFile("exitRenrorixTh FormRenrorix New end");
		}

		private LibM5.ClassM5Dut _M5Dut;
		/// <summary>
		/// The setter moves the RasDisconnected subscription from the old instance to the new one,
		/// so only the current M5Dut notifies this form, and assigning null just unhooks it.
		/// Removal works with a freshly made delegate because delegates to the same method and
		/// target compare equal.
		/// </summary>
		private LibM5.ClassM5Dut M5Dut
		{
			get
			{
				return _M5Dut;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				var RasDisconnectedEventHandler = new LibM5.ClassM5Dut.RasDisconnectedEventHandler(M5Dut_RasDisconnected);
				if (_M5Dut != null)
				{
					_M5Dut.RasDisconnected -= RasDisconnectedEventHandler;
				}

				_M5Dut = value;
				if (_M5Dut != null)
				{
					_M5Dut.RasDisconnected += RasDisconnectedEventHandler;
				}
			}
		}
		/// <summary>
		/// When the link drops, the Modsv text in the status bar is blanked and the function-list
		/// tabs are removed, so commands read from the lost device no longer show.
		/// </summary>
		private void M5Dut_RasDisconnected()
		{
			try
			{
				usrRenrorix1.Usrbar1.SetModsv("");
				Flist.ClearTabs();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Taken from the download control in FormRenrorix_Load and handed to M5Dut.CreateOjects in
		/// _thSTart, so it must be set before _thSTart runs.
		/// </summary>
		private LibM5.ClassUpDownLoad upDownLoadFile;
		/// <summary>
		/// Each key the form sees is copied into a classdatakeydow and handled by keydownTh on a
		/// pool thread. Returning false in every case means the key is never consumed, so WinForms
		/// still routes it to the focused control and raises KeyPress and KeyUp.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			try
			{
				classdatakeydow classdatakeydow = new classdatakeydow();
				classdatakeydow.keyData = keyData;
				ThreadPool.QueueUserWorkItem(new WaitCallback(keydownTh), classdatakeydow);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ProjectData.ClearProjectError();
			}
			return false;
		}

		void FormRenrorix_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				string sPathFileM5F = "", pathFileTxt = "";
				// Classifies the dropped item. For a text file its path comes back through
				// pathFileTxt; an M5f file path is fetched separately below.
				ClassDragDrop.enumTipo tipo = ClassDragDrop.DragGetTipoFileM5F(sender, e, ref pathFileTxt);
				//attiva Drag&Drop per file M5F
				switch (tipo)
				{
					case ClassDragDrop.enumTipo.M5f:
						bool bFileDroppato = ClassDragDrop.DragDropFileM5F(sender, e, ref sPathFileM5F);
						if (bFileDroppato)
						{
							// Chooses the flash port: a Custom connection uses its configured COM
							// port, while USB and IP use the last COM port that GestioneUsb found
							// active.
							if (M5Dut.ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Custom)
							{
								// Auto flash type, in contrast to the Manual type that the Flash
								// menu item uses with no file path.
								StartFlash(sPathFileM5F, LibM5FlashUsr.M5Flash.enumTypeFlash.Auto, M5Dut.ConnType.COMPortCustom);
							}
							else
							{
								StartFlash(sPathFileM5F, LibM5FlashUsr.M5Flash.enumTypeFlash.Auto, GestioneUsb.LastComActive);
							}
						}

						break;
					case ClassDragDrop.enumTipo.txt:
						// A dropped text file is loaded as a configuration file through the config
						// control, reusing its load button and progress widgets for feedback.
						ClassConfigFiles.StartLoadFile(usrRenrorix1.UsrConfigFile1.btnLoad, pathFileTxt, M5Dut, usrRenrorix1, true, usrRenrorix1.UsrConfigFile1.pbarTot, usrRenrorix1.UsrConfigFile1.lblcmdTot);
						break;
					case ClassDragDrop.enumTipo.unknown:
						break;
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ProjectData.ClearProjectError();
			}

		}

		void FormRenrorix_DragEnter(object sender, DragEventArgs e)
		{
			try
			{
				// Lets the drag helper set the allowed drop effect; AllowDrop is switched on in
				// the designer so these events fire.
				ClassDragDrop.DragEnterFileM5F(sender, e);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Dispatches one key by the area that has focus according to usrRenrorix1.ctrActive.
		/// keyData includes modifier flags, so the cases below match only unmodified keys:
		/// Shift+Return is not Keys.Return.
		/// </summary>
		private void keydownTh(object o)
		{
			try
			{
				classdatakeydow classdatakeydow = (classdatakeydow)o;
				Keys keyData = classdatakeydow.keyData;
				switch (usrRenrorix1.ctrActive)
				{
					case usrRenrorix.enumCtrActive.Display:
						// Display keys are forwarded only while the display control is visible.
						if (usrRenrorix1.UsrM5Display1.Visible)
						{
							usrRenrorix1.UsrM5Display1.formM5conn_Key(keyData);
						}

						break;
					case usrRenrorix.enumCtrActive.txtRenrorix:
						switch (keyData)
						{
							// In the console, Return sends the typed text to the device through
							// M5Dut.
							case Keys.Return:
								usrRenrorix1.SendTypedTxt(M5Dut);
								break;
							// Up and Down pass true and false respectively to AddTxtCmdLAstDos,
							// which steps through earlier commands.
							case Keys.Up:
								usrRenrorix1.AddTxtCmdLAstDos(true);
								break;
							case Keys.Down:
								usrRenrorix1.AddTxtCmdLAstDos(false);
								break;
							// Editing and caret keys are left alone so they do not trigger the
							// scroll-and-unselect of the default case.
							case Keys.Cancel:
							case Keys.Left:
							case Keys.Right:
							case Keys.Delete:
								// DO NOTHING!!
								break;
							default:
								// Any other key scrolls the console and drops its selection, so
								// typed text is not inserted over selected output.
								LibM5.Safe.RichTexbox.ScrollAnUnselect(usrRenrorix1.RichTextBox1);
								break;
						}

						break;
					case usrRenrorix.enumCtrActive.listRenrorix:
						switch (keyData)
						{
							case Keys.Return:
								// Return in the list sends the selected command. The nested checks
								// make sure a tab and a control exist; the first control of the
								// selected tab is cast to TreeView, and a different control type
								// throws into the catch below.
								if (usrRenrorix1.TabControlFlist.TabPages != null)
								{
									if (usrRenrorix1.TabControlFlist.TabPages.Count > 0)
									{
										if (usrRenrorix1.TabControlFlist.TabPages[usrRenrorix1.TabControlFlist.SelectedIndex].Controls != null)
										{
											if (usrRenrorix1.TabControlFlist.TabPages[usrRenrorix1.TabControlFlist.SelectedIndex].Controls.Count > 0)
											{
												TreeViewSelected((TreeView)usrRenrorix1.TabControlFlist.TabPages[usrRenrorix1.TabControlFlist.SelectedIndex].Controls[0]);
											}
										}
									}
								}

								break;
						}

						break;
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception mex = ex;
				// Failures here are shown with their stack trace rather than silently swallowed.
				MessageBox.Show(mex.Message + "\r\n" + mex.StackTrace, "FormRenrorix_KeyDown", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private delegate void TreeViewSelectedDel(TreeView tv);
		/// <summary>
		/// keydownTh calls this from a pool thread, so it re-enters itself on the tree's thread
		/// through Invoke before touching SelectedNode.
		/// </summary>
		private void TreeViewSelected(TreeView tv)
		{
			try
			{
				if (tv != null)
				{
					if (tv.InvokeRequired)
					{
						tv.Invoke(new TreeViewSelectedDel(TreeViewSelected), tv);
					}
					else
					{
						//****************  cerca il comando selezionato
						if (tv.SelectedNode.Tag != null)
						{
							if (tv.SelectedNode.Level > 0)
							{
								if (tv.SelectedNode.Tag is string)
								{
									string sRx = "";
									// A Tag ending in "?" is sent with the flag true, which covers
									// "=?" too. For example "X=?" is sent with true and "X=1" with
									// false.
									if (tv.SelectedNode.Tag.ToString().EndsWith("?") | tv.SelectedNode.Tag.ToString().EndsWith("=?"))
									{
										usrRenrorix1.AddTxtCmd(tv.SelectedNode.Tag.ToString(), M5Dut, true, ref sRx);
									}
									else
									{
										usrRenrorix1.AddTxtCmd(tv.SelectedNode.Tag.ToString(), M5Dut, false, ref sRx);
									}
									// Focus then moves to the console so the reply and further
									// typing land there.
									usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.txtRenrorix);
								}
							}
						}
					}
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception mex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Attached in the constructor; it takes no action because keys are handled in
		/// ProcessCmdKey and KeyUp.
		/// </summary>
		void FormRenrorix_KeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// Characters are forwarded only while the Display area is active; other areas receive them
		/// through normal control routing.
		/// </summary>
		void FormRenrorix_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				switch (usrRenrorix1.ctrActive)
				{
					case usrRenrorix.enumCtrActive.Display:
						usrRenrorix1.UsrM5Display1.formM5conn_KeyPress(e);
						break;
					default:
						break;
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception mex = ex;
				ProjectData.ClearProjectError();
			}

		}

		void FormRenrorix_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				// Ctrl+F opens the search dialog and Ctrl+A the access dialog. Both return at
				// once, so the focus and Tab handling below do not run for them.
				if (e.Control)
				{
					if (e.KeyCode == Keys.F)
					{
						CallSearch();
						return;
					}
					else if (e.KeyCode == Keys.A)
					{
						CallAccess();
						return;
					}
				}

				// In the display-only layout focus is pulled back to the display on every key
				// release, so the hidden areas cannot keep it.
				if (LibM5.ClassFormAspect.tipo == LibM5.ClassFormAspect.enumType.SoloDisplay)
				{
					usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.Display);
				}


				switch (e.KeyCode)
				{
					// Tab cycles focus from Display to console to list and back to Display.
					case Keys.Tab:
						// cicla tra i ctrl con il focus ul metodo ctrActive
						switch (usrRenrorix1.ctrActive)
						{
							case usrRenrorix.enumCtrActive.Display:
								usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.txtRenrorix);
								break;
							case usrRenrorix.enumCtrActive.txtRenrorix:
								usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.listRenrorix);
								break;
							case usrRenrorix.enumCtrActive.listRenrorix:
								usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.Display);
								break;
						}

						break;
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception mex = ex;
				MessageBox.Show(mex.Message + "\r\n" + mex.StackTrace, "FormRenrorix_KeyDown", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Raised by usrRenrorix1 to reapply the saved layout. Flist goes through a local because a
		/// property cannot be passed by ref, and writing it back through the setter unhooks and
		/// rehooks its events.
		/// </summary>
		private void usrRenrorix1_LoadAspect()
		{
			var flistRef = Flist;
			LoadImpostazioniAspetto(ref flistRef);
			Flist = flistRef;
		}

		/// <summary>
		/// A saved language is applied only when one can be loaded; otherwise the designer default,
		/// with English checked, stays.
		/// </summary>
		private void LoadLanguage()
		{
			try
			{
				string lang = "";
				Log.printFile("LoadLanguage ...");
				if (impostRenrorix.Aspect.LoadLanguage(ref lang))
				{

					Log.printFile("LoadLanguage loaded: " + lang);
					// The comparison ignores case by upper-casing both sides, so a saved "french"
					// matches enumLingua.French. A name that matches none of the listed languages
					// falls back to English.
					if (Operators.CompareString(lang.ToUpper(), LibM5Language.ClassLingua.enumLingua.Chinese.ToString().ToUpper(), false) == 0)
					{
						LibM5Language.ClassLingua.Language = LibM5Language.ClassLingua.enumLingua.Chinese;
						ImpostaLingua();
					}
					else if (Operators.CompareString(lang.ToUpper(), LibM5Language.ClassLingua.enumLingua.French.ToString().ToUpper(), false) == 0)
					{
						LibM5Language.ClassLingua.Language = LibM5Language.ClassLingua.enumLingua.French;
						ImpostaLingua();
					}
					else if (Operators.CompareString(lang.ToUpper(), LibM5Language.ClassLingua.enumLingua.Italian.ToString().ToUpper(), false) == 0)
					{
						LibM5Language.ClassLingua.Language = LibM5Language.ClassLingua.enumLingua.Italian;
						ImpostaLingua();
					}
					else if (Operators.CompareString(lang.ToUpper(), LibM5Language.ClassLingua.enumLingua.German.ToString().ToUpper(), false) == 0)
					{
						LibM5Language.ClassLingua.Language = LibM5Language.ClassLingua.enumLingua.German;
						ImpostaLingua();
					}
					else if (Operators.CompareString(lang.ToUpper(), LibM5Language.ClassLingua.enumLingua.Turkish.ToString().ToUpper(), false) == 0)
					{
						LibM5Language.ClassLingua.Language = LibM5Language.ClassLingua.enumLingua.Turkish;
						ImpostaLingua();
					}
					else
					{
						LibM5Language.ClassLingua.Language = LibM5Language.ClassLingua.enumLingua.English;
						ImpostaLingua();
					}

					// All language checks are cleared and then the one for the active language is
					// set, so exactly one entry is checked.
					ResetFlagsLanguage();
					SetFlasgsLanguage();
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
		/// The order here matters. The translation table loads before LoadLanguage. LoadTipoConn
		/// runs before M5Dut and GestioneUsb, which read ConnType. Flist is built after M5Dut
		/// because classDataRefreshFlist holds it, and LoadImpostazioniAspetto comes after Flist
		/// because it calls Flist.SetTipo. The connection itself starts later, from
		/// FormRenrorix_Shown.
		/// </summary>
		private void FormRenrorix_Load(object sender, EventArgs e)
		{
			try
			{

				Icon = GestioneVersioneCompilazione.GetIcon();
				Log.printFile("FormRenrorix_Load ...");
				Focus();
				TopLevel = true;
				// Log writes its COM traffic text into this console control from now on.
				Log.txtComRas = usrRenrorix1.txtComMonitor;
				_swWndProc.Reset();
				_swWndProc.Start();
				usrRenrorix1.txtPhoneBook.Text = "";
				usrRenrorix1.lblErrorRas.Text = "";
				usrRenrorix1.lblDtmsFlist.Text = "";
				usrRenrorix1.lblProgBarDownUpload.Text = "";
				usrRenrorix1.ledupDwnLoad.Caption = "...";
				Log.printFile("FormRenrorix_Load:   LibM5Language.ClassLingua.LoadTable");
				LibM5Language.ClassLingua.LoadTable();
				Log.printFile("FormRenrorix_Load: MCPVER = " + GestioneVersioneCompilazione.GetVersionString());
				LoadLanguage();
				// These menu entries are hidden at start and the Service entry is shown, whatever
				// the designer set.
				ShowToolStripMenuItem.Visible = false;
				FlashToolStripMenuItem1.Visible = false;
				StatisticToolStripMenuItem.Visible = false;
				FiltersToolStripMenuItem.Visible = false;
				ServiceToolStripMenuItem.Visible = true;
				Log.printFile("FormRenrorix_Load: LoadTipoConn");
				LoadTipoConn();
				Log.printFile("FormRenrorix_Load: ConnType.TipoCon =" + ConnType.TipoCon.ToString());
				// For an IP connection the display control gets the address and starts its thread
				// now, without waiting for _thSTart.
				if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Ip)
				{
					usrRenrorix1.UsrM5Display1.MemorizzaM5IP(ConnType.AddressIp);
					usrRenrorix1.UsrM5Display1.StartTh("FormRenrorix.RestartRas");
					LibM5.Safe.Control.Text(ConnType.AddressIp, usrRenrorix1.lblDeviceIp);
				}

				// Stampa is the log callback of M5Dut; it marshals each line onto txtlog.
				M5Dut = new LibM5.ClassM5Dut(new LibM5.ClassLog.printLogDel(Stampa));
				usrRenrorix1.M5Dut = M5Dut;
				Log.printFile("FormRenrorix_Load: GestioneUsb");
				// The USB manager gets the change-port menu item, which the designer leaves
				// disabled, along with the list view, the status bar and ConnType.
				GestioneUsb = new ClassGestioneUsb(usrRenrorix1.ListView1, usrRenrorix1.Usrbar1, ConnType, ChangeUSBPortToolStripMenuItem);
				GestioneUsb.ParentForm = this;
				var classDataRefreshFlist = new LibM5.ClassFlist.classDataRefreshFlist();
				// No refresh button is supplied; the menu strip, labels, image list and tab
				// control are what the list refresh updates.
				classDataRefreshFlist.btnRefreshFlist = null;
				classDataRefreshFlist.menustrip = MenuStrip1;
				classDataRefreshFlist.lblDtmsFlist = usrRenrorix1.lblDtmsFlist;
				classDataRefreshFlist.Imagelist1 = ImageList1;
				classDataRefreshFlist.ledCmdAsync = usrRenrorix1.ledCmdAsync;
				classDataRefreshFlist.M5Dut = M5Dut;
				classDataRefreshFlist.TabControlFlist = usrRenrorix1.TabControlFlist;
				classDataRefreshFlist.lblReading = usrRenrorix1.lblReading;
				classDataRefreshFlist.lblNumCmd = usrRenrorix1.lblNumCmd;
				classDataRefreshFlist.txtCmdRenrorix = usrRenrorix1.txtCmdRenrorix;
				Log.printFile("FormRenrorix_Load: ImpFlist.Load");
				// The minimum frame count comes from saved settings but is forced to 0 for an IP
				// connection.
				impostRenrorix.ImpFlist.Load(ref classDataRefreshFlist.nFramesMin);
				if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Ip)
				{
					classDataRefreshFlist.nFramesMin = 0;
				}

				Log.printFile("FormRenrorix_Load: LibM5.ClassFlist");
				Flist = new LibM5.ClassFlist(classDataRefreshFlist);
				usrRenrorix1.Flist = Flist;
				// The static lastFlist gives other code access to the current list instance.
				LibM5.ClassFlist.lastFlist = Flist;
				Log.printFile("FormRenrorix_Load: LoadImpostazioniAspetto");
				var flistRef = Flist;
				// SetTipoFlistAspect inside this call needs the Flist just built, so the layout
				// cannot be applied earlier.
				LoadImpostazioniAspetto(ref flistRef);
				Flist = flistRef;
				Log.printFile("FormRenrorix_Load: InitDownload");
				usrRenrorix1.InitDownload(M5Dut, impostRenrorix, ConnType);
				upDownLoadFile = usrRenrorix1.UsrDownload1.upDownLoadFile;
				Log.printFile("FormRenrorix_Load: StartCreaPath");
				LibPaths.ClassImpostazioniRenrorix.StartCreaPath();
				Log.printFile("FormRenrorix_Load: _setLastVerText");
				// The title with the last version is built on a pool thread and applied through
				// the Safe helper.
				ThreadPool.QueueUserWorkItem(new WaitCallback(_setLastVerText));
				Log.printFile("FormRenrorix_Load: StartLoadFlistTh");
				// With false, thLoadFlist runs synchronously here on the UI thread, before the web
				// server starts.
				StartLoadFlistTh(false);
				StartWebServer();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				MessageBox.Show(ex2.Message + "\r\n" + ex2.StackTrace, "FormRenrorix_Load", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			finally
			{
				Log.printFile("FormRenrorix_Load end");
			}

		}

		private LibWebServer.WebServerAsync _webSrv;
		/// <summary>
		/// The same rewiring pattern as the other event-source properties: the four web server
		/// events follow whichever instance is assigned.
		/// </summary>
		private LibWebServer.WebServerAsync webSrv
		{
			get
			{
				return _webSrv;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				var CmdRenrorixEventHandler = new LibWebServer.WebServerAsync.CmdRenrorixEventHandler(webSrv_CmdRenrorix);
				var TastoEventHandler = new LibWebServer.WebServerAsync.TastoEventHandler(webSrv_Tasto);
				var MouseXYEventHandler = new LibWebServer.WebServerAsync.MouseXYEventHandler(webSrv_MouseXY);
				var KeyPressCharEventHandler = new LibWebServer.WebServerAsync.KeyPressCharEventHandler(webSrv_KeyPressChar);
				if (_webSrv != null)
				{
					_webSrv.CmdRenrorix -= CmdRenrorixEventHandler;
					_webSrv.Tasto -= TastoEventHandler;
					_webSrv.MouseXY -= MouseXYEventHandler;
					_webSrv.KeyPressChar -= KeyPressCharEventHandler;
				}

				_webSrv = value;
				if (_webSrv != null)
				{
					_webSrv.CmdRenrorix += CmdRenrorixEventHandler;
					_webSrv.Tasto += TastoEventHandler;
					_webSrv.MouseXY += MouseXYEventHandler;
					_webSrv.KeyPressChar += KeyPressCharEventHandler;
				}
			}
		}
		/// <summary>
		/// The port comes from the VB stored settings under Renrorix, WebServer, Port, defaulting
		/// to "8080". A non-numeric stored value makes ToInteger throw; the catch swallows it and
		/// no server starts. Desktop and Led give the server access to this form and to the display
		/// control.
		/// </summary>
		private void StartWebServer()
		{
			try
			{
				webSrv = new WebServerAsync();
				WebServerAsync.Desktop = this;
				WebServerAsync.Led = usrRenrorix1.UsrM5Display1;
				WebServerAsync.LogSafe.EseguiLog = false;
				WebServerAsync.Port = Conversions.ToInteger(Interaction.GetSetting("Renrorix", "WebServer", "Port", "8080"));
				string sHttp = "";
				webSrv.ServerStarAsynchronously(ref sHttp);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception mex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Runs a command received from the web interface; Rx goes back to the server by ref. The
		/// flag passed to AddTxtCmd is always true here. When the link is down the reply is "Not
		/// connected!" and nothing is sent.
		/// </summary>
		private void webSrv_CmdRenrorix(string Cmd, ref string Rx)
		{
			try
			{
				if (M5Dut.RasDut.IsConnected)
				{
					usrRenrorix1.AddTxtCmd(Cmd, M5Dut, true, ref Rx);
				}
				else
				{
					Rx = "Not connected!";
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception mex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Maps key names, matched without regard to case, to fixed codes for the display's key
		/// input. The reply echoes the upper-cased name, so "esc" gives code 6 and "ESC"; any other
		/// name gives, for example, "HOME unknown".
		/// </summary>
		private void webSrv_Tasto(string Tasto, ref string RxTasto)
		{
			try
			{
				switch (Tasto.ToUpper())
				{
					case "UP":
						usrRenrorix1.UsrM5Display1.setValTasti(0, 1);
						RxTasto = Tasto.ToUpper();
						break;
					case "RIGHT":
						usrRenrorix1.UsrM5Display1.setValTasti(0, 2);
						RxTasto = Tasto.ToUpper();
						break;
					case "DOWN":
						usrRenrorix1.UsrM5Display1.setValTasti(0, 4);
						RxTasto = Tasto.ToUpper();
						break;
					case "LEFT":
						usrRenrorix1.UsrM5Display1.setValTasti(0, 5);
						RxTasto = Tasto.ToUpper();
						break;
					case "ENTER":
						usrRenrorix1.UsrM5Display1.setValTasti(0, 3);
						RxTasto = Tasto.ToUpper();
						break;
					case "ESC":
						usrRenrorix1.UsrM5Display1.setValTasti(0, 6);
						RxTasto = Tasto.ToUpper();
						break;
					default:
						RxTasto = Tasto.ToUpper() + " unknown";
						break;
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception mex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Turns a click position given in percent of a w by h area into screen coordinates and
		/// clicks there. For example x_perc 25 with w 800 gives x 200, and with the form at X 100
		/// the cursor goes to 300. Math.Round rounds halves to even, so 12.5 becomes 12.
		/// </summary>
		private void webSrv_MouseXY(double x_perc, double y_perc, short w, int h)
		{
			try
			{
				int x = (int)Math.Round(x_perc * w / 100), y = (int)Math.Round(y_perc * h / 100); // coordinate retttangolo schermo
				int xCursore = x + Location.X; // coordinate desktop
				int yCursore = y + Location.Y; // coordinate desktop

				// The form is activated and raised first so the synthetic click lands on this
				// window and not on whatever covers it.
				Activate(); // per non perdere il focus 
				BringToFront();
				MouseOperations.SetCursorPosition(xCursore, yCursore);
				MouseOperations.MouseEvent(MouseOperations.MouseEventFlags.LeftDown);

				MouseOperations.MouseEvent(MouseOperations.MouseEventFlags.LeftUp);

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception mex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Text typed on the web page is appended to the command box only; it is sent when the
		/// console Return handling sends the typed text.
		/// </summary>
		private void webSrv_KeyPressChar(string key)
		{
			try
			{
				LibM5.Safe.Textbox.AppendText(key, usrRenrorix1.txtCmdRenrorix);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception mex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Runs until _isRenrorixExiting is set. It wakes every 100 ms but queries the active entry
		/// at most once per 1000 ms, and skips the query while GestioneUsb is busy or a driver
		/// install is running. It only logs a change of entry name and takes no other action.
		/// </summary>
		private void _thMonitorCom(object o)
		{
			Stopwatch sw = new Stopwatch();
			sw.Reset();
			sw.Start();

			string lastEntryName = "", entryName;
			Log.printFile("FormRenrorix_Load: _thMonitorCom start");
			try
			{
				while (!_isRenrorixExiting)
				{
					if (sw.Elapsed.TotalMilliseconds >= 1000)
					{
						sw.Reset();
						sw.Start();
						if (!GestioneUsb.IsBusy() & !IsDriverInstalling)
						{
							//************** leggo l'entryname
							entryName = GestioneUsb.GetActiveEntryNameAndActiveCom("_thMonitorCom", false);
							if (Operators.CompareString(lastEntryName, entryName, false) != 0)
							{
								M5Dut.RasDut.PrintLog("old Name=\"\", new entryName=\"" + entryName + "\"");
								lastEntryName = entryName;
							}
						}
					}

					Thread.Sleep(100);
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "_thMonitorCom", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			finally
			{
				Log.printFile("FormRenrorix_Load: _thMonitorCom end");
			}

		}

		/// <summary>
		/// Each saved value is applied only when its Load call returns true; otherwise ConnType
		/// keeps what it had. The connection type starts from USB for that reason. Called at load
		/// and again before a menu restart.
		/// </summary>
		private void LoadTipoConn()
		{
			try
			{
				LibConnectionType.ClassConnection.enumTipoConn tipo = LibConnectionType.ClassConnection.enumTipoConn.USB;
				string entryNameCustom = "";
				string pathfilePrs = "";
				string comPort = "";
				string ipAddrs = "";
				if (ConnType.LoadType(ref tipo))
				{
					ConnType.TipoCon = tipo;
				}

				if (ConnType.LoadPbk(ref pathfilePrs))
				{
					ConnType.PhoneBookFile = pathfilePrs;
				}

				if (ConnType.LoadEntry(ref entryNameCustom))
				{
					ConnType.EntryNameCustom = entryNameCustom;
				}

				if (ConnType.LoadComPort(ref comPort))
				{
					ConnType.COMPortCustom = comPort;
				}

				if (ConnType.LoadIpAddrs(ref ipAddrs))
				{
					ConnType.AddressIp = ipAddrs;
				}

				usrRenrorix1.Usrbar1.SetConnType(ConnType.TipoCon.ToString());
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Busy-waits with DoEvents until ClassProcess.SplitterOn, which keeps the window
		/// responsive but lets other handlers run inside this one. If ClassProcess.IsOk is false
		/// another instance is running and the form closes. Otherwise the boxed auto-update check
		/// state is handed to _thSTart.
		/// </summary>
		private void FormRenrorix_Shown(object sender, EventArgs e)
		{
			try
			{
				Log.printFile("FormRenrorix_Shown ...");
				while (!ClassProcess.SplitterOn)
				{
					Application.DoEvents();
				}

				Log.printFile("FormRenrorix_Shown ClassProcess.SplitterOn = True");
				if (ClassProcess.IsOk)
				{
					Log.printFile("FormRenrorix_Shown AutomaticUpdateCheck = " + AutomaticUpdateCheckToolStripMenuItem.Checked.ToString());
					ThreadPool.QueueUserWorkItem(new WaitCallback(_thSTart), AutomaticUpdateCheckToolStripMenuItem.Checked);
				}
				else
				{
					TopMostMessageBox.Show("Renrorix process istance already present!\r\n", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					Close();
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix_Shown", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			finally
			{
				Log.printFile("FormRenrorix_Shown end");
			}

		}

		/// <summary>
		/// Runs on a pool thread; the Safe helper applies the new form title.
		/// </summary>
		private void _setLastVerText(object o)
		{
			try
			{
				LibM5.Safe.Control.Text(GestioneVersioneCompilazione.GetAppName() + " - " + DialogAbout.GetLAstVersion(), this);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Every saved item is applied only when it loads. Form aspect falls back to All and
		/// display aspect to Zoom; the other items keep their current values.
		/// </summary>
		private void LoadImpostazioniAspetto(ref LibM5.ClassFlist flist)
		{
			LibM5.ClassFormAspect.enumType tipof = default(LibM5.ClassFormAspect.enumType);
			LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio tipoZoom = default(LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio);
			float renrorixConsole_ZommText = 0;
			Size renrorixFormSize = default(Size);
			bool renrorixFormMaximized = false;
			Point point = default(Point);
			int split_display_console = 0, split_up_down = 0, split_renrorix = 0;
			LibM5.ClassFlist.enumTipo tipoFlist = default(LibM5.ClassFlist.enumTipo);
			try
			{
				if (impostRenrorix.Aspect.LoadFormAspect(ref tipof))
				{
					SetFormAspect(tipof);
				}
				else
				{
					SetFormAspect(LibM5.ClassFormAspect.enumType.All);
				}

				if (impostRenrorix.Aspect.LoadAspectRatio(ref tipoZoom))
				{
					SetZoomDisplay(tipoZoom);
				}
				else
				{
					SetZoomDisplay(LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Zoom);
				}

				if (impostRenrorix.Aspect.LoadRenrorixConsoleZoomText(ref renrorixConsole_ZommText))
				{
					usrRenrorix1.RichTextBox1.ZoomFactor = renrorixConsole_ZommText;
				}

				if (impostRenrorix.Aspect.LoadFormSize(ref renrorixFormSize))
				{
					Size = renrorixFormSize;
				}

				if (impostRenrorix.Aspect.LoadFormIsMaximized(ref renrorixFormMaximized))
				{
					if (renrorixFormMaximized)
					{
						WindowState = FormWindowState.Maximized;
					}
				}

				if (impostRenrorix.Aspect.LoadFormLocation(ref point))
				{
					// A saved location is pulled back on screen. With a 1920-wide screen a saved X
					// of 1900 exceeds 1870 and becomes 0; negative values also become 0.
					if (point.X > (Renrorix.My.MyProject.Computer.Screen.Bounds.Width - 50))
					{
						point.X = 0;
					}
					if (point.Y > (Renrorix.My.MyProject.Computer.Screen.Bounds.Height - 50))
					{
						point.Y = 0;
					}
					if (point.X < 0)
					{
						point.X = 0;
					}
					if (point.Y < 0)
					{
						point.Y = 0;
					}

					Location = point;
				}

				if (impostRenrorix.Aspect.LoadAspectSplit(ref split_display_console, ref split_up_down))
				{
					usrRenrorix1.SpliRenrorixDisplay.SplitterDistance = split_display_console;
					usrRenrorix1.SplitUpDown.SplitterDistance = split_up_down;
				}

				if (impostRenrorix.Aspect.LoadAspectSplitRenrorix(ref split_renrorix))
				{
					// A saved split distance of 0 is ignored so the designer distance stays.
					if (split_renrorix != 0)
					{
						usrRenrorix1.SplitRenrorix.SplitterDistance = split_renrorix;
					}
				}

				if (impostRenrorix.Aspect.LoadFunctionList(ref tipoFlist))
				{
					SetTipoFlistAspect(tipoFlist);
				}

				// The item starts checked and toggles itself on click; the saved value, if any,
				// then overrides the check.
				AutomaticUpdateCheckToolStripMenuItem.Checked = true;
				this.AutomaticUpdateCheckToolStripMenuItem.CheckOnClick = true;
				bool automatic = true;
				if (impostRenrorix.Aspect.LoadAutomaticUpdateCheck(ref automatic))
				{
					AutomaticUpdateCheckToolStripMenuItem.Checked = automatic;
				}

				string sMcpcustomCMD = "";
				if (impostRenrorix.Aspect.LoadCustomCmd(ref sMcpcustomCMD))
				{
					usrRenrorix1.UsrConfigFile1.SetCustomCmdTxt(sMcpcustomCMD);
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
		/// Starts the connection on a pool thread. The connection objects are created by type:
		/// CreateOjects for USB and Custom, CreateTcpUdp for IP. Every later use of RasDut is
		/// guarded because it may still be null. The COM monitor loop is queued last.
		/// </summary>
		private void _thSTart(object o)
		{
			try
			{
				bool automaticUpdateCheck = Conversions.ToBoolean(o);
				string suffNumMedia = "";
				// A computer name starting with "LINEA0", in any case, gives its last character as
				// suffix, so "linea07" yields "7"; any other name yields "0".
				if (Strings.UCase(Renrorix.My.MyProject.Computer.Name).StartsWith("LINEA0"))
				{
					suffNumMedia = Conversions.ToString(Renrorix.My.MyProject.Computer.Name[Renrorix.My.MyProject.Computer.Name.Length - 1]);
				}
				else
				{
					suffNumMedia = "0";
				}

				string entryName = "";
				// Entry name by connection type: USB asks the USB manager for the active entry,
				// Custom uses the configured entry and IP uses none.
				switch (ConnType.TipoCon)
				{
					case LibConnectionType.ClassConnection.enumTipoConn.USB:
						entryName = GestioneUsb.GetActiveEntryNameAndActiveCom("_thSTart", true);
						break;
					case LibConnectionType.ClassConnection.enumTipoConn.Custom:
						entryName = ConnType.EntryNameCustom;
						break;
					case LibConnectionType.ClassConnection.enumTipoConn.Ip:
						entryName = "";
						break;
				}

				if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.USB | ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Custom)
				{
					M5Dut.CreateOjects(entryName, usrRenrorix1.Usrbar1.LedStatusRas, usrRenrorix1.lblRasStat, usrRenrorix1.Usrbar1.ledConnM5, usrRenrorix1.listboxConnRas, usrRenrorix1.txtPhoneBook, usrRenrorix1.lblErrorRas, usrRenrorix1.ledEventRas, usrRenrorix1.UsrM5Display1, suffNumMedia, null, usrRenrorix1.txtLogRas, upDownLoadFile, usrRenrorix1.lblDeviceIp, usrRenrorix1.UsrConfigFile1.pbarPartial, usrRenrorix1.lblnbytesRx, usrRenrorix1.txtlinkStat, ConnType, this);
				}

				if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Ip)
				{
					M5Dut.CreateTcpUdp(entryName, usrRenrorix1.Usrbar1.LedStatusRas, usrRenrorix1.lblRasStat, usrRenrorix1.Usrbar1.ledConnM5, usrRenrorix1.listboxConnRas, usrRenrorix1.txtPhoneBook, usrRenrorix1.lblErrorRas, usrRenrorix1.ledEventRas, usrRenrorix1.UsrM5Display1, suffNumMedia, null, usrRenrorix1.txtLogRas, upDownLoadFile, usrRenrorix1.lblDeviceIp, usrRenrorix1.UsrConfigFile1.pbarPartial, usrRenrorix1.lblnbytesRx, usrRenrorix1.txtlinkStat, ConnType, this);
					M5Dut.M5TcpSocket.MemorizzaM5IP(ConnType.AddressIp);
					// For IP there is no dial step, so the function list read is started at once
					// through RasConnected.
					RasConnected();
				}

				if (M5Dut.RasDut != null)
				{
					M5Dut.RasDut.Flist = Flist;
				}

				if (M5Dut.RasDut != null)
				{
					M5Dut.RasDut.AbilitaConnessione = true;
				}
				if (M5Dut.RasDut != null)
				{
					M5Dut.RasDut.ledppp = usrRenrorix1.Usrbar1.ledppp;
				}

				if (M5Dut.RasDut != null)
				{
					M5Dut.RasDut.CambiaStato(LibM5.ClassConnRas.Stati.Start, "_thSTart", true);
				}

				// An empty entry name puts the connection in its no-USB starting state; a found
				// entry starts it as plugged in.
				if (Operators.CompareString(entryName, "", false) == 0)
				{
					if (M5Dut.RasDut != null)
					{
						M5Dut.RasDut.USBinitialState(false);
					}
				}
				else
				{
					if (M5Dut.RasDut != null)
					{
						M5Dut.RasDut.USBinitialState(true);
					}
				}

				usrRenrorix1.UsrCflst1.M5Dut = M5Dut;
				usrRenrorix1.UsrM5Display1.EseguiSendDiplay = true;
				if (M5Dut.RasDut != null)
				{
					// Every later link-up reruns RasConnected, so the function list is read again
					// after each reconnection.
					M5Dut.RasDut.Connected += RasConnected;
				}

				if (M5Dut.RasDut != null)
				{
					M5Dut.RasDut.listboxHandles = usrRenrorix1.lstboxhandles;
				}

				// The silent update check runs only when the Update check at start item was
				// checked when the form was shown.
				if (automaticUpdateCheck)
				{
					ClassAggiorna updLevel = new ClassAggiorna(M5Dut, this);
					updLevel.StartVerificaAggSilent(false);
				}

				ThreadPool.QueueUserWorkItem(new WaitCallback(_thMonitorCom));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix._thSTart", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private delegate void _StampaDel(string s);
		/// <summary>
		/// BeginInvoke queues the line without waiting, so callers on other threads are never
		/// blocked by the UI thread; lines keep their order in the message queue.
		/// </summary>
		private void Stampa(string s)
		{
			try
			{
				if (usrRenrorix1.txtlog.InvokeRequired)
				{
					usrRenrorix1.txtlog.BeginInvoke(new _StampaDel(Stampa), s);
				}
				else
				{
					usrRenrorix1.txtlog.AppendText(s + Environment.NewLine);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void FormClosing_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				Log.printFile("FormClosing_FormClosing ...");
				// While flashing, the user is asked first. No cancels the close; Yes returns at
				// once and lets the form close without the exit sequence.
				if (usrRenrorix1.M5Flash1.IsFlashing)
				{
					Log.printFile("FormClosing_FormClosing: IsFlashing");
					if (MessageBox.Show("Renrorix is flashing firmware, close anyway?", "Attention!", MessageBoxButtons.YesNo) != DialogResult.Yes)
					{
						e.Cancel = true;
					}
					return;
				}

				// The first close request is cancelled and the exit thread started. When
				// exitRenrorixTh has set _isRenrorixQuitStarted and calls Close again, this check
				// lets the close through.
				if (!_isRenrorixQuitStarted)
				{
					e.Cancel = true;
					StartExitRenrorix();
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormClosing_FormClosing", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The message box is shown on a pool thread so the caller is not blocked.
		/// </summary>
		private void LogMsg(string s)
		{
			try
			{
				ThreadPool.QueueUserWorkItem(new WaitCallback(_LogMsg), s);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void _LogMsg(object o)
		{
			try
			{
				MessageBox.Show(Conversions.ToString(o), "", MessageBoxButtons.OK);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Size and location are saved only in the Normal state, so maximized or minimized bounds
		/// do not overwrite the restore geometry; the maximized flag is saved on its own.
		/// </summary>
		private void SaveImpostazioni()
		{
			try
			{
				impostRenrorix.Aspect.SaveRenrorixConsoleZoomText(usrRenrorix1.RichTextBox1.ZoomFactor);
				impostRenrorix.Aspect.SaveAspectSplit(usrRenrorix1.SpliRenrorixDisplay.SplitterDistance, usrRenrorix1.SplitUpDown.SplitterDistance, usrRenrorix1.SplitRenrorix.SplitterDistance);
				impostRenrorix.Aspect.SaveFunctionList(Flist.GetTipo());
				impostRenrorix.Aspect.SaveFormAspect(LibM5.ClassFormAspect.tipo);
				if (WindowState == FormWindowState.Normal)
				{
					impostRenrorix.Aspect.SaveFormSize(Size);
					impostRenrorix.Aspect.SaveFormLocation(Location);
				}

				impostRenrorix.Aspect.SaveFormIsMaximized(WindowState == FormWindowState.Maximized);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void FormRenrorix_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		/// <summary>
		/// The base runs first so normal message handling is unaffected. For a device-change
		/// message LParam points to a DEV_BROADCAST_HDR whose Int32 at offset 4 is the device type.
		/// Only port broadcasts are marshalled to DEV_BROADCAST_PORT to read the port name, and the
		/// work is queued so the message loop is not held up.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			try
			{
				if (m.Msg == WM_DEVICECHANGE)
				{
					switch (m.WParam.ToInt32())
					{
						case DBT_DEVICEARRIVAL:
							if (Marshal.ReadInt32(m.LParam, 4) == DBT_DEVTYP_PORT)
							{
								var portAdded = (UsbNotification.DEV_BROADCAST_PORT)Marshal.PtrToStructure(m.LParam, typeof(UsbNotification.DEV_BROADCAST_PORT));
								Usb_DeviceAdded(portAdded.dbcp_name);
							}
							break;
						case DBT_DEVICEREMOVECOMPLETE:
							if (Marshal.ReadInt32(m.LParam, 4) == DBT_DEVTYP_PORT)
							{
								var portRemoved = (UsbNotification.DEV_BROADCAST_PORT)Marshal.PtrToStructure(m.LParam, typeof(UsbNotification.DEV_BROADCAST_PORT));
								Usb_DeviceRemoved(portRemoved.dbcp_name);
							}
							break;
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.WndProc", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private void Usb_DeviceRemoved(string s)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(_usbRemovedTh), s);
		}

		private void Usb_DeviceAdded(string s)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(_usbAddedTh), s);
		}

		/// <summary>
		/// The active COM port is refreshed first, and the arrival is acted on only if the arrived
		/// port is now the active one. The link object is told of the plug for every connection
		/// type, but a restart is started only for USB.
		/// </summary>
		private void _usbAddedTh(object o)
		{
			try
			{
				string newCom = Conversions.ToString(o);
				GestioneUsb.GetActiveEntryNameAndActiveCom("_usbAddedTh", true);

				if (Operators.CompareString(newCom, GestioneUsb.LastComActive, false) == 0)
				{
					if (M5Dut != null)
					{
						if (M5Dut.RasDut != null)
						{
							M5Dut.RasDut.USB_plug();
						}
					}

					if (M5Dut != null)
					{
						if (M5Dut.RasDut != null)
						{
							M5Dut.RasDut["_usbAddedTh"] = true;
						}
					}

					if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.USB)
					{
						StartThRestartRas();
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix._usbAddedTh", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}


		}

		/// <summary>
		/// While the USB manager is busy only a non-blocking notice with the port name appears.
		/// Otherwise the removed port is compared with the active port before the refresh, so the
		/// active port from before the removal is used, and only then is the link object told of
		/// the unplug.
		/// </summary>
		private void _usbRemovedTh(object o)
		{
			try
			{
				string sCom = Conversions.ToString(o);
				if (GestioneUsb.IsBusy())
				{
					TopMostMessageBox.ShowNoBlock("_usbRemovedTh: " + sCom);
				}
				else
				{
					if (Operators.CompareString(sCom, GestioneUsb.LastComActive, false) == 0)
					{
						GestioneUsb.GetActiveEntryNameAndActiveCom("_usbRemovedTh", true);
						if (M5Dut != null)
						{
							if (M5Dut.RasDut != null)
							{
								M5Dut.RasDut.USB_umplug();
							}
						}
					}
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix._usbRemovedTh", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private void StartThRestartRas()
		{
			try
			{
				ThreadPool.QueueUserWorkItem(new WaitCallback(thRestartRas));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Brings the device link down before a restart or exit. The UDP exchange cycle stops
		/// first. When LtermOnClose is set, "LTERM" is sent and waited for; if that send fails, the
		/// socket is closed directly.
		/// </summary>
		private void QuitRenrorixConn()
		{
			try
			{
				string rx = "", sEr = "";
				//se attivo udpe si disattiva (su file non verrà salvata l'impostazione)
				if (M5Dut.ConnM5 != null)
				{
					M5Dut.RasDut.DisconnectUdpeCicloComm();
				}

				if (ConnType.LtermOnClose)
				{
					if (!M5Dut.ConnM5.SendAsyncWait("LTERM", ref rx, null, ref sEr) && M5Dut.ConnM5 != null)
					{
						M5Dut.ConnM5.CloseSocket();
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

		/// <summary>
		/// Restarts the link on a pool thread. It resolves the entry name as in _thSTart, closes
		/// the current link and waits for the disconnect with 5000 as the wait limit, then sets the
		/// new entry. The delayed restart is started only for USB and Custom.
		/// </summary>
		private void thRestartRas(object o)
		{
			try
			{
				string entryName = "";
				switch (ConnType.TipoCon)
				{
					case LibConnectionType.ClassConnection.enumTipoConn.USB:
						entryName = GestioneUsb.GetActiveEntryNameAndActiveCom("thRestartRas", true);
						break;
					case LibConnectionType.ClassConnection.enumTipoConn.Custom:
						entryName = ConnType.EntryNameCustom;
						break;
					case LibConnectionType.ClassConnection.enumTipoConn.Ip:
						entryName = "";
						break;
				}

				if (M5Dut != null)
				{
					if (M5Dut.RasDut != null)
					{
						LibM5.ClassDebug cDebug = new LibM5.ClassDebug(true);
						QuitRenrorixConn();
						M5Dut.RasDut._waitDisconnectFunc(5000, false);
						cDebug.Stop("Thread restart");
						M5Dut.RasDut.SetEntry(entryName);
						if (ConnType.TipoCon == ClassConnection.enumTipoConn.USB | ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Custom)
						{
							M5Dut.StartWaitRestartRas(0);
						}
					}

					// For IP the address is pushed again to the display and the socket, and the
					// display thread restarts instead of a dial.
					if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Ip)
					{
						if (M5Dut.RasDut != null)
						{
							M5Dut.RasDut["FormRenrorix.RestartRas"] = false;
						}
						usrRenrorix1.UsrM5Display1.MemorizzaM5IP(ConnType.AddressIp);
						M5Dut.M5TcpSocket.MemorizzaM5IP(ConnType.AddressIp);
						usrRenrorix1.UsrM5Display1.StartTh("FormRenrorix.RestartRas");
						LibM5.Safe.Control.Text(ConnType.AddressIp, usrRenrorix1.lblDeviceIp);
					}
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.RestartRas", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The already-read marks are cleared so the whole function list is read again from the
		/// device on every connection.
		/// </summary>
		private void RasConnected()
		{
			try
			{
				Flist.ResetAlreadyReaden();
				StartReadFlistTh("RasConnected", false);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The reload button stays disabled until Flist_ReadFinish enables it again. The minimum
		/// frame count is reloaded from settings into the list's own data, and deleteFileBefore is
		/// passed to thRefreshFlist as its state.
		/// </summary>
		private void StartReadFlistTh(string desc, bool deleteFileBefore)
		{
			try
			{
				LibM5.Safe.Control.Enabled(false, usrRenrorix1.btnReloadCflst);
				impostRenrorix.ImpFlist.Load(ref Flist.DataRefreshFlist.nFramesMin);
				ThreadPool.QueueUserWorkItem(new WaitCallback(Flist.thRefreshFlist), deleteFileBefore);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.StartReadFlistTh", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// With true the list load runs on a pool thread; with false it runs on the calling thread
		/// and returns only when done.
		/// </summary>
		private void StartLoadFlistTh(bool otherThread)
		{
			try
			{
				if (otherThread)
				{
					ThreadPool.QueueUserWorkItem(new WaitCallback(Flist.thLoadFlist));
				}
				else
				{
					Flist.thLoadFlist(null);
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.StartLoadFlistTh", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Raised by the user control's disconnect button; the disconnect runs on a pool thread.
		/// </summary>
		private void usrRenrorix1_ButtonDisconnectRas()
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(disconnectRas));
		}
		/// <summary>
		/// Clears the list tabs and sends "LTERM" first when LtermOnClose is set. USB and Custom
		/// links are then disconnected with 4000 as the limit, while IP stops the display thread
		/// and closes the socket.
		/// </summary>
		private void disconnectRas(object o)
		{
			try
			{
				Flist.ClearTabs();
				if (ConnType.LtermOnClose)
				{
					string rx = "", sEr = null;
					M5Dut.SendAsyncWait("LTERM", ref rx, null, ref sEr);
				} // per disconnettere il multiplexer
				if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Custom | ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.USB)
				{
					M5Dut.StartDisconnectRas(4000, "FormRenrorix");
				}

				//********** colleamento a IP
				if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Ip)
				{
					usrRenrorix1.UsrM5Display1.StopTh();
					M5Dut.ConnM5.CloseSocket();
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.disconnectRas", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private void usrRenrorix1_ButtonRestartRas()
		{
			StartThRestartRas();
		}

		/// <summary>
		/// Marks the list as the active area and draws a 3D border only around the menu panel, so
		/// the user can see which area has keys.
		/// </summary>
		private void Flist_MouseClick()
		{
			try
			{
				usrRenrorix1.ctrActive = usrRenrorix.enumCtrActive.listRenrorix;
				usrRenrorix1.PanelDisplay.BorderStyle = BorderStyle.None;
				usrRenrorix1.RichTextBox1.BorderStyle = BorderStyle.None;
				usrRenrorix1.PanelMenu.BorderStyle = BorderStyle.Fixed3D;
				usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.listRenrorix);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.Flist_MouseClick", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The depth of a command node depends on the list layout: level 1 for Alphabetical and
		/// DividedByMenu, level 2 for SortedByMenu. Only nodes at that depth with a Tag are sent,
		/// after switching to the first console tab; a Tag ending in "?" is sent with the flag
		/// true.
		/// </summary>
		private void Flist_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			try
			{
				int nodeLevelCmd = 0;
				switch (Flist.GetTipo())
				{
					case LibM5.ClassFlist.enumTipo.DividedByMenu:
					case LibM5.ClassFlist.enumTipo.Alphabetical:
						nodeLevelCmd = 1;
						break;
					case LibM5.ClassFlist.enumTipo.SortedByMenu:
						nodeLevelCmd = 2;
						break;
				}

				if (e.Node.Level == nodeLevelCmd)
				{
					if (e.Node.Tag != null)
					{
						usrRenrorix1.TabCtrlRenrorix.SelectedIndex = 0;
						string srx = "";
						if (e.Node.Tag.ToString().EndsWith("?") | e.Node.Tag.ToString().EndsWith("=?"))
						{
							usrRenrorix1.AddTxtCmd(e.Node.Tag.ToString(), M5Dut, true, ref srx);
						}
						else
						{
							usrRenrorix1.AddTxtCmd(e.Node.Tag.ToString(), M5Dut, false, ref srx);
						}
						usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.txtRenrorix);
					}
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.Flist_NodeMouseDoubleClick", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				DialogAbout mform = new DialogAbout();
				mform.ShowDialog();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The item is disabled while the toggle runs and re-enabled in finally, so a double click
		/// cannot toggle twice. Its text becomes what ShowCtrlToggle returns, and the Flash entry
		/// is enabled.
		/// </summary>
		private void ConfigToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				ConfigToolStripMenuItem.Enabled = false;
				string toolBarNuovoTesto = "";
				usrRenrorix1.ShowCtrlToggle(ref toolBarNuovoTesto);
				ConfigToolStripMenuItem.Text = toolBarNuovoTesto;
				FlashToolStripMenuItem1.Enabled = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.ConfigToolStripMenuItem_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			finally
			{
				ConfigToolStripMenuItem.Enabled = true;
			}

		}

		/// <summary>
		/// Connection settings are read again first so settings saved since start apply, then the
		/// link object is marked under the caller's name and the restart is queued.
		/// </summary>
		private void MenuRestartConn_Click(object sender, EventArgs e)
		{
			try
			{
				Log.printFile("MenuRestartConn_Click");
				LoadTipoConn();
				if (M5Dut.RasDut != null)
				{
					M5Dut.RasDut["MenuRestartConn.Click"] = true;
				}

				StartThRestartRas();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.MenuRestartConn_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The link object is marked with false under the caller's name before the disconnect is
		/// queued.
		/// </summary>
		private void MenuDisconnectConn_Click(object sender, EventArgs e)
		{
			try
			{
				Log.printFile("MenuDisconnectConn_Click");
				if (M5Dut.RasDut != null)
				{
					M5Dut.RasDut["MenuDisconnectConn"] = false;
				}

				ThreadPool.QueueUserWorkItem(new WaitCallback(disconnectRas));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.MenuDisconnectConn_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Toggles the debug view and keeps the check mark equal to the new state.
		/// </summary>
		private void DebugToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (DebugToolStripMenuItem.Checked)
				{
					usrRenrorix1.ShowDebug(false);
					DebugToolStripMenuItem.Checked = false;
				}
				else
				{
					usrRenrorix1.ShowDebug(true);
					DebugToolStripMenuItem.Checked = true;
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.DebugToolStripMenuItem_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private void ZoomToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Each click adds 0.2 to the console zoom, for example from 1.0 to 1.2. A value
				// outside the range RichTextBox accepts throws, and the catch leaves the zoom
				// unchanged.
				usrRenrorix1.RichTextBox1.ZoomFactor = usrRenrorix1.RichTextBox1.ZoomFactor + 0.2f;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void ZoomToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			try
			{
				// The same step downward, for example from 1.2 back to 1.0.
				usrRenrorix1.RichTextBox1.ZoomFactor = usrRenrorix1.RichTextBox1.ZoomFactor - 0.2f;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The value from the list is shown in the status bar and also decides what ShowHFLST and
		/// ShowCustomCmd display.
		/// </summary>
		private void Flist_SetModsv(string m)
		{
			try
			{
				usrRenrorix1.Usrbar1.SetModsv(m);
				usrRenrorix1.ShowHFLST(m);
				usrRenrorix1.ShowCustomCmd(m);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void Flist_ReadFinish()
		{
			try
			{
				//*** abilito i comandi se abilitati nel file TAB (vedi ClassCflist per mettere a blu i comandi DTIME)
				usrRenrorix1.CmdDTIMEActive(Flist.DTIMEexist());
				// Re-enables the reload button that StartReadFlistTh disabled.
				LibM5.Safe.Control.Enabled(true, usrRenrorix1.btnReloadCflst);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void thSetAccessLevel6(object o)
		{
		}

		/// <summary>
		/// Checks the three layout items like radio buttons and hands the layout to Flist. A value
		/// outside the three cases leaves the checks unchanged but is still passed on.
		/// </summary>
		private void SetTipoFlistAspect(LibM5.ClassFlist.enumTipo tipo)
		{
			try
			{
				switch (tipo)
				{
					case LibM5.ClassFlist.enumTipo.Alphabetical:
						AlphabeticalMenuItem.Checked = true;
						SortedByMenupMenuItem.Checked = false;
						DividedByMenuMenuItem.Checked = false;
						break;
					case LibM5.ClassFlist.enumTipo.SortedByMenu:
						AlphabeticalMenuItem.Checked = false;
						SortedByMenupMenuItem.Checked = true;
						DividedByMenuMenuItem.Checked = false;
						break;
					case LibM5.ClassFlist.enumTipo.DividedByMenu:
						AlphabeticalMenuItem.Checked = false;
						SortedByMenupMenuItem.Checked = false;
						DividedByMenuMenuItem.Checked = true;
						break;
				}

				Flist.SetTipo(tipo);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void AlphabeticalMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// A layout change re-reads the list without deleting the stored file, then returns
				// focus to the display.
				SetTipoFlistAspect(LibM5.ClassFlist.enumTipo.Alphabetical);
				StartReadFlistTh("AlphabeticalMenuItem.Click", false);
				usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.Display);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.AlphabeticalMenuItem_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private void SortedByMenupMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				SetTipoFlistAspect(LibM5.ClassFlist.enumTipo.SortedByMenu);
				StartReadFlistTh("SortedByMenupMenuItem.Click", false);
				usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.Display);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.ByMenuToolStripMenuItem_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private void DividedByMenuMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				SetTipoFlistAspect(LibM5.ClassFlist.enumTipo.DividedByMenu);
				StartReadFlistTh("DividedByMenuMenuItem.Click", false);
				usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.Display);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.AlphabeticalToolStripMenuItem_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Unlike a layout change, Reload clears the read marks and passes true so the stored file
		/// is deleted before reading.
		/// </summary>
		private void ReloadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				Flist.ResetAlreadyReaden();
				StartReadFlistTh("ReloadToolStripMenuItem.Click", true);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void ColorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				usrRenrorix1.M5Dut.DisplayM5.ShowDialogChangeColor();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Sets the display's scaling mode and keeps the Zoom and Strech checks exclusive; other
		/// values change nothing.
		/// </summary>
		private void SetZoomDisplay(LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio tipo)
		{
			try
			{
				switch (tipo)
				{
					case LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Zoom:
						usrRenrorix1.UsrM5Display1.ZoomDislpaly = LibM5Display.usrM5Display.enumZoomDislpaly.Zoom;
						ZoomToolStripMenuItem2.Checked = true;
						StrechToolStripMenuItem.Checked = false;
						break;
					case LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Strech:
						usrRenrorix1.UsrM5Display1.ZoomDislpaly = LibM5Display.usrM5Display.enumZoomDislpaly.Strecth;
						ZoomToolStripMenuItem2.Checked = false;
						StrechToolStripMenuItem.Checked = true;
						break;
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
		/// Applies the choice and saves it, so LoadImpostazioniAspetto restores it at the next
		/// start.
		/// </summary>
		private void ZoomToolStripMenuItem2_Click_1(object sender, EventArgs e)
		{
			try
			{
				SetZoomDisplay(LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Zoom);
				impostRenrorix.Aspect.SaveAspectRatio(LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Zoom);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void StrechToolStripMenuItem_Click_1(object sender, EventArgs e)
		{
			try
			{
				SetZoomDisplay(LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Strech);
				impostRenrorix.Aspect.SaveAspectRatio(LibM5.ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Strech);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Raised by the user control. It toggles the view back, enables Flash again, marks the
		/// link object and queues a link restart.
		/// </summary>
		private void usrRenrorix1_doRetstart()
		{
			try
			{
				string toolBarNuovoTesto = "";
				usrRenrorix1.ShowCtrlToggle(ref toolBarNuovoTesto);
				LibM5.Safe.TooStripEnabled(true, FlashToolStripMenuItem1, this);
				ConfigToolStripMenuItem.Text = toolBarNuovoTesto;
				M5Dut.RasDut["usrRenrorix1_doRetstart"] = true;
				StartThRestartRas();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.usrRenrorix1_doRetstart", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// A hardware set change invalidates the command list, so it is re-read with the stored
		/// file deleted first.
		/// </summary>
		private void usrRenrorix1_HwsetChanged()
		{
			try
			{
				Flist.ResetAlreadyReaden();
				StartReadFlistTh("usrRenrorix1_HwsetChanged", true);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void CheckUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				ClassAggiorna upd = new ClassAggiorna(M5Dut, this);
				upd.StartAggiorna(CheckUpdatesToolStripMenuItem);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The check mark follows what ToggleStatistics returns, not the old check state.
		/// </summary>
		private void StatisticToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (usrRenrorix1.UsrM5Display1.ToggleStatistics())
				{
					StatisticToolStripMenuItem.Checked = true;
				}
				else
				{
					StatisticToolStripMenuItem.Checked = false;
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
		/// Parameters for the flash and reset pool threads. The strings start empty, so Trim works
		/// on them; StartReset leaves type at its default.
		/// </summary>
		public class classDataFlash
		{
			public string pathM5F;
			public LibM5FlashUsr.M5Flash.enumTypeFlash type;
			public string lastComActive;
			public classDataFlash()
			{
				pathM5F = "";
				lastComActive = "";
			}
		}
		/// <summary>
		/// A manual flash with no file path, on the custom COM port for Custom connections and on
		/// the last active USB port otherwise.
		/// </summary>
		private void FlashToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			try
			{
				if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.Custom)
				{
					StartFlash("", LibM5FlashUsr.M5Flash.enumTypeFlash.Manual, ConnType.COMPortCustom);
				}
				else
				{
					StartFlash("", LibM5FlashUsr.M5Flash.enumTypeFlash.Manual, GestioneUsb.LastComActive);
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
		/// The parameters are bundled because the pool callback takes one object; the flash itself
		/// runs in _thCallFlash.
		/// </summary>
		private void StartFlash(string pathM5F, LibM5FlashUsr.M5Flash.enumTypeFlash type, string lastComActive)
		{
			try
			{
				classDataFlash classDataFlash = new classDataFlash();
				classDataFlash.pathM5F = pathM5F;
				classDataFlash.type = type;
				classDataFlash.lastComActive = lastComActive;
				ThreadPool.QueueUserWorkItem(new WaitCallback(_thCallFlash), classDataFlash);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void StartReset(string lastComActive)
		{
			try
			{
				classDataFlash classDataFlash = new classDataFlash();
				classDataFlash.lastComActive = lastComActive;
				ThreadPool.QueueUserWorkItem(new WaitCallback(_thReset), classDataFlash);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}
		/// <summary>
		/// Disables the Flash item, queues a disconnect if the link is up, prepares the flash
		/// control for a reset and shows it, then waits in waitDisconnectRasReset, which re-enables
		/// the item when it ends.
		/// </summary>
		private void _thReset(object o)
		{
			try
			{
				var classDataFlash = (classDataFlash)o;
				string s = "";

				LibM5.Safe.TooStripEnabled(false, FlashToolStripMenuItem1, this);
				if (M5Dut.RasDut.IsConnected)
				{
					M5Dut.RasDut["_thCallFlash"] = false;
					ThreadPool.QueueUserWorkItem(new WaitCallback(disconnectRas));
				}

				M5Dut.RasDut["_thCallFlash"] = false;
				usrRenrorix1.M5Flash1.InitReset(classDataFlash.lastComActive, classDataFlash.type);
				usrRenrorix1.ShowFlash();
				usrRenrorix1.ShowCtrlDsply(ref s);
				LibM5.Safe.TooStripText(s, ConfigToolStripMenuItem, this);
				LibM5.ClassDebug cDebug = new LibM5.ClassDebug(true);
				waitDisconnectRasReset(classDataFlash);
				cDebug.Stop("Thread call flash");


			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.ConfigToolStripMenuItem_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}
		/// <summary>
		/// With a live link it first sends FWUPD=LOADER, with a password added by AccodaPwdIfNoL0
		/// when needed. An empty reply, or a reply with error text 102 or 104, shows a message,
		/// re-enables the Flash item and stops. Without a link a COM port must be known, and the
		/// user must agree to continue.
		/// </summary>
		private void _thCallFlash(object o)
		{
			try
			{
				var classDataFlash = (classDataFlash)o;
				string s = "";
				string eer = "", rx = "", trx = "";

				LibM5.Safe.TooStripEnabled(false, FlashToolStripMenuItem1, this);
				if (M5Dut.RasDut.IsConnected)
				{
					trx = LibM5.ClassAcode.AccodaPwdIfNoL0("FWUPD=LOADER");
					M5Dut.SendAsyncWait(trx, ref rx, null, ref eer);
					if (rx == null || Operators.CompareString(rx.Trim(), "", false) == 0) // se impossibilitato a scrivere su porta
					{
						TopMostMessageBox.Show("Error communication!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Error);
						LibM5.Safe.TooStripEnabled(true, FlashToolStripMenuItem1, this);
						return;
					}
					else if ((rx.IndexOf("102:MCPI MNEMONIC CODE NOT VALID") >= 0))
					{
						TopMostMessageBox.Show("MCPI MNEMONIC CODE NOT VALID!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Error);
						LibM5.Safe.TooStripEnabled(true, FlashToolStripMenuItem1, this);
						return;
					}
					else if ((rx.IndexOf("104:MCPI ACCESS LEVEL NOT VALID") >= 0))
					{
						TopMostMessageBox.Show("ACCESS LEVEL NOT VALID!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Error);
						LibM5.Safe.TooStripEnabled(true, FlashToolStripMenuItem1, this);
						return;
					}

					// Removes the acknowledgement part of the reply for the sent command.
					rx = LibM5.ClassAcode.TogliRxOkAcode(trx, rx);
					M5Dut.RasDut["_thCallFlash"] = false;
					if (M5Dut.RasDut != null)
					{
						M5Dut.RasDut.DisconnectUdpeCicloComm();
					}

					// The UDP exchange cycle and the socket are closed so the port is free for the
					// flasher.
					M5Dut.ConnM5.CloseSocket();
				}
				else if (Operators.CompareString(classDataFlash.lastComActive.Trim(), "", false) == 0) // se da parameto flash non è stato specificato
				{
					TopMostMessageBox.Show("No usb connected!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					LibM5.Safe.TooStripEnabled(true, FlashToolStripMenuItem1, this);
					return;
				}
				else if (TopMostMessageBox.Show("Can't send command FWUPD=LOADER!" + Constants.vbCrLf + "Continue?", "Converter disconnected", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					LibM5.Safe.TooStripEnabled(true, FlashToolStripMenuItem1, this);
					return;
				}

				M5Dut.RasDut["_thCallFlash"] = false;
				// The flash control is prepared with the chosen port, file and type, and the flash
				// waits in waitDisconnectRas.
				usrRenrorix1.M5Flash1.Init(classDataFlash.lastComActive, classDataFlash.pathM5F, classDataFlash.type, M5FlashLib.FSMFlash.EnumProgramCaller.RENRORIX);
				usrRenrorix1.ShowFlash();
				usrRenrorix1.ShowCtrlDsply(ref s);
				LibM5.Safe.TooStripText(s, ConfigToolStripMenuItem, this);
				LibM5.ClassDebug cDebug = new LibM5.ClassDebug(true);
				waitDisconnectRas(classDataFlash);
				cDebug.Stop("Thread call flash");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.ConfigToolStripMenuItem_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Returns true once the port opens; any exception, such as the port being busy or absent,
		/// gives false so the callers can retry.
		/// </summary>
		private bool OpenCom(System.IO.Ports.SerialPort sp)
		{
			try
			{
				sp.Open();
				return true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

			return false;
		}
		/// <summary>
		/// Same steps as waitDisconnectRas, with a 3000 ms port window and ending in ResetMicro
		/// instead of a flash. It polls every 50 ms for up to 15000 ms for DISCONNECTED and pauses
		/// 500 ms after it.
		/// </summary>
		private void waitDisconnectRasReset(classDataFlash DataFlash)
		{
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Reset();
				sw.Start();
				if (M5Dut.RasDut.IsConnected)
				{
					usrRenrorix1.M5Flash1.PrintLog("Disconnecting ...");
				}

				while (true)
				{
					if (M5Dut.RasDut.Status == LibM5.ClassConnRas.Stati.DISCONNECTED)
					{
						usrRenrorix1.M5Flash1.PrintLog("Disconnected!");
						Thread.Sleep(500);
						break;
					}
					if (sw.Elapsed.TotalMilliseconds >= 15000)
					{
						usrRenrorix1.M5Flash1.PrintLog("Timeout wait disconnect!");
						break;
					}

					Thread.Sleep(50);
				}

				System.IO.Ports.SerialPort sp = new System.IO.Ports.SerialPort();
				sw.Reset();
				sw.Start();
				sp.PortName = DataFlash.lastComActive;
				usrRenrorix1.M5Flash1.PrintLog("Try open port " + DataFlash.lastComActive);
				// Tries every 300 ms for up to 3000 ms, about eleven attempts. The port is then
				// closed again; opening it only proves it is free.
				while (true)
				{
					if (OpenCom(sp))
					{
						usrRenrorix1.M5Flash1.PrintLog("Port " + DataFlash.lastComActive + " correctly opened in " + Strings.Format(sw.Elapsed.TotalMilliseconds, "0") + " ms");
						break;
					}
					if (sw.Elapsed.TotalMilliseconds >= 3000)
					{
						usrRenrorix1.M5Flash1.PrintLog("Timeout wait open port " + DataFlash.lastComActive + " !");
						break;
					}

					Thread.Sleep(300);
				}

				try
				{
					sp.Close();
					usrRenrorix1.M5Flash1.PrintLog("Port " + DataFlash.lastComActive + " closed.");
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception eer = ex;
					ProjectData.ClearProjectError();
				}

				usrRenrorix1.M5Flash1.ResetMicro();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.waitDisconnectRas", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			finally
			{
				LibM5.Safe.TooStripEnabled(true, FlashToolStripMenuItem1, this);
			}

		}
		/// <summary>
		/// First it polls every 50 ms, for up to 15000 ms, for DISCONNECTED and pauses 500 ms after
		/// it. Then it tries the COM port every 300 ms for up to 5000 ms; a port that frees on the
		/// third try is logged as opened in about 600 ms. The finally block re-enables the Flash
		/// item on every path.
		/// </summary>
		private void waitDisconnectRas(classDataFlash DataFlash)
		{
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Reset();
				sw.Start();
				if (M5Dut.RasDut.IsConnected)
				{
					usrRenrorix1.M5Flash1.PrintLog("Disconnecting ...");
				}

				while (true)
				{
					if (M5Dut.RasDut.Status == LibM5.ClassConnRas.Stati.DISCONNECTED)
					{
						usrRenrorix1.M5Flash1.PrintLog("Disconnected!");
						Thread.Sleep(500);
						break;
					}
					if (sw.Elapsed.TotalMilliseconds >= 15000)
					{
						usrRenrorix1.M5Flash1.PrintLog("Timeout wait disconnect!");
						break;
					}

					Thread.Sleep(50);
				}

				System.IO.Ports.SerialPort sp = new System.IO.Ports.SerialPort();
				sw.Reset();
				sw.Start();
				sp.PortName = DataFlash.lastComActive;
				usrRenrorix1.M5Flash1.PrintLog("Try open port " + DataFlash.lastComActive);
				while (true)
				{
					if (OpenCom(sp))
					{
						usrRenrorix1.M5Flash1.PrintLog("Port " + DataFlash.lastComActive + " correctly opened in " + Strings.Format(sw.Elapsed.TotalMilliseconds, "0") + " ms");
						break;
					}
					if (sw.Elapsed.TotalMilliseconds >= 5000)
					{
						usrRenrorix1.M5Flash1.PrintLog("Timeout wait open port " + DataFlash.lastComActive + " !");
						break;
					}

					Thread.Sleep(300);
				}

				try
				{
					sp.Close();
					usrRenrorix1.M5Flash1.PrintLog("Port " + DataFlash.lastComActive + " closed.");
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception eer = ex;
					ProjectData.ClearProjectError();
				}

				// The flash starts only if the link is really down; otherwise the user is warned
				// and the control is set up again as Manual.
				if (!M5Dut.RasDut.IsConnected)
				{
					usrRenrorix1.M5Flash1.StartFlash(M5FlashLib.FSMFlash.EnumProgramCaller.RENRORIX);
				}
				else
				{
					TopMostMessageBox.ShowNoBlock("Converter not disconnected!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					usrRenrorix1.M5Flash1.Init(DataFlash.lastComActive, DataFlash.pathM5F, LibM5FlashUsr.M5Flash.enumTypeFlash.Manual, M5FlashLib.FSMFlash.EnumProgramCaller.RENRORIX);
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.waitDisconnectRas", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			finally
			{
				LibM5.Safe.TooStripEnabled(true, FlashToolStripMenuItem1, this);
			}

		}

		private void InstallToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CallInstall();
		}

		/// <summary>
		/// IsDriverInstalling stays true for the whole modal dialog, so _thMonitorCom skips its
		/// queries, and finally clears it even on failure. The disconnect is queued before the
		/// dialog and is not waited for.
		/// </summary>
		private void CallInstall()
		{
			try
			{
				if (M5Dut.RasDut != null)
				{
					M5Dut.RasDut["MenuDisconnectConn"] = false;
				}
				ThreadPool.QueueUserWorkItem(new WaitCallback(disconnectRas));
				IsDriverInstalling = true;
				var installForm = new FormM5Install();
				installForm.ShowDialog();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			finally
			{
				IsDriverInstalling = false;
			}

		}

		/// <summary>
		/// The guard stops a second close from starting a second exit thread while one runs;
		/// setting _isRenrorixExiting also ends the _thMonitorCom loop.
		/// </summary>
		private void StartExitRenrorix()
		{
			try
			{
				if (!_isRenrorixExiting)
				{
					Log.printFile("StartExitRenrorix ...");
					_isRenrorixExiting = true;
					ThreadPool.QueueUserWorkItem(new WaitCallback(exitRenrorixTh));
				}
				else
				{
					Log.printFile("StartExitRenrorix: no");
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.RestartToolStripMenuItem_Click", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Restarted in FormRenrorix_Load.
		/// </summary>
		private Stopwatch _swWndProc;
		/// <summary>
		/// True while an exit thread is running; also read by _thMonitorCom as its stop condition.
		/// </summary>
		private bool _isRenrorixExiting;
		/// <summary>
		/// Set only by the exit threads just before their final Close, so FormClosing_FormClosing
		/// lets that close through.
		/// </summary>
		private bool _isRenrorixQuitStarted;
		/// <summary>
		/// Hides the form, shuts down the link and clears the tabs, saves settings, waits for the
		/// disconnect with a 10000 limit and disposes the link object with an 8000 ms timeout. It
		/// then releases handles and the dialer, sets _isRenrorixQuitStarted and closes the form.
		/// </summary>
		private void exitRenrorixTh(object o)
		{
			try
			{
				Log.printFile("exitRenrorixTh ...");
				Log.printFile("exitRenrorixTh Form.Hide");
				LibM5.Safe.Form.Hide(this);
				// Without connection objects there is nothing to disconnect: settings are saved if
				// this is the only instance and the form closes at once.
				if (M5Dut == null || M5Dut.RasDut == null)
				{
					Log.printFile("exitRenrorixTh Me.M5Dut Is Nothing");
					if (ClassProcess.IsOk)
					{
						SaveImpostazioni();
					}
					_isRenrorixQuitStarted = true;
					LibM5.Safe.Form.Close(this);
					return;
				}
				LibM5.ClassDebug cDebug = new LibM5.ClassDebug(true);
				Log.printFile("exitRenrorixTh QuitRenrorixConn");
				QuitRenrorixConn();
				M5Dut.RasDut["exitRenrorixTh"] = false;

				Flist.ClearTabs();
				if (ClassProcess.IsOk)
				{
					Log.printFile("exitRenrorixTh SaveImpostazioni");
					SaveImpostazioni(); // <--- dopo il disconnect perche modifica dati
				}
				Log.printFile("exitRenrorixTh M5Dut.RasDut._waitDisconnectFunc");
				M5Dut.RasDut._waitDisconnectFunc(10000, false);
				Log.printFile("exitRenrorixTh M5Dut.RasDut.disposeTh");
				var mydata = new LibM5.ClassConnRas.dataDispose();
				mydata.form = this;
				mydata.timeoutms = 8000;
				M5Dut.RasDut.disposeTh(mydata);
				cDebug.Stop("FormClosing");
				Log.printFile("exitRenrorixTh ReleaseHandles");
				M5Dut.RasDut.ReleaseHandles();
				if (M5Dut.RasDut.dialer != null)
				{
					Log.printFile("exitRenrorixTh M5Dut.RasDut.dialer.Dispose");
					M5Dut.RasDut.dialer.Dispose();
				}
				_isRenrorixQuitStarted = true;
				Log.printFile("exitRenrorixTh Form.Close");
				LibM5.Safe.Form.Close(this);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eer = ex;
				MessageBox.Show(eer.Message + "\r\n" + eer.StackTrace, "FormRenrorix.exitRenrorixTh", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			finally
			{
				// The flag is cleared on every exit path, including success and failure.
				_isRenrorixExiting = false;
				Log.printFile("exitRenrorixTh end");
			}

		}
		/// <summary>
		/// Variant exit sequence: it runs disconnectRas synchronously, then polls every 100 ms
		/// until the link reports not connected or 7000 ms pass, and closes without disposing the
		/// link object.
		/// </summary>
		private void exitRenrorixTh1(object o)
		{
			try
			{
				_isRenrorixExiting = true;
				LibM5.Safe.Form.Hide(this);
				LibM5.ClassDebug cDebug = new LibM5.ClassDebug(true);
				M5Dut.RasDut["exitRenrorixTh1"] = false;
				Flist.ClearTabs();
				if (ClassProcess.IsOk)
				{
					SaveImpostazioni(); // <--- dopo il disconnect perche modifica dati
				}

				disconnectRas(null);
				Stopwatch sw = new Stopwatch();
				sw.Reset();
				sw.Start();
				while (true)
				{
					if (sw.Elapsed.TotalMilliseconds >= 7000 | !M5Dut.RasDut.IsConnected)
					{
						break;
					}

					Thread.Sleep(100);
				}

				_isRenrorixQuitStarted = true;
				LibM5.Safe.Form.Close(this);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eer = ex;
				MessageBox.Show(eer.Message + "\r\n" + eer.StackTrace, "FormRenrorix.exitRenrorixTh", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			finally
			{
				_isRenrorixExiting = false;
			}

		}
		/// <summary>
		/// Variant of exitRenrorixTh that passes true to _waitDisconnectFunc and has no null check
		/// on M5Dut or RasDut.
		/// </summary>
		private void exitRenrorixThOld(object o)
		{
			try
			{
				_isRenrorixExiting = true;
				LibM5.Safe.Form.Hide(this);
				LibM5.ClassDebug cDebug = new LibM5.ClassDebug(true);
				QuitRenrorixConn();
				M5Dut.RasDut["exitRenrorixThOld"] = false;
				Flist.ClearTabs();
				if (ClassProcess.IsOk)
				{
					SaveImpostazioni(); // <--- dopo il disconnect perche modifica dati
				}

				M5Dut.RasDut._waitDisconnectFunc(10000, true);
				var mydata = new LibM5.ClassConnRas.dataDispose();
				mydata.form = this;
				mydata.timeoutms = 8000;
				M5Dut.RasDut.disposeTh(mydata);
				cDebug.Stop("FormClosing");
				M5Dut.RasDut.ReleaseHandles();
				if (M5Dut.RasDut.dialer != null)
				{
					M5Dut.RasDut.dialer.Dispose();
				}
				_isRenrorixQuitStarted = true;
				LibM5.Safe.Form.Close(this);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eer = ex;
				MessageBox.Show(eer.Message + "\r\n" + eer.StackTrace, "FormRenrorix.exitRenrorixTh", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			finally
			{
				_isRenrorixExiting = false;
			}

		}

		/// <summary>
		/// Sets the layout and makes its View item the only one checked; display-only also moves
		/// focus to the display. A value outside the three cases changes nothing.
		/// </summary>
		private void SetFormAspect(LibM5.ClassFormAspect.enumType tipof)
		{
			try
			{
				switch (tipof)
				{
					case LibM5.ClassFormAspect.enumType.SoloDisplay:
						usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.Display);
						DisplayOnlyToolStripMenuItem.Checked = true;
						DisplayRenrorixConsoleToolStripMenuItem.Checked = false;
						ConfigDataloggerToolStripMenuItem.Checked = false;
						usrRenrorix.ChangeAspect(LibM5.ClassFormAspect.enumType.SoloDisplay, usrRenrorix1);
						break;
					case LibM5.ClassFormAspect.enumType.DisplayEConsolRenrorix:
						DisplayOnlyToolStripMenuItem.Checked = false;
						DisplayRenrorixConsoleToolStripMenuItem.Checked = true;
						ConfigDataloggerToolStripMenuItem.Checked = false;
						usrRenrorix.ChangeAspect(LibM5.ClassFormAspect.enumType.DisplayEConsolRenrorix, usrRenrorix1);
						break;
					case LibM5.ClassFormAspect.enumType.All:
						DisplayOnlyToolStripMenuItem.Checked = false;
						DisplayRenrorixConsoleToolStripMenuItem.Checked = false;
						ConfigDataloggerToolStripMenuItem.Checked = true;
						usrRenrorix.ChangeAspect(LibM5.ClassFormAspect.enumType.All, usrRenrorix1);
						break;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message + "\r\n" + eex.StackTrace, "FormRenrorix.SetFormAspect " + tipof.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		private void DisplayOnlyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SetFormAspect(LibM5.ClassFormAspect.enumType.SoloDisplay);
		}

		private void DisplayRenrorixConsoleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SetFormAspect(LibM5.ClassFormAspect.enumType.DisplayEConsolRenrorix);
		}

		private void ConfigDataloggerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SetFormAspect(LibM5.ClassFormAspect.enumType.All);
		}

		private void AccessToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CallAccess();
		}
		/// <summary>
		/// The access dialog works on the current M5Dut; the list collapses only when the dialog
		/// ends with OK.
		/// </summary>
		private void CallAccess()
		{
			try
			{
				LibM5.DialogAccessCode accessCode = new LibM5.DialogAccessCode();
				accessCode.M5Dut = M5Dut;
				if (accessCode.ShowDialog() == DialogResult.OK)
				{
					Flist.CollapseAll();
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
		/// The list is re-read only when the filter dialog returns OK; the stored file is kept.
		/// </summary>
		private void FiltersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				LibM5.DialFiltersFlist dial = new LibM5.DialFiltersFlist();
				if (dial.ShowDialog() == DialogResult.OK)
				{
					Flist.ResetAlreadyReaden();
					StartReadFlistTh("FiltersToolStripMenuItem_Click", false);
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void SearchRenrorixToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CallSearch();
		}
		/// <summary>
		/// A new modeless, topmost search window is opened on each call, so several can be open at
		/// once.
		/// </summary>
		private void CallSearch()
		{
			try
			{
				LibM5.DiagSearchFlist dial = new LibM5.DiagSearchFlist();
				dial.Flist = Flist;
				dial.TopMost = true;
				dial.Show();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The link source dialog gets the USB manager and both connection references so it can
		/// change them directly.
		/// </summary>
		private void SourceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				DialogLinkSource the_dial = new DialogLinkSource();
				the_dial.GestioneUsb = GestioneUsb;
				the_dial.ConnType = M5Dut.ConnType;
				the_dial.M5Dut = M5Dut;
				the_dial.ShowDialog();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Each item is passed by ref through MenuObj with the same key, and the result is written
		/// back through its property. The setter unhooks and rehooks the Click handler, so exactly
		/// one subscription remains even when the same item comes back. Items not passed here, such
		/// as the single language entries, keep their designer text.
		/// </summary>
		public void ImpostaLingua()
		{
			try
			{
				ToolStripMenuItem MenuObj;
				MenuObj = ConnectionToolStripMenuItem1;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ConnectionToolStripMenuItem1 = MenuObj;
				MenuObj = OptionsToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				OptionsToolStripMenuItem = MenuObj;
				MenuObj = ShowToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ShowToolStripMenuItem = MenuObj;
				MenuObj = ViewToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ViewToolStripMenuItem = MenuObj;
				MenuObj = FlashToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				FlashToolStripMenuItem = MenuObj;
				MenuObj = AccessToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				AccessToolStripMenuItem = MenuObj;
				MenuObj = MenuRestartConn;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				MenuRestartConn = MenuObj;
				MenuObj = ChangeUSBPortToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ChangeUSBPortToolStripMenuItem = MenuObj;
				MenuObj = ResetToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ResetToolStripMenuItem = MenuObj;
				MenuObj = MenuDisconnectConn;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				MenuDisconnectConn = MenuObj;
				MenuObj = Opzione1ToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				Opzione1ToolStripMenuItem = MenuObj;
				MenuObj = AboutToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				AboutToolStripMenuItem = MenuObj;
				MenuObj = CheckUpdatesToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				CheckUpdatesToolStripMenuItem = MenuObj;
				MenuObj = AutomaticUpdateCheckToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				AutomaticUpdateCheckToolStripMenuItem = MenuObj;
				MenuObj = InstallToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				InstallToolStripMenuItem = MenuObj;
				MenuObj = RenrorixConsoleToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				RenrorixConsoleToolStripMenuItem = MenuObj;
				MenuObj = DisplayToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				DisplayToolStripMenuItem = MenuObj;
				MenuObj = ZoomToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ZoomToolStripMenuItem = MenuObj;
				MenuObj = ZoomToolStripMenuItem1;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ZoomToolStripMenuItem1 = MenuObj;
				MenuObj = SourceToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				SourceToolStripMenuItem = MenuObj;
				MenuObj = AspectToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				AspectToolStripMenuItem = MenuObj;
				MenuObj = ColorToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ColorToolStripMenuItem = MenuObj;
				MenuObj = DisplayOnlyToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				DisplayOnlyToolStripMenuItem = MenuObj;
				MenuObj = DisplayRenrorixConsoleToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				DisplayRenrorixConsoleToolStripMenuItem = MenuObj;
				MenuObj = ConfigDataloggerToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ConfigDataloggerToolStripMenuItem = MenuObj;
				MenuObj = TypeToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				TypeToolStripMenuItem = MenuObj;
				MenuObj = ReloadToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ReloadToolStripMenuItem = MenuObj;
				MenuObj = FiltersToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				FiltersToolStripMenuItem = MenuObj;
				MenuObj = SearchRenrorixToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				SearchRenrorixToolStripMenuItem = MenuObj;
				MenuObj = AlphabeticalMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				AlphabeticalMenuItem = MenuObj;
				MenuObj = SortedByMenupMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				SortedByMenupMenuItem = MenuObj;
				MenuObj = DividedByMenuMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				DividedByMenuMenuItem = MenuObj;
				MenuObj = ZoomToolStripMenuItem2;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				ZoomToolStripMenuItem2 = MenuObj;
				MenuObj = StrechToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				StrechToolStripMenuItem = MenuObj;
				MenuObj = LanguageToolStripMenuItem;
				LibM5Language.ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref MenuObj);
				LanguageToolStripMenuItem = MenuObj;

				// Then the user control translates its own controls.
				usrRenrorix1.ImpostaLingua();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				MessageBox.Show(eex.Message, "FormRenrorix.ImpostaLingua", MessageBoxButtons.OK, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Set by CallInstall for the length of the install dialog; read by _thMonitorCom.
		/// </summary>
		private bool IsDriverInstalling;
		private List<string> listComActive;
		private LibM5.ClassImpostazioniRenrorix impostRenrorix;

		private ClassGestioneUsb _GestioneUsb;
		/// <summary>
		/// Moves the InstallDriver and ComChanged subscriptions to whichever manager is assigned,
		/// as with the other event-source properties.
		/// </summary>
		private ClassGestioneUsb GestioneUsb
		{
			get
			{
				return _GestioneUsb;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				var InstallDriverEventHandler = new ClassGestioneUsb.InstallDriverEventHandler(GestioneUsb_InstallDriver);
				var ComChangedEventHandler = new ClassGestioneUsb.ComChangedEventHandler(GestioneUsb_ComChanged);
				if (_GestioneUsb != null)
				{
					_GestioneUsb.InstallDriver -= InstallDriverEventHandler;
					_GestioneUsb.ComChanged -= ComChangedEventHandler;
				}

				_GestioneUsb = value;
				if (_GestioneUsb != null)
				{
					_GestioneUsb.InstallDriver += InstallDriverEventHandler;
					_GestioneUsb.ComChanged += ComChangedEventHandler;
				}
			}
		}
		private LibConnectionType.ClassConnection ConnType;

		/// <summary>
		/// The USB manager asks for a driver install; the same path as the Install menu item is
		/// taken.
		/// </summary>
		private void GestioneUsb_InstallDriver(string desc)
		{
			try
			{
				CallInstall();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		private LibM5.ClassFlist _Flist;
		/// <summary>
		/// The four list events follow whichever list is assigned, which is why code that passes
		/// Flist by ref writes it back through this setter.
		/// </summary>
		private LibM5.ClassFlist Flist
		{
			get
			{
				return _Flist;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				var NodeMouseDoubleClickEventHandler = new LibM5.ClassFlist.NodeMouseDoubleClickEventHandler(Flist_NodeMouseDoubleClick);
				var MouseClickEventHandler = new LibM5.ClassFlist.MouseClickEventHandler(Flist_MouseClick);
				var SetModsvEventHandler = new LibM5.ClassFlist.SetModsvEventHandler(Flist_SetModsv);
				var ReadFinishEventHandler = new LibM5.ClassFlist.ReadFinishEventHandler(Flist_ReadFinish);
				if (_Flist != null)
				{
					_Flist.NodeMouseDoubleClick -= NodeMouseDoubleClickEventHandler;
					_Flist.MouseClick -= MouseClickEventHandler;
					_Flist.SetModsv -= SetModsvEventHandler;
					_Flist.ReadFinish -= ReadFinishEventHandler;
				}

				_Flist = value;
				if (_Flist != null)
				{
					_Flist.NodeMouseDoubleClick += NodeMouseDoubleClickEventHandler;
					_Flist.MouseClick += MouseClickEventHandler;
					_Flist.SetModsv += SetModsvEventHandler;
					_Flist.ReadFinish += ReadFinishEventHandler;
				}
			}
		}
		/// <summary>
		/// A COM change is treated like a plug: the link object is notified and marked, and for USB
		/// the link restarts.
		/// </summary>
		private void GestioneUsb_ComChanged(ClassGestioneUsb.classUsbRas usb)
		{
			try
			{
				if (M5Dut != null)
				{
					if (M5Dut.RasDut != null)
					{
						M5Dut.RasDut.USB_plug();
					}
				}

				if (M5Dut != null)
				{
					if (M5Dut.RasDut != null)
					{
						M5Dut.RasDut["GestioneUsb_ComChanged"] = true;
					}
				}
				if (ConnType.TipoCon == LibConnectionType.ClassConnection.enumTipoConn.USB)
				{
					StartThRestartRas();
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		private void ChangeUSBPortToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Lets the USB manager pick the port again.
				GestioneUsb.ResetUsb();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void usrRenrorix1_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Same as Reload: read marks cleared and the stored file deleted before reading.
		/// </summary>
		private void usrRenrorix1_RefreshCflst()
		{
			try
			{
				Flist.ResetAlreadyReaden();
				StartReadFlistTh("ReloadToolStripMenuItem.Click", true);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void ShowToolStripMenuItem_Click(object sender, EventArgs e)
		{
		}

		private void FormRenrorix_MouseLeave(object sender, EventArgs e)
		{
		}

		private void FormRenrorix_QueryAccessibilityHelp(object sender, QueryAccessibilityHelpEventArgs e)
		{
		}

		/// <summary>
		/// After the confirm dialog the active COM port is refreshed; a reset starts only if a
		/// non-blank port is found.
		/// </summary>
		private void ResetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				var dial = new DialogReset();
				if (dial.ShowDialog() == DialogResult.OK)
				{
					GestioneUsb.GetActiveEntryNameAndActiveCom("ResetToolStripMenuItem", false);
					if (Operators.CompareString(GestioneUsb.LastComActive.Trim(), "", false) != 0)
					{
						StartReset(GestioneUsb.LastComActive);
					}
					else
					{
						MessageBox.Show("Not found any COM port plugged!", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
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

		/// <summary>
		/// CambiaLingua clears every check first, then this handler checks its own item, so exactly
		/// one stays checked.
		/// </summary>
		private void EnglishToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				CambiaLingua(LibM5Language.ClassLingua.enumLingua.English);
				EnglishToolStripMenuItem.Checked = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void ToolStripMenuItem3_Click(object sender, EventArgs e)
		{
			try
			{
				CambiaLingua(LibM5Language.ClassLingua.enumLingua.French);
				FrenchToolStripMenuItem.Checked = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void ItalianToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				CambiaLingua(LibM5Language.ClassLingua.enumLingua.Italian);
				ItalianToolStripMenuItem.Checked = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void GermanToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				CambiaLingua(LibM5Language.ClassLingua.enumLingua.German);
				GermanToolStripMenuItem.Checked = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void ChineseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				CambiaLingua(LibM5Language.ClassLingua.enumLingua.Chinese);
				ChineseToolStripMenuItem.Checked = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void TurkishToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				CambiaLingua(LibM5Language.ClassLingua.enumLingua.Turkish);
				TurkishToolStripMenuItem.Checked = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Checks the item of the active language; callers clear all items first.
		/// </summary>
		private void SetFlasgsLanguage()
		{
			try
			{
				switch (LibM5Language.ClassLingua.Language)
				{
					case LibM5Language.ClassLingua.enumLingua.English:
						EnglishToolStripMenuItem.Checked = true;
						break;
					case LibM5Language.ClassLingua.enumLingua.Chinese:
						ChineseToolStripMenuItem.Checked = true;
						break;
					case LibM5Language.ClassLingua.enumLingua.French:
						FrenchToolStripMenuItem.Checked = true;
						break;
					case LibM5Language.ClassLingua.enumLingua.Italian:
						ItalianToolStripMenuItem.Checked = true;
						break;
					case LibM5Language.ClassLingua.enumLingua.German:
						GermanToolStripMenuItem.Checked = true;
						break;
					case LibM5Language.ClassLingua.enumLingua.Turkish:
						TurkishToolStripMenuItem.Checked = true;
						break;
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		private void ResetFlagsLanguage()
		{
			try
			{
				EnglishToolStripMenuItem.Checked = false;
				FrenchToolStripMenuItem.Checked = false;
				ItalianToolStripMenuItem.Checked = false;
				ChineseToolStripMenuItem.Checked = false;
				GermanToolStripMenuItem.Checked = false;
				TurkishToolStripMenuItem.Checked = false;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// Clears the checks, switches the language, retranslates the menus and saves the choice
		/// under the enum name, which LoadLanguage reads back at the next start.
		/// </summary>
		private void CambiaLingua(LibM5Language.ClassLingua.enumLingua lingua)
		{
			try
			{
				ResetFlagsLanguage();
				LibM5Language.ClassLingua.Language = lingua;
				ImpostaLingua();
				impostRenrorix.Aspect.SaveLanguage(LibM5Language.ClassLingua.Language.ToString());
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// CheckOnClick has already flipped Checked when Click fires, so the new state is what gets
		/// saved.
		/// </summary>
		private void AutomaticUpdateCheckToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				impostRenrorix.Aspect.SaveAutomaticUpdateCheck(AutomaticUpdateCheckToolStripMenuItem.Checked);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}

		}

		/// <summary>
		/// The item is disabled while the dialog is open and re-enabled in finally. The saved
		/// service file path, or empty, is preloaded, and the chosen path is saved only on OK.
		/// </summary>
		private void ServiceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				ServiceToolStripMenuItem.Enabled = false;
				var dial = new DialogService();
				string sPFS = "";
				Log.printFile("Service sttings ...");
				if (impostRenrorix.Service.LoadPathFileService(ref sPFS))
				{
					dial.PathFileService = sPFS;
				}
				else
				{
					dial.PathFileService = "";
				}

				dial.M5Dut = M5Dut;
				if (dial.ShowDialog() == DialogResult.OK)
				{
					impostRenrorix.Service.SavePathServiceFile(dial.PathFileService);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			finally
			{
				ServiceToolStripMenuItem.Enabled = true;
			}

		}
	}
}
