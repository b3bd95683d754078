/*
 * Stores and reads ID-tagged data blocks in one file that begins with an ASCII mark string. After
 * the mark, each block is a 2-byte marker, a 2-byte ID, a 4-byte length and the data, all
 * little-endian. One FileStream stays open between calls, and filestatus records whether FileRead
 * (existing file, mark checked) or FileNew (file recreated, mark written) opened it. Switching
 * mode closes and reopens the stream, and Close releases it.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace Evravel.SelvaRo
{
	public class FileAccess
	{
		//Block类型
		private enum BlockType
		{
			BT_Unknow = 0,
			BT_Binary = 1,
			BT_string = 2
		}
		/// <summary>
		/// Lets FileRead and FileNew skip reopening when the stream is already in the wanted mode.
		/// </summary>
		private enum FileStatus
		{
			FS_Unknow = 0,
			FS_Read = 1,
			FS_Write = 2
		}
		/// <summary>
		/// Written as bytes FE FF before every block and checked when GetBlock scans.
		/// </summary>
		private const ushort blockMark = 65534;
		private const int blockMarkLen = 2;
		/// <summary>
		/// Also the size of FileRead's mark buffer, so the constructor's length check keeps the
		/// mark within it.
		/// </summary>
		private const short MARK_MAX_LEN = 255;
		private const string ERR_FILE_MARK_ERROR = "File Mark Error";

		private string fileName;
        private string mark;
        private FileStatus filestatus;
        public FileStream filestream;
        private byte[] bm;

		public FileAccess(string filename, string mark)		
		{
			if (mark.Length > MARK_MAX_LEN)			
			{
				throw new Exception("Inner Error! File mark too long!");
			}
			fileName = filename;
			this.mark = mark;
			filestatus = FileStatus.FS_Unknow;

			//如果路径不存在，创建之

			if (filename== "" ||filename==string.Empty) return;

			// Only the parent folder is created here; the file itself is untouched until FileRead
			// or FileNew.
			string path = Path.GetDirectoryName(filename);
			if (!Directory.Exists(path))			
			{
				Directory.CreateDirectory(path);
			}
			
		}

		//获取文件的MD5值
		public static string GetMD5Hash(string filename)	
		{
			// Reads the whole file into one buffer sized from FileInfo.Length; BitConverter gives
			// text like "0A-1B", and removing the dashes yields "0A1B", so the result is 32
			// uppercase hex digits.
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();		
						
			FileInfo fi = new FileInfo(filename);			
			long size=fi.Length;						
		
			FileStream fs=new FileStream(filename,FileMode.Open);
			
			byte[] content=new byte[size];
			fs.Read(content,0,content.Length);
			fs.Close();						
			
			byte[] hash=md5.ComputeHash(content);

			String MD5file = BitConverter.ToString(hash);			
			MD5file = MD5file.Replace("-", "");			

			return MD5file;		
		}

		/// <summary>
		/// Hashes the open stream from its current position to its end, so the result depends on
		/// where earlier reads or writes left it.
		/// </summary>
		public string SetMD5Hash()	
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();		

			byte[] hash=md5.ComputeHash(filestream);

			String MD5file = BitConverter.ToString(hash);			
			MD5file = MD5file.Replace("-", "");

			return MD5file;		
		}



		/// <summary>
		/// Compares each byte read to the code of the matching mark character; a short read or any
		/// mismatch resets the state and throws. When already in read mode it returns without
		/// moving the position, which is why GetBlock seeks afterward.
		/// </summary>
		public void FileRead()		
		{
			byte[] buff = new byte[MARK_MAX_LEN];

			if (filestatus == FileStatus.FS_Read)			
			{
				return;
			}

			if (filestream != null)
			{
				filestream.Close();
			}
			filestream = new FileStream(fileName, FileMode.Open);

			filestream.Seek(0, SeekOrigin.Begin);			
			bool markok;
			if (filestream.Read(buff, 0, mark.Length) != mark.Length)			
			{
				markok = false;
			}
			else
			{
				markok = true;
				for (int i = 0; i < mark.Length; i++)			
				{
					if (mark[i] != buff[i])				
					{
						markok = false;
						break;
					}
				}
			}
			if (markok)
			{
				filestatus = FileStatus.FS_Read;
				//此处不关闭fileStream
				return;
			}
			filestatus = FileStatus.FS_Unknow;
			throw new Exception(ERR_FILE_MARK_ERROR);
		}

		/// <summary>
		/// FileMode.Create discards any earlier contents before the mark is written. Returning
		/// early in write mode lets repeated AddBlock calls append instead of truncating.
		/// </summary>
		public void FileNew()		
		{
			if (filestatus == FileStatus.FS_Write)			
			{
				return;
			}

			if (filestream != null)
			{
				filestream.Close();
			}
			filestream = new FileStream(fileName, FileMode.Create);

			byte[] buff = System.Text.Encoding.ASCII.GetBytes(mark);
			filestream.Write(buff, 0, buff.Length);

			filestatus = FileStatus.FS_Write;
			//此处不关闭filestream
		}

		public void AddBlock(ushort blockID, string block)		
		{
			// Stored as DefEncoding bytes, which the string overload of GetBlock decodes.
			byte[] buff = PublicUnit.DefEncoding.GetBytes(block);
			AddBlock(blockID, buff);
		}

		public void AddBlock(ushort blockID, byte[] block)		
		{			
			// If the file was last opened for reading or not at all, this starts a new file
			// holding only the mark.
			FileNew();

			filestream.Seek(0, SeekOrigin.End);
			
			// Example: ID 3 with 4 data bytes writes FE FF, 03 00, 04 00 00 00 and then the data,
			// an 8-byte header plus 4.
			filestream.Write(ConvertToBytes(blockMark), 0, blockMarkLen);
			filestream.Write(ConvertToBytes(blockID), 0, 2);		
			filestream.Seek(0, SeekOrigin.End);
			filestream.Write(ConvertToBytes(block.Length), 0, 4);	
           filestream.Write(block, 0, block.Length);

		}

		public void Close()		
		{
			filestream.Close();
			filestatus = FileStatus.FS_Unknow;
		}


		/// <summary>
		/// Low byte first: 0x1234 gives {0x34, 0x12}.
		/// </summary>
		public byte[] ConvertToBytes(ushort num)		
		{		
			byte[] buff;		
			buff = new byte[2];
			buff[0] = (byte)num;
			buff[1] = (byte)(num >> 8);
			return buff;
		}

		/// <summary>
		/// Low byte first: 300 gives {0x2C, 0x01, 0x00, 0x00}.
		/// </summary>
		public byte[] ConvertToBytes(int num)		
		{			
			byte[] buff;
			buff = new byte[4];
			buff[0] = (byte)num;
			buff[1] = (byte)(num >> 8);
			buff[2] = (byte)(num >> 16);
			buff[3] = (byte)(num >> 24);
			return buff;
		}

        public bool BytesContentEqual(byte[] b1, byte[] b2)
        {
            if (b1.Length != b2.Length)
            {
                return false;
            }
            for (int i = 0; i < b1.Length; i++)
            {
                if (b1[i] != b2[i])
                {
                    return false;
                }
            }
            return true;
        }

		public string GetBlock(ushort blockID)		
		{
			byte[] data = GetBlock(blockID, false);	
			if (data == null)
			{
				return null;
			}
			return PublicUnit.DefEncoding.GetString(data, 0, data.Length);
		}

		/// <summary>
		/// Scans from just after the mark and returns the first block whose ID matches, so a later
		/// duplicate is never reached. Other blocks are skipped by seeking past their length. A
		/// header cut short returns null, and a missing block marker throws the mark error.
		/// </summary>
		public byte[] GetBlock(ushort blockID, bool tobyte)		
		{	
		
			byte[] buff = new byte[4];
            byte[] bID = new byte[2];

			FileRead();				
			filestream.Seek(mark.Length, SeekOrigin.Begin);

			while (filestream.Read(bID, 0, blockMarkLen) == blockMarkLen)			
			{
				bm = ConvertToBytes(blockMark);				
				if (!BytesContentEqual(bm, bID))				
				{
					throw new Exception(ERR_FILE_MARK_ERROR);
				}

				byte[] intID = new byte[2];
				if (filestream.Read(intID, 0, blockMarkLen) != blockMarkLen)				
				{
					return null;
				}
				buff =new byte[4];
				if (filestream.Read(buff, 0, 4) != 4)				
				{
					return null;
				}
				int cur = BitConverter.ToInt32(buff, 0);

				if (BytesContentEqual(intID, ConvertToBytes(blockID)))				
				{
					if (blockID > 0)					
					{
						byte[] curbuff = new byte[cur];
                        filestream.Read(curbuff, 0, cur);
						return curbuff;
					}
				}
				else				
				{
					filestream.Seek(cur, SeekOrigin.Current);
				}
			}
			return null;		
		}
	}
}
