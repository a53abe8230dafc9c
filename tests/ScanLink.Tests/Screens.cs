using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace ScanLink.Tests
{
    /// <summary>
    /// Works the modal screens and message boxes a handler opens. A WinForms timer made on the test
    /// thread ticks inside each screen's modal loop and looks at the newest open form: a message
    /// box is noted in Said as "caption: text" and answered (Yes where it asks, else OK); a screen
    /// given to On runs its steps once, posted to it so its own child screens are worked as well.
    /// Done throws again what failed in a step; a screen still open after a minute fails the test
    /// and every open screen is closed.
    /// </summary>
    internal sealed class Screens : IDisposable
    {
        public readonly List<string> Said = new List<string>();
        private readonly Dictionary<Type, Action<Form>> steps = new Dictionary<Type, Action<Form>>();
        private readonly List<Form> seen = new List<Form>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private readonly DateTime deadline = DateTime.Now.AddMinutes(1);
        private ExceptionDispatchInfo failure;

        public Screens()
        {
            timer.Interval = 50;
            timer.Tick += Tick;
            timer.Start();
        }

        public void On<T>(Action<T> step) where T : Form
        {
            steps[typeof(T)] = delegate (Form f) { step((T)f); };
        }

        public void Done()
        {
            timer.Stop();
            if (failure != null)
                failure.Throw();
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        private void Tick(object sender, EventArgs e)
        {
            if (Application.OpenForms.Count == 0)
                return;
            Form top = Application.OpenForms[Application.OpenForms.Count - 1];
            if (DateTime.Now > deadline)
            {
                Fail(new TimeoutException("Screen left open: " + top.GetType().Name + " " + top.Text));
                return;
            }
            if (!top.Visible || seen.Contains(top))
                return;
            seen.Add(top);
            if (top.GetType().Name == "MessageBoxForm")
            {
                Said.Add(top.Text + ": " + Ui.Get<string>(top, "msgbox_text"));
                top.DialogResult = (Ui.Get<MessageBoxButtons>(top, "msgbox_buttons") == MessageBoxButtons.YesNo) ? DialogResult.Yes : DialogResult.OK;
                return;
            }
            Action<Form> step;
            if (steps.TryGetValue(top.GetType(), out step))
            {
                top.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        step(top);
                    }
                    catch (Exception ex)
                    {
                        Fail(ex);
                    }
                });
            }
        }

        private void Fail(Exception ex)
        {
            if (failure == null)
                failure = ExceptionDispatchInfo.Capture(ex);
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                Application.OpenForms[i].DialogResult = DialogResult.Cancel;
        }
    }
}
