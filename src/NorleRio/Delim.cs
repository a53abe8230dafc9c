/*
 * Reads a delimited text file line by line. Open sets the separator and opens the file, then each
 * ReadWords call returns one line's fields until the end of the file, where it closes both
 * streams.
 */
using System;

namespace NorleRio
{
	/// <summary>
	/// Summary description for Delim.
	/// </summary>
	class Delim
	{
		System.IO.FileStream fs;
		System.IO.StreamReader sr;
		string delimiter = "\t";

		public Delim()
		{
		}

		public bool Open(string fileName, string del)
		{
			bool ret = true;
			
			delimiter = del;
			try
			{
				fs = new System.IO.FileStream(fileName,
					System.IO.FileMode.Open, System.IO.FileAccess.Read);
				sr = new System.IO.StreamReader(fs);
			}
			catch
			{
				ret = false;
			}
			return ret;
		}
		public long FileSize
		{
			get
			{
				return fs.Length;
			}
		}
		public long FilePosition
		{
			get
			{
				return fs.Position;
			}
		}

		public bool ReadWords(out string[] words)
		{
			bool ret = false;
			string line;
			
			try
			{
				line = sr.ReadLine();
			}
			catch
			{
				line = null;
			}
			if(line!=null)
			{
				ret = true;
				// Each character of the delimiter string is a separator, so ",;" splits on either
				// one; double quotes are then trimmed only from the ends of each field.
				words = line.Split(delimiter.ToCharArray());
				for(int i=0;i<words.Length;i++)		// strip off quotes
					words[i] =  words[i].Trim(new char[]{'"'});
			}
			else
			{
				words = null;
				// Both streams are closed here, so FileSize and FilePosition must not be read
				// after ReadWords returns false.
				sr.Close();
				fs.Close();
			}
			return ret;
		}
	}
}
