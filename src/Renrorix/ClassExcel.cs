/*
 * Shows a folder and file name in two labels and enables or disables two buttons from any thread,
 * by moving each change onto the control's UI thread. init hands over these controls and must run
 * before StampaPath or AbilitaTasti. Two public fields hold a last folder and file. Static helpers
 * open Windows Explorer on a folder, or with a file selected, on a thread-pool thread so the
 * caller does not wait; another opens a fixed log file in Notepad. Most methods catch their errors
 * and either show them in a message box or drop them.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Renrorix
{
    public class ClassExcel
    {
        public ClassExcel()
        {
            this.LastPathCartella = "";
            this.LastPathFile = "";
        }

        /// <summary>
        /// When called off c's UI thread, it calls itself again on that thread through Invoke,
        /// which waits for the call to finish. A null control or a failed Invoke shows its error in
        /// a message box.
        /// </summary>
        private void EnableControlSafe(bool onoff, Control c)
        {
            try
            {
                if (c.InvokeRequired)
                {
                    c.Invoke(new ClassExcel.EnableControlSafeDel(this.EnableControlSafe), new object[]
                    {
                        onoff,
                        c
                    });
                }
                else
                {
                    c.Enabled = onoff;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                MessageBox.Show(ex2.Message);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Before init the button fields are null, so each call fails inside EnableControlSafe and
        /// shows an error box.
        /// </summary>
        public void AbilitaTasti(bool OnOff)
        {
            try
            {
                this.EnableControlSafe(OnOff, this.btnOpenFolderMisure);
                this.EnableControlSafe(OnOff, this.btnSetFreqSync);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }

        public void init(Label labelcartella, Label labelnomefile, Label labelpath, Label labelnf, Button btnOpenFolderMisure, Button btnSetFreqSync)
        {
            try
            {
                this.labelcartella = labelcartella;
                this.labelnomefile = labelnomefile;
                // Runs after the label fields are set. Run earlier, StampaPath would drop the
                // null-reference error and write nothing.
                this.StampaPath("...", "...");
                labelpath.Text = "path:";
                labelnf.Text = "file:";
                this.btnOpenFolderMisure = btnOpenFolderMisure;
                this.btnSetFreqSync = btnSetFreqSync;
                // Runs after the button fields are set, so both buttons start disabled.
                this.AbilitaTasti(false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                MessageBox.Show(ex2.Message, "Excel.init");
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Only records the pair and does not update the labels.
        /// </summary>
        public void MemorizzaPath(string cartella, string nomefile)
        {
            try
            {
                this.LastPathCartella = cartella;
                this.LastPathFile = nomefile;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Unlike AbilitaTasti, this has no thread check. Any error, including null labels before
        /// init, is dropped.
        /// </summary>
        public void StampaPath(string cartella, string nomefile)
        {
            try
            {
                this.labelcartella.Text = cartella;
                this.labelnomefile.Text = nomefile;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }

        public static void ApriCartellaExplorer(string cartella, string nomefile)
        {
            try
            {
                // CompareString treats null as empty, so a null or empty name opens the folder
                // itself. Folder and name are joined with no separator, so cartella must end in
                // one: c:\temp\M5\ plus a.csv selects c:\temp\M5\a.csv.
                if (Operators.CompareString(nomefile, "", false) != 0)
                {
                    ClassExcel.StartProcessNewThreadNoWait("explorer ", "/select,\"" + cartella + nomefile + "\"");
                }
                else
                {
                    ClassExcel.StartProcessNewThreadNoWait("explorer", cartella);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                MessageBox.Show(ex2.Message, "Open folder explorer:");
                ProjectData.ClearProjectError();
            }
        }

        public static bool ApriFileExcel(string cartella, string nomeFile)
        {
            return false;
        }

        public static void ApriFileLastLog()
        {
            try
            {
                string cartella = "c:\\temp\\log\\";
                string nomeFile = "LastLog.txt";
                // Shell starts Notepad without waiting for it. The quotes keep a path with spaces
                // as one argument.
                Interaction.Shell("notepad.exe \"" + cartella + nomeFile + "\"", AppWinStyle.NormalFocus, false, -1);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                MessageBox.Show(ex2.Message, "ApriFileLastLog:");
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Queues the launch and returns false at once, whatever the outcome. Launch errors are
        /// reported by _StartProcessNoWait.
        /// </summary>
        private static bool StartProcessNewThreadNoWait(string filepath, string arguments)
        {
            try
            {
                ClassExcel.ProcessCallParam processCallParam = new ClassExcel.ProcessCallParam();
                processCallParam.filepath = filepath;
                processCallParam.arguments = arguments;
                ThreadPool.QueueUserWorkItem(new WaitCallback(ClassExcel._StartProcessNoWait), processCallParam);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
            return false;
        }

        /// <summary>
        /// Runs on a pool thread, and UseShellExecute false starts FileName as an executable. The
        /// Process object is disposed at once, which releases its handle without waiting for or
        /// ending the program. Start may return null, hence the null check. Errors appear in a
        /// message box shown from this thread.
        /// </summary>
        private static void _StartProcessNoWait(object o)
        {
            try
            {
                ClassExcel.ProcessCallParam processCallParam = (ClassExcel.ProcessCallParam)o;
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.UseShellExecute = false;
                processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                processStartInfo.ErrorDialog = true;
                processStartInfo.FileName = processCallParam.filepath;
                processStartInfo.Arguments = processCallParam.arguments;
                processCallParam.p = Process.Start(processStartInfo);
                processCallParam.p?.Dispose();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                MessageBox.Show(ex2.Message, "ClassExcel._StartProcessNoWait", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ProjectData.ClearProjectError();
            }
        }

        private Label labelcartella;

        private Label labelnomefile;

        private Button btnOpenFolderMisure;

        private Button btnSetFreqSync;

        public string LastPathCartella;

        public string LastPathFile;

        /// <summary>
        /// Carries the command through WaitCallback's single object argument. p is held only until
        /// it is disposed.
        /// </summary>
        public class ProcessCallParam
        {
            public string filepath;

            public string arguments;

            public Process p;
        }

        /// <summary>
        /// Matches EnableControlSafe so Invoke can call it back on the UI thread.
        /// </summary>
        public delegate void EnableControlSafeDel(bool onoff, Control c);
    }
}
