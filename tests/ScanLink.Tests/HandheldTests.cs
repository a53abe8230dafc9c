using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace ScanLink.Tests
{
    /// <summary>
    /// The handheld's own jobs through the program's forms on the real X display: typing (keys
    /// sent through XTest, the replay through coredll's keybd_event), a scan through the reader
    /// stand-in's file, the on-screen keyboard opened by a real double-click, and the locale
    /// button.
    /// </summary>
    [Collection("App")]
    public class HandheldTests
    {
        private const string Track = "1Z999AA10123456784";
        private const int RTLD_NOW_GLOBAL = 0x102;

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string file, int mode);

        /// <summary>
        /// The test host runs shadow copies of the assemblies, away from libcoredll.so, so the
        /// program's coredll.dll calls would not find it by its bare name. Loaded here from the
        /// test's own folder, it is found by its soname.
        /// </summary>
        public HandheldTests()
        {
            Assert.True(dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libcoredll.so"), RTLD_NOW_GLOBAL) != IntPtr.Zero, "libcoredll.so");
        }

        [Fact]
        public void TypedLowerCaseComesBackUpperCaseInTheTrackingBox()
        {
            using (ScanScreen screen = new ScanScreen())
            {
                MyTextBox box = screen.Box;
                screen.Focus();
                string typed = Track.ToLower();
                for (int i = 0; i < typed.Length; i++)
                {
                    // One key at a time, as a hand types: the replay of a letter has to arrive
                    // before the next key is pressed.
                    XInput.Key(typed[i]);
                    Assert.True(Ui.Until(delegate { return box.Text.Length == i + 1; }, 3000), "after '" + typed[i] + "': " + box.Text);
                }
                Assert.Equal(Track, box.Text);
            }
        }

        [Fact]
        public void ALineInTheScannerFileAddsTheParcelOnScanUld()
        {
            using (ScanScreen screen = new ScanScreen())
            {
                File.AppendAllText(Symbol.Barcode.Reader.ScannerFile(), Track + "\n");
                Assert.True(Ui.Until(delegate { return screen.Scans.Items.Count == 1; }, 5000), "no scan arrived");
                Assert.Equal(Track, screen.Scans.Items[0]);
                Assert.Equal("", screen.Box.Text);
                Assert.Equal(1, screen.Rows(Track));
            }
        }

        [Fact]
        public void DoubleClickOpensTheKeyboardAndOkSubmitsTheScan()
        {
            using (ScanScreen screen = new ScanScreen())
            {
                screen.Focus();
                screen.Box.Text = Track.Substring(0, Track.Length - 1);
                string seen = null;
                int step = 0;
                Stopwatch clock = Stopwatch.StartNew();
                using (System.Windows.Forms.Timer keys = new System.Windows.Forms.Timer())
                {
                    // Ticks inside the keyboard's modal loop: taps the missing digit, then OK.
                    keys.Interval = 100;
                    keys.Tick += delegate
                    {
                        Form popup = Pump.Open("KeypopForm");
                        if (popup == null)
                            return;
                        TextBox entry = Ui.Get<TextBox>(popup, "txtEntry");
                        if (clock.ElapsedMilliseconds > 10000)
                        {
                            popup.DialogResult = DialogResult.Cancel;
                        }
                        else if (step == 0)
                        {
                            seen = entry.Text;
                            XInput.Click(Key(Ui.Get<NorleRio.SIPControl>(popup, "sip"), "4"), 1);
                            step = 1;
                        }
                        else if (step == 1 && entry.Text == Track)
                        {
                            XInput.Click(Ui.Get<Button>(popup, "btnOK"), 1);
                            step = 2;
                        }
                    };
                    keys.Start();
                    XInput.Click(screen.Box, 2);
                    Assert.True(Ui.Until(delegate { return screen.Scans.Items.Count == 1; }, 15000), "not submitted, step " + step);
                }
                Assert.Equal(Track.Substring(0, Track.Length - 1), seen);
                Assert.Equal(Track, screen.Scans.Items[0]);
                Assert.Equal(1, screen.Rows(Track));
            }
        }

        [Fact]
        public void LocaleButtonSetsLcid3084ShowsItAndReturns()
        {
            using (NlsKeys keys = new NlsKeys())
            using (frmAbout about = new frmAbout())
            using (Screens screens = new Screens())
            {
                about.Show();
                Ui.Until(delegate { return false; }, 300);
                Ui.Get<Button>(about, "button1").PerformClick();
                screens.Done();
                about.Close();
                Assert.Equal(new string[] { ": lcid 3084" }, screens.Said);
                Assert.Equal(3084u, keys.Read("nls", "DefaultLCID"));
                Assert.Equal(850u, keys.Read("nls", "DefaultACP"));
                Assert.Equal(3084u, keys.Read(@"nls\overrides", "LCID"));
            }
        }

        /// <summary>
        /// The middle of the on-screen key labelled text, in screen coordinates.
        /// </summary>
        private static System.Drawing.Point Key(NorleRio.SIPControl sip, string text)
        {
            foreach (NorleRio.ButtonRow row in sip.Rows)
                foreach (NorleRio.KeyButton key in row.Buttons)
                    if (key.Text == text)
                        return sip.PointToScreen(new System.Drawing.Point(key.Left + key.Width / 2, key.Top + key.Height / 2));
            throw new InvalidOperationException("no key " + text);
        }

        /// <summary>
        /// frmScanULD shown on a container of a batch sort of its own, as frmULDInfo opens it.
        /// Dispose closes it (its Closing shuts the reader down), then ends the sort, which removes
        /// the container's rows and puts the batch flags back.
        /// </summary>
        private sealed class ScanScreen : IDisposable
        {
            private const string UldNumber = "ZBHH01";
            private const string Seal = "SC1234567895";
            private readonly BatchSort sort = new BatchSort();
            public readonly frmScanULD Form = new frmScanULD();

            public ScanScreen()
            {
                Form.uld = sort.Uld(UldNumber, Seal);
                Form.Show();
                // Lets the window map before anything is sent to it.
                Ui.Until(delegate { return false; }, 500);
            }

            public MyTextBox Box
            {
                get { return Ui.Get<MyTextBox>(Form, "txtTrackNo"); }
            }

            public ListBox Scans
            {
                get { return Ui.Get<ListBox>(Form, "lstScans"); }
            }

            /// <summary>
            /// Clicks into the tracking box, as a user does before typing.
            /// </summary>
            public void Focus()
            {
                MyTextBox box = Box;
                for (int attempt = 0; attempt < 3 && !box.Focused; attempt++)
                {
                    XInput.Click(box, 1);
                    Ui.Until(delegate { return box.Focused; }, 1000);
                }
                Assert.True(box.Focused, "the tracking box has no focus");
                // A second click closer than the double-click time would open the keyboard.
                Ui.Until(delegate { return false; }, 600);
            }

            public int Rows(string track)
            {
                return Ui.Rows("SELECT * FROM pkgs WHERE uldnum='" + UldNumber + "' AND sealnum='" + Seal + "' AND tracknum='" + track + "' AND addp=1 AND remp=0");
            }

            public void Dispose()
            {
                Form.Close();
                Form.Dispose();
                sort.Dispose();
            }
        }

        /// <summary>
        /// HKLM\nls and nls\overrides as the start provides them; Dispose puts back the values the
        /// locale button writes, and removes the keys when they were not there before.
        /// </summary>
        private sealed class NlsKeys : IDisposable
        {
            private static readonly string[][] Values = new string[][]
            {
                new string[] { "nls", "DefaultLCID" }, new string[] { "nls", "DefaultACP" }, new string[] { @"nls\overrides", "LCID" }
            };
            private readonly bool existed;
            private readonly object[] old = new object[3];

            public NlsKeys()
            {
                using (RegistryKey nls = Registry.LocalMachine.OpenSubKey("nls"))
                    existed = nls != null;
                for (int i = 0; i < Values.Length; i++)
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Values[i][0]))
                        old[i] = key.GetValue(Values[i][1]);
            }

            public uint Read(string key, string name)
            {
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key))
                    return Convert.ToUInt32(k.GetValue(name));
            }

            public void Dispose()
            {
                if (!existed)
                {
                    Registry.LocalMachine.DeleteSubKeyTree("nls");
                    return;
                }
                for (int i = 0; i < Values.Length; i++)
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Values[i][0]))
                    {
                        if (old[i] == null)
                            key.DeleteValue(Values[i][1], false);
                        else
                            key.SetValue(Values[i][1], old[i]);
                    }
            }
        }

        private static class Pump
        {
            /// <summary>
            /// The visible open form whose type is named name, or null.
            /// </summary>
            public static Form Open(string name)
            {
                foreach (Form form in Application.OpenForms)
                    if (form.Visible && form.GetType().Name == name)
                        return form;
                return null;
            }
        }

        /// <summary>
        /// Keys and clicks sent to the X display as real input, through the XTest extension.
        /// </summary>
        private static class XInput
        {
            private static IntPtr display;

            [DllImport("libX11.so.6")]
            private static extern IntPtr XOpenDisplay(IntPtr name);

            [DllImport("libX11.so.6")]
            private static extern int XFlush(IntPtr display);

            [DllImport("libX11.so.6")]
            private static extern byte XKeysymToKeycode(IntPtr display, UIntPtr keysym);

            [DllImport("libXtst.so.6")]
            private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, int isPress, UIntPtr delay);

            [DllImport("libXtst.so.6")]
            private static extern int XTestFakeButtonEvent(IntPtr display, uint button, int isPress, UIntPtr delay);

            [DllImport("libXtst.so.6")]
            private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);

            private static IntPtr Display()
            {
                if (display == IntPtr.Zero)
                    display = XOpenDisplay(IntPtr.Zero);
                Assert.True(display != IntPtr.Zero, "no X display");
                return display;
            }

            /// <summary>
            /// Presses and lets go of the key of a digit or a lower-case letter (their keysyms are
            /// their ASCII codes), without Shift.
            /// </summary>
            public static void Key(char c)
            {
                IntPtr d = Display();
                uint code = XKeysymToKeycode(d, new UIntPtr(c));
                XTestFakeKeyEvent(d, code, 1, UIntPtr.Zero);
                XTestFakeKeyEvent(d, code, 0, UIntPtr.Zero);
                XFlush(d);
            }

            public static void Click(Control control, int times)
            {
                Click(control.PointToScreen(new System.Drawing.Point(control.Width / 2, control.Height / 2)), times);
            }

            public static void Click(System.Drawing.Point at, int times)
            {
                IntPtr d = Display();
                XTestFakeMotionEvent(d, -1, at.X, at.Y, UIntPtr.Zero);
                for (int i = 0; i < times; i++)
                {
                    XTestFakeButtonEvent(d, 1, 1, UIntPtr.Zero);
                    XTestFakeButtonEvent(d, 1, 0, UIntPtr.Zero);
                }
                XFlush(d);
            }
        }
    }
}
