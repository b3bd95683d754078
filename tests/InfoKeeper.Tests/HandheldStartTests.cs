/*
 * Drives the handheld program's main form through Ui.Run, starting it as a user would and
 * answering each dialog it opens in the order the answers are given. The tests cover the first run
 * that sets a password, later runs that ask for it, the trial countdown and register code check,
 * the view menu, options kept in the registry, help and about, and saving on exit. Each test
 * starts from Handheld.Reset or Handheld.WithRecords, either directly or through FirstRun or
 * Trial. Ui.Messages collects the text of each message box answered, and some tests then check it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evravel.SelvaRo;
using MBInfoKeeper_For_SP;
using Xunit;
using Registry = Microsoft.Win32.Registry;

namespace InfoKeeper.Tests
{
    public class HandheldStartTests
    {
        /// <summary>
        /// Answers the set-password dialog by walking through its checks in order: OK with both
        /// boxes empty gives the blank tip, a confirmation that differs gives the mismatch tip, and
        /// only a matching pair is accepted.
        /// </summary>
        static readonly Ui.Answer SetPassword = Ui.On<SetPasswordForm>(s =>
        {
            Ui.Call(s, "menu_ok_Click");
            Assert.Equal("Password can not be blank ", Ui.Get<Label>(s, "lb_tip").Text);
            Ui.Type(s, "txt_enter", Handheld.Password);
            Ui.Type(s, "txt_confirm", "other");
            Ui.Call(s, "menu_ok_Click");
            Assert.Equal("The password was not correctly confirmed.", Ui.Get<Label>(s, "lb_tip").Text);
            Ui.Type(s, "txt_confirm", Handheld.Password);
            Ui.Call(s, "menu_ok_Click");
        });

        /// <summary>
        /// Brings the program to a state where a password is set, for tests that need a later run.
        /// </summary>
        static void FirstRun()
        {
            Handheld.Reset();
            // The answers are matched in queue order: Handheld.Try, then the first-run message
            // box, then the password dialog, then the box that confirms the password.
            Ui.Run(() => new FormMain().Close(), Handheld.Try, Ui.Box("OK"), SetPassword, Ui.Box("OK"));
        }

        [Fact]
        public void TheFirstRunSetsThePasswordAndShowsTheTemplatesFolders()
        {
            Handheld.Reset();
            Ui.Messages.Clear();
            Ui.Run(() =>
            {
                var form = new FormMain();
                // The top-level tree nodes must be the template's folder names in the same order,
                // because a fresh start has no records to count.
                Assert.Equal(LibraryTests.Template().infoFolders.Select(f => f.name), Handheld.Tree(form).Nodes.Cast<TreeNode>().Select(n => n.Text));
                form.Close();
            }, Handheld.Try, Ui.Box("OK"), SetPassword, Ui.Box("OK"));
            Assert.StartsWith("This is the first running", Ui.Messages[0]);
            Assert.Equal("Your password has been setup", Ui.Messages[1]);
            // The data file's header holds the MD5Ex of the password rather than the password
            // itself.
            Assert.Equal(PublicUnit.MD5Ex(Handheld.Password), InfoTables.GetHeader(Handheld.DataFile));
            Assert.Empty(Handheld.Saved());
        }

        [Fact]
        public void ALaterRunAsksThePasswordAndRefusesAWrongOne()
        {
            FirstRun();
            // Clearing the static password lets the check after the run show that the
            // certification dialog set it.
            PublicUnit.password = "";
            Ui.Run(() =>
            {
                var form = new FormMain();
                // 14 is the number of folders in the shipped template, so every folder is shown.
                Assert.Equal(14, Handheld.Tree(form).Nodes.Count);
                form.Close();
            }, Handheld.Try, Ui.On<CertificationForm>(c =>
            {
                Ui.Type(c, "txt_password", "wrong");
                Ui.Call(c, "menu_OK_Click");
                Assert.Equal("your password is wrong", Ui.Get<Label>(c, "lb_tip").Text);
                Ui.Type(c, "txt_password", Handheld.Password);
                Ui.Call(c, "menu_OK_Click");
            }));
            Assert.Equal(Handheld.Password, PublicUnit.password);
            // A third start in which Exit on the certification dialog ends the program before the
            // main form is used.
            StartAndQuit(Handheld.Try, Ui.On<CertificationForm>(c => Ui.Call(c, "menu_exit_Click")));
        }

        /// <summary>Starts the program as Program.Main does, for a screen whose Exit ends it.</summary>
        static void StartAndQuit(params Ui.Answer[] answers)
        {
            // Application.Run keeps FormMain's message loop going on Ui.Run's thread until the
            // form closes, so the run ends only when a dialog's Exit closes it.
            Ui.Run(() => Application.Run(new FormMain()), answers);
        }

        /// <summary>
        /// Resets the program, backdates the trial start by daysAgo days when that is positive, and
        /// returns the overtime text shown on the register dialog.
        /// </summary>
        static string Trial(int daysAgo)
        {
            Handheld.Reset();
            if (daysAgo > 0)
                RegistryKey.CreateRegTime(DateTime.Now.AddDays(-daysAgo));
            string shown = null;
            StartAndQuit(Ui.On<RegForm>(r =>
            {
                shown = Ui.Get<Label>(r, "lb_overtime").Text;
                Ui.Call(r, "menu_exit_Click");
            }));
            return shown;
        }

        [Fact]
        public void TheTrialCountsItsDaysUntilItEnds()
        {
            // The remaining days are 30 minus the days since the trial began: 0 days ago leaves
            // 30, and 10 days ago leaves 20. At 40 days the trial has ended.
            Assert.Equal("The trial period is 30 days and 30 day(s) remain.", Trial(0));
            Assert.Equal("The trial period is 30 days and 20 day(s) remain.", Trial(10));
            Assert.Equal("The trial period has ended. Further use requires registration.", Trial(40));
            Assert.Equal(PublicUnit.RegType.overtime, PublicUnit.regType);
            // Quitting from the register dialog stops the program before any data file is written.
            Assert.False(File.Exists(Handheld.DataFile));
        }

        [Fact]
        public void AWrongRegisterCodeIsRefusedAndExitQuits()
        {
            Handheld.Reset();
            Ui.Messages.Clear();
            StartAndQuit(Ui.On<RegForm>(r =>
            {
                Ui.Type(r, "txt_code", "4123456789");
                Ui.Call(r, "menu_try_Click");
                Ui.Call(r, "menu_exit_Click");
            }), Ui.Box("OK"));
            Assert.Equal(new[] { "Invalid register code" }, Ui.Messages);
            string code = null;
            // The assertion passes when GetRegKey fails or returns an empty code, so the refused
            // code must not have been stored.
            Assert.False(RegistryKey.GetRegKey(ref code) && code != "");
        }

        [Fact]
        public void TheViewMenuShowsAllFoldersOrTheUsedOnesAndExpandsAndCollapses()
        {
            // The records are given as folder and name pairs, so there is one record in Memo and
            // one in Contacts.
            Handheld.WithRecords("Memo", "Shopping", "Contacts", "Ann");
            Handheld.Run(form =>
            {
                TreeView tree = Handheld.Tree(form);
                Assert.Equal(14, tree.Nodes.Count);
                // A folder node shows its record count in brackets, and a record appears as a
                // child of its folder.
                Assert.Equal("Memo (1)", Handheld.Node(form, "Shopping").Parent.Text);
                // The first click of Show limits the tree to folders that hold records, and the
                // second click restores all 14.
                Ui.Call(form, "menu_show_Click");
                Assert.Equal(new[] { "Contacts (1)", "Memo (1)" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                Ui.Call(form, "menu_collapse_Click");
                Assert.All(tree.Nodes.Cast<TreeNode>(), n => Assert.False(n.IsExpanded));
                Ui.Call(form, "menu_expand_Click");
                Assert.All(tree.Nodes.Cast<TreeNode>(), n => Assert.True(n.IsExpanded));
                Ui.Call(form, "menu_show_Click");
                Assert.Equal(14, tree.Nodes.Count);
            });
        }

        [Fact]
        public void TheOptionsAreKeptAndReadBackAtTheNextStart()
        {
            Handheld.WithRecords("Memo", "Shopping");
            try
            {
                Handheld.Run(form => Ui.Call(form, "menu_option_Click"), Ui.On<OptionForm>(o =>
                {
                    // The storage option starts unchecked after a reset.
                    Assert.False(Ui.Get<CheckBox>(o, "chk_storage").Checked);
                    Ui.Get<CheckBox>(o, "chk_storage").Checked = true;
                    Ui.Get<CheckBox>(o, "chk_autolock").Checked = true;
                    Ui.Call(o, "menu_ok_Click");
                }));
                // The options are stored as the strings "True" under the same registry key as the
                // trial time.
                using (var key = Registry.CurrentUser.OpenSubKey(RegistryKey.RegTimePath1))
                {
                    Assert.Equal("True", key.GetValue(PublicUnit.Optionstorage));
                    Assert.Equal("True", key.GetValue(PublicUnit.Optionautolock));
                }
                // Turning on the storage option writes the data file under the storage card path.
                Assert.True(File.Exists("/Storage Card/Evravel/MB InfoKeeper/myprivatecard.kpr"));

                // Clearing the static flags first means the next start can only get them back by
                // reading the registry.
                PublicUnit.storagecard = PublicUnit.autolock = false;
                Handheld.Run(form =>
                {
                    // Auto lock turns on the main form's lock timer at start.
                    Assert.True(PublicUnit.storagecard && PublicUnit.autolock && form.timer_lock.Enabled);
                    Assert.Equal("Memo (1)", Handheld.Node(form, "Shopping").Parent.Text);
                });
            }
            finally
            {
                // The test removes the storage card folder so later tests do not find the data
                // file there.
                if (Directory.Exists("/Storage Card"))
                    Directory.Delete("/Storage Card", true);
            }
        }

        [Fact]
        public void HelpOpensTheHelpPageOrSaysItIsMissingAndAboutShowsTheVersion()
        {
            // The help page is opened by another process that writes what it was given to the file
            // named by IEXPLORE_LOG, so the test deletes that file first and then waits for it to
            // appear.
            string log = Environment.GetEnvironmentVariable("IEXPLORE_LOG"), help = DeviceTests.Build + "/Help";
            File.Delete(log);
            Handheld.WithRecords();
            Handheld.Run(form =>
            {
                Ui.Call(form, "menu_help_Click");
                Assert.True(Ui.WaitFor(() => File.Exists(log)));
                Assert.Equal(PublicUnit.AppPath + PublicUnit.HelpPath, File.ReadAllText(log).Trim());
                // With the Help folder moved away, the second help click finds no file and shows
                // the message box that the Box answer takes. The finally block puts the folder
                // back even if the call throws.
                Directory.Move(help, help + ".away");
                try { Ui.Call(form, "menu_help_Click"); }
                finally { Directory.Move(help + ".away", help); }
                Ui.Call(form, "menu_about_Click");
            }, Ui.Box("OK"), Ui.On<AboutForm>(a =>
            {
                Assert.Equal("Version:" + PublicUnit.productversion, Ui.Get<Label>(a, "lb_version").Text);
                Ui.Call(a, "menu_ok_Click");
            }));
            Assert.Equal("Can't find help file \"" + PublicUnit.AppPath + PublicUnit.HelpPath + "\".", Ui.Messages.Single());
        }

        [Fact]
        public void SaveAndExitWritesTheRecords()
        {
            InfoFolders folders = Handheld.WithRecords();
            Handheld.Run(form =>
            {
                // Record fills the Title field with "Title of Kept", which the check after the run
                // looks for in the saved data.
                form.AddNewTable(LibraryTests.Record(form.folders, "Memo", "Kept"));
                // The exit handler is called directly, and it saves the records before ending.
                form.menu_exit_Click(null, EventArgs.Empty);
            });
            Assert.Equal("Title of Kept", Handheld.Content(Handheld.Saved()["Kept"], "Title"));
        }
    }
}
