using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using NorleRio;

namespace ScanLink
{
    /// <summary>
    /// On-screen keyboard for text boxes. Add registers a box; double-clicking the box opens a
    /// popup keyboard that starts with the box's text. OK puts the typed text in the box and,
    /// when a callback was given, calls it with the text; Cancel leaves the box as it was.
    /// </summary>
    public class Keypop
    {
        public delegate void CallbackDelegate(string text);

        // The settings of each registered box, by box.
        private Hashtable boxes = new Hashtable();

        private class BoxSettings
        {
            public string Title;
            public bool Password;
            public bool LowerCaseAllowed;
            public CallbackDelegate Callback;
        }

        public Keypop()
        {
        }

        public void Add(MyTextBox box, string title)
        {
            Add(box, title, false, false, null);
        }

        /// <summary>
        /// password: the popup masks what is typed.
        /// </summary>
        public void Add(MyTextBox box, string title, bool password)
        {
            Add(box, title, password, false, null);
        }

        /// <summary>
        /// lowerCaseAllowed: the keyboard has lower case and punctuation (user name, URL);
        /// otherwise it has upper-case letters and digits only.
        /// </summary>
        public void Add(MyTextBox box, string title, bool password, bool lowerCaseAllowed)
        {
            Add(box, title, password, lowerCaseAllowed, null);
        }

        /// <summary>
        /// callback: called with the text after OK has put it in the box.
        /// </summary>
        public void Add(MyTextBox box, string title, bool password, bool lowerCaseAllowed, CallbackDelegate callback)
        {
            BoxSettings settings = new BoxSettings();
            settings.Title = title;
            settings.Password = password;
            settings.LowerCaseAllowed = lowerCaseAllowed;
            settings.Callback = callback;
            boxes[box] = settings;
            box.MyDoubleClick += new EventHandler(box_MyDoubleClick);
        }

        private void box_MyDoubleClick(object sender, EventArgs e)
        {
            MyTextBox box = (MyTextBox)sender;
            BoxSettings settings = (BoxSettings)boxes[box];
            string text = null;

            using (KeypopForm popup = new KeypopForm(settings.Title, settings.Password, settings.LowerCaseAllowed,
                box.Text, box.MaxLength))
            {
                Form owner = box.FindForm();
                DialogResult result;
                if (owner != null)
                {
                    result = popup.ShowDialog(owner);
                }
                else
                {
                    result = popup.ShowDialog();
                }
                if (result == DialogResult.OK)
                {
                    text = popup.EnteredText;
                }
            }

            if (text != null)
            {
                box.Text = text;
                box.SelectionStart = text.Length;
                if (settings.Callback != null)
                {
                    settings.Callback(text);
                }
            }
        }

        /// <summary>
        /// The popup: title, the text typed so far, the keys, OK and Cancel, in 240 pixels of
        /// width for the handheld's screen.
        /// </summary>
        private class KeypopForm : Form
        {
            private const string KeyShift = "Shift";
            private const string KeySpace = "Space";
            private const string KeyDelete = "Del";
            private const string KeyClear = "Clr";

            private Label lblTitle;
            private TextBox txtEntry;
            private SIPControl sip;
            private Button btnOK;
            private Button btnCancel;
            private bool lowerCaseAllowed;
            private bool shifted;

            public KeypopForm(string title, bool password, bool lowerCaseAllowed, string text, int maxLength)
            {
                this.lowerCaseAllowed = lowerCaseAllowed;
                // The caption is set before the client size: a form without a control box has a
                // title bar only when it has a caption, and adding one later keeps the outer size.
                Text = title;
                InitializeComponent();
                lblTitle.Text = title;
                if (password)
                {
                    txtEntry.PasswordChar = '*';
                }
                if (!lowerCaseAllowed)
                {
                    // Keys typed on a hardware keyboard come out upper case as well.
                    txtEntry.CharacterCasing = CharacterCasing.Upper;
                }
                txtEntry.MaxLength = maxLength;
                txtEntry.Text = text;
                txtEntry.SelectionStart = txtEntry.Text.Length;
                AddKeys();
            }

            public string EnteredText
            {
                get
                {
                    return txtEntry.Text;
                }
            }

            private void InitializeComponent()
            {
                this.lblTitle = new System.Windows.Forms.Label();
                this.txtEntry = new System.Windows.Forms.TextBox();
                this.sip = new NorleRio.SIPControl();
                this.btnOK = new System.Windows.Forms.Button();
                this.btnCancel = new System.Windows.Forms.Button();
                this.SuspendLayout();
                // 
                // lblTitle
                // 
                this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
                this.lblTitle.Location = new System.Drawing.Point(4, 4);
                this.lblTitle.Name = "lblTitle";
                this.lblTitle.Size = new System.Drawing.Size(232, 18);
                // 
                // txtEntry
                // 
                this.txtEntry.Location = new System.Drawing.Point(4, 24);
                this.txtEntry.Name = "txtEntry";
                this.txtEntry.Size = new System.Drawing.Size(232, 21);
                // 
                // sip
                // 
                this.sip.Location = new System.Drawing.Point(0, 50);
                this.sip.Name = "sip";
                this.sip.Size = new System.Drawing.Size(240, 107);
                this.sip.ButtonClick += new NorleRio.ButtonClickEventHandler(this.sip_ButtonClick);
                // 
                // btnOK
                // 
                this.btnOK.Location = new System.Drawing.Point(20, 162);
                this.btnOK.Name = "btnOK";
                this.btnOK.Size = new System.Drawing.Size(90, 26);
                this.btnOK.Text = "OK";
                this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
                // 
                // btnCancel
                // 
                this.btnCancel.Location = new System.Drawing.Point(130, 162);
                this.btnCancel.Name = "btnCancel";
                this.btnCancel.Size = new System.Drawing.Size(90, 26);
                this.btnCancel.Text = "Cancel";
                this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                // 
                // KeypopForm
                // 
                this.AcceptButton = this.btnOK;
                this.CancelButton = this.btnCancel;
                this.ControlBox = false;
                this.Controls.Add(this.btnCancel);
                this.Controls.Add(this.btnOK);
                this.Controls.Add(this.sip);
                this.Controls.Add(this.txtEntry);
                this.Controls.Add(this.lblTitle);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.ClientSize = new System.Drawing.Size(240, 194);
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "KeypopForm";
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.ResumeLayout(false);
            }

            /// <summary>
            /// Keys are 20 pixels square with 1 between them. The full keyboard has eleven to a
            /// row (digits, letters, punctuation for user names and URLs, Shift and Space); the
            /// upper-case one has digits and the letters in keyboard order. Both end with Del and
            /// Clr.
            /// </summary>
            private void AddKeys()
            {
                if (lowerCaseAllowed)
                {
                    sip.Rows.Add(new ButtonRow(new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "-" }, 4, 0));
                    sip.Rows.Add(new ButtonRow(new string[] { "q", "w", "e", "r", "t", "y", "u", "i", "o", "p", "/" }, 4, 21));
                    sip.Rows.Add(new ButtonRow(new string[] { "a", "s", "d", "f", "g", "h", "j", "k", "l", ":", "_" }, 4, 42));
                    sip.Rows.Add(new ButtonRow(new string[] { "z", "x", "c", "v", "b", "n", "m", ".", "@", "?", "=" }, 4, 63));
                    ButtonRow shiftRow = new ButtonRow(new string[] { KeyShift }, 4, 84);
                    shiftRow.ButtonWidth = 50;
                    sip.Rows.Add(shiftRow);
                    ButtonRow spaceRow = new ButtonRow(new string[] { KeySpace }, 55, 84);
                    spaceRow.ButtonWidth = 90;
                    sip.Rows.Add(spaceRow);
                }
                else
                {
                    sip.Rows.Add(new ButtonRow(new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" }, 15, 0));
                    sip.Rows.Add(new ButtonRow(new string[] { "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P" }, 15, 21));
                    sip.Rows.Add(new ButtonRow(new string[] { "A", "S", "D", "F", "G", "H", "J", "K", "L" }, 25, 42));
                    sip.Rows.Add(new ButtonRow(new string[] { "Z", "X", "C", "V", "B", "N", "M" }, 35, 63));
                }
                ButtonRow editRow = new ButtonRow(new string[] { KeyDelete, KeyClear }, 146, 84);
                editRow.ButtonWidth = 42;
                sip.Rows.Add(editRow);
            }

            private void sip_ButtonClick(object sender, ButtonClickEventArgs e)
            {
                string key = e.Button.Text;
                string text = txtEntry.Text;

                if (key == KeyShift)
                {
                    ShiftLetters();
                    return;
                }
                if (key == KeyDelete)
                {
                    if (text.Length > 0)
                    {
                        text = text.Substring(0, text.Length - 1);
                    }
                }
                else if (key == KeyClear)
                {
                    text = "";
                }
                else
                {
                    if (key == KeySpace)
                    {
                        key = " ";
                    }
                    // MaxLength 0 means no limit.
                    if (txtEntry.MaxLength == 0 || text.Length + key.Length <= txtEntry.MaxLength)
                    {
                        text = text + key;
                    }
                }
                txtEntry.Text = text;
                txtEntry.SelectionStart = text.Length;
            }

            /// <summary>
            /// Shift switches the letter keys between lower and upper case until pressed again.
            /// </summary>
            private void ShiftLetters()
            {
                shifted = !shifted;
                foreach (ButtonRow row in sip.Rows)
                {
                    foreach (KeyButton button in row.Buttons)
                    {
                        if (button.Text.Length == 1 && Char.IsLetter(button.Text[0]))
                        {
                            button.Text = shifted ? button.Text.ToUpper() : button.Text.ToLower();
                        }
                    }
                }
                sip.Invalidate();
            }
        }
    }
}
