/*
 * Lets the user pick one movement number for a given load. On Load it reads the distinct movement
 * numbers from the local mvmt table that match the configured location, the current sort key's
 * type and date, and the caller's load, and lists them in ascending order. OK stays disabled until
 * a row is selected. OK copies the selected item into mvmt and closes with DialogResult.OK. Cancel
 * closes with DialogResult.Cancel and leaves mvmt unchanged.
 */
using System;
using System.Data.SqlServerCe;
using System.Globalization;
using System.Windows.Forms;

namespace ScanLink
{
    /// <summary>
    /// Lists the movements of one load for the current location and sort, so the user can pick
    /// the one a new container belongs to. The caller sets load; on OK, mvmt holds the movement
    /// number chosen.
    /// </summary>
    public class frmMovements : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblLoadCap;
        private System.Windows.Forms.Label lblLoad;
        private System.Windows.Forms.ListBox lstMvmt;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Read only once, in frmMovements_Load, so the caller must set it before showing the form.
        /// </summary>
        public string load = "";
        /// <summary>
        /// Stays "" unless OK completes with a selection, so callers should check DialogResult
        /// before using it.
        /// </summary>
        public string mvmt = "";

        public frmMovements()
        {
            InitializeComponent();
        }

        private void frmMovements_Load(object sender, System.EventArgs e)
        {
            lblLoad.Text = load;
            // The same rows frmULDInfo counts: this location, sort type and load, running on the
            // sort date (between start and end, and on that weekday). The weekday column name comes
            // from a fixed en-US culture, so it is always one of sun..sat.
            string dayCol = Global.SortKey.SortDate.ToString("ddd", CultureInfo.CreateSpecificCulture("en-US")).ToLower();
            SqlCeCommand cmd = new SqlCeCommand();
            // A column name cannot be a bound parameter, so dayCol is spliced into the text while
            // the other four values are bound.
            cmd.CommandText = "SELECT DISTINCT mvmtnum FROM mvmt WHERE location = @location AND sorttype = @sorttype AND loadname = @loadname" +
                " AND (@sortdate BETWEEN mvmtstartdate AND mvmtenddate) AND " + dayCol + "=1 ORDER BY mvmtnum";
            cmd.Parameters.AddWithValue("@location", MyAppSettings.Default.Location);
            cmd.Parameters.AddWithValue("@sorttype", Global.SortKey.SortType);
            cmd.Parameters.AddWithValue("@loadname", load);
            // The .Date drops the time of day, so BETWEEN compares midnight of the sort date
            // against the stored start and end dates.
            cmd.Parameters.AddWithValue("@sortdate", Global.SortKey.SortDate.Date);
            SqlStmt stmt = new SqlStmt();
            stmt.Execute(cmd);
            while (stmt.Read())
            {
                // Each item is whatever fetch returns; the cast to string in btnOK_Click relies on
                // it being a string.
                lstMvmt.Items.Add(stmt.fetch("mvmtnum"));
            }
            stmt.Close();
            // The list has no selection yet, and when the query finds no rows only Cancel can
            // close the form.
            btnOK.Enabled = false;
        }

        private void lstMvmt_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnOK.Enabled = (lstMvmt.SelectedIndex >= 0);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Guards against the case where OK is activated while nothing is selected.
            if (lstMvmt.SelectedIndex < 0)
                return;
            mvmt = (string)lstMvmt.SelectedItem;
            // Setting DialogResult on a modal form closes it and returns this value to the caller.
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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblLoadCap = new System.Windows.Forms.Label();
            this.lblLoad = new System.Windows.Forms.Label();
            this.lstMvmt = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(224, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Select Movement";
            // 
            // lblLoadCap
            // 
            this.lblLoadCap.Location = new System.Drawing.Point(8, 36);
            this.lblLoadCap.Name = "lblLoadCap";
            this.lblLoadCap.Size = new System.Drawing.Size(48, 20);
            this.lblLoadCap.TabIndex = 1;
            this.lblLoadCap.Text = "Load:";
            // 
            // lblLoad
            // 
            this.lblLoad.Location = new System.Drawing.Point(60, 36);
            this.lblLoad.Name = "lblLoad";
            this.lblLoad.Size = new System.Drawing.Size(172, 20);
            this.lblLoad.TabIndex = 2;
            // 
            // lstMvmt
            // 
            this.lstMvmt.Location = new System.Drawing.Point(8, 62);
            this.lstMvmt.Name = "lstMvmt";
            this.lstMvmt.Size = new System.Drawing.Size(224, 186);
            this.lstMvmt.TabIndex = 3;
            this.lstMvmt.SelectedIndexChanged += new System.EventHandler(this.lstMvmt_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(8, 258);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(108, 28);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(124, 258);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(108, 28);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // frmMovements
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstMvmt);
            this.Controls.Add(this.lblLoad);
            this.Controls.Add(this.lblLoadCap);
            this.Controls.Add(this.lblTitle);
            this.MinimizeBox = false;
            this.Name = "frmMovements";
            this.Text = "Movements";
            this.Load += new System.EventHandler(this.frmMovements_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
