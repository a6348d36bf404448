/*
 * Links the program to the device over TCP and runs its line-based command protocol. ClassM5Dut
 * holds the link (RasDut), the command connection (ConnM5) and the address holder (M5TcpSocket),
 * and every command goes through its SendAsyncWait. That method waits while the link is coming up,
 * logs TX/RX/ERR through printLog, and hands the line to ClassConnM5. ClassConnM5 writes the line,
 * reads back one answer, and closes the socket on any failure, so the next command needs Connetti
 * again. CreateOjects must run before the RAS methods, because it builds RasDut and records the
 * form that SendAsyncWait checks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LibConnectionType;
using LibCtrl;
using Microsoft.VisualBasic.CompilerServices;
using SPB;

namespace LibM5
{
	/// <summary>
	/// The device as the program sees it: the link (RasDut), the command connection (ConnM5) and its address.
	/// </summary>
	public class ClassM5Dut
	{
		public delegate void RasDisconnectedEventHandler();
		public event RasDisconnectedEventHandler RasDisconnected;

		public ClassConnection ConnType;
		public ClassConnRas RasDut;
		public ClassConnM5 ConnM5;
		public ClassM5TcpSocket M5TcpSocket;
		public ClassDisplayM5 DisplayM5;
		internal ClassLog.printLogDel printLog;
		internal Form form;

		public ClassM5Dut(ClassLog.printLogDel printLog)
		{
			this.printLog = printLog;
			ConnM5 = new ClassConnM5();
			M5TcpSocket = new ClassM5TcpSocket(this);
			DisplayM5 = new ClassDisplayM5();
		}

		/// <summary>
		/// Sends one command line and gives back the device's answer (false and err on timeout, no link, device gone).
		/// While the link is coming up it waits for it; on the window's thread the window stays alive meanwhile.
		/// </summary>
		public bool SendAsyncWait(string tx, ref string rx, object x, ref string err)
		{
			try
			{
				// On the window's own thread the call runs again on a new thread while this thread
				// pumps messages every 5 ms, so the window keeps painting. Inside that thread
				// form.InvokeRequired is true, so the nested call takes the direct path below and
				// does not recurse again.
				if (form != null && form.IsHandleCreated && !form.InvokeRequired)
				{
					bool ok = false;
					string r = "", e = "";
					var t = new Thread(() => ok = SendAsyncWait(tx, ref r, x, ref e));
					t.Start();
					while (t.IsAlive)
					{
						Application.DoEvents();
						Thread.Sleep(5);
					}
					rx = r;
					err = e;
					return ok;
				}
				var sw = Stopwatch.StartNew();
				// While the link reports a connection in progress, this polls every 50 ms for at
				// most ConnM5.Timeout ms (3000 by default) and then sends anyway.
				while (RasDut != null && RasDut.InArrivo() && sw.ElapsedMilliseconds < ConnM5.Timeout)
				{
					Thread.Sleep(50);
				}
				printLog?.Invoke("TX " + tx);
				bool res = ConnM5.SendAsyncWait(tx, ref rx, x, ref err);
				printLog?.Invoke(res ? "RX " + rx : "ERR " + err);
				return res;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				err = ex.Message;
				ProjectData.ClearProjectError();
			}
			return false;
		}

		public void CreateOjects(string entryName, ClassLedCircle ledStatusRas, Label lblRasStat, ClassLedCircle ledConnM5, ListBox listboxConnRas, TextBox txtPhoneBook, Label lblErrorRas, ClassLedCircle ledEventRas, LibM5Display.usrM5Display disp, string suffNumMedia, ClassLedCircle led11, TextBox txtLogRas, ClassUpDownLoad upDown, Label lblDeviceIp, SmoothProgressBar pbar, Label lblnbytesRx, TextBox txtlinkStat, ClassConnection c, Form form)
		{
			try
			{
				ConnType = c;
				this.form = form;
				DisplayM5.Display = disp;
				// Hands the UI controls to the link object so it can show its own state; SetEntry
				// runs after they are assigned.
				RasDut = new ClassConnRas(this)
				{
					ledStato = ledStatusRas, lblStato = lblRasStat, ledM5 = ledConnM5, listLog = listboxConnRas, txtPbk = txtPhoneBook,
					lblErrore = lblErrorRas, ledEvento = ledEventRas, disp = disp, txtLog = txtLogRas, lblIp = lblDeviceIp,
					lblRx = lblnbytesRx, txtStat = txtlinkStat
				};
				RasDut.SetEntry(entryName);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		public void CreateTcpUdp(string entryName, ClassLedCircle ledStatusRas, Label lblRasStat, ClassLedCircle ledConnM5, ListBox listboxConnRas, TextBox txtPhoneBook, Label lblErrorRas, ClassLedCircle ledEventRas, LibM5Display.usrM5Display disp, string suffNumMedia, ClassLedCircle led11, TextBox txtLogRas, ClassUpDownLoad upDown, Label lblDeviceIp, SmoothProgressBar pbar, Label lblnbytesRx, TextBox txtlinkStat, ClassConnection c, Form form)
		{
			CreateOjects(entryName, ledStatusRas, lblRasStat, ledConnM5, listboxConnRas, txtPhoneBook, lblErrorRas, ledEventRas, disp, suffNumMedia, led11, txtLogRas, upDown, lblDeviceIp, pbar, lblnbytesRx, txtlinkStat, c, form);
		}

		/// <summary>
		/// After ms, drops the dial-up link and lets it come up again (with the entry set meanwhile).
		/// </summary>
		public void StartWaitRestartRas(int ms)
		{
			// Runs on the thread pool so the caller is not held up by the delay.
			ThreadPool.QueueUserWorkItem(o =>
			{
				try
				{
					Thread.Sleep(ms);
					// The flag is set before the disconnect call, so it is already in place when
					// _waitDisconnectFunc runs.
					RasDut["StartWaitRestartRas"] = true;
					RasDut._waitDisconnectFunc(0, false);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
				}
			});
		}

		/// <summary>
		/// Hangs up the dial-up link, waiting at most ms for it.
		/// </summary>
		public void StartDisconnectRas(int ms, string caller)
		{
			ThreadPool.QueueUserWorkItem(o =>
			{
				try
				{
					RasDut.PrintLog(caller + ": disconnect");
					RasDut._waitDisconnectFunc(ms, false);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
				}
			});
		}

		internal void OnRasDisconnected()
		{
			RasDisconnected?.Invoke();
		}
	}

	/// <summary>
	/// The command connection: one line out (CRLF), one answer line back; one caller at a time.
	/// </summary>
	public class ClassConnM5
	{
		/// <summary>
		/// Milliseconds, used for the connect wait, the read timeout and the wait for the link in
		/// ClassM5Dut.SendAsyncWait.
		/// </summary>
		public int Timeout = 3000;
		/// <summary>
		/// Counters that SendAsyncWait updates under lk.
		/// </summary>
		public long nCmd, nErr, nBytesTx, nBytesRx;
		public string Indirizzo = "";
		private TcpClient tcp;
		private readonly object lk = new object();
		/// <summary>
		/// Code page 28591 is ISO-8859-1, which maps each byte 0–255 to one char, so text and bytes
		/// convert one to one in both directions.
		/// </summary>
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		public bool Connetti(string host, int port, ref string err)
		{
			try
			{
				CloseSocket();
				var t = new TcpClient();
				// The connect is bounded by Timeout; on expiry the new client is closed and tcp
				// stays null, because CloseSocket already cleared it.
				if (!t.ConnectAsync(host, port).Wait(Timeout))
				{
					t.Close();
					err = "Timeout connecting to " + host + ":" + port;
					return false;
				}
				t.NoDelay = true;
				Indirizzo = host + ":" + port;
				tcp = t;
				return true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				// Waiting on the task wraps socket errors in an AggregateException, so the inner
				// message is the one reported.
				err = host + ":" + port + ": " + (ex.InnerException ?? ex).Message;
				ProjectData.ClearProjectError();
			}
			return false;
		}

		/// <summary>
		/// True while the connection is up; an idle connection closed by the device is closed here too.
		/// </summary>
		public bool IsOpen()
		{
			var t = tcp;
			// If a command holds the lock, the socket is not polled and the connection counts as
			// open as long as a client exists.
			if (t == null || !Monitor.TryEnter(lk))
			{
				return t != null;
			}
			try
			{
				// A socket that polls readable but has no bytes available has been closed by the
				// peer.
				if (t.Client.Poll(0, SelectMode.SelectRead) && t.Client.Available == 0)
				{
					Chiudi(t);
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Chiudi(t);
				ProjectData.ClearProjectError();
			}
			finally
			{
				Monitor.Exit(lk);
			}
			return false;
		}

		public bool SendAsyncWait(string tx, ref string rx, object x, ref string err)
		{
			// Serialises callers, so each command and its answer finish before the next command is
			// written.
			lock (lk)
			{
				// Local copy, so a failure closes only this client and does not clear a newer one
				// set in the meantime.
				var t = tcp;
				try
				{
					if (t == null)
					{
						err = "Not connected";
						return false;
					}
					var s = t.GetStream();
					byte[] b = Latin1.GetBytes(tx + "\r\n");
					s.Write(b, 0, b.Length);
					nBytesTx += b.Length;
					nCmd++;
					s.ReadTimeout = Timeout;
					var ms = new MemoryStream();
					var buf = new byte[8192];
					int n;
					// Reads until a chunk ends with LF. For example, "OK\r" and then "\n" in two
					// reads collect "OK\r\n", which becomes "OK" after TrimEnd. Only the last byte
					// of each chunk is checked.
					do
					{
						n = s.Read(buf, 0, buf.Length);
						if (n == 0)
						{
							// A read of 0 bytes means the device closed the connection.
							throw new IOException("connection closed");
						}
						ms.Write(buf, 0, n);
						nBytesRx += n;
					} while (buf[n - 1] != 10);
					rx = Latin1.GetString(ms.ToArray()).TrimEnd('\r', '\n');
					return true;
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					var se = ex.InnerException as SocketException;
					// A read timeout surfaces as an IOException wrapping a SocketException
					// (TimedOut or WouldBlock) and is reported as a timeout; anything else counts
					// as device gone. In both cases the socket is closed.
					err = se != null && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock) ? "Timeout: no answer within " + Timeout + " ms" : "Device gone: " + ex.Message;
					nErr++;
					Chiudi(t);
					ProjectData.ClearProjectError();
				}
			}
			return false;
		}

		public void CloseSocket()
		{
			Chiudi(tcp);
		}

		private void Chiudi(TcpClient t)
		{
			try
			{
				// Clears tcp only if it still refers to t, so closing a stale client leaves a
				// newer connection in place.
				Interlocked.CompareExchange(ref tcp, null, t);
				t?.Close();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}
	}

	/// <summary>
	/// The device's address, "host[:port]" (port 5000 when missing).
	/// </summary>
	public class ClassM5TcpSocket
	{
		public string Host = "";
		public int Port = 5000;
		private readonly ClassM5Dut dut;

		public ClassM5TcpSocket(ClassM5Dut dut)
		{
			this.dut = dut;
		}

		/// <summary>
		/// Keeps the address; in IP mode the link may then connect to it.
		/// </summary>
		public void MemorizzaM5IP(string ip)
		{
			try
			{
				// "dev:6000" gives Host "dev" and Port 6000; "dev" alone gives port 5000. A
				// non-numeric port throws after Host is already set, and the error is swallowed.
				string[] p = ip.Trim().Split(':');
				Host = p[0];
				Port = p.Length > 1 ? Conversions.ToInteger(p[1]) : 5000;
				// The link is told about the new address only in IP mode.
				if (dut.RasDut != null && dut.RasDut.IsIp())
				{
					dut.RasDut["MemorizzaM5IP " + ip] = true;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}
	}
}
