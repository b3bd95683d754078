/*
 * Dialog that trims the typed name and passes it to whichever owner it was built with,
 * FormMain.SetTableName or InfoEditForm.SetInfoTableName. An empty or all-blank name leaves it
 * open, and an owner of any other type just closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evravel.SelvaRo;

namespace MBInfoKeeper
{
    /// <summary>
    /// Asks a record's name: for FormMain it renames the selected record; for InfoEditForm it
    /// names a new record, and Cancel abandons it.
    /// </summary>
    public class TableNameForm : Form
    {
        private const string inputtip = "Input the item name";

        private Form form;
        private Label lb_msg;
        private TextBox txt_name;
        private Button btn_ok;
        private Button btn_cancel;

        public TableNameForm(Form form)
        {
            this.form = form;
            InitializeComponent();
            this.Text = PublicUnit.FormTitle;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            string name = txt_name.Text.Trim();
            // "   " trims to empty, so OK does nothing and the dialog stays.
            if (name == string.Empty)
            {
                return;
            }
            if (form is FormMain)
            {
                ((FormMain)form).SetTableName(name);
            }
            else if (form is InfoEditForm)
            {
                ((InfoEditForm)form).SetInfoTableName(name);
            }
            Close();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Only InfoEditForm gets closetag; for FormMain, Cancel simply closes and leaves the
            // name as it was.
            if (form is InfoEditForm)
            {
                ((InfoEditForm)form).closetag = true;
            }
            Close();
        }

        private void InitializeComponent()
        {
            this.lb_msg = new Label();
            this.txt_name = new TextBox();
            this.btn_ok = new Button();
            this.btn_cancel = new Button();
            this.SuspendLayout();
            // lb_msg
            this.lb_msg.Location = new Point(12, 12);
            this.lb_msg.Size = new Size(260, 20);
            this.lb_msg.Text = inputtip;
            // txt_name
            this.txt_name.Location = new Point(12, 36);
            this.txt_name.Size = new Size(260, 22);
            this.txt_name.TabIndex = 0;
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
            // TableNameForm
            this.AcceptButton = this.btn_ok;
            this.ClientSize = new Size(284, 107);
            this.Controls.Add(this.lb_msg);
            this.Controls.Add(this.txt_name);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TableNameForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
