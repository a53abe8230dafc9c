using System;
using System.Windows.Forms;
using NorleRio;
using Symbol.Barcode;

namespace ScanLink
{
    /// <summary>
    /// Runs the main form on the MTA thread that the barcode reader callbacks expect.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            Application.Run(new ScanLink.frmMain());
        }

    }
}
