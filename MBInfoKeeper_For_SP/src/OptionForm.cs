/*
 * Shows the storage-card and auto-lock settings from PublicUnit as check boxes. OK copies them
 * back into PublicUnit, writes each to the registry as its bool ToString text, and turns
 * FormMain's lock timer on or off at once to match. Cancel discards the changes, and closing by
 * either path shows FormMain again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evravel.SelvaRo;

namespace MBInfoKeeper_For_SP
{
	/// <summary>
	/// The storage card and auto-lock options, kept in the registry and read back by
	/// FormMain.LoadOption at the next start.
	/// </summary>
	public class OptionForm : System.Windows.Forms.Form
	{
		private const string formtitle = "Options";
		private const string menuok = "OK";
		private const string menucancel = "Cancel";

		FormMain form;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menu_ok;
		private System.Windows.Forms.MenuItem menu_cancel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label lb_top;
		private System.Windows.Forms.CheckBox chk_storage;
		private System.Windows.Forms.CheckBox chk_autolock;

		public OptionForm(FormMain form)
		{
			PublicUnit.SetCursor(true);
			this.form = form;
			InitializeComponent();
			this.Text = PublicUnit.FormTitle;
			// The boxes start from the in-memory values, not from a fresh registry read.
			chk_storage.Checked = PublicUnit.storagecard;
			chk_autolock.Checked = PublicUnit.autolock;
			PublicUnit.SetCursor(false);
		}

		private void menu_ok_Click(object sender, System.EventArgs e)
		{
			PublicUnit.storagecard = chk_storage.Checked;
			PublicUnit.autolock = chk_autolock.Checked;
			// Saved as "True" or "False", the text bool.ToString produces.
			RegistryKey.CreateOption(PublicUnit.Optionstorage, PublicUnit.storagecard.ToString());
			RegistryKey.CreateOption(PublicUnit.Optionautolock, PublicUnit.autolock.ToString());
			// Applies the auto-lock choice right away instead of only at the next start.
			form.timer_lock.Enabled = PublicUnit.autolock;
			Close();
		}

		private void menu_cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OptionForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs on OK, on Cancel and on any other close.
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
			this.chk_storage = new System.Windows.Forms.CheckBox();
			this.chk_autolock = new System.Windows.Forms.CheckBox();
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
			// chk_storage
			//
			this.chk_storage.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.chk_storage.Location = new System.Drawing.Point(3, 24);
			this.chk_storage.Size = new System.Drawing.Size(170, 22);
			this.chk_storage.Text = "Save on storage card";
			//
			// chk_autolock
			//
			this.chk_autolock.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.chk_autolock.Location = new System.Drawing.Point(3, 50);
			this.chk_autolock.Size = new System.Drawing.Size(170, 22);
			this.chk_autolock.Text = "Auto lock";
			//
			// OptionForm
			//
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.chk_autolock);
			this.Controls.Add(this.chk_storage);
			this.Controls.Add(this.panel2);
			this.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.Menu = this.mainMenu1;
			this.Name = "OptionForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OptionForm_Closing);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
