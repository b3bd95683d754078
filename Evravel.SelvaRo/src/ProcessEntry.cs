/*
 * Takes a toolhelp snapshot of the device's processes and walks it with Process32First and
 * Process32Next, copying each entry's executable name and ID into a managed ProcessEntry. The
 * snapshot handle is closed before the collected array is returned. Because dwSize is computed
 * from PROCESSENTRY32, that struct's field order and sizes must stay matched to the native
 * structure.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Evravel.SelvaRo
{
	/// <summary>
	/// One process running on the device, read through the device's process API (toolhelp.dll).
	/// </summary>
	public class ProcessEntry
	{
		private const uint TH32CS_SNAPPROCESS = 0x00000002;
		private const int INVALID_HANDLE_VALUE = -1;
		private const int MAX_PATH = 260;

		/// <summary>
		/// Sequential Unicode layout with szExeFile marshalled as an inline 260-character buffer,
		/// so the buffer counts toward Marshal.SizeOf.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct PROCESSENTRY32
		{
			public uint dwSize;
			public uint cntUsage;
			public uint th32ProcessID;
			public uint th32DefaultHeapID;
			public uint th32ModuleID;
			public uint cntThreads;
			public uint th32ParentProcessID;
			public int pcPriClassBase;
			public uint dwFlags;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
			public string szExeFile;
			public uint th32MemoryBase;
			public uint th32AccessKey;
		}

		[DllImport("toolhelp.dll", SetLastError = true)]
		private static extern IntPtr CreateToolhelp32Snapshot(uint dwFlags, uint th32ProcessID);

		[DllImport("toolhelp.dll", CharSet = CharSet.Unicode)]
		private static extern int Process32First(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

		[DllImport("toolhelp.dll", CharSet = CharSet.Unicode)]
		private static extern int Process32Next(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

		[DllImport("toolhelp.dll")]
		private static extern int CloseToolhelp32Snapshot(IntPtr hSnapshot);

		public string ExeFile;
		public uint ProcessID;

		private ProcessEntry(PROCESSENTRY32 entry)
		{
			ExeFile = entry.szExeFile;
			ProcessID = entry.th32ProcessID;
		}

		public static ProcessEntry[] GetProcesses()
		{
			IntPtr snapshot = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);
			// A failed snapshot comes back as -1, and the method throws before any handle exists
			// that would need closing.
			if (snapshot.ToInt32() == INVALID_HANDLE_VALUE)
			{
				throw new Exception("Unable to create the process snapshot");
			}
			List<ProcessEntry> entries = new List<ProcessEntry>();
			PROCESSENTRY32 entry = new PROCESSENTRY32();
			// dwSize has to be filled before the first call so the native side knows which
			// structure size it is writing into.
			entry.dwSize = (uint)Marshal.SizeOf(typeof(PROCESSENTRY32));
			// A nonzero return means an entry was filled; zero ends the walk, so an empty snapshot
			// gives an empty array.
			int more = Process32First(snapshot, ref entry);
			while (more != 0)
			{
				// The constructor copies the name and ID out, so reusing the same struct for the
				// next Process32Next call leaves earlier entries unchanged.
				entries.Add(new ProcessEntry(entry));
				more = Process32Next(snapshot, ref entry);
			}
			CloseToolhelp32Snapshot(snapshot);
			return entries.ToArray();
		}
	}
}
