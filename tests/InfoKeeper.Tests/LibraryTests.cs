/*
 * Shared builders and unit tests for the program's library classes, used without starting the main
 * form. Template loads the shipped folder definitions, Record builds a record with a value in
 * every field, and All copies a table collection into a list. The tests cover the template's
 * contents, saving and reloading the password-protected data file, trial date classification, the
 * block file format, XML editing, field layout, register code rules, and the record list's click
 * handling. The handheld start tests reuse Template and Record.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evravel.SelvaRo;
using Xunit;

namespace InfoKeeper.Tests
{
    public class LibraryTests
    {
        public static InfoFolders Template()
        {
            var folders = new InfoFolders();
            // The shipped folder definitions are read from the program folder, in the file named
            // by foldersfilenamebak.
            folders.LoadFormFile(PublicUnit.AppPath + PublicUnit.foldersfilenamebak);
            return folders;
        }

        /// <summary>A record of the folder with a value for each of its fields, by type.</summary>
        public static InfoTable Record(InfoFolders folders, string folder, string name)
        {
            InfoFolder f = folders.infoFolders.First(x => x.name == folder);
            var table = new InfoTable(Guid.NewGuid(), name, "", f);
            foreach (Field field in f.templete.FieldList)
                table.AddInfo(field, field.fieldType == PublicUnit.FieldType.date ? new DateTime(1990, 5, 17).ToString(PublicUnit.Constculture)
                    : field.fieldType == PublicUnit.FieldType.link ? "http://bank.example/login" : field.fieldLabel + " of " + name);
            return table;
        }

        /// <summary>
        /// Copies any table collection into a list so LINQ can be used on it. An empty collection
        /// gives an empty list.
        /// </summary>
        public static System.Collections.Generic.List<InfoTable> All(InfoTables tables)
        {
            var all = new System.Collections.Generic.List<InfoTable>();
            foreach (InfoTable table in tables)
                all.Add(table);
            return all;
        }

        [Fact]
        public void TheShippedTemplateLoadsItsFoldersAndFields()
        {
            InfoFolders folders = Template();
            string[] names = folders.infoFolders.Select(f => f.name).ToArray();
            Assert.Equal(14, names.Length);
            // The folders must already be in current-culture order, since the list is compared
            // with its own sorted copy.
            Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCulture), names);
            Assert.Contains("Web Account", names);
            var types = folders.infoFolders.SelectMany(f => f.templete.FieldList).Select(f => f.fieldType).Distinct();
            // Every FieldType value is used by at least one field in the template, so the records
            // built from it exercise every type.
            Assert.Equal(Enum.GetValues(typeof(PublicUnit.FieldType)).Length, types.Count());
            InfoFolder web = folders.infoFolders.First(f => f.name == "Web Account");
            Assert.Equal(new[] { "Web Site", "User Name", "Password", "E-mail" }, web.templete.FieldList.Select(f => f.fieldLabel));
            Assert.Equal(6, web.foldertag);
        }

        [Fact]
        public void ADataFileLoadsBackUnderItsPasswordAndItsHeaderRefusesAnother()
        {
            InfoFolders folders = Template();
            string file = Path.Combine(Ui.Temp(), "myprivatecard.kpr");
            var tables = new InfoTables(folders, "s3cret");
            InfoTable original = Record(folders, "Web Account", "Mail site");
            tables.Add(original);
            tables.Add(Record(folders, "Passport", "My passport"));
            // The two records are saved under the password "s3cret", and the tests after this line
            // read the file back.
            Assert.True(tables.SaveToFile(file));

            Assert.Equal(PublicUnit.MD5Ex("s3cret"), InfoTables.GetHeader(file));
            Assert.NotEqual(PublicUnit.MD5Ex("wrong"), InfoTables.GetHeader(file));
            Assert.Equal("1.0", InfoTables.GetVesion(file));
            // Reading the file as text must not reveal a record name, so the names are not stored
            // in plain text.
            Assert.DoesNotContain("Mail site", File.ReadAllText(file, PublicUnit.DefEncoding));

            var loaded = new InfoTables(folders, "s3cret");
            Assert.True(loaded.LoadFromFile(file));
            var byName = All(loaded).ToDictionary(t => t.tablename);
            Assert.Equal(new[] { "Mail site", "My passport" }, byName.Keys.OrderBy(k => k));
            InfoTable web = byName["Mail site"];
            Assert.Equal("Web Account", web.foldertype.name);
            foreach (Field field in web.foldertype.templete.FieldList)
                Assert.Equal(original.GetContent(field), web.GetContent(field));
            Field birth = byName["My passport"].foldertype.templete.FieldList.First(f => f.fieldLabel == "Date of Birth");
            // The date survives the round trip when it is parsed with the same Constculture that
            // was used to write it.
            Assert.Equal(new DateTime(1990, 5, 17), DateTime.Parse(byName["My passport"].GetContent(birth), PublicUnit.Constculture));
        }

        [Fact]
        public void TrialDatesAreClassifiedAsNoneEqualDifferentAndExpired()
        {
            // The dates are 3 and 40 days old. The older one is past the 30-day trial, and the
            // recent one is within it.
            DateTime recent = DateTime.Now.AddDays(-3), old = DateTime.Now.AddDays(-40);
            // The cases checked here: both dates MinValue gives 1 and free; two equal recent dates
            // give 3 and free; an old date, or a recent date paired with MinValue, gives 4 and
            // overtime; two different recent dates give 2 and crack.
            Assert.Equal(1, RegistryKey.CheckExeRegTime(DateTime.MinValue, DateTime.MinValue));
            Assert.Equal(PublicUnit.RegType.free, PublicUnit.regType);
            Assert.Equal(3, RegistryKey.CheckExeRegTime(recent, recent));
            Assert.Equal(PublicUnit.RegType.free, PublicUnit.regType);
            Assert.Equal(4, RegistryKey.CheckExeRegTime(old, old));
            Assert.Equal(PublicUnit.RegType.overtime, PublicUnit.regType);
            Assert.Equal(4, RegistryKey.CheckExeRegTime(old, recent));
            Assert.Equal(4, RegistryKey.CheckExeRegTime(recent, DateTime.MinValue));
            Assert.Equal(PublicUnit.RegType.overtime, PublicUnit.regType);
            if (DateTime.Now.Day != 13)
            {
                Assert.Equal(2, RegistryKey.CheckExeRegTime(recent, recent.AddDays(-1)));
                Assert.Equal(PublicUnit.RegType.crack, PublicUnit.regType);
            }
        }

        [Fact]
        public void FileBlocksRoundTripAndAWrongFileMarkIsRefused()
        {
            string file = Path.Combine(Ui.Temp(), "blocks.bin");
            // A FileAccess is tied to a file and a mark. Blocks are stored by number and can hold
            // either a string or bytes.
            var writer = new Evravel.SelvaRo.FileAccess(file, "MARK");
            writer.AddBlock(1, "header text");
            writer.AddBlock(2, new byte[] { 0, 1, 2, 255 });
            writer.Close();

            var reader = new Evravel.SelvaRo.FileAccess(file, "MARK");
            Assert.Equal(new byte[] { 0, 1, 2, 255 }, reader.GetBlock(2, true));
            Assert.Equal("header text", reader.GetBlock(1));
            // A block number that was never written reads as null in both its byte form and its
            // string form.
            Assert.Null(reader.GetBlock(7, true));
            Assert.Null(reader.GetBlock(7));
            reader.Close();
            // The same instance reads again after Close, and writes after reading and reads back.
            Assert.Equal("header text", reader.GetBlock(1));
            reader.AddBlock(3, "rewritten");
            Assert.Equal("rewritten", reader.GetBlock(3));
            reader.Close();

            string head = Path.Combine(Ui.Temp(), "head.bin"), tail = Path.Combine(Ui.Temp(), "tail.bin");
            File.WriteAllBytes(head, new byte[2000]);
            File.WriteAllBytes(tail, Enumerable.Repeat((byte)0, 1999).Concat(new byte[] { 1 }).ToArray());
            // The two files differ only in their last byte of 2000, so the hashes must differ,
            // which shows the hash covers the end of the file.
            Assert.NotEqual(Evravel.SelvaRo.FileAccess.GetMD5Hash(head), Evravel.SelvaRo.FileAccess.GetMD5Hash(tail));

            var other = new Evravel.SelvaRo.FileAccess(file, "OTHER");
            // Opening the file under a different mark fails on the first read with "File Mark
            // Error".
            Assert.Equal("File Mark Error", Assert.Throws<Exception>(() => other.GetBlock(1)).Message);
            other.filestream.Close();
        }

        [Fact]
        public void AnXmlFileOpenedForEditingIsLeftFreeForTheNextSave()
        {
            string file = Path.Combine(Ui.Temp(), "edit.xml");
            // If the editing step kept the file locked, the second instance could not save to it.
            new XMLFile(file, false).EditXmlFile();
            new XMLFile(file, false).SaveXmlFile("root", w => true);
            Assert.Contains("<root />", File.ReadAllText(file));
        }

        [Fact]
        public void EditFieldsStackBelowTheFieldsAlreadyInTheHostOnly()
        {
            Field note = Template().infoFolders.First(f => f.name == "Memo").templete.FieldList.Last();
            var host = new Panel { Width = 200 };
            host.Controls.Add(new Panel { Height = 50 });
            // The 50-high panel already in the host does not push the fields down: the first field
            // goes at Top 0 and the second at the first field's height.
            new InfoControl(note, "a", false).AddTo(host);
            new InfoControl(note, "b", false).AddTo(host);
            // Skip(1) drops the existing panel, which assumes each InfoControl adds exactly one
            // control to the host.
            Control[] fields = host.Controls.Cast<Control>().Skip(1).ToArray();
            Assert.Equal(new[] { 0, fields[0].Height }, fields.Select(c => c.Top));
        }

        [Fact]
        public void MalformedRegisterCodesAreRefused()
        {
            foreach (string code in new[] { "", "4", "123456789", "12345678901", "1234567890", "5555555555", "4000000000", "8000000020", "9000000030" })
                Assert.False(PublicUnit.RegRules(code), code);
        }

        [Fact]
        public void AClickOnTheRecordListSelectsTheItemUnderItAndUnmasksAPassword()
        {
            InfoFolders folders = Template();
            InfoTable record = Record(folders, "Web Account", "Mail site");
            var panel = new Panel { Width = 200, Height = 300 };
            new TableControl(panel, record, true).ViewShow();
            MyListView list = panel.Controls[0].Controls.OfType<MyListView>().Single();
            // The four icons follow the Web Account fields in order (Web Site, User Name,
            // Password, E-mail), and the password row starts as open.
            Assert.Equal(new[] { MailIcon.link, MailIcon.none, MailIcon.open, MailIcon.email }, list.Items.Cast<MailItem>().Select(m => m.icon).ToArray());

            // A click at y = ItemHeight * 2 + 2 lands just inside the third row, which is index 2,
            // the password.
            var click = new MouseEventArgs(MouseButtons.Left, 1, 10, list.ItemHeight * 2 + 2, 0);
            // OnMouseDown is protected on Control, so it is called through reflection to send the
            // list a real mouse-down.
            typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list, new object[] { click });
            Assert.Equal(2, list.SelectedIndex);
            // Clicking the password row selects it and switches its icon from open to close.
            Assert.Equal(MailIcon.close, ((MailItem)list.Items[2]).icon);
        }
    }
}
