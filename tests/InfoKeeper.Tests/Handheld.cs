using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evravel.SelvaRo;
using MBInfoKeeper_For_SP;
using Registry = Microsoft.Win32.Registry;

namespace InfoKeeper.Tests
{
    /// <summary>Starts the handheld program as Program.Main does and answers its screens.</summary>
    public static class Handheld
    {
        public const string Password = "pass word";

        public static string DataFile
        {
            get { return PublicUnit.DefaultSavePath + PublicUnit.tablesfilename; }
        }

        /// <summary>A new user's first start: no registry key, no data, the program's own defaults.</summary>
        public static void Reset()
        {
            Registry.CurrentUser.DeleteSubKeyTree(RegistryKey.EvravelPath, false);
            using (var inbox = Registry.CurrentUser.OpenSubKey(RegistryKey.RegTimePath2, true))
                if (inbox != null)
                    inbox.DeleteValue(RegistryKey.RegTimeName, false);
            PublicUnit.storagecard = false;
            PublicUnit.autolock = false;
            PublicUnit.password = "";
            PublicUnit.regType = PublicUnit.RegType.free;
            string data = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Evravel";
            if (Directory.Exists(data))
                Directory.Delete(data, true);
        }

        /// <summary>A user whose data file holds these records under Password, in the trial.</summary>
        public static InfoFolders WithRecords(params string[] folderAndName)
        {
            Reset();
            InfoFolders folders = LibraryTests.Template();
            var tables = new InfoTables(folders, Password);
            for (int i = 0; i < folderAndName.Length; i += 2)
                tables.Add(LibraryTests.Record(folders, folderAndName[i], folderAndName[i + 1]));
            tables.SaveToFile(DataFile);
            return folders;
        }

        public static readonly Ui.Answer Try = Ui.On<RegForm>(r => Ui.Call(r, "menu_try_Click"));

        public static Ui.Answer SignIn(string password = Password)
        {
            return Ui.On<CertificationForm>(c =>
            {
                Ui.Type(c, "txt_password", password);
                Ui.Call(c, "menu_OK_Click");
            });
        }

        /// <summary>Starts the program, signs in and hands it to the steps, then closes it.</summary>
        public static void Run(Action<FormMain> steps, params Ui.Answer[] answers)
        {
            Ui.Messages.Clear();
            Ui.Run(() =>
            {
                var form = new FormMain();
                try { steps(form); }
                finally
                {
                    form.timer_lock.Enabled = false;
                    form.Close();
                }
            }, new[] { Try, SignIn() }.Concat(answers).ToArray());
        }

        public static TreeView Tree(FormMain form)
        {
            return Ui.Get<TreeView>(form, "tv_table");
        }

        public static TreeNode Node(FormMain form, string text)
        {
            return Nodes(Tree(form).Nodes).First(n => n.Text == text);
        }

        public static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in Nodes(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>The records of the data file on disk, by name.</summary>
        public static Dictionary<string, InfoTable> Saved(string password = Password, string file = null)
        {
            var tables = new InfoTables(LibraryTests.Template(), password);
            tables.LoadFromFile(file ?? DataFile);
            return LibraryTests.All(tables).ToDictionary(t => t.tablename);
        }

        public static string Content(InfoTable table, string label)
        {
            return table.GetContent(table.foldertype.templete.FieldList.First(f => f.fieldLabel == label));
        }

        /// <summary>Types into the record's fields, a key at a time, as the user does.</summary>
        public static void Fill(Form editform, Dictionary<string, string> values)
        {
            foreach (InfoControl c in Ui.Get<TableControl>(editform, "tablecontrol").controls.Keys)
            {
                string value;
                if (!values.TryGetValue(c.infofield.fieldLabel, out value))
                    continue;
                if (c.text is DateTimePicker)
                    ((DateTimePicker)c.text).Value = DateTime.Parse(value, PublicUnit.Constculture);
                else if (c.text is ComboBox)
                    ((ComboBox)c.text).SelectedItem = value;
                else
                {
                    c.text.Text = "";
                    foreach (char key in value)
                        c.text.Text += key;
                }
            }
        }

        public static Ui.Answer Name(string name)
        {
            return Ui.On<TablenameForm>(t =>
            {
                Ui.Type(t, "txt_name", name);
                Ui.Call(t, "menu_ok_Click");
            });
        }
    }
}
