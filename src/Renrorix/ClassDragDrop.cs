/*
 * Sorts and validates files dropped on the window, looking only at the first dropped file.
 * DragEnterFileM5F accepts any file drop. DragGetTipoFileM5F classifies it by extension and hands
 * back a .txt path. DragDropFileM5F hands back an .M5F path only when FSMFlash.LeggiM5F can parse
 * it. Exceptions are swallowed and give unknown or false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	/// <summary>
	/// Files dropped on the window: an .M5F (firmware to flash) or a .txt (commands to send).
	/// </summary>
	public class ClassDragDrop
	{
		public enum enumTipo { M5f, txt, unknown }

		private static string FileDroppato(DragEventArgs e)
		{
			string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
			// Returns an empty string when there is no file list; Path.GetExtension then returns
			// "", so the switch below falls through to unknown.
			return files != null && files.Length > 0 ? files[0] : "";
		}

		public static enumTipo DragGetTipoFileM5F(object sender, DragEventArgs e, ref string pathFileTxt)
		{
			try
			{
				string file = FileDroppato(e);
				// The comparison is case-insensitive, so ".m5f" also matches; for .M5F the ref
				// path is not set here, and DragDropFileM5F supplies it.
				switch (Path.GetExtension(file).ToUpperInvariant())
				{
					case ".M5F":
						return enumTipo.M5f;
					case ".TXT":
						pathFileTxt = file;
						return enumTipo.txt;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return enumTipo.unknown;
		}

		public static bool DragDropFileM5F(object sender, DragEventArgs e, ref string pathFileM5F)
		{
			try
			{
				string file = FileDroppato(e);
				if (Path.GetExtension(file).ToUpperInvariant() == ".M5F" && File.Exists(file))
				{
					// Read as the flash reads it: a file it would refuse is refused here, before FWUPD=LOADER
					M5FlashLib.Board.Board_desc board = default(M5FlashLib.Board.Board_desc);
					byte[] image = null;
					if (!M5FlashLib.FSMFlash.LeggiM5F(file, ref board, ref image))
					{
						M5FlashLib.Module1.MsgErr("Not a valid .M5F file: " + file);
						return false;
					}
					// The path is written only on success; on any failure the caller's ref value
					// is left unchanged.
					pathFileM5F = file;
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

		public static void DragEnterFileM5F(object sender, DragEventArgs e)
		{
			try
			{
				// Allows Copy for any file drop whatever its extension; the filtering happens on
				// drop.
				e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}
	}
}
