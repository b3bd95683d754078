using System;
using System.Windows.Forms;

namespace MBInfoKeeper
{
    static class Program
    {
        /// <summary>
        /// The desktop program: FormMain must be prepared by PreLoad before it is shown.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            FormMain form = new FormMain();
            form.PreLoad();
            Application.Run(form);
        }
    }
}
