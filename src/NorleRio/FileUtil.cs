using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace NorleRio
{
	/// <summary>
	/// A text file of queued records, one a line, in the program's folder. Lines are appended with
	/// Add and walked with NextString, which gives each line's byte offset. Delete(offset) blanks
	/// that line in place (spaces over its characters), so the offsets of the other lines never
	/// change and NextString skips it. Truncate empties the file once every line is deleted.
	/// Several FileUtil objects may have the same file open at once (the UI thread appends while
	/// the background sender reads and deletes); every operation runs under one process-wide lock
	/// and writes straight through to the file.
	/// </summary>
	public class FileUtil
	{
		private static readonly object fileLock = new object();
		private static readonly Encoding encoding = new UTF8Encoding(false);

		private FileStream fs;
		private long position;		// where NextString reads next

		private FileUtil(string path)
		{
			fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		}

		/// <summary>
		/// Opens (creating when missing) the file name in the program's folder.
		/// </summary>
		public static FileUtil NewFileUtil(string name)
		{
			lock (fileLock)
			{
				return new FileUtil(Path.Combine(ApplicationPath(), name));
			}
		}

		/// <summary>
		/// The folder of the running program, without a trailing separator.
		/// </summary>
		public static string ApplicationPath()
		{
			return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		}

		/// <summary>
		/// Appends line as a new last line.
		/// </summary>
		public void Add(string line)
		{
			byte[] bytes = encoding.GetBytes(line + "\r\n");
			lock (fileLock)
			{
				fs.Seek(0, SeekOrigin.End);
				fs.Write(bytes, 0, bytes.Length);
				fs.Flush();
			}
		}

		/// <summary>
		/// Sets where NextString reads next, as FileStream.Seek does.
		/// </summary>
		public void Seek(long offset, SeekOrigin origin)
		{
			lock (fileLock)
			{
				position = fs.Seek(offset, origin);
			}
		}

		/// <summary>
		/// Reads the next line that is not deleted. offset is where the line starts, for Delete.
		/// Returns false at the end of the file (line null, offset -1).
		/// </summary>
		public bool NextString(out string line, out int offset)
		{
			lock (fileLock)
			{
				while (true)
				{
					long start = position;
					byte[] bytes = ReadLine(ref position);
					if (bytes == null)
					{
						line = null;
						offset = -1;
						return false;
					}
					string text = encoding.GetString(bytes);
					if (text.Trim(' ').Length > 0)
					{
						line = text;
						offset = (int)start;
						return true;
					}
				}
			}
		}

		/// <summary>
		/// Marks the line that starts at offset as deleted. An offset past the end changes nothing.
		/// </summary>
		public void Delete(int offset)
		{
			lock (fileLock)
			{
				long end = offset;
				byte[] bytes = ReadLine(ref end);
				if (bytes != null && bytes.Length > 0)
				{
					byte[] blank = new byte[bytes.Length];
					for (int i = 0; i < blank.Length; i++)
						blank[i] = (byte)' ';
					fs.Position = offset;
					fs.Write(blank, 0, blank.Length);
					fs.Flush();
				}
			}
		}

		/// <summary>
		/// Empties the file when every line in it is deleted; otherwise leaves it as it is, so the
		/// offsets of lines still queued stay valid.
		/// </summary>
		public void Truncate()
		{
			lock (fileLock)
			{
				long pos = 0;
				byte[] bytes;
				while ((bytes = ReadLine(ref pos)) != null)
				{
					if (encoding.GetString(bytes).Trim(' ').Length > 0)
						return;
				}
				fs.SetLength(0);
				fs.Flush();
				position = 0;
			}
		}

		public void Close()
		{
			lock (fileLock)
			{
				fs.Close();
			}
		}

		/// <summary>
		/// The bytes of the line starting at pos, without its line end ("\n" or "\r\n"); pos moves
		/// past the line end. null at the end of the file. Call with fileLock held.
		/// </summary>
		private byte[] ReadLine(ref long pos)
		{
			MemoryStream line = new MemoryStream();
			byte[] chunk = new byte[256];
			bool found = false;

			fs.Position = pos;
			while (!found)
			{
				int n = fs.Read(chunk, 0, chunk.Length);
				if (n <= 0)
					break;
				int i = Array.IndexOf(chunk, (byte)'\n', 0, n);
				if (i >= 0)
				{
					line.Write(chunk, 0, i);
					pos += i + 1;
					found = true;
				}
				else
				{
					line.Write(chunk, 0, n);
					pos += n;
				}
			}
			if (!found && line.Length == 0)
				return null;

			byte[] bytes = line.ToArray();
			if (bytes.Length > 0 && bytes[bytes.Length - 1] == (byte)'\r')
				Array.Resize(ref bytes, bytes.Length - 1);
			return bytes;
		}
	}
}
