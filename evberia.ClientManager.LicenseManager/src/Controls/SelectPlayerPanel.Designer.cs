namespace evberia.ClientManager.LicenseManager.Controls
{
    partial class SelectPlayerPanel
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
            this.lblNote = new System.Windows.Forms.Label();
            this.m_ChkCreateNewTerminal = new System.Windows.Forms.CheckBox();
            this.m_GridListPlayer = new System.Windows.Forms.DataGridView();
            this.TerminalID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Location = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_LblLicenseKey = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridListPlayer)).BeginInit();
            this.SuspendLayout();
            // 
            // m_Panel
            // 
            this.m_Panel.Controls.Add(this.lblNote);
            this.m_Panel.Controls.Add(this.m_ChkCreateNewTerminal);
            this.m_Panel.Controls.Add(this.m_GridListPlayer);
            this.m_Panel.Controls.Add(this.m_LblLicenseKey);
            this.m_Panel.Controls.Add(this.label1);
            this.m_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Panel.Location = new System.Drawing.Point(0, 0);
            this.m_Panel.Name = "m_Panel";
            this.m_Panel.Size = new System.Drawing.Size(547, 323);
            this.m_Panel.TabIndex = 0;
            // 
            // lblNote
            // 
            this.lblNote.AllowDrop = true;
            this.lblNote.Location = new System.Drawing.Point(0, 3);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(530, 29);
            this.lblNote.TabIndex = 4;
            this.lblNote.Text = "Please select available Terminal ID or create new one to register your display or kiosk at the network services server";
            // 
            // m_ChkCreateNewTerminal
            // 
            this.m_ChkCreateNewTerminal.AutoSize = true;
            this.m_ChkCreateNewTerminal.Checked = true;
            this.m_ChkCreateNewTerminal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_ChkCreateNewTerminal.Location = new System.Drawing.Point(3, 223);
            this.m_ChkCreateNewTerminal.Name = "m_ChkCreateNewTerminal";
            this.m_ChkCreateNewTerminal.Size = new System.Drawing.Size(137, 17);
            this.m_ChkCreateNewTerminal.TabIndex = 3;
            this.m_ChkCreateNewTerminal.Text = "Create new Terminal ID";
            this.m_ChkCreateNewTerminal.UseVisualStyleBackColor = true;
            this.m_ChkCreateNewTerminal.CheckedChanged += new System.EventHandler(this.m_ChkCreateNewTerminal_CheckedChanged);
            // 
            // m_GridListPlayer
            // 
            this.m_GridListPlayer.AllowUserToAddRows = false;
            this.m_GridListPlayer.AllowUserToDeleteRows = false;
            this.m_GridListPlayer.AllowUserToResizeRows = false;
            this.m_GridListPlayer.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_GridListPlayer.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TerminalID,
            this.Location});
            this.m_GridListPlayer.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_GridListPlayer.Location = new System.Drawing.Point(3, 66);
            this.m_GridListPlayer.MultiSelect = false;
            this.m_GridListPlayer.Name = "m_GridListPlayer";
            this.m_GridListPlayer.ReadOnly = true;
            this.m_GridListPlayer.RowHeadersVisible = false;
            this.m_GridListPlayer.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_GridListPlayer.Size = new System.Drawing.Size(530, 151);
            this.m_GridListPlayer.TabIndex = 2;
            // 
            // TerminalID
            // 
            this.TerminalID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.TerminalID.HeaderText = "TerminaID";
            this.TerminalID.Name = "TerminalID";
            this.TerminalID.ReadOnly = true;
            this.TerminalID.Width = 81;
            // 
            // Location
            // 
            this.Location.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Location.HeaderText = "Location";
            this.Location.Name = "Location";
            this.Location.ReadOnly = true;
            // 
            // m_LblLicenseKey
            // 
            this.m_LblLicenseKey.AutoSize = true;
            this.m_LblLicenseKey.Location = new System.Drawing.Point(86, 41);
            this.m_LblLicenseKey.Name = "m_LblLicenseKey";
            this.m_LblLicenseKey.Size = new System.Drawing.Size(217, 13);
            this.m_LblLicenseKey.TabIndex = 1;
            this.m_LblLicenseKey.Text = "00000000-0000-0000-0000-000000000000";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "License key:";
            // 
            // SelectPlayerPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Panel);
            this.Name = "SelectPlayerPanel";
            this.Size = new System.Drawing.Size(547, 323);
            this.m_Panel.ResumeLayout(false);
            this.m_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridListPlayer)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_Panel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_LblLicenseKey;
        private System.Windows.Forms.DataGridView m_GridListPlayer;
        private System.Windows.Forms.CheckBox m_ChkCreateNewTerminal;
        private System.Windows.Forms.DataGridViewTextBoxColumn TerminalID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Location;
        private System.Windows.Forms.Label lblNote;
    }
}
