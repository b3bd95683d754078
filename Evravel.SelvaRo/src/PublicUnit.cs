/*
 * Holds program-wide settings, file names and format constants, along with static helpers for MD5
 * and Base64, digit checks, the wait cursor, opening help and loading embedded images. FileAccess
 * and TableControl take DefEncoding and Constculture from here, so stored text and date strings
 * depend on these two values. The lock, storage-card and registration fields are mutable statics
 * that start at the defaults shown.
 */
using System;
using System.Text;
using System.Drawing;
using System.Security.Cryptography;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;


namespace Evravel.SelvaRo
{
    public class PublicUnit
	{
        public enum RegType
        {
            free,
            crack,
            official,
            overtime
        }

        public static RegType regType = RegType.free;
        public static string password = "";

        public const string fileversion = "1.0";
        public static string productversion = "1.2.1, Build 265"; 
		
		public const string FormTitle = "InfoKeeper";
		public const string RegVersion = "Version";
		public const string RegAppPath = "AppPath";
		public const string RegSavePath = "FilePath";
        /// <summary>
        /// Set once when the class is first used; it keeps a trailing separator, so HelpPath is
        /// appended directly.
        /// </summary>
        public static string AppPath = GetAppPath();
        public const string HelpPath = "Help\\MB InfoKeeper Help.htm";

        public const string Optionstorage = "isstoragecard";    //相应条目名称
        public const string Optionautolock = "autolock";
        public const string Optionlockinterval = "lockinterval";

        public static bool autolock = false;
        public static int lockinterval = 5 * 1000 * 60;
        public static bool storagecard = false;

        /// <summary>
        /// The data folder, ending in a separator: on the storage card when that option is on,
        /// else in the application-data folder.
        /// </summary>
        public static string DefaultSavePath
        {
            get
            {
                if (storagecard)
                {
                    return "\\Storage Card\\Evravel\\MB InfoKeeper\\";
                }
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Evravel\\MB InfoKeeper\\";
            }
        }

        public const string FontName = "Tahoma";
        public const float FontSize = 8;

        public const string tablesfilename = "myprivatecard.kpr";       //这两个文件名用于存储个人私有数据卡中
        public const string foldersfilename = "templete.tpl";           //模版和内容

        public const string tablesfilenamebak = "myprivatecard.bak";	//备份
        public const string foldersfilenamebak = "templete.bak";        //备份

        public const string pcuploadfilename = "myprivatecardfrompc.kpr";   //上传库文件名

		public static readonly DateTime defdatetime = new DateTime(1753,1,1);
		/// <summary>
		/// UTF-16 little-endian, so each character becomes two bytes in FileAccess string blocks,
		/// MD5 input and Base64 input.
		/// </summary>
		public static readonly Encoding DefEncoding = Encoding.Unicode;		
		public static readonly string filemark = "MBINFOKEEPER";
        /// <summary>
        /// An empty culture name gives the invariant culture, so dates that SaveTable writes are
        /// parsed back the same way by ViewShow whatever the device settings are.
        /// </summary>
        public static readonly CultureInfo Constculture = new CultureInfo("");

		/// <summary>
		/// GetManifestResourceStream returns null for a name that is not embedded under this
		/// prefix.
		/// </summary>
		public static Bitmap LoadImage(String imageName)		
		{
            Assembly asm = Assembly.GetExecutingAssembly();
            Stream imgs = asm.GetManifestResourceStream("LordaTix.Resources." + imageName);            
            return new Bitmap(imgs);
        }

        public static string GetAppPath()
        {
            string DLLPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase.ToString()) + "\\";

            // The code base keeps a "file:" prefix: "file:\\" on the device, "file:" before the rooted path under Mono.
            string efs = Path.DirectorySeparatorChar == '/' ? "file:" : "file:\\";
            // The prefix is stripped only when it starts the string and something follows it.
            if (DLLPath.IndexOf(efs) == 0 && DLLPath.Length > efs.Length)               
            {
                DLLPath = DLLPath.Substring(efs.Length);
            }
            return DLLPath;
        }
        
        public enum FieldType
        {
            link = 0,
            email,
            ip,
            password,
            number,
            phone,
            date,
            time,
            uppercase,
            Text,
            deftype,
            gender
        }

        /// <summary>
        /// Passes the result of RegRules1 through unchanged.
        /// </summary>
        public static bool RegRules(string s)
        {            
            if (RegRules1(s)==true)
            {
                return true;
            }
            else
            {                               
                return false;
            }
        }

        /// <summary>
        /// Accepts only ten characters starting with 4, 8 or 9 where the ninth character is the
        /// digit three less than the first.
        /// </summary>
        static private bool RegRules1(string s)
        {
            if (s.Length == 10)
            {
                if (s[0] == '4' || s[0] == '8' || s[0] == '9')
                {
                    return (s[8] == ((int.Parse(s[0].ToString()) - 3).ToString()[0]));
                }
            }
            return false;            
        }

        private const string md5mess = "Fa@t%BNp@ssw0rd()^yqet@$^6!#%=-'.cVzhnS&([f\x0cg";
		
		/// <summary>
		/// The inner result's 32-character hex text, not its raw bytes, is salted and hashed again,
		/// and the output has the same lowercase hex form.
		/// </summary>
		static public string MD5Ex(string str)		
		{
			return MD5(MD5(str + md5mess) + md5mess);
		}

        /// <summary>
        /// The same two-round scheme, using a salt supplied by the caller.
        /// </summary>
        static public string MD5Ex(string str, string salt)
        {
            return MD5(MD5(str + salt) + salt);
        }

		/// <summary>
		/// PadLeft keeps leading zeros, so byte 0x0A gives "0a" rather than "a". Unlike
		/// FileAccess.GetMD5Hash, the hex letters here are lowercase.
		/// </summary>
		static private string MD5(string str)		
		{
			HashAlgorithm md5 = new MD5CryptoServiceProvider();
			byte[] buffer1 = DefEncoding.GetBytes(str);
			byte[] buffer2 = md5.ComputeHash(buffer1);		
			
			string retstr = "";
			for (int i = 0; i < buffer2.Length; i++)			
			{
				retstr += buffer2[i].ToString("x").PadLeft(2, '0');
			}
			return retstr;
		}

		/// <summary>
		/// "A" encodes to bytes 41 00 and then to "QQA="; Base64Decode reverses this with the same
		/// encoding.
		/// </summary>
		static public string Base64Encode(string str)		
		{
			byte[]data = DefEncoding.GetBytes(str);
			return Convert.ToBase64String(data);
		}

		/// <summary>
		/// Convert.FromBase64String throws FormatException for text that is not valid Base64.
		/// </summary>
		static public string Base64Decode(string str)		
		{
			byte[] data = Convert.FromBase64String(str);
			return DefEncoding.GetString(data, 0, data.Length);
		}

		static public string XmltextConvert(string s)		
		{
			s.Replace("&", "&amp;");
			s.Replace("'", "&apos;");
			s.Replace("\"", "&quot;");
			s.Replace(">", "&gt;");
			s.Replace("<", "&lt;");
			return s;
		}
		
		/// <summary>
		/// An empty string counts as numeric; otherwise only ASCII 0 to 9 pass, so "12" is true and
		/// "-1" or "1.5" false. A null argument throws at ToCharArray.
		/// </summary>
		static public bool IsNumeric(string str)		
		{
			if (str == "")			
			{
				return true;
			}
			char[] arr = str.ToCharArray();
			for (int i = 0; i < arr.Length; i++)			
			{
				if (arr[i] < '0' || arr[i] > '9')				
				{
					return false;
				}
			}
			return true;
		}

		static public void SetCursor(bool busy)		
		{
			if (busy)			
			{
				Cursor.Current = Cursors.WaitCursor;
			}
			else			
			{
				Cursor.Current = Cursors.Default;
			}
		}

        static public void OpenHelp()        
        {
            if (File.Exists(AppPath + HelpPath))
            {
                // The quotes keep a path with spaces together as a single browser argument.
                Process.Start("iexplore.exe", "\"" + AppPath + HelpPath + "\"");
            }
            else
            {
                MessageBox.Show( "Can't find help file \"" + AppPath + HelpPath + "\".");
            }
        }

        static public void OpenEvravel()
        {
            Process.Start("iexplore.exe","http://www.vendor.example/");
        }
	}
}
