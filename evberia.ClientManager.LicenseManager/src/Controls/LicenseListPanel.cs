/*
 * Provides the first page of a license-installation wizard: a customer drop-down and a grid of
 * that customer's licenses, both loaded through the parent form's terminal-service client.
 * SetParam supplies a customer ID and status, and Init then loads the customers and, for the
 * selected customer, the licenses. Changing the customer reloads the grid. The license recordset
 * stays in a field, so Save can check the selected key against its install counts and expiry
 * before Next passes the customer ID and key to a SelectPlayerPanel that is created once and
 * reused.
 */
using System;
using System.Windows.Forms;
using ADODB;
using evberia.ClientManager.TerminalService.Adapters;

namespace evberia.ClientManager.LicenseManager.Controls
{
    public partial class LicenseListPanel : UserControl, IWizardPanel
    {
        private FrmLicenseManager m_Parent;
        private int m_CustomerID;
        /// <summary>
        /// Only the values 0 and 2 change behaviour, both in FillCustomers: 0 disables the
        /// drop-down, and 2 turns an empty customer list into an error.
        /// </summary>
        private int m_CustomerStatus;

        /// <summary>
        /// Guards the one-time creation of m_NextPanel in Next.
        /// </summary>
        private object m_LockObj = new object();

        private IWizardPanel m_NextPanel;
        private IWizardPanel m_PrevPanel;

        /// <summary>
        /// Kept open after FillLicenses so IsAvailableKey can search it later; it is replaced each
        /// time the customer changes.
        /// </summary>
        private Recordset m_LicenseList = null;

        public LicenseListPanel()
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

            // Customers must come first, because FillLicenses reads the drop-down's selected item
            // and returns early when nothing is selected.
            FillCustomers();
            FillLicenses();
        }

        /// <summary>
        /// The checks run in order: a non-empty grid, then a selected row, then a usable key. Next
        /// relies on the row check before it reads SelectedRows[0].
        /// </summary>
        public bool Save()
        {
            if (m_GridLicenses.Rows.Count == 0)
            {
                MessageBox.Show(this, "You don't have licenses", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }

            if (m_GridLicenses.SelectedRows.Count == 0)
            {
                MessageBox.Show(this, "Please select the license you want for installation", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }

            // Column 0 holds the license key text shown by FillLicenses.
            if(!IsAvailableKey(m_GridLicenses.SelectedRows[0].Cells[0].Value as string))
            {
                MessageBox.Show(this, "You can't use selected license for installation", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }

            return true;
        }

        public IWizardPanel Next()
        {
            if (!Save())
                return null;

            lock (m_LockObj)
            {
                // The next panel is created and initialised only on the first successful Next.
                // Later calls reuse it and only refresh its parameters.
                if (m_NextPanel == null)
                {
                    m_NextPanel = new SelectPlayerPanel();
                    m_NextPanel.Init(this, m_Parent);
                }
            }

            // The customer ID is the one FillLicenses last loaded successfully, which is not
            // necessarily the value passed to SetParam.
            m_NextPanel.SetParam(new object[] { m_CustomerID, m_GridLicenses.SelectedRows[0].Cells[0].Value });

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

        /// <summary>
        /// Expects an object array of two ints: customer ID, then status. FillCustomers reads both,
        /// so they take effect only if this runs before Init.
        /// </summary>
        public void SetParam(object o)
        {
            object[] param = (object[])o;

            m_CustomerID = (int)param[0];
            m_CustomerStatus = (int)param[1];
        }

        #endregion

        #region Private Methods

        private void FillCustomers()
        {
            Recordset recordset = null;

            try
            {
                if (m_CustomerStatus == 0)
                {
                    m_CmbCustomers.Enabled = false;
                }

               // GetCustomerList is called with the incoming customer ID and returns its rows as a
               // serialized string that RecordsetSOAPAdapter turns into a recordset.
               string list = "";
                TerminalServiceClient.TerminalServiceResult result = m_Parent.Client.GetCustomerList(m_CustomerID, out list);
                if (!result.Success)
                {
                    MessageBox.Show(this, result.ErrMsg, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                recordset = RecordsetSOAPAdapter.GetRecordset(list);

                if (recordset == null)
                    return;

                // With ADO, EOF and BOF both true means the recordset has no rows.
                if (recordset.EOF && recordset.BOF && (m_CustomerStatus == 2))
                {
                    MessageBox.Show(this, "You are logged in with provider company account, but the customer list is empty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                if (recordset.EOF && recordset.BOF)
                    return;

                recordset.MoveFirst();

                // Tracks the index of the item just added, so the entry whose ID matches
                // m_CustomerID becomes selected. Setting SelectedIndex raises
                // SelectedIndexChanged, which loads that customer's licenses.
                int selIndex = 0;
                while (!recordset.EOF)
                {
                    // Field 0 is read as the integer ID and field 1 as the display name.
                    int value = (int)recordset.Fields[0].Value;
                    string text = (string)recordset.Fields[1].Value;
                    CmbItem objCustomer = new CmbItem(text, value);

                    m_CmbCustomers.Items.Add(objCustomer);

                    m_CmbCustomers.DisplayMember = "Text";
                    m_CmbCustomers.ValueMember = "Id";

                    if (value == m_CustomerID)
                    {
                        m_CmbCustomers.SelectedIndex = selIndex;
                    }

                    selIndex++;

                    recordset.MoveNext();
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This block runs on every exit path, including the early returns, so the
                // temporary recordset is always closed and its COM reference released.
                if (recordset != null)
                {
                    recordset.Close();

                    if (System.Runtime.InteropServices.Marshal.IsComObject(recordset))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(recordset);
                }
            }
        }

        private void FillLicenses()
        {
            // Columns are rebuilt on every call because this method runs both from Init and on
            // every customer change.
            m_GridLicenses.Columns.Clear();

            m_GridLicenses.Columns.Add("LicenseKey", "License key");
            m_GridLicenses.Columns.Add("Description", "Description");
            m_GridLicenses.Columns.Add("Licenses in use", "Licenses in use");
            m_GridLicenses.Columns.Add("Expires", "Expires");

            try
            {
                CmbItem objCustomer = (CmbItem)m_CmbCustomers.SelectedItem;

                if (objCustomer == null)
                {
                    return;
                }

                string list = "";
                TerminalServiceClient.TerminalServiceResult result = m_Parent.Client.GetLicenseList(objCustomer.Id, out list);
                if (!result.Success)
                {
                    MessageBox.Show(this, result.ErrMsg, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                // The customer ID is taken from the drop-down only after the service call
                // succeeds.
                m_CustomerID = objCustomer.Id;

                m_LicenseList = RecordsetSOAPAdapter.GetRecordset(list);

                if (m_LicenseList == null || (m_LicenseList.EOF && m_LicenseList.BOF))
                {
                    return;
                }

                m_LicenseList.MoveFirst();

                while (!m_LicenseList.EOF)
                {
                    string license_key = m_LicenseList.Fields[0].Value.ToString();
                    string description = m_LicenseList.Fields[6].Value.ToString();
                    // The count comes from fields 7 and 3; for example, values 2 and 5 display as
                    // "2 of 5".
                    string licenses_in_use = string.Format("{0} of {1}", m_LicenseList.Fields[7].Value.ToString(), m_LicenseList.Fields[3].Value.ToString());
                    string expires = "-";

                    // A null expiry is shown as "-".
                    if (m_LicenseList.Fields[5].Value != DBNull.Value)
                    {
                        // The stored date is shifted by the local UTC offset before being shown as
                        // a short date. With a +2 hour offset, a value at 23:00 moves into the
                        // next day.
                        TimeSpan utcShift = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
                        DateTime expireDate = (DateTime)m_LicenseList.Fields[5].Value;
                        DateTime revised = expireDate + utcShift;

                        expires = revised.ToString("d");
                    }

                    m_GridLicenses.Rows.Add(new object[] { license_key, description, licenses_in_use, expires });

                    m_LicenseList.MoveNext();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns false when the list is empty, when the key is not found, when the counts break
        /// the required order, or when the expiry has passed.
        /// </summary>
        private bool IsAvailableKey(string key)
        {
            if (m_LicenseList.EOF && m_LicenseList.BOF)
                return false;
 
            // Find searches forward from the bookmark, so the cursor is first moved to the start
            // to search every row. EOF afterwards means no row matched.
            m_LicenseList.MoveFirst();

            m_LicenseList.Find(string.Format("license_key='{0}'", key), 0, SearchDirectionEnum.adSearchForward, m_LicenseList.Bookmark);

            if (m_LicenseList.EOF)
                return false;

            int max_install = (int)m_LicenseList.Fields["max_installs"].Value;
            int install_count = (int)m_LicenseList.Fields["install_count"].Value;
            int reg_count = (int)m_LicenseList.Fields["registered_count"].Value;
            
             // The counts must satisfy max_installs ≥ install_count ≥ registered_count; for
             // example, 5, 3 and 2 pass, while 5, 6 and 2 fail.
             if(max_install>=install_count && install_count>=reg_count)
             {            
                 // A license with no expiry date is accepted once the counts pass.
                 if (m_LicenseList.Fields["expire_date"].Value == DBNull.Value)
                    return true;

                DateTime expire = (DateTime)m_LicenseList.Fields["expire_date"].Value;
                 expire = expire.ToLocalTime();

                return expire > DateTime.Now;                 
             }

            return false;
        }

        #endregion

        #region Private Class Types

        /// <summary>
        /// Drop-down entry pairing a customer name with its ID. ToString supplies the displayed
        /// text.
        /// </summary>
        private class CmbItem
        {
            public string Text;
            public int Id;

            public CmbItem(string text, int id)
            {
                Text = text;
                Id = id;
            }

            public CmbItem() { }

            public override string ToString()
            {
                return Text;
            }
        }

        #endregion

        /// <summary>
        /// Runs for both user and programmatic selection changes, including the one FillCustomers
        /// makes.
        /// </summary>
        private void m_CmbCustomers_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillLicenses();
        }
    }
}
