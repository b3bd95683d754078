/*
 * Main window for viewing and editing a password-protected set of information entries, grouped
 * into folders and copied to and from a connected device through the RAPI class. A caller must run
 * PreLoad before the form loads; it builds the local temp paths, the controls and an empty folder
 * set. Download runs Connect, then LoadFilePathRegVersion (device paths read from the registry),
 * then LoadFolders, then LoadTables, which asks for the password, rebuilds tables and fills the
 * tree. Loading a local file reuses the same password and tree steps. Each tree node's Tag, an
 * InfoFolder or an InfoTable, decides the menu state and what the right-hand panel shows, and
 * saveed decides whether quitting asks first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Evravel.SelvaRo;
namespace MBInfoKeeper
{
    public class FormMain : Form
    {
        #region StatusText

        private const string stringconnected = "Connected";
        private const string stringconnecting = "Connecting";
        private const string stringnotconnect = "Not Connect"; 
        private const string stringfilenotfound = "Cannot find the information in device.";        
        private const string stringfileloaded = "Information in device has been loaded.";        
        private const string stringfileloading = "Loading information.";        
        private const string stringfilenone = "";
        private const string stringlocalfilefail = "Failed to load local information.";
        private const string stringlocalfileloaded = "local information has been loaded";//Using local file


        private const string stringfileupload = "Information files have been sent to your device. You must open InfoKeeper in the device, and select Menu | Load. Then the new information will be loaded. ";
        private const string stringfileuploadtitle = "Upload file";
        private const string stringfileuploadfail = "Cannot upload!";


        private const string stringmenunew = "&New";
        private const string stringmenuopen = "&Open";
        private const string overtimetip = "The software has expired. You must purchase it, or you can not add/modifiy your information";
        private const string loadDToolStripmsg = "You must cradle your device firstly.";
        private const string loadDToolStriptitle = "link device";

        /// <summary>
        /// Format string; {0} receives the table name of the entry about to be deleted.
        /// </summary>
        private const string deletetip = "Are you sure to delete \"{0}\" ?";
        private const string deletetitle = "Confirm";
        private const string folderdetail = "Detail:";
        private const string foldername = "Name:";
        private const string foldercount = "Item:";
        #endregion

        #region TempValue
        /// <summary>
        /// Set by Connect once folders and tables have both loaded from the device; cleared by the
        /// download menu so the next Connect loads again.
        /// </summary>
        private bool fileloaded = false;
        /// <summary>
        /// Folder definitions loaded from the folder file; every InfoTables instance is built on
        /// this set.
        /// </summary>
        private InfoFolders folders;
        /// <summary>
        /// Stays null until InputPassword or the local-file load assigns it, so anything that reads
        /// it, such as Password, CheckTableNameNotExit or ViewTables, needs a completed load first.
        /// </summary>
        private InfoTables tables;
        private bool tablefileload = false;
        /// <summary>
        /// The two *filestring fields keep the default temp paths under AppPath\Temp.
        /// localtablesfile can be pointed at a user-chosen file for a while and is reset from
        /// localtablesfilestring afterwards.
        /// </summary>
        private string localfolderfilestring = string.Empty;
        private string localtablesfilestring = string.Empty;
        private string localfolderfile = string.Empty;
        private string localtablesfile = string.Empty;

        /// <summary>
        /// Reads or writes the password stored inside the loaded tables, and throws when no tables
        /// have been loaded yet.
        /// </summary>
        public string Password
        {
            get
            {
                if(tables == null)
                {
                    throw new Exception("File Errors 1");
                }
                return tables.password;
            }
            set
            {
                if (tables == null)
                {
                    throw new Exception("File Errors 1");
                }
                tables.password = value;
            }
        }

        private bool _Loaded = false;
        private System.ComponentModel.IContainer components;
        private TreeView tv_table;
        private Panel p_back;
        private Panel p_right1;
        private Panel p_left2;
        private Panel p_left1;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileFToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem upLoadMyFileToolStripMenuItem;
        private ToolStripMenuItem saveSToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem quitQToolStripMenuItem;
        private ToolStripMenuItem aboutAToolStripMenuItem;
        private StatusStrip statusStrip;
        public ToolStripStatusLabel status_connect;
        private OpenFileDialog openFileDialog;
        private Timer timer;
        private ContextMenuStrip contextMenuStrip;
        public ImageList img_list;
        private Panel p_tableform;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel status_file;
        private Panel panel1;
        private ToolStripMenuItem connectToDeviceToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem editEToolStripMenuItem;
        private ToolStripMenuItem newEToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem deleteDToolStripMenuItem;
        private ToolStripMenuItem renameToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem renameToolStripMenuItem1;
        private ToolStripMenuItem loadDToolStripMenuItem;
        /// <summary>
        /// Public flag that keeps the password loops in InputPassword and the local-file load
        /// running. The dialog receives this form, and the loops themselves never clear the flag.
        /// </summary>
        public bool showPassForm = true;
        private Panel panel2;
        private Label label2;
        private Label label1;
        private Panel panel3;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem expandAllToolStripMenuItem;
        private ToolStripMenuItem collapseAllToolStripMenuItem;
        private SaveFileDialog saveFileDialog;
        /// <summary>
        /// False after a download or a local load and true after a save or upload; FormQuit asks
        /// before quitting only while it is false.
        /// </summary>
        private bool saveed = true;
        private ToolStripMenuItem infoKeeperHelpToolStripMenuItem;
        /// <summary>
        /// Password the user entered. It is passed to each new InfoTables and checked by
        /// CheckPassword.
        /// </summary>
        public string password = string.Empty;

        /// <summary>
        /// Default device paths. LoadFilePathRegVersion overwrites all three with values built from
        /// the device registry before any transfer.
        /// </summary>
        private string remotefolderfile = "\\Program Files\\mbinfokeeper_for_ppc\\templete.bak";
        private string remotetablesfile = "\\Application Data\\Evravel\\MB InfoKeeper\\myprivatecard.kpr";
        private string remotepcfile = "\\Application Data\\Evravel\\MB InfoKeeper\\myprivatecardfrompc.kpr";
        private string connecttodevicemsg = "Cover the opened infos?";
        private string connecttodevicetitle = "Infos has not save";
        private string closemsg = "Infos has not save, really quit?";
        private string closetitle = "Quit";
        #endregion

        /// <summary>
        /// Shown by ShowStatusMessage. CheckStatus sets connectStatus, and the load steps set
        /// fileStatus.
        /// </summary>
        private ConnectStatus connectStatus = ConnectStatus.notconnect;
        private FileStatus fileStatus = FileStatus.filenone;

        public FormMain()
        {
        }
        /// <summary>
        /// Runs FormMainInit once; later calls return at once. It must come before the form is
        /// shown, because OnLoad throws otherwise.
        /// </summary>
        public void PreLoad()
        {
            if (_Loaded)
                return;
            FormMainInit();
            _Loaded = true;
        }
        /// <summary>
        /// A field initializer, so it holds the current directory at the moment the form object is
        /// built.
        /// </summary>
        string AppPath = System.Environment.CurrentDirectory;//application path
        protected override void OnLoad(EventArgs e)
        {
            if (!_Loaded)
                throw new InvalidOperationException("Must call PreLoad before calling this function.");
            base.OnLoad(e);
        }
        /// <summary>
        /// The order matters: InitUI and CheckStatus write to status-strip controls that exist only
        /// after InitializeComponent. The timer is turned off here, so Connect runs only from the
        /// menu.
        /// </summary>
        public void FormMainInit()
        {
            localfolderfilestring = AppPath + "\\Temp\\" + PublicUnit.foldersfilenamebak;
            localtablesfilestring = AppPath + "\\Temp\\" + PublicUnit.tablesfilename;
            localfolderfile = localfolderfilestring;
            localtablesfile = localtablesfilestring;
            InitializeComponent();
            InitUI();
            timer.Enabled = false;
            folders = new InfoFolders();
            CheckStatus();
        }

        #region ResizableForm Control
        /// <summary>
        /// Initialization form window
        /// </summary>
        private void InitUI()
        {
            //Initialize the form title
            this.Text = PublicUnit.FormTitle;
            toolStripProgressBar1.Visible = false;
            ShowStatusMessage();
        }
        /// <summary>
        /// Gives the auto-size-off connection label the width that is left over. For example, a
        /// 799-wide form with a 117-wide progress bar and a 59-wide file label gives 799 - 117 - 59
        /// - 50 = 573.
        /// </summary>
        private void FormMain_Resize(object sender, EventArgs e)
        {
            status_connect.Width = this.Width - toolStripProgressBar1.Width - status_file.Width - 50;
        }
        #endregion

        private void FormMain_Load(object sender, EventArgs e)
        {
            FormMain_Resize(null, EventArgs.Empty);
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Application.Exit below closes this form again; the user has answered already.
            if (e.CloseReason == CloseReason.ApplicationExitCall) return;
            if (FormQuit())
            {
                System.Windows.Forms.Application.Exit();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true without asking when nothing is unsaved. Otherwise it asks, with No as the
        /// default button, and only Yes lets the window close.
        /// </summary>
        private bool FormQuit()
        {
            bool quit = true;
            if (!this.saveed)
            {
                DialogResult dr = MessageBox.Show(this.closemsg, this.closetitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                if (dr != DialogResult.Yes)
                {
                    quit = false;
                }
            }
            return quit;
        }

        private void aboutAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm form = new AboutForm();
            form.ShowDialog();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            Connect();
        }

        /// <summary>
        /// Linear scan of tables by GUID. It returns true when no table has that GUID, including
        /// when the set is empty.
        /// </summary>
        public bool CheckTableNameNotExit(Guid guid)
        {
            foreach (InfoTable p in tables)
            {
                if (p.tableName == guid)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Turns the two status enums into label text, with any value not listed producing an empty
        /// label. It then reruns the resize calculation so the connection label fits the new
        /// file-label width.
        /// </summary>
        private void ShowStatusMessage()
        {
            #region Set labelInfo
            if (connectStatus == ConnectStatus.connected)
            {
                status_connect.Text = stringconnected;
            }
            else if (connectStatus == ConnectStatus.connecting)
            {
                status_connect.Text = stringconnecting;
            }
            else if (connectStatus == ConnectStatus.notconnect)
            {
                status_connect.Text = stringnotconnect;
            }
            else
            {
                status_connect.Text = "";
            }
            if (fileStatus == FileStatus.fileloaded)
            {
                status_file.Text = stringfileloaded;
            }
            else if (fileStatus == FileStatus.fileloading)
            {
                status_file.Text = stringfileloading;
            }
            else if (fileStatus == FileStatus.filenone)
            {
                status_file.Text = stringfilenone;
            }
            else if (fileStatus == FileStatus.filenotfound)
            {
                status_file.Text = stringfilenotfound;
            }
            else
            {
                status_file.Text = "";
            }
            #endregion
            FormMain_Resize(null, EventArgs.Empty);
        }

        /// <summary>
        /// An empty password always fails. When the local tables file exists, the MD5Ex hash of the
        /// input must equal the header InfoTables.GetHeader reads from that file. With no file, it
        /// only compares against the password field, so a call with that same field as input passes
        /// for any non-empty value.
        /// </summary>
        public bool CheckPassword(string password)
        {
            if (password == "" || password == string.Empty)
            {
                return false;
            }
            else
            {
                if (File.Exists(localtablesfile) == true)
                {
                    return PublicUnit.MD5Ex(password) == InfoTables.GetHeader(localtablesfile);
                }
                else
                {
                    return password == this.password;
                }
            }
        }

        

        /// <summary>
        /// Opens the connection just long enough to test for the folder file, then closes it. The
        /// file missing sets filenotfound. A found file that fails to copy or load returns false
        /// and leaves the status unchanged.
        /// </summary>
        private bool LoadFolders()
        {
            bool exists = false;
            if (RAPI.InitRapi())
            {
                exists = RAPI.FileExist(remotefolderfile);
                RAPI.UninitRapi();
            }
            if (exists == true)
            {
                if (CopyFolders(remotefolderfile) == true)
                {
                    fileStatus = FileStatus.fileloading;
                    ShowStatusMessage();
                    return true;
                }
            }
            else
            {
                fileStatus = FileStatus.filenotfound;
                ShowStatusMessage();
                return false;
            }
            return false;
        }
        /// <summary>
        /// Copies the device file over the local temp copy and then loads the local copy. If the
        /// connection can't be opened, nothing is copied and whatever file is already in the temp
        /// folder gets loaded.
        /// </summary>
        private bool CopyFolders(string foldersfile)
        {
            if (RAPI.InitRapi())
            {
                RAPI.CopyFileFromPDA(foldersfile, localfolderfile);
                RAPI.UninitRapi();
            }
            return LoadLocalFolders(localfolderfile);
        }
        /// <summary>
        /// Treats a missing or zero-length file as a failure and does not touch folders in that
        /// case.
        /// </summary>
        private bool LoadLocalFolders(string filename)
        {
            FileInfo fi = new FileInfo(filename);
            if (fi.Exists && fi.Length > 0)
            {
                folders.LoadFormFile(filename);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Searches only the top-level nodes, which hold folders. It returns null when no folder
        /// has that GUID.
        /// </summary>
        private TreeNode CheckFolder(Guid guid)
        {
            TreeNode node = null;
            foreach (TreeNode n in tv_table.Nodes)
            {
                if ((n.Tag is InfoFolder) && ((InfoFolder)n.Tag).guid == guid)
                {
                    node = n;
                    break;
                }
            }
            return node;
        }
        /// <summary>
        /// Rebuilds the whole tree. With showall, every folder gets a node even when it holds no
        /// tables. Each table then goes under its folder's node, and AddTable creates that node
        /// from the table's foldertype when it is missing.
        /// </summary>
        public void ViewTables(bool showall)
        {
            tv_table.Nodes.Clear();
            if (showall)
            {
                foreach (InfoFolder folder in folders)
                {
                    TreeNode fnode = new TreeNode(folder.name);
                    fnode.Tag = folder;
                    fnode.SelectedImageIndex = folder.foldertag;
                    fnode.ImageIndex = folder.foldertag;
                    tv_table.Nodes.Add(fnode);

                }
            }
            foreach (InfoTable table in tables)
            {
                AddTable(table);
            }
        }
        /// <summary>
        /// Each call expands the whole tree and relabels folder counts, so adding n tables in a row
        /// repeats that work n times.
        /// </summary>
        public void AddTable(InfoTable table)
        {
            TreeNode fnode = CheckFolder(table.foldertype.guid);
            if (fnode == null)
            {
                fnode = new TreeNode(table.foldertype.name);
                fnode.Tag = table.foldertype;
                fnode.SelectedImageIndex = table.foldertype.foldertag;
                fnode.ImageIndex = table.foldertype.foldertag;
                tv_table.Nodes.Add(fnode);
            }
            TreeNode tnode = new TreeNode(table.tablename);
            tnode.Tag = table;
            tnode.SelectedImageIndex = table.icon;
            tnode.ImageIndex = table.icon;
            fnode.Nodes.Add(tnode);
            tv_table.ExpandAll();
            RefreshTable();
        }
        /// <summary>
        /// Only folders with children get a count. For example, a folder named Bank with three
        /// tables shows "Bank (3)", while an empty folder keeps the plain name it was created with.
        /// </summary>
        private void RefreshTable()
        {
            foreach (TreeNode node in tv_table.Nodes)
            {
                if ((node.Nodes.Count > 0) && (node.Tag is InfoFolder))
                {
                    node.Text = ((InfoFolder)node.Tag).name + " (" + node.Nodes.Count + ")";
                }
            }
        }

        /// <summary>
        /// Adds the table only when its GUID is unused. It then puts the node in the tree and
        /// writes the whole set to localtablesfile. It returns true whether or not anything was
        /// added.
        /// </summary>
        public bool AddNewTable(InfoTable table)
        {
            if (CheckTableNameNotExit(table.tableName) == true)//check the table name (use guid)
            {
                tables.Add(table);
                AddTable(table);
                tables.SaveToFile(localtablesfile);   //save information to local file
            }
            return true;
        }
        /// <summary>
        /// An empty or missing file is rejected before any prompt. Otherwise InputPassword replaces
        /// tables with a new set for the entered password, which LoadFromFile then fills before the
        /// tree is rebuilt.
        /// </summary>
        private bool LoadTablesFile(string filename)
        {
            FileInfo fi = new FileInfo(filename);
            if (fi.Exists && fi.Length > 0)
            {

                if (InputPassword())
                {
                    tables.LoadFromFile(filename);
                    ViewTables(true);
                    tablefileload = true;
                    return true;
                }
                else
                {
                    tablefileload = false;
                }

            }
            return false;
        }
        private bool CopyTables(string tablesfile)
        {
            if (RAPI.InitRapi())
            {
                RAPI.CopyFileFromPDA(tablesfile, localtablesfile);
                RAPI.UninitRapi();
            }
            return LoadTablesFile(localtablesfile);//Load the password
        }
        /// <summary>
        /// Keeps showing the certification dialog until password passes CheckPassword or
        /// showPassForm turns false. It fails when the password is still empty or folders is null,
        /// and only on success does it replace tables.
        /// </summary>
        private bool InputPassword()
        {
            while (showPassForm == true && (password == "" || (password == string.Empty || CheckPassword(password) == false)))
            {
                CertificationForm form = new CertificationForm(this);
                form.ShowDialog();

            }
            if (password == "" || password == string.Empty || folders == null)
            {
                return false;
            }
            tables = new InfoTables(folders, password);
            return true;

        }

        /// <summary>
        /// Renames the selected entry in both the model and its tree node. Folder nodes and an
        /// empty selection are ignored.
        /// </summary>
        public void SetTableName(string name)
        {
            if (tv_table.SelectedNode != null)
            {
                if (tv_table.SelectedNode.Tag is InfoTable)
                {
                    ((InfoTable)tv_table.SelectedNode.Tag).tablename = name;
                    tv_table.SelectedNode.Text = name;
                }
            }
        }

        /// <summary>
        /// Works like LoadFolders, for the tables file. A success marks the file as loaded, which
        /// is the last status of a device download.
        /// </summary>
        private bool LoadTables()
        {
            bool exists = false;
            if (RAPI.InitRapi())
            {
                exists = RAPI.FileExist(remotetablesfile);
                RAPI.UninitRapi();
            }
            if (exists == true)
            {
                if (CopyTables(remotetablesfile) == true)
                {
                    fileStatus = FileStatus.fileloaded;
                    ShowStatusMessage();
                    return true;
                }
            }
            else
            {
                fileStatus = FileStatus.filenotfound;
                ShowStatusMessage();
                return false;
            }
            return false;
        }

        /// <summary>
        /// Any device ID other than zero counts as connected. The label is written here without the
        /// width update that ShowStatusMessage does.
        /// </summary>
        private void CheckStatus()
        {
            if (RAPI.CeGetDeviceId() == IntPtr.Zero)
            {
                connectStatus = ConnectStatus.notconnect;
                status_connect.Text = stringnotconnect;
            }
            else
            {
                connectStatus = ConnectStatus.connected;
                status_connect.Text = stringconnected;
            }
        }
        /// <summary>
        /// Stops with the cradle message whenever the registry paths can't be read or the version
        /// check fails. fileloaded is set before the load runs, so any call that arrives during the
        /// load sees it as started. The load's result then replaces that value, so a failure allows
        /// another attempt.
        /// </summary>
        private void Connect()
        {
            CheckStatus();

            if (LoadFilePathRegVersion() == false)//Version
            {
                MessageBox.Show(loadDToolStripmsg, loadDToolStriptitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            if (connectStatus == ConnectStatus.connected)
            {
                if (fileloaded == false)
                {
                    fileloaded = true;
                    toolStripProgressBar1.Visible = true;
                    fileloaded = LoadFolders() && LoadTables();
                }
                else
                {
                    toolStripProgressBar1.Visible = false;
                    ShowStatusMessage();
                }
            }
            else
            {
              ShowStatusMessage();
            }
        }
        public void quitQToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Defaults to the temp tables path. Only a confirmed save marks the data as saved.
        /// </summary>
        private void saveSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialog.FileName = localtablesfile;
            DialogResult result = saveFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                tables.SaveToFile(saveFileDialog.FileName);
                saveed = true;
            }
        }

        /// <summary>
        /// Closes every hosted form other than the one about to be shown, and removes folder
        /// summary labels, so the panel ends up with a single view.
        /// </summary>
        private void ClearPanleForm(InfoEditForm form)
        {
            foreach (Control c in p_tableform.Controls)
            {
                if (c is Form && c != form)
                {
                    ((Form)c).Close();
                }
                if (c is Label && c != form)
                {
                    p_tableform.Controls.Remove(c);
                }

            }
        }
        /// <summary>
        /// Embeds the editor as a borderless child that fills the right panel. An editor whose
        /// closetag is already set is closed instead of shown, and any exception from Show is
        /// discarded.
        /// </summary>
        private void ShowEditFrom(InfoEditForm form)
        {
            ClearPanleForm(form);
            form.FormBorderStyle = FormBorderStyle.None;
            form.TopLevel = false;
            form.Dock = DockStyle.Fill;
            form.Parent = p_tableform;
            if (form.closetag && !form.Disposing)
            {
                form.Close();
            }
            else
            {
                try
                {
                    form.Show();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// A folder selection opens an editor for a new, empty entry with that folder preselected.
        /// A table selection opens the existing entry, with the other flag pair and its current
        /// name.
        /// </summary>
        private void newEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tv_table.SelectedNode == null)
                return;
            if (tv_table.SelectedNode.Tag is InfoFolder)
            {
                InfoTable table = new InfoTable();
                InfoEditForm form = new InfoEditForm(this, table, false, true);
                form.selectfolder = (InfoFolder)tv_table.SelectedNode.Tag;
                ShowEditFrom(form);
            }
            else if (tv_table.SelectedNode.Tag is InfoTable)
            {
                InfoTable table = (InfoTable)tv_table.SelectedNode.Tag;
                InfoEditForm form = new InfoEditForm(this, table, true, false);
                form.selectfolder = table.foldertype;
                form.infotableName = table.tablename;
                ShowEditFrom(form);
            }
        }

        /// <summary>
        /// Asks with No as the default button. It deletes only when the entry's GUID is still
        /// present in tables.
        /// </summary>
        private void deleteDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((tv_table.SelectedNode != null) && (tv_table.SelectedNode.Tag is InfoTable))
            {
                InfoTable table = (InfoTable)tv_table.SelectedNode.Tag;
                DialogResult result = MessageBox.Show(string.Format(deletetip, table.tablename), deletetitle, MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Yes && CheckTableNameNotExit(table.tableName) == false)
                    DeleteTable(table);
            }
        }

        /// <summary>
        /// Rebuilds the tree from tables after the removal, then closes any hosted editor that
        /// still shows the deleted entry.
        /// </summary>
        private void DeleteTable(InfoTable table)
        {
            tables.Delete(table);
            ViewTables(true);
            foreach (Control c in p_tableform.Controls)
            {
                if (c is InfoEditForm && ((InfoEditForm)c).table == table)
                {
                    ((InfoEditForm)c).Close();
                }
            }
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((tv_table.SelectedNode != null) && (tv_table.SelectedNode.Tag is InfoTable))
            {
                TableNameForm form = new TableNameForm(this);
                form.ShowDialog();
            }
        }

        private void editEToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            SetSelect();
        }

        /// <summary>
        /// Both the Edit menu and the context menu get the same state. An entry allows Open, Delete
        /// and Rename; a folder or no selection allows only New, and New is turned off when nothing
        /// is selected.
        /// </summary>
        private void SetSelect()
        {
            newEToolStripMenuItem.Enabled = tv_table.SelectedNode != null;
            newToolStripMenuItem.Enabled = tv_table.SelectedNode != null;
            if (tv_table.SelectedNode != null)
            {
                if (tv_table.SelectedNode.Tag is InfoTable)
                {
                    newEToolStripMenuItem.Text = stringmenuopen;
                    deleteDToolStripMenuItem.Enabled = true;
                    renameToolStripMenuItem.Enabled = true;

                    newToolStripMenuItem.Text = stringmenuopen;
                    deleteToolStripMenuItem.Enabled = true;
                    renameToolStripMenuItem1.Enabled = true;
                }
                else if (tv_table.SelectedNode.Tag is InfoFolder)
                {
                    newEToolStripMenuItem.Text = stringmenunew;
                    deleteDToolStripMenuItem.Enabled = false;
                    renameToolStripMenuItem.Enabled = false;

                    newToolStripMenuItem.Text = stringmenunew;
                    deleteToolStripMenuItem.Enabled = false;
                    renameToolStripMenuItem1.Enabled = false;
                }
            }
            else
            {
                newEToolStripMenuItem.Text = stringmenunew;
                deleteDToolStripMenuItem.Enabled = false;
                renameToolStripMenuItem.Enabled = false;

                newToolStripMenuItem.Text = stringmenunew;
                deleteToolStripMenuItem.Enabled = false;
                renameToolStripMenuItem1.Enabled = false;
            }
        }

        private void tv_table_DoubleClick(object sender, EventArgs e)
        {
            if (tv_table.SelectedNode != null && (tv_table.SelectedNode.Tag is InfoTable))
            {
                newEToolStripMenuItem_Click(null, EventArgs.Empty);
            }
            this.Refresh();
        }

        private void autoConnectToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Resets the password and the load flags so Connect loads everything again and asks for
        /// the password afresh. The data is marked unsaved afterwards, so quitting will ask.
        /// </summary>
        private void connectToDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tv_table.Nodes.Count > 0)
            {
                DialogResult result = MessageBox.Show(connecttodevicemsg, connecttodevicetitle, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }
            showPassForm = true;
            fileloaded = false;
            password = string.Empty;
            Connect();
            saveed = false;
        }

        /// <summary>
        /// Saves to the temp file first, then sends it to remotepcfile. The success message depends
        /// only on the connection opening, because the value UploadFile returns is not read.
        /// </summary>
        private void upLoadMyFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tables.SaveToFile(localtablesfile);
            saveed = true;
            bool result = false;
            if (RAPI.InitRapi())
            {
                RAPI.UploadFile(localtablesfile, remotepcfile);
                RAPI.UninitRapi();
                result = true;
            }
            if (result == true)
            {
                status_file.Text = stringfileupload;

                MessageBox.Show(stringfileupload + "\r\n to \"" + this.remotepcfile + "\"", stringfileuploadtitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                status_file.Text = stringfileuploadfail;

                MessageBox.Show(stringfileuploadfail + "\r\n" + this.remotepcfile, stringfileuploadtitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            SetSelect();
        }

        /// <summary>
        /// Every early return closes the key and the connection first. AppPath is joined to
        /// "templete.bak" without a separator, so it must end with one. The PC upload path sits
        /// beside FilePath, for example "\Data\cards.kpr" gives "\Data\myprivatecardfrompc.kpr". A
        /// trimmed Version of "3" shows the expiry message and fails.
        /// </summary>
        bool LoadFilePathRegVersion()
        {
            if (RAPI.InitRapi())
            {
                uint hk = RAPI.OpenKey(unchecked((uint)0x80000001), "Software\\Evravel\\MBInfoKeeper");
                    string result = string.Empty;
                    result = RAPI.ReadRegString(hk, "AppPath");
                    if (result == string.Empty || result == "")
                    {
                        RAPI.CloseKey(hk);
                        RAPI.UninitRapi();
                        return false;
                    }
                    remotefolderfile = result + "templete.bak";
                    result = string.Empty;

                    result = RAPI.ReadRegString(hk, "FilePath");
                    if (result == string.Empty || result == "")
                    {
                        RAPI.CloseKey(hk);
                        RAPI.UninitRapi();
                        return false;
                    }
                    remotetablesfile = result;
                    remotepcfile = Path.GetDirectoryName(result) + "\\" + "myprivatecardfrompc.kpr";
                    result = string.Empty;

                    result = RAPI.ReadRegString(hk, "Version");
                    if (result == string.Empty || result == "")
                    {
                        RAPI.CloseKey(hk);
                        RAPI.UninitRapi();
                        return false;
                    }
                RAPI.CloseKey(hk);
                RAPI.UninitRapi();
                if (result.Trim() == "3")
                {
                    MessageBox.Show(overtimetip);
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// These three context-menu handlers forward to their Edit menu counterparts, so both menus
        /// act the same way.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            newEToolStripMenuItem_Click(null, EventArgs.Empty);
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            deleteDToolStripMenuItem_Click(null, EventArgs.Empty);
        }

        private void renameToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            renameToolStripMenuItem_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// Delete removes the selected entry. Enter opens the entry or starts a new one in the
        /// selected folder.
        /// </summary>
        private void tv_table_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                deleteDToolStripMenuItem_Click(null, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Enter)
            {
                newEToolStripMenuItem_Click(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Needs the device registry check to pass even though the data comes from a local file.
        /// While it runs, localtablesfile points at the chosen file so CheckPassword hashes against
        /// that file's header; the path is reset to the default temp file at the end, including on
        /// cancel. LoadTablesFile calls InputPassword again, whose loop ends at once when the
        /// password already passes.
        /// </summary>
        private void loadDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (LoadFilePathRegVersion() == false)
            {
                MessageBox.Show(loadDToolStripmsg, loadDToolStriptitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            showPassForm = true;
            openFileDialog.FileName = localtablesfile;
            DialogResult result = openFileDialog.ShowDialog();
            localtablesfile = openFileDialog.FileName;
            if (result == DialogResult.Yes || result == DialogResult.OK)
            {
                if (LoadLocalFolders(localfolderfile))
                {
                    while (showPassForm == true && (password == "" || (password == string.Empty || CheckPassword(password) == false)))
                    {
                        CertificationForm form = new CertificationForm(this);
                        form.ShowDialog();

                    }
                    tables = new InfoTables(folders, password);
                    if (LoadTablesFile(openFileDialog.FileName))
                    {
                        status_file.Text = stringlocalfileloaded;
                        saveed = false;
                    }
                    else
                    {
                        status_file.Text = stringlocalfilefail;
                    }
                }
                else
                {
                    status_file.Text = stringlocalfilefail;
                }
            }
            localtablesfile = localtablesfilestring;
        }

        /// <summary>
        /// Upload and Save need tables, so they are enabled only while the tree has nodes.
        /// </summary>
        private void fileFToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            upLoadMyFileToolStripMenuItem.Enabled = tv_table.Nodes.Count > 0;
            saveSToolStripMenuItem.Enabled = tv_table.Nodes.Count > 0;
        }

        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tv_table.Nodes.Count > 0)
            {
                tv_table.ExpandAll();
            }
        }

        private void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tv_table.Nodes.Count > 0)
            {
                tv_table.CollapseAll();
            }
        }

        /// <summary>
        /// Disposing a control removes it from the panel, so disposing index 0 repeatedly empties
        /// it. A table node shows its editor; a folder node shows a fixed 300x100 label, for
        /// example "Name:Bank", "Detail:" followed by the note, and "Item:3".
        /// </summary>
        private void tv_table_AfterSelect(object sender, TreeViewEventArgs e)
        {
            while (p_tableform.Controls.Count > 0)
            {
                p_tableform.Controls[0].Dispose();
            }
            p_tableform.Controls.Clear();
            if (e.Node.Tag != null)
            {
                if (e.Node.Tag is InfoTable)
                {
                    InfoTable table = (InfoTable)e.Node.Tag;
                    InfoEditForm form = new InfoEditForm(this, table, true, false);
                    form.selectfolder = table.foldertype;
                    form.infotableName = table.tablename;
                    ShowEditFrom(form);
                }
                else if (e.Node.Tag is InfoFolder)
                {
                    InfoFolder folder = (InfoFolder)e.Node.Tag;
                    Label label = new Label();
                    label.Top = 5;
                    label.Left = 10;
                    label.Height = 100;
                    label.Width = 300;
                    label.Text = foldername + folder.name + "\r\n" + folderdetail + folder.note + "\r\n" + foldercount + e.Node.Nodes.Count;
                    this.p_tableform.Controls.Add(label);

                }
            }
        }

        private void infoKeeperHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PublicUnit.OpenHelp();
        }

        /// <summary>
        /// A right click selects the node under the pointer before the context menu's Opening
        /// handler runs SetSelect. On empty space the selection becomes null, and the menu shows
        /// its no-selection state.
        /// </summary>
        private void tv_table_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                this.tv_table.SelectedNode = this.tv_table.GetNodeAt(e.X, e.Y);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three 12-pixel panels around the tree are spacers, and p_tableform fills the rest.
        /// The progress bar's Value equals its Maximum, so it looks full whenever it is shown.
        /// img_list indices are the values that folder.foldertag and table.icon select. The timer's
        /// one-second tick calls Connect, but FormMainInit disables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.tv_table = new System.Windows.Forms.TreeView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.img_list = new System.Windows.Forms.ImageList(this.components);
            this.p_back = new System.Windows.Forms.Panel();
            this.p_tableform = new System.Windows.Forms.Panel();
            this.p_right1 = new System.Windows.Forms.Panel();
            this.p_left2 = new System.Windows.Forms.Panel();
            this.p_left1 = new System.Windows.Forms.Panel();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upLoadMyFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.loadDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.quitQToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoKeeperHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.status_file = new System.Windows.Forms.ToolStripStatusLabel();
            this.status_connect = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStrip.SuspendLayout();
            this.p_back.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tv_table
            // 
            this.tv_table.BackColor = System.Drawing.Color.White;
            this.tv_table.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_table.ContextMenuStrip = this.contextMenuStrip;
            this.tv_table.Dock = System.Windows.Forms.DockStyle.Left;
            this.tv_table.ImageIndex = 0;
            this.tv_table.ImageList = this.img_list;
            this.tv_table.Location = new System.Drawing.Point(12, 0);
            this.tv_table.Name = "tv_table";
            this.tv_table.SelectedImageIndex = 0;
            this.tv_table.Size = new System.Drawing.Size(221, 385);
            this.tv_table.TabIndex = 1;
            this.tv_table.DoubleClick += new System.EventHandler(this.tv_table_DoubleClick);
            this.tv_table.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_table_AfterSelect);
            this.tv_table.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tv_table_KeyDown);
            this.tv_table.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tv_table_MouseDown);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.toolStripMenuItem3,
            this.deleteToolStripMenuItem,
            this.renameToolStripMenuItem1,
            this.toolStripMenuItem1,
            this.expandAllToolStripMenuItem,
            this.collapseAllToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(145, 126);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.newToolStripMenuItem.Text = stringmenunew;
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(141, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.deleteToolStripMenuItem.Text = "&Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem1
            // 
            this.renameToolStripMenuItem1.Name = "renameToolStripMenuItem1";
            this.renameToolStripMenuItem1.Size = new System.Drawing.Size(144, 22);
            this.renameToolStripMenuItem1.Text = "&Rename";
            this.renameToolStripMenuItem1.Click += new System.EventHandler(this.renameToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(141, 6);
            // 
            // expandAllToolStripMenuItem
            // 
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            this.expandAllToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.expandAllToolStripMenuItem.Text = "&Expand All";
            this.expandAllToolStripMenuItem.Click += new System.EventHandler(this.expandAllToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            this.collapseAllToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.collapseAllToolStripMenuItem.Text = "&Collapse All";
            this.collapseAllToolStripMenuItem.Click += new System.EventHandler(this.collapseAllToolStripMenuItem_Click);
            // 
            // img_list
            // 
            this.img_list.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("img_list.ImageStream")));
            this.img_list.TransparentColor = System.Drawing.Color.Transparent;
            this.img_list.Images.SetKeyName(0, "0 Credit Card.bmp");
            this.img_list.Images.SetKeyName(1, "0 Credit Card.bmp");
            this.img_list.Images.SetKeyName(2, "2 lienese.bmp");
            this.img_list.Images.SetKeyName(3, "2 lienese.bmp");
            this.img_list.Images.SetKeyName(4, "4 Passport.bmp");
            this.img_list.Images.SetKeyName(5, "4 Passport.bmp");
            this.img_list.Images.SetKeyName(6, "6 Web Account.bmp");
            this.img_list.Images.SetKeyName(7, "6 Web Account.bmp");
            this.img_list.Images.SetKeyName(8, "8 Bank Account.bmp");
            this.img_list.Images.SetKeyName(9, "8 Bank Account.bmp");
            this.img_list.Images.SetKeyName(10, "10 ID Card.bmp");
            this.img_list.Images.SetKeyName(11, "10 ID Card.bmp");
            this.img_list.Images.SetKeyName(12, "12 Mail Account.bmp");
            this.img_list.Images.SetKeyName(13, "12 Mail Account.bmp");
            this.img_list.Images.SetKeyName(14, "14 Voice Mail Code.bmp");
            this.img_list.Images.SetKeyName(15, "14 Voice Mail Code.bmp");
            this.img_list.Images.SetKeyName(16, "16Restaurant0.bmp");
            this.img_list.Images.SetKeyName(17, "16Restaurant0.bmp");
            this.img_list.Images.SetKeyName(18, "18 Delivery.bmp");
            this.img_list.Images.SetKeyName(19, "18 Delivery.bmp");
            this.img_list.Images.SetKeyName(20, "20 Contacts.bmp");
            this.img_list.Images.SetKeyName(21, "20 Contacts.bmp");
            this.img_list.Images.SetKeyName(22, "22 Event.bmp");
            this.img_list.Images.SetKeyName(23, "22 Event.bmp");
            this.img_list.Images.SetKeyName(24, "24 Prescrtion.bmp");
            this.img_list.Images.SetKeyName(25, "24 Prescrtion.bmp");
            this.img_list.Images.SetKeyName(26, "26 Memo.bmp");
            this.img_list.Images.SetKeyName(27, "26 Memo.bmp");
            // 
            // p_back
            // 
            this.p_back.Controls.Add(this.p_tableform);
            this.p_back.Controls.Add(this.p_right1);
            this.p_back.Controls.Add(this.p_left2);
            this.p_back.Controls.Add(this.tv_table);
            this.p_back.Controls.Add(this.p_left1);
            this.p_back.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_back.Location = new System.Drawing.Point(0, 46);
            this.p_back.Name = "p_back";
            this.p_back.Size = new System.Drawing.Size(799, 385);
            this.p_back.TabIndex = 2;
            // 
            // p_tableform
            // 
            this.p_tableform.BackColor = System.Drawing.Color.White;
            this.p_tableform.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_tableform.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_tableform.Location = new System.Drawing.Point(245, 0);
            this.p_tableform.Name = "p_tableform";
            this.p_tableform.Size = new System.Drawing.Size(542, 385);
            this.p_tableform.TabIndex = 5;
            // 
            // p_right1
            // 
            this.p_right1.Dock = System.Windows.Forms.DockStyle.Right;
            this.p_right1.Location = new System.Drawing.Point(787, 0);
            this.p_right1.Name = "p_right1";
            this.p_right1.Size = new System.Drawing.Size(12, 385);
            this.p_right1.TabIndex = 4;
            // 
            // p_left2
            // 
            this.p_left2.Dock = System.Windows.Forms.DockStyle.Left;
            this.p_left2.Location = new System.Drawing.Point(233, 0);
            this.p_left2.Name = "p_left2";
            this.p_left2.Size = new System.Drawing.Size(12, 385);
            this.p_left2.TabIndex = 3;
            // 
            // p_left1
            // 
            this.p_left1.Dock = System.Windows.Forms.DockStyle.Left;
            this.p_left1.Location = new System.Drawing.Point(0, 0);
            this.p_left1.Name = "p_left1";
            this.p_left1.Size = new System.Drawing.Size(12, 385);
            this.p_left1.TabIndex = 2;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileFToolStripMenuItem,
            this.editEToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
            this.menuStrip.Size = new System.Drawing.Size(799, 24);
            this.menuStrip.TabIndex = 3;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileFToolStripMenuItem
            // 
            this.fileFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToDeviceToolStripMenuItem,
            this.upLoadMyFileToolStripMenuItem,
            this.toolStripMenuItem5,
            this.loadDToolStripMenuItem,
            this.saveSToolStripMenuItem,
            this.toolStripMenuItem2,
            this.quitQToolStripMenuItem});
            this.fileFToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileFToolStripMenuItem.Name = "fileFToolStripMenuItem";
            this.fileFToolStripMenuItem.Size = new System.Drawing.Size(36, 20);
            this.fileFToolStripMenuItem.Text = "&File";
            this.fileFToolStripMenuItem.DropDownOpened += new System.EventHandler(this.fileFToolStripMenuItem_DropDownOpened);
            // 
            // connectToDeviceToolStripMenuItem
            // 
            this.connectToDeviceToolStripMenuItem.Name = "connectToDeviceToolStripMenuItem";
            this.connectToDeviceToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
            this.connectToDeviceToolStripMenuItem.Text = "&Download your information from device";
            this.connectToDeviceToolStripMenuItem.Click += new System.EventHandler(this.connectToDeviceToolStripMenuItem_Click);
            // 
            // upLoadMyFileToolStripMenuItem
            // 
            this.upLoadMyFileToolStripMenuItem.Name = "upLoadMyFileToolStripMenuItem";
            this.upLoadMyFileToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
            this.upLoadMyFileToolStripMenuItem.Text = "&Upload the information to device";
            this.upLoadMyFileToolStripMenuItem.Click += new System.EventHandler(this.upLoadMyFileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(286, 6);
            // 
            // loadDToolStripMenuItem
            // 
            this.loadDToolStripMenuItem.Name = "loadDToolStripMenuItem";
            this.loadDToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
            this.loadDToolStripMenuItem.Text = "&Load from local information file";
            this.loadDToolStripMenuItem.Click += new System.EventHandler(this.loadDToolStripMenuItem_Click);
            // 
            // saveSToolStripMenuItem
            // 
            this.saveSToolStripMenuItem.Name = "saveSToolStripMenuItem";
            this.saveSToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
            this.saveSToolStripMenuItem.Text = "&Save to local information file";
            this.saveSToolStripMenuItem.Click += new System.EventHandler(this.saveSToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(286, 6);
            // 
            // quitQToolStripMenuItem
            // 
            this.quitQToolStripMenuItem.Name = "quitQToolStripMenuItem";
            this.quitQToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
            this.quitQToolStripMenuItem.Text = "&Quit";
            this.quitQToolStripMenuItem.Click += new System.EventHandler(this.quitQToolStripMenuItem_Click);
            // 
            // editEToolStripMenuItem
            // 
            this.editEToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newEToolStripMenuItem,
            this.toolStripMenuItem4,
            this.deleteDToolStripMenuItem,
            this.renameToolStripMenuItem});
            this.editEToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.editEToolStripMenuItem.Name = "editEToolStripMenuItem";
            this.editEToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.editEToolStripMenuItem.Text = "&Edit";
            this.editEToolStripMenuItem.DropDownOpening += new System.EventHandler(this.editEToolStripMenuItem_DropDownOpening);
            // 
            // newEToolStripMenuItem
            // 
            this.newEToolStripMenuItem.Name = "newEToolStripMenuItem";
            this.newEToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.newEToolStripMenuItem.Text = stringmenunew;
            this.newEToolStripMenuItem.Click += new System.EventHandler(this.newEToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(115, 6);
            // 
            // deleteDToolStripMenuItem
            // 
            this.deleteDToolStripMenuItem.Name = "deleteDToolStripMenuItem";
            this.deleteDToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.deleteDToolStripMenuItem.Text = "&Delete";
            this.deleteDToolStripMenuItem.Click += new System.EventHandler(this.deleteDToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.renameToolStripMenuItem.Text = "&Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.infoKeeperHelpToolStripMenuItem,
            this.aboutAToolStripMenuItem});
            this.helpToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // infoKeeperHelpToolStripMenuItem
            // 
            this.infoKeeperHelpToolStripMenuItem.Name = "infoKeeperHelpToolStripMenuItem";
            this.infoKeeperHelpToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.infoKeeperHelpToolStripMenuItem.Text = "&Info Keeper Help";
            this.infoKeeperHelpToolStripMenuItem.Click += new System.EventHandler(this.infoKeeperHelpToolStripMenuItem_Click);
            // 
            // aboutAToolStripMenuItem
            // 
            this.aboutAToolStripMenuItem.Name = "aboutAToolStripMenuItem";
            this.aboutAToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.aboutAToolStripMenuItem.Text = "&About";
            this.aboutAToolStripMenuItem.Click += new System.EventHandler(this.aboutAToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.status_file,
            this.status_connect,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(0, 443);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(799, 26);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            // 
            // status_file
            // 
            this.status_file.Name = "status_file";
            this.status_file.Size = new System.Drawing.Size(59, 21);
            this.status_file.Text = "filestatus";
            // 
            // status_connect
            // 
            this.status_connect.AutoSize = false;
            this.status_connect.Name = "status_connect";
            this.status_connect.Size = new System.Drawing.Size(131, 21);
            this.status_connect.Text = "connectstatus";
            this.status_connect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Maximum = 10;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(117, 20);
            this.toolStripProgressBar1.Value = 10;
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "myprivatecard.kpr";
            this.openFileDialog.Filter = "MBInfoKeeper File|*.kpr";
            this.openFileDialog.Title = "Select InfoKeeper File";
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 431);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(799, 12);
            this.panel1.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 24);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(799, 22);
            this.panel2.TabIndex = 6;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(799, 1);
            this.panel3.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Teal;
            this.label2.Location = new System.Drawing.Point(242, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 14);
            this.label2.TabIndex = 1;
            this.label2.Text = "Details:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Teal;
            this.label1.Location = new System.Drawing.Point(12, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Catalog:";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "MBInfoKeeper File|*.kpr";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(799, 469);
            this.Controls.Add(this.p_back);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(347, 286);
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form1";
            this.Resize += new System.EventHandler(this.FormMain_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.p_back.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
