/*
 * Handheld name dialog that trims the typed name. For FormMain it first asks
 * CheckTablenameNotExit; a clash keeps the form open with a message in lb_tip and the text
 * selected, otherwise the name goes to SetTablename. For InfoEditForm the name goes to
 * SetInfoTableName. KeyPreview lets Enter typed in the text box reach the form's KeyDown handler
 * and act as OK, and every close shows the owner again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evravel.SelvaRo;

namespace MBInfoKeeper_For_SP
{
	/// <summary>
	/// Asks a record's name: for FormMain it renames the selected record, refusing a name already
	/// used in its folder; for InfoEditForm it names a new record, and Cancel abandons it.
	/// </summary>
	public class TablenameForm : System.Windows.Forms.Form
	{
		private const string formtitle = "Item Name";
		private const string menuok = "OK";
		private const string menucancel = "Cancel";
		private const string inputtip = "Input the item name";
		private const string nameexists = "The name is already used in this folder";

		Form form;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menu_ok;
		private System.Windows.Forms.MenuItem menu_cancel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label lb_top;
		public System.Windows.Forms.Label lb_msg;
		private System.Windows.Forms.TextBox txt_name;
		private System.Windows.Forms.Label lb_tip;

		public TablenameForm(Form form)
		{
			PublicUnit.SetCursor(true);
			this.form = form;
			InitializeComponent();
			this.Text = PublicUnit.FormTitle;
			PublicUnit.SetCursor(false);
		}

		private void menu_ok_Click(object sender, System.EventArgs e)
		{
			string name = txt_name.Text.Trim();
			// A blank or all-space name is ignored and the dialog stays.
			if (name == string.Empty)
			{
				return;
			}
			if (form is FormMain)
			{
				// A true result means the name is free; false stops here, before SetTablename is
				// reached.
				if (!((FormMain)form).CheckTablenameNotExit(name))
				{
					// lb_tip is drawn in red because of the ForeColor set in InitializeComponent.
					lb_tip.Text = nameexists;
					txt_name.Focus();
					txt_name.SelectAll();
					return;
				}
				((FormMain)form).SetTablename(name);
			}
			else if (form is InfoEditForm)
			{
				((InfoEditForm)form).SetInfoTableName(name);
			}
			Close();
		}

		private void menu_cancel_Click(object sender, System.EventArgs e)
		{
			if (form is InfoEditForm)
			{
				((InfoEditForm)form).closetag = true;
			}
			Close();
		}

		private void txt_name_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit clears the warning, so it never outlives the name it was about.
			lb_tip.Text = "";
		}

		private void TablenameForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is true, so this handler also sees Enter pressed while txt_name has
			// focus.
			if (e.KeyCode == Keys.Return)
			{
				menu_ok_Click(null, EventArgs.Empty);
			}
		}

		private void TablenameForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs for both owner types and on every kind of close, including after a successful
			// OK.
			form.Show();
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menu_ok = new System.Windows.Forms.MenuItem();
			this.menu_cancel = new System.Windows.Forms.MenuItem();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.lb_top = new System.Windows.Forms.Label();
			this.lb_msg = new System.Windows.Forms.Label();
			this.txt_name = new System.Windows.Forms.TextBox();
			this.lb_tip = new System.Windows.Forms.Label();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.Add(this.menu_ok);
			this.mainMenu1.MenuItems.Add(this.menu_cancel);
			//
			// menu_ok
			//
			this.menu_ok.Text = menuok;
			this.menu_ok.Click += new System.EventHandler(this.menu_ok_Click);
			//
			// menu_cancel
			//
			this.menu_cancel.Text = menucancel;
			this.menu_cancel.Click += new System.EventHandler(this.menu_cancel_Click);
			//
			// panel2
			//
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.lb_top);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Size = new System.Drawing.Size(176, 16);
			//
			// panel3
			//
			this.panel3.BackColor = System.Drawing.Color.Gray;
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Size = new System.Drawing.Size(176, 1);
			//
			// lb_top
			//
			this.lb_top.BackColor = System.Drawing.SystemColors.Control;
			this.lb_top.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_top.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.lb_top.Size = new System.Drawing.Size(176, 15);
			this.lb_top.Text = formtitle;
			//
			// lb_msg
			//
			this.lb_msg.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_msg.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.lb_msg.Size = new System.Drawing.Size(176, 22);
			this.lb_msg.Text = inputtip;
			//
			// txt_name
			//
			this.txt_name.Dock = System.Windows.Forms.DockStyle.Top;
			this.txt_name.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.txt_name.Size = new System.Drawing.Size(176, 20);
			this.txt_name.TextChanged += new System.EventHandler(this.txt_name_TextChanged);
			//
			// lb_tip
			//
			this.lb_tip.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_tip.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.lb_tip.ForeColor = System.Drawing.Color.Red;
			this.lb_tip.Size = new System.Drawing.Size(176, 40);
			//
			// TablenameForm
			//
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.lb_tip);
			this.Controls.Add(this.txt_name);
			this.Controls.Add(this.lb_msg);
			this.Controls.Add(this.panel2);
			this.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "TablenameForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TablenameForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TablenameForm_KeyDown);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
