namespace MBInfoKeeper_For_SP
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Resources;

    public partial class RegForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menu_try;
        private System.Windows.Forms.MenuItem menu_exit;
        private System.Windows.Forms.TextBox txt_code;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pic_product;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lb_overtime;
        private System.Windows.Forms.Label label5;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RegForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menu_try = new System.Windows.Forms.MenuItem();
            this.menu_exit = new System.Windows.Forms.MenuItem();
            this.txt_code = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pic_product = new System.Windows.Forms.PictureBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label9 = new System.Windows.Forms.Label();
            this.lb_overtime = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menu_try);
            this.mainMenu1.MenuItems.Add(this.menu_exit);
            // 
            // menu_try
            // 
            this.menu_try.Text = menutry;
            this.menu_try.Click += new System.EventHandler(this.menu_try_Click);
            // 
            // menu_exit
            // 
            this.menu_exit.Text = menuexit;
            this.menu_exit.Click += new System.EventHandler(this.menu_exit_Click);
            // 
            // txt_code
            // 
            this.txt_code.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txt_code.Location = new System.Drawing.Point(3, 79);
            this.txt_code.Name = "txt_code";
            this.txt_code.Size = new System.Drawing.Size(170, 22);
            this.txt_code.TabIndex = 41;
            this.txt_code.GotFocus += new System.EventHandler(this.txt_code_GotFocus);
            this.txt_code.TextChanged += new System.EventHandler(this.txt_code_TextChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(0, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(173, 18);
            this.label2.Text = "Registration Code";
            // 
            // pic_product
            // 
            this.pic_product.Image = ((System.Drawing.Image)(resources.GetObject("pic_product.Image")));
            this.pic_product.Location = new System.Drawing.Point(63, 6);
            this.pic_product.Name = "pic_product";
            this.pic_product.Size = new System.Drawing.Size(50, 50);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.linkLabel1.ForeColor = System.Drawing.Color.MediumBlue;
            this.linkLabel1.Location = new System.Drawing.Point(3, 116);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(170, 16);
            this.linkLabel1.TabIndex = 40;
            this.linkLabel1.Text = "www.evravel.example";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.label9.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.label9.Location = new System.Drawing.Point(3, 159);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(170, 16);
            this.label9.Text = "Copyright © 2007";
            // 
            // lb_overtime
            // 
            this.lb_overtime.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.lb_overtime.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lb_overtime.Location = new System.Drawing.Point(3, 132);
            this.lb_overtime.Name = "lb_overtime";
            this.lb_overtime.Size = new System.Drawing.Size(170, 26);
            this.lb_overtime.Text = "This 30 day trial end in 30 days";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.label5.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.label5.Location = new System.Drawing.Point(3, 104);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(170, 15);
            this.label5.Text = "Purchase online today at";
            // 
            // RegForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.txt_code);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pic_product);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.lb_overtime);
            this.Controls.Add(this.label5);
            this.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
            this.Menu = this.mainMenu1;
            this.Name = "RegForm";
            this.Text = "Registration";
            this.Resize += new System.EventHandler(this.RegForm_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.RegForm_Closing);
            this.Load += new System.EventHandler(this.RegForm_Load);
            this.ResumeLayout(false);
            
        }

        #endregion
    }
}
