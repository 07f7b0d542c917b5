namespace Mireto.DP.Controls.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Mireto.DP.PSCore.Common.BaseControls;
    using Mireto.DP.Core.Infrastructure.ScriptUnits;
    using Mireto.DP.PSCore.Data;

    public class WatchWindowView : BaseUserControl
    {
        public WatchWindowView()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatchWindowView));
            this.dgvWatch = new System.Windows.Forms.DataGridView();
            this.colNAME = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVALUE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIS_SPECIAL_VAR = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colFill = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bsWatch = new System.Windows.Forms.BindingSource(this.components);
            this.watchData = new Mireto.DP.PSCore.Data.WatchData();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWatch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsWatch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.watchData)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvWatch
            // 
            this.dgvWatch.AccessibleDescription = null;
            this.dgvWatch.AccessibleName = null;
            this.dgvWatch.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvWatch, "dgvWatch");
            this.dgvWatch.AutoGenerateColumns = false;
            this.dgvWatch.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvWatch.BackgroundImage = null;
            this.dgvWatch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvWatch.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNAME,
            this.colVALUE,
            this.colIS_SPECIAL_VAR,
            this.colFill});
            this.dgvWatch.DataSource = this.bsWatch;
            this.dgvWatch.Font = null;
            this.dgvWatch.Name = "dgvWatch";
            this.dgvWatch.RowHeadersVisible = false;
            this.dgvWatch.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvWatch.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvWatch_RowsAdded);
            this.dgvWatch.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvWatch_CellEndEdit);
            this.dgvWatch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvWatch_KeyDown);
            // 
            // colNAME
            // 
            this.colNAME.DataPropertyName = "NAME";
            this.colNAME.FillWeight = 30F;
            resources.ApplyResources(this.colNAME, "colNAME");
            this.colNAME.Name = "colNAME";
            // 
            // colVALUE
            // 
            this.colVALUE.DataPropertyName = "VALUE";
            this.colVALUE.FillWeight = 55F;
            resources.ApplyResources(this.colVALUE, "colVALUE");
            this.colVALUE.Name = "colVALUE";
            this.colVALUE.ReadOnly = true;
            // 
            // colIS_SPECIAL_VAR
            // 
            this.colIS_SPECIAL_VAR.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colIS_SPECIAL_VAR.DataPropertyName = "IS_SPECIAL_VAR";
            this.colIS_SPECIAL_VAR.FillWeight = 15F;
            resources.ApplyResources(this.colIS_SPECIAL_VAR, "colIS_SPECIAL_VAR");
            this.colIS_SPECIAL_VAR.Name = "colIS_SPECIAL_VAR";
            this.colIS_SPECIAL_VAR.ReadOnly = true;
            // 
            // colFill
            // 
            this.colFill.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colFill, "colFill");
            this.colFill.Name = "colFill";
            this.colFill.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // bsWatch
            // 
            this.bsWatch.DataMember = "Watch";
            this.bsWatch.DataSource = this.watchData;
            // 
            // watchData
            // 
            this.watchData.DataSetName = "WatchData";
            this.watchData.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // WatchWindowView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.dgvWatch);
            this.Font = null;
            this.Name = "WatchWindowView";
            ((System.ComponentModel.ISupportInitialize)(this.dgvWatch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsWatch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.watchData)).EndInit();
            this.ResumeLayout(false);

        }

        private void dgvWatch_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            this.RefreshItem(e.RowIndex);
        }

        private void dgvWatch_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow c = this.dgvWatch.Rows[e.RowIndex];
            if (Convert.ToString(c.Cells[e.ColumnIndex].Value) == string.Empty)
            {
                if (!c.IsNewRow)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        if (c.Index >= 0)
                        {
                            this.dgvWatch.Rows.Remove(c);
                        }
                    });
                }
            }
            else
            {
                this.RefreshItem(e.RowIndex);
            }
        }

        private void dgvWatch_KeyDown(object sender, KeyEventArgs e)
        {
            foreach (DataGridViewRow r in this.dgvWatch.SelectedRows)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    e.Handled = true;
                    if (r.IsNewRow)
                    {
                        continue;
                    }
                    this.bsWatch.SuspendBinding();
                    this.bsWatch.RemoveAt(r.Index);
                    this.bsWatch.ResumeBinding();
                }
            }
        }

        public void RefreshValues()
        {
            for (int i = 0; i < this.DataSource.Watch.Count; i++)
            {
                this.RefreshItem(i);
            }
        }

        private void RefreshItem(int rowIndex)
        {
            if (this.dgvWatch.Rows.Count > rowIndex)
            {
                DataGridViewRow r = this.dgvWatch.Rows[rowIndex];
                TValue variable = Mireto.DP.Core.Infrastructure.ScriptUnits.Script.FindNamedVariable(Convert.ToString(r.Cells["colNAME"].Value));
                if (variable != null)
                {
                    r.Cells["colVALUE"].Value = variable.DataPtr;
                    r.Cells["colIS_SPECIAL_VAR"].Value = variable.IsSpecialVar;
                }
                else
                {
                    r.Cells["colVALUE"].Value = string.Empty;
                }
            }
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource bsWatch;
        public System.Windows.Forms.DataGridView dgvWatch;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNAME;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVALUE;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIS_SPECIAL_VAR;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFill;
        private WatchData watchData;

        [RefreshProperties(RefreshProperties.Repaint), Category("Data"), Localizable(false), DefaultValue((string)null), Browsable(true), AttributeProvider(typeof(WatchData))]
        public WatchData DataSource
        {
            get
            {
                return (WatchData) this.bsWatch.DataSource;
            }
            set
            {
                this.bsWatch.DataSource = value;
            }
        }
    }
}
