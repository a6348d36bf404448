/*
 * Keeps how the program reaches the device in the per-user settings store, under application
 * "Renrorix" and section "Connection", and reads phonebook files to list their entries. Carica and
 * Salva are the only paths to the store, and each swallows its own failures. The constructor reads
 * only LtermOnClose. The Load methods hand the other values back through ref parameters, and Save
 * writes all the public fields in one pass. CartellaStubs finds the stubs folder, which PhoneBook
 * falls back to when no phonebook file was chosen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LibConnectionType
{
	/// <summary>
	/// How the program reaches the device, kept in the user's settings.
	/// </summary>
	public class ClassConnection
	{
		/// <summary>
		/// Saved by member name and read back with Enum.Parse, so a saved name that is no longer a
		/// member makes LoadType throw.
		/// </summary>
		public enum enumTipoConn
		{
			USB,
			Custom,
			Ip
		}

		private const string App = "Renrorix";
		private const string Sezione = "Connection";

		public enumTipoConn TipoCon = enumTipoConn.USB;
		public string COMPortCustom = "";
		public string AddressIp = "";
		public string EntryNameCustom = "";
		public string PhoneBookFile = "";
		public bool LtermOnClose;

		public ClassConnection()
		{
			string s = "";
			if (Carica("LtermOnClose", ref s))
			{
				LtermOnClose = Conversions.ToBoolean(s);
			}
		}

		/// <summary>
		/// Returns true only for a non-empty stored value. An empty or missing value, or a failing
		/// read, returns false and leaves valore as the caller passed it.
		/// </summary>
		private static bool Carica(string chiave, ref string valore)
		{
			try
			{
				string s = Interaction.GetSetting(App, Sezione, chiave, "");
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

		private static void Salva(string chiave, string valore)
		{
			try
			{
				Interaction.SaveSetting(App, Sezione, chiave, valore);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		public bool LoadType(ref enumTipoConn t)
		{
			string s = "";
			if (Carica("Type", ref s))
			{
				// Enum.Parse is outside Carica's catch, so a stored name that is not a member
				// throws to the caller.
				t = (enumTipoConn)Enum.Parse(typeof(enumTipoConn), s);
				return true;
			}
			return false;
		}

		public bool LoadPbk(ref string path)
		{
			return Carica("PhoneBook", ref path);
		}

		public bool LoadEntry(ref string entry)
		{
			return Carica("Entry", ref entry);
		}

		public bool LoadComPort(ref string com)
		{
			return Carica("ComPort", ref com);
		}

		public bool LoadIpAddrs(ref string ip)
		{
			return Carica("IpAddress", ref ip);
		}

		/// <summary>
		/// The stubs folder, searched from the program's folder upwards.
		/// </summary>
		public static string CartellaStubs()
		{
			string d = Path.GetDirectoryName(typeof(ClassConnection).Assembly.Location);
			try
			{
				// Example: for a program in /x/app/bin with /x/app/stubs present, /x/app/bin/stubs
				// is missing, so the next round tests /x/app/stubs and stops there. At the root
				// GetDirectoryName gives null, which ends the loop.
				while (d != null && !Directory.Exists(Path.Combine(d, "stubs")))
				{
					d = Path.GetDirectoryName(d.TrimEnd(Path.DirectorySeparatorChar));
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			// When no folder is found d is null, and the result is the relative path "stubs".
			return Path.Combine(d ?? "", "stubs");
		}

		/// <summary>
		/// The phonebook in use: the chosen file, else m5.pbk in the stubs folder.
		/// </summary>
		public string PhoneBook()
		{
			return PhoneBookFile.Length > 0 ? PhoneBookFile : Path.Combine(CartellaStubs(), "m5.pbk");
		}

		/// <summary>
		/// Entries of a phonebook file with the port each one dials over: { entry, port }.
		/// </summary>
		public static List<string[]> LeggiPbk(string file)
		{
			var l = new List<string[]>();
			try
			{
				foreach (string r in File.ReadAllLines(file))
				{
					string s = r.Trim();
					int i = s.IndexOf('=');
					if (s.StartsWith("[") && s.EndsWith("]"))
					{
						// A "[Name]" line opens a new entry whose port stays empty until a Port
						// line follows.
						l.Add(new[] { s.Substring(1, s.Length - 2), "" });
					}
					else if (l.Count > 0 && i > 0 && s.Substring(0, i).Trim().Equals("Port", StringComparison.OrdinalIgnoreCase))
					{
						l[l.Count - 1][1] = s.Substring(i + 1).Trim();
					}
				}
			}
			catch (Exception ex)
			{
				// File.ReadAllLines reads the whole file before parsing, so a missing or
				// unreadable file lands here with the list still empty.
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			return l;
		}

		/// <summary>
		/// Keeps the current fields, as the Source dialog sets them.
		/// </summary>
		public void Save()
		{
			// Empty fields are written too, and Carica later reports them as not saved.
			// LtermOnClose is written as "True" or "False", which the constructor's ToBoolean
			// reads back.
			Salva("Type", TipoCon.ToString());
			Salva("PhoneBook", PhoneBookFile);
			Salva("Entry", EntryNameCustom);
			Salva("ComPort", COMPortCustom);
			Salva("IpAddress", AddressIp);
			Salva("LtermOnClose", LtermOnClose.ToString());
		}
	}
}
