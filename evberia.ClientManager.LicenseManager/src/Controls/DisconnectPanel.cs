/*
 * Provides the wizard page for a player that is already connected: it shows the server host and
 * the license details read from disk, and offers a checkbox to switch to stand-alone mode. Init
 * turns off the parent's Next button, and only ticking the checkbox turns it back on. If the
 * license cannot be loaded, the checkbox is disabled, so Next stays off. Next builds the
 * connection check page once and passes true to it through SetParam.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ProfileLibraryNet;

namespace evberia.ClientManager.LicenseManager.Controls
{
	public class DisconnectPanel : System.Windows.Forms.UserControl, IWizardPanel
	{
		/// <summary>
		/// Loaded in Init and used only to fill the display labels.
		/// </summary>
		private ProfileLibraryNet.LicenseRecord m_License = null;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel m_Panel;
		private FrmLicenseManager m_Parent = null;
		private IWizardPanel m_NextPanel = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label m_LblServer;
		private System.Windows.Forms.Label m_LblTerminaID;
		private System.Windows.Forms.Label m_LblInstallKey;
		private System.Windows.Forms.Label m_LblLicenseKey;
		private System.Windows.Forms.Label m_LblExpirationDate;
		private System.Windows.Forms.CheckBox m_ChkDisconnect;
		//monitor obj for lazy init
		private object m_LockObj = new object();		

		public DisconnectPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region IWizardPanel interface
		public Panel GetPanel()
		{
			return m_Panel;
		}

		public void Init(IWizardPanel prevPanel, FrmLicenseManager parent)
		{
			m_Parent = parent;
			m_LblServer.Text = m_Parent.Profile.TerminalServer.Url;
			// Starts with Next off, so the user must tick the checkbox before moving on.
			m_Parent.EnableNextBtn( false );

			try
			{
				m_License = new LicenseRecordClass();
				// If Load throws, the catch disables the checkbox, and the labels keep whatever
				// text they had before the failure.
				m_License.Load( Utils.LicensePath, "evberia" );
				m_LblTerminaID.Text = m_License.TerminalID;
				m_LblInstallKey.Text = m_License.InstallKey;
				m_LblLicenseKey.Text = m_License.LicenseKey;
				// When ExpireDate equals the sentinel date it is compared against here, the label
				// shows a dash; otherwise it shows the short date format.
				m_LblExpirationDate.Text = m_License.ExpireDate == new DateTime(1899,12,30) ? "-" : m_License.ExpireDate.ToString("d");
			}
			catch ( Exception ex )
			{
				m_ChkDisconnect.Enabled = false;
				MessageBox.Show( this, "Can't load license from disk: " + ex.Message, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}

		/// <summary>
		/// The next page is created only while the checkbox is ticked, and the same instance is
		/// reused on later calls.
		/// </summary>
		public IWizardPanel Next()
		{	
			if ( m_ChkDisconnect.Checked && m_NextPanel == null)
			{
				lock(m_LockObj)
				{
					if(m_NextPanel == null)
					{
						m_NextPanel = new CheckConnectionPanel();
						m_NextPanel.Init( this, m_Parent );
					}
				}
			}

			// Passes true, whereas ConnectPanel passes null to the same kind of page.
			m_NextPanel.SetParam( true );
            return m_NextPanel;
		}

		public IWizardPanel Back()
		{
			return null;
		}

		public bool IsLast()
		{
            return false;
		}

		public bool IsFirst()
		{
            return true;
		}

		public void SetParam(object o)
		{
		}

		#endregion

		/// <summary>
		/// Keeps the parent's Next button in step with the checkbox.
		/// </summary>
		private void m_ChkDisconnect_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Parent.EnableNextBtn( m_ChkDisconnect.Checked );
		}

		#region Component Designer generated code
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_Panel = new System.Windows.Forms.Panel();
            this.m_ChkDisconnect = new System.Windows.Forms.CheckBox();
            this.m_LblExpirationDate = new System.Windows.Forms.Label();
            this.m_LblLicenseKey = new System.Windows.Forms.Label();
            this.m_LblInstallKey = new System.Windows.Forms.Label();
            this.m_LblTerminaID = new System.Windows.Forms.Label();
            this.m_LblServer = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Panel
            // 
            this.m_Panel.Controls.Add(this.m_ChkDisconnect);
            this.m_Panel.Controls.Add(this.m_LblExpirationDate);
            this.m_Panel.Controls.Add(this.m_LblLicenseKey);
            this.m_Panel.Controls.Add(this.m_LblInstallKey);
            this.m_Panel.Controls.Add(this.m_LblTerminaID);
            this.m_Panel.Controls.Add(this.m_LblServer);
            this.m_Panel.Controls.Add(this.label7);
            this.m_Panel.Controls.Add(this.label6);
            this.m_Panel.Controls.Add(this.label5);
            this.m_Panel.Controls.Add(this.label4);
            this.m_Panel.Controls.Add(this.label3);
            this.m_Panel.Controls.Add(this.label2);
            this.m_Panel.Controls.Add(this.label1);
            this.m_Panel.Location = new System.Drawing.Point(0, 0);
            this.m_Panel.Name = "m_Panel";
            this.m_Panel.Size = new System.Drawing.Size(580, 378);
            this.m_Panel.TabIndex = 0;
            // 
            // m_ChkDisconnect
            // 
            this.m_ChkDisconnect.AutoSize = true;
            this.m_ChkDisconnect.Location = new System.Drawing.Point(16, 216);
            this.m_ChkDisconnect.Name = "m_ChkDisconnect";
            this.m_ChkDisconnect.Size = new System.Drawing.Size(422, 17);
            this.m_ChkDisconnect.TabIndex = 12;
            this.m_ChkDisconnect.Text = "Disconnect player from network services and switch the player to stand-alone mod" +
                "e.";
            this.m_ChkDisconnect.UseVisualStyleBackColor = true;
            this.m_ChkDisconnect.CheckedChanged += new System.EventHandler(this.m_ChkDisconnect_CheckedChanged);
            // 
            // m_LblExpirationDate
            // 
            this.m_LblExpirationDate.AutoSize = true;
            this.m_LblExpirationDate.Location = new System.Drawing.Point(168, 179);
            this.m_LblExpirationDate.Name = "m_LblExpirationDate";
            this.m_LblExpirationDate.Size = new System.Drawing.Size(61, 13);
            this.m_LblExpirationDate.TabIndex = 11;
            this.m_LblExpirationDate.Text = "31.12.2008";
            // 
            // m_LblLicenseKey
            // 
            this.m_LblLicenseKey.AutoSize = true;
            this.m_LblLicenseKey.Location = new System.Drawing.Point(168, 155);
            this.m_LblLicenseKey.Name = "m_LblLicenseKey";
            this.m_LblLicenseKey.Size = new System.Drawing.Size(216, 13);
            this.m_LblLicenseKey.TabIndex = 10;
            this.m_LblLicenseKey.Text = "00000000-0000-0000-0000-000000000000";
            // 
            // m_LblInstallKey
            // 
            this.m_LblInstallKey.AutoSize = true;
            this.m_LblInstallKey.Location = new System.Drawing.Point(168, 130);
            this.m_LblInstallKey.Name = "m_LblInstallKey";
            this.m_LblInstallKey.Size = new System.Drawing.Size(216, 13);
            this.m_LblInstallKey.TabIndex = 9;
            this.m_LblInstallKey.Text = "00000000-0000-0000-0000-000000000000";
            // 
            // m_LblTerminaID
            // 
            this.m_LblTerminaID.AutoSize = true;
            this.m_LblTerminaID.Location = new System.Drawing.Point(168, 108);
            this.m_LblTerminaID.Name = "m_LblTerminaID";
            this.m_LblTerminaID.Size = new System.Drawing.Size(47, 13);
            this.m_LblTerminaID.TabIndex = 8;
            this.m_LblTerminaID.Text = "client1-1";
            // 
            // m_LblServer
            // 
            this.m_LblServer.AutoSize = true;
            this.m_LblServer.Location = new System.Drawing.Point(168, 86);
            this.m_LblServer.Name = "m_LblServer";
            this.m_LblServer.Size = new System.Drawing.Size(121, 13);
            this.m_LblServer.TabIndex = 7;
            this.m_LblServer.Text = "www.server.example";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 179);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Expiration date:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 155);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "License key:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 130);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Installation code:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 108);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(131, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Player name (Terminal ID):";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Server:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(425, 29);
            this.label2.TabIndex = 1;
            this.label2.Text = "To monitor the player online or deploy content packages please use your installat" +
                "ion of evberia composer.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(275, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "This player is connected to evberia network services.";
            // 
            // DisconnectPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Panel);
            this.Name = "DisconnectPanel";
            this.Size = new System.Drawing.Size(586, 384);
            this.m_Panel.ResumeLayout(false);
            this.m_Panel.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion
    
    }
}
