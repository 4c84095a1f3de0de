/*
 * Provides the first wizard page, where the user picks either the built-in default network
 * services server or a custom host and port, and writes that choice into the parent form's
 * profile. Init reads the terminal server entry of the profile to choose which option starts
 * checked. Save validates the custom fields and copies one host and port into the terminal, file
 * and content management server entries. Next calls Save and then builds the following page once,
 * reusing it on later calls. Init must run before Save or Next, because it is the only place that
 * sets m_Parent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace evberia.ClientManager.LicenseManager.Controls
{
	public class ConnectPanel : System.Windows.Forms.UserControl, IWizardPanel
	{
		/// <summary>
		/// Created on the first successful Next and reused afterwards, so the following page keeps
		/// its state when revisited.
		/// </summary>
		private IWizardPanel m_NextPanel = null;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel m_Panel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private FrmLicenseManager m_Parent = null;
		private System.Windows.Forms.RadioButton m_ConnectToOurServer;
		private System.Windows.Forms.RadioButton m_ConnectToCustomerServer;
		private System.Windows.Forms.Label m_LblServer;
		private System.Windows.Forms.TextBox m_TxtServerAddress;
		private System.Windows.Forms.Label m_LblPort;
		private System.Windows.Forms.TextBox m_TxtServerPort;
		//monitor obj for lazy init
		private object m_LockObj = new object();		

		public ConnectPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region IWizardPanel interface
		/// <summary>
		/// Returns the inner docked panel that the wizard hosts; it throws if InitializeComponent
		/// has not created that panel.
		/// </summary>
		public Panel GetPanel()
		{
			if(m_Panel == null)
			{
				throw new NullReferenceException();
			}

			return m_Panel;
		}

		/// <summary>
		/// Checks the default option only when the terminal server host equals the built-in default
		/// and the port is 0, 80 or 443; for example, the default host on port 8080 is shown as a
		/// custom server with both fields filled in.
		/// </summary>
		public void Init(IWizardPanel prevPanel, FrmLicenseManager parent)
		{
			m_Parent = parent;
			
			if (m_Parent.Profile.TerminalServer.Url == "www.nsserver.example" &&
				( m_Parent.Profile.TerminalServer.Port == 0 ||	m_Parent.Profile.TerminalServer.Port == 80 ||
				  m_Parent.Profile.TerminalServer.Port == 443 ) )
			{
				m_ConnectToOurServer.Checked = true;
				EnableControls( false );
			}
			else
			{
				m_ConnectToCustomerServer.Checked = true;
				EnableControls( true );
				m_TxtServerAddress.Text = m_Parent.Profile.TerminalServer.Url;
				// A stored port of 0 is displayed as 80, the same port Save writes for the default
				// option.
				m_TxtServerPort.Text = m_Parent.Profile.TerminalServer.Port == 0 ? "80" : m_Parent.Profile.TerminalServer.Port.ToString();
			}
		}

		/// <summary>
		/// Returns false and leaves the profile untouched when a custom field fails a check; each
		/// failure shows a warning and puts focus on the box at fault.
		/// </summary>
		public bool Save()
		{
			// These values apply when the default option is checked; the custom branch replaces
			// them after validation.
			string strNewServer = "www.nsserver.example";
			short  shNewPort = 80;
			if ( m_ConnectToCustomerServer.Checked )
			{
				if ( m_TxtServerAddress.Text.Trim().Length == 0 )
				{
					MessageBox.Show( this, "Network service server can't be empty.", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					m_TxtServerAddress.Focus();
					return false;
				}

				if ( m_TxtServerPort.Text.Trim().Length == 0 )
				{
					MessageBox.Show( this, "Port can't be empty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					m_TxtServerPort.Focus();
					return false;
				}

				short sh = 0;
				// TryParse rejects text that is not a number and values outside the short range,
				// so input such as "70000" fails here.
				if ( !short.TryParse( m_TxtServerPort.Text, out sh ) )
				{
					MessageBox.Show( this, "Invalid value for Port", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					m_TxtServerPort.Focus();
					return false;
				}
				
				if ( sh < 1 || sh > 65536 )
				{
					MessageBox.Show( this, "Port should be more than 0 and less than 65536", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					m_TxtServerPort.Focus();
					return false;
				}

				strNewServer = m_TxtServerAddress.Text.Trim();
				shNewPort = sh;
			}

			// All three server entries get the same host and port and differ only in their call
			// path.
			m_Parent.Profile.TerminalServer.Url = strNewServer;
			m_Parent.Profile.TerminalServer.Port = shNewPort;
			m_Parent.Profile.TerminalServer.CallPath = "\\TerminalServiceNet\\TerminalServiceNet.asmx";			
			m_Parent.Profile.FileServer.Url  = strNewServer;
			m_Parent.Profile.FileServer.Port = shNewPort;
			m_Parent.Profile.FileServer.CallPath = "\\LogTransferService\\LogTransferService.asmx";
			m_Parent.Profile.ContentManagementServer.Url = strNewServer;
			m_Parent.Profile.ContentManagementServer.Port = shNewPort;
			m_Parent.Profile.ContentManagementServer.CallPath = "\\FileServiceNet\\FileService.asmx";
			return true;
		}

		public void Clear()
		{}

		/// <summary>
		/// A null result keeps the wizard on this page whenever Save fails.
		/// </summary>
		public IWizardPanel Next()
		{
			//try save the info first
			if ( !Save() )
			{
				return null;
			}

			//return null because we are in the end
			if(IsLast())
			{
				return null;
			}

			//lazy initialization of the next panel
			if(m_NextPanel == null)
			{
				lock(m_LockObj)
				{
					if(m_NextPanel == null)
					{
						m_NextPanel = new CheckConnectionPanel();
						m_NextPanel.Init(this, m_Parent);
					}
				}
			}

			// Passes null here, whereas DisconnectPanel passes true, so the shared next page is
			// reached with a different parameter from each page.
			m_NextPanel.SetParam(null);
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
		/// Both radio buttons share this handler, so the host and port inputs are editable only
		/// while the custom option is checked.
		/// </summary>
		private void ConnectToServer_Click(object sender, System.EventArgs e)
		{
			EnableControls( m_ConnectToCustomerServer.Checked );			
		}

		/// <summary>
		/// Pressing Enter in the address box turns on the parent's Next button.
		/// </summary>
		private void m_TxtServerAddress_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.Return )
			{
				m_Parent.EnableNextBtn( true );
			}
		}

		/// <summary>
		/// Enables or disables the custom host and port boxes together with their labels.
		/// </summary>
		private void EnableControls(bool enable)
		{
			m_TxtServerAddress.Enabled = enable;
			m_TxtServerPort.Enabled = enable;
			m_LblPort.Enabled = enable;
			m_LblServer.Enabled = enable;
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
            this.m_TxtServerPort = new System.Windows.Forms.TextBox();
            this.m_LblPort = new System.Windows.Forms.Label();
            this.m_TxtServerAddress = new System.Windows.Forms.TextBox();
            this.m_LblServer = new System.Windows.Forms.Label();
            this.m_ConnectToCustomerServer = new System.Windows.Forms.RadioButton();
            this.m_ConnectToOurServer = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Panel
            // 
            this.m_Panel.Controls.Add(this.m_TxtServerPort);
            this.m_Panel.Controls.Add(this.m_LblPort);
            this.m_Panel.Controls.Add(this.m_TxtServerAddress);
            this.m_Panel.Controls.Add(this.m_LblServer);
            this.m_Panel.Controls.Add(this.m_ConnectToCustomerServer);
            this.m_Panel.Controls.Add(this.m_ConnectToOurServer);
            this.m_Panel.Controls.Add(this.label2);
            this.m_Panel.Controls.Add(this.label1);
            this.m_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Panel.Location = new System.Drawing.Point(0, 0);
            this.m_Panel.Name = "m_Panel";
            this.m_Panel.Size = new System.Drawing.Size(519, 238);
            this.m_Panel.TabIndex = 0;
            // 
            // m_TxtServerPort
            // 
            this.m_TxtServerPort.Location = new System.Drawing.Point(397, 156);
            this.m_TxtServerPort.Name = "m_TxtServerPort";
            this.m_TxtServerPort.Size = new System.Drawing.Size(49, 20);
            this.m_TxtServerPort.TabIndex = 7;
            this.m_TxtServerPort.Text = "80";
            // 
            // m_LblPort
            // 
            this.m_LblPort.AutoSize = true;
            this.m_LblPort.Location = new System.Drawing.Point(362, 159);
            this.m_LblPort.Name = "m_LblPort";
            this.m_LblPort.Size = new System.Drawing.Size(29, 13);
            this.m_LblPort.TabIndex = 6;
            this.m_LblPort.Text = "Port:";
            // 
            // m_TxtServerAddress
            // 
            this.m_TxtServerAddress.Location = new System.Drawing.Point(181, 156);
            this.m_TxtServerAddress.Name = "m_TxtServerAddress";
            this.m_TxtServerAddress.Size = new System.Drawing.Size(164, 20);
            this.m_TxtServerAddress.TabIndex = 5;
            this.m_TxtServerAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TxtServerAddress_KeyDown);
            // 
            // m_LblServer
            // 
            this.m_LblServer.AutoSize = true;
            this.m_LblServer.Location = new System.Drawing.Point(51, 159);
            this.m_LblServer.Name = "m_LblServer";
            this.m_LblServer.Size = new System.Drawing.Size(124, 13);
            this.m_LblServer.TabIndex = 4;
            this.m_LblServer.Text = "Network services server:";
            // 
            // m_ConnectToCustomerServer
            // 
            this.m_ConnectToCustomerServer.AutoSize = true;
            this.m_ConnectToCustomerServer.Location = new System.Drawing.Point(20, 128);
            this.m_ConnectToCustomerServer.Name = "m_ConnectToCustomerServer";
            this.m_ConnectToCustomerServer.Size = new System.Drawing.Size(250, 17);
            this.m_ConnectToCustomerServer.TabIndex = 3;
            this.m_ConnectToCustomerServer.TabStop = true;
            this.m_ConnectToCustomerServer.Text = "Connect player to other network services server";
            this.m_ConnectToCustomerServer.UseVisualStyleBackColor = true;
            this.m_ConnectToCustomerServer.Click += new System.EventHandler(this.ConnectToServer_Click);
            // 
            // m_ConnectToOurServer
            // 
            this.m_ConnectToOurServer.AutoSize = true;
            this.m_ConnectToOurServer.Location = new System.Drawing.Point(20, 105);
            this.m_ConnectToOurServer.Name = "m_ConnectToOurServer";
            this.m_ConnectToOurServer.Size = new System.Drawing.Size(278, 17);
            this.m_ConnectToOurServer.TabIndex = 2;
            this.m_ConnectToOurServer.TabStop = true;
            this.m_ConnectToOurServer.Text = "Connect player to evberia network services server";
            this.m_ConnectToOurServer.UseVisualStyleBackColor = true;
            this.m_ConnectToOurServer.Click += new System.EventHandler(this.ConnectToServer_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(17, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(482, 56);
            this.label2.TabIndex = 1;
            this.label2.Text = "This setup assistant will connect your player to evberia network services and" +
                " allow you to monitor the system online and deploy the content packages";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(254, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Welcome to evberia composer network services.";
            // 
            // ConnectPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Panel);
            this.Name = "ConnectPanel";
            this.Size = new System.Drawing.Size(519, 238);
            this.m_Panel.ResumeLayout(false);
            this.m_Panel.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion
    
    }
}
