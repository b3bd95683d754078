/*
 * Shows a fixed-size about box whose window title and version line are filled from PublicUnit at
 * construction, with a single OK menu item that closes it; closing brings back the owner form when
 * one was given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Evravel.SelvaRo
{
	/// <summary>
	/// Shows the product name and version. The handheld program passes itself as the owner, which
	/// is shown again when this form closes; the desktop program opens it without one.
	/// </summary>
	public class AboutForm : Form
	{
		private const string producttitle = "Evravel InfoKeeper";
		private const string copyright = "Copyright © 2007";

		private Form form;
		private MainMenu mainMenu1;
		private MenuItem menu_ok;
		private Label lb_product;
		private Label lb_version;
		private Label lb_copyright;

		public AboutForm() : this(null)
		{ }

		public AboutForm(Form form)
		{
			// May be null through the parameterless constructor, which is why the Closing handler
			// checks it before calling Show.
			this.form = form;
			InitializeComponent();
			this.Text = PublicUnit.FormTitle;
			// Set after InitializeComponent, since the label exists only once that has run.
			lb_version.Text = "Version:" + PublicUnit.productversion;
		}

		private void menu_ok_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void AboutForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (form != null)
			{
				form.Show();
			}
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new MainMenu();
			this.menu_ok = new MenuItem();
			this.lb_product = new Label();
			this.lb_version = new Label();
			this.lb_copyright = new Label();
			this.SuspendLayout();
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.Add(this.menu_ok);
			//
			// menu_ok
			//
			this.menu_ok.Text = "OK";
			this.menu_ok.Click += new EventHandler(this.menu_ok_Click);
			//
			// lb_product
			//
			this.lb_product.Dock = DockStyle.Top;
			this.lb_product.Font = new Font(PublicUnit.FontName, 9F, FontStyle.Bold);
			this.lb_product.Size = new Size(176, 40);
			this.lb_product.Text = producttitle;
			this.lb_product.TextAlign = ContentAlignment.MiddleCenter;
			//
			// lb_version
			//
			this.lb_version.Dock = DockStyle.Top;
			this.lb_version.Font = new Font(PublicUnit.FontName, PublicUnit.FontSize, FontStyle.Regular);
			this.lb_version.Size = new Size(176, 24);
			this.lb_version.TextAlign = ContentAlignment.MiddleCenter;
			//
			// lb_copyright
			//
			this.lb_copyright.Dock = DockStyle.Top;
			this.lb_copyright.Font = new Font(PublicUnit.FontName, PublicUnit.FontSize, FontStyle.Regular);
			this.lb_copyright.ForeColor = SystemColors.ActiveBorder;
			this.lb_copyright.Size = new Size(176, 24);
			this.lb_copyright.Text = copyright;
			this.lb_copyright.TextAlign = ContentAlignment.MiddleCenter;
			//
			// AboutForm
			//
			this.ClientSize = new Size(176, 180);
			this.Controls.Add(this.lb_copyright);
			this.Controls.Add(this.lb_version);
			this.Controls.Add(this.lb_product);
			this.Menu = this.mainMenu1;
			this.Name = "AboutForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AboutForm_Closing);
			this.ResumeLayout(false);
		}
	}
}
