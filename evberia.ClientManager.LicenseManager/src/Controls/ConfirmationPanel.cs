/*
 * First wizard step, which only shows a fixed message. Next builds one AuthenticationPanel on
 * first use and returns that same instance on every later call. Back returns null and IsFirst
 * returns true, so the wizard cannot go back from this step.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ProfileLibraryNet;
using evberia.ClientManager.LicenseManager.Common;

namespace evberia.ClientManager.LicenseManager.Controls
{
    public partial class ConfirmationPanel : UserControl, IWizardPanel
    {
        private FrmLicenseManager m_Parent;
        private IWizardPanel m_NextPanel;

        public ConfirmationPanel()
        {
            InitializeComponent();
        }

        public Panel GetPanel()
        {
            return m_Panel;
        }

        public void Init(IWizardPanel prevPanel, FrmLicenseManager parent)
        {
            m_Parent = parent;
        }

        public IWizardPanel Next()
        {
            // Double-checked locking: the inner test stops two callers from each creating a panel.
            if (m_NextPanel == null)
            {
                lock (m_LockObj) { 
                    if (m_NextPanel == null)
                    {
                        m_NextPanel = new AuthenticationPanel();
                        m_NextPanel.Init(this, m_Parent);
                    }

                }
            }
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

        private object m_LockObj = new object();
    }
}
