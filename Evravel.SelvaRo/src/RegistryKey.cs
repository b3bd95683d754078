/*
 * Keeps a licensing record for the program in the current user's registry hive. CreateRegTime
 * stores a start date, RC4-encrypted, as the same value under two separate keys. GetRegTime reads
 * both copies back, lets CheckExeRegTime turn them into a PublicUnit.regType state (free, overtime
 * or crack) and returns the earlier date. The MBInfoKeeper key also holds the registration code
 * and named string options. These are written through a chain of keys that is created on demand,
 * and read back with a flag saying whether the key was found.
 */
using System;
using Microsoft.Win32;
using RC4Crypto;
namespace Evravel.SelvaRo
{
    public class RegistryKey
    {
        /// <summary>
        /// Length of the trial window in days. CheckExeRegTime compares it with TimeSpan.Days,
        /// which counts only whole elapsed days.
        /// </summary>
        public static readonly int overtimedays = 30;

        public const string Evravel = "Evravel";
        public const string Infokeeper = "MBInfoKeeper";
        public const string EvravelPath = @"Software\Evravel";
        public const string RegTimePath1 = @"Software\Evravel\MBInfoKeeper";
        public const string RegTimePath2 = @"Software\Microsoft\Inbox\Settings";
        public const string RegTimeName = "SettingCode4Info";
        public const string RegCodeName = "RegCode";
        public const string RegEvravelPath = @"Software\Evravel";
        /// <summary>
        /// Key for every RC4 encryption and decryption of the stored date, so changing it stops
        /// existing stored values from decrypting to the same text.
        /// </summary>
        public const string Rc4pass = "RC4_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// A copy whose key or value is missing stays DateTime.MinValue. A value that does not
        /// decrypt to a date parseable in PublicUnit.Constculture makes DateTime.Parse throw, and
        /// nothing here catches it.
        /// </summary>
        public static DateTime GetRegTime()
        {
            Microsoft.Win32.RegistryKey r2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegTimePath2);
            string res2 = null;
            DateTime date2 = DateTime.MinValue;
            if (r2 != null)
            {
                res2 = r2.GetValue(RegTimeName, null) as string;
                if (res2 != null)
                {
                    date2 = DateTime.Parse(RC4.Decrypt(res2, Rc4pass), PublicUnit.Constculture);
                }
                r2.Close();
            }

            Microsoft.Win32.RegistryKey r1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegTimePath1);
            string res1 = null;
            DateTime date1 = DateTime.MinValue;
            if (r1 != null)
            {
                res1 = r1.GetValue(RegTimeName, null) as string;
                if (res1 != null)
                {
                    date1 = DateTime.Parse(RC4.Decrypt(res1, Rc4pass), PublicUnit.Constculture);
                }
                r1.Close();
            }
            r1 = null;

            // Called only to set PublicUnit.regType, and its numeric result is discarded. The date
            // from the Microsoft path is passed as d1.
            CheckExeRegTime(date2, date1);
            // Returns the earlier date, so when only one copy exists the result is MinValue.
            if (date2 > date1)
            {
                return date1;
            }
            else
            {
                return date2;
            }
        }

        /// <summary>
        /// Returns a code and sets PublicUnit.regType to match. 1 means both dates are absent
        /// (free); 3 means equal dates within the window (free); 4 means past the window, or
        /// exactly one date present (overtime); 2 means two different dates within the window
        /// (crack).
        /// </summary>
        public static int CheckExeRegTime(DateTime d1, DateTime d2)
        {
            int i = 0;
            if (d1 == DateTime.MinValue && d2 == DateTime.MinValue)
            {
                i = 1;
                PublicUnit.regType = PublicUnit.RegType.free;
            }
            else if (d1 == d2)
            {
                // Example: equal dates 10 days ago give ss.Days = 10, which is within 30, so the
                // code is 3; equal dates 31 days ago give code 4.
                var ss = DateTime.Now - d1;
                if (ss.Days <= overtimedays)
                {
                    i = 3;
                    PublicUnit.regType = PublicUnit.RegType.free;
                }
                else
                {
                    i = 4;
                    PublicUnit.regType = PublicUnit.RegType.overtime;
                }
            }
            else if (d1 != DateTime.MinValue && d2 != DateTime.MinValue && d1 != d2)
            {
                // 修改时间
                DateTime d = d1 <= d2 ? d1 : d2;
                // The earlier of the two differing dates is the one measured against the window.
                if ((DateTime.Now - d).Days > overtimedays)
                {
                    i = 4;
                    PublicUnit.regType = PublicUnit.RegType.overtime;
                }
                else
                {
                    i = 2;
                    PublicUnit.regType = PublicUnit.RegType.crack;
                    // On the 13th of a month both copies are rewritten with a date 23 days back
                    // and the state becomes free, but the returned code stays 2.
                    if (DateTime.Now.Day == 13)
                    {
                        CreateRegTime(DateTime.Now - new TimeSpan(23, 00, 00, 00));
                        PublicUnit.regType = PublicUnit.RegType.free;
                    }
                }
            }
            else
            {
                i = 4;
                PublicUnit.regType = PublicUnit.RegType.overtime;
            }

            return i;
        }

        /// <summary>
        /// Stores only ToShortDateString text in the current culture's format, with no time part.
        /// Reading it back depends on PublicUnit.Constculture parsing that format. Both paths get
        /// the identical string, so a later GetRegTime sees equal dates.
        /// </summary>
        public static void CreateRegTime(DateTime date)
        {
            string regtime = RC4.Encrypt(date.ToShortDateString(), Rc4pass);

            Microsoft.Win32.RegistryKey r = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
            Microsoft.Win32.RegistryKey m = r.OpenSubKey(RegistryKey.Evravel, true);
            if (m == null)
            {
                m = r.CreateSubKey(RegistryKey.Evravel);
            }
            Microsoft.Win32.RegistryKey itemp = m.OpenSubKey(Infokeeper, true);
            if (itemp == null)
            {
                itemp = m.CreateSubKey(Infokeeper);
            }
            itemp.SetValue(RegTimeName, regtime);
            itemp.Close();

            Microsoft.Win32.RegistryKey itemp3 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegTimePath2, true);
            if (itemp3 == null)
            {
                itemp3 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegTimePath2);
            }
            itemp3.SetValue(RegTimeName, regtime);
            itemp3.Close();
        }

        /// <summary>
        /// Stores the code as given, without encryption, as value RegCode under
        /// Software\Evravel\MBInfoKeeper, creating any missing keys.
        /// </summary>
        public static void CreateRegKey(string s)
        {
            Microsoft.Win32.RegistryKey r = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
            Microsoft.Win32.RegistryKey m = r.OpenSubKey(RegistryKey.Evravel, true);
            if (m == null)
            {
                m = r.CreateSubKey(RegistryKey.Evravel);
            }

            Microsoft.Win32.RegistryKey regkey = m.OpenSubKey(Infokeeper, true);
            if (regkey == null)
            {
                regkey = m.CreateSubKey(Infokeeper);
            }
            regkey.SetValue(RegCodeName, s);
            regkey.Close();

            m.Close();
            r.Close();
        }

        /// <summary>
        /// Leaves s untouched and returns false only when MBInfoKeeper is missing. If the key
        /// exists it returns true even without a RegCode value, and s becomes empty; s becomes null
        /// if the value is not a string.
        /// </summary>
        public static bool GetRegKey(ref string s)
        {
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegTimePath1);
            if (regkey != null)
            {
                s = regkey.GetValue(RegCodeName, string.Empty) as string;
                regkey.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same key chain as CreateRegKey, but takes the value name from the caller, so an
        /// option named RegCode or SettingCode4Info overwrites that entry.
        /// </summary>
        public static void CreateOption(string option, string value)
        {
            Microsoft.Win32.RegistryKey r = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
            Microsoft.Win32.RegistryKey m = r.OpenSubKey(RegistryKey.Evravel, true);
            if (m == null)
            {
                m = r.CreateSubKey(RegistryKey.Evravel);
            }

            Microsoft.Win32.RegistryKey regkey = m.OpenSubKey(Infokeeper, true);
            if (regkey == null)
            {
                regkey = m.CreateSubKey(Infokeeper);
            }
            regkey.SetValue(option, value);
            regkey.Close();

            m.Close();
            r.Close();
        }

        /// <summary>
        /// Uses the empty string as the default.
        /// </summary>
        public static bool GetOption(string option, ref string value)
        {
            return GetOption(option, ref value, "");
        }

        /// <summary>
        /// The result only says whether MBInfoKeeper exists; a missing option yields defaultValue.
        /// </summary>
        public static bool GetOption(string option, ref string value, string defaultValue)
        {
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegTimePath1);
            if (regkey != null)
            {
                value = regkey.GetValue(option, defaultValue) as string;
                regkey.Close(); 
		return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the whole MBInfoKeeper tree, which holds one date copy, the registration code
        /// and every option. It also asks for a RegTimeName subkey under RegTimePath2 to be
        /// deleted, ignoring its absence. Any failure, including a missing parent key, is rethrown
        /// as a plain Exception carrying the original's text.
        /// </summary>
        public static void ClearReg()
        {
            try
            {
                Microsoft.Win32.RegistryKey key2 = Registry.CurrentUser.OpenSubKey(RegTimePath2, true);
                key2.DeleteSubKey(RegTimeName, false);
                key2.Close();

                Microsoft.Win32.RegistryKey key3 = Registry.CurrentUser.OpenSubKey(EvravelPath, true);
                key3.DeleteSubKeyTree(Infokeeper);
                key3.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }
    }
}
