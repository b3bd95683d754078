// Stand-in for the handheld framework's Microsoft.WindowsCE.Forms assembly, which exists only on
// Windows CE: just the screen orientation that the handheld program reads. The desktop framework
// already has the enum with the same name and members (System.Windows.Forms.ScreenOrientation:
// Angle0, Angle90, Angle180, Angle270), so the stand-in returns that one; a second enum of the
// name would make the program's unqualified use of it ambiguous. This machine's screen is never
// rotated.
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public static class SystemSettings
    {
        public static ScreenOrientation ScreenOrientation
        {
            get { return ScreenOrientation.Angle0; }
        }
    }
}
