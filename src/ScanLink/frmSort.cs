/*
 * Lets the user pick a load date (yesterday, today or tomorrow) and a sort type, stores them in
 * Global.SortKey, and opens the next screen for that sort. On load, SortKey is reset and the three
 * dates are filled in. Outside batch mode the web service is checked first, and the form closes if
 * the call fails or replies with an error. Selecting today then fires
 * cbxDate_SelectedIndexChanged, which reloads the sort types through RefreshSort. Select opens
 * frmBatchMenu in batch mode or frmActiveULDs otherwise, then clears SortKey once that screen
 * returns.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Collections;

namespace ScanLink
{
    public class frmSort : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lblSelectSort;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label lblLoadDate;
        private System.Windows.Forms.Label lblSortType;
        private System.Windows.Forms.ComboBox cbxDate;
        private System.Windows.Forms.ComboBox cbxType;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Label lblBatch;

        public frmSort()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reloads cbxType with the sort types Global.GetSortTypes gives for the chosen date. Index
        /// 0 is yesterday and 2 is tomorrow; any other index, including -1 before a selection, uses
        /// today.
        /// </summary>
        private void RefreshSort()
        {
            cbxType.Items.Clear();
            System.DateTime sortDate = new System.DateTime();

            if (cbxDate.SelectedIndex == 0) sortDate = System.DateTime.Today.AddDays(-1);
            else if (cbxDate.SelectedIndex == 2) sortDate = System.DateTime.Today.AddDays(1);
            else sortDate = System.DateTime.Today;

            ArrayList sortTypes = Global.GetSortTypes(sortDate);
            foreach (string s in sortTypes)
            {
                cbxType.Items.Add(s);
            }
            // Select stays off when the chosen date has no sort types.
            btnSelect.Enabled = (cbxType.Items.Count > 0);
        }

        private void frmSort_Load(object sender, EventArgs e)
        {
            // The batch label is visible only while Global.BatchMode is set.
            lblBatch.Visible = Global.BatchMode;

            //Clear out sort values
            Global.SortKey.SortDate = System.DateTime.Today;
            Global.SortKey.SortType = "";

            // The items go in as yesterday, today, tomorrow, and both RefreshSort and
            // btnSelect_Click depend on that index order.
            cbxDate.Items.Add(System.DateTime.Today.AddDays(-1).ToString("MMMM d, yyyy"));
            cbxDate.Items.Add(System.DateTime.Today.ToString("MMMM d, yyyy"));
            cbxDate.Items.Add(System.DateTime.Today.AddDays(1).ToString("MMMM d, yyyy"));

            //if NOT connected to the webservice, offer to switch to batch mode
            if (!Global.BatchMode)
            {
                ScanLink.WebReference.GetLoadPlansResponse response = null;
                // A false return means the web service call itself failed. Answering Yes switches
                // to batch mode, and the form closes either way, so no sort is chosen.
                if (!Global.WS_GetMovements(ref response))
                {
                    if (MessageBox.Show(Properties.Resources.msgSwitchToBatch, Properties.Resources.msgConnectionFailure, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        Global.BatchMode = true;

                    this.Close();
                    return;
                }
                else
                {
                    //Check to see if error was return
                    if (!response.success)
                    {
                        MessageBox.Show(Properties.Resources.msgErrorReply + response.msgName);
                        this.Close();
                        return;
                    }
                }
            }

            //Select today, calls RefreshSort
            cbxDate.SelectedIndex = 1;
        }

        private void cbxDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshSort();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Index minus one gives the day offset: index 0 gives -1 (yesterday), 1 gives 0 and 2
            // gives +1.
            Global.SortKey.SortDate = System.DateTime.Today.AddDays(cbxDate.SelectedIndex - 1);
            Global.SortKey.SortType = cbxType.Text;

            //Is sort type valid
            if (Global.SortKey.SortType.Trim() == "")
            {
                MessageBox.Show("Sort Type must be selected", Properties.Resources.msgInvalidEntry);
                return;
            }

            // SortKey stays set while the chosen screen runs modally and is cleared only after it
            // closes.
            if (Global.BatchMode)
            {
                frmBatchMenu frm = new frmBatchMenu();
                frm.ShowDialog();

                frm.Dispose();
                frm = null;
            }
            else
            {
                frmActiveULDs frm = new frmActiveULDs();
                frm.ShowDialog();

                frm.Dispose();
                frm = null;
            }

            //Clear out sort values
            Global.SortKey.SortDate = System.DateTime.Today;
            Global.SortKey.SortType = "";

            // Setting DialogResult on a form shown with ShowDialog closes it and reports OK to the
            // caller, while the Exit button reports Cancel.
            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSort));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblSelectSort = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.lblLoadDate = new System.Windows.Forms.Label();
            this.lblSortType = new System.Windows.Forms.Label();
            this.cbxDate = new System.Windows.Forms.ComboBox();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.lblBatch = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblSelectSort
            // 
            resources.ApplyResources(this.lblSelectSort, "lblSelectSort");
            this.lblSelectSort.Name = "lblSelectSort";
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            // 
            // lblLoadDate
            // 
            resources.ApplyResources(this.lblLoadDate, "lblLoadDate");
            this.lblLoadDate.Name = "lblLoadDate";
            // 
            // lblSortType
            // 
            resources.ApplyResources(this.lblSortType, "lblSortType");
            this.lblSortType.Name = "lblSortType";
            // 
            // cbxDate
            // 
            resources.ApplyResources(this.cbxDate, "cbxDate");
            this.cbxDate.Name = "cbxDate";
            this.cbxDate.SelectedIndexChanged += new System.EventHandler(this.cbxDate_SelectedIndexChanged);
            // 
            // cbxType
            // 
            resources.ApplyResources(this.cbxType, "cbxType");
            this.cbxType.Name = "cbxType";
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // lblBatch
            // 
            resources.ApplyResources(this.lblBatch, "lblBatch");
            this.lblBatch.Name = "lblBatch";
            // 
            // frmSort
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lblBatch);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.cbxDate);
            this.Controls.Add(this.lblSortType);
            this.Controls.Add(this.lblLoadDate);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblSelectSort);
            this.MinimizeBox = false;
            this.Name = "frmSort";
            this.Load += new System.EventHandler(this.frmSort_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
