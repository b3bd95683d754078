/*
 * Modal password prompt for FormMain. OK asks FormMain.CheckPassword; on a match the text is
 * stored in form.password and the dialog closes with DialogResult.OK. On a mismatch the dialog
 * stays open, shows the error tip in red and selects the typed text, and any further typing
 * restores the normal tip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evravel.SelvaRo;

namespace MBInfoKeeper
{
    /// <summary>
    /// Asks the password of the information being loaded. OK hands a right password to the main
    /// form; Cancel clears its showPassForm, which ends its asking loop.
    /// </summary>
    public class CertificationForm : Form
    {
        private const string inputtip = "Input your password";
        private const string inputerrortip = "your password is wrong";

        private FormMain form;
        private Label lb_tip;
        private TextBox txt_password;
        private Button btn_ok;
        private Button btn_cancel;

        public CertificationForm(FormMain form)
        {
            this.form = form;
            InitializeComponent();
            this.Text = PublicUnit.FormTitle;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // The check is left wholly to FormMain; this form keeps no password of its own.
            if (form.CheckPassword(txt_password.Text))
            {
                // Stored before DialogResult is set, so form.password already holds the accepted
                // text when the dialog closes.
                form.password = txt_password.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                lb_tip.ForeColor = Color.Red;
                lb_tip.Text = inputerrortip;
                // With the text selected, the next keystroke replaces the wrong password.
                txt_password.Focus();
                txt_password.SelectAll();
            }
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            form.showPassForm = false;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void txt_password_TextChanged(object sender, EventArgs e)
        {
            // Any edit, including typing over the selected text, puts back the default colour and
            // tip.
            lb_tip.ForeColor = SystemColors.ControlText;
            lb_tip.Text = inputtip;
        }

        /// <summary>
        /// AcceptButton makes Enter press OK, and PasswordChar masks each typed character with '*'.
        /// </summary>
        private void InitializeComponent()
        {
            this.lb_tip = new Label();
            this.txt_password = new TextBox();
            this.btn_ok = new Button();
            this.btn_cancel = new Button();
            this.SuspendLayout();
            // lb_tip
            this.lb_tip.Location = new Point(12, 12);
            this.lb_tip.Size = new Size(260, 20);
            this.lb_tip.Text = inputtip;
            // txt_password
            this.txt_password.Location = new Point(12, 36);
            this.txt_password.PasswordChar = '*';
            this.txt_password.Size = new Size(260, 22);
            this.txt_password.TabIndex = 0;
            this.txt_password.TextChanged += new EventHandler(this.txt_password_TextChanged);
            // btn_ok
            this.btn_ok.Location = new Point(116, 70);
            this.btn_ok.Size = new Size(75, 25);
            this.btn_ok.TabIndex = 1;
            this.btn_ok.Text = "OK";
            this.btn_ok.Click += new EventHandler(this.btn_ok_Click);
            // btn_cancel
            this.btn_cancel.Location = new Point(197, 70);
            this.btn_cancel.Size = new Size(75, 25);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            // CertificationForm
            this.AcceptButton = this.btn_ok;
            this.ClientSize = new Size(284, 107);
            this.Controls.Add(this.lb_tip);
            this.Controls.Add(this.txt_password);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CertificationForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
