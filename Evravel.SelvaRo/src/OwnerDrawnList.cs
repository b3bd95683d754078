using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Evravel.SelvaRo
{
	/// <summary>
	/// A scrollable list whose items the derived class paints itself into OffScreen. A click or
	/// the Up and Down keys move SelectedIndex before the MouseDown and KeyDown events are raised,
	/// so their handlers read the new selection.
	/// </summary>
	public class OwnerDrawnList : Control
	{
		private class ItemList : ArrayList
		{
			private OwnerDrawnList owner;

			public ItemList(OwnerDrawnList owner)
			{
				this.owner = owner;
			}

			public override int Add(object value)
			{
				int index = base.Add(value);
				owner.UpdateScrollBar();
				return index;
			}

			public override void Clear()
			{
				base.Clear();
				owner.UpdateScrollBar();
			}
		}

		private ArrayList items;
		private VScrollBar vscrollbar;
		private Bitmap offscreen;
		private int itemheight = 16;
		private int selectedindex = -1;

		public OwnerDrawnList()
		{
			items = new ItemList(this);
			vscrollbar = new VScrollBar();
			vscrollbar.Dock = DockStyle.Right;
			vscrollbar.Visible = false;
			vscrollbar.Minimum = 0;
			vscrollbar.ValueChanged += new EventHandler(VScrollBar_ValueChanged);
			Controls.Add(vscrollbar);
		}

		public ArrayList Items
		{
			get { return items; }
		}

		public int ItemHeight
		{
			get { return itemheight; }
			set
			{
				itemheight = value;
				UpdateScrollBar();
			}
		}

		public int SelectedIndex
		{
			get { return selectedindex; }
			set
			{
				selectedindex = value;
				// Keeps the selected item inside the rows shown.
				if (selectedindex >= 0 && selectedindex < vscrollbar.Value)
					vscrollbar.Value = selectedindex;
				else if (selectedindex >= vscrollbar.Value + VisibleRows && vscrollbar.Visible)
					vscrollbar.Value = Math.Min(selectedindex - VisibleRows + 1, vscrollbar.Maximum);
				Invalidate();
			}
		}

		/// <summary>
		/// The number of items painted from the first one shown, a partly visible last row included.
		/// </summary>
		protected int DrawCount
		{
			get
			{
				int rows = ClientSize.Height / itemheight + 1;
				return Math.Max(0, Math.Min(rows, items.Count - Math.Max(vscrollbar.Value, 0)));
			}
		}

		protected VScrollBar VScrollBar
		{
			get { return vscrollbar; }
		}

		protected Bitmap OffScreen
		{
			get
			{
				if (offscreen == null || offscreen.Size != ClientSize)
				{
					if (offscreen != null)
						offscreen.Dispose();
					offscreen = new Bitmap(Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1));
				}
				return offscreen;
			}
		}

		private int VisibleRows
		{
			get { return Math.Max(1, ClientSize.Height / itemheight); }
		}

		/// <summary>
		/// Black text on a light background, white text on a dark one.
		/// </summary>
		protected Color CalcTextColor(Color backcolor)
		{
			return backcolor.GetBrightness() > 0.5f ? Color.Black : Color.White;
		}

		private void UpdateScrollBar()
		{
			vscrollbar.Visible = items.Count > VisibleRows;
			vscrollbar.LargeChange = VisibleRows;
			vscrollbar.Maximum = Math.Max(0, items.Count - 1);
			if (!vscrollbar.Visible)
				vscrollbar.Value = 0;
			Invalidate();
		}

		private void VScrollBar_ValueChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			UpdateScrollBar();
			base.OnResize(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			int index = vscrollbar.Value + e.Y / itemheight;
			if (index < items.Count)
				SelectedIndex = index;
			base.OnMouseDown(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Up || keyData == Keys.Down)
				return true;
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down && selectedindex < items.Count - 1)
				SelectedIndex = selectedindex + 1;
			else if (e.KeyCode == Keys.Up && selectedindex > 0)
				SelectedIndex = selectedindex - 1;
			base.OnKeyDown(e);
		}
	}
}
