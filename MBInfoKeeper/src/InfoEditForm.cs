/*
 * Field layout and saving are left to TableControl, which builds its view into p_back, while the
 * ReadOnly flag drives both the buttons (SetMenu) and the view (ViewShow). In edit mode every
 * textbox change sets savetag, which Cancel checks before asking to save. tablecontrol exists only
 * after Load has a name and a folder, so handlers that can run earlier test it for null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evravel.SelvaRo;

namespace MBInfoKeeper
{
    /// <summary>
    /// Shows one record inside the main window's right panel through TableControl: read-only
    /// first, Edit switches to edit mode, Save stores the fields and hands a new record to
    /// FormMain.AddNewTable, Cancel offers to save and goes back to the read-only view.
    /// </summary>
    public class InfoEditForm : Form
    {
        private const string menuedit = "&Edit";
        private const string menusave = "&Save";
        private const string menucancel = "&Cancel";
        private const string closemsg = "Save you info before leave this form?";
        private const string closetitle = "Save";

        public FormMain mainform;
        public InfoTable table;
        /// <summary>
        /// Must be assigned before Load runs; if it is still null there, the form closes without
        /// showing the record.
        /// </summary>
        public InfoFolder selectfolder;
        public string infotableName = string.Empty;
        /// <summary>
        /// Load reads this flag to leave its naming loop and close the form; nothing in this class
        /// sets it.
        /// </summary>
        public bool closetag = false;

        private TableControl tablecontrol;
        private bool ReadOnly;
        private bool newtable;
        /// <summary>
        /// Set by any textbox change in edit mode and cleared by saving or cancelling.
        /// </summary>
        private bool savetag = false;

        private Label lb_foldername;
        private Panel p_buttons;
        private Button btn_edit;
        private Button btn_cancel;
        private Panel p_back;

        /// <summary>
        /// ReadOnly picks view or edit mode; newtable makes Cancel drop the record instead of going
        /// back to view mode.
        /// </summary>
        public InfoEditForm(FormMain form, InfoTable table, bool ReadOnly, bool newtable)
        {
            this.mainform = form;
            this.table = table;
            this.ReadOnly = ReadOnly;
            this.newtable = newtable;
            InitializeComponent();
            SetMenu();
        }

        private void SetMenu()
        {
            btn_edit.Text = ReadOnly ? menuedit : menusave;
            btn_cancel.Visible = !ReadOnly;
        }

        public void SetInfoTableName(string name)
        {
            infotableName = name;
        }

        /// <summary>
        /// A new record gets its name first; giving none closes the form.
        /// </summary>
        private void InfoEditForm_Load(object sender, EventArgs e)
        {
            // The modal dialog reopens until infotableName is non-empty or closetag is set, so a
            // dialog that sets neither keeps returning.
            while (infotableName == string.Empty && !closetag)
            {
                TableNameForm nameform = new TableNameForm(this);
                nameform.ShowDialog();
            }
            if (closetag || selectfolder == null)
            {
                Close();
                return;
            }
            table.tablename = infotableName;
            // The folder's tag becomes the record's icon.
            table.icon = selectfolder.tag;
            table.foldertype = selectfolder;
            lb_foldername.Text = selectfolder.name + "\\" + table.tablename;
            tablecontrol = new TableControl(p_back, table, ReadOnly);
            ViewShow();
        }

        private void ViewShow()
        {
            tablecontrol.ReadOnly = ReadOnly;
            tablecontrol.ViewShow();
            // Runs after ViewShow so the rebuilt view is laid out to the panel's current width.
            tablecontrol.ReSize(p_back.ClientSize.Width);
            if (!ReadOnly)
            {
                // A later switch to edit mode may attach the handler again to the same textbox,
                // which only sets the same flag.
                SetTextboxEvent(p_back);
            }
            SetMenu();
        }

        private void SetTextboxEvent(Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (c is TextBox)
                {
                    ((TextBox)c).TextChanged += new EventHandler(InfoEditForm_TextChanged);
                }
                // Recursion reaches textboxes nested inside panels at any depth.
                SetTextboxEvent(c);
            }
        }

        private void InfoEditForm_TextChanged(object sender, EventArgs e)
        {
            savetag = true;
        }

        private void btn_edit_Click(object sender, EventArgs e)
        {
            if (ReadOnly)
            {
                ReadOnly = false;
                ViewShow();
                return;
            }
            SaveTable();
        }

        private void SaveTable()
        {
            // The edited fields are written into table first, so AddNewTable receives the new
            // values.
            tablecontrol.SaveTable();
            mainform.AddNewTable(table);
            savetag = false;
            // After the first save, Cancel returns to the read-only view instead of closing the
            // form.
            newtable = false;
            ReadOnly = true;
            ViewShow();
        }

        /// <summary>
        /// Offers to save changed fields, then a new record is dropped while an existing one goes
        /// back to the read-only view.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            if (savetag && MessageBox.Show(closemsg, closetitle, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                SaveTable();
                // Answering Yes saves and leaves the form open in view mode, even for a new
                // record.
                return;
            }
            savetag = false;
            if (newtable)
            {
                Close();
                return;
            }
            ReadOnly = true;
            ViewShow();
        }

        private void InfoEditForm_Resize(object sender, EventArgs e)
        {
            // Resize can fire when InitializeComponent sets ClientSize, before Load has created
            // tablecontrol.
            if (tablecontrol != null)
            {
                tablecontrol.ReSize(p_back.ClientSize.Width);
            }
        }

        private void InitializeComponent()
        {
            this.lb_foldername = new Label();
            this.p_buttons = new Panel();
            this.btn_edit = new Button();
            this.btn_cancel = new Button();
            this.p_back = new Panel();
            this.p_buttons.SuspendLayout();
            this.SuspendLayout();
            // lb_foldername
            this.lb_foldername.BackColor = SystemColors.Control;
            this.lb_foldername.Dock = DockStyle.Top;
            this.lb_foldername.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lb_foldername.Size = new Size(400, 22);
            this.lb_foldername.TextAlign = ContentAlignment.MiddleLeft;
            // p_buttons
            this.p_buttons.Controls.Add(this.btn_cancel);
            this.p_buttons.Controls.Add(this.btn_edit);
            this.p_buttons.Dock = DockStyle.Bottom;
            this.p_buttons.Size = new Size(400, 34);
            // btn_edit
            this.btn_edit.Location = new Point(6, 5);
            this.btn_edit.Size = new Size(75, 25);
            this.btn_edit.Click += new EventHandler(this.btn_edit_Click);
            // btn_cancel
            this.btn_cancel.Location = new Point(87, 5);
            this.btn_cancel.Size = new Size(75, 25);
            this.btn_cancel.Text = menucancel;
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            // p_back
            this.p_back.BackColor = Color.White;
            this.p_back.Dock = DockStyle.Fill;
            // InfoEditForm
            this.ClientSize = new Size(400, 300);
            this.Controls.Add(this.p_back);
            this.Controls.Add(this.p_buttons);
            this.Controls.Add(this.lb_foldername);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "InfoEditForm";
            this.Load += new EventHandler(this.InfoEditForm_Load);
            this.Resize += new EventHandler(this.InfoEditForm_Resize);
            this.p_buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
