/*
 * Starts the application with a FormMain unless another process running the same executable
 * already exists. ProcessIsRunning scans a process snapshot from GetProcessesEntry, matching the
 * assembly name plus ".exe" and ignoring the current process id.
 */
using System;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;
using System.Reflection;
using System.Diagnostics;


namespace MBInfoKeeper_For_SP
{
	static class Program
	{




		#region add on version 26 for global exit
		private const string programexe = ".exe";
		private const string runagainmsg = "Some program is waiting for Handling, please run again later";

		private const short trytimes = 3;
		#endregion


		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[MTAThread]
		static void Main()
		{
			if (ProcessIsRunning())
			{
				Application.Exit();

				return;
			}


			Application.Run(new FormMain());
		}




		private static bool ProcessIsRunning()
		{
			// Compared with ExeFile by exact string equality, so a copy whose file name differs in
			// name or case is not matched.
			string exe = Assembly.GetExecutingAssembly().GetName().Name + programexe;

			Process curproc = Process.GetCurrentProcess();

			Evravel.SelvaRo.ProcessEntry[] requestedProcesses = GetProcessesEntry();

			foreach (Evravel.SelvaRo.ProcessEntry me in requestedProcesses)
			{
				if (me.ExeFile == exe && (int)me.ProcessID != curproc.Id)
				{
					return true;
				}
			}
			return false;
		}


		#region add on version 26 for global exit

		public static Evravel.SelvaRo.ProcessEntry[] GetProcessesEntry()
		{
			Evravel.SelvaRo.ProcessEntry[] entries = null;




			try
			{
				entries = Evravel.SelvaRo.ProcessEntry.GetProcesses();
			}
			catch (Exception)
			{
				// Any failure to read the process list is rethrown with runagainmsg as its only
				// message.
				throw new Exception(runagainmsg);
			}

			return entries;
		}

		#endregion



	}


}
