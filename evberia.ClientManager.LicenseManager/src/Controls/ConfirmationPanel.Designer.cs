namespace evberia.ClientManager.LicenseManager.Controls
{
    partial class ConfirmationPanel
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmationPanel));
            this.m_Panel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.m_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Panel
            // 
            this.m_Panel.Controls.Add(this.label1);
            this.m_Panel.Location = new System.Drawing.Point(3, 3);
            this.m_Panel.Name = "m_Panel";
            this.m_Panel.Size = new System.Drawing.Size(612, 384);
            this.m_Panel.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(448, 39);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // ConfirmationPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Panel);
            this.Name = "ConfirmationPanel";
            this.Size = new System.Drawing.Size(618, 390);
            this.m_Panel.ResumeLayout(false);
            this.m_Panel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel m_Panel;
        private System.Windows.Forms.Label label1;
    }
}
