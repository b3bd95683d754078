/*
 * Shows one InfoTable inside p_back through a TableControl and switches between a read-only view
 * and an editable view, rewiring the two soft keys to match. On load it reopens modal dialogs
 * until a folder and, if none was preset, a table name are chosen; FolderForm and TablenameForm
 * receive this form, and the loops end only once selectfolder is non-null and infotableName is
 * non-empty, or closetag is true. In edit mode any text change in a nested TextBox sets savetag,
 * which CheckSavetag uses to offer a save before leaving. Saving writes the controls back into the
 * table and hands it to the main form, which is shown again whenever this form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Evravel.SelvaRo;
using System.Resources;
using Microsoft.WindowsCE.Forms;

namespace MBInfoKeeper_For_SP
{
    public partial class InfoEditForm : Form
    {
        /// <summary>
        /// Soft-key captions and message texts; menuok is the left-key caption in read-only mode,
        /// where that key closes the form.
        /// </summary>
        private const string menuok = "Close";
        private const string menucancel = "Cancel";
        private const string menuedit = "Edit";
        private const string menusave = "Save";
        private const string closemsg = "Save you info before leave this form?";
        private const string closetitle = "Save";
        private const string overtimetip = "The probation period is up, this function automatically forbiden";
        private const string overtimetitle = "You are using a overtime version";
        private const string formtitle = "Info Viewer";
        /// <summary>
        /// Owner form: supplies the folders, the image list, AddNewTable, save-as and ExpandAll,
        /// and is shown again on close.
        /// </summary>
        public FormMain mainform;
        private InfoTable table;
        /// <summary>
        /// Empty means no name yet, so Load prompts for one; CheckSavetag also refuses to save
        /// while it is empty.
        /// </summary>
        public string infotableName = string.Empty;
        /// <summary>
        /// Colour key: icon pixels of exactly (255,255,254) are skipped by pic_header_Paint,
        /// letting the cleared background show through.
        /// </summary>
        private readonly Color trancolor = Color.FromArgb(255, 255, 254);
        
        /// <summary>
        /// Created in Load only after a folder and name are settled; Resize checks for null because
        /// it can fire before then.
        /// </summary>
        private TableControl tablecontrol;
        private bool ReadOnly;

        /// <summary>
        /// Checked after each selection dialog in Load; when true, prompting stops and the form
        /// closes.
        /// </summary>
        public bool closetag = false;
        public bool hasedit = false;
        /// <summary>
        /// Set by any text change in edit mode and cleared after a save; nothing is asked on
        /// leaving while it is false.
        /// </summary>
        private bool savetag = false;
        /// <summary>
        /// When true, Cancel closes the form instead of returning to the read-only view.
        /// </summary>
        public bool newtable = false;
        public InfoFolder selectfolder;

        /// <summary>
        /// Scroll position before a key step, compared with the position after it to detect that an
        /// edge was reached.
        /// </summary>
        private Point location = new Point();
        /// <summary>
        /// Vertical offset requested by the Up/Down keys, moved 5 pixels per press.
        /// </summary>
        private int autoscrollpositiony = 0;

        public InfoEditForm(FormMain form, InfoTable table,bool ReadOnly, bool newtable)
        {
            // Cursor state is set through PublicUnit for the duration of construction and reset at
            // the end.
            PublicUnit.SetCursor(false);
            PublicUnit.SetCursor(true);
            this.ReadOnly = ReadOnly;
            this.mainform = form;
            this.table = table;
            this.newtable = newtable;
            // Must run before SetMenu, which sets the text and handlers of menu_ok and menu_menu.
            InitializeComponent();
            this.Text = formtitle;
            SetMenu();
            PublicUnit.SetCursor(false);
        }

        /// <summary>
        /// Detaches all four possible handlers before attaching the pair for the current mode, so
        /// switching modes repeatedly leaves one handler per key; removing a delegate that is not
        /// attached has no effect.
        /// </summary>
        private void SetMenu()
        {
            menu_ok.Click -= new EventHandler(menuCancel_Click);
            menu_ok.Click -= new EventHandler(menuAdd_Click);
            menu_menu.Click -= new EventHandler(menuEdit_click);
            menu_menu.Click -= new EventHandler(menuBack_Click);


            if (ReadOnly)
            {
                menu_ok.Text = menuok;
                menu_ok.Click += new EventHandler(menuCancel_Click);
                menu_menu.Text = menuedit;
                menu_menu.Click += new EventHandler(menuEdit_click);
            }
            else
            {
                menu_ok.Text = menusave;
                menu_ok.Click += new EventHandler(menuAdd_Click);
                menu_menu.Text = menucancel;
                menu_menu.Click += new EventHandler(menuBack_Click);
            }
        }

        /// <summary>
        /// Cancel in edit mode: offers to save first, then either closes a new table or rebuilds
        /// the existing table's view as read-only and restores the Close/Edit menu.
        /// </summary>
        private void menuBack_Click(object sender, EventArgs e)
        {
            CheckSavetag();
            if (newtable)
            {
                this.Close();
                return;
            }
            else
            {
                ReadOnly = true;
                tablecontrol.ReadOnly = true;
                tablecontrol.ViewShow();
                if (!ReadOnly)
                {
                    SetTextboxEvent(this);
                }
                SetMenu();
            }
        }

        /// <summary>
        /// Asks only when savetag is set, and saves only on Yes while editable with a folder and
        /// name present; SaveTable copies the controls into the table before AddNewTable passes it
        /// on. Answering No leaves savetag set.
        /// </summary>
        private void CheckSavetag()
        {
            if (savetag)
            {
                DialogResult dr = MessageBox.Show(closemsg, closetitle, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (dr == DialogResult.Yes)
                {
                    if (!ReadOnly)
                    {
                        if (selectfolder != null && infotableName != string.Empty)
                        {
                            if (infotableName != string.Empty)
                            {
                                tablecontrol.SaveTable();
                                mainform.AddNewTable(table);
                                savetag = false;
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void InfoEditForm_Load(object sender, EventArgs e)
        {
            // Reopens the folder dialog until a folder is set; closetag lets the user abandon the
            // loop.
            while (selectfolder == null)
            {
                ShowSelectFolder();
                if (closetag)
                {
                    break;
                }
            }
            if (closetag)
            {
                Close();
                return;
            }

            // The name prompt appears only when no name was supplied beforehand; the chosen name
            // then becomes the table's name.
            if (infotableName == string.Empty)
            {
                while (infotableName == "" || infotableName == string.Empty)
                {
                    ShowSelectName();
                    if (closetag)
                    {
                        break;
                    }
                }
                if (closetag)
                {
                    Close();
                    return;
                }
                table.tablename = infotableName;
            }
            // Header text is folder and table joined by a backslash, e.g. folder "Work" and table
            // "Bank" give "Work\Bank".
            lb_foldername.Text = selectfolder.name + "\\" + table.tablename;
            PublicUnit.SetCursor(true);
            // The folder tag serves both as the table's icon value and as the index into the main
            // form's image list; new Bitmap makes a separate copy of that image.
            table.icon = selectfolder.tag;
            pic_header.Image = new Bitmap(mainform.img_list.Images[selectfolder.tag]);
            table.foldertype = selectfolder;
            // TableControl builds its controls inside p_back; this must precede SetTextboxEvent so
            // the new text boxes exist to be hooked.
            tablecontrol = new TableControl(p_back, table, ReadOnly);
            tablecontrol.ViewShow();
            PublicUnit.SetCursor(false);
            if (!ReadOnly)
            {
                SetTextboxEvent(this);
            }
        }

        /// <summary>
        /// Walks the control tree recursively so text boxes nested in panels at any depth get the
        /// change handler.
        /// </summary>
        private void SetTextboxEvent(Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (c is TextBox)
                {
                    ((TextBox)c).TextChanged += new EventHandler(InfoEditForm_TextChanged);
                }
                if (c.Controls.Count > 0)
                {
                    SetTextboxEvent(c);
                }
            }
        }

        private void InfoEditForm_TextChanged(object sender, EventArgs e)
        {
            savetag = true;
        }

        private void ShowSelectFolder()
        {
            FolderForm form = new FolderForm(this, mainform.folders);
            form.ShowDialog();
        }

        private void ShowSelectName()
        {
            TablenameForm tableform = new TablenameForm(this);
            tableform.ShowDialog();
        }

        /// <summary>
        /// Public so the name dialog can hand back the chosen name; Load's loop watches
        /// infotableName.
        /// </summary>
        public void SetInfoTableName(string name)
        {
            infotableName = name;
        }

        /// <summary>
        /// Runs however the form closes, including Close calls from the menus and Load; the close
        /// is never cancelled.
        /// </summary>
        private void InfoEditForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mainform.Show();
        }

        /// <summary>
        /// Save: copies controls into the table, registers it with the main form and runs its
        /// save-as handler, then closes this form and expands the main form's tree.
        /// </summary>
        private void menuAdd_Click(object sender, EventArgs e)
        {
            tablecontrol.SaveTable();
            if (!ReadOnly)
            {
                mainform.AddNewTable(table);
                mainform.menu_saveas_Click(null, null);
            }
            savetag = false;
            Close();
            mainform.ExpandAll();
        }

        private void menuCancel_Click(object sender, EventArgs e)
        {
            CheckSavetag();
            Close();
        }

        /// <summary>
        /// Refused when registration state is overtime. Otherwise clears p_back and rebuilds the
        /// view as editable, hooks the new text boxes and focuses the table panel so input goes to
        /// the table.
        /// </summary>
        private void menuEdit_click(object sender, EventArgs e)
        {
            if (PublicUnit.regType == PublicUnit.RegType.overtime)
            {
                MessageBox.Show(overtimetip, overtimetitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            PublicUnit.SetCursor(true);
            ReadOnly = false;
            SetMenu();
            p_back.Controls.Clear();
            tablecontrol.ReadOnly = false;
            tablecontrol.ViewShow();
            if (!ReadOnly)
            {
                SetTextboxEvent(this);
            }
            tablecontrol.tablepanel.Focus();
            PublicUnit.SetCursor(false);

        }

        /// <summary>
        /// KeyPreview lets the form see keys first; scrolling applies only in read-only mode, where
        /// the fields are not taking input.
        /// </summary>
        private void InfoEditForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up && ReadOnly)
            {
                location = tablecontrol.tablepanel.AutoScrollPosition;
                autoscrollpositiony -= 5;
                tablecontrol.tablepanel.AutoScrollPosition = new Point(0, autoscrollpositiony);
                // Position unchanged means the top was already reached, so the requested offset
                // restarts at 0.
                if (location == tablecontrol.tablepanel.AutoScrollPosition)
                {
                    autoscrollpositiony = 0;
                }
            }
            if (e.KeyCode == Keys.Down && ReadOnly)
            {
                location = tablecontrol.tablepanel.AutoScrollPosition;
                autoscrollpositiony += 5;
                tablecontrol.tablepanel.AutoScrollPosition = new Point(0, autoscrollpositiony);
                // Position unchanged means the bottom was reached; undoing the step keeps the
                // offset from growing past it, e.g. stuck at 100, Down requests 105 and falls back
                // to 100.
                if (location == tablecontrol.tablepanel.AutoScrollPosition)
                {
                    autoscrollpositiony -= 5;
                }
            }
        }

        private void InfoEditForm_Resize(object sender, EventArgs e)
        {
            if (SystemSettings.ScreenOrientation == ScreenOrientation.Angle0 || SystemSettings.ScreenOrientation == ScreenOrientation.Angle180)
            {
                // Places the icon 18 pixels in from the right edge, e.g. width 176 gives Left 158.
                pic_header.Left = ClientSize.Width - 18;
            }
            else
            {
                pic_header.Left = ClientSize.Width - 18;
            }
            if (tablecontrol != null)
            {
                tablecontrol.ReSize(ClientSize.Width);
            }
        }

        /// <summary>
        /// Clears to the label colour, then draws the 16x16 icon with the colour key so keyed
        /// pixels stay transparent.
        /// </summary>
        private void pic_header_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(lb_foldername.BackColor);
            ImageAttributes att = new ImageAttributes();
            att.SetColorKey(trancolor, trancolor);
            if (pic_header.Image != null)
            {
                e.Graphics.DrawImage(pic_header.Image, new Rectangle(0, 0, 16, 16), 0, 0, 16, 16, GraphicsUnit.Pixel, att);
            }
        }
    }
}
