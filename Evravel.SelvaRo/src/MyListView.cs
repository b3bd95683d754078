/*
 * Owner-draws a list of MailItem rows, each two text lines high: an icon in the left column, the
 * sender in bold on the top line, and the subject, or a mask for open items, on the bottom line.
 * Every row is painted into the OffScreen bitmap, which is then copied to the screen in one
 * DrawImage call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Evravel.SelvaRo
{
	/// <summary>
	/// 列表控件
	/// </summary>
	public class MyListView : OwnerDrawnList
	{
		const int Column1Left = 5;
		const int Column2Left = 25;
		const string passmark = "****************";

		/// <summary>
		/// Icon pixels of this magenta are made transparent through SetColorKey.
		/// </summary>
		readonly Color trancolor = Color.FromArgb(255, 0, 255);

		/// <summary>
		/// 列表控件构造函数
		/// </summary>
		public MyListView()
		{
			Graphics graph = CreateGraphics();
			Font aFont = new Font(PublicUnit.FontName, PublicUnit.FontSize, FontStyle.Bold);
			// Row height is twice the bold line height plus ten percent; a measured height of 14
			// gives (int)15.4 = 15, so ItemHeight is 30.
			int size = (int)((graph.MeasureString("A", aFont).Height) * 1.10);
			ItemHeight = size * 2;
			aFont.Dispose();
			graph.Dispose();
		}

		/// <summary>
		/// 处理键盘按键
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		/// <summary>
		/// 重新绘制
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The whole client area is filled with BackColor first, so any space below the last
			// row shows the background.
			Graphics offGraph = Graphics.FromImage(OffScreen);

			offGraph.FillRectangle(new SolidBrush(BackColor), ClientRectangle);

			int offset = 0; // Keeps track of current Y position to draw
			int displayStart = 0;
			// A negative scroll value is clamped to 0, so the first drawn index is never below the
			// start of the list.
			if (VScrollBar.Value < 0)
			{
				displayStart = 0;
			}
			else
			{
				displayStart = VScrollBar.Value;
			}

			Font myfont;

			// DrawCount rows are drawn from the scroll position, each ItemHeight pixels below the
			// one before.
			for (int i = displayStart; i < displayStart + DrawCount; i++)
			{
				Color itemcolor;

				if (i == SelectedIndex)
				{
					// The highlight stops short of the scrollbar when the scrollbar is visible,
					// and CalcTextColor picks a text color that contrasts with the highlight.
					offGraph.FillRectangle(new
						SolidBrush(SystemColors.Highlight), 0, offset,
						ClientSize.Width -
						((VScrollBar.Visible == true) ?
						VScrollBar.Width : 0),
						ItemHeight);
					itemcolor = CalcTextColor(SystemColors.Highlight);
				}
				else
				{
					itemcolor = ForeColor;
				}

				Pen datepen = new Pen(Color.DarkGray);
				offGraph.DrawLine(datepen, 1, offset + ItemHeight,
					ClientSize.Width - ((VScrollBar.Visible == true)
					? VScrollBar.Width : 2), offset + ItemHeight);

				MailItem aMailItem = (MailItem)Items[i];

				Bitmap image;

				// open and close both use the pass image; any icon value not listed here throws.
				if (aMailItem.icon == MailIcon.link)
				{
					image = Evravel.SelvaRo.Properties.Resources.link;
				}
				else if (aMailItem.icon == MailIcon.none)
				{
					image = Evravel.SelvaRo.Properties.Resources.none;
				}
				else if (aMailItem.icon == MailIcon.open)
				{
					image = Evravel.SelvaRo.Properties.Resources.pass;
				}
				else if (aMailItem.icon == MailIcon.phone)
				{
					image = Evravel.SelvaRo.Properties.Resources.Phone;
				}
				else if (aMailItem.icon == MailIcon.close)
				{
					image = Evravel.SelvaRo.Properties.Resources.pass;
				}
				else if (aMailItem.icon == MailIcon.email)
				{
					image = Evravel.SelvaRo.Properties.Resources.mail;
				}
				else
				{
					throw new Exception("Resources Error");
				}

				System.Drawing.Imaging.ImageAttributes attr =
					new System.Drawing.Imaging.ImageAttributes();

				attr.SetColorKey(trancolor, trancolor);

				Rectangle dest = new Rectangle(Column1Left, offset + 3, image.Width, image.Height);

				offGraph.DrawImage(image, dest, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr);
				myfont = new Font(PublicUnit.FontName, PublicUnit.FontSize, FontStyle.Bold);
				offGraph.DrawString(aMailItem.sender, myfont, new SolidBrush(itemcolor), Column2Left, offset);
				if (aMailItem.icon == MailIcon.open)
				{
					myfont = new Font(PublicUnit.FontName, PublicUnit.FontSize, FontStyle.Regular);
					offGraph.DrawString(passmark, myfont, new SolidBrush(itemcolor), Column2Left, offset + (ItemHeight / 2));
				}
				else
				{
					myfont = new Font(PublicUnit.FontName, PublicUnit.FontSize, FontStyle.Regular);
					offGraph.DrawString(aMailItem.subject, myfont, new SolidBrush(itemcolor), Column2Left, offset + (ItemHeight / 2));
				}

				myfont.Dispose();
				image.Dispose();
				offset += ItemHeight;
			}

			// The finished bitmap is copied to the screen in a single call, so rows never appear
			// on screen one at a time.
			e.Graphics.DrawImage(OffScreen, 0, 0);
			offGraph.Dispose();
		}

		/// <summary>
		/// 绘制背景
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
	}

	/// <summary>
	/// 邮件项目
	/// </summary>
	public class MailItem
	{
		/// <summary>
		/// 图标
		/// </summary>
		public MailIcon icon = MailIcon.none;
		/// <summary>
		/// 发送人
		/// </summary>
		public string sender;
		/// <summary>
		/// 主题
		/// </summary>
		public string subject;

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="Icon"></param>
		/// <param name="Sender"></param>
		/// <param name="Subject"></param>
		public MailItem(MailIcon Icon, string Sender, string Subject)
		{
			icon = Icon;
			sender = Sender;
			subject = Subject;
		}

	}


}
