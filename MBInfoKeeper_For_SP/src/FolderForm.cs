/*
 * Lists the folders passed in and selects the first. OK, from the menu or from Enter in the list,
 * stores the chosen InfoFolder in the editor's selectfolder before closing, while Cancel sets
 * closetag instead. Either way the Closing handler shows the InfoEditForm again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evravel.SelvaRo;

namespace MBInfoKeeper_For_SP
{
	/// <summary>
	/// Lets the user pick the folder of a new record for InfoEditForm; Cancel abandons the record.
	/// </summary>
	public class FolderForm : System.Windows.Forms.Form
	{
		private const string formtitle = "Select a folder";
		private const string menuok = "OK";
		private const string menucancel = "Cancel";

		InfoEditForm form;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menu_ok;
		private System.Windows.Forms.MenuItem menu_cancel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label lb_top;
		private System.Windows.Forms.ListBox lst_folder;

		public FolderForm(InfoEditForm form, InfoFolders folders)
		{
			// The wait cursor stays on while the list is filled and is turned off once the first
			// item is selected.
			PublicUnit.SetCursor(true);
			this.form = form;
			InitializeComponent();
			this.Text = PublicUnit.FormTitle;
			foreach (InfoFolder folder in folders)
			{
				// The ListBox shows each folder by its ToString text.
				lst_folder.Items.Add(folder);
			}
			// With no folders nothing is selected, OK returns without closing, and only Cancel
			// leaves the form.
			if (lst_folder.Items.Count > 0)
			{
				lst_folder.SelectedIndex = 0;
			}
			PublicUnit.SetCursor(false);
		}

		private void menu_ok_Click(object sender, System.EventArgs e)
		{
			if (lst_folder.SelectedItem == null)
			{
				return;
			}
			form.selectfolder = (InfoFolder)lst_folder.SelectedItem;
			Close();
		}

		private void menu_cancel_Click(object sender, System.EventArgs e)
		{
			form.closetag = true;
			Close();
		}

		private void lst_folder_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Enter goes through the same OK path, including its no-selection check.
				menu_ok_Click(null, EventArgs.Empty);
			}
		}

		private void FolderForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs on every close, whether it comes from OK, Cancel or any other path.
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
			this.lst_folder = new System.Windows.Forms.ListBox();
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
			// lst_folder
			//
			this.lst_folder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lst_folder.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lst_folder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lst_folder_KeyDown);
			//
			// FolderForm
			//
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.lst_folder);
			this.Controls.Add(this.panel2);
			this.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.Menu = this.mainMenu1;
			this.Name = "FolderForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FolderForm_Closing);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
