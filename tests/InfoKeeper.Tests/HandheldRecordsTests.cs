using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evravel.SelvaRo;
using MBInfoKeeper_For_SP;
using Xunit;

namespace InfoKeeper.Tests
{
    public class HandheldRecordsTests
    {
        static readonly Dictionary<string, string> Passport = new Dictionary<string, string>
        {
            { "Passport Number", "g1234567" }, { "Name", "ann lee" }, { "Gender", "Female" }, { "Date of Birth", new DateTime(1980, 2, 29).ToString(PublicUnit.Constculture) }
        };

        static Ui.Answer Edit(Dictionary<string, string> values)
        {
            return Ui.On<InfoEditForm>(e =>
            {
                Handheld.Fill(e, values);
                Ui.Call(e, "menuAdd_Click");
            });
        }

        [Fact]
        public void ANewRecordInTheSelectedFolderKeepsItsFieldsByType()
        {
            Handheld.WithRecords();
            Handheld.Run(form =>
            {
                Handheld.Tree(form).SelectedNode = Handheld.Node(form, "Passport");
                Ui.Call(form, "menu_Addfolder_Click");
                Assert.Equal("Passport (1)", Handheld.Node(form, "My passport").Parent.Text);
            }, Handheld.Name("My passport"), Edit(Passport));
            InfoTable saved = Handheld.Saved()["My passport"];
            Assert.Equal("Passport", saved.foldertype.name);
            Assert.Equal("G1234567", Handheld.Content(saved, "Passport Number"));
            Assert.Equal("Ann lee", Handheld.Content(saved, "Name"));
            Assert.Equal("Female", Handheld.Content(saved, "Gender"));
            Assert.Equal(new DateTime(1980, 2, 29), DateTime.Parse(Handheld.Content(saved, "Date of Birth"), PublicUnit.Constculture));
        }

        [Fact]
        public void ANewRecordWithNothingSelectedAsksItsFolder()
        {
            Handheld.WithRecords();
            Handheld.Run(form =>
            {
                Handheld.Tree(form).SelectedNode = Handheld.Node(form, "Memo");
                Ui.Call(form, "menu_show_Click");
                Ui.Get<MenuItem>(form, "menu_new").PerformClick();
                Ui.Get<MenuItem>(form, "menu_selects").PerformClick();
            }, Ui.On<FolderForm>(f => Ui.Call(f, "menu_cancel_Click")), Ui.On<FolderForm>(f =>
            {
                ListBox list = Ui.Get<ListBox>(f, "lst_folder");
                list.SelectedItem = list.Items.Cast<InfoFolder>().First(x => x.name == "Web Account");
                Ui.Call(f, "menu_ok_Click");
            }), Handheld.Name("Mail site"), Edit(new Dictionary<string, string> { { "Web Site", "http://mail.example" }, { "Password", "pa55" } }));
            InfoTable saved = Handheld.Saved()["Mail site"];
            Assert.Equal("Web Account", saved.foldertype.name);
            Assert.Equal("pa55", Handheld.Content(saved, "Password"));
        }

        [Fact]
        public void ARecordOpensReadOnlyWithItsIconsAMaskedPasswordAndALinkForTheBrowser()
        {
            string log = Environment.GetEnvironmentVariable("IEXPLORE_LOG");
            File.Delete(log);
            Handheld.WithRecords("Web Account", "Mail site");
            Handheld.Run(form =>
            {
                Handheld.Tree(form).SelectedNode = Handheld.Node(form, "Mail site");
                Ui.Call(form, "menu_select");
            }, Ui.On<InfoEditForm>(e =>
            {
                MyListView list = Ui.Get<Panel>(e, "p_back").Controls[0].Controls.OfType<MyListView>().Single();
                Assert.Equal(new[] { MailIcon.link, MailIcon.none, MailIcon.open, MailIcon.email }, list.Items.Cast<MailItem>().Select(m => m.icon).ToArray());
                Assert.Equal("Web Site", ((MailItem)list.Items[0]).sender);
                list.SelectedIndex = 2;
                Ui.Call(Ui.Get(e, "tablecontrol"), "mylist_KeyDown", list, new KeyEventArgs(Keys.Return));
                Assert.Equal(MailIcon.close, ((MailItem)list.Items[2]).icon);
                list.SelectedIndex = 0;
                Ui.Call(Ui.Get(e, "tablecontrol"), "mylist_KeyDown", list, new KeyEventArgs(Keys.Return));
                Ui.Call(e, "menuCancel_Click");
            }), Ui.Box("Yes"));
            Assert.Equal("Open this link?", Ui.Messages.Single());
            Assert.True(Ui.WaitFor(() => File.Exists(log)));
            Assert.Equal("http://bank.example/login", File.ReadAllText(log).Trim());
        }

        [Fact]
        public void EditingThenCancellingKeepsTheRecordAndEditingThenSavingChangesIt()
        {
            Handheld.WithRecords("Memo", "Shopping");
            var note = new Dictionary<string, string> { { "Note", "milk" } };
            Handheld.Run(form =>
            {
                Handheld.Tree(form).SelectedNode = Handheld.Node(form, "Shopping");
                Ui.Call(form, "menu_select");
            }, Ui.On<InfoEditForm>(e =>
            {
                Ui.Call(e, "menuEdit_click");
                Handheld.Fill(e, note);
                Ui.Call(e, "menuBack_Click");
                Assert.Equal("Note of Shopping", Ui.Get<Panel>(e, "p_back").Controls[0].Controls.OfType<MyListView>().Single().Items.Cast<MailItem>().Last().subject);
                Ui.Call(e, "menuEdit_click");
                Handheld.Fill(e, note);
                Ui.Call(e, "menuAdd_Click");
            }), Ui.Box("No"));
            Assert.Equal("Save you info before leave this form?", Ui.Messages.Single());
            Assert.Equal("milk", Handheld.Content(Handheld.Saved()["Shopping"], "Note"));
        }

        [Fact]
        public void RenamingRefusesANameAlreadyUsedInTheFolder()
        {
            Handheld.WithRecords("Memo", "Shopping", "Memo", "Travel", "Event", "Holiday");
            Handheld.Run(form =>
            {
                Handheld.Tree(form).SelectedNode = Handheld.Node(form, "Travel");
                Ui.Call(form, "menu_rename_Click");
                Assert.Equal("Holiday", Handheld.Tree(form).SelectedNode.Text);
                form.menu_saveas_Click(null, EventArgs.Empty);
            }, Ui.On<TablenameForm>(t =>
            {
                Assert.Equal("Rename for \"Travel\" ", t.lb_msg.Text);
                Ui.Type(t, "txt_name", "Shopping");
                Ui.Call(t, "menu_ok_Click");
                Assert.Equal("The name is already used in this folder", Ui.Get<Label>(t, "lb_tip").Text);
                Ui.Type(t, "txt_name", "Holiday");
                Ui.Call(t, "menu_ok_Click");
            }));
            var saved = new InfoTables(LibraryTests.Template(), Handheld.Password);
            saved.LoadFromFile(Handheld.DataFile);
            Assert.Equal(new[] { "Holiday", "Holiday", "Shopping" }, LibraryTests.All(saved).Select(t => t.tablename).OrderBy(k => k));
        }

        [Fact]
        public void DeletingAsksFirst()
        {
            Handheld.WithRecords("Memo", "Shopping", "Memo", "Travel");
            Handheld.Run(form =>
            {
                Handheld.Tree(form).SelectedNode = Handheld.Node(form, "Travel");
                Ui.Call(form, "menu_delete_Click");
                Handheld.Tree(form).SelectedNode = Handheld.Node(form, "Shopping");
                Ui.Call(form, "menu_delete_Click");
                Assert.Equal("Memo (1)", Handheld.Node(form, "Travel").Parent.Text);
            }, Ui.Box("No"), Ui.Box("Yes"));
            Assert.Equal(new[] { "Do you realy want to delete Travel ?", "Do you realy want to delete Shopping ?" }, Ui.Messages);
            Assert.Equal(new[] { "Travel" }, Handheld.Saved().Keys);
        }

        [Fact]
        public void SearchFindsRecordsByNameOrFieldValueAndOpensThem()
        {
            Handheld.WithRecords("Memo", "Shopping", "Contacts", "Ann", "Event", "Party");
            Handheld.Run(form =>
            {
                form.searchstring = "shop";
                Ui.Call(form, "menu_find_Click");
            }, Ui.On<SearchForm>(s =>
            {
                // The term of the last visit is restored and searched at once.
                ListView found = Ui.Get<ListView>(s, "lv_search");
                Assert.Equal("shop", Ui.Get<TextBox>(s, "txt_search").Text);
                Assert.Equal(new[] { "Shopping" }, found.Items.Cast<ListViewItem>().Select(i => i.Text));
                Ui.Call(s, "ListResult", "PHONE OF ANN");
                Assert.Equal(new[] { "Ann" }, found.Items.Cast<ListViewItem>().Select(i => i.Text));
                Ui.Call(s, "ListResult", "part");
                Assert.Equal(new[] { "Party" }, found.Items.Cast<ListViewItem>().Select(i => i.Text));
                Ui.Call(s, "ListResult", "nothing like it");
                Ui.Call(s, "menu_ok_Click");
                Ui.Call(s, "ListResult", "shop");
                found.Focus();
                found.Items[0].Selected = true;
                Ui.Call(s, "menu_select_Click");
            }), Ui.Box("OK"), Ui.On<InfoEditForm>(e =>
            {
                Assert.Equal("Memo\\Shopping", Ui.Get<Label>(e, "lb_foldername").Text);
                Ui.Call(e, "menuCancel_Click");
            }));
            Assert.Equal("No matching item ", Ui.Messages.Single());
        }

        [Fact]
        public void LockMasksTheRecordsUntilThePasswordIsEnteredAgain()
        {
            Handheld.WithRecords("Memo", "Shopping");
            Handheld.Run(form =>
            {
                Ui.Call(form, "menu_lock_Click");
                Assert.False(Ui.Get<Panel>(form, "p_mask").Visible);
            }, Ui.On<CertificationForm>(c =>
            {
                Assert.True(Ui.Get<Panel>(Ui.Get(c, "form"), "p_mask").Visible);
                Ui.Type(c, "txt_password", "wrong");
                Ui.Call(c, "menu_OK_Click");
                Assert.Equal("your password is wrong", Ui.Get<Label>(c, "lb_tip").Text);
                Assert.True(c.Visible);
                Ui.Type(c, "txt_password", Handheld.Password);
                Ui.Call(c, "menu_OK_Click");
            }));
            using (Process exit = DeviceTests.Mono("InfoKeeper.Tests.exe", Environment.GetEnvironmentVariable("HOME")))
            {
                bool ended = exit.WaitForExit(60000);
                if (!ended)
                    exit.Kill();
                Assert.True(ended);
                Assert.Equal(0, exit.ExitCode);
            }
            Assert.Equal("Title of Kept", Handheld.Content(Handheld.Saved()["Kept"], "Title"));
        }

        /// <summary>
        /// The entry point of this assembly, run in a process of its own by the test above, as Exit on
        /// the lock screen ends the process: adds a record, locks the screen and presses Exit there.
        /// </summary>
        static void Main()
        {
            Handheld.Run(form =>
            {
                form.AddNewTable(LibraryTests.Record(form.folders, "Memo", "Kept"));
                Ui.Call(form, "menu_lock_Click");
            }, Ui.On<CertificationForm>(c => Ui.Call(c, "menu_exit_Click")));
        }

        [Fact]
        public void AutoLockLocksAfterTheTimerRunsOutAndArmsAgain()
        {
            Handheld.WithRecords("Memo", "Shopping");
            bool locked = false;
            Handheld.Run(form =>
            {
                PublicUnit.autolock = true;
                form.timer_lock.Interval = 500;
                form.timer_lock.Enabled = true;
                var until = DateTime.Now.AddSeconds(20);
                while (!locked && DateTime.Now < until)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.True(locked);
                Assert.False(Ui.Get<Panel>(form, "p_mask").Visible);
                Assert.True(form.timer_lock.Enabled);
            }, Ui.On<CertificationForm>(c =>
            {
                locked = true;
                Ui.Type(c, "txt_password", Handheld.Password);
                Ui.Call(c, "menu_OK_Click");
            }));
        }

        [Fact]
        public void ChangingThePasswordWritesTheDataUnderTheNewOne()
        {
            Handheld.WithRecords("Memo", "Shopping");
            Handheld.Run(form => Ui.Call(form, "menu_changepass_Click"), Handheld.SignIn(), Ui.On<SetPasswordForm>(s =>
            {
                Ui.Type(s, "txt_enter", "new pass");
                Ui.Type(s, "txt_confirm", "new pass");
                Ui.Call(s, "menu_ok_Click");
            }), Ui.Box("OK"));
            Assert.Equal(PublicUnit.MD5Ex("new pass"), InfoTables.GetHeader(Handheld.DataFile));
            Assert.Equal(new[] { "Shopping" }, Handheld.Saved("new pass").Keys);
            PublicUnit.password = "";
            Ui.Run(() => new FormMain().Close(), Handheld.Try, Ui.On<CertificationForm>(c =>
            {
                Ui.Type(c, "txt_password", Handheld.Password);
                Ui.Call(c, "menu_OK_Click");
                Assert.Equal("your password is wrong", Ui.Get<Label>(c, "lb_tip").Text);
                Ui.Type(c, "txt_password", "new pass");
                Ui.Call(c, "menu_OK_Click");
            }));
            Assert.Equal("new pass", PublicUnit.password);
        }

        [Fact]
        public void LoadTakesTheFileUploadedFromTheDesktopAndKeepsTheOldOneAsBackup()
        {
            InfoFolders folders = Handheld.WithRecords("Memo", "Old");
            string upload = PublicUnit.DefaultSavePath + PublicUnit.pcuploadfilename;
            Handheld.Run(form =>
            {
                Ui.Call(form, "menu_load_Click");
                var pc = new InfoTables(LibraryTests.Template(), Handheld.Password);
                pc.Add(LibraryTests.Record(form.folders, "Contacts", "From PC"));
                pc.SaveToFile(upload);
                Ui.Call(form, "menu_load_Click");
                Assert.Equal("Contacts (1)", Handheld.Node(form, "From PC").Parent.Text);
                Assert.DoesNotContain(Handheld.Nodes(Handheld.Tree(form).Nodes), n => n.Text == "Old");
            }, Ui.Box("OK"), Ui.Box("OK"), Ui.Box("Yes"));
            Assert.Equal("Can not find file " + upload + ". ", Ui.Messages[0]);
            Assert.Equal("You can upload your infos from pc client. ", Ui.Messages[1]);
            Assert.False(File.Exists(upload));
            Assert.Equal(new[] { "From PC" }, Handheld.Saved().Keys);
            Assert.Equal(new[] { "Old" }, Handheld.Saved(Handheld.Password, PublicUnit.DefaultSavePath + "myprivatecardbackup.kpr").Keys);
        }
    }
}
