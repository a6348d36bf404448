/*
 * Loads a semicolon-separated translation table from an embedded resource and looks up strings in
 * a chosen language to label WinForms controls. LoadTable must run before any lookup. It splits
 * the resource into rows, reads the language column order from the header row through
 * TrovaIndiceLingua, and groups the rows under each "#" chapter row into classCapitolo and
 * classVoce objects in Capitoli. The GetTraduction overloads take a chapter name and a key,
 * usually a control's Name, and search Capitoli in order for the text in the static Language. All
 * state is static and shared, and most failures are caught and come back as null.
 */
using System;

namespace LibM5Language
{
    public class ClassLingua
    {
        /// <summary>
        /// Read on every lookup, so a change affects later GetTraduction calls but not text already
        /// set on controls.
        /// </summary>
        public static enumLingua Language = enumLingua.English;
        /// <summary>
        /// Raw table rows in file order, with tabs already turned into spaces; classCapitolo.indice
        /// points into this list.
        /// </summary>
        public static System.Collections.Generic.List<String> RigheTabella = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Replaced by a new list on each LoadTable, so a reload discards earlier chapters.
        /// </summary>
        public static System.Collections.Generic.List<classCapitolo> Capitoli = new System.Collections.Generic.List<classCapitolo>();
        /// <summary>
        /// Language names taken from the header row, in column order; position i here means field i
        /// + 1 in a data row.
        /// </summary>
        static System.Collections.Generic.List<string> lisIndexLasng = new System.Collections.Generic.List<string>();

        /// <summary>
        /// One "#" row of the table and the entries that follow it up to the next "#" row.
        /// </summary>
        public class classCapitolo
        {
            public string NomeCapitolo;
            public System.Collections.Generic.List<classVoce> ListaVoci;
            /// <summary>
            /// Row index of the chapter header in RigheTabella, where the entry scan starts; -1
            /// until LoadTable sets it.
            /// </summary>
            public int indice;

            public classCapitolo()
            {
                NomeCapitolo = "";
                ListaVoci = new System.Collections.Generic.List<classVoce>();
                indice = -1;
            }

            /// <summary>
            /// One table entry: the lookup key and its text in each language, each field empty
            /// until LoadTable sets it, possibly to null.
            /// </summary>
            public class classVoce
            {
                public string Voce;
                public string English;
                public string Chinese;
                public string French;
                public string Italian;
                public string German;
                public string Turkish;

                public classVoce()
                {
                    Voce = "";
                    English = "";
                    Chinese = "";
                    French = "";
                    Italian = "";
                    German = "";
                    Turkish = "";
                }
            }
        }

        /// <summary>
        /// Columns are matched by member name through ToString, not by these numbers, so a renamed
        /// member no longer finds its column.
        /// </summary>
        public enum enumLingua
        {
            English = 0,
            Chinese = 1,
            French = 2,
            Italian = 3,
            German = 4,
            Turkish = 5
        }

        /// <summary>
        /// Compares the UTF-8 bytes of both strings, so the match is exact and case-sensitive; a
        /// null argument makes GetBytes throw, which the catch turns into false.
        /// </summary>
        public static bool ConfrontaStringhe(string s1, string s2)
        {
            try
            {
                System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

                byte[] utf8Bytes = utf8.GetBytes(s1);
                byte[] encodedBytes = utf8.GetBytes(s2);

                if (utf8Bytes != null && encodedBytes != null)
                {
                    // Different byte lengths mean the strings differ, so this branch is skipped
                    // and false is returned.
                    if (utf8Bytes.Length == encodedBytes.Length)
                    {
                        var c = true;
                        for (int j = 0, loopTo = utf8Bytes.Length - 1; j <= loopTo; j++)
                        {
                            if (!(utf8Bytes[j] == encodedBytes[j]))
                            {
                                c = false;
                                break;
                            }
                        }

                        return c;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Sets the control's tooltip to the translation keyed by its Name; returns null whatever
        /// happens.
        /// </summary>
        public static string GetTraduction(string NomeCapitolo, System.Windows.Forms.ToolTip tooltip, System.Windows.Forms.Control ctrl)
        {
            try
            {
                tooltip.SetToolTip(ctrl, GetTraduction(NomeCapitolo, ctrl.Name));
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        public static string GetTraduction(string NomeCapitolo, System.Windows.Forms.Control ctrl)
        {
            try
            {
                // The translation keyed by the control's Name is handed to Safe.Control.Text
                // together with the control; the result is always null.
                Safe.Control.Text(GetTraduction(NomeCapitolo, ctrl.Name), ctrl);
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        public static string GetTraduction(string NomeCapitolo, ref System.Windows.Forms.GroupBox ctrl)
        {
            try
            {
                Safe.Control.Text(GetTraduction(NomeCapitolo, ctrl.Name), ctrl);
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// A menu item's Name is the key, and its Text changes only when a translation is found, so
        /// a missing entry keeps the existing text.
        /// </summary>
        public static string GetTraduction(string NomeCapitolo, ref System.Windows.Forms.ToolStripMenuItem ctrl)
        {
            try
            {
                var voce = GetTraduction(NomeCapitolo, ctrl.Name);
                if (voce is object)
                {
                    ctrl.Text = voce;
                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }
        /// <summary>
        /// Public entry point for lookups; returns null when the chapter or key is not found.
        /// </summary>
        public static string GetTraduction(string NomeCapitolo, string Voce)
        {
            try
            {
                return _getTraduction(NomeCapitolo, Voce);
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Chapter names are stored with their leading '#', so NomeCapitolo must include it; the
        /// first matching chapter and then the first matching key win.
        /// </summary>
        static string _getTraduction(string NomeCapitolo, string Voce)
        {
            try
            {
                int idCapitolo = -1;
                for (int i = 0, loopTo = Capitoli.Count - 1; i <= loopTo; i++)
                {
                    if (ConfrontaStringhe(Capitoli[i].NomeCapitolo, NomeCapitolo))
                    {
                        idCapitolo = i;
                        break;
                    }
                }

                int IdVoce = -1;
                if (idCapitolo >= 0)
                {
                    for (int i = 0, loopTo1 = Capitoli[idCapitolo].ListaVoci.Count - 1; i <= loopTo1; i++)
                    {
                        if (ConfrontaStringhe(Capitoli[idCapitolo].ListaVoci[i].Voce, Voce))
                        {
                            IdVoce = i;
                            // Returns the field for the current Language; a value set to null at
                            // load time comes back as null, the same as a missing key.
                            switch (Language)
                            {
                                case enumLingua.English:
                                    {
                                        return Capitoli[idCapitolo].ListaVoci[i].English;
                                    }

                                case enumLingua.Chinese:
                                    {
                                        return Capitoli[idCapitolo].ListaVoci[i].Chinese;
                                    }

                                case enumLingua.French:
                                    {
                                        return Capitoli[idCapitolo].ListaVoci[i].French;
                                    }

                                case enumLingua.Italian:
                                    {
                                        return Capitoli[idCapitolo].ListaVoci[i].Italian;
                                    }

                                case enumLingua.German:
                                    {
                                        return Capitoli[idCapitolo].ListaVoci[i].German;
                                    }

                                case enumLingua.Turkish:
                                    {
                                        return Capitoli[idCapitolo].ListaVoci[i].Turkish;
                                    }

                                default:
                                    {
                                        return Capitoli[idCapitolo].ListaVoci[i].English;
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An unexpected error shows a message box, then the method falls through and
                // returns null.
                System.Windows.Forms.MessageBox.Show("GetTraduction error: \r\n\r\n" + ex.Message, "Debug", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return null;
        }
        /// <summary>
        /// Gathers the language names from every row whose first field starts with "Software
        /// reference", compared in upper case; if several rows match, their names are appended in
        /// turn. The list is cleared first so a reload does not add to old names. The return value
        /// is always 0.
        /// </summary>
        public static int TrovaIndiceLingua()
        {
            try
            {
                lisIndexLasng.Clear();
                for (int i = 0, loopTo = RigheTabella.Count - 1; i <= loopTo; i++)
                {
                    string[] s = RigheTabella[i].Split(';');
                    if (s != null)
                    {
                        if (s.Length >= 2)
                        {
                            if (s[0].Trim().ToUpper().StartsWith("Software reference".ToUpper()))
                            {
                                for (int t = 1, loopTo1 = s.Length - 1; t <= loopTo1; t++)
                                    lisIndexLasng.Add(s[t].Trim());
                            }
                        }
                    }
                }

                return default;
            }
            catch (Exception ex)
            {
            }

            return default;
        }
        /// <summary>
        /// Returns the position of the language name in lisIndexLasng, ignoring case, or -1 if the
        /// header lacks it.
        /// </summary>
        static int GetLinguaEnumValIndex(enumLingua ling)
        {
            try
            {
                for (int i = 0, loopTo = lisIndexLasng.Count - 1; i <= loopTo; i++)
                {
                    if (ling.ToString().ToUpper() == lisIndexLasng[i].ToString().ToUpper())
                    {
                        return i;
                    }
                }

                return -1;
            }
            catch (Exception ex)
            {
            }

            return default;
        }

        /// <summary>
        /// Picks the field for a language from a split data row. For a header "Software
        /// reference;English;Italian" the index of Italian is 1, so row "btnOk;OK;Ok" gives s[2] =
        /// "Ok". A column past the row's end makes the indexer throw, which the catch turns into
        /// null.
        /// </summary>
        static string GetLinguaEnumVal(string[] s, enumLingua ling)
        {
            try
            {
                int i = GetLinguaEnumValIndex(ling);
                if ((i < 0) || (i > s.Length - 1 + 1))
                {
                    return null;
                }
                return s[1 + i].Trim();
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Rebuilds all tables from the resource and returns true only when at least one chapter
        /// was found; otherwise a message box is shown and false is returned.
        /// </summary>
        public static bool LoadTable()
        {
            int idCapitolo = -1;
            try
            {
                RigheTabella.Clear();

                string[] divisore = new[] { "\r\n" };
                // Blank lines disappear here because empty entries are removed when splitting on
                // CRLF.
                string[] parts = LibM5Language.My.Resources.Resources.Software_reference.Split(divisore, StringSplitOptions.RemoveEmptyEntries);

                int indiceParte = 0;
                while (indiceParte < parts.Length)
                {
                    // Tabs become spaces so the later Trim(' ') calls also strip tab padding from
                    // names and values.
                    RigheTabella.Add(parts[indiceParte].Replace("\t", " "));
                    indiceParte += 1;
                }

                // Runs before entries are parsed, because GetLinguaEnumVal needs lisIndexLasng to
                // map languages to columns.
                TrovaIndiceLingua();

                Capitoli = new System.Collections.Generic.List<classCapitolo>();

                for (int i = 0, loopTo = RigheTabella.Count - 1; i <= loopTo; i++)
                {
                    // Any row whose trimmed text starts with '#' opens a chapter. A repeated name
                    // is reported and not added, so the rows under the repeat are never read: the
                    // earlier chapter's scan stops at the repeated header.
                    if (RigheTabella[i].Trim().StartsWith("#"))
                    {
                        if (!Esiste(RigheTabella[i].Trim(' ').TrimEnd(';'), Capitoli))
                        {
                            var c = new classCapitolo();
                            // Esiste compares the name as it is stored, with spaces and trailing
                            // semicolons removed, so a repeated header is found however it ends.
                            c.NomeCapitolo = RigheTabella[i].Trim(' ').TrimEnd(';');
                            c.indice = i;
                            Capitoli.Add(c);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("File lingue con capitolo doppio: \r\n\r\n" + RigheTabella[i], "Debug", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }
                }

                if (Capitoli.Count > 0)
                {
                    int loopTo1 = Capitoli.Count - 1;
                    for (idCapitolo = 0; idCapitolo <= loopTo1; idCapitolo++)
                    {
                        // Scans from the row after the chapter header until the next '#' row or
                        // the end of the table.
                        for (int i = Capitoli[idCapitolo].indice + 1, loopTo2 = RigheTabella.Count - 1; i <= loopTo2; i++)
                        {
                            if (RigheTabella[i].Trim().StartsWith("#"))
                            {
                                break;
                            }

                            string[] s = RigheTabella[i].Split(';');
                            // Rows with fewer than six fields, such as notes or partial lines, are
                            // skipped.
                            if ((s != null) && s.Length >= 6)
                            {
                                var v = new classCapitolo.classVoce();
                                // The key keeps its case and inner spaces; only spaces at the ends
                                // are removed.
                                v.Voce = s[0].Trim(' ');

                                // A language with no column for this row ends up null, because
                                // filtraVoce hands back null unchanged.
                                v.English = filtraVoce(GetLinguaEnumVal(s, enumLingua.English));
                                v.Chinese = filtraVoce(GetLinguaEnumVal(s, enumLingua.Chinese));
                                v.French = filtraVoce(GetLinguaEnumVal(s, enumLingua.French));
                                v.Italian = filtraVoce(GetLinguaEnumVal(s, enumLingua.Italian));
                                v.German = filtraVoce(GetLinguaEnumVal(s, enumLingua.German));
                                v.Turkish = filtraVoce(GetLinguaEnumVal(s, enumLingua.Turkish));
                                Capitoli[idCapitolo].ListaVoci.Add(v);
                            }
                        }
                    }

                    return true;
                }

                System.Windows.Forms.MessageBox.Show("File lingue vuoto", "Debug", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("File lingue error: \r\n\r\n" + ex.Message + "\r\n\r\nidCapitolo: " + idCapitolo + "\r\nNomeCapitolo: " + Capitoli[idCapitolo].NomeCapitolo, "Debug", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Removes spaces and then double quotes at the ends, in that order: "\" Hi \"" becomes "
        /// Hi " with the inner spaces kept. A null input makes Trim throw, and the catch returns
        /// null.
        /// </summary>
        private static string filtraVoce(string voce)
        {
            try
            {
                return voce.Trim(' ').Trim('"');
            }
            catch (Exception ex)
            {
            }

            return voce;
        }

        /// <summary>
        /// Checks a chapter name against those already stored using plain string equality, which is
        /// case-sensitive.
        /// </summary>
        private static bool Esiste(string capitolo, System.Collections.Generic.List<classCapitolo> Capitoli)
        {
            try
            {
                for (int i = 0, loopTo = Capitoli.Count - 1; i <= loopTo; i++)
                {
                    if (capitolo == Capitoli[i].NomeCapitolo)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
            }

            return false;
        }
    }
}
