/*
 * Asks for a new password twice. When both entries match and are not blank, it stores the password
 * in PublicUnit.password, optionally saves through FormMain's save-as handler, confirms with a
 * message box and closes. Closing always shows the FormMain again, and Exit marks it with closetag
 * before closing. On a first run the Load handler shows a notice first. KeyPreview sends Enter to
 * the same handler as OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.ComponentModel;
using Evravel.SelvaRo;

namespace MBInfoKeeper_For_SP
{
	public class SetPasswordForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;

		private const string formtitle = "Set Password";
		private const string menuok = "OK";
		private const string menuexit = "Exit";

		private const string confirmpassword = "The password was not correctly confirmed.";
		private const string emptypassword = "Password can not be blank ";

		private const string neednewpassword = "This is the first running, you need set a password for your secure information. Please remember the password always, if you lost it, your information may be not found back. We can not find both your password or information back also.";

		private const string passwordchanged = "Your password has been setup";

		/// <summary>
		/// Taken from the constructor's save argument; when true, a confirmed password triggers
		/// FormMain's save-as and sets its savetable.
		/// </summary>
		private bool mustsave = false;
		private bool firstrun = true;

		FormMain form;
		private System.Windows.Forms.MenuItem menu_ok;
		private System.Windows.Forms.MenuItem menu_exit;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label lb_top;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox txt_enter;
		private System.Windows.Forms.Label lb_pass;
		private System.Windows.Forms.TextBox txt_confirm;
		private System.Windows.Forms.Label lb_confirm;
		private System.Windows.Forms.Label lb_tip;


		public SetPasswordForm(FormMain form, bool save, bool firstrun)
		{
			this.firstrun = firstrun;

			mustsave = save;

			PublicUnit.SetCursor(false);
			PublicUnit.SetCursor(true);

			this.form = form;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = PublicUnit.FormTitle;
			menu_ok.Text = menuok;
			menu_exit.Text = menuexit;

			PublicUnit.SetCursor(false);
		}



		private void SetPasswordForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				#region shortcut key
				case Keys.Return:
				{
					//enter

					menu_ok_Click(null, EventArgs.Empty);
					break;
				}
				#endregion

			}
		}

		private void menu_ok_Click(object sender, System.EventArgs e)
		{


			// The check is trimmed, so an entry of only spaces counts as blank, although the
			// untrimmed text is what gets stored.
			if (txt_enter.Text.Trim() == "" || txt_enter.Text.Trim() == string.Empty)
			{

				lb_tip.Text = emptypassword;
				
				form.savetable = true;

				return;
			}

			// Pressing OK or Enter while the first box has focus and the confirm box differs moves
			// focus to the confirm box. For example, typing "abc" then Enter with an empty confirm
			// box lands there with the mismatch tip, which clears as soon as typing starts.
			if (txt_enter.Focused)
			{
				if (txt_confirm.Text != txt_enter.Text)
				{

					txt_confirm.Focus();

					lb_tip.Text = confirmpassword;


					return;
				}
			}



			if (txt_enter.Text == txt_confirm.Text)
			{
				// Assigned before menu_saveas_Click runs, so that call can read the new
				// PublicUnit.password.
				PublicUnit.password = txt_confirm.Text;

				if (mustsave)
				{
					form.menu_saveas_Click(null, EventArgs.Empty);

					form.savetable = true;
				}

				System.Windows.Forms.MessageBox.Show(passwordchanged, "Password Changed", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);



				Close();

			}
			else
			{
				lb_tip.Text = confirmpassword;
				return;
			}

		}

		private void menu_exit_Click(object sender, System.EventArgs e)
		{
			// closetag is set before Close, and the Closing handler still shows the FormMain.
			form.closetag = true;
			Close();
		}



		/// <summary>
		/// Wired to both text boxes, so editing either one clears the tip.
		/// </summary>
		private void txt_confirm_TextChanged(object sender, System.EventArgs e)
		{
			lb_tip.Text = "";

		}

		private void txt_enter_GotFocus(object sender, System.EventArgs e)
		{
			txt_enter.SelectAll();
		}

		private void txt_confirm_GotFocus(object sender, System.EventArgs e)
		{
			txt_confirm.SelectAll();
		}

		private void SetPasswordForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			form.Show();
		}

		private void SetPasswordForm_Load(object sender, System.EventArgs e)
		{
			if (firstrun)
			{
				MessageBox.Show(neednewpassword);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menu_ok = new System.Windows.Forms.MenuItem();
			this.menu_exit = new System.Windows.Forms.MenuItem();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.lb_top = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lb_tip = new System.Windows.Forms.Label();
			this.txt_confirm = new System.Windows.Forms.TextBox();
			this.lb_confirm = new System.Windows.Forms.Label();
			this.txt_enter = new System.Windows.Forms.TextBox();
			this.lb_pass = new System.Windows.Forms.Label();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.Add(this.menu_ok);
			this.mainMenu1.MenuItems.Add(this.menu_exit);
			//
			// menu_ok
			//
			this.menu_ok.Text = menuok;
			this.menu_ok.Click += new System.EventHandler(this.menu_ok_Click);
			//
			// menu_exit
			//
			this.menu_exit.Text = menuexit;
			this.menu_exit.Click += new System.EventHandler(this.menu_exit_Click);
			//
			// panel2
			//
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.lb_top);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(176, 16);
			//
			// panel3
			//
			this.panel3.BackColor = System.Drawing.Color.Gray;
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 15);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(176, 1);
			//
			// lb_top
			//
			this.lb_top.BackColor = System.Drawing.SystemColors.Control;
			this.lb_top.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_top.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.lb_top.Location = new System.Drawing.Point(0, 0);
			this.lb_top.Name = "lb_top";
			this.lb_top.Size = new System.Drawing.Size(176, 15);
			this.lb_top.Text = "New Password";
			//
			// panel1
			//
			this.panel1.Controls.Add(this.lb_tip);
			this.panel1.Controls.Add(this.txt_confirm);
			this.panel1.Controls.Add(this.lb_confirm);
			this.panel1.Controls.Add(this.txt_enter);
			this.panel1.Controls.Add(this.lb_pass);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(176, 150);
			//
			// lb_tip
			//
			this.lb_tip.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_tip.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.lb_tip.ForeColor = System.Drawing.Color.Red;
			this.lb_tip.Location = new System.Drawing.Point(0, 84);
			this.lb_tip.Name = "lb_tip";
			this.lb_tip.Size = new System.Drawing.Size(176, 62);
			//
			// txt_confirm
			//
			this.txt_confirm.Dock = System.Windows.Forms.DockStyle.Top;
			this.txt_confirm.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.txt_confirm.Location = new System.Drawing.Point(0, 64);
			this.txt_confirm.Name = "txt_confirm";
			this.txt_confirm.PasswordChar = '*';
			this.txt_confirm.Size = new System.Drawing.Size(176, 20);
			this.txt_confirm.TabIndex = 6;
			this.txt_confirm.GotFocus += new System.EventHandler(this.txt_confirm_GotFocus);
			this.txt_confirm.TextChanged += new System.EventHandler(this.txt_confirm_TextChanged);
			//
			// lb_confirm
			//
			this.lb_confirm.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_confirm.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.lb_confirm.Location = new System.Drawing.Point(0, 42);
			this.lb_confirm.Name = "lb_confirm";
			this.lb_confirm.Size = new System.Drawing.Size(176, 22);
			this.lb_confirm.Text = "Confirm password";
			//
			// txt_enter
			//
			this.txt_enter.Dock = System.Windows.Forms.DockStyle.Top;
			this.txt_enter.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.txt_enter.Location = new System.Drawing.Point(0, 22);
			this.txt_enter.Name = "txt_enter";
			this.txt_enter.PasswordChar = '*';
			this.txt_enter.Size = new System.Drawing.Size(176, 20);
			this.txt_enter.TabIndex = 4;
			this.txt_enter.GotFocus += new System.EventHandler(this.txt_enter_GotFocus);
			this.txt_enter.TextChanged += new System.EventHandler(this.txt_confirm_TextChanged);
			//
			// lb_pass
			//
			this.lb_pass.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_pass.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.lb_pass.Location = new System.Drawing.Point(0, 0);
			this.lb_pass.Name = "lb_pass";
			this.lb_pass.Size = new System.Drawing.Size(176, 22);
			this.lb_pass.Text = "Enter password";
			//
			// SetPasswordForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "SetPasswordForm";
			this.Text = "SetPasswordForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SetPasswordForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SetPasswordForm_KeyDown);
			this.Load += new System.EventHandler(this.SetPasswordForm_Load);
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
