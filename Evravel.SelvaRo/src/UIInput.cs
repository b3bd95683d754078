/*
 * Switches the input mode of a control's first child window by sending EM_SETINPUTMODE through
 * coredll.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Evravel.SelvaRo
{
	class UIInput
	{
		private const uint EM_SETINPUTMODE = 0x00DE;
		private const uint EIM_SPELL = 0;// SPELL Recognizer
		private const uint EIM_AMBIG = 1;// Ambiguous recognizer
		private const uint EIM_NUMBERS = 2;// No gesture or alphabet
		private const uint EIM_TEXT = 3;// Normal alphabet recognizer

		[DllImport("coredll.dll")]
		static extern System.IntPtr GetCapture();

		private const int GW_CHILD = 5;
		[DllImport("coredll.dll")]
		private static extern System.IntPtr GetWindow(System.IntPtr hWnd, int uCmd);


		private const uint LB_SETCURSEL = 0x0186;
		[DllImport("coredll.dll")]
		private static extern uint SendMessage(System.IntPtr hWnd, uint msg, uint wParam, uint lParam);

		public static void SetInputMode(Control ctrl, InputMode mode)
		{
			// Briefly capturing the mouse makes GetCapture return the control's window handle.
			// GW_CHILD then selects its first child, which gets the message with EIM_SPELL as
			// wParam and the mode as lParam.
			ctrl.Capture = true;
			System.IntPtr thefrm = GetCapture();
			ctrl.Capture = false;
			System.IntPtr thetxt = GetWindow(thefrm, GW_CHILD);
			SendMessage(thetxt, EM_SETINPUTMODE, EIM_SPELL, (uint)mode);
		}
	}
}
