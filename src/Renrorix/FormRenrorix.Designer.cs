using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace Renrorix
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class FormRenrorix : Form
	{
		private System.ComponentModel.IContainer components;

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

		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRenrorix));
			this.MenuStrip1 = new System.Windows.Forms.MenuStrip();
			this.ConnectionToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuRestartConn = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuDisconnectConn = new System.Windows.Forms.ToolStripMenuItem();
			this.ChangeUSBPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.OptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.Opzione1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.TypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.AlphabeticalMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SortedByMenupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DividedByMenuMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ReloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SearchRenrorixToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RenrorixConsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ZoomToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.DisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.AspectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ZoomToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.StrechToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.StatisticToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DebugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DisplayOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DisplayRenrorixConsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ConfigDataloggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FlashToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.InstallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.AccessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LanguageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.EnglishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FrenchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ItalianToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ChineseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.GermanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.TurkishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.AboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CheckUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.AutomaticUpdateCheckToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
			this.PictureBox1 = new System.Windows.Forms.PictureBox();
			this.usrRenrorix1 = new usrRenrorix();
			this.ServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.PictureBox1).BeginInit();
			this.SuspendLayout();
			// 
			// MenuStrip1
			// 
			this.MenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.ConnectionToolStripMenuItem1, this.OptionsToolStripMenuItem, this.ShowToolStripMenuItem, this.ViewToolStripMenuItem, this.FlashToolStripMenuItem, this.AccessToolStripMenuItem, this.LanguageToolStripMenuItem, this.ToolStripMenuItem1 });
			this.MenuStrip1.Location = new System.Drawing.Point(0, 0);
			this.MenuStrip1.Name = "MenuStrip1";
			this.MenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.MenuStrip1.Size = new System.Drawing.Size(889, 24);
			this.MenuStrip1.TabIndex = 1;
			this.MenuStrip1.Text = "MenuStrip1";
			// 
			// ConnectionToolStripMenuItem1
			// 
			this.ConnectionToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.MenuRestartConn, this.MenuDisconnectConn, this.ChangeUSBPortToolStripMenuItem });
			this.ConnectionToolStripMenuItem1.Name = "ConnectionToolStripMenuItem1";
			this.ConnectionToolStripMenuItem1.Size = new System.Drawing.Size(81, 20);
			this.ConnectionToolStripMenuItem1.Text = "&Connection";
			// 
			// MenuRestartConn
			// 
			this.MenuRestartConn.Image = Renrorix.My.Resources.Resources.refresh;
			this.MenuRestartConn.Name = "MenuRestartConn";
			this.MenuRestartConn.Size = new System.Drawing.Size(164, 22);
			this.MenuRestartConn.Text = "&Restart";
			// 
			// MenuDisconnectConn
			// 
			this.MenuDisconnectConn.Image = Renrorix.My.Resources.Resources.delete1;
			this.MenuDisconnectConn.Name = "MenuDisconnectConn";
			this.MenuDisconnectConn.Size = new System.Drawing.Size(164, 22);
			this.MenuDisconnectConn.Text = "&Disconnect";
			// 
			// ChangeUSBPortToolStripMenuItem
			// 
			this.ChangeUSBPortToolStripMenuItem.Enabled = false;
			this.ChangeUSBPortToolStripMenuItem.Image = Renrorix.My.Resources.Resources.refresh1;
			this.ChangeUSBPortToolStripMenuItem.Name = "ChangeUSBPortToolStripMenuItem";
			this.ChangeUSBPortToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.ChangeUSBPortToolStripMenuItem.Text = "Change USB port";
			// 
			// OptionsToolStripMenuItem
			// 
			this.OptionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.Opzione1ToolStripMenuItem, this.RenrorixConsoleToolStripMenuItem, this.DisplayToolStripMenuItem, this.SourceToolStripMenuItem });
			this.OptionsToolStripMenuItem.Name = "OptionsToolStripMenuItem";
			this.OptionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
			this.OptionsToolStripMenuItem.Text = "&Options";
			// 
			// Opzione1ToolStripMenuItem
			// 
			this.Opzione1ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.TypeToolStripMenuItem, this.ReloadToolStripMenuItem, this.FiltersToolStripMenuItem, this.SearchRenrorixToolStripMenuItem });
			this.Opzione1ToolStripMenuItem.Image = Renrorix.My.Resources.Resources.database;
			this.Opzione1ToolStripMenuItem.Name = "Opzione1ToolStripMenuItem";
			this.Opzione1ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
			this.Opzione1ToolStripMenuItem.Text = "Function list";
			// 
			// TypeToolStripMenuItem
			// 
			this.TypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.AlphabeticalMenuItem, this.SortedByMenupMenuItem, this.DividedByMenuMenuItem });
			this.TypeToolStripMenuItem.Name = "TypeToolStripMenuItem";
			this.TypeToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
			this.TypeToolStripMenuItem.Text = "Type";
			// 
			// AlphabeticalMenuItem
			// 
			this.AlphabeticalMenuItem.Name = "AlphabeticalMenuItem";
			this.AlphabeticalMenuItem.Size = new System.Drawing.Size(164, 22);
			this.AlphabeticalMenuItem.Text = "Alphabetical";
			// 
			// SortedByMenupMenuItem
			// 
			this.SortedByMenupMenuItem.Name = "SortedByMenupMenuItem";
			this.SortedByMenupMenuItem.Size = new System.Drawing.Size(164, 22);
			this.SortedByMenupMenuItem.Text = "Sorted by menu";
			// 
			// DividedByMenuMenuItem
			// 
			this.DividedByMenuMenuItem.Name = "DividedByMenuMenuItem";
			this.DividedByMenuMenuItem.Size = new System.Drawing.Size(164, 22);
			this.DividedByMenuMenuItem.Text = "Divided by menu";
			// 
			// ReloadToolStripMenuItem
			// 
			this.ReloadToolStripMenuItem.Name = "ReloadToolStripMenuItem";
			this.ReloadToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
			this.ReloadToolStripMenuItem.Text = "Reload";
			// 
			// FiltersToolStripMenuItem
			// 
			this.FiltersToolStripMenuItem.Name = "FiltersToolStripMenuItem";
			this.FiltersToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
			this.FiltersToolStripMenuItem.Text = "Filters";
			// 
			// SearchRenrorixToolStripMenuItem
			// 
			this.SearchRenrorixToolStripMenuItem.Name = "SearchRenrorixToolStripMenuItem";
			this.SearchRenrorixToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
			this.SearchRenrorixToolStripMenuItem.Text = "Search Renrorix      CTRL+F";
			// 
			// RenrorixConsoleToolStripMenuItem
			// 
			this.RenrorixConsoleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.ZoomToolStripMenuItem, this.ZoomToolStripMenuItem1 });
			this.RenrorixConsoleToolStripMenuItem.Image = Renrorix.My.Resources.Resources.edit;
			this.RenrorixConsoleToolStripMenuItem.Name = "RenrorixConsoleToolStripMenuItem";
			this.RenrorixConsoleToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
			this.RenrorixConsoleToolStripMenuItem.Text = "Renrorix console";
			// 
			// ZoomToolStripMenuItem
			// 
			this.ZoomToolStripMenuItem.Image = Renrorix.My.Resources.Resources.zoom_in;
			this.ZoomToolStripMenuItem.Name = "ZoomToolStripMenuItem";
			this.ZoomToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
			this.ZoomToolStripMenuItem.Text = "Zoom +";
			// 
			// ZoomToolStripMenuItem1
			// 
			this.ZoomToolStripMenuItem1.Image = Renrorix.My.Resources.Resources.zoom_out;
			this.ZoomToolStripMenuItem1.Name = "ZoomToolStripMenuItem1";
			this.ZoomToolStripMenuItem1.Size = new System.Drawing.Size(117, 22);
			this.ZoomToolStripMenuItem1.Text = "Zoom -";
			// 
			// DisplayToolStripMenuItem
			// 
			this.DisplayToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.AspectToolStripMenuItem, this.ColorToolStripMenuItem, this.StatisticToolStripMenuItem });
			this.DisplayToolStripMenuItem.Image = Renrorix.My.Resources.Resources.monitor;
			this.DisplayToolStripMenuItem.Name = "DisplayToolStripMenuItem";
			this.DisplayToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
			this.DisplayToolStripMenuItem.Text = "Display";
			// 
			// AspectToolStripMenuItem
			// 
			this.AspectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.ZoomToolStripMenuItem2, this.StrechToolStripMenuItem });
			this.AspectToolStripMenuItem.Name = "AspectToolStripMenuItem";
			this.AspectToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
			this.AspectToolStripMenuItem.Text = "Aspect";
			// 
			// ZoomToolStripMenuItem2
			// 
			this.ZoomToolStripMenuItem2.Checked = true;
			this.ZoomToolStripMenuItem2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ZoomToolStripMenuItem2.Name = "ZoomToolStripMenuItem2";
			this.ZoomToolStripMenuItem2.Size = new System.Drawing.Size(107, 22);
			this.ZoomToolStripMenuItem2.Text = "Zoom";
			// 
			// StrechToolStripMenuItem
			// 
			this.StrechToolStripMenuItem.Name = "StrechToolStripMenuItem";
			this.StrechToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.StrechToolStripMenuItem.Text = "Strech";
			// 
			// ColorToolStripMenuItem
			// 
			this.ColorToolStripMenuItem.Name = "ColorToolStripMenuItem";
			this.ColorToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
			this.ColorToolStripMenuItem.Text = "Colors ...";
			// 
			// StatisticToolStripMenuItem
			// 
			this.StatisticToolStripMenuItem.Name = "StatisticToolStripMenuItem";
			this.StatisticToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
			this.StatisticToolStripMenuItem.Text = "Statistic";
			// 
			// SourceToolStripMenuItem
			// 
			this.SourceToolStripMenuItem.Name = "SourceToolStripMenuItem";
			this.SourceToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
			this.SourceToolStripMenuItem.Text = "Link Source ...";
			// 
			// ShowToolStripMenuItem
			// 
			this.ShowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.ConfigToolStripMenuItem, this.DebugToolStripMenuItem });
			this.ShowToolStripMenuItem.Name = "ShowToolStripMenuItem";
			this.ShowToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			this.ShowToolStripMenuItem.Text = "&Show";
			// 
			// ConfigToolStripMenuItem
			// 
			this.ConfigToolStripMenuItem.Image = Renrorix.My.Resources.Resources.tool1;
			this.ConfigToolStripMenuItem.Name = "ConfigToolStripMenuItem";
			this.ConfigToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
			this.ConfigToolStripMenuItem.Text = "&Config";
			// 
			// DebugToolStripMenuItem
			// 
			this.DebugToolStripMenuItem.Name = "DebugToolStripMenuItem";
			this.DebugToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
			this.DebugToolStripMenuItem.Text = "Debug";
			// 
			// ViewToolStripMenuItem
			// 
			this.ViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.DisplayOnlyToolStripMenuItem, this.DisplayRenrorixConsoleToolStripMenuItem, this.ConfigDataloggerToolStripMenuItem });
			this.ViewToolStripMenuItem.Name = "ViewToolStripMenuItem";
			this.ViewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.ViewToolStripMenuItem.Text = "View";
			// 
			// DisplayOnlyToolStripMenuItem
			// 
			this.DisplayOnlyToolStripMenuItem.Name = "DisplayOnlyToolStripMenuItem";
			this.DisplayOnlyToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
			this.DisplayOnlyToolStripMenuItem.Text = "Display only";
			// 
			// DisplayRenrorixConsoleToolStripMenuItem
			// 
			this.DisplayRenrorixConsoleToolStripMenuItem.Name = "DisplayRenrorixConsoleToolStripMenuItem";
			this.DisplayRenrorixConsoleToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
			this.DisplayRenrorixConsoleToolStripMenuItem.Text = "Display + Renrorix console";
			// 
			// ConfigDataloggerToolStripMenuItem
			// 
			this.ConfigDataloggerToolStripMenuItem.Name = "ConfigDataloggerToolStripMenuItem";
			this.ConfigDataloggerToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
			this.ConfigDataloggerToolStripMenuItem.Text = "Config + Datalogger";
			// 
			// FlashToolStripMenuItem
			// 
			this.FlashToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.FlashToolStripMenuItem1, this.InstallToolStripMenuItem, this.ResetToolStripMenuItem, this.ServiceToolStripMenuItem });
			this.FlashToolStripMenuItem.Name = "FlashToolStripMenuItem";
			this.FlashToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
			this.FlashToolStripMenuItem.Text = "Tools";
			// 
			// FlashToolStripMenuItem1
			// 
			this.FlashToolStripMenuItem1.Name = "FlashToolStripMenuItem1";
			this.FlashToolStripMenuItem1.Size = new System.Drawing.Size(180, 22);
			this.FlashToolStripMenuItem1.Text = "Flash ...";
			// 
			// InstallToolStripMenuItem
			// 
			this.InstallToolStripMenuItem.Name = "InstallToolStripMenuItem";
			this.InstallToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.InstallToolStripMenuItem.Text = "Install ...";
			// 
			// ResetToolStripMenuItem
			// 
			this.ResetToolStripMenuItem.Name = "ResetToolStripMenuItem";
			this.ResetToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.ResetToolStripMenuItem.Text = "System Reset ...";
			// 
			// AccessToolStripMenuItem
			// 
			this.AccessToolStripMenuItem.Name = "AccessToolStripMenuItem";
			this.AccessToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
			this.AccessToolStripMenuItem.Text = "Access";
			// 
			// LanguageToolStripMenuItem
			// 
			this.LanguageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.EnglishToolStripMenuItem, this.FrenchToolStripMenuItem, this.ItalianToolStripMenuItem, this.ChineseToolStripMenuItem, this.GermanToolStripMenuItem, this.TurkishToolStripMenuItem });
			this.LanguageToolStripMenuItem.Image = Renrorix.My.Resources.Resources.icons8globe16;
			this.LanguageToolStripMenuItem.Name = "LanguageToolStripMenuItem";
			this.LanguageToolStripMenuItem.Size = new System.Drawing.Size(87, 20);
			this.LanguageToolStripMenuItem.Text = "Language";
			// 
			// EnglishToolStripMenuItem
			// 
			this.EnglishToolStripMenuItem.Checked = true;
			this.EnglishToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.EnglishToolStripMenuItem.Image = Renrorix.My.Resources.Resources.icons8greatbritain16;
			this.EnglishToolStripMenuItem.Name = "EnglishToolStripMenuItem";
			this.EnglishToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.EnglishToolStripMenuItem.Text = "English";
			// 
			// FrenchToolStripMenuItem
			// 
			this.FrenchToolStripMenuItem.Image = Renrorix.My.Resources.Resources.icons8france16;
			this.FrenchToolStripMenuItem.Name = "FrenchToolStripMenuItem";
			this.FrenchToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.FrenchToolStripMenuItem.Text = "French";
			// 
			// ItalianToolStripMenuItem
			// 
			this.ItalianToolStripMenuItem.Image = Renrorix.My.Resources.Resources.icons8italy16;
			this.ItalianToolStripMenuItem.Name = "ItalianToolStripMenuItem";
			this.ItalianToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.ItalianToolStripMenuItem.Text = "Italian";
			// 
			// ChineseToolStripMenuItem
			// 
			this.ChineseToolStripMenuItem.Image = Renrorix.My.Resources.Resources.icons8china16;
			this.ChineseToolStripMenuItem.Name = "ChineseToolStripMenuItem";
			this.ChineseToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.ChineseToolStripMenuItem.Text = "Chinese";
			// 
			// GermanToolStripMenuItem
			// 
			this.GermanToolStripMenuItem.Image = Renrorix.My.Resources.Resources.icons8germany16;
			this.GermanToolStripMenuItem.Name = "GermanToolStripMenuItem";
			this.GermanToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.GermanToolStripMenuItem.Text = "German";
			// 
			// TurkishToolStripMenuItem
			// 
			this.TurkishToolStripMenuItem.Image = Renrorix.My.Resources.Resources.icons8turkey48;
			this.TurkishToolStripMenuItem.Name = "TurkishToolStripMenuItem";
			this.TurkishToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.TurkishToolStripMenuItem.Text = "Turkish";
			// 
			// ToolStripMenuItem1
			// 
			this.ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.AboutToolStripMenuItem, this.CheckUpdatesToolStripMenuItem, this.AutomaticUpdateCheckToolStripMenuItem });
			this.ToolStripMenuItem1.Name = "ToolStripMenuItem1";
			this.ToolStripMenuItem1.Size = new System.Drawing.Size(24, 20);
			this.ToolStripMenuItem1.Text = "?";
			// 
			// AboutToolStripMenuItem
			// 
			this.AboutToolStripMenuItem.Image = Renrorix.My.Resources.Resources.info;
			this.AboutToolStripMenuItem.Name = "AboutToolStripMenuItem";
			this.AboutToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.AboutToolStripMenuItem.Text = "About";
			// 
			// CheckUpdatesToolStripMenuItem
			// 
			this.CheckUpdatesToolStripMenuItem.Image = Renrorix.My.Resources.Resources.globe;
			this.CheckUpdatesToolStripMenuItem.Name = "CheckUpdatesToolStripMenuItem";
			this.CheckUpdatesToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.CheckUpdatesToolStripMenuItem.Text = "Check updates now";
			// 
			// AutomaticUpdateCheckToolStripMenuItem
			// 
			this.AutomaticUpdateCheckToolStripMenuItem.Name = "AutomaticUpdateCheckToolStripMenuItem";
			this.AutomaticUpdateCheckToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.AutomaticUpdateCheckToolStripMenuItem.Text = "Update check at start";
			// 
			// ImageList1
			// 
			this.ImageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageList1.ImageStream")));
			this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.ImageList1.Images.SetKeyName(0, "1452630841_icon-ios7-folder-outline.png");
			this.ImageList1.Images.SetKeyName(1, "bullet_blue_smallpng.png");
			this.ImageList1.Images.SetKeyName(2, "help_browser.png");
			this.ImageList1.Images.SetKeyName(3, "InterfaceExpendet0324.png");
			this.ImageList1.Images.SetKeyName(4, "bullet_blue.png");
			this.ImageList1.Images.SetKeyName(5, "Folder.ico");
			this.ImageList1.Images.SetKeyName(6, "1452630827_folder-close.png");
			this.ImageList1.Images.SetKeyName(7, "questionmark.png");
			this.ImageList1.Images.SetKeyName(8, "services.ico");
			this.ImageList1.Images.SetKeyName(9, "help.png");
			this.ImageList1.Images.SetKeyName(10, "view_text 16.png");
			this.ImageList1.Images.SetKeyName(11, "text_list_bullets.png");
			// 
			// PictureBox1
			// 
			this.PictureBox1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.PictureBox1.Image = Renrorix.My.Resources.Resources.icons8france48;
			this.PictureBox1.Location = new System.Drawing.Point(600, -1);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new System.Drawing.Size(53, 27);
			this.PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.PictureBox1.TabIndex = 4;
			this.PictureBox1.TabStop = false;
			// 
			// usrRenrorix1
			// 
			this.usrRenrorix1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.usrRenrorix1.Font = new System.Drawing.Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.usrRenrorix1.Location = new System.Drawing.Point(0, 24);
			this.usrRenrorix1.Name = "usrRenrorix1";
			this.usrRenrorix1.Size = new System.Drawing.Size(889, 487);
			this.usrRenrorix1.TabIndex = 0;
			// 
			// ServiceToolStripMenuItem
			// 
			this.ServiceToolStripMenuItem.Name = "ServiceToolStripMenuItem";
			this.ServiceToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.ServiceToolStripMenuItem.Text = "Service ..";
			// 
			// FormRenrorix
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(889, 511);
			this.Controls.Add(this.usrRenrorix1);
			this.Controls.Add(this.MenuStrip1);
			this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			this.KeyPreview = true;
			this.MainMenuStrip = this.MenuStrip1;
			this.MinimumSize = new System.Drawing.Size(542, 373);
			this.Name = "FormRenrorix";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Renrorix";
			this.MenuStrip1.ResumeLayout(false);
			this.MenuStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.PictureBox1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private usrRenrorix _usrRenrorix1;
		internal virtual usrRenrorix usrRenrorix1
		{
			get
			{
				return _usrRenrorix1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				var doRetstartEventHandler = new usrRenrorix.doRetstartEventHandler(this.usrRenrorix1_doRetstart);
				var LoadAspectEventHandler = new usrRenrorix.LoadAspectEventHandler(this.usrRenrorix1_LoadAspect);
				var ButtonRestartRasEventHandler = new usrRenrorix.ButtonRestartRasEventHandler(this.usrRenrorix1_ButtonRestartRas);
				var ButtonDisconnectRasEventHandler = new usrRenrorix.ButtonDisconnectRasEventHandler(this.usrRenrorix1_ButtonDisconnectRas);
				var HwsetChangedEventHandler = new usrRenrorix.HwsetChangedEventHandler(this.usrRenrorix1_HwsetChanged);
				var LoadEventHandler = new EventHandler(this.usrRenrorix1_Load);
				var RefreshCflstEventHandler = new usrRenrorix.RefreshCflstEventHandler(this.usrRenrorix1_RefreshCflst);
				if (_usrRenrorix1 != null)
				{
					_usrRenrorix1.doRetstart -= doRetstartEventHandler;
					_usrRenrorix1.LoadAspect -= LoadAspectEventHandler;
					_usrRenrorix1.ButtonRestartRas -= ButtonRestartRasEventHandler;
					_usrRenrorix1.ButtonDisconnectRas -= ButtonDisconnectRasEventHandler;
					_usrRenrorix1.HwsetChanged -= HwsetChangedEventHandler;
					_usrRenrorix1.Load -= LoadEventHandler;
					_usrRenrorix1.RefreshCflst -= RefreshCflstEventHandler;
				}

				_usrRenrorix1 = value;
				if (_usrRenrorix1 != null)
				{
					_usrRenrorix1.doRetstart += doRetstartEventHandler;
					_usrRenrorix1.LoadAspect += LoadAspectEventHandler;
					_usrRenrorix1.ButtonRestartRas += ButtonRestartRasEventHandler;
					_usrRenrorix1.ButtonDisconnectRas += ButtonDisconnectRasEventHandler;
					_usrRenrorix1.HwsetChanged += HwsetChangedEventHandler;
					_usrRenrorix1.Load += LoadEventHandler;
					_usrRenrorix1.RefreshCflst += RefreshCflstEventHandler;
				}
			}
		}

		private MenuStrip _MenuStrip1;
		internal virtual MenuStrip MenuStrip1
		{
			get
			{
				return _MenuStrip1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_MenuStrip1 = value;
			}
		}

		private ToolStripMenuItem _OptionsToolStripMenuItem;
		internal virtual ToolStripMenuItem OptionsToolStripMenuItem
		{
			get
			{
				return _OptionsToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_OptionsToolStripMenuItem = value;
			}
		}

		private ToolStripMenuItem _Opzione1ToolStripMenuItem;
		internal virtual ToolStripMenuItem Opzione1ToolStripMenuItem
		{
			get
			{
				return _Opzione1ToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Opzione1ToolStripMenuItem = value;
			}
		}

		private ImageList _ImageList1;
		internal virtual ImageList ImageList1
		{
			get
			{
				return _ImageList1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ImageList1 = value;
			}
		}

		private ToolStripMenuItem _ToolStripMenuItem1;
		internal virtual ToolStripMenuItem ToolStripMenuItem1
		{
			get
			{
				return _ToolStripMenuItem1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ToolStripMenuItem1 = value;
			}
		}

		private ToolStripMenuItem _AboutToolStripMenuItem;
		internal virtual ToolStripMenuItem AboutToolStripMenuItem
		{
			get
			{
				return _AboutToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_AboutToolStripMenuItem_Click = new EventHandler(this.AboutToolStripMenuItem_Click);
				if (_AboutToolStripMenuItem != null)
				{
					_AboutToolStripMenuItem.Click -= value_AboutToolStripMenuItem_Click;
				}

				_AboutToolStripMenuItem = value;
				if (_AboutToolStripMenuItem != null)
				{
					_AboutToolStripMenuItem.Click += value_AboutToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ShowToolStripMenuItem;
		internal virtual ToolStripMenuItem ShowToolStripMenuItem
		{
			get
			{
				return _ShowToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ShowToolStripMenuItem_Click = new EventHandler(this.ShowToolStripMenuItem_Click);
				if (_ShowToolStripMenuItem != null)
				{
					_ShowToolStripMenuItem.Click -= value_ShowToolStripMenuItem_Click;
				}

				_ShowToolStripMenuItem = value;
				if (_ShowToolStripMenuItem != null)
				{
					_ShowToolStripMenuItem.Click += value_ShowToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ConfigToolStripMenuItem;
		internal virtual ToolStripMenuItem ConfigToolStripMenuItem
		{
			get
			{
				return _ConfigToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ConfigToolStripMenuItem_Click = new EventHandler(this.ConfigToolStripMenuItem_Click);
				if (_ConfigToolStripMenuItem != null)
				{
					_ConfigToolStripMenuItem.Click -= value_ConfigToolStripMenuItem_Click;
				}

				_ConfigToolStripMenuItem = value;
				if (_ConfigToolStripMenuItem != null)
				{
					_ConfigToolStripMenuItem.Click += value_ConfigToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ConnectionToolStripMenuItem1;
		internal virtual ToolStripMenuItem ConnectionToolStripMenuItem1
		{
			get
			{
				return _ConnectionToolStripMenuItem1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ConnectionToolStripMenuItem1 = value;
			}
		}

		private ToolStripMenuItem _MenuRestartConn;
		internal virtual ToolStripMenuItem MenuRestartConn
		{
			get
			{
				return _MenuRestartConn;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_MenuRestartConn_Click = new EventHandler(this.MenuRestartConn_Click);
				if (_MenuRestartConn != null)
				{
					_MenuRestartConn.Click -= value_MenuRestartConn_Click;
				}

				_MenuRestartConn = value;
				if (_MenuRestartConn != null)
				{
					_MenuRestartConn.Click += value_MenuRestartConn_Click;
				}
			}
		}

		private ToolStripMenuItem _MenuDisconnectConn;
		internal virtual ToolStripMenuItem MenuDisconnectConn
		{
			get
			{
				return _MenuDisconnectConn;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_MenuDisconnectConn_Click = new EventHandler(this.MenuDisconnectConn_Click);
				if (_MenuDisconnectConn != null)
				{
					_MenuDisconnectConn.Click -= value_MenuDisconnectConn_Click;
				}

				_MenuDisconnectConn = value;
				if (_MenuDisconnectConn != null)
				{
					_MenuDisconnectConn.Click += value_MenuDisconnectConn_Click;
				}
			}
		}

		private ToolStripMenuItem _DebugToolStripMenuItem;
		internal virtual ToolStripMenuItem DebugToolStripMenuItem
		{
			get
			{
				return _DebugToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_DebugToolStripMenuItem_Click = new EventHandler(this.DebugToolStripMenuItem_Click);
				if (_DebugToolStripMenuItem != null)
				{
					_DebugToolStripMenuItem.Click -= value_DebugToolStripMenuItem_Click;
				}

				_DebugToolStripMenuItem = value;
				if (_DebugToolStripMenuItem != null)
				{
					_DebugToolStripMenuItem.Click += value_DebugToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _RenrorixConsoleToolStripMenuItem;
		internal virtual ToolStripMenuItem RenrorixConsoleToolStripMenuItem
		{
			get
			{
				return _RenrorixConsoleToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_RenrorixConsoleToolStripMenuItem = value;
			}
		}

		private ToolStripMenuItem _ZoomToolStripMenuItem;
		internal virtual ToolStripMenuItem ZoomToolStripMenuItem
		{
			get
			{
				return _ZoomToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ZoomToolStripMenuItem_Click = new EventHandler(this.ZoomToolStripMenuItem_Click);
				if (_ZoomToolStripMenuItem != null)
				{
					_ZoomToolStripMenuItem.Click -= value_ZoomToolStripMenuItem_Click;
				}

				_ZoomToolStripMenuItem = value;
				if (_ZoomToolStripMenuItem != null)
				{
					_ZoomToolStripMenuItem.Click += value_ZoomToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ZoomToolStripMenuItem1;
		internal virtual ToolStripMenuItem ZoomToolStripMenuItem1
		{
			get
			{
				return _ZoomToolStripMenuItem1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ZoomToolStripMenuItem1_Click = new EventHandler(this.ZoomToolStripMenuItem1_Click);
				if (_ZoomToolStripMenuItem1 != null)
				{
					_ZoomToolStripMenuItem1.Click -= value_ZoomToolStripMenuItem1_Click;
				}

				_ZoomToolStripMenuItem1 = value;
				if (_ZoomToolStripMenuItem1 != null)
				{
					_ZoomToolStripMenuItem1.Click += value_ZoomToolStripMenuItem1_Click;
				}
			}
		}

		private ToolStripMenuItem _DisplayToolStripMenuItem;
		internal virtual ToolStripMenuItem DisplayToolStripMenuItem
		{
			get
			{
				return _DisplayToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_DisplayToolStripMenuItem = value;
			}
		}

		private ToolStripMenuItem _TypeToolStripMenuItem;
		internal virtual ToolStripMenuItem TypeToolStripMenuItem
		{
			get
			{
				return _TypeToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TypeToolStripMenuItem = value;
			}
		}

		private ToolStripMenuItem _ReloadToolStripMenuItem;
		internal virtual ToolStripMenuItem ReloadToolStripMenuItem
		{
			get
			{
				return _ReloadToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ReloadToolStripMenuItem_Click = new EventHandler(this.ReloadToolStripMenuItem_Click);
				if (_ReloadToolStripMenuItem != null)
				{
					_ReloadToolStripMenuItem.Click -= value_ReloadToolStripMenuItem_Click;
				}

				_ReloadToolStripMenuItem = value;
				if (_ReloadToolStripMenuItem != null)
				{
					_ReloadToolStripMenuItem.Click += value_ReloadToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _AlphabeticalMenuItem;
		internal virtual ToolStripMenuItem AlphabeticalMenuItem
		{
			get
			{
				return _AlphabeticalMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_AlphabeticalMenuItem_Click = new EventHandler(this.AlphabeticalMenuItem_Click);
				if (_AlphabeticalMenuItem != null)
				{
					_AlphabeticalMenuItem.Click -= value_AlphabeticalMenuItem_Click;
				}

				_AlphabeticalMenuItem = value;
				if (_AlphabeticalMenuItem != null)
				{
					_AlphabeticalMenuItem.Click += value_AlphabeticalMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _SortedByMenupMenuItem;
		internal virtual ToolStripMenuItem SortedByMenupMenuItem
		{
			get
			{
				return _SortedByMenupMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_SortedByMenupMenuItem_Click = new EventHandler(this.SortedByMenupMenuItem_Click);
				if (_SortedByMenupMenuItem != null)
				{
					_SortedByMenupMenuItem.Click -= value_SortedByMenupMenuItem_Click;
				}

				_SortedByMenupMenuItem = value;
				if (_SortedByMenupMenuItem != null)
				{
					_SortedByMenupMenuItem.Click += value_SortedByMenupMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _DividedByMenuMenuItem;
		internal virtual ToolStripMenuItem DividedByMenuMenuItem
		{
			get
			{
				return _DividedByMenuMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_DividedByMenuMenuItem_Click = new EventHandler(this.DividedByMenuMenuItem_Click);
				if (_DividedByMenuMenuItem != null)
				{
					_DividedByMenuMenuItem.Click -= value_DividedByMenuMenuItem_Click;
				}

				_DividedByMenuMenuItem = value;
				if (_DividedByMenuMenuItem != null)
				{
					_DividedByMenuMenuItem.Click += value_DividedByMenuMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ColorToolStripMenuItem;
		internal virtual ToolStripMenuItem ColorToolStripMenuItem
		{
			get
			{
				return _ColorToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ColorToolStripMenuItem_Click = new EventHandler(this.ColorToolStripMenuItem_Click);
				if (_ColorToolStripMenuItem != null)
				{
					_ColorToolStripMenuItem.Click -= value_ColorToolStripMenuItem_Click;
				}

				_ColorToolStripMenuItem = value;
				if (_ColorToolStripMenuItem != null)
				{
					_ColorToolStripMenuItem.Click += value_ColorToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _AspectToolStripMenuItem;
		internal virtual ToolStripMenuItem AspectToolStripMenuItem
		{
			get
			{
				return _AspectToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_AspectToolStripMenuItem = value;
			}
		}

		private ToolStripMenuItem _ZoomToolStripMenuItem2;
		internal virtual ToolStripMenuItem ZoomToolStripMenuItem2
		{
			get
			{
				return _ZoomToolStripMenuItem2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ZoomToolStripMenuItem2_Click = new EventHandler(this.ZoomToolStripMenuItem2_Click_1);
				if (_ZoomToolStripMenuItem2 != null)
				{
					_ZoomToolStripMenuItem2.Click -= value_ZoomToolStripMenuItem2_Click;
				}

				_ZoomToolStripMenuItem2 = value;
				if (_ZoomToolStripMenuItem2 != null)
				{
					_ZoomToolStripMenuItem2.Click += value_ZoomToolStripMenuItem2_Click;
				}
			}
		}

		private ToolStripMenuItem _StrechToolStripMenuItem;
		internal virtual ToolStripMenuItem StrechToolStripMenuItem
		{
			get
			{
				return _StrechToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_StrechToolStripMenuItem_Click = new EventHandler(this.StrechToolStripMenuItem_Click_1);
				if (_StrechToolStripMenuItem != null)
				{
					_StrechToolStripMenuItem.Click -= value_StrechToolStripMenuItem_Click;
				}

				_StrechToolStripMenuItem = value;
				if (_StrechToolStripMenuItem != null)
				{
					_StrechToolStripMenuItem.Click += value_StrechToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _CheckUpdatesToolStripMenuItem;
		internal virtual ToolStripMenuItem CheckUpdatesToolStripMenuItem
		{
			get
			{
				return _CheckUpdatesToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_CheckUpdatesToolStripMenuItem_Click = new EventHandler(this.CheckUpdatesToolStripMenuItem_Click);
				if (_CheckUpdatesToolStripMenuItem != null)
				{
					_CheckUpdatesToolStripMenuItem.Click -= value_CheckUpdatesToolStripMenuItem_Click;
				}

				_CheckUpdatesToolStripMenuItem = value;
				if (_CheckUpdatesToolStripMenuItem != null)
				{
					_CheckUpdatesToolStripMenuItem.Click += value_CheckUpdatesToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _StatisticToolStripMenuItem;
		internal virtual ToolStripMenuItem StatisticToolStripMenuItem
		{
			get
			{
				return _StatisticToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_StatisticToolStripMenuItem_Click = new EventHandler(this.StatisticToolStripMenuItem_Click);
				if (_StatisticToolStripMenuItem != null)
				{
					_StatisticToolStripMenuItem.Click -= value_StatisticToolStripMenuItem_Click;
				}

				_StatisticToolStripMenuItem = value;
				if (_StatisticToolStripMenuItem != null)
				{
					_StatisticToolStripMenuItem.Click += value_StatisticToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _FlashToolStripMenuItem;
		internal virtual ToolStripMenuItem FlashToolStripMenuItem
		{
			get
			{
				return _FlashToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_FlashToolStripMenuItem = value;
			}
		}

		private ToolStripMenuItem _FlashToolStripMenuItem1;
		internal virtual ToolStripMenuItem FlashToolStripMenuItem1
		{
			get
			{
				return _FlashToolStripMenuItem1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_FlashToolStripMenuItem1_Click = new EventHandler(this.FlashToolStripMenuItem1_Click);
				if (_FlashToolStripMenuItem1 != null)
				{
					_FlashToolStripMenuItem1.Click -= value_FlashToolStripMenuItem1_Click;
				}

				_FlashToolStripMenuItem1 = value;
				if (_FlashToolStripMenuItem1 != null)
				{
					_FlashToolStripMenuItem1.Click += value_FlashToolStripMenuItem1_Click;
				}
			}
		}

		private ToolStripMenuItem _InstallToolStripMenuItem;
		internal virtual ToolStripMenuItem InstallToolStripMenuItem
		{
			get
			{
				return _InstallToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_InstallToolStripMenuItem_Click = new EventHandler(this.InstallToolStripMenuItem_Click);
				if (_InstallToolStripMenuItem != null)
				{
					_InstallToolStripMenuItem.Click -= value_InstallToolStripMenuItem_Click;
				}

				_InstallToolStripMenuItem = value;
				if (_InstallToolStripMenuItem != null)
				{
					_InstallToolStripMenuItem.Click += value_InstallToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ViewToolStripMenuItem;
		internal virtual ToolStripMenuItem ViewToolStripMenuItem
		{
			get
			{
				return _ViewToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ViewToolStripMenuItem = value;
			}
		}

		private ToolStripMenuItem _DisplayOnlyToolStripMenuItem;
		internal virtual ToolStripMenuItem DisplayOnlyToolStripMenuItem
		{
			get
			{
				return _DisplayOnlyToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_DisplayOnlyToolStripMenuItem_Click = new EventHandler(this.DisplayOnlyToolStripMenuItem_Click);
				if (_DisplayOnlyToolStripMenuItem != null)
				{
					_DisplayOnlyToolStripMenuItem.Click -= value_DisplayOnlyToolStripMenuItem_Click;
				}

				_DisplayOnlyToolStripMenuItem = value;
				if (_DisplayOnlyToolStripMenuItem != null)
				{
					_DisplayOnlyToolStripMenuItem.Click += value_DisplayOnlyToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _DisplayRenrorixConsoleToolStripMenuItem;
		internal virtual ToolStripMenuItem DisplayRenrorixConsoleToolStripMenuItem
		{
			get
			{
				return _DisplayRenrorixConsoleToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_DisplayRenrorixConsoleToolStripMenuItem_Click = new EventHandler(this.DisplayRenrorixConsoleToolStripMenuItem_Click);
				if (_DisplayRenrorixConsoleToolStripMenuItem != null)
				{
					_DisplayRenrorixConsoleToolStripMenuItem.Click -= value_DisplayRenrorixConsoleToolStripMenuItem_Click;
				}

				_DisplayRenrorixConsoleToolStripMenuItem = value;
				if (_DisplayRenrorixConsoleToolStripMenuItem != null)
				{
					_DisplayRenrorixConsoleToolStripMenuItem.Click += value_DisplayRenrorixConsoleToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ConfigDataloggerToolStripMenuItem;
		internal virtual ToolStripMenuItem ConfigDataloggerToolStripMenuItem
		{
			get
			{
				return _ConfigDataloggerToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ConfigDataloggerToolStripMenuItem_Click = new EventHandler(this.ConfigDataloggerToolStripMenuItem_Click);
				if (_ConfigDataloggerToolStripMenuItem != null)
				{
					_ConfigDataloggerToolStripMenuItem.Click -= value_ConfigDataloggerToolStripMenuItem_Click;
				}

				_ConfigDataloggerToolStripMenuItem = value;
				if (_ConfigDataloggerToolStripMenuItem != null)
				{
					_ConfigDataloggerToolStripMenuItem.Click += value_ConfigDataloggerToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _AccessToolStripMenuItem;
		internal virtual ToolStripMenuItem AccessToolStripMenuItem
		{
			get
			{
				return _AccessToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_AccessToolStripMenuItem_Click = new EventHandler(this.AccessToolStripMenuItem_Click);
				if (_AccessToolStripMenuItem != null)
				{
					_AccessToolStripMenuItem.Click -= value_AccessToolStripMenuItem_Click;
				}

				_AccessToolStripMenuItem = value;
				if (_AccessToolStripMenuItem != null)
				{
					_AccessToolStripMenuItem.Click += value_AccessToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _FiltersToolStripMenuItem;
		internal virtual ToolStripMenuItem FiltersToolStripMenuItem
		{
			get
			{
				return _FiltersToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_FiltersToolStripMenuItem_Click = new EventHandler(this.FiltersToolStripMenuItem_Click);
				if (_FiltersToolStripMenuItem != null)
				{
					_FiltersToolStripMenuItem.Click -= value_FiltersToolStripMenuItem_Click;
				}

				_FiltersToolStripMenuItem = value;
				if (_FiltersToolStripMenuItem != null)
				{
					_FiltersToolStripMenuItem.Click += value_FiltersToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _SearchRenrorixToolStripMenuItem;
		internal virtual ToolStripMenuItem SearchRenrorixToolStripMenuItem
		{
			get
			{
				return _SearchRenrorixToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_SearchRenrorixToolStripMenuItem_Click = new EventHandler(this.SearchRenrorixToolStripMenuItem_Click);
				if (_SearchRenrorixToolStripMenuItem != null)
				{
					_SearchRenrorixToolStripMenuItem.Click -= value_SearchRenrorixToolStripMenuItem_Click;
				}

				_SearchRenrorixToolStripMenuItem = value;
				if (_SearchRenrorixToolStripMenuItem != null)
				{
					_SearchRenrorixToolStripMenuItem.Click += value_SearchRenrorixToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _SourceToolStripMenuItem;
		internal virtual ToolStripMenuItem SourceToolStripMenuItem
		{
			get
			{
				return _SourceToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_SourceToolStripMenuItem_Click = new EventHandler(this.SourceToolStripMenuItem_Click);
				if (_SourceToolStripMenuItem != null)
				{
					_SourceToolStripMenuItem.Click -= value_SourceToolStripMenuItem_Click;
				}

				_SourceToolStripMenuItem = value;
				if (_SourceToolStripMenuItem != null)
				{
					_SourceToolStripMenuItem.Click += value_SourceToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ChangeUSBPortToolStripMenuItem;
		internal virtual ToolStripMenuItem ChangeUSBPortToolStripMenuItem
		{
			get
			{
				return _ChangeUSBPortToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ChangeUSBPortToolStripMenuItem_Click = new EventHandler(this.ChangeUSBPortToolStripMenuItem_Click);
				if (_ChangeUSBPortToolStripMenuItem != null)
				{
					_ChangeUSBPortToolStripMenuItem.Click -= value_ChangeUSBPortToolStripMenuItem_Click;
				}

				_ChangeUSBPortToolStripMenuItem = value;
				if (_ChangeUSBPortToolStripMenuItem != null)
				{
					_ChangeUSBPortToolStripMenuItem.Click += value_ChangeUSBPortToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ResetToolStripMenuItem;
		internal virtual ToolStripMenuItem ResetToolStripMenuItem
		{
			get
			{
				return _ResetToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ResetToolStripMenuItem_Click = new EventHandler(this.ResetToolStripMenuItem_Click);
				if (_ResetToolStripMenuItem != null)
				{
					_ResetToolStripMenuItem.Click -= value_ResetToolStripMenuItem_Click;
				}

				_ResetToolStripMenuItem = value;
				if (_ResetToolStripMenuItem != null)
				{
					_ResetToolStripMenuItem.Click += value_ResetToolStripMenuItem_Click;
				}
			}
		}

		private PictureBox _PictureBox1;
		internal virtual PictureBox PictureBox1
		{
			get
			{
				return _PictureBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PictureBox1 = value;
			}
		}

		private ToolStripMenuItem _LanguageToolStripMenuItem;
		internal virtual ToolStripMenuItem LanguageToolStripMenuItem
		{
			get
			{
				return _LanguageToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LanguageToolStripMenuItem = value;
			}
		}

		private ToolStripMenuItem _EnglishToolStripMenuItem;
		internal virtual ToolStripMenuItem EnglishToolStripMenuItem
		{
			get
			{
				return _EnglishToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_EnglishToolStripMenuItem_Click = new EventHandler(this.EnglishToolStripMenuItem_Click);
				if (_EnglishToolStripMenuItem != null)
				{
					_EnglishToolStripMenuItem.Click -= value_EnglishToolStripMenuItem_Click;
				}

				_EnglishToolStripMenuItem = value;
				if (_EnglishToolStripMenuItem != null)
				{
					_EnglishToolStripMenuItem.Click += value_EnglishToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _FrenchToolStripMenuItem;
		internal virtual ToolStripMenuItem FrenchToolStripMenuItem
		{
			get
			{
				return _FrenchToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_FrenchToolStripMenuItem_Click = new EventHandler(this.ToolStripMenuItem3_Click);
				if (_FrenchToolStripMenuItem != null)
				{
					_FrenchToolStripMenuItem.Click -= value_FrenchToolStripMenuItem_Click;
				}

				_FrenchToolStripMenuItem = value;
				if (_FrenchToolStripMenuItem != null)
				{
					_FrenchToolStripMenuItem.Click += value_FrenchToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ItalianToolStripMenuItem;
		internal virtual ToolStripMenuItem ItalianToolStripMenuItem
		{
			get
			{
				return _ItalianToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ItalianToolStripMenuItem_Click = new EventHandler(this.ItalianToolStripMenuItem_Click);
				if (_ItalianToolStripMenuItem != null)
				{
					_ItalianToolStripMenuItem.Click -= value_ItalianToolStripMenuItem_Click;
				}

				_ItalianToolStripMenuItem = value;
				if (_ItalianToolStripMenuItem != null)
				{
					_ItalianToolStripMenuItem.Click += value_ItalianToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ChineseToolStripMenuItem;
		internal virtual ToolStripMenuItem ChineseToolStripMenuItem
		{
			get
			{
				return _ChineseToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ChineseToolStripMenuItem_Click = new EventHandler(this.ChineseToolStripMenuItem_Click);
				if (_ChineseToolStripMenuItem != null)
				{
					_ChineseToolStripMenuItem.Click -= value_ChineseToolStripMenuItem_Click;
				}

				_ChineseToolStripMenuItem = value;
				if (_ChineseToolStripMenuItem != null)
				{
					_ChineseToolStripMenuItem.Click += value_ChineseToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _AutomaticUpdateCheckToolStripMenuItem;
		internal virtual ToolStripMenuItem AutomaticUpdateCheckToolStripMenuItem
		{
			get
			{
				return _AutomaticUpdateCheckToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_AutomaticUpdateCheckToolStripMenuItem_Click = new EventHandler(this.AutomaticUpdateCheckToolStripMenuItem_Click);
				if (_AutomaticUpdateCheckToolStripMenuItem != null)
				{
					_AutomaticUpdateCheckToolStripMenuItem.Click -= value_AutomaticUpdateCheckToolStripMenuItem_Click;
				}

				_AutomaticUpdateCheckToolStripMenuItem = value;
				if (_AutomaticUpdateCheckToolStripMenuItem != null)
				{
					_AutomaticUpdateCheckToolStripMenuItem.Click += value_AutomaticUpdateCheckToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _GermanToolStripMenuItem;
		internal virtual ToolStripMenuItem GermanToolStripMenuItem
		{
			get
			{
				return _GermanToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_GermanToolStripMenuItem_Click = new EventHandler(this.GermanToolStripMenuItem_Click);
				if (_GermanToolStripMenuItem != null)
				{
					_GermanToolStripMenuItem.Click -= value_GermanToolStripMenuItem_Click;
				}

				_GermanToolStripMenuItem = value;
				if (_GermanToolStripMenuItem != null)
				{
					_GermanToolStripMenuItem.Click += value_GermanToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _TurkishToolStripMenuItem;
		internal virtual ToolStripMenuItem TurkishToolStripMenuItem
		{
			get
			{
				return _TurkishToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_TurkishToolStripMenuItem_Click = new EventHandler(this.TurkishToolStripMenuItem_Click);
				if (_TurkishToolStripMenuItem != null)
				{
					_TurkishToolStripMenuItem.Click -= value_TurkishToolStripMenuItem_Click;
				}

				_TurkishToolStripMenuItem = value;
				if (_TurkishToolStripMenuItem != null)
				{
					_TurkishToolStripMenuItem.Click += value_TurkishToolStripMenuItem_Click;
				}
			}
		}

		private ToolStripMenuItem _ServiceToolStripMenuItem;
		internal virtual ToolStripMenuItem ServiceToolStripMenuItem
		{
			get
			{
				return _ServiceToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_ServiceToolStripMenuItem_Click = new EventHandler(this.ServiceToolStripMenuItem_Click);
				if (_ServiceToolStripMenuItem != null)
				{
					_ServiceToolStripMenuItem.Click -= value_ServiceToolStripMenuItem_Click;
				}

				_ServiceToolStripMenuItem = value;
				if (_ServiceToolStripMenuItem != null)
				{
					_ServiceToolStripMenuItem.Click += value_ServiceToolStripMenuItem_Click;
				}
			}
		}
	}
}
