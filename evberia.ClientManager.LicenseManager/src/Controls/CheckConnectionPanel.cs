/*
 * Wizard step that tests whether the terminal server host answers an HTTP request, optionally
 * through a proxy built from the form fields, and logs each stage in a list box. SetParam sets the
 * uninstall mode, resets state and starts the probe on a background thread. The worker reads the
 * proxy fields through Invoke on the parent form and writes log lines by marshalling to the UI
 * thread. A successful probe sets a flag that Save requires unless uninstalling, and any edit to
 * the proxy settings clears that flag. Next then chooses the following panel from whether the
 * server answered and whether this is an uninstall.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using evberia.ClientManager.LicenseManager.Common;
namespace evberia.ClientManager.LicenseManager.Controls
{
    public partial class CheckConnectionPanel : UserControl, IWizardPanel
    {
        /// <summary>
        /// Worker running CheckConnection; kept so Clear can abort a probe that is still running.
        /// </summary>
        private Thread m_CheckThread;
        /// <summary>
        /// Volatile because the worker writes it and the UI thread reads it in Save; it becomes
        /// true only after a 200 response.
        /// </summary>
        private volatile bool m_ConnectionSuccess;
        private IWizardPanel m_NextPanel;
        private IWizardPanel m_PrevPanel;
        private FrmLicenseManager m_Parent;
        /// <summary>
        /// Set through SetParam; in uninstall mode a failed probe still enables Next so the user
        /// can finish.
        /// </summary>
        private bool m_Uninstall;
        /// <summary>
        /// Written by the worker: true on a 200 response, false when an uninstall probe fails; Next
        /// and IsLast branch on it.
        /// </summary>
        private bool m_ConnectionEstablished;
        private object m_LockObj = new object();

        public CheckConnectionPanel()
        {
            InitializeComponent();
        }

        public Panel GetPanel()
        {
            return m_Panel;
        }

        public void Init(IWizardPanel prevPanel, FrmLicenseManager parent)
        {
            m_Uninstall = false;
            m_ConnectionSuccess = false;
            m_Parent = parent;
            // m_Parent is assigned before the text boxes are filled, because their TextChanged
            // handlers call m_Parent.EnableNextBtn.
            m_Parent.EnableNextBtn(false);

            m_ChkUseProxy.Checked = m_Parent.Profile.Connection.UseProxy;
            m_TxtProxyServer.Text = m_Parent.Profile.Connection.ProxyServer.Url;
            m_TxtProxyPort.Text = m_Parent.Profile.Connection.ProxyServer.Port.ToString();
            m_TxtProxyLogon.Text = m_Parent.Profile.Connection.ProxyServer.User;
            m_TxtProxyPassword.Text = m_Parent.Profile.Connection.ProxyServer.Password;

            // Setting Checked in code does not raise the Click handler, so the proxy fields are
            // enabled or disabled here.
            EnableControls(m_ChkUseProxy.Checked);

            m_PrevPanel = prevPanel;
        }

        public bool Save()
        {
            // On a validation failure CheckParams has already shown the warning, so this just
            // stops.
            if (!CheckParams())
            {
                return false;
            }
            
            if (!m_ConnectionSuccess && !m_Uninstall)
            {
                MessageBox.Show(this, "You must check connection before Next step", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            m_Parent.Profile.Connection.UseProxy = m_ChkUseProxy.Checked;
            m_Parent.Profile.Connection.ProxyServer.Url = m_TxtProxyServer.Text.Trim();
            // When the proxy box is unchecked CheckParams skips the port, so text such as "abc"
            // fails TryParse and is saved as 0.
            short port = 0;
            short.TryParse(m_TxtProxyPort.Text, out port);
            m_Parent.Profile.Connection.ProxyServer.Port = port;
            m_Parent.Profile.Connection.ProxyServer.User = m_TxtProxyLogon.Text;
            m_Parent.Profile.Connection.ProxyServer.Password = m_TxtProxyPassword.Text;
            return true;
        }

        /// <summary>
        /// Must run before a new probe so the previous worker is stopped and its log lines and
        /// success flag do not carry over.
        /// </summary>
        public void Clear()
        {
            if (m_CheckThread != null && m_CheckThread.IsAlive)
            {
                m_CheckThread.Abort();
            }
            m_ListConnectLog.Items.Clear();
            m_ConnectionSuccess = false;
            m_Parent.EnableNextBtn(false);
        }

        public IWizardPanel Next()
        {
            if (!Save())
            {
                return null;
            }

            // Uninstall without a server answer: the local license is deleted only on Yes, but
            // either answer still goes on to build the next panel.
            if (!m_ConnectionEstablished && m_Uninstall)
            {
                if (MessageBox.Show(this, "Connection can't be established. The license will be deleted on the local computer only.\r\n You must delete the unused terminal in webconsole. Are you sure you want to continue?",
                    "evberia License Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Utils.DeleteLicense();
                }
            }

            // Server answered, or not uninstalling, leads to AuthenticationPanel; uninstall with
            // no answer leads to ConnectPanel. A fresh panel is built on each call and gets the
            // uninstall flag.
            m_NextPanel = m_ConnectionEstablished || !m_Uninstall ? (IWizardPanel)new AuthenticationPanel() : new ConnectPanel();
            m_NextPanel.Init(this, m_Parent);
            m_NextPanel.SetParam(m_Uninstall);
            return m_NextPanel;
        }

        public IWizardPanel Back()
        {
            return m_PrevPanel;
        }

        public bool IsLast()
        {
            // True exactly when the worker has relabelled the Next button "Finish".
            return !m_ConnectionEstablished && m_Uninstall;
        }

        public bool IsFirst()
        {
            return false;
        }

        /// <summary>
        /// A null argument keeps the previous mode.
        /// </summary>
        public void SetParam(object o)
        {
            if (o != null)
            {
                m_Uninstall = (bool)o;
            }
            // Clear comes first so any earlier worker is aborted and the log is empty before the
            // new probe starts.
            Clear();
            StartCheckConnection();
        }

        private void EnableControls(bool enabled)
        {
            m_TxtProxyLogon.Enabled = enabled;
            m_TxtProxyPassword.Enabled = enabled;
            m_TxtProxyPort.Enabled = enabled;
            m_TxtProxyServer.Enabled = enabled;
            m_LblProxyLogon.Enabled = enabled;
            m_LblProxyPassword.Enabled = enabled;
            m_LblProxyPort.Enabled = enabled;
            m_LblProxyServer.Enabled = enabled;
        }

        private delegate void AddLogEntryCallback(string text);

        /// <summary>
        /// Runs on the worker thread started by StartCheckConnection.
        /// </summary>
        private void CheckConnection()
        {
            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            try
            {
                m_Parent.EnableNextBtn(false);
                AddLogEntry(string.Format("Establishing connection to {0}...", m_Parent.Profile.TerminalServer.Host));
                httpWebRequest = (HttpWebRequest)WebRequest.Create(m_Parent.Profile.TerminalServer.Host);
                // Invoke blocks until the delegate finishes, so the proxy is assigned before
                // GetResponse; the controls are read on the UI thread that owns them. A bad port
                // is only logged, and the proxy is still built with port 0.
                m_Parent.Invoke(new MethodInvoker(delegate
                {
                    if (m_ChkUseProxy.Checked)
                    {
                        short proxyport = 0;
                        if (!short.TryParse(m_TxtProxyPort.Text, out proxyport))
                        {
                            AddLogEntry("Incorrect value for proxy port");
                        }
                        WebProxy proxyObject = new WebProxy(m_TxtProxyServer.Text, proxyport);
                        proxyObject.Credentials = new NetworkCredential(m_TxtProxyLogon.Text, m_TxtProxyPassword.Text);

                        httpWebRequest.Proxy = proxyObject;
                    }
                }));
                AddLogEntry("Send request...");
                // HttpWebRequest throws a WebException for many error statuses, so those end in
                // the catch block; only non-200 codes that do not throw reach the else branch.
                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    AddLogEntry("Connection has been established successfully (Code: 200 OK)");
                    m_ConnectionSuccess = true;
                    m_Parent.EnableNextBtn(true);
                    m_ConnectionEstablished = true;
                    m_Parent.ChangeTextNextButton("Next >>");
                }
                else
                {
                    AddLogEntry(string.Format("Connection has been established with error (Code: {0} {1})", (int)httpWebResponse.StatusCode, httpWebResponse.StatusCode));
                    // Outside uninstall mode a failed probe leaves Next disabled, so the user must
                    // fix settings and retry.
                    if (m_Uninstall)
                    {
                        m_Parent.EnableNextBtn(true);
                        m_ConnectionEstablished = false;
                        m_Parent.ChangeTextNextButton("Finish");
                    }
                }
            }
            catch (Exception ex) when (!(ex is ThreadAbortException))
            {
                // ThreadAbortException is filtered out so an abort from Clear is not logged as a
                // connection error.
                AddLogEntry(ex.Message);
                if (m_Uninstall)
                {
                    m_Parent.EnableNextBtn(true);
                    m_ConnectionEstablished = false;
                    m_Parent.ChangeTextNextButton("Finish");
                }
            }
            finally
            {
                // Runs on success and failure alike, so the check button is always usable again;
                // closing the response releases the connection.
                EnableBtn();
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
            }
        }

        /// <summary>
        /// Validates only when the proxy is used, warning and focusing the port field on failure.
        /// Example: "" gives the empty message, "0" passes parsing but gives the range message.
        /// </summary>
        private bool CheckParams()
        {
            if (m_ChkUseProxy.Checked)
            {
                if (m_TxtProxyServer.Text.Trim().Length == 0)
                {
                    MessageBox.Show(this, "Proxy server can't be empty.", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (m_TxtProxyPort.Text.Trim().Length == 0)
                {
                    MessageBox.Show(this, "Port can't be empty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    m_TxtProxyPort.Focus();
                    return false;
                }
                short proxyport = 0;
                if (!short.TryParse(m_TxtProxyPort.Text, out proxyport))
                {
                    MessageBox.Show(this, "Invalid value for Port", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    m_TxtProxyPort.Focus();
                    return false;
                }
                if (proxyport < 1 || proxyport > 65536)
                {
                    MessageBox.Show(this, "Port should be more than 0 and less than 65536", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    m_TxtProxyPort.Focus();
                    return false;
                }
            }
            return true;
        }

        private void AddLogEntry(string text)
        {
            // Called from both threads; from the worker it re-invokes itself synchronously on the
            // UI thread, where the else branch adds the line.
            if (m_ListConnectLog.InvokeRequired)
            {
                m_ListConnectLog.Invoke(new AddLogEntryCallback(AddLogEntry), text);
            }
            else
            {
                m_ListConnectLog.Items.Add(text);
            }
        }

        private delegate void EnableBtnCallback();

        private void EnableBtn()
        {
            // Same marshalling pattern as AddLogEntry, so the finally block on the worker can
            // touch the button.
            if (btnCheckConnection.InvokeRequired)
            {
                btnCheckConnection.Invoke(new EnableBtnCallback(EnableBtn));
            }
            else
            {
                btnCheckConnection.Enabled = true;
            }
        }

        private void StartCheckConnection()
        {
            // The button stays disabled until EnableBtn runs in the worker's finally block, which
            // blocks a second click while a probe is running.
            btnCheckConnection.Enabled = false;
            m_ListConnectLog.Items.Clear();
            // A new thread is created for every probe.
            m_CheckThread = new Thread(new ThreadStart(CheckConnection));
            m_CheckThread.Start();
        }

        private void m_ChkUseProxy_Click(object sender, EventArgs e)
        {
            // Toggling the proxy invalidates an earlier probe; in uninstall mode Next keeps
            // whatever state the worker set.
            m_ConnectionSuccess = false;
            if (!m_Uninstall)
            {
                m_Parent.EnableNextBtn(false);
            }
            EnableControls(m_ChkUseProxy.Checked);
        }

        private void btnCheckConnection_Click(object sender, EventArgs e)
        {
            // A manual re-check is refused until the proxy fields pass validation.
            if (!CheckParams())
            {
                return;
            }
            StartCheckConnection();
        }


        /// <summary>
        /// The designer wires all four proxy text boxes to this handler, so editing any of them
        /// forces a new probe before Save succeeds.
        /// </summary>
        private void m_TxtProxyPassword_TextChanged(object sender, EventArgs e)
        {
            m_ConnectionSuccess = false;
            if (!m_Uninstall)
            {
                m_Parent.EnableNextBtn(false);
            }
        }
    }
}
