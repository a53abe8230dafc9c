/*
 * Prompts for a password: OK sets DialogResult to OK only when the trimmed, upper-cased entry
 * equals a fixed string, and otherwise sounds an alarm and leaves the form open. Cancel returns
 * DialogResult.Cancel through the button's DialogResult property, and with ControlBox off these
 * two buttons are the way to leave the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScanLink
{
	public class frmAdminLogin : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lblAdminLogin;
        private System.Windows.Forms.Label lblEnter;
        private MyTextBox txtAdminPwd;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private Keypop keybd;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdminLogin));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblAdminLogin = new System.Windows.Forms.Label();
            this.lblEnter = new System.Windows.Forms.Label();
            this.txtAdminPwd = new ScanLink.MyTextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAdminLogin
            // 
            resources.ApplyResources(this.lblAdminLogin, "lblAdminLogin");
            this.lblAdminLogin.Name = "lblAdminLogin";
            // 
            // lblEnter
            // 
            resources.ApplyResources(this.lblEnter, "lblEnter");
            this.lblEnter.Name = "lblEnter";
            // 
            // txtAdminPwd
            // 
            resources.ApplyResources(this.txtAdminPwd, "txtAdminPwd");
            this.txtAdminPwd.Name = "txtAdminPwd";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // frmAdminLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtAdminPwd);
            this.Controls.Add(this.lblEnter);
            this.Controls.Add(this.lblAdminLogin);
            this.MinimizeBox = false;
            this.Name = "frmAdminLogin";
            this.ResumeLayout(false);

        }

        public frmAdminLogin()
        {
            InitializeComponent();
            keybd = new Keypop();
            keybd.Add(txtAdminPwd, "Admin Password", true);
        }

        /// <summary>
        /// Upper-casing before the comparison makes the match case-insensitive, and Trim ignores
        /// surrounding spaces.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (txtAdminPwd.Text.ToUpper().Trim() == "ADMIN_PASSWORD_PLACEHOLDER")
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                Global.PlayAlarm();
                MessageBox.Show("Password is invalid");
            }
        }
    }
}
