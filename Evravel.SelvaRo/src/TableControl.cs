/*
 * Builds the on-screen view of one InfoTable inside a host control and copies edits back into it.
 * ViewShow rebuilds everything: in read-only mode it fills a MyListView with a MailItem for each
 * non-empty field, and Enter or a tap there runs ExeMailItem. Otherwise it adds an InfoControl for
 * each template field through AddInfo and tracks them as keys in controls. SaveTable writes those
 * controls back into the InfoTable, and ReSize sizes them. ViewShow must run before Clear or
 * AddInfo because it creates tablepanel.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;

namespace Evravel.SelvaRo
{	
	public class TableControl	
	{
		private const string makephonemsg = "Call ";
		private const string makephonetitle = "Dial-up";

		private const string linkclickmsg = "Open this link?";
		private const string linkclicktitle = "Open Link";

		private const string mailmsg = "Send mail to \" {0} \"";
		private const string mailtitle = "Mail";

		private const string defcontent = "";

		public Panel tablepanel;
		private InfoTable infotable;
		/// <summary>
		/// Keys are the editable InfoControls and values their initial content; it stays empty in
		/// read-only mode.
		/// </summary>
		public Hashtable controls;

        public bool ReadOnly;

		private Control control;
		private MyListView mylist;

		public TableControl(Control control, InfoTable infotable, bool ReadOnly)		
		{
   			this.control = control;
			controls = new Hashtable();	
			this.infotable = infotable;
            this.ReadOnly = ReadOnly;
		}
		//将Table的控件清空，保留数据
		public void Clear()		
		{
			tablepanel.Controls.Clear();
		}

		/// <summary>
		/// Password fields start with the open icon, which ExeMailItem toggles.
		/// </summary>
		private MailIcon GetMailIcon(Field f)		
		{
			if (f.fieldType == PublicUnit.FieldType.phone)				
			{
				return MailIcon.phone;
			}
			else if (f.fieldType == PublicUnit.FieldType.link)
			{
				return MailIcon.link;
			}
            else if (f.fieldType == PublicUnit.FieldType.email)
            {
                return MailIcon.email;
            }
            else if (f.fieldType == PublicUnit.FieldType.password)
            {
                return MailIcon.open;
            }
            else			
			{
				return MailIcon.none;
			}
		}

		////把表单的内容保存到内存结构中
		public void SaveTable()		
		{
			foreach (InfoControl c in controls.Keys)			
			{
                // Pickers are saved as invariant-culture text so that ViewShow's DateTime.Parse
                // with the same culture reads them back.
                if (c.text is DateTimePicker)
                {
                    c.infocontent = ((DateTimePicker)c.text).Value.ToString(PublicUnit.Constculture);
                }
                else
                {
                    c.infocontent = c.text.Text;
                }
				// Runs for every control, so every field shown is written back, including
				// unchanged ones.
				infotable.AddInfo(c.infofield, c.infocontent);
			}
		}

        private void mylist_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Return) || (e.KeyCode == System.Windows.Forms.Keys.Enter))
            {
                ExeMailItem();
            }
        }


        /// <summary>
        /// Every mouse-down acts on whatever row is currently selected.
        /// </summary>
        private void mylist_MouseDown(object sender, MouseEventArgs e)
        {
            ExeMailItem();
        }

		/// <summary>
		/// Acts only when the selected index lies within the list. A link opens in the browser
		/// after a Yes/No prompt whose default is No. A password row flips between the open and
		/// close icons and repaints the list. Email, phone and plain rows do nothing, and any other
		/// icon value throws.
		/// </summary>
		private void ExeMailItem()		
		{
			MailItem m;
			if (mylist.SelectedIndex >= 0 && mylist.SelectedIndex <= mylist.Items.Count - 1)
			{
				m = (MailItem)mylist.Items[mylist.SelectedIndex];
			}
			else
			{
				return;
			}
			switch (m.icon)			
			{
				case MailIcon.link:
					DialogResult result;
					result = MessageBox.Show(linkclickmsg, linkclicktitle, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button2);
					if (result == DialogResult.Yes)
					{
                        Process.Start("iexplore.exe", m.subject);
					}
					break;
				case MailIcon.open:
					m.icon = MailIcon.close;
					mylist.Refresh();
					break;
				case MailIcon.close:
					m.icon = MailIcon.open;
					mylist.Refresh();
					break;
				default:
					throw new Exception("MailIcon Error");
				case MailIcon.none:
					break;
				case MailIcon.email:
					break;
				case MailIcon.phone:
					break;
			}
		}
		//显示条目
		public void ViewShow()		
		{
			// Hiding the control and suspending layout stop it redrawing for each control added
			// during the rebuild.
			control.Visible = false;
			control.SuspendLayout();
			control.Controls.Clear();

			// Drops the previous InfoControls so that SaveTable and ReSize see only the controls
			// from this build.
			controls.Clear();
			
			tablepanel = new Panel();
			tablepanel.AutoScroll = false;
			tablepanel.Dock = DockStyle.Fill;
			tablepanel.Parent = control;
			tablepanel.Width = control.Width;
			tablepanel.AutoScroll = true;			

			if (this.ReadOnly)			
			{
				//异于PC的创建自己的控件.
				mylist = new MyListView();			

				mylist.Dock = DockStyle.Fill;
				mylist.Parent = tablepanel;

				mylist.KeyDown += new KeyEventHandler(this.mylist_KeyDown);
				mylist.MouseDown += new MouseEventHandler(this.mylist_MouseDown);
				

				foreach (Field f in infotable.foldertype.templete.FieldList)				
				{
					string content;	
					content=infotable.GetContent(f);
					
					// The default sentinel date means no value and becomes empty, so the check
					// below skips the field.
					if (f.fieldType == PublicUnit.FieldType.date || f.fieldType == PublicUnit.FieldType.time)					
					{
						DateTime dt = DateTime.Parse(content, PublicUnit.Constculture);
						if (dt == PublicUnit.defdatetime)						
						{
							content = string.Empty;
						}
						else						
						{
                            content = dt.ToLongDateString();
						}
					}

					if (content != string.Empty && content != "")
					{
						MailItem m = new MailItem(GetMailIcon(f), f.fieldLabel, content);
						mylist.Items.Add(m);
					}

				}
			}
			else			
			{
				foreach (Field f in infotable.foldertype.templete.FieldList)				
				{
					// The Hashtable indexer gives null for a field with no stored content.
					string content = (string)infotable.InfoList[f];

					AddInfo(f, content);
				}
			}

			control.ResumeLayout(false);
			control.Visible = true;
		}
		public void ReSize(int width)		
		{
            // The read-only list fills the panel by docking, so only editable controls are
            // resized.
            if (!ReadOnly)
            {
                foreach (InfoControl c in controls.Keys)
                {
                    c.ReSize(width);
                }
            }
		}

		public bool AddInfo(Field f, string content)		
		{
			InfoControl cc = new InfoControl(f, content, ReadOnly);
			cc.AddTo(tablepanel);

			// Each call creates a new InfoControl, so the key never collides; the method always
			// returns true.
			controls.Add(cc, content);
			return true;
		}

		//修改条目，可由外部调用	
		public bool EditInfo()		
		{
			return true;
		}

		//删除条目，可由外部调用	
		public bool DeleteInfo()		
		{
			return true;
		}

		public bool Save(string filename)		
		{	
			XMLFile xmlfile;
            xmlfile = new XMLFile(filename, false);			
			return true;
		}

        private bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            return true;
        }

		//从文件中读数据
		public bool Load(string filename)		
		{				
			XMLFile xmlfile;
			
			xmlfile	= new XMLFile(filename,true);			
			xmlfile.ReadXmlFile(new XMLFile.ReadXmlElement(ReadXmlElement));
			return true;
		}
	}
}
