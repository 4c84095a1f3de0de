/*
 * Wizard step that takes the user's User ID and password for the license server and decides which
 * step comes next. Init stores the owning form and the previous step, then SetParam chooses
 * between login mode and uninstall mode; SetParam reads the parent's profile, so Init has to run
 * first. In login mode, Next checks the credentials against the server through the parent's client
 * and hands the customer ID and status to a license list step. With the create-account box ticked,
 * Next opens a registration step without any login. In uninstall mode the installation and
 * terminal are removed on the server and the local license is deleted before a connect step is
 * shown; each following step is created once and reused.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ProfileLibraryNet;
using System.Net;
using evberia.ClientManager.LicenseManager.TerminalServiceClient;

namespace evberia.ClientManager.LicenseManager.Controls
{
    public class AuthenticationPanel : UserControl, IWizardPanel
	{
		#region Declare variables

        /// <summary>
        /// Owning form; supplies the web service Client and the Profile used for the server
        /// address, the proxy and the stored credentials.
        /// </summary>
        private FrmLicenseManager m_Parent;

        /// <summary>
        /// Step returned by Back, replaced on every Init.
        /// </summary>
        private IWizardPanel m_PrevPanel;

        /// <summary>
        /// Following steps, created on first use by Next and kept for later visits; each has its
        /// own lock object below.
        /// </summary>
        private IWizardPanel m_LicenseListPanel;
        private IWizardPanel m_RegistrationPanel;
        private IWizardPanel m_ConnectPanel;

        /// <summary>
        /// True while the panel is in uninstall mode; Init clears it and SetParam sets it from its
        /// argument.
        /// </summary>
        private bool m_Uninstall;

        /// <summary>
        /// Lock objects guarding the lazy creation of the license list, registration and connect
        /// steps, in that order.
        /// </summary>
        private object m_LockLicenseObj = new Object();
        private object m_LockRegObj = new Object();
        private object m_LockConnectObj = new object();

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel m_Panel;
		private System.Windows.Forms.Label m_LblTitle;
		private System.Windows.Forms.Label m_LblUserID;
		private System.Windows.Forms.Label m_LblPassword;
		private System.Windows.Forms.TextBox m_TxtUserID;
		private System.Windows.Forms.TextBox m_TxtPassword;
        /// <summary>
        /// Offered only in login mode for one server URL (see SetParam); ticking it disables the
        /// credential fields and makes Next open the registration step instead of logging in.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ChkCreateAccount;        
        #endregion

		public AuthenticationPanel()
		{
			InitializeComponent();
		}

		#region Public methods of IWizardPanel interface

		public System.Windows.Forms.Panel GetPanel()
		{
			return m_Panel;
		}

		/// <summary>
		/// Must be called before SetParam, which reads m_Parent.Profile; leaves the panel in login
		/// mode until SetParam says otherwise.
		/// </summary>
		public void Init(IWizardPanel prevPanel, FrmLicenseManager parent )
		{
			m_Parent = parent;
			m_PrevPanel = prevPanel;

			m_Uninstall = false;
		}

        /// <summary>
        /// Checks that both trimmed fields are non-empty, points the client at the server and logs
        /// in through Authorization. On empty input, a rejected login or any exception it shows a
        /// message and returns false; on empty input the out values stay 0.
        /// </summary>
        public bool AuthProcess(out int customerID, out int customerStatus)
        {
            customerID = 0;
            customerStatus = 0;
            try
            {
                if (m_TxtUserID.Text.Trim().Length == 0)
                {
                    MessageBox.Show(this, "User-ID cannot be empty", "evberia License Manager",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    m_TxtUserID.Focus();
                    return false;
                }

                if (m_TxtPassword.Text.Trim().Length == 0)
                {
                    MessageBox.Show(this, "Password can't be empty", "evberia License Manager",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    m_TxtPassword.Focus();
                    return false;
                }

                // The server address and proxy must be set on the client before Authorization
                // makes its login call.
                InitWebClient();
                
                return Authorization(out customerID, out customerStatus);
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "evberia License Manager",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Removes this installation from the server and deletes the local license. With an empty
        /// User ID or password no server call is made, and only the local license is deleted once
        /// the user agrees. Otherwise the order is login, RemoveInstallation, DeleteTerminal, then
        /// the local delete; a failed step returns before the local license is touched. An
        /// exception in these steps offers the local-only delete instead. Returns true only when
        /// the local license was deleted.
        /// </summary>
        public bool UninstallProcess()
        {

            try
            {
                if (m_TxtUserID.Text.Trim().Length == 0 || m_TxtPassword.Text.Trim().Length == 0)
                {
                    if (MessageBox.Show(this, "User ID or Password is empty. The license will be deleted on the local computer only.\r\n You must delete the unused terminal in webconsole. Are you sure you want to continue?", "evberia License Manager",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                       Utils.DeleteLicense();
                       return true;
                    }
                    return false;
                }

                try
                {
                    InitWebClient();

                    int customerID = 0;
                    int customerStatus = 0;
                    if (Authorization(out customerID, out customerStatus))
                    {
                        // The license record is read from the license file so its license key,
                        // installation key and terminal ID can be sent to the server.
                        LicenseRecord lRec = new LicenseRecordClass();
                        lRec.Load(Utils.LicensePath, "evberia"); 
                        int errCode = 0;
                        TerminalServiceResult res = m_Parent.Client.RemoveInstallation(lRec.LicenseKey, lRec.InstallKey, out errCode);
                        if(!res.Success)
                        {
                            MessageBox.Show(this,  res.ErrMsg, "evberia License Manager",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        // A positive error code means the server refused the removal; codes 1 to 4
                        // get their own message, any other positive code returns false without
                        // one.
                        if (errCode > 0)
                        {
                            switch (errCode)
                            {
                                case 1:
                                    MessageBox.Show(this, "Unknown license key " + lRec.LicenseKey, "evberia License Manager",
                                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    break;
                                case 2:
                                     MessageBox.Show(this, "Unknown installation key " + lRec.InstallKey, "evberia License Manager",
                                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    break;
                                case 3:
                                     MessageBox.Show(this, "Installation key " + lRec.InstallKey + " was not registered for license ", "evberia License Manager",
                                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    break;
                                case 4:
                                     MessageBox.Show(this, "Offline license cannot be removed", "evberia License Manager",
                                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    break;
                            }
                            return false;
                        }

                        // The terminal is removed only after the installation removal has
                        // succeeded.
                        TerminalServiceResult t = m_Parent.Client.DeleteTerminal(lRec.TerminalID);
                        if(!t.Success)
                        {
                            MessageBox.Show(this, "Terminal can't be removed. Reason: \r\n" + t.ErrMsg, "evberia License Manager",
                                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }

                       Utils.DeleteLicense();
                        // Setting ManualDisconnected writes 1 straight into the setup profile
                        // file, so the flag persists although the loaded object is dropped. Load
                        // can throw SetupProfileSyntaxException when the file lacks required
                        // values, which lands in the catch below after the license is already
                        // deleted.
                        if (System.IO.File.Exists(Utils.AutoRegProfilePath))
                        {
                            SetupProfile autoRegSettings = SetupProfile.Load (Utils.AutoRegProfilePath);
                            autoRegSettings.ManualDisconnected = 1;
                            autoRegSettings = null;
                        }
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    if (MessageBox.Show(this, "Can't disconnect player.\r\nReason:" + ex.Message + "\r\n. The license will be deleted on the local computer only.\r\n You must delete the unused terminal in webconsole. Are you sure you want to continue?", "evberia License Manager",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Utils.DeleteLicense();
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, "Can't disconnect player from server.\r\n" + exc.Message, "evberia License Manager",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }

            return false;
        }

		public void Clear()
		{			
		}
		        
		/// <summary>
		/// Returns the step to show next, or null to stay on this panel. Uninstall mode moves to
		/// the connect step only after UninstallProcess succeeds. In login mode an unticked box
		/// requires a successful login and passes its results on, while a ticked box skips the
		/// login.
		/// </summary>
		public IWizardPanel Next()
		{
            if (m_Uninstall)
			{
				if (!UninstallProcess()) return null;

                if (m_ConnectPanel == null)
                {
                    // The field is tested again inside the lock so a single ConnectPanel is
                    // created and then reused.
                    lock (m_LockConnectObj)
                    {
                        if (m_ConnectPanel == null)
                        {
                            m_ConnectPanel = new ConnectPanel();                        
                        }
                    }
                }
                // Init runs on every visit, passing this panel as the previous step.
                m_ConnectPanel.Init(this, m_Parent);
                return m_ConnectPanel;
            }
			else
			{

                if (!m_ChkCreateAccount.Checked)
                {
                    int customerID = 0;
                    int customerStatus = 0;
                    if (!AuthProcess(out customerID, out customerStatus))
                        return null;

                    if (m_LicenseListPanel == null)
                    {
                        lock (m_LockLicenseObj)
                        {
                            if (m_LicenseListPanel == null)
                            {
                                m_LicenseListPanel = new LicenseListPanel();
                            }
                        }
                    }
                    // Customer ID and status are passed as a two-element object array, ID first,
                    // and SetParam is called before Init on that step.
                    m_LicenseListPanel.SetParam(new object[2] { customerID, customerStatus });
                    m_LicenseListPanel.Init(this, m_Parent);
                    return m_LicenseListPanel;
                }
                else
                {
                    // No login happens on this path; only the client's address and proxy are set
                    // up before the registration step is shown.
                    InitWebClient();

                    if (m_RegistrationPanel == null)
                    {
                        lock (m_LockRegObj)
                        {
                            if (m_RegistrationPanel == null)
                            {
                                m_RegistrationPanel = new RegistrationPanel();
                                // Unlike the other steps, the registration step is initialised
                                // only when it is created, while its parameter is reset to null on
                                // every visit.
                                m_RegistrationPanel.Init(this, m_Parent);
                             }
                        }
                    }
                    m_RegistrationPanel.SetParam (null);
                    return m_RegistrationPanel;
                }
			}
		}

		public IWizardPanel Back()
		{
			return m_PrevPanel;
		}

		/// <summary>
		/// In uninstall mode this panel reports itself as last even though Next still returns the
		/// connect step.
		/// </summary>
		public bool IsLast()
		{
			return m_Uninstall;
		}

		public bool IsFirst()
		{
			return false;
		}

		/// <summary>
		/// A null argument means login mode; anything else must be a boxed bool, where true selects
		/// uninstall mode and another type throws InvalidCastException.
		/// </summary>
		public void SetParam(object o)
		{
            m_Uninstall = false;

            if (o != null)
            {
			    m_Uninstall = (bool)o;
            }

            // The create-account box is shown only in login mode and only when the terminal server
            // URL, compared in lower case, equals this host.
            m_ChkCreateAccount.Visible = (!m_Uninstall) &&
                (m_Parent.Profile.TerminalServer.Url.ToLower() == "www.terminal-portal.example");
		}
        #endregion

        #region Event handlers
        /// <summary>
        /// Ticking the box greys out the title and credential fields; unticking enables them again.
        /// </summary>
        private void m_ChkCreateAccount_Click(object sender, EventArgs e)
        {
            SetEnabled(!m_ChkCreateAccount.Checked);
        }

        /// <summary>
        /// Pressing Enter in the password field only enables the parent's Next button; it does not
        /// move to the next step.
        /// </summary>
        private void m_TxtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                m_Parent.EnableNextBtn (true);
            }
        }
        #endregion

        #region Declare internal methods
        private void SetEnabled(bool enabled)
        {
            m_LblPassword.Enabled = enabled;
            m_LblTitle.Enabled = enabled;
            m_LblUserID.Enabled = enabled;
            m_TxtPassword.Enabled = enabled;
            m_TxtUserID.Enabled = enabled;
        }
        
        /// <summary>
        /// Points the parent's client at Profile.TerminalServer.Host and, when UseProxy is set,
        /// attaches a proxy built from the profile's proxy server, port and credentials. When
        /// UseProxy is off the client's proxy is left as it was.
        /// </summary>
        private void InitWebClient()
        {
            m_Parent.Client.Url = m_Parent.Profile.TerminalServer.Host;
            if (m_Parent.Profile.Connection.UseProxy)
            {
                WebProxy proxy = new WebProxy(m_Parent.Profile.Connection.ProxyServer.Url, (int)m_Parent.Profile.Connection.ProxyServer.Port);
                proxy.Credentials = new NetworkCredential(
                        m_Parent.Profile.Connection.ProxyServer.User, m_Parent.Profile.Connection.ProxyServer.Password);
                m_Parent.Client.Proxy = proxy;
            }
        }

        /// <summary>
        /// Logs in with the license key of a freshly initialised license record and the trimmed
        /// credentials. A failed call or an error code from 1 to 4 shows a message and returns
        /// false, and codes 1 and 2 share one message. A positive code outside 1 to 4 is not
        /// treated as a failure. On success the credentials become the client's authentication
        /// header and are copied into Profile.TerminalServer; UninstallProcess calls this before
        /// its RemoveInstallation and DeleteTerminal calls.
        /// </summary>
        private bool Authorization(out int customerID, out int customerStatus)
        {
            LicenseRecord lRec = new LicenseRecordClass();
            lRec.Init();
            int errCode = 0;
            TerminalServiceResult res = m_Parent.Client.LicenseLogin(lRec.LicenseKey, m_TxtUserID.Text.Trim(), m_TxtPassword.Text.Trim(), out customerID, out customerStatus, out errCode);
            if (!res.Success)
            {
                MessageBox.Show(this, res.ErrMsg, "evberia license manager",
                                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            
            if (errCode > 0)
            {
                switch (errCode)
                {
                    case 1:
                        MessageBox.Show(this, "Invalid user name or password by login to license server", "evberia License Manager",
                                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                   case 2:
                        MessageBox.Show(this, "Invalid user name or password by login to license server", "evberia License Manager",
                                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    case 3:
                        MessageBox.Show(this, "Unknown license key was used by login to license server", "evberia License Manager",
                                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    case 4:
                        MessageBox.Show(this, "Invalid user name and password for this license key", "evberia License Manager",
                                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    
                }
            }
            
            AuthenticationHeader auth = new AuthenticationHeader();
            auth.User = m_TxtUserID.Text.Trim();
            auth.Password = m_TxtPassword.Text.Trim();
            m_Parent.Client.AuthenticationHeaderValue = auth;

            m_Parent.Profile.TerminalServer.User = m_TxtUserID.Text.Trim();
            m_Parent.Profile.TerminalServer.Password = m_TxtPassword.Text.Trim();
            return true;
        }
        #endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal; base disposal runs in
			// both cases.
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
            this.m_Panel = new System.Windows.Forms.Panel();
            this.m_ChkCreateAccount = new System.Windows.Forms.CheckBox();
            this.m_TxtPassword = new System.Windows.Forms.TextBox();
            this.m_TxtUserID = new System.Windows.Forms.TextBox();
            this.m_LblPassword = new System.Windows.Forms.Label();
            this.m_LblUserID = new System.Windows.Forms.Label();
            this.m_LblTitle = new System.Windows.Forms.Label();
            this.m_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Panel
            // 
            this.m_Panel.Controls.Add(this.m_ChkCreateAccount);
            this.m_Panel.Controls.Add(this.m_TxtPassword);
            this.m_Panel.Controls.Add(this.m_TxtUserID);
            this.m_Panel.Controls.Add(this.m_LblPassword);
            this.m_Panel.Controls.Add(this.m_LblUserID);
            this.m_Panel.Controls.Add(this.m_LblTitle);
            this.m_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Panel.Location = new System.Drawing.Point(0, 0);
            this.m_Panel.Name = "m_Panel";
            this.m_Panel.Size = new System.Drawing.Size(679, 435);
            this.m_Panel.TabIndex = 0;
            // 
            // m_ChkCreateAccount
            // 
            this.m_ChkCreateAccount.AutoSize = true;
            this.m_ChkCreateAccount.Location = new System.Drawing.Point(17, 131);
            this.m_ChkCreateAccount.Name = "m_ChkCreateAccount";
            this.m_ChkCreateAccount.Size = new System.Drawing.Size(475, 17);
            this.m_ChkCreateAccount.TabIndex = 5;
            this.m_ChkCreateAccount.Text = "I do not have the account on evberia network services and want to create my a" +
    "ccount now";
            this.m_ChkCreateAccount.UseVisualStyleBackColor = true;
            this.m_ChkCreateAccount.Click += new System.EventHandler(this.m_ChkCreateAccount_Click);
            // 
            // m_TxtPassword
            // 
            this.m_TxtPassword.Location = new System.Drawing.Point(77, 77);
            this.m_TxtPassword.Name = "m_TxtPassword";
            this.m_TxtPassword.Size = new System.Drawing.Size(254, 20);
            this.m_TxtPassword.TabIndex = 4;
            this.m_TxtPassword.UseSystemPasswordChar = true;
            this.m_TxtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TxtPassword_KeyDown);
            // 
            // m_TxtUserID
            // 
            this.m_TxtUserID.Location = new System.Drawing.Point(77, 49);
            this.m_TxtUserID.Name = "m_TxtUserID";
            this.m_TxtUserID.Size = new System.Drawing.Size(254, 20);
            this.m_TxtUserID.TabIndex = 3;
            // 
            // m_LblPassword
            // 
            this.m_LblPassword.AutoSize = true;
            this.m_LblPassword.Location = new System.Drawing.Point(15, 80);
            this.m_LblPassword.Name = "m_LblPassword";
            this.m_LblPassword.Size = new System.Drawing.Size(56, 13);
            this.m_LblPassword.TabIndex = 2;
            this.m_LblPassword.Text = "Password:";
            // 
            // m_LblUserID
            // 
            this.m_LblUserID.AutoSize = true;
            this.m_LblUserID.Location = new System.Drawing.Point(15, 52);
            this.m_LblUserID.Name = "m_LblUserID";
            this.m_LblUserID.Size = new System.Drawing.Size(46, 13);
            this.m_LblUserID.TabIndex = 1;
            this.m_LblUserID.Text = "User ID:";
            // 
            // m_LblTitle
            // 
            this.m_LblTitle.AutoSize = true;
            this.m_LblTitle.Location = new System.Drawing.Point(14, 20);
            this.m_LblTitle.Name = "m_LblTitle";
            this.m_LblTitle.Size = new System.Drawing.Size(284, 13);
            this.m_LblTitle.TabIndex = 0;
            this.m_LblTitle.Text = "Please enter your network services User-ID and Password:";
            // 
            // AuthenticationPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Panel);
            this.Name = "AuthenticationPanel";
            this.Size = new System.Drawing.Size(679, 435);
            this.m_Panel.ResumeLayout(false);
            this.m_Panel.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
		#endregion
	}
}
