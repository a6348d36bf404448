/*
 * Builds the main panel in code. A left function-list area sits beside a split of device display,
 * tool tabs and a hidden debug pane, with the status bar below. Button clicks are turned into the
 * panel's events, and the parent form does the actual work. ctrActive records which area has the
 * keyboard. setFocus and ChangeAspect both read the collapsed state of the splitters, so a hidden
 * area is never focused. Most methods that change tabs go through Invoke and may be called from
 * worker threads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using LibCtrl;
using SPB;

namespace Renrorix
{
	/// <summary>
	/// The main panel: function list on the left, device display, console and tool tabs, debug
	/// boxes and the status bar.
	/// </summary>
	public partial class usrRenrorix : UserControl
	{
		/// <summary>
		/// The areas that can hold the keyboard. setFocus frames Display or listRenrorix;
		/// txtRenrorix and Tools get no frame.
		/// </summary>
		public enum enumCtrActive
		{
			Display,
			txtRenrorix,
			listRenrorix,
			Tools
		}

		public delegate void doRetstartEventHandler();
		public event doRetstartEventHandler doRetstart;
		public delegate void LoadAspectEventHandler();
		public event LoadAspectEventHandler LoadAspect;
		public delegate void ButtonRestartRasEventHandler();
		public event ButtonRestartRasEventHandler ButtonRestartRas;
		public delegate void ButtonDisconnectRasEventHandler();
		public event ButtonDisconnectRasEventHandler ButtonDisconnectRas;
		public delegate void HwsetChangedEventHandler();
		public event HwsetChangedEventHandler HwsetChanged;
		public delegate void RefreshCflstEventHandler();
		public event RefreshCflstEventHandler RefreshCflst;

		/// <summary>
		/// Updated on focus changes and on entering the command box or a tool tab.
		/// </summary>
		public enumCtrActive ctrActive = enumCtrActive.Display;
		public LibM5.ClassM5Dut M5Dut;
		public LibM5.ClassFlist Flist;

		/// <summary>
		/// Outer split: function list on the left (Panel1), display plus tabs on the right.
		/// </summary>
		public SplitContainer SplitRenrorix = new SplitContainer();
		/// <summary>
		/// Display on the left (Panel1), tool tabs and debug on the right. ChangeAspect collapses
		/// Panel2 for the display-only aspect.
		/// </summary>
		public SplitContainer SpliRenrorixDisplay = new SplitContainer();
		/// <summary>
		/// Tool tabs above, debug pane below. The debug pane starts collapsed and ShowDebug toggles
		/// it.
		/// </summary>
		public SplitContainer SplitUpDown = new SplitContainer();
		public Panel PanelMenu = new Panel();
		public Panel PanelDisplay = new Panel();
		public TabControl TabControlFlist = new TabControl();
		public TabControl TabCtrlRenrorix = new TabControl();
		public TabControl TabCtrlDebug = new TabControl();
		public TabPage tabConsole = new TabPage("Console");
		public TabPage tabFlist = new TabPage("Function list");
		public TabPage tabConfig = new TabPage("Config file");
		public TabPage tabDownload = new TabPage("Download");
		public TabPage tabFlash = new TabPage("Flash");
		public TabPage tabDebug = new TabPage("Debug");
		/// <summary>
		/// Built in InitializeComponent by Pagina, so it stays null until the constructor has run.
		/// </summary>
		public TabPage tabFlistValues;
		public RichTextBox RichTextBox1 = new RichTextBox();
		public TextBox txtCmdRenrorix = new TextBox();
		public LibM5Display.usrM5Display UsrM5Display1 = new LibM5Display.usrM5Display();
		public usrConfigFile UsrConfigFile1 = new usrConfigFile();
		public usrCflst UsrCflst1 = new usrCflst();
		public usrDownload UsrDownload1 = new usrDownload();
		public LibM5FlashUsr.M5Flash M5Flash1 = new LibM5FlashUsr.M5Flash();
		public usrBar Usrbar1 = new usrBar();
		public ListViewNF ListView1 = new ListViewNF();
		public TextBox txtComMonitor = Casella();
		public TextBox txtlog = Casella();
		public TextBox txtPhoneBook = new TextBox();
		public TextBox txtLogRas = Casella();
		public TextBox txtlinkStat = Casella();
		public Label lblErrorRas = new Label();
		public Label lblDtmsFlist = new Label();
		public Label lblProgBarDownUpload = new Label();
		public Label lblDeviceIp = new Label();
		public Label lblReading = new Label();
		public Label lblNumCmd = new Label();
		public Label lblRasStat = new Label();
		public Label lblnbytesRx = new Label();
		public ListBox listboxConnRas = new ListBox();
		public ListBox lstboxhandles = new ListBox();
		public Button btnReloadCflst = new Button();
		public Button btnDownload = new Button();
		public Button btnRestart = new Button();
		public ClassLedCircle ledupDwnLoad = new ClassLedCircle();
		public ClassLedCircle ledCmdAsync = new ClassLedCircle();
		public ClassLedCircle ledEventRas = new ClassLedCircle();

		public usrRenrorix()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Read-only multi-line box that fills its page, used for the debug logs.
		/// </summary>
		private static TextBox Casella()
		{
			return new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, ReadOnly = true };
		}

		/// <summary>
		/// Wrapping row of controls. AutoSize lets a Top or Bottom row take only the height its
		/// controls need.
		/// </summary>
		private static FlowLayoutPanel Riga(DockStyle dock, params Control[] ctrls)
		{
			var p = new FlowLayoutPanel { Dock = dock, AutoSize = true, WrapContents = true };
			p.Controls.AddRange(ctrls);
			return p;
		}

		/// <summary>
		/// The text given becomes both the tab title and its Name. Tabs built this way are
		/// therefore named after their captions, such as "Values".
		/// </summary>
		private static TabPage Pagina(string nome, params Control[] ctrls)
		{
			var t = new TabPage(nome) { Name = nome };
			t.Controls.AddRange(ctrls);
			return t;
		}

		/// <summary>
		/// Fill controls are added before their Top or Bottom rows, because WinForms docks the last
		/// added control first and the Fill control then takes the space left over. Splitter
		/// distances are set in Load, once Width is known; the 889x487 size is only the starting
		/// value.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			tabConsole.Name = "tabConsole";
			tabFlist.Name = "tabFlist";
			tabConfig.Name = "tabConfig";
			tabDownload.Name = "tabDownload";
			tabFlash.Name = "tabFlash";
			tabDebug.Name = "tabDebug";
			btnReloadCflst.Name = "btnReloadCflst";
			btnReloadCflst.Text = "Reload";
			btnDownload.Name = "btnDownload";
			btnDownload.Text = "Download";
			btnRestart.Text = "Restart";
			btnRestart.Name = "btnRestart";
			ledupDwnLoad.Caption = "...";
			ledCmdAsync.Caption = "Cmd";
			ledEventRas.Caption = "Event";
			lblReading.AutoSize = lblNumCmd.AutoSize = lblDtmsFlist.AutoSize = lblProgBarDownUpload.AutoSize = true;
			lblErrorRas.AutoSize = lblDeviceIp.AutoSize = lblRasStat.AutoSize = lblnbytesRx.AutoSize = true;
			// function list
			TabControlFlist.Dock = DockStyle.Fill;
			tabFlist.Controls.Add(TabControlFlist);
			tabFlist.Controls.Add(Riga(DockStyle.Top, btnReloadCflst, btnDTIME, ledCmdAsync, lblReading, lblNumCmd, lblDtmsFlist));
			var tabFlistTot = new TabControl { Dock = DockStyle.Fill };
			UsrCflst1.Dock = DockStyle.Fill;
			tabFlistTot.TabPages.Add(tabFlist);
			tabFlistValues = Pagina("Values", UsrCflst1);
			tabFlistTot.TabPages.Add(tabFlistValues);
			PanelMenu.Dock = DockStyle.Fill;
			PanelMenu.Controls.Add(tabFlistTot);
			// display
			UsrM5Display1.Dock = DockStyle.Fill;
			PanelDisplay.Dock = DockStyle.Fill;
			PanelDisplay.Controls.Add(UsrM5Display1);
			// console and tool tabs
			RichTextBox1.Dock = DockStyle.Fill;
			RichTextBox1.ReadOnly = true;
			RichTextBox1.Font = new Font(FontFamily.GenericMonospace, 9F);
			txtCmdRenrorix.Dock = DockStyle.Bottom;
			txtCmdRenrorix.Font = RichTextBox1.Font;
			tabConsole.Controls.Add(RichTextBox1);
			tabConsole.Controls.Add(txtCmdRenrorix);
			UsrConfigFile1.Dock = DockStyle.Fill;
			tabConfig.Controls.Add(UsrConfigFile1);
			UsrDownload1.Dock = DockStyle.Fill;
			tabDownload.Controls.Add(UsrDownload1);
			tabDownload.Controls.Add(Riga(DockStyle.Bottom, btnDownload, ledupDwnLoad, lblProgBarDownUpload));
			M5Flash1.Dock = DockStyle.Fill;
			tabFlash.Controls.Add(M5Flash1);
			tabFlash.Controls.Add(Riga(DockStyle.Bottom, btnRestart));
			TabCtrlRenrorix.Dock = DockStyle.Fill;
			TabCtrlRenrorix.TabPages.AddRange(new TabPage[] { tabConsole, tabConfig, tabDownload, tabFlash });
			// debug boxes
			ListView1.Dock = DockStyle.Fill;
			ListView1.View = View.Details;
			ListView1.Columns.Add("Port", 120);
			ListView1.Columns.Add("Device", 260);
			ListView1.Columns.Add("Entry", 160);
			listboxConnRas.Dock = lstboxhandles.Dock = DockStyle.Fill;
			txtPhoneBook.Dock = DockStyle.Top;
			TabCtrlDebug.Dock = DockStyle.Fill;
			TabCtrlDebug.TabPages.AddRange(new TabPage[]
			{
				Pagina("Log", txtlog),
				Pagina("COM", txtComMonitor),
				Pagina("USB", ListView1),
				Pagina("RAS", listboxConnRas, txtPhoneBook, Riga(DockStyle.Top, lblRasStat, lblErrorRas)),
				Pagina("Link", txtlinkStat, Riga(DockStyle.Top, ledEventRas, lblDeviceIp, lblnbytesRx)),
				Pagina("Handles", lstboxhandles, txtLogRas)
			});
			tabDebug.Controls.Add(TabCtrlDebug);
			var tabDebugTot = new TabControl { Dock = DockStyle.Fill };
			tabDebugTot.TabPages.Add(tabDebug);
			// splitters
			SplitUpDown.Dock = SpliRenrorixDisplay.Dock = SplitRenrorix.Dock = DockStyle.Fill;
			SplitUpDown.Orientation = Orientation.Horizontal;
			SplitUpDown.Panel1.Controls.Add(TabCtrlRenrorix);
			SplitUpDown.Panel2.Controls.Add(tabDebugTot);
			SplitUpDown.Panel2Collapsed = true;
			SpliRenrorixDisplay.Panel1.Controls.Add(PanelDisplay);
			SpliRenrorixDisplay.Panel2.Controls.Add(SplitUpDown);
			SplitRenrorix.Panel1.Controls.Add(PanelMenu);
			SplitRenrorix.Panel2.Controls.Add(SpliRenrorixDisplay);
			Usrbar1.Dock = DockStyle.Bottom;
			Controls.Add(SplitRenrorix);
			Controls.Add(Usrbar1);
			Size = new Size(889, 487);
			SplitRenrorix.FixedPanel = FixedPanel.Panel1;
			// events
			btnReloadCflst.Click += (s, e) => RefreshCflst?.Invoke();
			btnDTIME.Click += btnDTIME_Click;
			btnRestart.Click += (s, e) => doRetstart?.Invoke();
			UsrConfigFile1.btnLoad.Click += (s, e) => ClassConfigFiles.LoadFileDialog(this);
			Usrbar1.btnConnect.Click += (s, e) => ButtonRestartRas?.Invoke();
			Usrbar1.btnDisconnect.Click += (s, e) => ButtonDisconnectRas?.Invoke();
			UsrM5Display1.Click += (s, e) => setFocus(enumCtrActive.Display);
			txtCmdRenrorix.Enter += (s, e) => ctrActive = enumCtrActive.txtRenrorix;
			RichTextBox1.Click += (s, e) => setFocus(enumCtrActive.txtRenrorix);
			foreach (TabPage t in new[] { tabConfig, tabDownload, tabFlash })
			{
				t.Enter += (s, e) => ctrActive = enumCtrActive.Tools;
			}
			Load += (s, e) =>
			{
				SplitRenrorix.SplitterDistance = Width / 4;
				SpliRenrorixDisplay.SplitterDistance = SpliRenrorixDisplay.Width / 2;
				LoadAspect?.Invoke();
			};
			ResumeLayout(false);
		}

		/// <summary>
		/// Shows the panels of an aspect: the display alone, display and console, or everything.
		/// </summary>
		public static void ChangeAspect(LibM5.ClassFormAspect.enumType tipo, usrRenrorix usr)
		{
			// Aspects traced: All shows every area. SoloDisplay collapses the function list and
			// the right half and hides the status bar. Any other value hides only the function
			// list and keeps the console beside the display.
			try
			{
				// The chosen aspect is stored globally as well as applied to this panel.
				LibM5.ClassFormAspect.tipo = tipo;
				usr.SplitRenrorix.Panel1Collapsed = tipo != LibM5.ClassFormAspect.enumType.All;
				usr.SpliRenrorixDisplay.Panel2Collapsed = tipo == LibM5.ClassFormAspect.enumType.SoloDisplay;
				usr.Usrbar1.Visible = tipo != LibM5.ClassFormAspect.enumType.SoloDisplay;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		private delegate void setFocusDel(enumCtrActive c);

		/// <summary>
		/// Moves the keyboard to the display, the console's command box or the function list, and
		/// frames the active one.
		/// </summary>
		public void setFocus(enumCtrActive c)
		{
			try
			{
				// Focus and borders must change on the UI thread, so calls from other threads are
				// passed over and return here.
				if (InvokeRequired)
				{
					Invoke(new setFocusDel(setFocus), c);
					return;
				}
				// a console or list that is not shown is skipped
				if (c == enumCtrActive.txtRenrorix && SpliRenrorixDisplay.Panel2Collapsed)
				{
					// This check comes before the list check on purpose. If both the console and
					// the list are hidden, the request falls through twice and ends on the
					// display.
					c = enumCtrActive.listRenrorix;
				}
				if (c == enumCtrActive.listRenrorix && SplitRenrorix.Panel1Collapsed)
				{
					c = enumCtrActive.Display;
				}
				ctrActive = c;
				// Only one of the two frames is shown, and none when the command box is active.
				PanelDisplay.BorderStyle = c == enumCtrActive.Display ? BorderStyle.Fixed3D : BorderStyle.None;
				PanelMenu.BorderStyle = c == enumCtrActive.listRenrorix ? BorderStyle.Fixed3D : BorderStyle.None;
				switch (c)
				{
					case enumCtrActive.Display:
						UsrM5Display1.Focus();
						break;
					case enumCtrActive.txtRenrorix:
						TabCtrlRenrorix.SelectedTab = tabConsole;
						txtCmdRenrorix.Focus();
						txtCmdRenrorix.Select(txtCmdRenrorix.TextLength, 0);
						break;
					// Focuses the first control on the selected function-list tab, or the tab
					// control itself if that tab is empty or none is selected.
					case enumCtrActive.listRenrorix:
						(TabControlFlist.SelectedTab?.Controls.Count > 0 ? TabControlFlist.SelectedTab.Controls[0] : TabControlFlist).Focus();
						break;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		private delegate void ShowDel();

		/// <summary>
		/// Switches between the console and the tools (config files). The text is what the menu
		/// item should offer next.
		/// </summary>
		public void ShowCtrlToggle(ref string toolBarNuovoTesto)
		{
			// Compared on the calling thread, before any Invoke. The ref text is what the menu
			// should offer after this switch: "Display" once the config tab is shown, "Config"
			// once the console is back.
			if (TabCtrlRenrorix.SelectedTab == tabConsole)
			{
				Invoke(new ShowDel(() => TabCtrlRenrorix.SelectedTab = tabConfig));
				toolBarNuovoTesto = "Display";
			}
			else
			{
				Invoke(new ShowDel(() => TabCtrlRenrorix.SelectedTab = tabConsole));
				toolBarNuovoTesto = "Config";
			}
		}

		/// <summary>
		/// Keeps the tools in view beside the display; the menu item then offers the display.
		/// </summary>
		public void ShowCtrlDsply(ref string toolBarNuovoTesto)
		{
			// Only uncollapses the right half. The selected tab is left as it was.
			Invoke(new ShowDel(() => SpliRenrorixDisplay.Panel2Collapsed = false));
			toolBarNuovoTesto = "Display";
		}

		public void ShowFlash()
		{
			Invoke(new ShowDel(() => TabCtrlRenrorix.SelectedTab = tabFlash));
		}

		/// <summary>
		/// Not invoked, so this must be called on the UI thread.
		/// </summary>
		public void ShowDebug(bool show)
		{
			SplitUpDown.Panel2Collapsed = !show;
		}
	}

	/// <summary>
	/// Status bar: link LEDs, connection type, device model and version, connect buttons.
	/// </summary>
	public class usrBar : FlowLayoutPanel
	{
		public ClassLedCircle LedStatusRas = new ClassLedCircle { Caption = "Link" };
		public ClassLedCircle ledConnM5 = new ClassLedCircle { Caption = "M5" };
		public ClassLedCircle ledppp = new ClassLedCircle { Caption = "PPP" };
		public Label lblConnType = new Label { AutoSize = true };
		public Label lblModsv = new Label { AutoSize = true };
		public Button btnConnect = new Button { Name = "btnConnect", Text = "Connect", AutoSize = true };
		public Button btnDisconnect = new Button { Name = "btnDisconnect", Text = "Disconnect", AutoSize = true };

		public usrBar()
		{
			// Fixed height, so the bar docked at the bottom keeps one row for its LEDs, labels and
			// buttons.
			Height = 30;
			Controls.AddRange(new Control[] { LedStatusRas, ledConnM5, ledppp, lblConnType, lblModsv, btnConnect, btnDisconnect });
		}

		public void SetModsv(string modsv)
		{
			LibM5.Safe.Control.Text(modsv, lblModsv);
		}

		public void SetConnType(string tipo)
		{
			LibM5.Safe.Control.Text(tipo, lblConnType);
		}
	}

	/// <summary>
	/// Config-file panel: load a file of commands, the custom command.
	/// </summary>
	public class usrConfigFile : UserControl
	{
		public Button btnLoad = new Button { Name = "btnLoad", Text = "Load file", AutoSize = true };
		public SmoothProgressBar pbarTot = new SmoothProgressBar { Width = 300, Height = 16 };
		public SmoothProgressBar pbarPartial = new SmoothProgressBar { Width = 300, Height = 16 };
		public Label lblcmdTot = new Label { AutoSize = true };
		public Label lblCustomCmd = new Label { Name = "lblCustomCmd", Text = "Custom command", AutoSize = true };
		public TextBox txtCustomCmd = new TextBox { Width = 300 };

		public usrConfigFile()
		{
			var p = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
			p.Controls.AddRange(new Control[] { btnLoad, pbarTot, pbarPartial, lblcmdTot, lblCustomCmd, txtCustomCmd });
			Controls.Add(p);
			// Every text change creates a new settings object and saves the whole text, so each
			// keystroke is stored.
			txtCustomCmd.TextChanged += (s, e) => new LibM5.ClassImpostazioniRenrorix().Aspect.SaveCustomCmd(txtCustomCmd.Text);
		}

		public void SetCustomCmdTxt(string cmd)
		{
			LibM5.Safe.Control.Text(cmd, txtCustomCmd);
		}
	}

	/// <summary>
	/// Function-list panel: reads every function's value and range into CSV files.
	/// </summary>
	public class usrCflst : UserControl
	{
		public LibM5.ClassM5Dut M5Dut;
		public Button btnFlistValues = new Button { Name = "btnFlistValues", Text = "Read all values", AutoSize = true };
		public SmoothProgressBar pbarFlist = new SmoothProgressBar { Width = 220, Height = 16 };
		public TextBox txtFlistValues = new TextBox { Width = 220, ReadOnly = true };
		public Label lblDescFlist = new Label { AutoSize = true };

		public usrCflst()
		{
			var p = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
			p.Controls.AddRange(new Control[] { btnFlistValues, pbarFlist, lblDescFlist, txtFlistValues });
			Controls.Add(p);
			// The device, the last function list and the controls are read at click time, so M5Dut
			// must be set before the button is pressed.
			btnFlistValues.Click += (s, e) => ClassFlistValue.StartFlistValues(btnFlistValues, M5Dut, LibM5.ClassFlist.lastFlist, true, pbarFlist, txtFlistValues, lblDescFlist);
		}
	}
}
