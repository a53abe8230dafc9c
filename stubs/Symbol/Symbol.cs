// Stand-in for the handheld's barcode reader library (namespaces Symbol and Symbol.Barcode).
// There is no scan engine here: the scanner is a text file holding one barcode a line. While a
// read is pending, the next line appended to the file completes it, and ReadNotify is raised on
// the thread that created the reader (the UI thread), as the device raises it there.
// The file is /tmp/scanlink-scanner.txt, or the path in the environment variable
// SCANLINK_SCANNER_FILE. Lines already in the file when the process opens its first reader are
// not read; lines appended while no read is pending wait for the next read.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Symbol
{
    /// <summary>
    /// Outcome of a read.
    /// </summary>
    public enum Results
    {
        SUCCESS = 0
    }
}

namespace Symbol.Barcode
{
    /// <summary>
    /// One completed read: its outcome and the decoded text.
    /// </summary>
    public class ReaderData
    {
        private Results result;
        private string text;

        internal ReaderData(Results result, string text)
        {
            this.result = result;
            this.text = text;
        }

        public Results Result
        {
            get
            {
                return result;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }
    }

    /// <summary>
    /// The barcode reader. Read arms one read; the next barcode completes it, queues its
    /// ReaderData for GetNextReaderData and raises ReadNotify. CancelRead drops a pending read.
    /// </summary>
    public class Reader : IDisposable
    {
        public const string FileVariable = "SCANLINK_SCANNER_FILE";
        public const string DefaultFile = "/tmp/scanlink-scanner.txt";

        // How often a pending read looks for a new line, in milliseconds.
        private const int PollInterval = 100;

        // Byte offset of the next unread line, shared by every reader of the process, so a line
        // is read once. -1 until the first reader is made.
        private static long position = -1;
        private static readonly object positionLock = new object();

        private readonly string fileName;
        private readonly Queue readerData;
        private Timer timer;
        private bool pending;

        public event EventHandler ReadNotify;

        public Reader()
        {
            fileName = ScannerFile();
            readerData = new Queue();
            // A Windows Forms timer ticks on the thread that made it, so ReadNotify is raised on
            // the UI thread.
            timer = new Timer();
            timer.Interval = PollInterval;
            timer.Tick += new EventHandler(timer_Tick);
            lock (positionLock)
            {
                if (position < 0)
                {
                    position = FileLength(fileName);
                }
            }
        }

        /// <summary>
        /// The scanner file: $SCANLINK_SCANNER_FILE when set, otherwise /tmp/scanlink-scanner.txt.
        /// </summary>
        public static string ScannerFile()
        {
            string name = Environment.GetEnvironmentVariable(FileVariable);
            if (name == null || name.Length == 0)
            {
                name = DefaultFile;
            }
            return name;
        }

        /// <summary>
        /// Arms a read. A read already pending stays as it is.
        /// </summary>
        public void Read()
        {
            if (timer == null)
            {
                throw new ObjectDisposedException("Reader");
            }
            if (!pending)
            {
                pending = true;
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// Drops the pending read, if any; no ReadNotify follows.
        /// </summary>
        public void CancelRead()
        {
            pending = false;
            if (timer != null)
            {
                timer.Enabled = false;
            }
        }

        /// <summary>
        /// The oldest completed read not yet taken, or null when there is none.
        /// </summary>
        public ReaderData GetNextReaderData()
        {
            if (readerData.Count == 0)
            {
                return null;
            }
            return (ReaderData)readerData.Dequeue();
        }

        public void Dispose()
        {
            CancelRead();
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            readerData.Clear();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (!pending)
            {
                timer.Enabled = false;
                return;
            }
            string line = NextLine(fileName);
            if (line != null)
            {
                // The read is complete: a new one needs Read again.
                pending = false;
                timer.Enabled = false;
                readerData.Enqueue(new ReaderData(Results.SUCCESS, line));
                if (ReadNotify != null)
                {
                    ReadNotify(this, EventArgs.Empty);
                }
            }
        }

        private static long FileLength(string name)
        {
            FileInfo info = new FileInfo(name);
            if (!info.Exists)
            {
                return 0;
            }
            return info.Length;
        }

        /// <summary>
        /// Takes the next complete, non-empty line after the shared position, without its line
        /// end, and moves the position past it. Returns null when no complete line is there yet.
        /// A file shorter than the position has been started again, so it is read from the top.
        /// </summary>
        private static string NextLine(string name)
        {
            lock (positionLock)
            {
                if (!File.Exists(name))
                {
                    return null;
                }
                using (FileStream fs = new FileStream(name, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite | FileShare.Delete))
                {
                    if (fs.Length < position)
                    {
                        position = 0;
                    }
                    while (true)
                    {
                        fs.Seek(position, SeekOrigin.Begin);
                        MemoryStream lineBytes = new MemoryStream();
                        bool complete = false;
                        int b;
                        while ((b = fs.ReadByte()) >= 0)
                        {
                            if (b == '\n')
                            {
                                complete = true;
                                break;
                            }
                            lineBytes.WriteByte((byte)b);
                        }
                        if (!complete)
                        {
                            return null;
                        }
                        position = fs.Position;
                        string line = Encoding.UTF8.GetString(lineBytes.ToArray()).TrimEnd('\r');
                        if (line.Length > 0)
                        {
                            return line;
                        }
                    }
                }
            }
        }
    }
}
