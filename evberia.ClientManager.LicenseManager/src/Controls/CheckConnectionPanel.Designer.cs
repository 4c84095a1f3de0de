namespace evberia.ClientManager.LicenseManager.Controls
{
    partial class CheckConnectionPanel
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
            this.m_Panel = new System.Windows.Forms.Panel();
            this.btnCheckConnection = new System.Windows.Forms.Button();
            this.m_TxtProxyPassword = new System.Windows.Forms.TextBox();
            this.m_LblProxyPassword = new System.Windows.Forms.Label();
            this.m_TxtProxyLogon = new System.Windows.Forms.TextBox();
            this.m_LblProxyLogon = new System.Windows.Forms.Label();
            this.m_TxtProxyPort = new System.Windows.Forms.TextBox();
            this.m_LblProxyPort = new System.Windows.Forms.Label();
            this.m_TxtProxyServer = new System.Windows.Forms.TextBox();
            this.m_LblProxyServer = new System.Windows.Forms.Label();
            this.m_ChkUseProxy = new System.Windows.Forms.CheckBox();
            this.m_ListConnectLog = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Panel
            // 
            this.m_Panel.Controls.Add(this.btnCheckConnection);
            this.m_Panel.Controls.Add(this.m_TxtProxyPassword);
            this.m_Panel.Controls.Add(this.m_LblProxyPassword);
            this.m_Panel.Controls.Add(this.m_TxtProxyLogon);
            this.m_Panel.Controls.Add(this.m_LblProxyLogon);
            this.m_Panel.Controls.Add(this.m_TxtProxyPort);
            this.m_Panel.Controls.Add(this.m_LblProxyPort);
            this.m_Panel.Controls.Add(this.m_TxtProxyServer);
            this.m_Panel.Controls.Add(this.m_LblProxyServer);
            this.m_Panel.Controls.Add(this.m_ChkUseProxy);
            this.m_Panel.Controls.Add(this.m_ListConnectLog);
            this.m_Panel.Controls.Add(this.label1);
            this.m_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Panel.Location = new System.Drawing.Point(0, 0);
            this.m_Panel.Name = "m_Panel";
            this.m_Panel.Size = new System.Drawing.Size(595, 383);
            this.m_Panel.TabIndex = 0;
            // 
            // btnCheckConnection
            // 
            this.btnCheckConnection.Location = new System.Drawing.Point(181, 192);
            this.btnCheckConnection.Name = "btnCheckConnection";
            this.btnCheckConnection.Size = new System.Drawing.Size(109, 23);
            this.btnCheckConnection.TabIndex = 11;
            this.btnCheckConnection.Text = "Check connection";
            this.btnCheckConnection.UseVisualStyleBackColor = true;
            this.btnCheckConnection.Click += new System.EventHandler(this.btnCheckConnection_Click);
            // 
            // m_TxtProxyPassword
            // 
            this.m_TxtProxyPassword.Location = new System.Drawing.Point(370, 167);
            this.m_TxtProxyPassword.Name = "m_TxtProxyPassword";
            this.m_TxtProxyPassword.Size = new System.Drawing.Size(162, 20);
            this.m_TxtProxyPassword.TabIndex = 10;
            this.m_TxtProxyPassword.UseSystemPasswordChar = true;
            this.m_TxtProxyPassword.TextChanged += new System.EventHandler(this.m_TxtProxyPassword_TextChanged);
            // 
            // m_LblProxyPassword
            // 
            this.m_LblProxyPassword.AutoSize = true;
            this.m_LblProxyPassword.Location = new System.Drawing.Point(296, 170);
            this.m_LblProxyPassword.Name = "m_LblProxyPassword";
            this.m_LblProxyPassword.Size = new System.Drawing.Size(56, 13);
            this.m_LblProxyPassword.TabIndex = 9;
            this.m_LblProxyPassword.Text = "Password:";
            // 
            // m_TxtProxyLogon
            // 
            this.m_TxtProxyLogon.Location = new System.Drawing.Point(370, 142);
            this.m_TxtProxyLogon.Name = "m_TxtProxyLogon";
            this.m_TxtProxyLogon.Size = new System.Drawing.Size(162, 20);
            this.m_TxtProxyLogon.TabIndex = 8;
            this.m_TxtProxyLogon.TextChanged += new System.EventHandler(this.m_TxtProxyPassword_TextChanged);
            // 
            // m_LblProxyLogon
            // 
            this.m_LblProxyLogon.AutoSize = true;
            this.m_LblProxyLogon.Location = new System.Drawing.Point(296, 145);
            this.m_LblProxyLogon.Name = "m_LblProxyLogon";
            this.m_LblProxyLogon.Size = new System.Drawing.Size(40, 13);
            this.m_LblProxyLogon.TabIndex = 7;
            this.m_LblProxyLogon.Text = "Logon:";
            // 
            // m_TxtProxyPort
            // 
            this.m_TxtProxyPort.Location = new System.Drawing.Point(370, 116);
            this.m_TxtProxyPort.Name = "m_TxtProxyPort";
            this.m_TxtProxyPort.Size = new System.Drawing.Size(69, 20);
            this.m_TxtProxyPort.TabIndex = 6;
            this.m_TxtProxyPort.TextChanged += new System.EventHandler(this.m_TxtProxyPassword_TextChanged);
            // 
            // m_LblProxyPort
            // 
            this.m_LblProxyPort.AutoSize = true;
            this.m_LblProxyPort.Location = new System.Drawing.Point(296, 119);
            this.m_LblProxyPort.Name = "m_LblProxyPort";
            this.m_LblProxyPort.Size = new System.Drawing.Size(29, 13);
            this.m_LblProxyPort.TabIndex = 5;
            this.m_LblProxyPort.Text = "Port:";
            // 
            // m_TxtProxyServer
            // 
            this.m_TxtProxyServer.Location = new System.Drawing.Point(370, 90);
            this.m_TxtProxyServer.Name = "m_TxtProxyServer";
            this.m_TxtProxyServer.Size = new System.Drawing.Size(162, 20);
            this.m_TxtProxyServer.TabIndex = 4;
            this.m_TxtProxyServer.TextChanged += new System.EventHandler(this.m_TxtProxyPassword_TextChanged);
            // 
            // m_LblProxyServer
            // 
            this.m_LblProxyServer.AutoSize = true;
            this.m_LblProxyServer.Location = new System.Drawing.Point(296, 93);
            this.m_LblProxyServer.Name = "m_LblProxyServer";
            this.m_LblProxyServer.Size = new System.Drawing.Size(68, 13);
            this.m_LblProxyServer.TabIndex = 3;
            this.m_LblProxyServer.Text = "Proxy server:";
            // 
            // m_ChkUseProxy
            // 
            this.m_ChkUseProxy.AutoSize = true;
            this.m_ChkUseProxy.Location = new System.Drawing.Point(299, 67);
            this.m_ChkUseProxy.Name = "m_ChkUseProxy";
            this.m_ChkUseProxy.Size = new System.Drawing.Size(108, 17);
            this.m_ChkUseProxy.TabIndex = 2;
            this.m_ChkUseProxy.Text = "User proxy server";
            this.m_ChkUseProxy.UseVisualStyleBackColor = true;
            this.m_ChkUseProxy.Click += new System.EventHandler(this.m_ChkUseProxy_Click);
            // 
            // m_ListConnectLog
            // 
            this.m_ListConnectLog.FormattingEnabled = true;
            this.m_ListConnectLog.Location = new System.Drawing.Point(12, 65);
            this.m_ListConnectLog.Name = "m_ListConnectLog";
            this.m_ListConnectLog.Size = new System.Drawing.Size(278, 121);
            this.m_ListConnectLog.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(523, 36);
            this.label1.TabIndex = 0;
            this.label1.Text = "Setup assistant is trying to connect the player to evberia network services. In case of difficulties please check your server address or proxy settings.";
            // 
            // CheckConnectionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Panel);
            this.Name = "CheckConnectionPanel";
            this.Size = new System.Drawing.Size(595, 383);
            this.m_Panel.ResumeLayout(false);
            this.m_Panel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel m_Panel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox m_ListConnectLog;
        private System.Windows.Forms.CheckBox m_ChkUseProxy;
        private System.Windows.Forms.Label m_LblProxyServer;
        private System.Windows.Forms.TextBox m_TxtProxyServer;
        private System.Windows.Forms.TextBox m_TxtProxyPort;
        private System.Windows.Forms.Label m_LblProxyPort;
        private System.Windows.Forms.Label m_LblProxyLogon;
        private System.Windows.Forms.TextBox m_TxtProxyLogon;
        private System.Windows.Forms.TextBox m_TxtProxyPassword;
        private System.Windows.Forms.Label m_LblProxyPassword;
        private System.Windows.Forms.Button btnCheckConnection;
    }
}
