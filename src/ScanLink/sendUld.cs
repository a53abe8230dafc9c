/*
 * Owns the Worker and its thread. The constructor starts the upload loop at once, SetStatus
 * attaches the control and status bar for progress text, and ShutDown stops and joins the thread.
 */
using System.Threading;
using System.Windows.Forms;

namespace ScanLink
{
    class sendUld
    {
        #region Background Thread Code

        private Worker workerObject;
        private Thread workerThread;

        public sendUld()
        {
            workerObject = new Worker();
            workerThread = new Thread(new ThreadStart(workerObject.DoWork));
            workerThread.Start();
        }

        public void ShutDown()
        {
            workerObject.RequestStop();
            workerThread.Join();
        }

        public void SetStatus(Control parent, StatusBar statusBar)
		{
			workerObject._parent = parent;
			workerObject._statusBar = statusBar;
		}

        #endregion
		
        public bool AllSent
        {
            get{return workerObject.AllSent;}
        }
        public int NapTime
        {
            get{return workerObject.naptime;}
            set { workerObject.naptime = value; }
        }
    }
}
