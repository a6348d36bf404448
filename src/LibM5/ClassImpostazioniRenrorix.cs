/*
 * Stores the program's settings as strings in the per-user settings store under application
 * "Renrorix", with one section per group. All reads and writes go through Carica and Salva.
 * CaricaEnum and CaricaInteri parse on top of Carica, and the nested classes pair a Load with a
 * Save for each key: Save writes in invariant culture and Load parses the same form back.
 * ClassDisplayM5 also calls Carica and Salva directly for its "Display" section.
 */
using System;
using System.Drawing;
using System.Globalization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	/// <summary>
	/// The program's settings, kept in the user's settings store. Each Load returns false while
	/// nothing was saved under its name.
	/// </summary>
	public class ClassImpostazioniRenrorix
	{
		/// <summary>
		/// Each group keeps its keys in its own section: Aspect, Flist, Service or Download.
		/// </summary>
		public classAspect Aspect = new classAspect();
		public classImpFlist ImpFlist = new classImpFlist();
		public classService Service = new classService();
		public classDownloadFile DownloadFile = new classDownloadFile();

		private const string App = "Renrorix";

		/// <summary>
		/// An empty stored value counts as never saved. On false, valore keeps what the caller
		/// passed, and failures inside the store are swallowed.
		/// </summary>
		internal static bool Carica(string sezione, string chiave, ref string valore)
		{
			try
			{
				string s = Interaction.GetSetting(App, sezione, chiave, "");
				if (s.Length > 0)
				{
					valore = s;
					return true;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			return false;
		}

		internal static void Salva(string sezione, string chiave, object valore)
		{
			try
			{
				// Invariant culture keeps numbers in one form: 1.5f is stored as "1.5", never
				// "1,5". Enums are written as their member names and bools as "True" or "False".
				Interaction.SaveSetting(App, sezione, chiave, Convert.ToString(valore, CultureInfo.InvariantCulture));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Reads the enum value saved under its name.
		/// </summary>
		internal static bool CaricaEnum<T>(string sezione, string chiave, ref T valore)
		{
			string s = "";
			if (Carica(sezione, chiave, ref s))
			{
				// Parses by member name, case-sensitive. A name that is not a member throws to the
				// caller, because there is no catch here.
				valore = (T)Enum.Parse(typeof(T), s);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads numbers saved as "a;b".
		/// </summary>
		internal static bool CaricaInteri(string sezione, string chiave, ref int[] valori)
		{
			string s = "";
			if (Carica(sezione, chiave, ref s))
			{
				// Example: "800;600" gives { 800, 600 }. Any part that is not an integer throws.
				valori = Array.ConvertAll(s.Split(';'), x => int.Parse(x, CultureInfo.InvariantCulture));
				return true;
			}
			return false;
		}

		public class classAspect
		{
			public enum enumDisplayAspectRatio
			{
				Zoom,
				Strech
			}

			private const string Sez = "Aspect";

			public bool LoadLanguage(ref string lang)
			{
				return Carica(Sez, "Language", ref lang);
			}

			public void SaveLanguage(string lang)
			{
				Salva(Sez, "Language", lang);
			}

			public bool LoadFormAspect(ref ClassFormAspect.enumType t)
			{
				return CaricaEnum(Sez, "FormAspect", ref t);
			}

			public void SaveFormAspect(ClassFormAspect.enumType t)
			{
				Salva(Sez, "FormAspect", t);
			}

			public bool LoadAspectRatio(ref enumDisplayAspectRatio t)
			{
				return CaricaEnum(Sez, "AspectRatio", ref t);
			}

			public void SaveAspectRatio(enumDisplayAspectRatio t)
			{
				Salva(Sez, "AspectRatio", t);
			}

			public bool LoadRenrorixConsoleZoomText(ref float z)
			{
				string s = "";
				if (Carica(Sez, "ConsoleZoom", ref s))
				{
					z = float.Parse(s, CultureInfo.InvariantCulture);
					return true;
				}
				return false;
			}

			public void SaveRenrorixConsoleZoomText(float z)
			{
				Salva(Sez, "ConsoleZoom", z);
			}

			public bool LoadFormSize(ref Size s)
			{
				int[] v = null;
				if (CaricaInteri(Sez, "FormSize", ref v))
				{
					s = new Size(v[0], v[1]);
					return true;
				}
				return false;
			}

			public void SaveFormSize(Size s)
			{
				Salva(Sez, "FormSize", s.Width + ";" + s.Height);
			}

			public bool LoadFormLocation(ref Point p)
			{
				int[] v = null;
				if (CaricaInteri(Sez, "FormLocation", ref v))
				{
					p = new Point(v[0], v[1]);
					return true;
				}
				return false;
			}

			public void SaveFormLocation(Point p)
			{
				Salva(Sez, "FormLocation", p.X + ";" + p.Y);
			}

			public bool LoadFormIsMaximized(ref bool m)
			{
				string s = "";
				if (Carica(Sez, "FormMaximized", ref s))
				{
					// bool.Parse accepts "True" and "False" in any case, which is the form Salva
					// writes.
					m = bool.Parse(s);
					return true;
				}
				return false;
			}

			public void SaveFormIsMaximized(bool m)
			{
				Salva(Sez, "FormMaximized", m);
			}

			/// <summary>
			/// The "Split" key holds three numbers written by SaveAspectSplit. This method reads
			/// the first two and LoadAspectSplitRenrorix reads the third. Example: "300;200;150"
			/// gives 300 and 200 here and 150 there.
			/// </summary>
			public bool LoadAspectSplit(ref int splitDisplayConsole, ref int splitUpDown)
			{
				int[] v = null;
				if (CaricaInteri(Sez, "Split", ref v))
				{
					splitDisplayConsole = v[0];
					splitUpDown = v[1];
					return true;
				}
				return false;
			}

			public bool LoadAspectSplitRenrorix(ref int split)
			{
				int[] v = null;
				if (CaricaInteri(Sez, "Split", ref v))
				{
					// A stored value with fewer than three parts throws here.
					split = v[2];
					return true;
				}
				return false;
			}

			public void SaveAspectSplit(int displayConsole, int upDown, int renrorix)
			{
				Salva(Sez, "Split", displayConsole + ";" + upDown + ";" + renrorix);
			}

			public bool LoadFunctionList(ref ClassFlist.enumTipo t)
			{
				return CaricaEnum(Sez, "FunctionList", ref t);
			}

			public void SaveFunctionList(ClassFlist.enumTipo t)
			{
				Salva(Sez, "FunctionList", t);
			}

			public bool LoadAutomaticUpdateCheck(ref bool a)
			{
				string s = "";
				if (Carica(Sez, "AutomaticUpdateCheck", ref s))
				{
					a = bool.Parse(s);
					return true;
				}
				return false;
			}

			public void SaveAutomaticUpdateCheck(bool a)
			{
				Salva(Sez, "AutomaticUpdateCheck", a);
			}

			public bool LoadCustomCmd(ref string cmd)
			{
				return Carica(Sez, "CustomCmd", ref cmd);
			}

			public void SaveCustomCmd(string cmd)
			{
				Salva(Sez, "CustomCmd", cmd);
			}
		}

		public class classImpFlist
		{
			/// <summary>
			/// Frames the link must carry before the function list is read (default 3).
			/// </summary>
			public void Load(ref int nFramesMin)
			{
				string s = "";
				// Unlike the other loads, this one always sets the value: the saved number, or 3
				// when none was saved.
				nFramesMin = Carica("Flist", "nFramesMin", ref s) ? int.Parse(s) : 3;
			}
		}

		public class classService
		{
			public bool LoadPathFileService(ref string path)
			{
				return Carica("Service", "PathFileService", ref path);
			}

			public void SavePathServiceFile(string path)
			{
				Salva("Service", "PathFileService", path);
			}
		}

		public class classDownloadFile
		{
			public enum enumTipoDataSource
			{
				Events,
				Datalogger,
				SensorVerify,
				GenericFile
			}

			public enum enumToday
			{
				All,
				Last
			}

			public enum enumWhen
			{
				Today,
				DataRange
			}

			private const string Sez = "Download";

			public void SaveFileGeneric(string name)
			{
				Salva(Sez, "FileGeneric", name);
			}

			public bool LoadFileGeneric(ref string name)
			{
				return Carica(Sez, "FileGeneric", ref name);
			}

			public void SavePathSave(string path)
			{
				Salva(Sez, "PathSave", path);
			}

			public bool LoadPathSave(ref string path)
			{
				return Carica(Sez, "PathSave", ref path);
			}

			public void SaveTipoDataSource(enumTipoDataSource v)
			{
				Salva(Sez, "TipoDataSource", v);
			}

			public bool LoadTipoDataSource(ref enumTipoDataSource v)
			{
				return CaricaEnum(Sez, "TipoDataSource", ref v);
			}

			public void SaveToday(enumToday v)
			{
				Salva(Sez, "Today", v);
			}

			public bool LoadToday(ref enumToday v)
			{
				return CaricaEnum(Sez, "Today", ref v);
			}

			public void SaveWhen(enumWhen v)
			{
				Salva(Sez, "When", v);
			}

			public bool LoadWhen(ref enumWhen v)
			{
				return CaricaEnum(Sez, "When", ref v);
			}

			public void SaveDate(DateTime from, DateTime to)
			{
				// Dates are stored as tick counts in the form "from;to", so they come back exactly
				// with no culture involved. The DateTimeKind is not stored, and the dates come
				// back Unspecified.
				Salva(Sez, "Date", from.Ticks + ";" + to.Ticks);
			}

			public bool LoadDate(ref DateTime from, ref DateTime to)
			{
				string s = "";
				if (Carica(Sez, "Date", ref s))
				{
					// Both parts are parsed with long.Parse; a missing second part throws.
					from = new DateTime(long.Parse(s.Split(';')[0]));
					to = new DateTime(long.Parse(s.Split(';')[1]));
					return true;
				}
				return false;
			}
		}
	}
}
