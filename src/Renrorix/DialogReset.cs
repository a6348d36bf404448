/*
 * Confirmation dialog for an emergency reset, with red warnings, a RESET button and a Cancel
 * button in a fixed-size window centered on its parent. It resets nothing itself. RESET closes it
 * with DialogResult OK, Cancel or Esc closes it with Cancel, and the caller acts on that result.
 * The buttons' Click handlers are attached by their property setters when InitializeComponent
 * assigns the buttons.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Renrorix
{
    [DesignerGenerated]
    public class DialogReset : Form
    {
        /// <summary>
        /// The Load handler sets the window icon when the form is first shown, and the controls are
        /// built here.
        /// </summary>
        public DialogReset()
        {
            base.Load += this.DialogReset_Load;
            this.InitializeComponent();
        }

        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // base.Dispose runs in the finally block even if disposing the container throws.
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// SuspendLayout holds layout while each control is placed and sized, and ResumeLayout with
        /// PerformLayout apply it once at the end. Assigning Cancel_Button and btnReset runs their
        /// setters, which attach the Click handlers. Esc works through CancelButton.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.Cancel_Button = new Button();
            this.Label1 = new Label();
            this.Label2 = new Label();
            this.btnReset = new Button();
            this.Label3 = new Label();
            base.SuspendLayout();
            this.Cancel_Button.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.Cancel_Button.DialogResult = DialogResult.Cancel;
            this.Cancel_Button.Location = new Point(496, 274);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new Size(67, 23);
            this.Cancel_Button.TabIndex = 1;
            this.Cancel_Button.Text = "Cancel";
            this.Label1.Anchor = AnchorStyles.Top;
            this.Label1.AutoSize = true;
            this.Label1.Font = new Font("Tahoma", 15.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Label1.ForeColor = Color.Red;
            this.Label1.Location = new Point(147, 20);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(281, 25);
            this.Label1.TabIndex = 2;
            this.Label1.Text = "EMERGENCY SYSTEM RESET";
            this.Label2.Anchor = AnchorStyles.Top;
            this.Label2.AutoSize = true;
            this.Label2.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Label2.Location = new Point(115, 71);
            this.Label2.Name = "Label2";
            this.Label2.Size = new Size(344, 57);
            this.Label2.TabIndex = 3;
            this.Label2.Text = "The reset function can be used only when\r\n  it is impossible to establish a communication\r\nwith the device or it is not responding anymore\r\n";
            this.Label2.TextAlign = ContentAlignment.MiddleCenter;
            this.btnReset.Anchor = AnchorStyles.Top;
            this.btnReset.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnReset.ForeColor = Color.Red;
            this.btnReset.Location = new Point(238, 155);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new Size(98, 51);
            this.btnReset.TabIndex = 4;
            this.btnReset.Text = "RESET";
            this.btnReset.UseVisualStyleBackColor = true;
            this.Label3.Anchor = AnchorStyles.Top;
            this.Label3.AutoSize = true;
            this.Label3.Font = new Font("Tahoma", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.Label3.ForeColor = Color.Red;
            this.Label3.Location = new Point(67, 231);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(441, 25);
            this.Label3.TabIndex = 2;
            this.Label3.Text = "WARNING: all unsaved data may be lost!";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.Cancel_Button;
            base.ClientSize = new Size(575, 309);
            base.Controls.Add(this.btnReset);
            base.Controls.Add(this.Label2);
            base.Controls.Add(this.Label3);
            base.Controls.Add(this.Label1);
            base.Controls.Add(this.Cancel_Button);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DialogReset";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "EMERGENCY SYSTEM RESET";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// The button already carries DialogResult Cancel. The handler sets it again and closes the
        /// form explicitly.
        /// </summary>
        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// OK is what sets this exit apart from Cancel and Esc.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            try
            {
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }

        private void DialogReset_Load(object sender, EventArgs e)
        {
            base.Icon = LibPaths.GestioneVersioneCompilazione.GetIcon();
        }

        internal virtual Button Cancel_Button
        {
            [CompilerGenerated]
            get
            {
                return this._Cancel_Button;
            }
            // Moves the Click handler with the button: it is removed from the old button and added
            // to the new one, so only the current button calls Cancel_Button_Click. Removal works
            // because delegates to the same method on the same instance compare equal.
            [MethodImpl(MethodImplOptions.Synchronized)]
            [CompilerGenerated]
            set
            {
                EventHandler value2 = new EventHandler(this.Cancel_Button_Click);
                Button cancel_Button = this._Cancel_Button;
                if (cancel_Button != null)
                {
                    cancel_Button.Click -= value2;
                }
                this._Cancel_Button = value;
                cancel_Button = this._Cancel_Button;
                if (cancel_Button != null)
                {
                    cancel_Button.Click += value2;
                }
            }
        }

        internal virtual Label Label1
        {
            [CompilerGenerated]
            get
            {
                return this._Label1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [CompilerGenerated]
            set
            {
                this._Label1 = value;
            }
        }

        internal virtual Label Label2
        {
            [CompilerGenerated]
            get
            {
                return this._Label2;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [CompilerGenerated]
            set
            {
                this._Label2 = value;
            }
        }

        internal virtual Button btnReset
        {
            [CompilerGenerated]
            get
            {
                return this._btnReset;
            }
            // Same rewiring as Cancel_Button, here for btnReset_Click.
            [MethodImpl(MethodImplOptions.Synchronized)]
            [CompilerGenerated]
            set
            {
                EventHandler value2 = new EventHandler(this.btnReset_Click);
                Button btnReset = this._btnReset;
                if (btnReset != null)
                {
                    btnReset.Click -= value2;
                }
                this._btnReset = value;
                btnReset = this._btnReset;
                if (btnReset != null)
                {
                    btnReset.Click += value2;
                }
            }
        }

        internal virtual Label Label3
        {
            [CompilerGenerated]
            get
            {
                return this._Label3;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [CompilerGenerated]
            set
            {
                this._Label3 = value;
            }
        }

        private IContainer components;

        [AccessedThroughProperty("Cancel_Button")]
        private Button _Cancel_Button;

        [AccessedThroughProperty("Label1")]
        private Label _Label1;

        [AccessedThroughProperty("Label2")]
        private Label _Label2;

        [AccessedThroughProperty("btnReset")]
        private Button _btnReset;

        [AccessedThroughProperty("Label3")]
        private Label _Label3;
    }
}
