using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using LibConnectionType;
using LibCtrl;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	/// <summary>
	/// The link to the device. A background loop brings it up while allowed: in IP mode TCP to the address kept by
	/// M5TcpSocket; in USB/Custom mode the OS dial-up service brings up the phonebook entry over its port and reports
	/// the device address, then TCP to it. Connected once the device answers MODSV?.
	/// </summary>
	public class ClassConnRas
	{
		public enum Stati
		{
			Start,
			DISCONNECTED,
			CONNECTING,
			CONNECTED
		}

		public class dataDispose
		{
			public Form form;
			public int timeoutms;
		}

		public delegate void ConnectedEventHandler();
		public event ConnectedEventHandler Connected;

		public bool IsConnected;
		public Stati Status;
		public ClassFlist Flist;
		public bool AbilitaConnessione;
		public ClassLedCircle ledppp;
		public ListBox listboxHandles;
		public IDisposable dialer;

		internal ClassLedCircle ledStato, ledM5, ledEvento;
		internal Label lblStato, lblErrore, lblIp, lblRx;
		internal ListBox listLog;
		internal TextBox txtPbk, txtLog, txtStat;
		internal LibM5Display.usrM5Display disp;

		private static readonly Color[] Colori = { Color.Gray, Color.Red, Color.Gold, Color.LimeGreen };
		private readonly ClassM5Dut dut;
		private Thread th;
		private volatile bool abilitato = true, chiudi, fine, usbPresente;
		private string entry = "", entryDial = "", statOld = "";
		private DateTime prossimo, connessoDa;

		public ClassConnRas(ClassM5Dut dut)
		{
			this.dut = dut;
		}

		/// <summary>
		/// Allows (true) or stops (false) bringing the link up; the caller is logged.
		/// </summary>
		public bool this[string desc]
		{
			set
			{
				PrintLog(desc + (value ? ": connection allowed" : ": connection stopped"));
				abilitato = value;
			}
		}

		internal bool IsIp()
		{
			return dut.ConnType != null && dut.ConnType.TipoCon == ClassConnection.enumTipoConn.Ip;
		}

		/// <summary>
		/// The link is not up but is on its way.
		/// </summary>
		internal bool InArrivo()
		{
			return !IsConnected && (Status == Stati.Start || Status == Stati.CONNECTING || abilitato && AbilitaConnessione && (IsIp() || usbPresente && entry.Length > 0));
		}

		public void PrintLog(string s)
		{
			try
			{
				s = DateTime.Now.ToString("HH:mm:ss ") + s;
				Ui(listLog, () => listLog.TopIndex = listLog.Items.Add(s));
				dut.printLog?.Invoke(s);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Shows the new state; forza shows it even when unchanged. Start also starts the loop.
		/// </summary>
		public void CambiaStato(Stati s, string caller, bool forza)
		{
			try
			{
				if (s == Status && !forza)
				{
					return;
				}
				PrintLog(caller + ": " + Status.ToString() + " -> " + s.ToString());
				Status = s;
				if (ledStato != null)
				{
					ledStato.Colore = Colori[(int)s];
				}
				Safe.Control.Text(s.ToString(), lblStato);
				if (s == Stati.Start && th == null)
				{
					th = new Thread(Ciclo) { IsBackground = true, Name = "ClassConnRas" };
					th.Start();
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		public void USBinitialState(bool b)
		{
			usbPresente = b;
			PrintLog("USB initial state: " + (b ? "present" : "absent"));
		}

		public void USB_plug()
		{
			usbPresente = true;
			PrintLog("USB plugged");
		}

		public void USB_umplug()
		{
			usbPresente = false;
			chiudi = true;
			PrintLog("USB unplugged");
		}

		/// <summary>
		/// The device is about to end the session (LTERM, FWUPD): the loop must not bring the link back up.
		/// </summary>
		public void DisconnectUdpeCicloComm()
		{
			abilitato = false;
			PrintLog("DisconnectUdpeCicloComm: connection stopped");
		}

		/// <summary>
		/// Unless soloAttesa, asks the loop to hang up; then waits at most ms for the link to be down.
		/// </summary>
		public void _waitDisconnectFunc(int ms, bool soloAttesa)
		{
			try
			{
				if (!soloAttesa)
				{
					prossimo = DateTime.Now;
					chiudi = true;
				}
				var sw = Stopwatch.StartNew();
				while ((chiudi || IsConnected || Status == Stati.CONNECTING) && sw.ElapsedMilliseconds < ms)
				{
					Thread.Sleep(50);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		public void SetEntry(string entryName)
		{
			try
			{
				entry = entryName ?? "";
				usbPresente = entry.Length > 0;
				Safe.Control.Text(entry.Length > 0 ? dut.ConnType.PhoneBook() + " [" + entry + "]" : "", txtPbk);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Stops the loop (it hangs up on its way out), waiting at most d.timeoutms.
		/// </summary>
		public void disposeTh(dataDispose d)
		{
			try
			{
				fine = true;
				th?.Join(d.timeoutms);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Closes the command connection and hangs up the dial-up entry.
		/// </summary>
		public void ReleaseHandles()
		{
			try
			{
				dut.ConnM5.CloseSocket();
				if (dialer != null)
				{
					Process p;
					Rasdial("\"" + entryDial + "\" /DISCONNECT", out p);
					p.Dispose();
					dialer.Dispose();
					dialer = null;
				}
				if (ledppp != null)
				{
					ledppp.Colore = Color.Gray;
				}
				Statistiche();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		private void Ciclo()
		{
			while (!fine)
			{
				try
				{
					Thread.Sleep(200);
					if (chiudi || IsConnected && !dut.ConnM5.IsOpen())
					{
						Chiudi(chiudi ? "hang up" : "link lost", "");
					}
					else if (!IsConnected && abilitato && AbilitaConnessione && (IsIp() || usbPresente && entry.Length > 0) && DateTime.Now >= prossimo)
					{
						Connetti();
					}
					Statistiche();
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Chiudi("Ciclo", ex.Message);
					ProjectData.ClearProjectError();
				}
			}
			Chiudi("disposeTh", "");
		}

		private void Connetti()
		{
			string err = "", rx = "";
			CambiaStato(Stati.CONNECTING, "Connetti", false);
			if (!IsIp())
			{
				Process p;
				string o = Rasdial("\"" + entry + "\" \"/PHONEBOOK:" + dut.ConnType.PhoneBook() + "\"", out p);
				Match m = Regex.Match(o, @"Address: *(\S+)");
				if (p.ExitCode != 0 || !m.Success)
				{
					string[] r = o.Trim().Split('\n');
					p.Dispose();
					Chiudi("dial-up " + entry, r[r.Length - 1]);
					return;
				}
				dialer = p;
				entryDial = entry;
				if (ledppp != null)
				{
					ledppp.Colore = Color.LimeGreen;
				}
				dut.M5TcpSocket.MemorizzaM5IP(m.Groups[1].Value);
			}
			string ip = dut.M5TcpSocket.Host + ":" + dut.M5TcpSocket.Port.ToString();
			if (!dut.ConnM5.Connetti(dut.M5TcpSocket.Host, dut.M5TcpSocket.Port, ref err) || !dut.ConnM5.SendAsyncWait("MODSV?", ref rx, null, ref err))
			{
				Chiudi("Connetti " + ip, err);
				return;
			}
			IsConnected = true;
			connessoDa = DateTime.Now;
			Safe.Control.Text("", lblErrore);
			Safe.Control.Text(ip, lblIp);
			if (ledEvento != null)
			{
				ledEvento.Colore = Color.LimeGreen;
			}
			CambiaStato(Stati.CONNECTED, "Connetti " + ip + " " + rx, false);
			try
			{
				if (!IsIp())
				{
					disp.MemorizzaM5IP(ip);
					disp.StartTh("ClassConnRas");
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			try
			{
				Connected?.Invoke();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Link down: handles released, state shown, RasDisconnected when it was up; an error delays the next try.
		/// </summary>
		private void Chiudi(string motivo, string err)
		{
			try
			{
				chiudi = false;
				bool eraConnesso = IsConnected;
				IsConnected = false;
				ReleaseHandles();
				if (err.Length > 0)
				{
					PrintLog(motivo + ": " + err);
					Safe.Control.Text(err, lblErrore);
					prossimo = DateTime.Now.AddSeconds(3);
				}
				if (ledEvento != null)
				{
					ledEvento.Colore = err.Length > 0 ? Color.Red : Color.Gray;
				}
				CambiaStato(Stati.DISCONNECTED, motivo, false);
				if (eraConnesso)
				{
					dut.OnRasDisconnected();
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Runs the dial-up service (rasdial.py in the stubs folder) and shows what it printed.
		/// </summary>
		private string Rasdial(string args, out Process p)
		{
			p = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(ClassConnection.CartellaStubs(), "rasdial.py") + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true });
			string o = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Safe.Textbox.AppendText("rasdial " + args + "\r\n" + o.Replace("\n", "\r\n"), txtLog);
			return o;
		}

		/// <summary>
		/// Link statistics, bytes received, command LED and the handles held, when they change.
		/// </summary>
		private void Statistiche()
		{
			var c = dut.ConnM5;
			string h = (IsConnected ? "socket " + c.Indirizzo : "") + (dialer != null ? "|dial-up " + entryDial : "");
			string s = "State: " + Status.ToString() + "\r\nAddress: " + (IsConnected ? c.Indirizzo : "") + "\r\nConnected since: " + (IsConnected ? connessoDa.ToString("HH:mm:ss") : "") +
				"\r\nCommands: " + c.nCmd.ToString() + "  errors: " + c.nErr.ToString() + "\r\nBytes tx: " + c.nBytesTx.ToString() + "  rx: " + c.nBytesRx.ToString();
			if (s + h == statOld)
			{
				return;
			}
			statOld = s + h;
			Safe.Control.Text(s, txtStat);
			Safe.Control.Text("Rx " + c.nBytesRx.ToString() + " bytes", lblRx);
			if (ledM5 != null)
			{
				ledM5.Colore = IsConnected ? Color.LimeGreen : Color.Gray;
			}
			Ui(listboxHandles, () =>
			{
				listboxHandles.Items.Clear();
				listboxHandles.Items.AddRange(h.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
			});
		}

		private void Ui(Control c, MethodInvoker m)
		{
			if (c != null && dut.form != null && dut.form.IsHandleCreated)
			{
				dut.form.BeginInvoke(m);
			}
			else if (c != null)
			{
				m();
			}
		}
	}
}
