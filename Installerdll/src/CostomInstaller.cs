/*
 * An installer hook, picked up by installer tooling through RunInstaller, that works before
 * installation. It reads the ActiveSync folder from the registry and creates the application
 * folder under it. It then finds the CEAPPMGR path in the registry and starts it with the ini file
 * that sits beside this assembly. If no device is cradled, it keeps asking the user until a device
 * appears or the user declines. The uninstall handler does nothing.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;

namespace Installerdll {
    /// <summary>
    /// Install Handeling
    /// </summary>
    [RunInstaller(true)]
    public class CostomInstaller : Installer {

        #region Constans

        /// <summary>
        /// The default value of this key holds the full path of the application manager.
        /// </summary>
        private const string CEAPPMGR_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE";
        /// <summary>
        /// Its InstalledDir value is the base folder that APP_SUBDIR is appended to.
        /// </summary>
        private const string ACTIVESYNC_INSTALL_PATH = @"SOFTWARE\Microsoft\Windows CE Services";

        private const string INSTALLED_DIR = "InstalledDir";
        private const string CEAPPMGR_EXE_FILE = "CEAPPMGR.EXE";
        /// <summary>
        /// Relative to the folder of the executing assembly, combined in BeforeInstall.
        /// </summary>
        private const string CEAPPMGR_INI_FILE = @"MB_InfoKeeper_PPC_Install\MB_InfoKeeper_SmartPhone.ini";
        /// <summary>
        /// Joined by plain concatenation, so the leading backslash is the separator, e.g. "C:\AS" +
        /// this gives "C:\AS\Evravel\MB InfoKeeper".
        /// </summary>
        private const string APP_SUBDIR = @"\Evravel\MB InfoKeeper";

        private const string iconPath = @"\Icon";

        /// <summary>
        /// The first message is shown once, and the second message on each retry while no device
        /// answers.
        /// </summary>
        private const string installOnPPCmsg1 = "Now install Evravel InfoKeeper on Smart Device. Please cradle your Smart Device, than press YES (press NO to skip)";
        private const string installOnPPCmsg2 = "There are no cradled Smart Device, retry?";
        private const string installOnPPCtitle = "Install On Smart Device";

        #endregion

        /// <summary>
        /// needed by windows
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Cleanup
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // The container is disposed only on an explicit Dispose, not from finalization.
            if (disposing && (null != components)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// needed by windows
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CostomInstaller() {
            InitializeComponent();
            // Both handlers are subscribed here, so the base Installer raises them before its
            // install and uninstall work.
            this.BeforeInstall += new InstallEventHandler(CostomInstaller_BeforeInstall);
            this.BeforeUninstall += new InstallEventHandler(CostomInstaller_BeforeUninstall);
        }

        #region DLL Import's

        /// <summary>
        /// The native library is loaded on the first call, so a missing ceutil.dll only fails when
        /// PPCConnected runs.
        /// </summary>
        [DllImport(@"ceutil.dll")]
        public static extern IntPtr CeGetDeviceId();

        private bool PPCConnected() {
            // An id of zero means no device, and any other value counts as connected.
            return (CeGetDeviceId().ToInt32() == 0 ? false : true);
        }

        #endregion

        #region Private methods

        private string GetAppInstallDirectory() {
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(ACTIVESYNC_INSTALL_PATH);
            if (regKey == null) {
                // This exception leaves BeforeInstall uncaught, so nothing below it runs.
                throw new Exception("ActiveSync is not installed.");
            }
            string acrivesyncApp = regKey.GetValue(INSTALLED_DIR) as string;
            string app = acrivesyncApp + APP_SUBDIR;
            regKey.Close();
            return app;
        }

        #endregion

        #region Private event handling

        /// <summary>
        /// Nothing is done before uninstall.
        /// </summary>
        private void CostomInstaller_BeforeUninstall(object sender, InstallEventArgs e) {
        }

        private void CostomInstaller_BeforeInstall(object sender, InstallEventArgs e) {
            // The folder is created even when the application manager key is absent and the method
            // returns early.
            string appDest = GetAppInstallDirectory();
            // create pocket : \Evravel\MB InfoKeeper
            Directory.CreateDirectory(appDest);

            // get the directory of this assembly
            string binDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // pocket pc ini file
            string iniFileName = Path.Combine(binDir, CEAPPMGR_INI_FILE);

            // The default value of the App Paths key holds the full path of the application
            // manager. Without the key there is no application manager, so the device install
            // is skipped.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(CEAPPMGR_PATH);
            if (regKey == null) {
                return;
            }
            // A null name reads the key's default value.
            string exeName = regKey.GetValue(null) as string;
            regKey.Close();
            if (PPCConnected()) {
                // The ini path is quoted so that spaces survive as one argument, and the started
                // process is not waited for.
                Process.Start(exeName, "\"" + iniFileName + "\"");
            }
            else {
                // if there are no connected PPC, 
                // ask user and start ceappmgr
                DialogResult answer = MessageBox.Show(installOnPPCmsg1, installOnPPCtitle, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                // The loop ends when the user answers No or when a device answers after Yes.
                while (answer == DialogResult.Yes && !PPCConnected()) {
                    answer = MessageBox.Show(installOnPPCmsg2, installOnPPCtitle, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                // The second check tells the two loop exits apart, so the manager starts only
                // after Yes with a device present.
                if (answer == DialogResult.Yes && PPCConnected()) {
                    Process.Start(exeName, "\"" + iniFileName + "\"");
                }
            }
        }

        #endregion

    } // end costum install class
} // end namespace
