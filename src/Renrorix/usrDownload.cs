/*
 * A WinForms user control that lets the user describe a file download job: which kind of source to
 * read, whether to take today or a date range, whether today means the last data or all of it, a
 * generic file name, and a local save folder. Init must run first. It takes the job held by
 * upDownLoadFile and keeps it in tempJob, and every event handler after that edits tempJob. Each
 * change calls PrintTotDays, which rebuilds the job's lists of source names, destination paths and
 * commands. OK_Button_Click copies the control state into the job, hands it back to upDownLoadFile
 * and persists the choices through impostazioniRenrorix.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

namespace Renrorix
{
    /// <summary>
    /// Most handlers act only while the control is Visible and the radio button's handle exists,
    /// and only for the button that became checked. Designer setup and the programmatic checks made
    /// in GetSettings therefore do not rebuild the job lists.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class usrDownload : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Container that owns the designer components, such as ToolTip1; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Supplier of the job being edited. It must be set, with a non-null JobFile, before Init
        /// does anything.
        /// </summary>
        public LibM5.ClassUpDownLoad upDownLoadFile;
        /// <summary>
        /// Serial text passed into every source name and destination path built in PrintTotDays. It
        /// starts as a fixed literal until the caller assigns it.
        /// </summary>
        public string srnum;
        /// <summary>
        /// Persistent settings store. LoadSettings reads the save path from it and SaveSetting
        /// writes every choice to it; LoadSettings skips it when null.
        /// </summary>
        public LibM5.ClassImpostazioniRenrorix impostazioniRenrorix;
        /// <summary>
        /// The same job object as upDownLoadFile.JobFile once Init has run. Handlers change its
        /// fields in place, so edits show on the shared job even before OK.
        /// </summary>
        private LibM5.ClassJobFile tempJob;

        /// <summary>
        /// Disposes the component container only on explicit disposal. The finally block makes sure
        /// the base control is released even if that throws.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        /// <summary>
        /// Builds the layout. The designer defaults are Events, Today and Last checked, with the
        /// generic file name prefilled. The date range box, the generic path box and chkevent2
        /// start hidden, and every selection control is wired to its CheckedChanged or ValueChanged
        /// handler.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            crpboxDownload = new System.Windows.Forms.GroupBox();
            grbxGenericFilePath = new System.Windows.Forms.GroupBox();
            txtNomeFileCustom = new System.Windows.Forms.TextBox();
            grpbxDataRange = new System.Windows.Forms.GroupBox();
            dataTo = new System.Windows.Forms.DateTimePicker();
            dataFrom = new System.Windows.Forms.DateTimePicker();
            Label1 = new System.Windows.Forms.Label();
            Label2 = new System.Windows.Forms.Label();
            grpbxToday = new System.Windows.Forms.GroupBox();
            rbLast = new System.Windows.Forms.RadioButton();
            rbAll = new System.Windows.Forms.RadioButton();
            grpbxPathSave = new System.Windows.Forms.GroupBox();
            btnOpenFolderDownload = new System.Windows.Forms.Button();
            btnOpenFolder = new System.Windows.Forms.Button();
            txtPathSave = new System.Windows.Forms.TextBox();
            grbxDataSource = new System.Windows.Forms.GroupBox();
            chkevent2 = new System.Windows.Forms.CheckBox();
            rbDatalogger = new System.Windows.Forms.RadioButton();
            rbEvents = new System.Windows.Forms.RadioButton();
            rbCustomPath = new System.Windows.Forms.RadioButton();
            rbSensorVerify = new System.Windows.Forms.RadioButton();
            grbxWhen = new System.Windows.Forms.GroupBox();
            rbRange = new System.Windows.Forms.RadioButton();
            rbToday = new System.Windows.Forms.RadioButton();
            FolderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ToolTip1 = new System.Windows.Forms.ToolTip(components);
            crpboxDownload.SuspendLayout();
            grbxGenericFilePath.SuspendLayout();
            grpbxDataRange.SuspendLayout();
            grpbxToday.SuspendLayout();
            grpbxPathSave.SuspendLayout();
            grbxDataSource.SuspendLayout();
            grbxWhen.SuspendLayout();
            SuspendLayout();
            // 
            // crpboxDownload
            // 
            crpboxDownload.Controls.Add(grbxGenericFilePath);
            crpboxDownload.Controls.Add(grpbxDataRange);
            crpboxDownload.Controls.Add(grpbxToday);
            crpboxDownload.Controls.Add(grpbxPathSave);
            crpboxDownload.Controls.Add(grbxDataSource);
            crpboxDownload.Controls.Add(grbxWhen);
            crpboxDownload.Dock = System.Windows.Forms.DockStyle.Fill;
            crpboxDownload.Font = new System.Drawing.Font("Tahoma", 9.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            crpboxDownload.Location = new System.Drawing.Point(0, 0);
            crpboxDownload.Name = "crpboxDownload";
            crpboxDownload.Size = new System.Drawing.Size(595, 244);
            crpboxDownload.TabIndex = 35;
            crpboxDownload.TabStop = false;
            crpboxDownload.Text = "Download settings:";
            crpboxDownload.Enter += new System.EventHandler(crpboxDownload_Enter);
            // 
            // grbxGenericFilePath
            // 
            grbxGenericFilePath.Controls.Add(txtNomeFileCustom);
            grbxGenericFilePath.Location = new System.Drawing.Point(173, 168);
            grbxGenericFilePath.Name = "grbxGenericFilePath";
            grbxGenericFilePath.Size = new System.Drawing.Size(403, 65);
            grbxGenericFilePath.TabIndex = 44;
            grbxGenericFilePath.TabStop = false;
            grbxGenericFilePath.Text = "Generic file path:";
            grbxGenericFilePath.Visible = false;
            grbxGenericFilePath.Enter += new System.EventHandler(grbxGenericFilePath_Enter);
            // 
            // txtNomeFileCustom
            // 
            txtNomeFileCustom.Location = new System.Drawing.Point(11, 24);
            txtNomeFileCustom.Name = "txtNomeFileCustom";
            txtNomeFileCustom.Size = new System.Drawing.Size(310, 22);
            txtNomeFileCustom.TabIndex = 8;
            txtNomeFileCustom.Text = "EVENTS.TXT";
            ToolTip1.SetToolTip(txtNomeFileCustom, "File name in SD card");
            txtNomeFileCustom.TextChanged += new System.EventHandler(txtNomeFileCustom_TextChanged);
            // 
            // grpbxDataRange
            // 
            grpbxDataRange.Controls.Add(dataTo);
            grpbxDataRange.Controls.Add(dataFrom);
            grpbxDataRange.Controls.Add(Label1);
            grpbxDataRange.Controls.Add(Label2);
            grpbxDataRange.Location = new System.Drawing.Point(359, 19);
            grpbxDataRange.Name = "grpbxDataRange";
            grpbxDataRange.Size = new System.Drawing.Size(217, 78);
            grpbxDataRange.TabIndex = 51;
            grpbxDataRange.TabStop = false;
            grpbxDataRange.Text = "Date range:";
            grpbxDataRange.Visible = false;
            // 
            // dataTo
            // 
            dataTo.CustomFormat = "yyyy/MM/dd";
            dataTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dataTo.Location = new System.Drawing.Point(78, 49);
            dataTo.Name = "dataTo";
            dataTo.Size = new System.Drawing.Size(99, 22);
            dataTo.TabIndex = 45;
            ToolTip1.SetToolTip(dataTo, "End date");
            dataTo.ValueChanged += new System.EventHandler(dataTo_ValueChanged);
            // 
            // dataFrom
            // 
            dataFrom.CustomFormat = "yyyy/MM/dd";
            dataFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dataFrom.Location = new System.Drawing.Point(78, 22);
            dataFrom.Name = "dataFrom";
            dataFrom.Size = new System.Drawing.Size(99, 22);
            dataFrom.TabIndex = 45;
            ToolTip1.SetToolTip(dataFrom, "Start date");
            dataFrom.ValueChanged += new System.EventHandler(dataFrom_ValueChanged);
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(38, 26);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(38, 14);
            Label1.TabIndex = 46;
            Label1.Text = "From:";
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Location = new System.Drawing.Point(48, 52);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(26, 14);
            Label2.TabIndex = 46;
            Label2.Text = "To:";
            // 
            // grpbxToday
            // 
            grpbxToday.Controls.Add(rbLast);
            grpbxToday.Controls.Add(rbAll);
            grpbxToday.Location = new System.Drawing.Point(6, 168);
            grpbxToday.Name = "grpbxToday";
            grpbxToday.Size = new System.Drawing.Size(180, 76);
            grpbxToday.TabIndex = 43;
            grpbxToday.TabStop = false;
            grpbxToday.Text = "Today:";
            ToolTip1.SetToolTip(grpbxToday, "Select only last data or all data of the day");
            // 
            // rbLast
            // 
            rbLast.AutoSize = true;
            rbLast.Checked = true;
            rbLast.Location = new System.Drawing.Point(13, 19);
            rbLast.Name = "rbLast";
            rbLast.Size = new System.Drawing.Size(47, 18);
            rbLast.TabIndex = 0;
            rbLast.TabStop = true;
            rbLast.Text = "Last";
            ToolTip1.SetToolTip(rbLast, "Download only last today data");
            rbLast.UseVisualStyleBackColor = true;
            rbLast.CheckedChanged += new System.EventHandler(rbLast_CheckedChanged);
            // 
            // rbAll
            // 
            rbAll.AutoSize = true;
            rbAll.Location = new System.Drawing.Point(13, 42);
            rbAll.Name = "rbAll";
            rbAll.Size = new System.Drawing.Size(37, 18);
            rbAll.TabIndex = 1;
            rbAll.Text = "All";
            ToolTip1.SetToolTip(rbAll, "Download all today data");
            rbAll.UseVisualStyleBackColor = true;
            rbAll.CheckedChanged += new System.EventHandler(rbAll_CheckedChanged);
            // 
            // grpbxPathSave
            // 
            grpbxPathSave.Controls.Add(btnOpenFolderDownload);
            grpbxPathSave.Controls.Add(btnOpenFolder);
            grpbxPathSave.Controls.Add(txtPathSave);
            grpbxPathSave.Location = new System.Drawing.Point(173, 104);
            grpbxPathSave.Name = "grpbxPathSave";
            grpbxPathSave.Size = new System.Drawing.Size(403, 58);
            grpbxPathSave.TabIndex = 55;
            grpbxPathSave.TabStop = false;
            grpbxPathSave.Text = "Save path:";
            // 
            // btnOpenFolderDownload
            // 
            btnOpenFolderDownload.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            btnOpenFolderDownload.Image = My.Resources.Resources.folder_open_icon;
            btnOpenFolderDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnOpenFolderDownload.Location = new System.Drawing.Point(336, 14);
            btnOpenFolderDownload.Name = "btnOpenFolderDownload";
            btnOpenFolderDownload.Size = new System.Drawing.Size(60, 36);
            btnOpenFolderDownload.TabIndex = 2;
            btnOpenFolderDownload.Text = "Open Folder";
            btnOpenFolderDownload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            ToolTip1.SetToolTip(btnOpenFolderDownload, "Open local folder");
            btnOpenFolderDownload.UseVisualStyleBackColor = true;
            btnOpenFolderDownload.Click += new System.EventHandler(btnOpenFolderDownload_Click);
            // 
            // btnOpenFolder
            // 
            btnOpenFolder.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            btnOpenFolder.Image = My.Resources.Resources.folder;
            btnOpenFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnOpenFolder.Location = new System.Drawing.Point(258, 14);
            btnOpenFolder.Name = "btnOpenFolder";
            btnOpenFolder.Size = new System.Drawing.Size(72, 36);
            btnOpenFolder.TabIndex = 1;
            btnOpenFolder.Text = "Select \r\nFolder";
            btnOpenFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnOpenFolder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            ToolTip1.SetToolTip(btnOpenFolder, "Select local folder");
            btnOpenFolder.UseVisualStyleBackColor = true;
            btnOpenFolder.Click += new System.EventHandler(btnOpenFolder_Click);
            // 
            // txtPathSave
            // 
            txtPathSave.Location = new System.Drawing.Point(11, 23);
            txtPathSave.Name = "txtPathSave";
            txtPathSave.Size = new System.Drawing.Size(242, 22);
            txtPathSave.TabIndex = 0;
            ToolTip1.SetToolTip(txtPathSave, "Local folder");
            txtPathSave.TextChanged += new System.EventHandler(txtPathSave_TextChanged);
            // 
            // grbxDataSource
            // 
            grbxDataSource.Controls.Add(chkevent2);
            grbxDataSource.Controls.Add(rbDatalogger);
            grbxDataSource.Controls.Add(rbEvents);
            grbxDataSource.Controls.Add(rbCustomPath);
            grbxDataSource.Controls.Add(rbSensorVerify);
            grbxDataSource.Location = new System.Drawing.Point(13, 21);
            grbxDataSource.Name = "grbxDataSource";
            grbxDataSource.Size = new System.Drawing.Size(154, 141);
            grbxDataSource.TabIndex = 43;
            grbxDataSource.TabStop = false;
            grbxDataSource.Text = "Data source:";
            ToolTip1.SetToolTip(grbxDataSource, "Data source type");
            // 
            // chkevent2
            // 
            chkevent2.AutoSize = true;
            chkevent2.Location = new System.Drawing.Point(90, 23);
            chkevent2.Name = "chkevent2";
            chkevent2.Size = new System.Drawing.Size(33, 18);
            chkevent2.TabIndex = 56;
            chkevent2.Text = "2";
            chkevent2.UseVisualStyleBackColor = true;
            chkevent2.Visible = false;
            chkevent2.CheckedChanged += new System.EventHandler(chkevent2_CheckedChanged);
            // 
            // rbDatalogger
            // 
            rbDatalogger.AutoSize = true;
            rbDatalogger.Font = new System.Drawing.Font("Verdana", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            rbDatalogger.Location = new System.Drawing.Point(7, 47);
            rbDatalogger.Name = "rbDatalogger";
            rbDatalogger.Size = new System.Drawing.Size(98, 18);
            rbDatalogger.TabIndex = 1;
            rbDatalogger.Text = "Datalogger";
            rbDatalogger.UseVisualStyleBackColor = true;
            rbDatalogger.CheckedChanged += new System.EventHandler(rbDatalogger_CheckedChanged);
            // 
            // rbEvents
            // 
            rbEvents.AutoSize = true;
            rbEvents.Checked = true;
            rbEvents.Font = new System.Drawing.Font("Verdana", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            rbEvents.Location = new System.Drawing.Point(7, 21);
            rbEvents.Name = "rbEvents";
            rbEvents.Size = new System.Drawing.Size(69, 18);
            rbEvents.TabIndex = 0;
            rbEvents.TabStop = true;
            rbEvents.Text = "Events";
            rbEvents.UseVisualStyleBackColor = true;
            rbEvents.CheckedChanged += new System.EventHandler(rbEvents_CheckedChanged);
            // 
            // rbCustomPath
            // 
            rbCustomPath.AutoSize = true;
            rbCustomPath.Font = new System.Drawing.Font("Verdana", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            rbCustomPath.Location = new System.Drawing.Point(7, 99);
            rbCustomPath.Name = "rbCustomPath";
            rbCustomPath.Size = new System.Drawing.Size(101, 18);
            rbCustomPath.TabIndex = 3;
            rbCustomPath.Text = "Generic file";
            rbCustomPath.UseVisualStyleBackColor = true;
            rbCustomPath.CheckedChanged += new System.EventHandler(rbCustomPath_CheckedChanged);
            // 
            // rbSensorVerify
            // 
            rbSensorVerify.AutoSize = true;
            rbSensorVerify.Font = new System.Drawing.Font("Verdana", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            rbSensorVerify.Location = new System.Drawing.Point(7, 73);
            rbSensorVerify.Name = "rbSensorVerify";
            rbSensorVerify.Size = new System.Drawing.Size(115, 18);
            rbSensorVerify.TabIndex = 2;
            rbSensorVerify.Text = "Sensor Verify";
            rbSensorVerify.UseVisualStyleBackColor = true;
            rbSensorVerify.CheckedChanged += new System.EventHandler(rbSensorVerify_CheckedChanged);
            // 
            // grbxWhen
            // 
            grbxWhen.Controls.Add(rbRange);
            grbxWhen.Controls.Add(rbToday);
            grbxWhen.Location = new System.Drawing.Point(173, 21);
            grbxWhen.Name = "grbxWhen";
            grbxWhen.Size = new System.Drawing.Size(180, 76);
            grbxWhen.TabIndex = 34;
            grbxWhen.TabStop = false;
            grbxWhen.Text = "When:";
            ToolTip1.SetToolTip(grbxWhen, "Select today o any data range");
            // 
            // rbRange
            // 
            rbRange.AutoSize = true;
            rbRange.Location = new System.Drawing.Point(13, 47);
            rbRange.Name = "rbRange";
            rbRange.Size = new System.Drawing.Size(88, 18);
            rbRange.TabIndex = 5;
            rbRange.TabStop = true;
            rbRange.Text = "Data Range";
            ToolTip1.SetToolTip(rbRange, "Select data range on the right");
            rbRange.UseVisualStyleBackColor = true;
            rbRange.CheckedChanged += new System.EventHandler(rbRange_CheckedChanged);
            // 
            // rbToday
            // 
            rbToday.AutoSize = true;
            rbToday.Checked = true;
            rbToday.Location = new System.Drawing.Point(13, 21);
            rbToday.Name = "rbToday";
            rbToday.Size = new System.Drawing.Size(59, 18);
            rbToday.TabIndex = 4;
            rbToday.TabStop = true;
            rbToday.Text = "Today";
            ToolTip1.SetToolTip(rbToday, "Only today file");
            rbToday.UseVisualStyleBackColor = true;
            rbToday.CheckedChanged += new System.EventHandler(rbToday_CheckedChanged);
            // 
            // usrDownload
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(crpboxDownload);
            Font = new System.Drawing.Font("Tahoma", 9.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            Name = "usrDownload";
            Size = new System.Drawing.Size(595, 244);
            crpboxDownload.ResumeLayout(false);
            grbxGenericFilePath.ResumeLayout(false);
            grbxGenericFilePath.PerformLayout();
            grpbxDataRange.ResumeLayout(false);
            grpbxDataRange.PerformLayout();
            grpbxToday.ResumeLayout(false);
            grpbxToday.PerformLayout();
            grpbxPathSave.ResumeLayout(false);
            grpbxPathSave.PerformLayout();
            grbxDataSource.ResumeLayout(false);
            grbxDataSource.PerformLayout();
            grbxWhen.ResumeLayout(false);
            grbxWhen.PerformLayout();
            ResumeLayout(false);
        }

        internal System.Windows.Forms.GroupBox crpboxDownload;

        internal System.Windows.Forms.GroupBox grpbxDataRange;

        internal System.Windows.Forms.DateTimePicker dataTo;

        internal System.Windows.Forms.DateTimePicker dataFrom;

        internal System.Windows.Forms.Label Label1;

        internal System.Windows.Forms.Label Label2;

        internal System.Windows.Forms.GroupBox grpbxToday;

        internal System.Windows.Forms.RadioButton rbLast;

        internal System.Windows.Forms.RadioButton rbAll;

        internal System.Windows.Forms.GroupBox grbxGenericFilePath;

        internal System.Windows.Forms.TextBox txtNomeFileCustom;

        internal System.Windows.Forms.GroupBox grpbxPathSave;

        internal System.Windows.Forms.Button btnOpenFolder;

        internal System.Windows.Forms.TextBox txtPathSave;

        internal System.Windows.Forms.GroupBox grbxDataSource;

        internal System.Windows.Forms.RadioButton rbDatalogger;

        internal System.Windows.Forms.RadioButton rbEvents;

        internal System.Windows.Forms.RadioButton rbCustomPath;

        internal System.Windows.Forms.RadioButton rbSensorVerify;

        internal System.Windows.Forms.GroupBox grbxWhen;

        internal System.Windows.Forms.RadioButton rbRange;

        internal System.Windows.Forms.RadioButton rbToday;

        internal System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog1;

        internal System.Windows.Forms.CheckBox chkevent2;

        internal System.Windows.Forms.Button btnOpenFolderDownload;

        internal ToolTip ToolTip1;

        /// <summary>
        /// PrintTotDays runs first and relies on tempJob's TipoSource and TipoDays, which the
        /// handlers have already set, to rebuild the file lists from the current pickers and text.
        /// SetSettings then copies every control into the job. The job is reassigned to
        /// upDownLoadFile, the control hides, and the choices are persisted last.
        /// </summary>
        internal void OK_Button_Click(object sender, EventArgs e)
        {
            try
            {
                PrintTotDays(ref this.tempJob);
                SetSettings(ref this.tempJob);
                this.upDownLoadFile.JobFile = this.tempJob;
                Visible = false;
                SaveSetting();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes the current control state into the persistent DownloadFile settings, field by
        /// field.
        /// </summary>
        public void SaveSetting()
        {
            // Each enum starts at its default. If no radio button in a group is checked, that
            // default value is what gets saved.
            LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumTipoDataSource sourcet = default;
            LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumToday today = default;
            LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumWhen enume = default;

            try
            {
                // The generic file name and the save path are stored as typed, without trimming,
                // unlike SetSettings.
                this.impostazioniRenrorix.DownloadFile.SaveFileGeneric(txtNomeFileCustom.Text);
                this.impostazioniRenrorix.DownloadFile.SavePathSave(txtPathSave.Text);
                // tipo sorgente
                if (rbEvents.Checked)
                {
                    sourcet = LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumTipoDataSource.Events;
                }
                if (rbDatalogger.Checked)
                {
                    sourcet = LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumTipoDataSource.Datalogger;
                }
                if (rbSensorVerify.Checked)
                {
                    sourcet = LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumTipoDataSource.SensorVerify;
                }
                if (rbCustomPath.Checked)
                {
                    sourcet = LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumTipoDataSource.GenericFile;
                }
                this.impostazioniRenrorix.DownloadFile.SaveTipoDataSource(sourcet);
                if (rbAll.Checked)
                {
                    today = LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumToday.All;
                }
                if (rbLast.Checked)
                {
                    today = LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumToday.Last;
                }
                this.impostazioniRenrorix.DownloadFile.SaveToday(today);
                if (rbToday.Checked)
                {
                    enume = LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumWhen.Today;
                }
                if (rbRange.Checked)
                {
                    enume = LibM5.ClassImpostazioniRenrorix.classDownloadFile.enumWhen.DataRange;
                }
                this.impostazioniRenrorix.DownloadFile.SaveWhen(enume);

                // Both picker values go in together, including their time of day.
                this.impostazioniRenrorix.DownloadFile.SaveDate(dataFrom.Value, dataTo.Value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "usrDownload.SaveSetting", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Restores only the save path. The current text box content is passed by ref as the
        /// starting value, so LoadPathSave can leave it unchanged or overwrite it.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                if (impostazioniRenrorix != null)
                {
                    string tmp = txtPathSave.Text;
                    this.impostazioniRenrorix.DownloadFile.LoadPathSave(ref tmp);
                    txtPathSave.Text = tmp;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps the radio buttons onto the job's enums, one group at a time. A group with nothing
        /// checked leaves that job field as it was. The path and file name are trimmed here, so "
        /// C:\data " becomes "C:\data".
        /// </summary>
        private void SetSettings(ref LibM5.ClassJobFile JobFile)
        {
            try
            {
                // tipo sorgente
                if (rbEvents.Checked)
                {
                    JobFile.TipoSource = LibM5.ClassJobFile.enumSource.Events;
                }
                if (rbDatalogger.Checked)
                {
                    JobFile.TipoSource = LibM5.ClassJobFile.enumSource.Datalogger;
                }
                if (rbSensorVerify.Checked)
                {
                    JobFile.TipoSource = LibM5.ClassJobFile.enumSource.SensorVerify;
                }
                if (rbCustomPath.Checked)
                {
                    JobFile.TipoSource = LibM5.ClassJobFile.enumSource.CustomPath;
                }
                // today o range?
                if (rbToday.Checked)
                {
                    JobFile.TipoDays = LibM5.ClassJobFile.enumTipoDays.Today;
                }
                if (rbRange.Checked)
                {
                    JobFile.TipoDays = LibM5.ClassJobFile.enumTipoDays.Range;
                }
                //today tipo=last o all
                if (rbLast.Checked)
                {
                    JobFile.TipoToday = LibM5.ClassJobFile.enumTipoToday.Last;
                }
                if (rbAll.Checked)
                {
                    JobFile.TipoToday = LibM5.ClassJobFile.enumTipoToday.All;
                }

                JobFile.PathSavePc = txtPathSave.Text.Trim();
                JobFile.CustomConvPath = txtNomeFileCustom.Text.Trim();
                JobFile.dateFrom = dataFrom.Value;
                JobFile.dateTo = dataTo.Value;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.SaveSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reverse of SetSettings: pushes the job's values into the controls. Checking a radio
        /// button here fires its CheckedChanged handler, which the Visible and handle guards
        /// normally stop during Init.
        /// </summary>
        private void GetSettings(ref LibM5.ClassJobFile JobFile)
        {
            try
            {
                // tipo sorgente
                switch (JobFile.TipoSource)
                {
                    case LibM5.ClassJobFile.enumSource.Events:
                        {
                            rbEvents.Checked = true;
                            break;
                        }

                    case LibM5.ClassJobFile.enumSource.Datalogger:
                        {
                            rbDatalogger.Checked = true;
                            break;
                        }

                    case LibM5.ClassJobFile.enumSource.SensorVerify:
                        {
                            rbSensorVerify.Checked = true;
                            break;
                        }

                    case LibM5.ClassJobFile.enumSource.CustomPath:
                        {
                            rbCustomPath.Checked = true;
                            break;
                        }
                }
                // today o range?
                switch (upDownLoadFile.JobFile.TipoDays)
                {
                    case LibM5.ClassJobFile.enumTipoDays.Today:
                        {
                            rbToday.Checked = true;
                            break;
                        }

                    case LibM5.ClassJobFile.enumTipoDays.Range:
                        {
                            rbRange.Checked = true;
                            break;
                        }
                }
                //today tipo=last o all
                switch (upDownLoadFile.JobFile.TipoToday)
                {
                    case LibM5.ClassJobFile.enumTipoToday.Last:
                        {
                            rbLast.Checked = true;
                            break;
                        }

                    case LibM5.ClassJobFile.enumTipoToday.All:
                        {
                            rbAll.Checked = true;
                            break;
                        }
                }
                // Setting the picker values fires their ValueChanged handlers, which keep From no
                // later than To and may update tempJob's dates.
                txtPathSave.Text = JobFile.PathSavePc;
                txtNomeFileCustom.Text = JobFile.CustomConvPath;
                dataFrom.Value = JobFile.dateFrom;
                dataTo.Value = JobFile.dateTo;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "DialogSelectDownload.LoadSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prepares the control for a job and does nothing when either upDownLoadFile or its
        /// JobFile is null.
        /// </summary>
        public void Init()
        {
            try
            {
                if (upDownLoadFile != null)
                {
                    if (upDownLoadFile.JobFile != null)
                    {
                        this.tempJob = upDownLoadFile.JobFile;
                        // The Today box is moved onto the date range box, and the generic path box
                        // onto the When box. This lets showGrp swap them in the same place, so
                        // only one of each pair is ever visible.
                        grpbxToday.Location = grpbxDataRange.Location;
                        grbxGenericFilePath.Location = grbxWhen.Location;
                        crpboxDownload.Size = new System.Drawing.Size(587, 159);
                        // LoadSettings runs before GetSettings, so the job's PathSavePc overwrites
                        // the stored save path whenever GetSettings sets the text box.
                        LoadSettings();
                        GetSettings(ref this.tempJob);
                        // A generic file source hides the When and Today groups and shows the file
                        // name box. The other sources show When, plus either the Today group or
                        // the date range, chosen by the job's day type.
                        if (this.tempJob.TipoSource == LibM5.ClassJobFile.enumSource.CustomPath)
                        {
                            showGrp(false, this.tempJob.TipoDays == LibM5.ClassJobFile.enumTipoDays.Range);
                        }
                        else
                        {
                            showGrp(true, this.tempJob.TipoDays == LibM5.ClassJobFile.enumTipoDays.Range);
                        }

                        // Builds the initial file lists so the job matches the controls before any
                        // user action.
                        PrintTotDays(ref this.tempJob);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #region "Visualizza totale files da leggere"

        /// <summary>
        /// On Load, limits both pickers to the span from a fixed earliest day up to 23:59:59 today,
        /// so no future day can be chosen, and keeps chkevent2 hidden.
        /// </summary>
        private void DialogSelectDownload_Load(object sender, EventArgs e)
        {
            try
            {
                var now = Microsoft.VisualBasic.DateAndTime.Now;
                dataFrom.MaxDate = new System.DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
                dataTo.MaxDate = new System.DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
                dataFrom.MinDate = new System.DateTime(2010, 1, 1, 23, 59, 59);
                dataTo.MinDate = new System.DateTime(2010, 1, 1, 23, 59, 59);
                chkevent2.Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "DialogSelectDownload_Load", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Resets both pickers to today at midnight. The resulting ValueChanged events copy the
        /// dates into tempJob and rebuild the lists whenever the pickers are visible.
        /// </summary>
        private void DateNow(ref LibM5.ClassJobFile Job)
        {
            try
            {
                var now = Microsoft.VisualBasic.DateAndTime.Now;
                dataFrom.Value = new System.DateTime(now.Year, now.Month, now.Day);
                dataTo.Value = new System.DateTime(now.Year, now.Month, now.Day);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.DateNow", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds the job's three parallel lists, one entry per day. Each pass adds a source
        /// name, a destination path under the trimmed save path, and a download command whose index
        /// is the entry's position, starting at 0.
        /// </summary>
        private void PrintTotDays(ref LibM5.ClassJobFile JobFile)
        {
            try
            {
                DateTime DataTemp = dataFrom.Value;
                string namefile = "";
                int i = 0;
                if (JobFile != null)
                {
                    // All three lists are cleared first, so entry k of each list refers to the
                    // same day. Repeated calls never pile up entries.
                    JobFile.listFilesSource.Clear();
                    JobFile.listFilesDest.Clear();
                    JobFile.listCmdRenrorix.Clear();

                    // A do-while always produces at least one entry, even when From is later than
                    // To. Example: From on day 3 and To on day 5 give entries for days 3, 4 and 5,
                    // with command indices 0, 1 and 2.
                    do
                    {

                        i += 1;
                        namefile = JobFile.CreaNomeFileSource(txtNomeFileCustom.Text, this.srnum, DataTemp, chkevent2.Checked);
                        JobFile.CreaPathNomeFileDest(txtNomeFileCustom.Text, "Save Path", this.srnum, DataTemp, chkevent2.Checked);
                        JobFile.listFilesSource.Add(namefile);
                        JobFile.listFilesDest.Add(JobFile.CreaPathNomeFileDest(txtNomeFileCustom.Text, txtPathSave.Text.Trim(), this.srnum, DataTemp, chkevent2.Checked));
                        JobFile.listCmdRenrorix.Add(JobFile.CreaCmdNomeFileDownload(i - 1, chkevent2.Checked));

                        // A generic file or a Today job takes exactly one entry, built from
                        // dataFrom's day. The break uses the job's fields, not the radio buttons,
                        // so callers set those fields before calling.
                        if (JobFile.TipoSource == LibM5.ClassJobFile.enumSource.CustomPath || JobFile.TipoDays == LibM5.ClassJobFile.enumTipoDays.Today)
                            break;

                        // The loop compares the days alone, so the time of day that the pickers
                        // carry never drops the last day of the range.
                        DataTemp = DataTemp.Add(TimeSpan.FromDays(1)); // data incrementa
                    }
                    while (System.DateTime.Compare(DataTemp.Date, dataTo.Value.Date) <= 0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "DialogSelectDownload.PrintTotDays", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Switching to a generic file shows only the file name box, marks the job's source and
        /// resets the dates to today before rebuilding. A single-file job then uses today's date.
        /// </summary>
        private void rbCustomPath_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible && rbCustomPath.IsHandleCreated && rbCustomPath.Checked == true)
                {
                    showGrp(false, this.tempJob.TipoDays == LibM5.ClassJobFile.enumTipoDays.Range);
                    this.tempJob.TipoSource = LibM5.ClassJobFile.enumSource.CustomPath;
                    DateNow(ref this.tempJob);
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.rbCustomPath_CheckedChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unlike the Events and generic handlers, this guard does not test IsHandleCreated.
        /// AbilitaToday re-applies the Today or Range layout from the radio buttons.
        /// </summary>
        private void rbDatalogger_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible && rbDatalogger.Checked == true)
                {
                    showGrp(true, this.tempJob.TipoDays == LibM5.ClassJobFile.enumTipoDays.Range);
                    this.tempJob.TipoSource = LibM5.ClassJobFile.enumSource.Datalogger;
                    AbilitaToday(ref this.tempJob);
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.rbDatalogger_CheckedChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// OnOff true is the layout for day-based sources: When is visible and showData picks the
        /// date range box over the Today box. OnOff false is the generic file layout: only the file
        /// name box is visible.
        /// </summary>
        private void showGrp(bool OnOff, bool showData)
        {
            try
            {
                if (OnOff == true)
                {
                    grbxWhen.Visible = true;
                    grpbxToday.Visible = !showData;
                    grpbxDataRange.Visible = showData;
                    grbxGenericFilePath.Visible = false;
                }
                if (OnOff == false)
                {
                    grbxWhen.Visible = false;
                    grpbxToday.Visible = false;
                    grpbxDataRange.Visible = false;
                    grbxGenericFilePath.Visible = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Selecting Events restores the day-based layout and resets the dates if Today is checked,
        /// then rebuilds the lists for the new source.
        /// </summary>
        private void rbEvents_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible && rbEvents.IsHandleCreated && rbEvents.Checked == true)
                {
                    showGrp(true, this.tempJob.TipoDays == LibM5.ClassJobFile.enumTipoDays.Range);
                    this.tempJob.TipoSource = LibM5.ClassJobFile.enumSource.Events;
                    AbilitaToday(ref this.tempJob);
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.rbEvents_CheckedChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same flow as the Datalogger handler, with the SensorVerify source.
        /// </summary>
        private void rbSensorVerify_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible && rbSensorVerify.Checked == true)
                {
                    showGrp(true, this.tempJob.TipoDays == LibM5.ClassJobFile.enumTipoDays.Range);
                    this.tempJob.TipoSource = LibM5.ClassJobFile.enumSource.SensorVerify;
                    AbilitaToday(ref this.tempJob);
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.rbSensorVerify_CheckedChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Choosing Last or All changes only the job's today type. Both reset the pickers to today
        /// before rebuilding.
        /// </summary>
        private void rbLast_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible && rbLast.IsHandleCreated && rbLast.Checked == true)
                {
                    this.tempJob.TipoToday = LibM5.ClassJobFile.enumTipoToday.Last;
                    DateNow(ref this.tempJob);
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.rbLast_CheckedChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Mirror of rbLast_CheckedChanged for the All option.
        /// </summary>
        private void rbAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible && rbAll.IsHandleCreated && rbAll.Checked == true)
                {
                    this.tempJob.TipoToday = LibM5.ClassJobFile.enumTipoToday.All;
                    DateNow(ref this.tempJob);
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.rbAll_CheckedChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// dataFrom first gets the current time, then AbilitaToday's DateNow sets both pickers to
        /// midnight. The day type is set before PrintTotDays, so the rebuild stops after one entry.
        /// </summary>
        private void rbToday_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible && rbToday.IsHandleCreated && rbToday.Checked == true)
                {
                    dataFrom.Value = Microsoft.VisualBasic.DateAndTime.Now;
                    dataTo.Value = dataFrom.Value;
                    this.tempJob.TipoDays = LibM5.ClassJobFile.enumTipoDays.Today;
                    AbilitaToday(ref this.tempJob);
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.rbToday_CheckedChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only the day type and the visible boxes change. The pickers keep their dates, so the
        /// range starts from whatever they show.
        /// </summary>
        private void rbRange_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible && rbRange.IsHandleCreated && rbRange.Checked == true)
                {
                    this.tempJob.TipoDays = LibM5.ClassJobFile.enumTipoDays.Range;
                    AbilitaToday(ref this.tempJob);
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.rbRange_CheckedChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps From no later than To by pulling To forward. That nested change fires
        /// dataTo_ValueChanged, which finds the order correct and does not push back.
        /// </summary>
        private void dataFrom_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (dataTo.IsHandleCreated && dataFrom.IsHandleCreated)
                {
                    if (System.DateTime.Compare(dataFrom.Value, dataTo.Value) > 0)
                    {
                        dataTo.Value = dataFrom.Value;
                    }
                }
                // Visible is false while the date range box or the control is hidden, so picker
                // changes made then do not reach tempJob.dateFrom.
                if (dataFrom.Visible == true)
                {
                    this.tempJob.dateFrom = dataFrom.Value;
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.dataFrom_ValueChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Mirror of dataFrom_ValueChanged. Moving To before From pulls From back to the same
        /// value.
        /// </summary>
        private void dataTo_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (dataTo.IsHandleCreated && dataFrom.IsHandleCreated)
                {
                    if (System.DateTime.Compare(dataTo.Value, dataFrom.Value) < 0)
                    {
                        dataFrom.Value = dataTo.Value;
                    }
                }
                if (dataTo.Visible == true)
                {
                    this.tempJob.dateTo = dataTo.Value;
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.dataTo_ValueChanged", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Makes the Today box or the date range box visible to match the radio buttons. Only the
        /// Today case resets the dates, so switching to Range keeps the current pickers.
        /// </summary>
        private void AbilitaToday(ref LibM5.ClassJobFile job)
        {
            try
            {
                if (rbToday.Checked == true)
                {
                    grpbxToday.Visible = true;
                    grpbxDataRange.Visible = false;
                    DateNow(ref job);
                }
                if (rbRange.Checked == true)
                {
                    grpbxToday.Visible = false;
                    grpbxDataRange.Visible = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.AbilitaToday", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The button is disabled while the dialog is open and re-enabled in finally whatever
        /// happens.
        /// </summary>
        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            try
            {
                btnOpenFolder.Enabled = false;
                FolderBrowserDialog1.Description = "Select a folder where to save M5 files:";
                FolderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
                // The job's default folder is the starting selection, replaced by the typed path
                // when it is not blank. The inner catch ignores any path the dialog rejects and
                // keeps the default.
                FolderBrowserDialog1.SelectedPath = this.tempJob.CreaDefaultPathSavePc();
                FolderBrowserDialog1.ShowNewFolderButton = true;
                try
                {
                    if (!string.Equals(txtPathSave.Text.Trim(), "", StringComparison.OrdinalIgnoreCase))
                    {
                        FolderBrowserDialog1.SelectedPath = txtPathSave.Text.Trim();
                    }
                }
                catch (Exception ex)
                {
                }
                if (FolderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Writing the text fires txtPathSave_TextChanged, which stores the trimmed
                    // path in tempJob, and then the new folder is persisted at once.
                    txtPathSave.Text = FolderBrowserDialog1.SelectedPath;
                    SaveSetting();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DialogSelectDownload.btnOpenFolder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                btnOpenFolder.Enabled = true;
            }
        }

        #endregion
        /// <summary>
        /// Load is hooked before the designer controls exist. The pickers' date limits are applied
        /// when the control first loads, not here.
        /// </summary>
        public usrDownload()
        {
            Load += DialogSelectDownload_Load;
            srnum = "'SRNUM'";
            InitializeComponent();
        }

        /// <summary>
        /// Stores the name untrimmed in the job, while SetSettings stores it trimmed, and rebuilds
        /// the lists, since source and destination names derive from it.
        /// </summary>
        private void txtNomeFileCustom_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible)
                {
                    this.tempJob.CustomConvPath = txtNomeFileCustom.Text;
                    PrintTotDays(ref this.tempJob);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies the selected list item to the clipboard, keeping only the text after the first
        /// ')' and trimmed. "3) EVENTS.TXT" gives "EVENTS.TXT". Text without ')' is copied whole,
        /// and with no selection nothing happens.
        /// </summary>
        private void CopylstToclip(ListBox lstbx)
        {
            try
            {
                if (lstbx.SelectedIndex >= 0)
                {
                    string tmpstr = "";
                    int pos = -1;
                    tmpstr = lstbx.Items[lstbx.SelectedIndex].ToString();

                    if (tmpstr != null)
                    {
                        if (!string.Equals(tmpstr.Trim(), "", StringComparison.OrdinalIgnoreCase))
                        {
                            pos = tmpstr.IndexOf(')');
                            if (pos >= 0)
                            {
                                tmpstr = tmpstr.Substring(pos + 1).Trim();
                            }
                        }
                    }
                    My.MyProject.Computer.Clipboard.SetText(tmpstr);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void crpboxDownload_Enter(object sender, EventArgs e)
        {
        }

        private void grbxGenericFilePath_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// No Visible guard here, so paths set by LoadSettings, GetSettings or the folder dialog
        /// all reach tempJob.PathSavePc, trimmed.
        /// </summary>
        private void txtPathSave_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.tempJob.PathSavePc = txtPathSave.Text.Trim();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Swaps the generic file name between two fixed names. The text change then fires
        /// txtNomeFileCustom_TextChanged, which rebuilds the lists when visible.
        /// </summary>
        private void chkevent2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chkevent2.IsHandleCreated)
                {
                    if (chkevent2.Checked)
                    {
                        txtNomeFileCustom.Text = "EVENTS2.TXT";
                    }
                    else
                    {

                        txtNomeFileCustom.Text = "EVENTS.TXT";
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Passes each captioned control to the translation lookup under one shared key. Group
        /// boxes go by ref, the radio buttons and labels by value, and the text boxes and buttons
        /// are not included.
        /// </summary>
        public void ImpostaLingua()
        {
            try
            {
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", ref crpboxDownload);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", ref grbxDataSource);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", ref grbxWhen);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", ref grpbxDataRange);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", ref grpbxPathSave);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", ref grpbxToday);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", rbLast);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", rbAll);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", rbToday);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", rbRange);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", Label1);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", Label2);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", rbEvents);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", rbDatalogger);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", rbSensorVerify);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", rbCustomPath);
                LibM5Language.ClassLingua.GetTraduction("#usrDownload.ImpostaLingua", ref grbxGenericFilePath);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Hands the trimmed save path to ClassExcel.ApriCartellaExplorer with an empty second
        /// argument. A blank path does nothing, and the button is re-enabled in finally.
        /// </summary>
        private void btnOpenFolderDownload_Click(object sender, EventArgs e)
        {
            try
            {
                btnOpenFolderDownload.Enabled = false;
                if (!string.Equals(txtPathSave.Text.Trim(), "", StringComparison.OrdinalIgnoreCase))
                {
                    ClassExcel.ApriCartellaExplorer(txtPathSave.Text.Trim(), "");
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {
                btnOpenFolderDownload.Enabled = true;
            }
        }
    }
}
