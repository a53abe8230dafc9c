namespace ScanLink
{
    partial class frmRemove
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRemove));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.lblRemoveFromULD = new System.Windows.Forms.Label();
            this.lblMovement = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.lblULD = new System.Windows.Forms.Label();
            this.lblCloseBy = new System.Windows.Forms.Label();
            this.txtScan = new ScanLink.MyTextBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lblRecentScans = new System.Windows.Forms.Label();
            this.lstScans = new System.Windows.Forms.ListBox();
            this.btnULDCount = new System.Windows.Forms.Button();
            this.lblBatch = new System.Windows.Forms.Label();
            this.lblLoad = new System.Windows.Forms.Label();
            this.lblSortType = new System.Windows.Forms.Label();
            this.lblSeal = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblRemoveFromULD
            // 
            resources.ApplyResources(this.lblRemoveFromULD, "lblRemoveFromULD");
            this.lblRemoveFromULD.ForeColor = System.Drawing.Color.Red;
            this.lblRemoveFromULD.Name = "lblRemoveFromULD";
            // 
            // lblMovement
            // 
            resources.ApplyResources(this.lblMovement, "lblMovement");
            this.lblMovement.Name = "lblMovement";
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
            // lblCloseBy
            // 
            resources.ApplyResources(this.lblCloseBy, "lblCloseBy");
            this.lblCloseBy.Name = "lblCloseBy";
            // 
            // txtScan
            // 
            resources.ApplyResources(this.txtScan, "txtScan");
            this.txtScan.Name = "txtScan";
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lblRecentScans
            // 
            resources.ApplyResources(this.lblRecentScans, "lblRecentScans");
            this.lblRecentScans.Name = "lblRecentScans";
            // 
            // lstScans
            // 
            this.lstScans.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.lstScans, "lstScans");
            this.lstScans.Name = "lstScans";
            // 
            // btnULDCount
            // 
            resources.ApplyResources(this.btnULDCount, "btnULDCount");
            this.btnULDCount.Name = "btnULDCount";
            this.btnULDCount.Click += new System.EventHandler(this.btnULDCount_Click);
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
            // lblSortType
            // 
            resources.ApplyResources(this.lblSortType, "lblSortType");
            this.lblSortType.Name = "lblSortType";
            // 
            // lblSeal
            // 
            resources.ApplyResources(this.lblSeal, "lblSeal");
            this.lblSeal.Name = "lblSeal";
            // 
            // lblTotal
            // 
            resources.ApplyResources(this.lblTotal, "lblTotal");
            this.lblTotal.Name = "lblTotal";
            // 
            // lblCount
            // 
            resources.ApplyResources(this.lblCount, "lblCount");
            this.lblCount.Name = "lblCount";
            // 
            // frmRemove
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lblSeal);
            this.Controls.Add(this.lblSortType);
            this.Controls.Add(this.lblLoad);
            this.Controls.Add(this.btnULDCount);
            this.Controls.Add(this.lstScans);
            this.Controls.Add(this.lblRecentScans);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.txtScan);
            this.Controls.Add(this.lblCloseBy);
            this.Controls.Add(this.lblULD);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblMovement);
            this.Controls.Add(this.lblRemoveFromULD);
            this.Controls.Add(this.lblBatch);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblTotal);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmRemove";
            this.Deactivate += new System.EventHandler(this.frmRemove_Deactivate);
            this.Load += new System.EventHandler(this.frmRemove_Load);
            this.Activated += new System.EventHandler(this.frmRemove_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmRemove_Closing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.Label lblRemoveFromULD;
        public System.Windows.Forms.Label lblMovement;
        private System.Windows.Forms.Button btnExit;
        public System.Windows.Forms.Label lblULD;
        public System.Windows.Forms.Label lblCloseBy;
        private MyTextBox txtScan;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label lblRecentScans;
        private System.Windows.Forms.ListBox lstScans;
        private System.Windows.Forms.Button btnULDCount;
        private System.Windows.Forms.Label lblBatch;
        private System.Windows.Forms.Label lblLoad;
        private System.Windows.Forms.Label lblSortType;
        private System.Windows.Forms.Label lblSeal;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblCount;


    }
}
