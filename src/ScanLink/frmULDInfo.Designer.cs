namespace ScanLink
{
    partial class frmULDInfo
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lblULDInfo;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label lblULD;
        private MyTextBox txtULD;
        private System.Windows.Forms.Label lblSeal;
        private MyTextBox txtSeal;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.Label lblBatch;
        private System.Windows.Forms.Label lblLoad;
        private MyTextBox txtLoad;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmULDInfo));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblULDInfo = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.lblULD = new System.Windows.Forms.Label();
            this.txtULD = new MyTextBox();
            this.lblSeal = new System.Windows.Forms.Label();
            this.txtSeal = new MyTextBox();
            this.btnDone = new System.Windows.Forms.Button();
            this.lblBatch = new System.Windows.Forms.Label();
            this.lblLoad = new System.Windows.Forms.Label();
            this.txtLoad = new MyTextBox();
            this.SuspendLayout();
            // 
            // lblULDInfo
            // 
            resources.ApplyResources(this.lblULDInfo, "lblULDInfo");
            this.lblULDInfo.Name = "lblULDInfo";
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            // 
            // lblULD
            // 
            resources.ApplyResources(this.lblULD, "lblULD");
            this.lblULD.Name = "lblULD";
            // 
            // txtULD
            // 
            resources.ApplyResources(this.txtULD, "txtULD");
            this.txtULD.Name = "txtULD";
            this.txtULD.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtULD_KeyUp);
            // 
            // lblSeal
            // 
            resources.ApplyResources(this.lblSeal, "lblSeal");
            this.lblSeal.Name = "lblSeal";
            // 
            // txtSeal
            // 
            resources.ApplyResources(this.txtSeal, "txtSeal");
            this.txtSeal.Name = "txtSeal";
            this.txtSeal.TextChanged += new System.EventHandler(this.txtSeal_TextChanged);
            this.txtSeal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSeal_KeyUp);
            // 
            // btnDone
            // 
            resources.ApplyResources(this.btnDone, "btnDone");
            this.btnDone.Name = "btnDone";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // lblBatch
            // 
            resources.ApplyResources(this.lblBatch, "lblBatch");
            this.lblBatch.Name = "lblBatch";
            // 
            // lblLoad
            // 
            resources.ApplyResources(this.lblLoad, "lblLoad");
            this.lblLoad.Name = "lblLoad";
            // 
            // txtLoad
            // 
            resources.ApplyResources(this.txtLoad, "txtLoad");
            this.txtLoad.Name = "txtLoad";
            this.txtLoad.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtLoad_KeyUp);
            // 
            // frmULDInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.txtLoad);
            this.Controls.Add(this.lblLoad);
            this.Controls.Add(this.lblBatch);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.txtSeal);
            this.Controls.Add(this.lblSeal);
            this.Controls.Add(this.txtULD);
            this.Controls.Add(this.lblULD);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblULDInfo);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmULDInfo";
            this.Deactivate += new System.EventHandler(this.frmULDInfo_Deactivate);
            this.Load += new System.EventHandler(this.frmULDInfo_Load);
            this.Activated += new System.EventHandler(this.frmULDInfo_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmULDInfo_Closing);
            this.ResumeLayout(false);
        }
    }
}
