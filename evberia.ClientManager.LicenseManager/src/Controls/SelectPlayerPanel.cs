/*
 * Shows the terminal IDs of a license that have no installation bound to them yet, and lets the
 * user either pick one or create a new terminal. SetParam takes the customer id and license key
 * from the previous step. FillTerminalList then gets the license details from the parent's client,
 * parses the XML into an ADODB recordset and fills the grid. Next either hands off to
 * RegisterPlayerPanel, or first runs SaveInstallation to bind a fresh installation key to the
 * chosen terminal and then moves to DisconnectPanel. Either successor gets the same three-item
 * parameter array, and the checkbox sets both the grid's enabled state and the parent's
 * Next/Finish text.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ADODB;
using evberia.ClientManager.TerminalService.Adapters;
using evberia.ClientManager.LicenseManager.TerminalServiceClient;

namespace evberia.ClientManager.LicenseManager.Controls
{
    public partial class SelectPlayerPanel : UserControl, IWizardPanel
    {
        /// <summary>
        /// Supplies Client, Profile and the button-text setter, so Init must run before SetParam or
        /// any checkbox change, since those paths read it.
        /// </summary>
        private FrmLicenseManager m_Parent;
        private IWizardPanel m_NextPanel;
        private IWizardPanel m_PrevPanel;
        private string m_LicenseKey;
        private int m_CustomerId;
        private object m_LockObj = new object();

        public SelectPlayerPanel()
        {
            InitializeComponent();
        }

        #region IWizardPanel Members

        public Panel GetPanel()
        {
            return m_Panel;
        }

        public void Init(IWizardPanel prevPanel, FrmLicenseManager parent)
        {
            m_PrevPanel = prevPanel;
            m_Parent = parent;
        }

        public IWizardPanel Next()
        {
            // Blocks only the case where neither option is chosen; returning null produces no next
            // panel, so the wizard gets nothing to move to.
            if (!m_ChkCreateNewTerminal.Checked && m_GridListPlayer.SelectedRows.Count == 0)
            {
                MessageBox.Show(this, "You must select existing terminal or create new terminal", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }


            // SaveInstallation runs before DisconnectPanel is created, so when it fails
            // m_NextPanel keeps its old value and null is returned.
            if (m_ChkCreateNewTerminal.Checked)
            {
                // we will have to add new terminalID, so Register Panel
                m_NextPanel = new RegisterPlayerPanel();
            }
            else
            {
                // we have to update installation
                if (!SaveInstallation())
                {
                    return null;
                }
                m_NextPanel = new DisconnectPanel();
            }

            // Init comes before SetParam because the next panel may need its parent while it
            // handles the parameters.
            m_NextPanel.Init(this, m_Parent);
            string terminalId = "";
            if (!m_ChkCreateNewTerminal.Checked)
            {
                terminalId = m_GridListPlayer.SelectedRows[0].Cells["terminalId"].Value as string ?? "";
            }
            // Order is customer id, license key, terminal id; for a new terminal this is, for
            // example, { 42, key, "" }.
            object o = new object[] { m_CustomerId, m_LicenseKey, terminalId };
            m_NextPanel.SetParam(o);
            return m_NextPanel;
        }

        public IWizardPanel Back()
        {
            return m_PrevPanel;
        }

        public bool IsLast()
        {
            // Agrees with the button text set in m_ChkCreateNewTerminal_CheckedChanged: Finish
            // when an existing terminal is used.
            return !m_ChkCreateNewTerminal.Checked; // if we want to register new player, then this is not last panel; otherwise it is last
        }

        public bool IsFirst()
        {
            return false;
        }

        public void SetParam(object o)
        {
            if (o != null)
            {
                // Expects an object[] with an int at index 0 and a string at index 1, or the cast
                // throws; a null argument skips this but still reloads the list with the key
                // already stored.
                object[] p = (object[])o;
                m_CustomerId = (int)p[0];
                m_LicenseKey = (string)p[1];
                m_LblLicenseKey.Text = m_LicenseKey;
            }
            m_GridListPlayer.Enabled = !m_ChkCreateNewTerminal.Checked;
            FillTerminalList();
        }

        #endregion

        private void m_ChkCreateNewTerminal_CheckedChanged(object sender, EventArgs e)
        {
            m_GridListPlayer.Enabled = !m_ChkCreateNewTerminal.Checked;
            // Create-new leads on to RegisterPlayerPanel, so the button reads Next; an existing
            // terminal ends the wizard here, so it reads Finish.
            string buttonText = m_ChkCreateNewTerminal.Checked ? "Next >>" : "Finish";
            m_Parent.ChangeTextNextButton(buttonText);
        }

        // fills terminal list from web service
        private void FillTerminalList()
        {
            string xmlString;
            // The call's status and the recordset XML come back separately; the XML is used only
            // when Success is true.
            TerminalServiceResult res = m_Parent.Client.GetLicenseDetails(m_LicenseKey, out xmlString);

            if (!res.Success)
            {
                MessageBox.Show(this, res.ErrMsg, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            Recordset rst = null;
            Recordset installations = null;
            try
            {
                rst = RecordsetSOAPAdapter.GetRecordset(xmlString);
                // Installations arrive as a nested recordset in the LicenseInstallations field;
                // when it is missing the method returns, but the finally block still runs.
                installations = rst.Fields["LicenseInstallations"].Value as Recordset;

                if (installations == null)
                {
                    return;
                }
                m_GridListPlayer.Rows.Clear();
                // EOF and BOF both true means an empty recordset, where MoveFirst would fail, so
                // it is skipped.
                if (!(installations.EOF && installations.BOF))
                {
                    installations.MoveFirst();
                }

                while (!installations.EOF)
                {
                    string terminalId = installations.Fields["terminal_id"].Value as string ?? "";
                    string location = installations.Fields["location"].Value as string ?? "";
                    string installationKey = installations.Fields["installation_key"].Value as string ?? "";
                    // Keeps only terminals with no installation key: terminal "T1" with key "" is
                    // listed, "T2" with key "abc" is skipped, and a blank terminal id is skipped.
                    if (terminalId.Trim().Length > 0 && installationKey.Trim().Length == 0)
                    {
                        // only not assigned TerminalID
                        m_GridListPlayer.Rows.Add(new object[] { terminalId, location });
                    }
                    installations.MoveNext();
                }
            }
            catch (Exception ec)
            {
                MessageBox.Show(this, "Can't load terrminal list from server: " + ec.Message, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // The child recordset is closed and its COM reference released before the
                // parent's, and only if each was created.
                if (installations != null && installations.State != (int)ObjectStateEnum.adStateClosed)
                {
                    installations.Close();
                }
                if (installations != null && System.Runtime.InteropServices.Marshal.IsComObject(installations))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(installations);
                }
                

                if (rst != null && rst.State != (int)ObjectStateEnum.adStateClosed)
                {
                    rst.Close();
                }

                if (rst != null && System.Runtime.InteropServices.Marshal.IsComObject(rst))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rst);
                }

                // Runs on success, error or early return; an empty grid forces create-new on,
                // which raises CheckedChanged and updates the grid and button text.
                m_ChkCreateNewTerminal.Checked = m_GridListPlayer.Rows.Count == 0;
            }
        }

        // registers installation in the database
        private bool SaveInstallation()
        {
            Recordset rst = null;
            try
            {
                // Relies on Next having checked that a row is selected whenever create-new is off.
                string terminalId = m_GridListPlayer.SelectedRows[0].Cells["terminalId"].Value as string ?? "";

                // Init generates the new installation key; its KeyValue is sent to the server and
                // shown if it clashes.
                ProfileLibraryNet.InstallationKey pk = new ProfileLibraryNet.InstallationKeyClass();
                pk.Init();
                // install this installation
                int errCode;
                string newXml;
                TerminalServiceResult res = m_Parent.Client.AddInstallationWithTerminalID(m_LicenseKey, pk.KeyValue, terminalId, out errCode, out newXml);
                if (!res.Success)
                {
                    MessageBox.Show(this, "Can't add installation: " + res.ErrMsg, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // A successful call can still be refused through errCode; any code outside these
                // cases shows no message but still returns false.
                if (errCode != 0)
                {
                    switch (errCode)
                    {
                        case (int)TerminalServeice.TerminalServeice.AddInstallationErrors.aieNoSuchLicense:
                            MessageBox.Show(this, "Unknown license key " + m_LicenseKey, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        case (int)TerminalServeice.TerminalServeice.AddInstallationErrors.aieInstExists:
                            MessageBox.Show(this, "Installation with key " + pk.KeyValue + " does already exists", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        case (int)TerminalServeice.TerminalServeice.AddInstallationErrors.aieNoTerminalID:
                            MessageBox.Show(this, "Installation for Terminal ID " + terminalId + " does already exists", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        case (int)TerminalServeice.TerminalServeice.AddInstallationErrors.aieMaxInstExceeded:
                            MessageBox.Show(this, "Number of maximal installations cannot be exceeded", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        case (int)TerminalServeice.TerminalServeice.AddInstallationErrors.aieNoSuchTerminal:
                            MessageBox.Show(this, "Unknown Terminal ID " + terminalId, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                    }
                    return false;
                }

                // The profile is saved only after the server has accepted the installation; a
                // failed save stops before the license file is written.
                if (!ProfileUtils.SaveProfile(m_Parent.Profile))
                {
                    return false;
                }
                // The refreshed license XML from the server is parsed, attached to a license
                // record and written to Utils.LicensePath.
                rst = RecordsetSOAPAdapter.GetRecordset(newXml);
                ProfileLibraryNet.LicenseRecord licRec = new ProfileLibraryNet.LicenseRecordClass();

                licRec.Init();
                licRec.Attach(rst);

                licRec.Save(Utils.LicensePath, "evberia"); // save with refreshed data
            }
            catch (Exception ec)
            {
                MessageBox.Show(this, "Can't add installation: " + ec.Message, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            finally
            {
                if (rst != null && rst.State != (int)ObjectStateEnum.adStateClosed)
                {
                    rst.Close();
                }

                if (rst != null && System.Runtime.InteropServices.Marshal.IsComObject(rst))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rst);
                }
            }
            // Reached only when the server call, the profile save and the license save have all
            // succeeded.
            return true;
        }

    }
}
