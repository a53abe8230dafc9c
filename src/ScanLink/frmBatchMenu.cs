/*
 * Shows a menu form whose four buttons each open another screen as a modal dialog and dispose it
 * once it closes. The Exit button closes this menu by returning Cancel as its dialog result. The
 * layout and the captions come from the form's resources.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorleRio;


namespace ScanLink
{
	/// <summary>
	/// Summary description for frmBatchMenu.
	/// </summary>
	public class frmBatchMenu : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblSelect;
		private System.Windows.Forms.Button btnOutbound;
		private System.Windows.Forms.Button btnInbound;
		private System.Windows.Forms.Button btnWHS;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnException;

		public frmBatchMenu()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		private void btnOutbound_Click(object sender, System.EventArgs e)
		{
			frmActiveULDs f = new frmActiveULDs();
			// ShowDialog blocks until the child form closes. A form shown modally is hidden, not
			// disposed, when it closes, so the explicit Dispose is what releases it.
			f.ShowDialog();
			f.Dispose();
			f = null;
		}

		private void btnInbound_Click(object sender, System.EventArgs e)
		{
			frmInbound f = new frmInbound();
			f.ShowDialog();
			f.Dispose();
			f = null;
		}

		private void btnWHS_Click(object sender, System.EventArgs e)
		{
			frmWHS f = new frmWHS();
			f.ShowDialog();
			f.Dispose();
			f = null;
		}

		private void btnException_Click(object sender, System.EventArgs e)
		{
			frmException f = new frmException();
			f.ShowDialog();
			f.Dispose();
			f = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBatchMenu));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblSelect = new System.Windows.Forms.Label();
			this.btnOutbound = new System.Windows.Forms.Button();
			this.btnInbound = new System.Windows.Forms.Button();
			this.btnWHS = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
            this.btnException = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
			// 
			// lblSelect
			// 
            resources.ApplyResources(this.lblSelect, "lblSelect");
            this.lblSelect.Name = "lblSelect";
			// 
			// btnOutbound
			// 
            resources.ApplyResources(this.btnOutbound, "btnOutbound");
            this.btnOutbound.Name = "btnOutbound";
            this.btnOutbound.Click += new System.EventHandler(this.btnOutbound_Click);
			// 
			// btnInbound
			// 
            resources.ApplyResources(this.btnInbound, "btnInbound");
            this.btnInbound.Name = "btnInbound";
            this.btnInbound.Click += new System.EventHandler(this.btnInbound_Click);
			// 
			// btnWHS
			// 
            resources.ApplyResources(this.btnWHS, "btnWHS");
            this.btnWHS.Name = "btnWHS";
            this.btnWHS.Click += new System.EventHandler(this.btnWHS_Click);
			// 
			// btnExit
			// 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
			// 
			// btnException
			// 
            resources.ApplyResources(this.btnException, "btnException");
            this.btnException.Name = "btnException";
            this.btnException.Click += new System.EventHandler(this.btnException_Click);
			// 
			// frmBatchMenu
			// 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnException);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnWHS);
            this.Controls.Add(this.btnInbound);
            this.Controls.Add(this.btnOutbound);
            this.Controls.Add(this.lblSelect);
            this.Controls.Add(this.lblTitle);
            this.MinimizeBox = false;
            this.Name = "frmBatchMenu";
            this.ResumeLayout(false);
		}
		#endregion
	}
}
