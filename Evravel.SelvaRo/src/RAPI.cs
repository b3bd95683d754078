/*
 * Calls the Windows CE Remote API in rapi.dll, plus CeGetDeviceId from ceutil.dll, to work with a
 * connected device from the desktop. InitRapi and UninitRapi start and end a session only when a
 * nonzero device id is reported. The registry helpers each wrap their single call in a session of
 * their own. The file methods call CeCreateFile and the read/write functions directly, so the
 * caller must have a session open. Native handles are held as int and compared with 0 and -1 to
 * detect failure.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace Evravel.SelvaRo
{
	public class RAPI
	{
		private const uint GENERIC_WRITE = 0x40000000;	// Writing
		private const uint GENERIC_READ = 0x80000000;	// Reading
		private const short CREATE_NEW = 1;	// Create New
		private const short CREATE_ALWAYS = 2;	// Create a new one each time
		private const short OPEN_EXISTING = 3;	// Only opens

		private const short FILE_ATTRIBUTE_NORMAL = 0x80;	// Normal
		private const short INVALID_HANDLE_VALUE = -1;
		public const uint HKEY_CLASSES_ROOT = 0x80000000;
		public const uint HKEY_CURRENT_USER = 0x80000001;
		public const uint HKEY_LOCAL_MACHINE = 0x80000002;

		public const int ERROR_SUCCESS = 0;
		public const int REG_DWORD = 4;
		public const int REG_SZ = 1;
		public const int FAF_ATTRIBUTES = 0x00000001;
		public const int FAF_NAME = 0x00000080;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct FILETIME
		{
			public int dwLowDateTime;
			public int dwHighDateTime;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct CE_FIND_DATA
		{
			public int dwFileAttributes;
			public FILETIME ftCreationTime;
			public FILETIME ftLastAccessTime;
			public FILETIME ftLastWriteTime;
			public int nFileSizeHigh;
			public int nFileSizeLow;
			public int dwOID;

			/// <summary>
			/// 260 UTF-16 characters, the fixed size of the name buffer inside each native record;
			/// it sets the record size that GetFileListFromDevice steps by.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string cFileName;
		}

		#region Extern
		[DllImport("rapi.dll", CharSet = CharSet.Unicode)]
		public static extern int CeGetFileSize(IntPtr hFile, int lpFileSizeHigh);

		[DllImport("rapi.dll", CharSet = CharSet.Unicode)]
		public static extern bool CeReadFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfbytesToRead, out int lpNumberOfbytesRead, int lpOverlapped);

		[DllImport("rapi.dll", CharSet = CharSet.Unicode)]
		internal static extern int CeRapiUninit();

		[DllImport("ceutil.dll")]
		public static extern IntPtr CeGetDeviceId();

		[DllImport("rapi.dll", CharSet = CharSet.Unicode)]
		internal static extern int CeRapiInit();

		[DllImport("rapi.dll", CharSet = CharSet.Unicode)]
		internal static extern int CeCloseHandle(IntPtr hObject);

		[DllImport("rapi.dll", CharSet = CharSet.Unicode)]
		internal static extern int CeWriteFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfbytesToWrite, ref int lpNumberOfbytesWritten, int lpOverlapped);

		[DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int CeCreateFile(string lpFileName, UInt32 dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

		[DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int CeFindAllFiles(string szPath, int dwFlags, ref int lpdwFoundCount, ref IntPtr ppFindDataArray);

		[DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int CeRapiFreeBuffer(IntPtr buffer);

		[DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int CeRegCloseKey(uint hKey);

		[DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int CeRegQueryValueEx(uint hKey, string lpValueName, IntPtr lpReserved, ref int lpType, ref byte lpData, ref int lpcbData);

		[DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int CeRegOpenKeyEx(uint hKey, string lpszSubKey, int ulOptions, int samDesired, ref uint phkResult);
		#endregion

		#region Init/Uninit
		public static bool InitRapi()
		{
			IntPtr hDevice = CeGetDeviceId();
			// With a zero device id, no session is started and false is returned.
			if (hDevice.ToInt32() != 0)
			{
				CeRapiInit();
				return true;
			}
			return false;

		}

		public static bool UninitRapi()
		{
			IntPtr hDevice = CeGetDeviceId();
			if (hDevice.ToInt32() != 0)
			{
				CeRapiUninit();
				return true;
			}
			return false;
		}
		#endregion

		public static void UploadFile(string pcfile, string pdafile)
		{
			const int BufferSize = 4096;
			byte[] Buffer = new byte[BufferSize];
			FileStream fs;
			int pdafilehandle = 0;  // Remote file handle
			int pdaBytesTotal = 0;
			int pdaWriteBytes = 0;
			int fileLength = 0;
			// Remote File Exists, CREATE_ALWAYS.
			pdafilehandle = CeCreateFile(pdafile, GENERIC_WRITE, 0, 0, CREATE_ALWAYS, FILE_ATTRIBUTE_NORMAL, 0);
			// CREATE_ALWAYS replaces a file already on the device. A failed create returns -1, and
			// at that point nothing has been opened locally.
			if (pdafilehandle == INVALID_HANDLE_VALUE)
			{
				throw new Exception("Could not create remote file");
			}

			// Open local file
			fs = new FileStream(pcfile, FileMode.Open);


			// Reads the first chunk of up to 4096 bytes. A 10000-byte file is sent as 4096, 4096
			// and 1808 bytes, and the read of 0 ends the loop. An empty file writes nothing but
			// still leaves an empty remote file.
			fileLength = fs.Read(Buffer, pdaBytesTotal, Buffer.Length);

			// Write local file to remote device and close handles
			while (fileLength > 0)
			{
				pdaBytesTotal += fileLength;
				// The handle and the local stream are closed before throwing.
				if (System.Convert.ToBoolean(CeWriteFile((IntPtr)pdafilehandle, Buffer, fileLength, ref pdaWriteBytes, 0)) == false)
				{
					fs.Close();
					CeCloseHandle((IntPtr)pdafilehandle);
					throw new Exception("Could not write to remote file");
				}
				try
				{
					fileLength = fs.Read(Buffer, 0, Buffer.Length);
				}
				catch (Exception)
				{
					fs.Close();
					CeCloseHandle((IntPtr)pdafilehandle);
					throw;
				}
			}

			fs.Close();
			CeCloseHandle((IntPtr)pdafilehandle);
		}

		public static bool FileExist(string filename)
		{
			bool result;
			// OPEN_EXISTING fails for a missing file, so getting a usable handle shows the file
			// exists; that handle is closed straight away.
			int findex = CeCreateFile(filename, GENERIC_READ, 0, 0, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, 0);
			result = (findex != 0 && findex != INVALID_HANDLE_VALUE);
			if (result)
				CeCloseHandle((IntPtr)findex);
			return result;
		}

		public static void CopyFileFromPDA(string remotefile, string localfile)
		{
			int filehan = CeCreateFile(remotefile, GENERIC_READ, 0, 0, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, 0);
			if (filehan == 0 || filehan == INVALID_HANDLE_VALUE)
				throw new Exception("Error Opening Remote File : ");
			// The parent folder is created when the local file is missing; CreateDirectory does
			// nothing if the folder already exists.
			if (!File.Exists(localfile))
				System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(localfile));

			// FileMode.Create truncates an existing local file.
			FileStream fs = new FileStream(localfile, FileMode.Create);
			int filesize = CeGetFileSize((IntPtr)filehan, 0);
			byte[] fBuf = new byte[400096];
			int Bytes_Read = 400096;
			// Transfer Complete File
			while (Bytes_Read == 400096)
			{
				// The loop continues while a read fills the whole 400096-byte buffer. A
				// 500000-byte file is read as 400096 then 99904 bytes, and the short read ends the
				// loop. A size that is an exact multiple of the buffer ends with a read of 0
				// bytes.
				CeReadFile((IntPtr)filehan, fBuf, 400096, out Bytes_Read, 0);
				fs.Write(fBuf, 0, Bytes_Read);
			}

			CeCloseHandle((IntPtr)filehan);
			fs.Close();
		}

		public static uint OpenKey(uint hKey, string keyname)
		{
			if (InitRapi())
			{
				uint PhkResult = 0;
				// The session is ended before returning in both branches. The result is 0 on
				// failure or with no device, and a nonzero key handle on success.
				if (CeRegOpenKeyEx(hKey, keyname, 0, 0, ref PhkResult) == 0)
				{
					UninitRapi();
					return PhkResult;
				}
				else
				{
					UninitRapi();
					return 0;
				}
			}
			else
				return 0;
		}

		public static string ReadRegString(uint hKey, string valuename)
		{
			// Passes a 256-byte buffer, and the query overwrites Value_size with the byte count
			// returned, so a value over 256 bytes comes back as an empty string.
			int retType = 0;
			int Value_size = 256;
			byte[] Value = RegQueryValue(hKey, valuename, ref retType, ref Value_size);
			// The last two bytes are dropped as the UTF-16 terminator, so 12
			// bytes returned give 10 bytes of text.
			if(retType == REG_SZ && Value!=null && Value_size <= Value.Length)
				return PublicUnit.DefEncoding.GetString(Value, 0, Value_size - 2);
			else
				return String.Empty;
		}

		public static byte[] RegQueryValue(uint hKey, string valuename, ref int type, ref int size)
		{
			byte[] data = new byte[size];
			if (InitRapi())
			{
				// ref data[0] lets the native call write straight into the managed array. A size
				// of 0 makes the array empty, so data[0] throws IndexOutOfRangeException.
				if (CeRegQueryValueEx(hKey, valuename, IntPtr.Zero, ref type, ref data[0], ref size) == 0)
				{
					UninitRapi();
					return data;
				}
				else
				{
					UninitRapi();
					return null;
				}
			}
			else
				return null;
		}

		public static bool CloseKey(uint hKey)
		{
			// The else belongs to the inner if, so the session is ended whether or not the close
			// succeeds. True comes only from a successful close on a connected device.
			if (InitRapi())
				if (CeRegCloseKey(hKey) == 0)
				{
					UninitRapi();
					return true;
				}
				else
					UninitRapi();
			return false;
		}

		#region Modify
		public string[] GetFileListFromDevice(string cDirectory)
		{
			IntPtr findDataArray = new IntPtr(0);
			int foundCount = 0;
			// Asks for the attributes and names of the entries matching cDirectory; the native
			// call allocates one array of records and returns its address and count.
			CeFindAllFiles(cDirectory, FAF_ATTRIBUTES | FAF_NAME, ref foundCount, ref findDataArray);
			if (foundCount > 0)
			{
				System.Collections.ArrayList fileNames = new System.Collections.ArrayList();
				int remaining = foundCount;
				IntPtr current = findDataArray;
				// Attribute bit 16 marks a directory, which is skipped whatever other bits it has.
				int directoryAttribute = 16;
				// Walks the native array by the marshalled record size, copying each record into a
				// CE_FIND_DATA. Three entries of which one is a directory give two names.
				while (remaining > 0)
				{
					RAPI.CE_FIND_DATA findData = (RAPI.CE_FIND_DATA)System.Runtime.InteropServices.Marshal.PtrToStructure(current, typeof(RAPI.CE_FIND_DATA));
					if ((findData.dwFileAttributes & directoryAttribute) == 0)
					{
						fileNames.Add(findData.cFileName);
					}
					current = new IntPtr((current.ToInt32() + System.Runtime.InteropServices.Marshal.SizeOf(findData)));
					remaining = (remaining - 1);
				}
				// The native buffer is released on both paths, once the names have been copied
				// into managed strings.
				CeRapiFreeBuffer(findDataArray);
				string[] result = fileNames.ToArray(System.Type.GetType("System.String")) as string[];
				return result;
			}
			CeRapiFreeBuffer(findDataArray);
			// No entries yields an empty array rather than null.
			return new string[0];
		}
		#endregion			
	}
}
