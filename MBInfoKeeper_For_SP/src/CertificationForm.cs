/*
 * Prompts for the password and shows the caller form again once the prompt is allowed to close. OK
 * runs CheckPwdExe and closes on success. The Closing handler repeats the check whenever Canclose
 * is still false, so any other close is cancelled until the password matches. Each permitted close
 * runs DoClose, which restores the caller's timer from PublicUnit.autolock and shows the caller.
 * The formfile flag, and whether the caller is a FormMain, decide how the password is checked and
 * how Exit ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Evravel.SelvaRo;

namespace MBInfoKeeper_For_SP
{
	public class CertificationForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.TextBox txt_password;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lb_tip;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel p_line;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MenuItem menu_ok;
		private System.Windows.Forms.MenuItem menu_exit;

		private const string inputerrortip = "your password is wrong";
		private const string closemsg = "Exit InfoKeeper?";
		private const string closetitle = "InfoKeeper";
		public string inputtip = "Input your password";
		private System.Windows.Forms.Label lb_version;



		/// <summary>
		/// Caller form: shown again in DoClose and, when it is a FormMain, asked to verify the
		/// password.
		/// </summary>
		Form form;
		/// <summary>
		/// Set only after a successful check or from Exit; when true, the Closing handler skips the
		/// password check.
		/// </summary>
		bool Canclose = false;
		public bool formfile;
		private System.Windows.Forms.Timer timer;


		public CertificationForm(System.Windows.Forms.Form form, bool formfile, System.Windows.Forms.Timer timer)
		{


			this.timer = timer;

			this.formfile = formfile;
			//
			// Required for Windows Form Designer support
			//

			PublicUnit.SetCursor(false);
			PublicUnit.SetCursor(true);
			InitializeComponent();

			this.form = form;



			this.lb_version.Text = "Version:" + PublicUnit.productversion;

			this.Text = closetitle;

			PublicUnit.SetCursor(false);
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
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.txt_password = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lb_tip = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.p_line = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.lb_version = new System.Windows.Forms.Label();
			this.panel4.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.Add(this.menu_ok);
			this.mainMenu1.MenuItems.Add(this.menu_exit);
			//
			// menu_ok
			//
			this.menu_ok.Text = "OK";
			this.menu_ok.Click += new System.EventHandler(this.menu_OK_Click);
			//
			// menu_exit
			//
			this.menu_exit.Text = "Exit";
			this.menu_exit.Click += new System.EventHandler(this.menu_exit_Click);
			//
			// panel4
			//
			this.panel4.Controls.Add(this.panel5);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel4.Location = new System.Drawing.Point(0, 80);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(176, 28);
			//
			// panel5
			//
			this.panel5.Controls.Add(this.txt_password);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel5.Location = new System.Drawing.Point(0, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(176, 28);
			//
			// txt_password
			//
			this.txt_password.Dock = System.Windows.Forms.DockStyle.Top;
			this.txt_password.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.txt_password.Location = new System.Drawing.Point(0, 0);
			this.txt_password.Name = "txt_password";
			this.txt_password.PasswordChar = '*';
			this.txt_password.Size = new System.Drawing.Size(176, 19);
			this.txt_password.TabIndex = 2;
			this.txt_password.TextChanged += new System.EventHandler(this.txt_password_TextChanged);
			//
			// panel1
			//
			this.panel1.Controls.Add(this.lb_tip);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(176, 80);
			//
			// lb_tip
			//
			this.lb_tip.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lb_tip.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lb_tip.Location = new System.Drawing.Point(0, 59);
			this.lb_tip.Name = "lb_tip";
			this.lb_tip.Size = new System.Drawing.Size(176, 21);
			this.lb_tip.Text = "Input your password";
			//
			// panel2
			//
			this.panel2.Controls.Add(this.p_line);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(176, 16);
			//
			// p_line
			//
			this.p_line.BackColor = System.Drawing.Color.Gray;
			this.p_line.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.p_line.Location = new System.Drawing.Point(0, 15);
			this.p_line.Name = "p_line";
			this.p_line.Size = new System.Drawing.Size(176, 1);
			//
			// label2
			//
			this.label2.BackColor = System.Drawing.SystemColors.Control;
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(176, 16);
			this.label2.Text = "Certification";
			//
			// lb_version
			//
			this.lb_version.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_version.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lb_version.Location = new System.Drawing.Point(0, 108);
			this.lb_version.Name = "lb_version";
			this.lb_version.Size = new System.Drawing.Size(176, 21);
			this.lb_version.Text = "Input your password";
			//
			// CertificationForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.lb_version);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "CertificationForm";
			this.Text = "CertificationForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CertificationForm_Closing);
			this.Load += new System.EventHandler(this.CertificationForm_Load);
			this.panel4.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion




		private void CertificationForm_Closed(object sender, System.EventArgs e)
		{
		}

		private void CertificationForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{


			// A false Canclose means the close did not come through OK or Exit, so the password is
			// verified here; a wrong entry cancels the close and leaves the prompt open.
			if (!Canclose)
			{
				if (!this.CheckPwdExe())
				{
					e.Cancel = true;
					return;
				}

				DoClose();



				this.DialogResult = DialogResult.OK;
			}
			else
			{
				DoClose();
				this.DialogResult = DialogResult.OK;
			}
		}

		private void DoClose()
		{
			if (timer != null)
			{
				// The timer, which may be null, resumes only if PublicUnit.autolock is true; Exit
				// disables it instead.
				timer.Enabled = PublicUnit.autolock;
			}


			this.form.Show();
		}


		private void menu_OK_Click(object sender, System.EventArgs e)
		{
			if (CheckPwdExe())
			{

				Close();
			}
		}

		private bool CheckPwdExe()
		{


			// Only a formfile prompt over a FormMain checks through FormMain.CheckPassword and
			// then adopts the typed text as PublicUnit.password; every other case compares
			// directly with the stored PublicUnit.password.
			if (this.formfile)
			{
				if (form is FormMain)//for enter program
				{
					if (((FormMain)form).CheckPassword(txt_password.Text))
					{
						//assign the password
						PublicUnit.password = txt_password.Text;

						Canclose = true;
						return true;
					}
					else
					{

						// On a mismatch the tip turns red and the text is selected, so the next
						// keystroke replaces the wrong entry; txt_password_TextChanged resets the
						// tip.
						lb_tip.ForeColor = System.Drawing.Color.Red;
						lb_tip.Text = inputerrortip;
						txt_password.Focus();
						txt_password.SelectAll();
					}
				}
				else
				{
					if (PublicUnit.password == txt_password.Text)
					{
						Canclose = true;
						return true;
					}
					else
					{

						lb_tip.ForeColor = System.Drawing.Color.Red;
						lb_tip.Text = inputerrortip;
						txt_password.Focus();
						txt_password.SelectAll();
					}
				}
			}
			else
			{
				if (PublicUnit.password == txt_password.Text)
				{
					Canclose = true;
					return true;
				}
				else
				{

					lb_tip.ForeColor = System.Drawing.Color.Red;
					lb_tip.Text = inputerrortip;
					txt_password.Focus();
					txt_password.SelectAll();
				}
			}
			return false;
		}

		private void txt_password_TextChanged(object sender, System.EventArgs e)
		{
			lb_tip.Text = inputtip;
			lb_tip.ForeColor = System.Drawing.Color.Black;
		}


		private void menu_exit_Click(object sender, System.EventArgs e)
		{

			if (this.formfile)
			{

				if (form is FormMain)
				{
					if (timer != null)
					{
						timer.Enabled = false;
					}

					// Canclose is set before Close so the Closing handler does not demand the
					// password.
					this.Canclose = true;
					((FormMain)form).closetag = true;

					this.Close();
				}
				else
				{
					if (timer != null)
					{
						timer.Enabled = false;
					}
					this.Canclose = true;

					Application.Exit();

				}
			}
			else
			{
				// Without formfile, form must be a FormMain or the cast below throws; data is
				// saved through its save-as handler before Environment.Exit ends the process.
				if (timer != null)
				{
					timer.Enabled = false;
				}
				this.Canclose = true;

				((FormMain)form).menu_saveas_Click(null, EventArgs.Empty);
				Environment.Exit(0);
			}
		}



		private void CertificationForm_Load(object sender, System.EventArgs e)
		{
			lb_tip.Text = inputtip;
		}

	}
}
