/*
 * Reads an .M5F firmware file into a board description and an image, then drives a serial boot
 * sequence that flashes or erases the micro. Flash first validates the file through LeggiM5F and
 * refuses RX21A-only boards. It then opens the port at 9600 and runs the BootMode handshake. Next
 * it calls FSMBoot.RX64M_FSM repeatedly until the state is no longer running, logging progress and
 * raising Avanzamento. The port is closed in a finally block on every return path. ResetMicro is a
 * separate static path that sends one request frame and checks the echoed byte.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Text;

namespace M5FlashLib
{
	public class FSMFlash
	{
		public enum EnumProgramCaller
		{
			RENRORIX = 0
		}
		// Percent of the flash done, after each step
		public event Action<int> Avanzamento;

		// The .M5F file: one text line with the fields of Board.Board_desc separated by ';'
		// (Product;RX21A;RX64M;BootRX21A;BootRX64M;LS or HS) ended by '\n', then the image bytes.
		public static bool LeggiM5F(string path, ref Board.Board_desc board, ref byte[] image)
		{
			try
			{
				byte[] file = File.ReadAllBytes(path);
				// n is the index of the first newline, or -1 if there is none; Math.Max keeps the
				// GetString count valid in that case, and the check below then rejects the file.
				int n = Array.IndexOf(file, (byte)10);
				string[] f = Encoding.ASCII.GetString(file, 0, Math.Max(n, 0)).Split(';');
				// Rejects a file with no newline, a header without exactly six fields, or a header
				// with no image bytes after it.
				if (n < 0 || f.Length != 6 || n + 1 == file.Length)
					return false;
				// Any sixth field other than HS_com gives LS; a non-numeric or out-of-range micro
				// field makes byte.Parse throw, which ends in the catch and returns false.
				board = new Board.Board_desc(f[0], byte.Parse(f[1]), byte.Parse(f[2]), f[3], f[4], f[5] == Board.HS_com ? Board.EnumSpeedType.HS : Board.EnumSpeedType.LS);
				// Example: a 100-byte file with its newline at index 12 gives an 87-byte image
				// copied from offset 13.
				image = new byte[file.Length - n - 1];
				Array.Copy(file, n + 1, image, 0, image.Length);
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

		// Opens the port, brings the micro into boot mode and runs FSMBoot.RX64M_FSM to its end
		public bool Flash(string com, string pathM5F, bool eraseOnly, EnumProgramCaller caller)
		{
			// Created before the try so the finally can close it after every return, including the
			// early ones.
			COMHandle porta = new COMHandle();
			try
			{
				Board.Board_desc board = default(Board.Board_desc);
				byte[] image = null;
				if (!LeggiM5F(pathM5F, ref board, ref image))
				{
					Module1.MsgErr("Not a valid .M5F file: " + pathM5F);
					return false;
				}
				// Only RX21A_ONLY is refused; every other result goes on to the boot sequence.
				if (Board.Check_micro_board(ref board) == Board.microOnBoard.RX21A_ONLY)
				{
					Module1.MsgErr("The file " + Path.GetFileName(pathM5F) + " is for the RX21A only: there is no boot sequence for it.");
					return false;
				}
				COMHandle.Log(caller.ToString() + ": " + (eraseOnly ? "erase " : "flash ") + board.Product + " " + board.BootRX64M + " (" + image.Length.ToString() + " bytes) on " + com);
				if (!porta.Open(com, 9600))
				{
					Module1.MsgErr("Can't open port " + com);
					return false;
				}
				if (!BootMode(porta))
				{
					Module1.MsgErr("The micro does not answer in boot mode on " + com);
					return false;
				}
				FSMProgressHandle progress = new FSMProgressHandle();
				// eraseOnly picks the boot mode, and the board's speed type picks the last
				// argument, 1152 for HS and 576 otherwise.
				FSMBoot boot = new FSMBoot(porta, progress, image, eraseOnly ? FSMBoot.eBootModes.cfERASE_ONLY : FSMBoot.eBootModes.cfPROGRAM, (ushort)(board.ComSpeedType == Board.EnumSpeedType.HS ? 1152 : 576));
				ushort stato;
				// Each call advances the boot machine by one step; clearing Verbose after
				// reporting means each progress update is logged and raised only once.
				do
				{
					stato = boot.RX64M_FSM();
					if (progress.Verbose)
					{
						progress.Verbose = false;
						COMHandle.Log(progress.ProgressStr);
						Avanzamento?.Invoke(progress.Percent);
					}
				}
				while (stato == FSMBoot.cfFSM_RUNNING);
				// Any end state other than cfFSM_DONE counts as a failure, and the FSM's own error
				// text is shown.
				if (stato != FSMBoot.cfFSM_DONE)
				{
					Module1.MsgErr("Flash failed:\r\n" + boot.vfFSMErrorHandle);
					return false;
				}
				COMHandle.Log(eraseOnly ? "Erase completed" : "Flash completed");
				return true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Module1.MsgErr(ex.Message);
				ProjectData.ClearProjectError();
			}
			finally
			{
				porta.Close();
			}
			return false;
		}

		// Boot mode entry: 0x00 until the micro answers 0x00, then 0x55 answered by 0xC3
		private bool BootMode(COMHandle porta)
		{
			try
			{
				byte[] b = new byte[] { 0 };
				// Sends up to 30 zero bytes; once one is answered by 0x00, a single 0x55 decides
				// the result, and a wrong reply returns false with no further retry.
				for (int i = 0; i < 30; i++)
				{
					b[0] = 0;
					porta.sSerialWrite(ref b);
					if (porta.SerialReadByte(200) == 0)
					{
						b[0] = 0x55;
						porta.sSerialWrite(ref b);
						return porta.SerialReadByte(1000) == 0xC3;
					}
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

		// Emergency reset: the request frame 0x52, answered by 0x52 before the micro restarts
		public static bool ResetMicro(string com)
		{
			COMHandle porta = new COMHandle();
			try
			{
				byte[] tx = new byte[] { 0x1, 0, 0x1, 0x52, 0xAD, 0x3 };
				if (porta.Open(com, 9600))
				{
					porta.sSerialWrite(ref tx);
					// Success needs a positive read count and byte 3 of the buffer equal to 0x52;
					// a port that fails to open falls through to the failure log.
					if (porta.SerialRead_RX64M_Command() > 0 && porta.afByteSerialBuffer[3] == 0x52)
					{
						COMHandle.Log("Micro reset on " + com);
						return true;
					}
				}
				COMHandle.Log("Micro reset failed on " + com);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			finally
			{
				porta.Close();
			}
			return false;
		}
	}
}
