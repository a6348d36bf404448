/*
 * A dialog that edits the connection settings held in a ClassConnection. The caller sets ConnType,
 * and optionally GestioneUsb, before showing it. Load copies ConnType into the controls, and OK
 * writes them back and calls Save. The entry list is read from the phonebook file named in txtPbk,
 * both at load and whenever that box loses focus. Choosing an entry fills the COM port box from
 * that entry.
 */
using System;
using System.Windows.Forms;
using LibConnectionType;
using Microsoft.VisualBasic.CompilerServices;

namespace Renrorix
{
	/// <summary>
	/// Options > Source: how to reach the device (USB, Custom phonebook entry and COM port, or IP address).
	/// OK saves it; Connection > Restart uses it.
	/// </summary>
	public class DialogLinkSource : Form
	{
		public ClassGestioneUsb GestioneUsb;
		public ClassConnection ConnType;
		public LibM5.ClassM5Dut M5Dut;
		/// <summary>
		/// The three radio buttons are placed in the same table panel, so WinForms makes them
		/// mutually exclusive.
		/// </summary>
		private readonly RadioButton rbUsb = new RadioButton { Text = "USB", AutoSize = true };
		private readonly RadioButton rbCustom = new RadioButton { Text = "Custom", AutoSize = true };
		private readonly RadioButton rbIp = new RadioButton { Text = "IP address", AutoSize = true };
		private readonly Label lblUsb = new Label { AutoSize = true };
		private readonly TextBox txtPbk = new TextBox { Width = 260 };
		private readonly ComboBox cmbEntry = new ComboBox { Width = 260 };
		private readonly TextBox txtCom = new TextBox { Width = 260 };
		private readonly TextBox txtIp = new TextBox { Width = 260 };
		private readonly CheckBox chkLterm = new CheckBox { Text = "LTERM on close", AutoSize = true };

		public DialogLinkSource()
		{
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			var annulla = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var t = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
			// With two columns, the controls fill row by row in this order; the empty Labels keep
			// their cells blank so each label stays beside its input.
			t.Controls.AddRange(new Control[] { rbUsb, lblUsb, rbCustom, new Label(), Etichetta("Phonebook file"), txtPbk, Etichetta("Entry"), cmbEntry,
				Etichetta("COM port"), txtCom, rbIp, txtIp, chkLterm, new Label(), ok, annulla });
			Controls.Add(t);
			Text = "Source";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			AcceptButton = ok;
			CancelButton = annulla;
			Load += DialogLinkSource_Load;
			txtPbk.Leave += (s, e) => CaricaEntry();
			cmbEntry.SelectedIndexChanged += (s, e) =>
			{
				// The file is read again, and the selected index is assumed to match the order in
				// which CaricaEntry added the names; the bounds check guards against a file that
				// has changed since. Example: index 2 sets the COM box to v[2][1].
				var v = ClassConnection.LeggiPbk(txtPbk.Text);
				if (cmbEntry.SelectedIndex >= 0 && cmbEntry.SelectedIndex < v.Count)
				{
					txtCom.Text = v[cmbEntry.SelectedIndex][1];
				}
			};
			ok.Click += Ok_Click;
		}

		private static Label Etichetta(string s)
		{
			// The leading spaces indent these labels under the Custom option.
			return new Label { Text = "      " + s, AutoSize = true, Anchor = AnchorStyles.Left };
		}

		private void CaricaEntry()
		{
			try
			{
				// Clearing first stops repeated Leave events from adding the same entries twice.
				cmbEntry.Items.Clear();
				foreach (string[] v in ClassConnection.LeggiPbk(txtPbk.Text))
				{
					cmbEntry.Items.Add(v[0]);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		private void DialogLinkSource_Load(object sender, EventArgs e)
		{
			try
			{
				rbUsb.Checked = ConnType.TipoCon == ClassConnection.enumTipoConn.USB;
				rbCustom.Checked = ConnType.TipoCon == ClassConnection.enumTipoConn.Custom;
				rbIp.Checked = ConnType.TipoCon == ClassConnection.enumTipoConn.Ip;
				// Works when GestioneUsb is null, showing "no device port".
				lblUsb.Text = GestioneUsb == null || GestioneUsb.LastComActive.Length == 0 ? "no device port" : GestioneUsb.LastComActive;
				txtPbk.Text = ConnType.PhoneBook();
				CaricaEntry();
				// Set after the list is filled; a saved name that is not in the file still appears
				// as typed text.
				cmbEntry.Text = ConnType.EntryNameCustom;
				txtCom.Text = ConnType.COMPortCustom;
				txtIp.Text = ConnType.AddressIp;
				chkLterm.Checked = ConnType.LtermOnClose;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		private void Ok_Click(object sender, EventArgs e)
		{
			try
			{
				// Ip wins over Custom, and USB is chosen otherwise, including when no option is
				// checked.
				ConnType.TipoCon = rbIp.Checked ? ClassConnection.enumTipoConn.Ip : rbCustom.Checked ? ClassConnection.enumTipoConn.Custom : ClassConnection.enumTipoConn.USB;
				ConnType.PhoneBookFile = txtPbk.Text.Trim();
				ConnType.EntryNameCustom = cmbEntry.Text.Trim();
				ConnType.COMPortCustom = txtCom.Text.Trim();
				ConnType.AddressIp = txtIp.Text.Trim();
				ConnType.LtermOnClose = chkLterm.Checked;
				ConnType.Save();
			}
			catch (Exception ex)
			{
				// Exceptions are swallowed, and the OK button's DialogResult still closes the
				// dialog, so a failed save goes unreported.
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}
	}
}
