/*
 * Downloads files from the device to the PC on a background thread. The constructor fills JobFile
 * from the saved download settings. Scarica walks the three parallel lists listCmdRenrorix,
 * listFilesSource and listFilesDest by index, so the last two must be at least as long as the
 * first before StartDownload is called. For each file it sends the prepared command through
 * ClassM5Dut.SendAsyncWait, decodes the Base64 answer and writes it to the destination path.
 * Progress goes to lblProgress and the final result to led.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using LibCtrl;
using Dwn = LibM5.ClassImpostazioniRenrorix.classDownloadFile;

namespace LibM5
{
	/// <summary>
	/// Copies the files of the job from the device's SD card to the PC, on a worker thread.
	/// </summary>
	public class ClassUpDownLoad
	{
		public ClassJobFile JobFile = new ClassJobFile();
		public Label lblProgress;
		public ClassLedCircle led;
		private readonly ClassM5Dut m5dut;

		/// <summary>
		/// The job starts from the download settings saved last time.
		/// </summary>
		public ClassUpDownLoad(ClassM5Dut m5dut, Form form, LibConnectionType.ClassConnection c)
		{
			this.m5dut = m5dut;
			try
			{
				Dwn imp = new ClassImpostazioniRenrorix().DownloadFile;
				Dwn.enumTipoDataSource source = Dwn.enumTipoDataSource.Events;
				Dwn.enumWhen quando = Dwn.enumWhen.Today;
				Dwn.enumToday oggi = Dwn.enumToday.All;
				imp.LoadTipoDataSource(ref source);
				imp.LoadWhen(ref quando);
				imp.LoadToday(ref oggi);
				// Direct cast by underlying value, so both enums must keep the same order of
				// members.
				JobFile.TipoSource = (ClassJobFile.enumSource)source;
				JobFile.TipoDays = quando == Dwn.enumWhen.Today ? ClassJobFile.enumTipoDays.Today : ClassJobFile.enumTipoDays.Range;
				JobFile.TipoToday = oggi == Dwn.enumToday.Last ? ClassJobFile.enumTipoToday.Last : ClassJobFile.enumTipoToday.All;
				JobFile.PathSavePc = JobFile.CreaDefaultPathSavePc();
				imp.LoadPathSave(ref JobFile.PathSavePc);
				JobFile.CustomConvPath = "EVENTS.TXT";
				imp.LoadFileGeneric(ref JobFile.CustomConvPath);
				// Both ends stay today unless a range is chosen.
				DateTime da = DateTime.Today, a = DateTime.Today;
				if (JobFile.TipoDays == ClassJobFile.enumTipoDays.Range)
				{
					imp.LoadDate(ref da, ref a);
				}
				JobFile.dateFrom = da.Date;
				JobFile.dateTo = a.Date;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public Thread StartDownload()
		{
			Thread th = new Thread(Scarica) { IsBackground = true };
			th.Start();
			return th;
		}

		/// <summary>
		/// One command per file; a file the device lacks is reported and the job goes on.
		/// </summary>
		private void Scarica()
		{
			int scaricati = 0;
			string mancanti = "";
			ClassJobFile job = JobFile;
			try
			{
				int tot = job.listCmdRenrorix.Count;
				// The fallback to earlier days applies only to Today/Last with a non-custom
				// source.
				bool last = job.TipoDays == ClassJobFile.enumTipoDays.Today && job.TipoToday == ClassJobFile.enumTipoToday.Last && job.TipoSource != ClassJobFile.enumSource.CustomPath;
				string oggi = job.dateFrom.ToString("yyyyMMdd");
				Stato(Color.Yellow, "Download");
				for (int i = 0; i < tot; i++)
				{
					string src = job.listFilesSource[i], dest = job.listFilesDest[i], rx = "", err = "";
					bool ok = false;
					Safe.Control.Text((i + 1) + "/" + tot + " " + src, lblProgress);
					// Last: when today's file is missing, the nearest earlier day (at most a month back)
					for (int k = 0; !ok && k <= (last ? 31 : 0); k++)
					{
						string giorno = job.dateFrom.AddDays(-k).ToString("yyyyMMdd");
						rx = "";
						// An answer that starts with three digits and ':' counts as a failure, so
						// the next earlier day is tried.
						ok = m5dut.SendAsyncWait(job.listCmdRenrorix[i].Replace(oggi, giorno), ref rx, null, ref err) && !Regex.IsMatch(rx, @"^\d{3}:");
						if (ok)
						{
							src = src.Replace(oggi, giorno);
							dest = dest.Replace(oggi, giorno);
						}
					}
					if (ok)
					{
						Directory.CreateDirectory(Path.GetDirectoryName(dest));
						// The answer is the file content in Base64. Invalid Base64 or a write
						// error throws, which ends the whole job in the catch below.
						File.WriteAllBytes(dest, Convert.FromBase64String(rx.Trim()));
						scaricati++;
					}
					else
					{
						// Reports the device's answer if there is one, otherwise the connection
						// error.
						mancanti += " " + src + " (" + (string.IsNullOrEmpty(rx) ? err : rx) + ")";
					}
				}
				Safe.Control.Text("Downloaded " + scaricati + "/" + tot + (mancanti.Length > 0 ? ", missing:" + mancanti : ""), lblProgress);
				// The LED turns red if any file is missing.
				Stato(mancanti.Length > 0 ? Color.Red : Color.LimeGreen, scaricati + "/" + tot);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				Safe.Control.Text("Download error: " + eex.Message, lblProgress);
				Stato(Color.Red, "Error");
				ProjectData.ClearProjectError();
			}
		}

		private void Stato(Color colore, string caption)
		{
			if (led != null)
			{
				led.Colore = colore;
				led.Caption = caption;
			}
		}
	}
}
