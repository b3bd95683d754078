/*
 * Builds one stacked row for showing or editing the value of a Field: a panel holding a caption, a
 * value control and a one-pixel navy rule. Read mode uses a Label, or a LinkLabel for default and
 * phone types. Edit mode uses a DateTimePicker for date and time, a Male/Female ComboBox for
 * gender, and otherwise a borderless TextBox. ExecuteField then hooks per-type behaviour onto the
 * value control, and AddTo places the panel under the tagged rows already in a container.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Evravel.SelvaRo
{
	public class InfoControl
	{
		/// <summary>
		/// Marker stored in each row panel's Tag. Being a short constant, it is boxed as a short,
		/// and that is the type GetInfoControlHeight checks for.
		/// </summary>
		private const short InfoControlTag = 255;
		private const short DateimeTag = 240;
		private const short StringTag = 241;
		private const string smale = "Male";
		private const string sfemale = "Female";
		private const int texttop = 40;
		private static int count;

		public int CurID;

		/// <summary>
		/// Width kept free on the right of each row, so a container 240 wide gives rows 220 wide in
		/// ReSize.
		/// </summary>
		private int srollbarwidth = 20;

		private Label label;
		public Control text;
		private Panel panel;
		private Panel panelline;
		public Field infofield;
		private bool readOnly;
		public string infocontent = string.Empty;
		
		public InfoControl(Field infofield, string infocontent, bool readOnly)
		{
			this.readOnly = readOnly;
			this.infofield = infofield;
			this.infocontent = infocontent;
			if (readOnly)
				ReadInfo();
			else
				EditInfo();
			ExecuteField();
			// ReadInfo builds nothing for empty content and leaves text null, so the focus handler
			// is attached only when a value control exists.
			if(text!=null)
				text.GotFocus += new EventHandler(FocusContol);
		}

		public void ReSize(int width)
		{
			panel.Width = width - srollbarwidth;
			label.Width = panel.Width;
			text.Width = panel.Width;
			panelline.Width = panel.Width;
		}

		public void ReadInfo()
		{
			// Empty content means no row is built: panel stays null, and AddTo then adds nothing.
			if (infocontent == string.Empty || infocontent == "")
				return;

			panelline = new Panel();
			if (infofield.fieldType == PublicUnit.FieldType.deftype || infofield.fieldType == PublicUnit.FieldType.phone)
			{
				text = new LinkLabel();
				text.TabStop = true;
			}
			else
				text = new Label();

			
			label = new Label();
			panel = new Panel();
			// The static counter is shared by all instances, so CurID numbers rows in creation
			// order starting at 1.
			count++;
			CurID = count;

			
			// All children are docked to the top and added line first, value second, caption last.
			// Docked controls stack in reverse order of adding, so the caption ends up on top and
			// the rule at the bottom.
			panel.SuspendLayout();

			//panel
			panelline.Top = label.Height + text.Height;
			panelline.Left = 0;
			panelline.Height = 1;
			panelline.Dock = DockStyle.Top;
			panelline.BackColor = Color.Navy;
			panelline.Parent = panel;

			//text
			text.Top = label.Height;
			text.Left = 0;
			text.Dock = DockStyle.Top;
			text.Text = infocontent;
			text.Parent = panel;
			
			//label		
			label.Top = 0;
			label.Left = 0;
			label.Dock = DockStyle.Top;
			label.Text = this.infofield.fieldLabel;
			label.Parent = panel;

			//panel
			panel.Height = label.Height + text.Height + panelline.Height;


			
			panel.Tag = InfoControlTag;
			
			panel.ResumeLayout(false);
		}

		public void EditInfo()
		{
			// Date and time fields share the DateTimePicker; ExeDate and ExeTime later choose the
			// long or short format.
			bool textdatetimepicker;
			if (infofield.fieldType == PublicUnit.FieldType.time || infofield.fieldType == PublicUnit.FieldType.date)
				textdatetimepicker = true;
			else
				textdatetimepicker = false;
			panelline = new Panel();
			if (textdatetimepicker)
				text = new DateTimePicker();
			else if(infofield.fieldType == PublicUnit.FieldType.gender)
			{
				text = new ComboBox();
				(text as ComboBox).Items.Add(smale);
				(text as ComboBox).Items.Add(sfemale);
			}
			else
				text = new TextBox();
			label = new Label();
			panel = new Panel();
			count++;
			CurID = count;

			panel.SuspendLayout();			

			//panel
			panelline.Top = label.Height + text.Height;
			panelline.Left = 0;
			panelline.Height = 1;
			panelline.Dock = DockStyle.Top;
			panelline.BackColor = Color.Navy;
			panelline.Parent = panel;

			//text
			text.Name = "" + infocontent;
			text.Top = label.Height;
			text.Left = 0;
			text.Font = new Font(PublicUnit.FontName, PublicUnit.FontSize, FontStyle.Regular);
			text.Dock = DockStyle.Top;
			// MinDate is set before Value so that the default date, which is the minimum, can be
			// assigned. A parsed date earlier than MinDate, or text that DateTime.Parse cannot
			// read in PublicUnit.Constculture, makes this block throw.
			if (textdatetimepicker)
			{
				(text as DateTimePicker).MinDate = PublicUnit.defdatetime;
				if (infocontent != null && (infocontent != string.Empty || infocontent != ""))
					(text as DateTimePicker).Value = DateTime.Parse(infocontent, PublicUnit.Constculture);
				else
					(text as DateTimePicker).Value = PublicUnit.defdatetime;
			}
			else
			{
				if (text is TextBox)
					(text as TextBox).BorderStyle = BorderStyle.None;
				text.Text = infocontent;
			}
			text.Parent = panel;

			//label		
			label.Top = 0;
			label.Left = 0;
			label.Dock = DockStyle.Top;
			label.Font = new Font(PublicUnit.FontName, PublicUnit.FontSize, FontStyle.Bold);
			label.Text = this.infofield.fieldLabel;
			label.Parent = panel;

			//panel
			panel.Height = label.Height + text.Height + panelline.Height;


			
			panel.Tag = InfoControlTag;
			
			panel.ResumeLayout(false);
			ExecuteField();
		}

		public void AddTo(Control control)
		{
			if (panel == null)
				return;
			// The panel stays hidden while it is positioned, parented and resized, and is shown
			// only after the container resumes layout.
			panel.Visible = false;
			control.SuspendLayout();

			//panel
			panel.Top = GetInfoControlHeight(control);
			panel.Left = 0;
			panel.Parent = control;
			ReSize(control.Width);

			control.ResumeLayout(false);
			panel.Visible = true;
		}

		/// <summary>
		/// Sums the heights of the container's child panels whose Tag is the boxed short 255 and
		/// ignores other controls. Rows of 44 and 30 give 74, the top for the next row in AddTo; a
		/// Tag holding the int 255 would not count.
		/// </summary>
		private int GetInfoControlHeight(Control control)
		{
			int top = 0;
			foreach (Control ct in control.Controls)
			{
				if (ct is Panel)
					if ((ct as Panel).Tag is short && (short)(ct as Panel).Tag == InfoControlTag)
						top += ct.Height;
			}
			return top;
		}

		private void SetConctolFontsSize(Control control)
		{
			foreach (Control ct in control.Controls)
			{
				ct.Font = control.Font;
				SetConctolFontsSize(ct);
			}
		}


		private void ExecuteField()
		{
			switch (infofield.fieldType)
			{
				case PublicUnit.FieldType.date:
					ExeDate();
					break;
				case PublicUnit.FieldType.deftype:
					ExeDefault();
					break;
				case PublicUnit.FieldType.email:
					ExeEmail();
					break;
				case PublicUnit.FieldType.ip:
					ExeIP();
					break;
				case PublicUnit.FieldType.link:
					ExeLink();
					break;
				case PublicUnit.FieldType.number:
					ExeNumber();
					break;
				case PublicUnit.FieldType.password:
					ExePassword();
					break;
				case PublicUnit.FieldType.phone:
					ExePhone();
					break;
				case PublicUnit.FieldType.Text:
					ExeText();
					break;
				case PublicUnit.FieldType.time:
					ExeTime();
					break;
				case PublicUnit.FieldType.uppercase:
					ExeUppercase();
					break;
			}
		}

		private void FocusContol(object sender, EventArgs args)
		{
			// When the focused row sits within 10 pixels of the top of a scrolling parent panel,
			// the scroll is reset to the origin so the whole row shows.
			if (panel.Top <= 10 && panel.Parent is Panel)
				(panel.Parent as Panel).AutoScrollPosition = new Point(0, 0);
		}

		private void ExeLink()
		{
			if (text is LinkLabel)
				(text as LinkLabel).Click += new EventHandler(ExeLink);
		}

		private void ExeLink(object sender, EventArgs args)
		{
		}

		private void ExeEmail()
		{
		}

		private void ExePassword()
		{

		}

		private void ExeIP()
		{

		}

		private void ExeNumber()
		{
			TextBox nt = text as TextBox;
			if (nt == null)
				return;
		}

		private void ExePhone()
		{
			// An edit-mode phone TextBox gets no handler; read-mode phone values are LinkLabels
			// and get the click handler.
			if (text is TextBox)
				return;
			if (text is LinkLabel)
				(text as LinkLabel).Click += new EventHandler(ExePhone);
		}

		private void ExePhone(object sender, EventArgs args)
		{
		}

		private void ExeDate()
		{
			DateTimePicker dt = text as DateTimePicker;
			if (dt == null)
				return;
			dt.Format = DateTimePickerFormat.Long;
		}

		private void ExeTime()
		{
			DateTimePicker dt = text as DateTimePicker;
			if (dt == null)
				return;
			dt.Format = DateTimePickerFormat.Short;
		}

		private void ExeUppercase()
		{
			// Hooked to TextChanged, so every edit is upper-cased as it is typed.
			if (text is TextBox)
				(text as TextBox).TextChanged +=new EventHandler(ExeUppercase);
		}

		private void ExeUppercase(object sender, EventArgs args)
		{
			// Assigning Text moves the caret to the start, so the caret is put back at the end to
			// let typing continue.
			if (text is TextBox)
			{
				(text as TextBox).Text = (text as TextBox).Text.ToUpper();
				(text as TextBox).Select((text as TextBox).Text.Length, 0);
			}
		}

		private void ExeText()
		{
			if (text is TextBox)
				(text as TextBox).TextChanged += new EventHandler(ExeText);
		}

		private void ExeText(object sender, EventArgs args)
		{
			TextBox tb = text as TextBox;
			if (tb == null)
				return;
			// Acts only when the box holds exactly one character, i.e. the first keystroke into an
			// empty box. Typing 'a' gives firstword 'a' and lastword '', and the text becomes 'A'.
			if (tb.Text.Length == 1)
			{
				string firstword = tb.Text[0].ToString();
				string lastword = tb.Text.Substring(1, tb.Text.Length - 1);
				tb.Text = firstword.ToUpper() + lastword;
				tb.Select(tb.Text.Length, 0);
			}
		}

		private void ExeDefault()
		{
			TextBox tt = text as TextBox;
			if (tt == null)
				return;
		}
	}
}
