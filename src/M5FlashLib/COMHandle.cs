/*
 * Wraps one serial port for the bootloader link. Open sets up 8N1 with 3-second timeouts; after
 * that, frames are written raw, replies are read into afByteSerialBuffer, and the speed can be
 * changed. Failures are logged through the static Log, which hands each line to the NuovoLog
 * subscribers, and come back as return values instead of exceptions. sp is set only by Open, so
 * the other port methods rely on an earlier successful Open.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO.Ports;

namespace M5FlashLib
{
	public class COMHandle
	{
		// Every line of Log goes to the subscribers (the flash panel shows them)
		public static event Action<string> NuovoLog;
		/// <summary>
		/// Reused for every reply and grown only when a frame is longer. It can still hold bytes of
		/// an earlier, longer frame past the returned size, so callers copy just that many.
		/// </summary>
		public byte[] afByteSerialBuffer = new byte[2048];
		// In hundreds of bit/s, like FSMBoot.vfProgrammingBaudRate
		public ushort NewBaudRateValue;
		private SerialPort sp;

		public static void Log(string s)
		{
			try
			{
				NuovoLog?.Invoke(s);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public bool Open(string com, int baud)
		{
			try
			{
				sp = new SerialPort(com, baud, Parity.None, 8, StopBits.One);
				sp.ReadTimeout = 3000;
				sp.WriteTimeout = 3000;
				sp.Open();
				// Drops any bytes already received, so the first read starts at a fresh frame.
				sp.DiscardInBuffer();
				return true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Log("Port " + com + ": " + ex.Message);
				ProjectData.ClearProjectError();
			}
			return false;
		}

		public void Close()
		{
			try
			{
				sp.Close();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public virtual void sSerialWrite(ref byte[] buf)
		{
			try
			{
				sp.Write(buf, 0, buf.Length);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Log("sSerialWrite: " + ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		// One reply frame (SOD 0x81, length of the 2 bytes, that many bytes, checksum, ETX) into
		// afByteSerialBuffer: its size, 0 on a timeout, -1 on a port error
		public virtual int SerialRead_RX64M_Command()
		{
			try
			{
				// Bytes before the start byte are thrown away. Each read waits up to ReadTimeout,
				// so only a start byte, a timeout or an error ends the loop.
				do
				{
					afByteSerialBuffer[0] = (byte)sp.ReadByte();
				}
				while (afByteSerialBuffer[0] != 0x81);
				afByteSerialBuffer[1] = (byte)sp.ReadByte();
				afByteSerialBuffer[2] = (byte)sp.ReadByte();
				// Example: length bytes 0x00 0x05 give 5 + 5 = 10 bytes: 3 header bytes, 5 of
				// command and data, then checksum and ETX.
				int tot = afByteSerialBuffer[1] * 256 + afByteSerialBuffer[2] + 5;
				// The buffer only grows, at most to 65535 + 5 bytes.
				if (afByteSerialBuffer.Length < tot)
					Array.Resize(ref afByteSerialBuffer, tot);
				for (int n = 3; n < tot; n++)
					afByteSerialBuffer[n] = (byte)sp.ReadByte();
				return tot;
			}
			catch (TimeoutException ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
				// A timeout anywhere in the frame, even halfway through, returns 0.
				return 0;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Log("SerialRead_RX64M_Command: " + ex.Message);
				ProjectData.ClearProjectError();
			}
			return -1;
		}

		// One byte (boot mode entry), -1 when nothing comes within timeoutMs
		public int SerialReadByte(int timeoutMs)
		{
			// The usual timeout is saved and put back in finally, even when the read fails.
			int t = sp.ReadTimeout;
			try
			{
				sp.ReadTimeout = timeoutMs;
				return sp.ReadByte();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			finally
			{
				sp.ReadTimeout = t;
			}
			return -1;
		}

		public virtual bool NewBaudRateCom()
		{
			try
			{
				// Example: 1152 gives 115200 bit/s; the product is an int, so even 65535 fits.
				sp.BaudRate = NewBaudRateValue * 100;
				Log("Port speed " + sp.BaudRate.ToString() + " bit/s");
				return true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Log("NewBaudRateCom: " + ex.Message);
				ProjectData.ClearProjectError();
			}
			return false;
		}
	}
}
