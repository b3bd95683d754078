namespace MBInfoKeeper_For_SP
{
    partial class InfoEditForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menu_ok = new System.Windows.Forms.MenuItem();
            this.menu_menu = new System.Windows.Forms.MenuItem();
            this.p_top = new System.Windows.Forms.Panel();
            this.lb_foldername = new System.Windows.Forms.Label();
            this.pic_header = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.p_back = new System.Windows.Forms.Panel();
            this.p_top.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menu_ok);
            this.mainMenu1.MenuItems.Add(this.menu_menu);
            // 
            // menu_ok
            // 
            this.menu_ok.Text = "ok";
            // 
            // menu_menu
            // 
            this.menu_menu.Text = "menu";
            // 
            // p_top
            // 
            this.p_top.Controls.Add(this.lb_foldername);
            this.p_top.Controls.Add(this.pic_header);
            this.p_top.Controls.Add(this.panel2);
            this.p_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.p_top.Location = new System.Drawing.Point(0, 0);
            this.p_top.Name = "p_top";
            this.p_top.Size = new System.Drawing.Size(176, 17);
            // 
            // lb_foldername
            // 
            this.lb_foldername.BackColor = System.Drawing.SystemColors.Control;
            this.lb_foldername.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_foldername.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
            this.lb_foldername.Location = new System.Drawing.Point(16, 0);
            this.lb_foldername.Name = "lb_foldername";
            this.lb_foldername.Size = new System.Drawing.Size(160, 16);
            this.lb_foldername.Text = "Select a folder";
            // 
            // pic_header
            // 
            this.pic_header.BackColor = System.Drawing.SystemColors.Control;
            this.pic_header.Dock = System.Windows.Forms.DockStyle.Left;
            this.pic_header.Location = new System.Drawing.Point(0, 0);
            this.pic_header.Name = "pic_header";
            this.pic_header.Size = new System.Drawing.Size(16, 16);
            this.pic_header.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pic_header.Paint += new System.Windows.Forms.PaintEventHandler(this.pic_header_Paint);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Gray;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 16);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(176, 1);
            // 
            // p_back
            // 
            this.p_back.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_back.Location = new System.Drawing.Point(0, 17);
            this.p_back.Name = "p_back";
            this.p_back.Size = new System.Drawing.Size(176, 163);
            // 
            // InfoEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.p_back);
            this.Controls.Add(this.p_top);
            this.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "InfoEditForm";
            this.Text = "InfoEditForm";
            this.Resize += new System.EventHandler(this.InfoEditForm_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.InfoEditForm_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InfoEditForm_KeyDown);
            this.Load += new System.EventHandler(this.InfoEditForm_Load);
            this.p_top.ResumeLayout(false);
            this.ResumeLayout(false);
            
        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menu_ok;
        private System.Windows.Forms.MenuItem menu_menu;
        private System.Windows.Forms.Panel p_top;
        private System.Windows.Forms.Label lb_foldername;
        private System.Windows.Forms.Panel p_back;
        private System.Windows.Forms.PictureBox pic_header;
        private System.Windows.Forms.Panel panel2;
    }
}
