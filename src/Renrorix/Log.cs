/*
 * Writes timestamped text lines to an optional text box and to LogRenrorix.txt, in the folder
 * returned by ClassPATH.CreaDirAppdataDownload. InitLog empties the file, so calling it first
 * starts a fresh log, and printFile appends one line per call. Errors in every method are dropped
 * without notice.
 */
using LibM5;
using LibPaths;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows.Forms;

namespace Renrorix
{
    public class Log
    {
        private const string NomeFileLog = "LogRenrorix.txt";

        public static TextBox txtComRas = null;

        /// <summary>
        /// Does nothing until txtComRas is set. Lines look like [14:05:09.1234567] text, with the
        /// time of day at full TimeSpan precision.
        /// </summary>
        public static void PrintComRas(string s)
        {
            try
            {
                if (Log.txtComRas != null)
                {
                    Safe.Textbox.AppendText("[" + DateAndTime.Now.TimeOfDay.ToString() + "] " + s + "\r\n", Log.txtComRas);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }

        public static void InitLog()
        {
            try
            {
                string path = ClassPATH.CreaDirAppdataDownload();
                string fileLog = My.MyProject.Computer.FileSystem.CombinePath(path, NomeFileLog);
                My.MyProject.Computer.FileSystem.WriteAllText(fileLog, "", false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }

        public static void printFile(string s)
        {
            try
            {
                // The folder is looked up on every call, and the file is opened, appended to and
                // closed each time.
                string path = ClassPATH.CreaDirAppdataDownload();
                string fileLog = My.MyProject.Computer.FileSystem.CombinePath(path, NomeFileLog);
                My.MyProject.Computer.FileSystem.WriteAllText(fileLog, "[" + DateAndTime.Now.TimeOfDay.ToString() + "] " + s + "\r\n", true);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }
    }
}
