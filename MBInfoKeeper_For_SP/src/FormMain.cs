/*
 * Main window of a password-protected store of info tables grouped into folders, shown as a
 * two-level tree. The constructor reads options and covers the window with a mask. The Load
 * handler runs the registration check and starts a worker thread that reads the folders file. It
 * then asks for or sets the password, waits for the worker, and builds the tables over those
 * folders before filling the tree and removing the mask. Menu handlers open dialogs, rename,
 * delete or reload tables, and save the tables file on exit, close, delete and reload. A message
 * filter restarts an auto-lock timer on key and left-button presses, and the timer's tick masks
 * the view again until the password is given.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO;
using Evravel.SelvaRo;

namespace MBInfoKeeper_For_SP
{
	public class FormMain : Form
	{
		const string menuselect = "Open";
		const string menunew = "New";
		const string menumenu = "Menu";
		const string menuoptions = "Options...";
		const string menufind = "Search...";
		const string menuabout = "About...";
		const string menuexit = "Save and Exit";

		const string formtitle = "InfoKeeper";

		const string overtimetip = "The probation period is up, this function automatically stop";
		const string overtimetitle = "You are using a overtime version";

		const string deletetip = "Do you realy want to delete ";
		const string deletetail = " ?";
		const string deletetitle = "Confirm";

		const string loadfilemsg = "This function used to reload pc-upload documents. Reload Info documents?";
		const string loadfiletitle = "Load Infos";
		const string filenotfound = "Can not find file ";
		const string pcuploadfilenotfoundend = "You can upload your infos from pc client. ";

		const string renamemsg = "Rename for";

		public InfoFolders folders;
		public InfoTables tables;

		/// <summary>
		/// Public so other forms can set it; when true after a dialog, LoadMainData and
		/// LoadPassword stop and the application exits.
		/// </summary>
		public bool closetag = false;
		/// <summary>
		/// When set by a password dialog, LoadPassword saves the tables as soon as they are built.
		/// </summary>
		public bool savetable = false;
		private bool showall = true;
		/// <summary>
		/// Written by the LoadData worker thread and polled by LoadPassword on the UI thread;
		/// volatile so the spin loop sees the change.
		/// </summary>
		private volatile bool loaddatacomplete = false;

		private string filename = String.Empty;
		public string searchstring = String.Empty;

		private System.ComponentModel.IContainer components = null;
		private MainMenu mainMenu1;
		private MenuItem menu_selects;
		private MenuItem menu_menu;
		private MenuItem menu_find;
		private MenuItem menuItem4;
		private MenuItem menu_about;
		private MenuItem menuItem7;
		private MenuItem menu_exit;
		private TreeView tv_table;
		private MenuItem menu_lock;
		private MenuItem menuItem3;
		public ImageList img_list;
		private MenuItem menuItem5;
		private MenuItem menu_changepass;
		private MenuItem menu_option;
		private MenuItem menuItem6;
		private Panel p_back;
		private Panel p_top;
		private Label label1;
		private MenuItem menu_reload;
		private Panel p_mask;
		public System.Windows.Forms.Timer timer_lock;
		private MenuItem menu_edit;
		private MenuItem menu_new;
		private MenuItem menuItem11;
		private MenuItem menu_rename;
		private MenuItem menu_delete;
		private MenuItem menu_help;
		private MenuItem menu_view;
		private MenuItem menu_expand;
		private MenuItem menu_collapse;
		private MenuItem menuItem12;
		private MenuItem menu_show;

		/// <summary>
		/// Replaces the texts that ShowPanelMask blanks and the designer defaults with the shared
		/// constants once loading has finished.
		/// </summary>
		private void SetMenu()
		{
			this.Text = formtitle;
			menu_selects.Text = menuselect;
			menu_new.Text = menunew;
			menu_find.Text = menufind;
			menu_about.Text = menuabout;
			menu_exit.Text = menuexit;
		}


		/// <summary>
		/// LoadOption runs before InitializeComponent, so the storage and auto-lock settings exist
		/// before any control does. The mask is shown before Show, so the tree stays hidden until
		/// FormMain_Load has finished the login.
		/// </summary>
		public FormMain()
		{
			PublicUnit.SetCursor(false);
			PublicUnit.SetCursor(true);
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			this.Text = formtitle;

			LoadOption();

			RegistryKey.CreateOption(PublicUnit.RegAppPath, PublicUnit.AppPath);

			this.InitializeComponent();

			// Lays out the tree once by hand, because no Resize event has fired yet.
			FormMain_Resize(null, EventArgs.Empty);
			ShowPanelMask(true);
			this.Show();
		}

		/// <summary>
		/// The mask docks to fill and is brought to the front so it covers the tree. Both soft-key
		/// menus are disabled and blanked, so nothing can be opened while locked. Unmasking
		/// rebuilds the left menu from the current selection.
		/// </summary>
		private void ShowPanelMask(bool show)
		{
			if (show)
			{
				p_mask.Dock = DockStyle.Fill;
				p_mask.BringToFront();
				p_mask.Visible = true;
				menu_selects.Enabled = false;
				menu_selects.Text = "";
				menu_menu.Enabled = false;
				menu_menu.Text = "";
			}
			else
			{
				p_mask.Visible = false;
				menu_selects.Enabled = true;
				menu_menu.Enabled = true;
				SetSelectMenu();
				menu_menu.Text = menumenu;
			}
		}

		/// <summary>
		/// The registration text from the registry is checked first. A failing check opens the
		/// modal RegForm, which may set closetag. The exit goes through BeginInvoke so it runs from
		/// the message loop after this Load handler returns.
		/// </summary>
		private void LoadMainData()
		{
			PublicUnit.SetCursor(true);

			string str = string.Empty;
			RegistryKey.GetRegKey(ref str);

			if (!PublicUnit.RegRules(str))
			{
				RegForm regform = new RegForm(this, true);
				regform.ShowDialog();
			}
			else
			{
				PublicUnit.regType = PublicUnit.RegType.official;
			}

			if (closetag)
			{
				timer_lock.Enabled = false;
				BeginInvoke(new MethodInvoker(Application.Exit));
				return;
			}

			PublicUnit.SetCursor(true);

			//set reg state
			RegistryKey.CreateOption("Version", ((int)PublicUnit.regType).ToString());

			// The folders file is read on a worker thread while the user types the password;
			// LoadPassword waits for it before tables are built.
			Thread loaddata = new Thread(new ThreadStart(LoadData));
			loaddata.Start();

			PublicUnit.SetCursor(true);
			LoadPassword();

			PublicUnit.SetCursor(true);
			if (closetag)
			{
				timer_lock.Enabled = false;
				BeginInvoke(new MethodInvoker(Application.Exit));
				return;
			}
			SetMenu();

			ViewTables(showall);

			PublicUnit.SetCursor(false);
		}

		/// <summary>
		/// If the tables file exists, the password is checked against it; otherwise SetPasswordForm
		/// sets a first password.
		/// </summary>
		private void LoadPassword()
		{
			PublicUnit.SetCursor(true);

			//check password
			if (File.Exists(PublicUnit.DefaultSavePath + PublicUnit.tablesfilename))
			{
				CertificationForm passform = new CertificationForm(this, true, timer_lock);
				passform.ShowDialog();
			}
			else
			{
				SetPasswordForm passform = new SetPasswordForm(this, true, true);
				passform.ShowDialog();
			}

			if (closetag)
			{
				return;
			}
			// Blocks the UI thread in 10 ms steps until LoadData has set folders, because
			// InfoTables is built over them.
			while (!loaddatacomplete) { Thread.Sleep(10); }
			tables = new InfoTables(folders, PublicUnit.password);
			if (savetable)
			{
				menu_saveas_Click(null, null);
			}

			// Lookup order is the save path, then the backup beside the program, then an empty
			// name when neither file exists. The chosen path is written to the registry.
			filename = PublicUnit.DefaultSavePath + PublicUnit.tablesfilename;
			if (!File.Exists(filename))
			{
				filename = PublicUnit.AppPath + PublicUnit.tablesfilenamebak;
			}
			if (!File.Exists(filename))
			{
				filename = string.Empty;
			}
			tables.LoadFromFile(filename);

			RegistryKey.CreateOption(PublicUnit.RegSavePath, filename);
			PublicUnit.SetCursor(false);
		}

		/// <summary>
		/// Each option defaults to "false". bool.Parse throws if the stored text is neither true
		/// nor false.
		/// </summary>
		private void LoadOption()
		{
			string str = string.Empty;
			if (RegistryKey.GetOption(PublicUnit.Optionstorage, ref str, "false"))
			{
				PublicUnit.storagecard = bool.Parse(str);
			}

			str = string.Empty;
			if (RegistryKey.GetOption(PublicUnit.Optionautolock, ref str, "false"))
			{
				PublicUnit.autolock = bool.Parse(str);
			}
		}

		/// <summary>
		/// Runs on the worker thread and uses the same save-path-then-backup fallback as the tables
		/// file. The flag is set last, so a reader never sees it before folders is loaded.
		/// </summary>
		private void LoadData()
		{
			folders = new InfoFolders();
			string filename = PublicUnit.DefaultSavePath + PublicUnit.foldersfilename;
			if (!File.Exists(filename))
			{
				filename = PublicUnit.AppPath + PublicUnit.foldersfilenamebak;
			}
			if (!File.Exists(filename))
			{
				filename = string.Empty;
			}

			folders.LoadFormFile(filename);
			loaddatacomplete = true;
		}

		/// <summary>
		/// KeyPreview is on, so the form gets keys first. Left collapses and Right expands the
		/// selected node. Return opens a table node, or toggles a folder node.
		/// </summary>
		private void FormMain_KeyDown(object sender, KeyEventArgs e)
		{
			if (!tv_table.Focused) tv_table.Focus();

			if (e.KeyCode == Keys.Left)
			{
				if (tv_table.SelectedNode != null)
				{
					tv_table.SelectedNode.Collapse();
				}
			}

			if (e.KeyCode == Keys.Right)
			{
				if (tv_table.SelectedNode != null)
				{
					tv_table.SelectedNode.Expand();
				}
			}

			if (e.KeyCode == Keys.Return)
			{
				if (tv_table.SelectedNode != null && tv_table.SelectedNode.Tag is InfoTable)
				{
					ExeEnter();
				}
				else if (tv_table.SelectedNode != null && tv_table.SelectedNode.Tag is InfoFolder)
				{
					if (tv_table.SelectedNode.IsExpanded)
					{
						tv_table.SelectedNode.Collapse();
					}
					else
					{
						tv_table.SelectedNode.Expand();
					}
				}
			}
		}

		/// <summary>
		/// Saves before stopping the timer, so a lock dialog cannot appear while the program shuts
		/// down.
		/// </summary>
		public void menu_exit_Click(object sender, EventArgs e)
		{
			#region save tables
			menu_saveas_Click(null, EventArgs.Empty);
			#endregion

			timer_lock.Enabled = false;
			Application.Exit();
		}

		private void menu_option_Click(object sender, EventArgs e)
		{
			OptionForm optionform = new OptionForm(this);
			optionform.ShowDialog();
		}

		private void menu_about_Click(object sender, EventArgs e)
		{
			AboutForm aboutform = new AboutForm(this);
			aboutform.ShowDialog();
		}

		/// <summary>
		/// The mask comes off only when the password dialog returns OK. Otherwise the view stays
		/// covered, and menu_select refuses to open anything.
		/// </summary>
		private void menu_lock_Click(object sender, EventArgs e)
		{
			ShowPanelMask(true);
			CertificationForm passform = new CertificationForm(this, false, null);

			if (passform.ShowDialog() == DialogResult.OK)
			{
				ShowPanelMask(false);
			}
			SetSelectMenu();
		}

		private void FormMain_Load(object sender, EventArgs e)
		{
			LoadMainData();
			ShowPanelMask(false);
			PublicUnit.SetCursor(false);
			SetSelectMenu();
			timer_lock.Enabled = PublicUnit.autolock;
			// Runs last, so key and left-button presses restart the timer only once it has its
			// configured state.
			WatchControl();
		}

		/// <summary>
		/// Watches the key and mouse input of every window of the program, so any input restarts
		/// the auto-lock timer.
		/// </summary>
		private void WatchControl()
		{
			Application.AddMessageFilter(new InputFilter(this));
		}

		/// <summary>
		/// Sees each message before it is dispatched. Returning false lets keys and taps still
		/// reach their controls.
		/// </summary>
		private class InputFilter : IMessageFilter
		{
			private const int WM_KEYDOWN = 0x0100;
			private const int WM_LBUTTONDOWN = 0x0201;
			private FormMain form;

			public InputFilter(FormMain form)
			{
				this.form = form;
			}

			public bool PreFilterMessage(ref Message m)
			{
				if (m.Msg == WM_KEYDOWN)
				{
					form.Filter_KeyDown(null, null);
				}
				else if (m.Msg == WM_LBUTTONDOWN)
				{
					form.Filter_MouseDown(null, null);
				}
				return false;
			}
		}

		/// <summary>
		/// Disabling and re-enabling restarts the countdown, so the lock fires a full interval
		/// after the last tap. The timer is left off if auto-lock is off.
		/// </summary>
		private void Filter_MouseDown(object sender, MouseEventArgs args)
		{
			if (timer_lock.Enabled)
			{
				timer_lock.Enabled = false;
				timer_lock.Enabled = true;
			}
		}

		private void Filter_KeyDown(object sender, KeyEventArgs args)
		{
			if (timer_lock.Enabled)
			{
				timer_lock.Enabled = false;
				timer_lock.Enabled = true;
			}
		}

		/// <summary>
		/// Every handler is detached first, so each button ends with at most one handler. Detaching
		/// a handler that is not attached does nothing. An empty tree binds New to menu_new_Click,
		/// a folder binds New to menu_Addfolder_Click, and a table binds Open to menu_select. A
		/// non-empty tree with no selection leaves both buttons with no handler.
		/// </summary>
		private void SetSelectMenu()
		{
			menu_selects.Click -= new EventHandler(menu_select);
			menu_selects.Click -= new EventHandler(menu_new_Click);
			menu_selects.Click -= new EventHandler(menu_Addfolder_Click);
			menu_new.Click -= new EventHandler(menu_select);
			menu_new.Click -= new EventHandler(menu_new_Click);
			menu_new.Click -= new EventHandler(menu_Addfolder_Click);


			if (tv_table.Nodes.Count > 0)
			{
				if (tv_table.SelectedNode != null && tv_table.SelectedNode.Tag is InfoFolder)
				{
					menu_selects.Text = menunew;
					menu_selects.Click += new EventHandler(menu_Addfolder_Click);

					menu_new.Text = menunew;
					menu_new.Click += new EventHandler(menu_Addfolder_Click);
				}
				else if (tv_table.SelectedNode != null && tv_table.SelectedNode.Tag is InfoTable)
				{
					menu_selects.Text = menuselect;
					menu_selects.Click += new EventHandler(menu_select);

					menu_new.Text = menuselect;
					menu_new.Click += new EventHandler(menu_select);

				}
			}
			else
			{
				menu_selects.Text = menunew;
				menu_selects.Click += new EventHandler(menu_new_Click);

				menu_new.Text = menunew;
				menu_new.Click += new EventHandler(menu_new_Click);
			}
		}

		/// <summary>
		/// Compares the MD5Ex result of the typed password with the header stored in the tables
		/// file.
		/// </summary>
		public bool CheckPassword(string password)
		{
			return PublicUnit.MD5Ex(password) == InfoTables.GetHeader(PublicUnit.DefaultSavePath + PublicUnit.tablesfilename);
		}

		/// <summary>
		/// Adds the table to both the collection and the tree only if no table has the same
		/// tableName guid.
		/// </summary>
		public bool AddNewTable(InfoTable table)
		{
			if (this.CheckTableNameNotExists(table.tableName))
			{
				this.tables.Add(table);
				this.AddTable(table);
			}
			return true;
		}

		/// <summary>
		/// Only bound while a folder node is selected, and ExeEnter checks that too, so the cast of
		/// the selected tag holds.
		/// </summary>
		private void menu_Addfolder_Click(object sender, EventArgs e)
		{
			// In the overtime state, new tables are refused with a message.
			if (PublicUnit.regType == PublicUnit.RegType.overtime)
			{
				MessageBox.Show(overtimetip, overtimetitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
			else
			{
				InfoTable table = new InfoTable();
				InfoEditForm f = new InfoEditForm(this, table, false, true);
				f.selectfolder = (InfoFolder)tv_table.SelectedNode.Tag;
				f.ShowDialog();
			}

			SetSelectMenu();
			menu_selects.Enabled = true;
		}

		private void menu_select(object sender, EventArgs e)
		{
			if (p_mask.Visible)
			{
				return;
			}

			if (tv_table.SelectedNode == null)
			{
				return;
			}

			if (tv_table.SelectedNode.Tag is InfoFolder)
			{
				tv_table.SelectedNode.Expand();
				return;
			}

			if (tv_table.SelectedNode.Tag is InfoTable)
			{
				InfoTable table = (InfoTable)tv_table.SelectedNode.Tag;

				InfoEditForm datailform = new InfoEditForm(this, table, true, false);
				datailform.selectfolder = table.foldertype;
				datailform.infotableName = table.tablename;
				datailform.ShowDialog();
			}
		}

		/// <summary>
		/// Creates a table with no preset folder. It is bound only while the tree is empty.
		/// </summary>
		private void menu_new_Click(object sender, EventArgs e)
		{
			if (PublicUnit.regType == PublicUnit.RegType.overtime)
			{
				MessageBox.Show(overtimetip, overtimetitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
			else
			{
				InfoTable table = new InfoTable();
				InfoEditForm datailform = new InfoEditForm(this, table, false, true);
				datailform.ShowDialog();
			}

			SetSelectMenu();
		}

		private void menu_find_Click(object sender, EventArgs e)
		{
			SearchForm f = new SearchForm(this);
			f.ShowDialog();
		}

		/// <summary>
		/// Folder nodes come first only when showall is set. AddTable then creates any missing
		/// folder node on demand, so with showall off only folders that hold tables appear.
		/// </summary>
		public void ViewTables(bool showall)
		{
			tv_table.Nodes.Clear();

			if (showall)
			{
				foreach (InfoFolder folder in folders)
				{
					TreeNode node = new TreeNode(folder.name);
					node.Tag = folder;
					node.SelectedImageIndex = folder.foldertag;
					node.ImageIndex = folder.foldertag;
					tv_table.Nodes.Add(node);
				}
			}

			foreach (InfoTable table in tables)
			{
				AddTable(table);
			}
		}

		/// <summary>
		/// Finds the folder node by guid, or creates it, then adds the table node under it. The
		/// icon index points into img_list.
		/// </summary>
		public void AddTable(InfoTable table)
		{
			TreeNode folder = CheckFolder(table.foldertype.guid);
			if (folder == null)
			{
				folder = new TreeNode(table.foldertype.name);
				folder.Tag = table.foldertype;
				folder.SelectedImageIndex = table.foldertype.foldertag;
				folder.ImageIndex = table.foldertype.foldertag;
				tv_table.Nodes.Add(folder);
			}

			TreeNode node = new TreeNode(table.tablename);
			node.Tag = table;
			node.SelectedImageIndex = table.icon;
			node.ImageIndex = table.icon;
			folder.Nodes.Add(node);
			folder.Expand();

			RefreshTable();
		}

		/// <summary>
		/// Rebuilds each folder label from its name, so counts do not pile up. A folder with 3
		/// tables reads "name (3)", and an empty folder shows only its name.
		/// </summary>
		private void RefreshTable()
		{
			foreach (TreeNode node in tv_table.Nodes)
			{
				if (node.Nodes.Count > 0 && node.Tag is InfoFolder)
				{
					node.Text = ((InfoFolder)node.Tag).name + " (" + node.Nodes.Count.ToString() + ")";
				}
			}
		}

		private void ExeEnter()
		{
			if (tv_table.SelectedNode != null)
			{
				if (tv_table.SelectedNode.Tag is InfoFolder)
				{
					menu_Addfolder_Click(null, EventArgs.Empty);
				}
				else if (tv_table.SelectedNode.Tag is InfoTable)
				{
					menu_select(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Matches on the tableName guid, not the display name.
		/// </summary>
		public bool CheckTableNameNotExists(Guid guid)
		{
			foreach (InfoTable infotable in this.tables)
			{
				if (infotable.tableName == guid)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Needs a selected node; its folder is the selected folder or the folder of the selected
		/// table. Returns false when that folder already holds a table with this display name.
		/// </summary>
		public bool CheckTablenameNotExit(string name)
		{
			InfoFolder fd = null;
			if (tv_table.SelectedNode.Tag is InfoFolder)
			{
				fd = (InfoFolder)tv_table.SelectedNode.Tag;
			}
			else if (tv_table.SelectedNode.Tag is InfoTable)
			{
				fd = ((InfoTable)tv_table.SelectedNode.Tag).foldertype;
			}

			foreach (InfoTable infotable in this.tables)
			{
				if (infotable.tablename == name && infotable.foldertype == fd)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Searches only the top-level nodes and returns null when no folder node has the guid.
		/// </summary>
		private TreeNode CheckFolder(Guid guid)
		{
			TreeNode tn = null;

			foreach (TreeNode node in tv_table.Nodes)
			{
				if (node.Tag is InfoFolder && ((InfoFolder)node.Tag).guid == guid)
				{
					tn = node;
					break;
				}
			}
			return tn;
		}

		/// <summary>
		/// The check skips saving when exit or close happens before the tables are built. The
		/// current password is copied in first, so the file is written under the password now in
		/// use.
		/// </summary>
		public void menu_saveas_Click(object sender, EventArgs e)
		{
			if (tables != null)
			{
				tables.password = PublicUnit.password;
				tables.SaveToFile(PublicUnit.DefaultSavePath + PublicUnit.tablesfilename);
				RegistryKey.CreateOption(PublicUnit.RegSavePath, PublicUnit.DefaultSavePath + PublicUnit.tablesfilename);
			}

		}

		private void DeleteTable(InfoTable table)
		{
			tables.Delete(table);
			ViewTables(showall);
		}

		/// <summary>
		/// The confirm box defaults to No. Selection moves to the parent folder before the whole
		/// tree is rebuilt. The tables are saved whatever the answer.
		/// </summary>
		private void menu_delete_Click(object sender, EventArgs e)
		{
			if (tv_table.SelectedNode.Tag is InfoTable)
			{
				InfoTable table = (InfoTable)tv_table.SelectedNode.Tag;
				DialogResult res = MessageBox.Show(deletetip + table.tablename + deletetail, deletetitle, MessageBoxButtons.YesNo,
										MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);

				if (res == DialogResult.Yes)
				{
					if (!this.CheckTableNameNotExists(table.tableName))
					{
						if (tv_table.SelectedNode != null && tv_table.SelectedNode.Parent != null)
						{
							tv_table.SelectedNode = tv_table.SelectedNode.Parent;
						}
						DeleteTable(table);
					}
				}
			}

			menu_saveas_Click(null, null);
		}

		private void menu_menu_Popup(object sender, EventArgs e)
		{
			// Rename and delete apply only to table nodes.
			menu_delete.Enabled = tv_table.SelectedNode != null && tv_table.SelectedNode.Tag is InfoTable;
			menu_rename.Enabled = menu_delete.Enabled;
		}


		private void tv_table_AfterSelect(object sender, TreeViewEventArgs e)
		{
			SetSelectMenu();
		}

		public void ExpandAll()
		{
			tv_table.ExpandAll();
		}

		private void FormMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			menu_saveas_Click(null, EventArgs.Empty);
		}

		/// <summary>
		/// Changes both the table and its node text, so no rebuild is needed.
		/// </summary>
		public void SetTablename(string name)
		{
			if (tv_table.SelectedNode != null && tv_table.SelectedNode.Tag is InfoTable)
			{
				((InfoTable)tv_table.SelectedNode.Tag).tablename = name;
				tv_table.SelectedNode.Text = name;
			}
		}

		private void menu_rename_Click(object sender, EventArgs e)
		{
			TablenameForm f = new TablenameForm(this);
			if (tv_table.SelectedNode != null && tv_table.SelectedNode.Tag is InfoTable)
			{
				f.lb_msg.Text = renamemsg + " \"" + ((InfoTable)tv_table.SelectedNode.Tag).tablename + "\" ";
			}
			f.ShowDialog();
		}

		/// <summary>
		/// Locks first, so the current password must be given before SetPasswordForm opens.
		/// </summary>
		private void menu_changepass_Click(object sender, EventArgs e)
		{
			menu_lock_Click(null, null);
			SetPasswordForm spf = new SetPasswordForm(this, true, false);
			spf.ShowDialog();
		}

		/// <summary>
		/// Replaces the tables file with an uploaded one. The current tables are saved first, so
		/// the backup holds the latest edits.
		/// </summary>
		private void menu_load_Click(object sender, EventArgs e)
		{
			if (!File.Exists(PublicUnit.DefaultSavePath + PublicUnit.pcuploadfilename))
			{
				MessageBox.Show(filenotfound + PublicUnit.DefaultSavePath + PublicUnit.pcuploadfilename + ". ");
				MessageBox.Show(pcuploadfilenotfoundend);
				return;
			}

			DialogResult res = MessageBox.Show(loadfilemsg, loadfiletitle, MessageBoxButtons.YesNo,
									MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);

			if (res == DialogResult.Yes)
			{
				menu_saveas_Click(null, EventArgs.Empty);

				if (!File.Exists(PublicUnit.DefaultSavePath + PublicUnit.tablesfilename))
				{
					MessageBox.Show(filenotfound + PublicUnit.DefaultSavePath + PublicUnit.tablesfilename);
					return;
				}

				// A name such as tables.dat becomes tablesbackup.dat. Any old backup is deleted,
				// because File.Move throws when the target exists.
				string tempFileName = PublicUnit.DefaultSavePath + Path.GetFileNameWithoutExtension(PublicUnit.tablesfilename) + "backup" + Path.GetExtension(PublicUnit.tablesfilename);
				if (File.Exists(tempFileName))
				{
					File.Delete(tempFileName);
				}
				File.Move(PublicUnit.DefaultSavePath + PublicUnit.tablesfilename, tempFileName);
				File.Move(PublicUnit.DefaultSavePath + PublicUnit.pcuploadfilename, PublicUnit.DefaultSavePath + PublicUnit.tablesfilename);

				tv_table.Nodes.Clear();
				tables.Clear();
				filename = PublicUnit.DefaultSavePath + PublicUnit.tablesfilename;
				tables.LoadFromFile(filename);
				this.ViewTables(showall);
			}
		}

		#region widgets

		/// <summary>
		/// The tree sits under the header panel, one pixel wider on each side, so its side borders
		/// fall outside the client area.
		/// </summary>
		private void FormMain_Resize(object sender, EventArgs e)
		{
			tv_table.Left = -1;
			tv_table.Top = p_top.Height;
			tv_table.Width = ClientSize.Width + 2;
			tv_table.Height = ClientSize.Height - p_top.Height;
		}

		/// <summary>
		/// The timer is stopped while the modal lock dialog is open, so ticks cannot stack.
		/// Afterwards it restarts only if auto-lock is still on.
		/// </summary>
		private void timer_lock_Tick(object sender, EventArgs e)
		{
			timer_lock.Enabled = false;
			if (!p_mask.Visible)
			{
				menu_lock_Click(null, null);
			}
			timer_lock.Enabled = PublicUnit.autolock;
		}

		private void menu_help_Click(object sender, EventArgs e)
		{
			PublicUnit.OpenHelp();
		}

		private void menu_expand_Click(object sender, EventArgs e)
		{
			tv_table.ExpandAll();
		}

		private void menu_collapse_Click(object sender, EventArgs e)
		{
			tv_table.CollapseAll();
		}

		/// <summary>
		/// Toggles whether empty folders are shown, then rebuilds the tree and the left menu.
		/// </summary>
		private void menu_show_Click(object sender, EventArgs e)
		{
			menu_show.Checked = !menu_show.Checked;
			showall = menu_show.Checked;
			this.ViewTables(showall);
			SetSelectMenu();
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The timer fires after 10000 ms, which is 10 s without a key or left-button press. The 28
		/// images are the icon indexes that folders and tables refer to. KeyPreview lets
		/// FormMain_KeyDown see keys before the tree does.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.mainMenu1 = new MainMenu();
			this.menu_selects = new MenuItem();
			this.menu_menu = new MenuItem();
			this.menu_edit = new MenuItem();
			this.menu_new = new MenuItem();
			this.menuItem11 = new MenuItem();
			this.menu_rename = new MenuItem();
			this.menu_delete = new MenuItem();
			this.menu_view = new MenuItem();
			this.menu_expand = new MenuItem();
			this.menu_collapse = new MenuItem();
			this.menuItem12 = new MenuItem();
			this.menu_show = new MenuItem();
			this.menuItem5 = new MenuItem();
			this.menu_find = new MenuItem();
			this.menuItem3 = new MenuItem();
			this.menu_reload = new MenuItem();
			this.menuItem4 = new MenuItem();
			this.menu_changepass = new MenuItem();
			this.menu_option = new MenuItem();
			this.menuItem7 = new MenuItem();
			this.menu_lock = new MenuItem();
			this.menu_help = new MenuItem();
			this.menu_about = new MenuItem();
			this.menuItem6 = new MenuItem();
			this.menu_exit = new MenuItem();
			this.tv_table = new TreeView();
			this.img_list = new ImageList();
			this.p_back = new Panel();
			this.p_mask = new Panel();
			this.p_top = new Panel();
			this.label1 = new Label();
			this.timer_lock = new System.Windows.Forms.Timer();
			this.p_back.SuspendLayout();
			this.p_top.SuspendLayout();
			this.SuspendLayout();
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.Add(this.menu_selects);
			this.mainMenu1.MenuItems.Add(this.menu_menu);
			//
			// menu_selects
			//
			this.menu_selects.Text = "Select";
			this.menu_selects.Click += new EventHandler(this.menu_select);
			//
			// menu_menu
			//
			this.menu_menu.MenuItems.Add(this.menu_edit);
			this.menu_menu.MenuItems.Add(this.menu_view);
			this.menu_menu.MenuItems.Add(this.menuItem5);
			this.menu_menu.MenuItems.Add(this.menu_find);
			this.menu_menu.MenuItems.Add(this.menuItem3);
			this.menu_menu.MenuItems.Add(this.menu_reload);
			this.menu_menu.MenuItems.Add(this.menuItem4);
			this.menu_menu.MenuItems.Add(this.menu_changepass);
			this.menu_menu.MenuItems.Add(this.menu_option);
			this.menu_menu.MenuItems.Add(this.menuItem7);
			this.menu_menu.MenuItems.Add(this.menu_lock);
			this.menu_menu.MenuItems.Add(this.menu_help);
			this.menu_menu.MenuItems.Add(this.menu_about);
			this.menu_menu.MenuItems.Add(this.menuItem6);
			this.menu_menu.MenuItems.Add(this.menu_exit);
			this.menu_menu.Text = menumenu;
			this.menu_menu.Popup += new EventHandler(this.menu_menu_Popup);
			//
			// menu_edit
			//
			this.menu_edit.MenuItems.Add(this.menu_new);
			this.menu_edit.MenuItems.Add(this.menuItem11);
			this.menu_edit.MenuItems.Add(this.menu_rename);
			this.menu_edit.MenuItems.Add(this.menu_delete);
			this.menu_edit.Text = "Eidt";
			//
			// menu_new
			//
			this.menu_new.Text = menunew;
			this.menu_new.Click += new EventHandler(this.menu_select);
			//
			// menuItem11
			//
			this.menuItem11.Text = "-";
			//
			// menu_rename
			//
			this.menu_rename.Text = "Rename";
			this.menu_rename.Click += new EventHandler(this.menu_rename_Click);
			//
			// menu_delete
			//
			this.menu_delete.Text = "Delete";
			this.menu_delete.Click += new EventHandler(this.menu_delete_Click);
			//
			// menu_view
			//
			this.menu_view.MenuItems.Add(this.menu_expand);
			this.menu_view.MenuItems.Add(this.menu_collapse);
			this.menu_view.MenuItems.Add(this.menuItem12);
			this.menu_view.MenuItems.Add(this.menu_show);
			this.menu_view.Text = "View";
			//
			// menu_expand
			//
			this.menu_expand.Text = "Expand All";
			this.menu_expand.Click += new EventHandler(this.menu_expand_Click);
			//
			// menu_collapse
			//
			this.menu_collapse.Text = "Collapse";
			this.menu_collapse.Click += new EventHandler(this.menu_collapse_Click);
			//
			// menuItem12
			//
			this.menuItem12.Text = "-";
			//
			// menu_show
			//
			this.menu_show.Checked = true;
			this.menu_show.Text = "Show All Folder";
			this.menu_show.Click += new EventHandler(this.menu_show_Click);
			//
			// menuItem5
			//
			this.menuItem5.Text = "-";
			//
			// menu_find
			//
			this.menu_find.Text = "find...";
			this.menu_find.Click += new EventHandler(this.menu_find_Click);
			//
			// menuItem3
			//
			this.menuItem3.Text = "-";
			//
			// menu_reload
			//
			this.menu_reload.Text = "Load";
			this.menu_reload.Click += new EventHandler(this.menu_load_Click);
			//
			// menuItem4
			//
			this.menuItem4.Text = "-";
			//
			// menu_changepass
			//
			this.menu_changepass.Text = "Change Password";
			this.menu_changepass.Click += new EventHandler(this.menu_changepass_Click);
			//
			// menu_option
			//
			this.menu_option.Text = menuoptions;
			this.menu_option.Click += new EventHandler(this.menu_option_Click);
			//
			// menuItem7
			//
			this.menuItem7.Text = "-";
			//
			// menu_lock
			//
			this.menu_lock.Text = "lock";
			this.menu_lock.Click += new EventHandler(this.menu_lock_Click);
			//
			// menu_help
			//
			this.menu_help.Text = "Help";
			this.menu_help.Click += new EventHandler(this.menu_help_Click);
			//
			// menu_about
			//
			this.menu_about.Text = "about";
			this.menu_about.Click += new EventHandler(this.menu_about_Click);
			//
			// menuItem6
			//
			this.menuItem6.Text = "-";
			//
			// menu_exit
			//
			this.menu_exit.Text = "exit";
			this.menu_exit.Click += new EventHandler(this.menu_exit_Click);
			//
			// tv_table
			//
			this.tv_table.Font = new Font("Segoe Condensed", 9F, FontStyle.Regular);
			this.tv_table.ImageIndex = 0;
			this.tv_table.ImageList = this.img_list;
			this.tv_table.Location = new Point(0, 39);
			this.tv_table.Name = "tv_table";
			this.tv_table.SelectedImageIndex = 0;
			this.tv_table.Size = new Size(176, 91);
			this.tv_table.TabIndex = 0;
			this.tv_table.AfterSelect += new TreeViewEventHandler(this.tv_table_AfterSelect);
			//
			// img_list
			//
			this.img_list.Images.Clear();
			this.img_list.Images.Add((Image)resources.GetObject("resource"));
			this.img_list.Images.Add((Image)resources.GetObject("resource1"));
			this.img_list.Images.Add((Image)resources.GetObject("resource2"));
			this.img_list.Images.Add((Image)resources.GetObject("resource3"));
			this.img_list.Images.Add((Image)resources.GetObject("resource4"));
			this.img_list.Images.Add((Image)resources.GetObject("resource5"));
			this.img_list.Images.Add((Image)resources.GetObject("resource6"));
			this.img_list.Images.Add((Image)resources.GetObject("resource7"));
			this.img_list.Images.Add((Image)resources.GetObject("resource8"));
			this.img_list.Images.Add((Image)resources.GetObject("resource9"));
			this.img_list.Images.Add((Image)resources.GetObject("resource10"));
			this.img_list.Images.Add((Image)resources.GetObject("resource11"));
			this.img_list.Images.Add((Image)resources.GetObject("resource12"));
			this.img_list.Images.Add((Image)resources.GetObject("resource13"));
			this.img_list.Images.Add((Image)resources.GetObject("resource14"));
			this.img_list.Images.Add((Image)resources.GetObject("resource15"));
			this.img_list.Images.Add((Image)resources.GetObject("resource16"));
			this.img_list.Images.Add((Image)resources.GetObject("resource17"));
			this.img_list.Images.Add((Image)resources.GetObject("resource18"));
			this.img_list.Images.Add((Image)resources.GetObject("resource19"));
			this.img_list.Images.Add((Image)resources.GetObject("resource20"));
			this.img_list.Images.Add((Image)resources.GetObject("resource21"));
			this.img_list.Images.Add((Image)resources.GetObject("resource22"));
			this.img_list.Images.Add((Image)resources.GetObject("resource23"));
			this.img_list.Images.Add((Image)resources.GetObject("resource24"));
			this.img_list.Images.Add((Image)resources.GetObject("resource25"));
			this.img_list.Images.Add((Image)resources.GetObject("resource26"));
			this.img_list.Images.Add((Image)resources.GetObject("resource27"));
			//
			// p_back
			//
			this.p_back.Controls.Add(this.p_mask);
			this.p_back.Controls.Add(this.tv_table);
			this.p_back.Controls.Add(this.p_top);
			this.p_back.Dock = DockStyle.Fill;
			this.p_back.Location = new Point(0, 0);
			this.p_back.Name = "p_back";
			this.p_back.Size = new Size(176, 180);
			//
			// p_mask
			//
			this.p_mask.Location = new Point(26, 60);
			this.p_mask.Name = "p_mask";
			this.p_mask.Size = new Size(105, 91);
			//
			// p_top
			//
			this.p_top.BackColor = SystemColors.Control;
			this.p_top.Controls.Add(this.label1);
			this.p_top.Dock = DockStyle.Top;
			this.p_top.Location = new Point(0, 0);
			this.p_top.Name = "p_top";
			this.p_top.Size = new Size(176, 16);
			//
			// label1
			//
			this.label1.BackColor = SystemColors.Control;
			this.label1.Dock = DockStyle.Top;
			this.label1.Font = new Font("Nina", 9F, FontStyle.Regular);
			this.label1.Location = new Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(176, 15);
			this.label1.Text = "My Information";
			//
			// timer_lock
			//
			this.timer_lock.Interval = 10000;
			this.timer_lock.Tick += new EventHandler(this.timer_lock_Tick);
			//
			// FormMain
			//
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new Size(176, 180);
			this.Controls.Add(this.p_back);
			this.Font = new Font("Segoe Condensed", 9F, FontStyle.Bold);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "FormMain";
			this.Text = formtitle;
			this.Resize += new EventHandler(this.FormMain_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMain_Closing);
			this.KeyDown += new KeyEventHandler(this.FormMain_KeyDown);
			this.Load += new EventHandler(this.FormMain_Load);
			this.p_back.ResumeLayout(false);
			this.p_top.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
