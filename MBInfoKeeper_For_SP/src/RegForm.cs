/*
 * Registration and trial screen shown over another form passed in. On load it compares the current
 * time with the stored trial start to show the days left or to switch the registration state to
 * overtime. The left key registers the typed code when the box has text, otherwise starts or
 * continues the trial; the right key leaves. Closing decides, from canclose and mainclose, whether
 * the owner is shown again and whether a FormMain owner gets closetag set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Evravel.SelvaRo;
using Microsoft.WindowsCE.Forms;

namespace MBInfoKeeper_For_SP
{
    public partial class RegForm : Form
    {
        /// <summary>
        /// Captions and messages; tipthis + day count + tiptail forms the remaining-days sentence.
        /// </summary>
        private const string menuregister = "Register";
        private const string menutry = "Try";
        private const string formtitle = "Register";
        private const string menuexit = "Exit";
        private const string menuclose = "Close";
        private const string tipthis = "The trial period is 30 days and ";
        private const string tiptail = " day(s) remain.";
        private const string errorreg = "Invalid register code";
        private const string errortitle = "Error";
        private const string registed = "Thank you for registering Evravel InfoKeeper";
        private const string msgovertime = "The trial period has ended. Further use requires registration.";
        private const string errorsender = "registion error";
        /// <summary>
        /// Owner to show again on close; when it is a FormMain its closetag may be set.
        /// </summary>
        Form form;
        /// <summary>
        /// Set only by TryVersion, so Closing shows the owner without setting closetag.
        /// </summary>
        bool canclose = false;
        /// <summary>
        /// Picks the Exit or Close caption and whether leaving sets the owner's closetag.
        /// </summary>
        bool MainClose = false;

        public RegForm(Form form, bool mainclose)
        {
            MainClose = mainclose;
            PublicUnit.SetCursor(false);
            PublicUnit.SetCursor(true);
            this.form = form;
            InitializeComponent();
            // Called directly so controls are widened before the form first appears.
            RegForm_Resize(null, null);
            Text = "InfoKeeper";
            if (mainclose)
            {
                menu_exit.Text = menuexit;
            }
            else
            {
                menu_exit.Text = menuclose;
            }
            menu_try.Text = menuregister;
            // Settles the left-key caption from the box text, which is empty at this point.
            txt_code_TextChanged(null, null);
            PublicUnit.SetCursor(false);
        }

        private void RegForm_Load(object sender, EventArgs e)
        {
            PublicUnit.SetCursor(true);
            PublicUnit.SetCursor(false);
            // Days elapsed since the stored trial start.
            TimeSpan time_overtime = DateTime.Now - RegistryKey.GetRegTime();
            if (PublicUnit.regType == PublicUnit.RegType.free || PublicUnit.regType == PublicUnit.RegType.crack)
            {
                if (time_overtime.Days <= 0)
                {
                    lb_overtime.Text = tipthis + RegistryKey.overtimedays + tiptail;
                    return;
                }
            }
            if (PublicUnit.regType == PublicUnit.RegType.free || PublicUnit.regType == PublicUnit.RegType.crack)
            {
                // Remaining days are overtimedays minus elapsed days, e.g. 12 elapsed days give
                // overtimedays - 12.
                if (time_overtime.Days > 0 && time_overtime.Days < 30)
                {
                    lb_overtime.Text = tipthis + (RegistryKey.overtimedays - time_overtime.Days) + tiptail;
                    return;
                }
            }
            if (PublicUnit.regType == PublicUnit.RegType.free || PublicUnit.regType == PublicUnit.RegType.crack)
            {
                if (time_overtime.Days > 30)
                {
                    lb_overtime.Text = tipthis + RegistryKey.overtimedays + tiptail;
                    return;
                }
            }
            // Reached when no branch above returned; the overtime state set here is what
            // InfoEditForm checks before allowing edits.
            lb_overtime.Text = msgovertime;
            PublicUnit.regType = PublicUnit.RegType.overtime;
        }

        /// <summary>
        /// Non-blank text is checked with PublicUnit.RegRules; a valid code is stored, the state
        /// becomes official and the form closes, an invalid one shows an error and stays. Blank
        /// text starts the trial instead.
        /// </summary>
        private void menu_try_Click(object sender, EventArgs e)
        {
            if (txt_code.Text.Trim() != "" || txt_code.Text.Trim() != string.Empty)
            {
                if (PublicUnit.RegRules(txt_code.Text))
                {
                    RegistryKey.CreateRegKey(txt_code.Text);
                    PublicUnit.regType = PublicUnit.RegType.official;
                    MessageBox.Show(registed);
                    Close();
                    return;

                }
                else
                {
                    MessageBox.Show(errorreg, errortitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    return;
                }
            }
            TryVersion();
        }

        /// <summary>
        /// Records a start time only when none is stored (GetRegTime returns DateTime.MinValue), so
        /// later trial runs keep the original start.
        /// </summary>
        private void TryVersion()
        {
            if (RegistryKey.GetRegTime() == DateTime.MinValue)
            {
                RegistryKey.CreateRegTime(DateTime.Now);
            }
            Graphics g = CreateGraphics();
            g.DrawString("Loading...", new Font("Arial", 8, FontStyle.Regular), new SolidBrush(Color.Black), 95, 240);
            // Must be set before Close, since RegForm_Closing reads it.
            canclose = true;
            Close();
        }

        private void txt_code_GotFocus(object sender, EventArgs e)
        {
            // Selecting everything on focus lets new typing replace the old code.
            txt_code.SelectAll();
        }

        void linkLabel1_Click(object sender, EventArgs e)
        {
            PublicUnit.OpenEvravel();
        }

        /// <summary>
        /// Never cancels closing. Without canclose and mainclose it returns without showing the
        /// owner; without canclose but with mainclose it sets closetag on a FormMain owner, then
        /// shows the owner.
        /// </summary>
        private void RegForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!canclose)
            {
                if (!MainClose)
                {
                    return;
                }
                if (form is FormMain)
                {
                    ((FormMain)form).closetag = true;
                }
            }
            form.Show();
        }

        private void RegForm_Resize(object sender, EventArgs e)
        {
            // Widens labels, link and picture to the form width; the text box keeps its designer
            // width.
            foreach (Control c in this.Controls)
            {
                if (c is Label || c is PictureBox || c is LinkLabel)
                {
                    c.Width = Width;
                }
            }
        }

        private void menu_exit_Click(object sender, EventArgs e)
        {
            // Only when this form was opened with mainclose does leaving mark a FormMain owner for
            // closing.
            if (MainClose && form is FormMain)
            {
                ((FormMain)form).closetag = true;
            }
            Close();
        }

        private void txt_code_TextChanged(object sender, EventArgs e)
        {
            // Non-blank text shows "Register", blank shows "Try", matching what menu_try_Click
            // will do.
            if (txt_code.Text.Trim() != "" || txt_code.Text.Trim() != string.Empty)
            {
                menu_try.Text = menuregister;
            }
            else
            {
                menu_try.Text = menutry;
            }
        }
    }
}
