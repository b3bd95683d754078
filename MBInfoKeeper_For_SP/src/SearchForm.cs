/*
 * Filters the main form's info tables by a typed term and opens the chosen table in an edit
 * dialog. Each keypress in the box restarts a short timer. When the timer fires, the focused box's
 * text is matched case-insensitively as a substring against each table's name and values, and
 * every match becomes a list item holding its table in Tag. Up and Down move focus between box and
 * list, and the first menu item follows focus as "Search" or "Open". Closing hands the term back
 * to the main form and shows that form again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evravel.SelvaRo;

namespace MBInfoKeeper_For_SP
{
	/// <summary>
	/// 정보검색 Form
	/// </summary>
	public class SearchForm : System.Windows.Forms.Form
	{
		#region Const
		private const String menuok = "Open";
		private const String menusearch = "Search";
		private const String formtitle = "Search";
		private const String defsearchstring = "search...";
		private const String tablenotfound = "No matching item ";
		
		/// <summary>
		/// Delay in milliseconds after the last keypress before a search runs.
		/// </summary>
		private const int inputinterval = 300;	//캐럿 인터벌
		#endregion

		#region Member Vars.
		/// <summary>
		/// Shared with the main form: supplies the image list, the tables and the saved term, and
		/// is shown again on close.
		/// </summary>
		FormMain mainform;
		#endregion

		#region Component 컨트롤 자동생성 부분
		/// <summary> 
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label lb_foldername;
		private System.Windows.Forms.Panel p_back;
		private System.Windows.Forms.ListView lv_search;
		private System.Windows.Forms.Panel p_top;
		private System.Windows.Forms.TextBox txt_search;
		private System.Windows.Forms.PictureBox pic_search;
		private System.Windows.Forms.Timer timer_input;
		private System.Windows.Forms.MenuItem menu_ok;
		private System.Windows.Forms.MenuItem menu_cancel;
		#endregion
		
		public SearchForm(FormMain form)
		{
			PublicUnit.SetCursor(true);
			InitializeComponent();
			mainform = form;
			// Replaces the designer's "OK", since focus starts in the search box.
			menu_ok.Text = menusearch;
			this.Text = formtitle;
			PublicUnit.SetCursor(false);
			
		}
		
		private void SearchForm_Load(object sender, System.EventArgs e)
		{
			// The list uses the main form's image list, so each table's icon index points to the
			// same picture there.
			lv_search.LargeImageList = mainform.img_list;
			lv_search.SmallImageList = mainform.img_list;
			pic_search.Image = PublicUnit.LoadImage("search.gif");
	
			// Focus is taken after the text is set; the focus handler clears only the hint, so the
			// restored term stays and is searched right away in this method, not typed again.
			txt_search.Text = mainform.searchstring;
			this.txt_search.Focus();
			this.txt_search.SelectAll();
			
			if (txt_search.Text.Trim() != String.Empty || txt_search.Text.Trim() != "")
			{
				// A restored term is searched at once, without waiting for a keypress.
				ListResult(txt_search.Text.Trim());
			}
		}
		
		/// <summary>
		/// Main으로 돌아감전
		/// </summary>
		private void SearchForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// This runs when the form closes, after focus may have left the box; the hint text
			// stands for an empty box and is not kept.
			mainform.searchstring = this.txt_search.Text == defsearchstring ? "" : this.txt_search.Text;
			mainform.Show();
		}
		
		#region 텍스트박스 컨트롤러
		/// <summary>
		/// 텍스트박스의 여백처리를 한다.
		/// </summary>
		private void SearchLostFocus(object sender, System.EventArgs e)
		{
			// Only an empty box gets the grey hint; typed text is left alone.
			if (txt_search.Text == "")
			{
				txt_search.ForeColor = Color.LightGray;
				txt_search.Text = defsearchstring;
			}
		}

		/// <summary>
		/// 검색 텍스트입력상자의 여백정보를 지운다.
		/// </summary>
		private void SearchGotFocus(object sender, System.EventArgs e)
		{
			menu_ok.Text = menusearch;
			this.txt_search.ForeColor = Color.Black;
			if (this.txt_search.Text == defsearchstring)
			{
				this.txt_search.Text = "";
			}
		}
		#endregion
		
		#region (핵심) 키입력에 따른 리스트 출력
		private void txt_search_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Disabling and then enabling restarts the countdown; three keys 100 ms apart give one
			// search 300 ms after the third.
			timer_input.Interval = inputinterval;
			timer_input.Enabled = false;
			timer_input.Enabled = true;
		}
		
		/// <summary>
		/// 핵심 알고리즘 부분
		/// </summary>
		private void timer_input_Tick(object sender, System.EventArgs e)
		{
			// Stopped first so one pause in typing causes exactly one search.
			timer_input.Enabled = false;			//딜레이 타이머 끄기
			String searchWord = GetSearchtxt();		//검색하려는 단어 받아오기
			
			// An empty term, which includes an unfocused box, clears the list instead of
			// searching.
			if (searchWord == "" || searchWord == String.Empty)		//검색어가 없으면?
			{
				lv_search.Clear();
				return;
			}
			
			ListResult(searchWord.Trim());
		}
		
		/// <summary>
		/// 주어진 검색단어를 이용하여 목록을 뿌린다.
		/// </summary>
		private void ListResult(String searchtxt)
		{
			InfoTables tables = mainform.tables;
			
			//디폴트 초기화
			lv_search.Clear();
			
			//DB검색
			searchtxt = searchtxt.ToLower();
			
			Boolean foundIt;			//전체 중에서 검색되었으면 true
			
			foreach (InfoTable table in tables)
			{
				foundIt = false;
				// Both sides are lowercased, so "Bank" matches a table named "MyBANK"; a name
				// match skips scanning the values.
				if (table.tablename.ToLower().IndexOf(searchtxt) >= 0 )	//찾음! (정보타입 찾아봄)
				{
					foundIt = true;
				}
				else
				{
					foreach (String str in table.InfoList.Values)
					{
						if (str.ToLower().IndexOf(searchtxt) >= 0 )
						{
							foundIt = true;
							// One matching value is enough to list the table.
							break;
						}
					}
				}
				
				// Each table is added at most once, in the collection's order.
				if (foundIt)			//검색리스트에 아이템 출력
				{
					ListViewItem item = new ListViewItem(table.tablename);
					item.ImageIndex = table.icon;
					// The table is kept in Tag so ShowInfo can recover it from the selection.
					item.Tag = table;
					lv_search.Items.Add(item);
				}
			}
		}
		#endregion
		
		#region 키보드 컨트롤러
		private String GetSearchtxt()
		{
			// Text is read only while the box has focus, because on losing focus an empty box
			// shows the grey "search..." hint, which must never be searched for.
			if (this.txt_search.Focused)
			{
				return this.txt_search.Text;
			}
			else
			{
				return "";
			}
		}
	
		private void menu_ok_Click(object sender, System.EventArgs e)
		{
			// ShowInfo acts only when the list has focus and a selection; the message appears only
			// when there are no results.
			ShowInfo();
			if (this.lv_search.Items.Count == 0)
			{
				MessageBox.Show(tablenotfound);
			}
		}

		private void SearchForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Up:
				{
					// Up on a selected first item returns focus to the box.
					if (this.lv_search.SelectedIndices.Count > 0 && this.lv_search.Items[0].Selected && this.txt_search.Focused == false)
					{
						this.txt_search.Focus();
					}
					break;
				}
				case System.Windows.Forms.Keys.Down:
				{
					if (!this.lv_search.Focused)
					{
						this.lv_search.Focus();
					}
					break;
				}
				case System.Windows.Forms.Keys.Return:
				{
					ShowInfo();
					return;
				}
				
				default : 
				{
					break;
				}
			}
		}

		private void ShowInfo()
		{
			// Nothing happens unless the list is focused, an item is selected and its Tag is an
			// InfoTable.
			if (lv_search.Focused && this.lv_search.SelectedIndices.Count > 0 && this.lv_search.Items[lv_search.SelectedIndices[0]].Tag is InfoTable)
			{
				InfoTable table = (InfoTable)lv_search.Items[lv_search.SelectedIndices[0]].Tag;
				
				//정보편집확인
				Close();
				// This form is closed just above, so its Closing handler has already saved the
				// term and shown the main form before the modal edit dialog opens.
				InfoEditForm infoform = new InfoEditForm(mainform, table, true, false);
				
				//선택했을 당시 있었던 폴더로 지정
				infoform.selectfolder = table.foldertype;
				// Together with the folder set just above, this gives the editor the table's
				// original folder and name.
				infoform.infotableName = table.tablename;
				
				infoform.ShowDialog();
			}
		}

		private void lv_search_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Return:
				{
					//만약 정보가 선택된 상태에서 Enter 를 친다면
					//정보수정 창으로 넘어가기
					ShowInfo();
	
					break;
				}
				case System.Windows.Forms.Keys.Up:
				{
					// Up from index 0 hands focus back to the search box.
					if (this.lv_search.SelectedIndices.Count > 0 && this.lv_search.SelectedIndices[0] == 0)
					{
						this.txt_search.Focus();
					}
					break;
				}
			}
		}

		#endregion

		private void menu_select_Click(object sender, System.EventArgs e)
		{
			ShowInfo();
		}

		private void menu_cancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void lv_search_GotFocus(object sender, System.EventArgs e)
		{
			// List focus relabels the menu so it reads as opening the selection.
			menu_ok.Text = menuok;
		}
		
		private void txt_search_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Down from the box selects the first result and moves to the list, but only when
			// results exist.
			if (e.KeyCode == Keys.Down && this.lv_search.Items.Count > 0)
			{
				lv_search.Items[0].Selected = true;
				lv_search.Focus();
			}
		}

		/// <summary>
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menu_ok = new System.Windows.Forms.MenuItem();
			this.menu_cancel = new System.Windows.Forms.MenuItem();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.lb_foldername = new System.Windows.Forms.Label();
			this.p_back = new System.Windows.Forms.Panel();
			this.lv_search = new System.Windows.Forms.ListView();
			this.p_top = new System.Windows.Forms.Panel();
			this.txt_search = new System.Windows.Forms.TextBox();
			this.pic_search = new System.Windows.Forms.PictureBox();
			this.timer_input = new System.Windows.Forms.Timer();
			this.panel2.SuspendLayout();
			this.p_back.SuspendLayout();
			this.p_top.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menu_ok);
			this.mainMenu1.MenuItems.Add(this.menu_cancel);
			// 
			// menu_ok
			// 
			this.menu_ok.Text = "OK";
			this.menu_ok.Click += new System.EventHandler(this.menu_ok_Click);
			// 
			// menu_cancel
			// 
			this.menu_cancel.Text = "Cancel";
			this.menu_cancel.Click += new System.EventHandler(this.menu_cancel_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.lb_foldername);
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
			// lb_foldername
			// 
			this.lb_foldername.BackColor = System.Drawing.SystemColors.Control;
			this.lb_foldername.Dock = System.Windows.Forms.DockStyle.Top;
			this.lb_foldername.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Bold);
			this.lb_foldername.Location = new System.Drawing.Point(0, 0);
			this.lb_foldername.Name = "lb_foldername";
			this.lb_foldername.Size = new System.Drawing.Size(176, 15);
			this.lb_foldername.Text = "Search Info";
			// 
			// p_back
			// 
			this.p_back.Controls.Add(this.lv_search);
			this.p_back.Controls.Add(this.p_top);
			this.p_back.Dock = System.Windows.Forms.DockStyle.Fill;
			this.p_back.Location = new System.Drawing.Point(0, 16);
			this.p_back.Name = "p_back";
			this.p_back.Size = new System.Drawing.Size(176, 164);
			// 
			// lv_search
			// 
			this.lv_search.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lv_search.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lv_search.Location = new System.Drawing.Point(0, 20);
			this.lv_search.Name = "lv_search";
			this.lv_search.Size = new System.Drawing.Size(176, 144);
			this.lv_search.TabIndex = 4;
			this.lv_search.View = System.Windows.Forms.View.SmallIcon;
			this.lv_search.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lv_search_KeyDown);
			this.lv_search.GotFocus += new System.EventHandler(this.lv_search_GotFocus);
			// 
			// p_top
			// 
			this.p_top.Controls.Add(this.txt_search);
			this.p_top.Controls.Add(this.pic_search);
			this.p_top.Dock = System.Windows.Forms.DockStyle.Top;
			this.p_top.Location = new System.Drawing.Point(0, 0);
			this.p_top.Name = "p_top";
			this.p_top.Size = new System.Drawing.Size(176, 20);
			// 
			// txt_search
			// 
			this.txt_search.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txt_search.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.txt_search.Location = new System.Drawing.Point(0, 0);
			this.txt_search.Name = "txt_search";
			this.txt_search.Size = new System.Drawing.Size(156, 19);
			this.txt_search.TabIndex = 4;
			this.txt_search.LostFocus += new System.EventHandler(this.SearchLostFocus);
			this.txt_search.GotFocus += new System.EventHandler(this.SearchGotFocus);
			this.txt_search.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_search_KeyPress);
			this.txt_search.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_search_KeyDown);
			// 
			// pic_search
			// 
			this.pic_search.Dock = System.Windows.Forms.DockStyle.Right;
			this.pic_search.Location = new System.Drawing.Point(156, 0);
			this.pic_search.Name = "pic_search";
			this.pic_search.Size = new System.Drawing.Size(20, 20);
			// 
			// timer_input
			// 
			this.timer_input.Tick += new System.EventHandler(this.timer_input_Tick);
			// 
			// SearchForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.p_back);
			this.Controls.Add(this.panel2);
			this.Menu = this.mainMenu1;
			this.Name = "SearchForm";
			this.Text = "SearchForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SearchForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchForm_KeyDown);
			this.Load += new System.EventHandler(this.SearchForm_Load);
			this.panel2.ResumeLayout(false);
			this.p_back.ResumeLayout(false);
			this.p_top.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
