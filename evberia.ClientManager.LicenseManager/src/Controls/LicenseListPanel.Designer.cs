namespace evberia.ClientManager.LicenseManager.Controls
{
    partial class LicenseListPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_Panel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_GridLicenses = new System.Windows.Forms.DataGridView();
            this.m_CmbCustomers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridLicenses)).BeginInit();
            this.SuspendLayout();
            // 
            // m_Panel
            // 
            this.m_Panel.Controls.Add(this.label2);
            this.m_Panel.Controls.Add(this.m_GridLicenses);
            this.m_Panel.Controls.Add(this.m_CmbCustomers);
            this.m_Panel.Controls.Add(this.label1);
            this.m_Panel.Location = new System.Drawing.Point(3, 3);
            this.m_Panel.Name = "m_Panel";
            this.m_Panel.Size = new System.Drawing.Size(540, 317);
            this.m_Panel.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 211);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(439, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Please select the license you want to use for installation from the list and click \"Next\" button";
            // 
            // m_GridLicenses
            // 
            this.m_GridLicenses.AllowUserToAddRows = false;
            this.m_GridLicenses.AllowUserToDeleteRows = false;
            this.m_GridLicenses.AllowUserToResizeRows = false;
            this.m_GridLicenses.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_GridLicenses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_GridLicenses.Location = new System.Drawing.Point(3, 43);
            this.m_GridLicenses.MultiSelect = false;
            this.m_GridLicenses.Name = "m_GridLicenses";
            this.m_GridLicenses.ReadOnly = true;
            this.m_GridLicenses.RowHeadersVisible = false;
            this.m_GridLicenses.RowTemplate.ReadOnly = true;
            this.m_GridLicenses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_GridLicenses.Size = new System.Drawing.Size(530, 151);
            this.m_GridLicenses.TabIndex = 2;
            // 
            // m_CmbCustomers
            // 
            this.m_CmbCustomers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CmbCustomers.FormattingEnabled = true;
            this.m_CmbCustomers.Location = new System.Drawing.Point(78, 16);
            this.m_CmbCustomers.Name = "m_CmbCustomers";
            this.m_CmbCustomers.Size = new System.Drawing.Size(258, 21);
            this.m_CmbCustomers.TabIndex = 1;
            this.m_CmbCustomers.SelectedIndexChanged += new System.EventHandler(this.m_CmbCustomers_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Customer:";
            // 
            // LicenseListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Panel);
            this.Name = "LicenseListPanel";
            this.Size = new System.Drawing.Size(547, 323);
            this.m_Panel.ResumeLayout(false);
            this.m_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridLicenses)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel m_Panel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_CmbCustomers;
        private System.Windows.Forms.DataGridView m_GridLicenses;
        private System.Windows.Forms.Label label2;
    }
}
