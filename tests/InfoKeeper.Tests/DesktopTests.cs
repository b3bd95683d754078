using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evravel.SelvaRo;
using MBInfoKeeper;
using Xunit;

namespace InfoKeeper.Tests
{
    public class DesktopTests
    {
        /// <summary>The handheld, used first through its own program, cradled as the device.</summary>
        static void Device(string version = null, params string[] records)
        {
            Handheld.WithRecords(records);
            Handheld.Run(form => { });
            if (version != null)
                RegistryKey.CreateOption(PublicUnit.RegVersion, version);
            DeviceTests.Cradle(Environment.GetEnvironmentVariable("HOME"));
        }

        /// <summary>Starts the desktop program as Program.Main does, in a folder of its own, and closes it after the steps.</summary>
        static void Run(Action<FormMain> steps, params Ui.Answer[] answers)
        {
            Ui.Messages.Clear();
            try
            {
                Ui.Run(() =>
                {
                    Environment.CurrentDirectory = Ui.Temp();
                    var form = new FormMain();
                    form.PreLoad();
                    form.Show();
                    steps(form);
                    Ui.Set(form, "saveed", true);
                    form.Close();
                }, answers);
            }
            finally
            {
                DeviceTests.Cradle(null);
            }
        }

        static readonly Ui.Answer SignIn = Ui.On<CertificationForm>(c =>
        {
            Ui.Type(c, "txt_password", "wrong");
            Ui.Call(c, "btn_ok_Click");
            Assert.Equal("your password is wrong", Ui.Get<Label>(c, "lb_tip").Text);
            Ui.Type(c, "txt_password", Handheld.Password);
            Ui.Call(c, "btn_ok_Click");
        });

        static void Download(FormMain form)
        {
            Ui.Call(form, "connectToDeviceToolStripMenuItem_Click");
        }

        static TreeView Tree(FormMain form)
        {
            return Ui.Get<TreeView>(form, "tv_table");
        }

        static TreeNode Node(FormMain form, string text)
        {
            return Handheld.Nodes(Tree(form).Nodes).First(n => n.Text == text);
        }

        static Control Shown(FormMain form)
        {
            return Ui.Get<Panel>(form, "p_tableform").Controls.Cast<Control>().Single();
        }

        static Ui.Answer Name(string name)
        {
            return Ui.On<TableNameForm>(t =>
            {
                Ui.Type(t, "txt_name", name);
                Ui.Call(t, "btn_ok_Click");
            });
        }

        /// <summary>Answers a file dialog by typing the file's name and pressing its Open or Save button.</summary>
        static Ui.Answer File(string path)
        {
            return new Ui.Answer
            {
                Match = f => f.GetType().Name == "DialogForm",
                Act = f =>
                {
                    object dialog = Ui.Get(f, "owner");
                    Ui.Get<Control>(dialog, "fileNameComboBox").Text = path;
                    Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
                }
            };
        }

        [Fact]
        public void TheStatusBarTellsWhetherADeviceIsCradled()
        {
            Run(form => Assert.Equal("Not Connect", form.status_connect.Text));
            Device();
            Run(form => Assert.Equal("Connected", form.status_connect.Text));
        }

        [Fact]
        public void DownloadingAsksThePasswordAndFillsTheTree()
        {
            Device(null, "Memo", "Shopping", "Web Account", "Mail site");
            Run(form =>
            {
                Download(form);
                Assert.Equal(14, Tree(form).Nodes.Count);
                Assert.Equal("Memo (1)", Node(form, "Shopping").Parent.Text);
                Assert.Equal("Information in device has been loaded.", Ui.Get<ToolStripStatusLabel>(form, "status_file").Text);
                Assert.True(System.IO.File.Exists(Environment.CurrentDirectory + "/Temp/templete.bak"));
            }, SignIn);
        }

        [Fact]
        public void DownloadingIsRefusedWithNoDeviceOrAnEndedTrial()
        {
            Run(form => Download(form), Ui.Box("OK"));
            Assert.Equal(new[] { "You must cradle your device firstly." }, Ui.Messages);
            Device("3", "Memo", "Shopping");
            Run(form =>
            {
                Download(form);
                Assert.Empty(Tree(form).Nodes);
            }, Ui.Box("OK"), Ui.Box("OK"));
            Assert.StartsWith("The software has expired.", Ui.Messages[0]);
        }

        [Fact]
        public void SelectingAFolderOrARecordShowsItInTheRightPanel()
        {
            Device(null, "Memo", "Shopping", "Web Account", "Mail site");
            Run(form =>
            {
                Download(form);
                Tree(form).SelectedNode = Node(form, "Memo (1)");
                Assert.Equal("Name:Memo\r\nDetail:Notes\r\nItem:1", Shown(form).Text);
                Tree(form).SelectedNode = Node(form, "Mail site");
                var shown = (InfoEditForm)Shown(form);
                MyListView list = Ui.Get<Panel>(shown, "p_back").Controls[0].Controls.OfType<MyListView>().Single();
                Assert.Equal(new[] { "Web Site", "User Name", "Password", "E-mail" }, list.Items.Cast<MailItem>().Select(m => m.sender));
                Assert.Equal(MailIcon.open, ((MailItem)list.Items[2]).icon);
            }, SignIn);
        }

        [Fact]
        public void RecordsAreMadeEditedRenamedAndDeleted()
        {
            Device(null, "Memo", "Shopping", "Memo", "Travel");
            Run(form =>
            {
                Download(form);
                Tree(form).SelectedNode = Node(form, "Contacts");
                Ui.Call(form, "newEToolStripMenuItem_Click");
                var added = (InfoEditForm)Shown(form);
                Handheld.Fill(added, new Dictionary<string, string> { { "Name", "bob" }, { "Gender", "Male" } });
                Ui.Call(added, "btn_edit_Click");
                Assert.Equal("Contacts (1)", Node(form, "Bob").Parent.Text);

                Tree(form).SelectedNode = Node(form, "Shopping");
                Ui.Call(form, "tv_table_KeyDown", null, new KeyEventArgs(Keys.Enter));
                var edited = (InfoEditForm)Shown(form);
                Ui.Call(edited, "btn_edit_Click");
                Handheld.Fill(edited, new Dictionary<string, string> { { "Note", "bread" } });
                Ui.Call(edited, "btn_edit_Click");
                Assert.Equal("bread", Handheld.Content(edited.table, "Note"));

                Ui.Call(form, "renameToolStripMenuItem1_Click");
                Assert.Equal("Groceries", Node(form, "Groceries").Text);
                Tree(form).SelectedNode = Node(form, "Travel");
                Ui.Call(form, "tv_table_KeyDown", null, new KeyEventArgs(Keys.Delete));
                Assert.DoesNotContain(Handheld.Nodes(Tree(form).Nodes), n => n.Text == "Travel");
                Ui.Call(form, "saveSToolStripMenuItem_Click");
            }, SignIn, Name("Bob"), Name("Groceries"), Ui.Box("Yes"), File(Environment.GetEnvironmentVariable("HOME") + "/saved.kpr"));
            var saved = Handheld.Saved(Handheld.Password, Environment.GetEnvironmentVariable("HOME") + "/saved.kpr");
            Assert.Equal(new[] { "Bob", "Groceries" }, saved.Keys.OrderBy(k => k));
            Assert.Equal("Male", Handheld.Content(saved["Bob"], "Gender"));
            Assert.Equal("bread", Handheld.Content(saved["Groceries"], "Note"));
        }

        [Fact]
        public void UploadedRecordsAreLoadedOnTheHandheld()
        {
            Device(null, "Memo", "Shopping");
            Run(form =>
            {
                Download(form);
                Tree(form).SelectedNode = Node(form, "Event");
                Ui.Call(form, "newToolStripMenuItem_Click");
                Ui.Call((InfoEditForm)Shown(form), "btn_edit_Click");
                Ui.Call(form, "upLoadMyFileToolStripMenuItem_Click");
            }, SignIn, Name("Party"), Ui.Box("OK"));
            Assert.StartsWith("Information files have been sent to your device.", Ui.Messages.Single());
            Assert.True(System.IO.File.Exists(PublicUnit.DefaultSavePath + PublicUnit.pcuploadfilename));

            Handheld.Run(form =>
            {
                Ui.Call(form, "menu_load_Click");
                Assert.Equal("Event (1)", Handheld.Node(form, "Party").Parent.Text);
            }, Ui.Box("Yes"));
        }

        [Fact]
        public void UploadingWithTheDeviceUnpluggedFails()
        {
            Device(null, "Memo", "Shopping");
            Run(form =>
            {
                Download(form);
                DeviceTests.Cradle(null);
                Ui.Call(form, "upLoadMyFileToolStripMenuItem_Click");
                Assert.Equal("Cannot upload!", Ui.Get<ToolStripStatusLabel>(form, "status_file").Text);
            }, SignIn, Ui.Box("OK"));
            Assert.StartsWith("Cannot upload!", Ui.Messages.Single());
        }

        [Fact]
        public void ALocalFileLoadsBackIntoTheTree()
        {
            Device(null, "Memo", "Shopping");
            string file = Environment.GetEnvironmentVariable("HOME") + "/local.kpr";
            var tables = new InfoTables(LibraryTests.Template(), Handheld.Password);
            tables.Add(LibraryTests.Record(LibraryTests.Template(), "License", "Car"));
            tables.SaveToFile(file);
            Run(form =>
            {
                Ui.Call(form, "loadDToolStripMenuItem_Click");
                Assert.Equal("Failed to load local information.", Ui.Get<ToolStripStatusLabel>(form, "status_file").Text);
                Download(form);
                DeviceTests.Cradle(Environment.GetEnvironmentVariable("HOME"));
                Ui.Call(form, "loadDToolStripMenuItem_Click");
                Assert.Equal("License (1)", Node(form, "Car").Parent.Text);
                Assert.Equal("local information has been loaded", Ui.Get<ToolStripStatusLabel>(form, "status_file").Text);
            }, File(file), SignIn, File(file));
        }

        [Fact]
        public void QuittingWithUnsavedChangesAsksFirst()
        {
            Device(null, "Memo", "Shopping");
            bool closed = false;
            Run(form =>
            {
                Download(form);
                form.FormClosed += (s, e) => closed = true;
                form.quitQToolStripMenuItem_Click(null, EventArgs.Empty);
                Assert.False(closed);
                form.quitQToolStripMenuItem_Click(null, EventArgs.Empty);
                Assert.True(closed);
            }, SignIn, Ui.Box("No"), Ui.Box("Yes"));
            Assert.Equal(new[] { "Infos has not save, really quit?", "Infos has not save, really quit?" }, Ui.Messages);
        }

        [Fact]
        public void HelpOpensTheHelpPageAndAboutShowsTheVersion()
        {
            string log = Environment.GetEnvironmentVariable("IEXPLORE_LOG");
            System.IO.File.Delete(log);
            Run(form =>
            {
                Ui.Call(form, "infoKeeperHelpToolStripMenuItem_Click");
                Ui.Call(form, "aboutAToolStripMenuItem_Click");
            }, Ui.On<AboutForm>(a =>
            {
                Assert.Equal("Version:" + PublicUnit.productversion, Ui.Get<Label>(a, "lb_version").Text);
                Ui.Call(a, "menu_ok_Click");
            }));
            Assert.True(Ui.WaitFor(() => System.IO.File.Exists(log)));
            Assert.Equal(PublicUnit.AppPath + PublicUnit.HelpPath, System.IO.File.ReadAllText(log).Trim());
        }
    }
}
