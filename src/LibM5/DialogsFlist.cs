/*
 * Three small dialogs, each laid out by Componi as one vertical column. DialogAccessCode checks a
 * code with the device and stores the code and level in ClassAcode. DialFiltersFlist reads and
 * saves the highest listed level in the VB application settings. DiagSearchFlist searches every
 * tab's TreeView and cycles through the matches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	/// <summary>
	/// Access menu (Ctrl+A): sends ACODE=code; on OK keeps the code and the level it opens.
	/// </summary>
	public class DialogAccessCode : Form
	{
		public ClassM5Dut M5Dut;
		public TextBox txtCode = new TextBox { PasswordChar = '*', Width = 160 };
		public Label lblEsito = new Label { AutoSize = true, Text = "Access code" };
		public Button btnOk = new Button { Text = "OK" };

		public DialogAccessCode()
		{
			DialFiltersFlist.Componi(this, "Access", lblEsito, txtCode, btnOk);
			AcceptButton = btnOk;
			btnOk.Click += Conferma;
		}

		private void Conferma(object sender, EventArgs e)
		{
			try
			{
				string rx = "", err = "", code = txtCode.Text.Trim();
				// The code is accepted only when the trimmed answer is exactly "OK".
				if (M5Dut.SendAsyncWait("ACODE=" + code, ref rx, null, ref err) && rx.Trim() == "OK")
				{
					ClassAcode.Acode = code;
					ClassAcode.Livello = LeggiLivello();
					DialogResult = DialogResult.OK;
					return;
				}
				// On failure the stored code and level are reset to none and L0.
				ClassAcode.Acode = "";
				ClassAcode.Livello = "L0";
				lblEsito.Text = rx.Length > 0 ? rx : err;
				txtCode.Focus();
				txtCode.SelectAll();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// The code opens at least L1: the highest level whose function (in the list) answers.
		/// </summary>
		private string LeggiLivello()
		{
			try
			{
				// Tries L3 and then L2, each with the first function of that level in the list,
				// sent as a query with '?'. The first level whose answer does not start with "104"
				// wins. A level with no function in the list is skipped.
				foreach (string liv in new[] { "L3", "L2" })
				{
					ClassFlist.classFunzione f = ClassFlist.lastFlist?.sortList.Find(x => x.LivelloAccessoStr == liv);
					string rx = "", err = "";
					if (f != null && M5Dut.SendAsyncWait(f.CodiceMnemonicoSenzaPar + "?", ref rx, null, ref err) && !rx.StartsWith("104"))
					{
						return liv;
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return "L1";
		}
	}

	/// <summary>
	/// Options > Filters: the highest access level the function list shows, saved, applied on the next read.
	/// </summary>
	public class DialFiltersFlist : Form
	{
		public ComboBox cmbLivello = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		public Button btnOk = new Button { Text = "OK" };

		public DialFiltersFlist()
		{
			cmbLivello.Items.AddRange(new object[] { "L0", "L1", "L2", "L3" });
			// Reads the saved level, or L3 when nothing is saved.
			cmbLivello.SelectedItem = Interaction.GetSetting("Renrorix", "Flist", ClassFlist.KeyLivelloMax, "L3");
			Componi(this, "Filters", new Label { AutoSize = true, Text = "Functions up to level" }, cmbLivello, btnOk);
			AcceptButton = btnOk;
			btnOk.Click += (s, e) =>
			{
				// Saves the combo's text, which is read again on the next list read.
				Interaction.SaveSetting("Renrorix", "Flist", ClassFlist.KeyLivelloMax, cmbLivello.Text);
				DialogResult = DialogResult.OK;
			};
		}

		/// <summary>
		/// Stacks the controls top to bottom in a fixed dialog that sizes itself to its contents.
		/// </summary>
		internal static void Componi(Form f, string titolo, params Control[] c)
		{
			var p = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
			p.Controls.AddRange(c);
			f.Controls.Add(p);
			f.Text = titolo;
			f.FormBorderStyle = FormBorderStyle.FixedDialog;
			f.StartPosition = FormStartPosition.CenterScreen;
			f.MinimizeBox = f.MaximizeBox = false;
			f.AutoSize = true;
			f.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}
	}

	/// <summary>
	/// Ctrl+F: finds functions by code, display name or description and selects them in the list.
	/// </summary>
	public class DiagSearchFlist : Form
	{
		public ClassFlist Flist;
		public TextBox txtFind = new TextBox { Width = 200 };
		public Button btnFind = new Button { Text = "Find" };
		public Button btnNext = new Button { Text = "Next" };
		public Label lblEsito = new Label { AutoSize = true };
		private readonly List<TreeNode> trovati = new List<TreeNode>();
		private int indice;

		public DiagSearchFlist()
		{
			DialFiltersFlist.Componi(this, "Search", txtFind, btnFind, btnNext, lblEsito);
			AcceptButton = btnFind;
			btnFind.Click += (s, e) => Cerca();
			btnNext.Click += (s, e) => Seleziona(indice + 1);
		}

		private void Cerca()
		{
			try
			{
				trovati.Clear();
				// Each tab page's first control is cast to TreeView.
				foreach (TabPage tp in Flist.DataRefreshFlist.TabControlFlist.TabPages)
				{
					// Both sides are uppercased, so the search ignores case.
					Aggiungi(((TreeView)tp.Controls[0]).Nodes, txtFind.Text.Trim().ToUpper());
				}
				lblEsito.Text = "Not found";
				// The label is reset first; Seleziona overwrites it when there are matches.
				Seleziona(0);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		private void Aggiungi(TreeNodeCollection nodi, string t)
		{
			foreach (TreeNode n in nodi)
			{
				var f = n.Tag as ClassFlist.classFunzione;
				// Matches the text in the code, the display name or the description. Empty text
				// matches nothing, and children are searched even when their parent matched.
				if (f != null && t.Length > 0 && (f.CodiceMnemonicoSenzaPar + "|" + f.nomeFunzioneDisplay + "|" + f.descrizioneCodiceMnemonico).ToUpper().Contains(t))
				{
					trovati.Add(n);
				}
				Aggiungi(n.Nodes, t);
			}
		}

		private void Seleziona(int i)
		{
			try
			{
				if (trovati.Count == 0)
				{
					return;
				}
				// Wraps around: with 3 matches, Next from the third (indice 2) gives 3 % 3 = 0,
				// the first.
				indice = i % trovati.Count;
				TreeNode n = trovati[indice];
				// Shows the tab holding the node, taken as the tree view's parent.
				Flist.DataRefreshFlist.TabControlFlist.SelectedTab = (TabPage)n.TreeView.Parent;
				n.TreeView.SelectedNode = n;
				n.EnsureVisible();
				lblEsito.Text = (indice + 1).ToString() + "/" + trovati.Count.ToString() + " " + n.Text;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}
	}
}
