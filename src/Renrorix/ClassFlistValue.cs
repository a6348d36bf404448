/*
 * Reads the value and range of each function in a function list from a device on a thread-pool
 * thread, and saves them as two semicolon-separated files. StartFlistValues packs its arguments
 * into a classdata and queues readcflstyh. That method disables the button, queries the items in
 * sortList order while updating a progress bar and label, and builds one row per answered item. It
 * then writes FlistValues.csv with those rows. It also writes FlistValuesComplete.csv, with a
 * header and one line per function number from 0 to the highest, filled by getRIg and empty where
 * no row matched. The button is enabled again whether or not the scan fails.
 */
using LibM5;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using SPB;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Renrorix
{
    public class ClassFlistValue
    {
        /// <summary>
        /// Returns as soon as the work is queued, so results appear only in the controls and the
        /// files. pbarFlist may be null.
        /// </summary>
        public static void StartFlistValues(Button btn, ClassM5Dut M5Dut, ClassFlist Flist, bool show, SmoothProgressBar pbarFlist, TextBox txt, Label lblDescFlist)
        {
            try
            {
                ClassFlistValue.classdata classdata = new ClassFlistValue.classdata();
                classdata.btn = btn;
                classdata.path = "";
                classdata.M5Dut = M5Dut;
                classdata.Flist = Flist;
                classdata.show = show;
                classdata.pbarTot = pbarFlist;
                classdata.txt = txt;
                classdata.lblDescFlist = lblDescFlist;
                ThreadPool.QueueUserWorkItem(new WaitCallback(readcflstyh), classdata);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }

        private static void readcflstyh(object o)
        {
            ClassFlistValue.classdata val = (ClassFlistValue.classdata)o;
            try
            {
                string rx = "";
                string rxSingleRx = "";
                string tx = "";
                List<string> righeFlist = new List<string>();
                // The button stays disabled for the whole scan, and the finally block enables it
                // again even after an error.
                Safe.Control.Enabled(false, val.btn);
                if (val.pbarTot != null)
                {
                    val.pbarTot.Value = 0;
                }
                for (int i = 0; i <= val.Flist.sortList.Count - 1; i = checked(i + 1))
                {
                    // Progress is taken before each item is read, so with 4 items the bar steps 0,
                    // 25, 50, 75 and reaches 100 only after the loop. The label shows the 1-based
                    // position, e.g. 25.0% [2], with the culture's decimal separator. An empty
                    // list skips the loop, so Count is never a divisor.
                    double percentuale = (double)(checked(100 * i)) / (double)val.Flist.sortList.Count;
                    if (val.pbarTot != null)
                    {
                        val.pbarTot.Value = checked((int)Math.Round(percentuale));
                    }
                    checked
                    {
                        Safe.Control.Text(Strings.Format(percentuale, "0.0") + "% [" + (i + 1).ToString() + "]", val.lblDescFlist);
                        // The query is built as code?;code=?, e.g. ABC?;ABC=?, then passed through
                        // AccodaPwdIfNoL0 before sending.
                        tx = ClassAcode.AccodaPwdIfNoL0(val.Flist.sortList[i].CodiceMnemonicoSenzaPar + "?;" + val.Flist.sortList[i].CodiceMnemonicoSenzaPar + "=?");
                    }
                    // An item whose exchange fails adds no row. It shows up only as an empty
                    // numbered line in the complete file.
                    if (val.M5Dut.SendAsyncWait(tx, ref rx, null, ref rxSingleRx))
                    {
                        // After TogliRxOkAcode the reply is split on ';'. The first field yields
                        // the value and the remaining ones the range.
                        rx = ClassAcode.TogliRxOkAcode(tx, rx);
                        string[] campi = rx.Split(new char[]
                        {
                            ';'
                        });
                        // The value is the first field of the reply. Only when it has the form
                        // "x:'12'" the whole part after the first ':' is kept with the quotes
                        // removed, which gives 12 ("x:'10:30'" gives 10:30); any other reply (a
                        // date-time) stays whole.
                        string valore = campi[0];
                        if (campi[0].IndexOf(":'") >= 0)
                        {
                            valore = campi[0].Split(new char[]
                            {
                                ':'
                            }, 2)[1].Replace("'", "");
                        }
                        // A value carrying this marker is blanked, and the range gets the same
                        // check below.
                        if (valore.IndexOf("MCPI OPERATIVE MODE NOT VALID") >= 0)
                        {
                            valore = "";
                        }
                        // Fields after the first are joined again with ';', so the fields x:'12',
                        // 0 and 100 give the range 0;100, which keeps its separators in the row. A
                        // single-field reply gives an empty range.
                        string range = "";
                        checked
                        {
                            int ultimoCampo = campi.Length - 1;
                            for (int m = 1; m <= ultimoCampo; m++)
                            {
                                range += campi[m];
                                if (m < campi.Length - 1)
                                {
                                    range += ";";
                                }
                            }
                        }
                        if (range.IndexOf("MCPI OPERATIVE MODE NOT VALID") >= 0)
                        {
                            range = "";
                        }
                        // Text taken from the list has ';' replaced by '~', and the display name
                        // loses its brackets, so these fields add no columns. The value holds no
                        // ';', since it is one split field.
                        string riga = string.Concat(new string[]
                        {
                            val.Flist.sortList[i].NumeroFunzione.ToString(),
                            ";",
                            val.Flist.sortList[i].numeroMenu.ToString(),
                            ";",
                            val.Flist.sortList[i].nomeMenu.Replace(";", "~"),
                            ";",
                            val.Flist.sortList[i].nomeFunzioneDisplay.Replace("]", "").Replace("[", "").Replace(";", "~"),
                            ";",
                            valore,
                            ";",
                            val.Flist.sortList[i].descrizioneCodiceMnemonico.Replace(";", "~"),
                            ";",
                            val.Flist.sortList[i].Help.Replace(";", "~"),
                            ";",
                            val.Flist.sortList[i].LivelloAccessoStr,
                            ";",
                            val.Flist.sortList[i].CodiceMnemonicoSenzaPar.Replace(";", "~"),
                            ";",
                            range
                        });
                        righeFlist.Add(riga);
                        // The row is kept anyway. The warning box does not block, so the scan
                        // continues.
                        if (rx.IndexOf("104:MCPI ACCESS LEVEL NOT VALID") >= 0)
                        {
                            TopMostMessageBox.ShowNoBlock(rx, "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
                if (val.pbarTot != null)
                {
                    val.pbarTot.Value = 100;
                }
                checked
                {
                    // The final label shows Count, the number of items read.
                    Safe.Control.Text(Strings.Format(100.0, "0.0") + "% [" + val.Flist.sortList.Count.ToString() + "]", val.lblDescFlist);
                    string csvCompleto = "n°;Numero Funzione;Numero Menu ;Nome Menu;Nome Funzione Display;Value;Descrizione;Help; Access level;Renrorix command;Range\r\n";
                    int maxNumeroFunzione = 0;
                    int ultimoIndice = val.Flist.sortList.Count - 1;
                    for (int k = 0; k <= ultimoIndice; k = checked(k + 1))
                    {
                        // A NumeroFunzione that is not numeric throws here and ends the scan
                        // through the catch below, before either file is written.
                        int numeroFunzione = Conversions.ToInteger(val.Flist.sortList[k].NumeroFunzione);
                        if (numeroFunzione > maxNumeroFunzione)
                        {
                            maxNumeroFunzione = numeroFunzione;
                        }
                    }
                    List<ClassFlistValue.classRig> righeComplete = new List<ClassFlistValue.classRig>();
                    for (int i = 0; i <= maxNumeroFunzione; i = checked(i + 1))
                    {
                        ClassFlistValue.classRig item = new ClassFlistValue.classRig
                        {
                            index = i,
                            riga = ClassFlistValue.getRIg(i, righeFlist)
                        };
                        righeComplete.Add(item);
                    }
                    int ultimaRiga = righeComplete.Count - 1;
                    for (int k = 0; k <= ultimaRiga; k = checked(k + 1))
                    {
                        csvCompleto = string.Concat(new string[]
                        {
                            csvCompleto,
                            righeComplete[k].index.ToString(),
                            ";",
                            righeComplete[k].riga,
                            "\r\n"
                        });
                    }
                    // FlistValues.csv gets only the rows read, in sortList order, with no header.
                    string csvFlist = "";
                    checked
                    {
                        ultimoIndice = righeFlist.Count - 1;
                        for (int k = 0; k <= ultimoIndice; k = checked(k + 1))
                        {
                            csvFlist = csvFlist + righeFlist[k] + "\r\n";
                        }
                        // Both files go to this fixed folder, which is created when missing, and
                        // both are overwritten on every run. txt shows the complete file's path.
                        string path = "c:\\temp\\M5\\";
                        if (!My.MyProject.Computer.FileSystem.DirectoryExists(path))
                        {
                            My.MyProject.Computer.FileSystem.CreateDirectory(path);
                        }
                        string fileCompleto = My.MyProject.Computer.FileSystem.CombinePath(path, "FlistValuesComplete.csv");
                        My.MyProject.Computer.FileSystem.WriteAllText(fileCompleto, csvCompleto, false);
                        Safe.Control.Text(fileCompleto, val.txt);
                        string file = My.MyProject.Computer.FileSystem.CombinePath(path, "FlistValues.csv");
                        My.MyProject.Computer.FileSystem.WriteAllText(file, csvFlist, false);
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                MessageBox.Show(ex2.Message + "\r\n" + ex2.StackTrace, "readcflstyh", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ProjectData.ClearProjectError();
            }
            finally
            {
                Safe.Control.Enabled(true, val.btn);
            }
        }

        /// <summary>
        /// Returns the first row in l whose first field, trimmed and read as an integer, equals
        /// index, or an empty string when none does. If that field is not a number, the error is
        /// dropped and null is returned, which string.Concat writes as nothing.
        /// </summary>
        private static string getRIg(int index, List<string> l)
        {
            string result2 = null;
            try
            {
                checked
                {
                    int ultimoIndice = l.Count - 1;
                    for (int i = 0; i <= ultimoIndice; i++)
                    {
                        if (Conversions.ToInteger(l[i].Split(new char[]
                        {
                            ';'
                        })[0].Trim()) == index)
                        {
                            result2 = l[i];
                            return result2;
                        }
                    }
                    result2 = "";
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
            return result2;
        }

        /// <summary>
        /// Carries everything the worker thread needs. path, usrRenrorix1 and lblcmdTot are not read by
        /// the scan.
        /// </summary>
        public class classdata
        {
            public classdata()
            {
                this.path = "";
                this.show = false;
            }

            /// <summary>
            /// Disabled while the scan runs.
            /// </summary>
            public Button btn;

            public string path;

            public ClassM5Dut M5Dut;

            public ClassFlist Flist;

            public usrRenrorix usrRenrorix1;

            public bool show;

            /// <summary>
            /// Optional, and every use checks it for null.
            /// </summary>
            public SmoothProgressBar pbarTot;

            public Label lblcmdTot;

            public TextBox txt;

            /// <summary>
            /// Shows the running percentage and item position, then the final count.
            /// </summary>
            public Label lblDescFlist;
        }

        /// <summary>
        /// Pairs a function number with its CSV row, or with an empty row when no row has that
        /// number.
        /// </summary>
        public class classRig
        {
            public classRig()
            {
                this.index = 0;
                this.riga = "";
            }

            public int index;

            public string riga;
        }
    }
}
