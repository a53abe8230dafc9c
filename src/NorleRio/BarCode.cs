using System;

namespace NorleRio
{
	/// <summary>
	/// The scan screens' barcode reader. InitReader opens the reader and arms a read; each
	/// completed read raises the handler once, and the handler arms the next one with StartRead.
	/// The reader raises its notice on the thread that opened it, so the handler runs on the UI
	/// thread and may touch controls.
	/// </summary>
	public class BarCode
	{
		private Symbol.Barcode.Reader myReader;
		private EventHandler readHandler;

		public BarCode()
		{
		}

		/// <summary>
		/// The open reader, or null after ShutDown.
		/// </summary>
		public Symbol.Barcode.Reader MyReader
		{
			get
			{
				return myReader;
			}
		}

		/// <summary>
		/// Opens the reader (once) and arms a read that raises handler. Call it on the UI thread.
		/// </summary>
		public void InitReader(EventHandler handler)
		{
			if (myReader == null)
			{
				myReader = new Symbol.Barcode.Reader();
			}
			StartRead(handler);
		}

		/// <summary>
		/// Arms the next read, raising handler when it completes. handler replaces the previous
		/// one, so a read raises one call. Does nothing while the reader is shut down: a form
		/// re-activated before it calls InitReader again must not reopen it.
		/// </summary>
		public void StartRead(EventHandler handler)
		{
			if (myReader == null)
			{
				return;
			}
			if (readHandler != null)
			{
				myReader.ReadNotify -= readHandler;
			}
			readHandler = handler;
			myReader.ReadNotify += readHandler;
			myReader.Read();
		}

		/// <summary>
		/// Drops the pending read; the reader stays open for the next StartRead.
		/// </summary>
		public void StopRead()
		{
			if (myReader != null)
			{
				myReader.CancelRead();
			}
		}

		/// <summary>
		/// Drops the pending read and closes the reader. Safe to call more than once.
		/// </summary>
		public void ShutDown()
		{
			if (myReader != null)
			{
				StopRead();
				if (readHandler != null)
				{
					myReader.ReadNotify -= readHandler;
					readHandler = null;
				}
				myReader.Dispose();
				myReader = null;
			}
		}
	}
}
