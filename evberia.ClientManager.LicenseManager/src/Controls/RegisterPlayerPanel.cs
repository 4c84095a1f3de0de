/*
 * Collects location details for a new terminal, registers it with the terminal service and stores
 * the returned license, as one page of the license manager's wizard. SetParam receives the
 * customer ID and license key and proposes the next free terminal ID. Next drives SaveLicense,
 * which runs three server calls in a fixed order: register the terminal, upload the parent's
 * profile under that terminal ID, then add an installation and save the returned license record
 * locally. If that chain fails after the terminal was registered, the terminal is deleted again.
 * ADO recordsets travel to and from the service as XML strings, and each one is closed and
 * released in a finally block.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ADODB;
using evberia.ClientManager.LicenseManager.TerminalServiceClient;
using evberia.ClientManager.TerminalService.Adapters;
using ProfileLibraryNet;

namespace evberia.ClientManager.LicenseManager.Controls
{
    /// <summary>
    /// Wizard page whose visible content is m_Panel. The parent form supplies the service client
    /// (Client) and the profile, and receives the next page from Next.
    /// </summary>
    public class RegisterPlayerPanel : UserControl, IWizardPanel
    {
        #region Private Members

        /// <summary>
        /// Caption used for every message box this page shows.
        /// </summary>
        private const string       ProductCaption = "evberia License Manager";

        /// <summary>
        /// Owning form, set in Init; Next, SetParam and SaveLicense all go through it.
        /// </summary>
        private FrmLicenseManager  m_Parent     = null;
        /// <summary>
        /// Created on the first successful Next and reused on later calls.
        /// </summary>
        private IWizardPanel       m_NextPanel  = null;
        private IWizardPanel       m_PrevPanel  = null;
        /// <summary>
        /// Set by SetParam and sent with the installation request.
        /// </summary>
        private string             m_LicenseKey = "";
        private int                m_CustomerID = 0;
        // set once this run has registered the terminal, so that a failure deletes only that one
        private bool               m_TerminalRegistered = false;

        // Helper object for thread synchronization
        private Object m_LockObj = new Object();
        #endregion // Private Members

        public RegisterPlayerPanel()
        {
            InitializeComponent();
        }
        #region IWizardPanel Members

        /// <summary>
        /// Returns the inner panel rather than the control itself, so every field must sit on
        /// m_Panel to be shown.
        /// </summary>
        public Panel GetPanel()
        {
            return m_Panel;
        }

        /// <summary>
        /// Must run before SetParam or Next, because both use m_Parent. The page that is passed in
        /// is what Back returns.
        /// </summary>
        public void Init(IWizardPanel prevPanel, FrmLicenseManager parent)
        {
            m_PrevPanel = prevPanel;
            m_Parent    = parent;

            // Fills the combo in the same order as Countries.Country, so SelectedIndex can index
            // Countries.Code in GetRegRecordset.
            for (int i = 0; i < Countries.Country.Length; i++)
            {
                m_CmbCountry.Items.Add(Countries.Country[i]);
            }

            if (m_CmbCountry.Items.Count > 0)
            {
                m_CmbCountry.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns null whenever saving fails, so no next page is handed back. On success it
        /// returns the connect page, which is built once.
        /// </summary>
        public IWizardPanel Next()
        {
            if (! SaveLicense())
            {
                // Only a terminal registered by this run is removed, so an ID that already existed
                // on the server (error code 1) is never deleted.
                if (m_TerminalRegistered)
                {
                    string terminalID = m_TxtTerminalID.Text.Trim();
                    m_Parent.Client.DeleteTerminal(terminalID);
                    m_TerminalRegistered = false;
                }
                return null;
            }

            // The profile is saved only after the license chain succeeds. A failure here returns
            // null without deleting the terminal.
            if (! ProfileUtils.SaveProfile(m_Parent.Profile))
            {
                return null;
            }

            if (m_NextPanel == null)
            {
                // Double-checked creation: the second null test inside the lock means only one
                // ConnectPanel is built and initialised with this page as its previous page.
                lock(m_LockObj)
                {
                    if (m_NextPanel == null)
                    {
                        m_NextPanel = new ConnectPanel();
                        m_NextPanel.Init(this, m_Parent);
                    }
                }
            }

            return m_NextPanel;
        }

        public IWizardPanel Back()
        {
            return m_PrevPanel;
        }

        /// <summary>
        /// Reports this page as the last one and never the first.
        /// </summary>
        public bool IsLast()
        {
            return true;
        }

        public bool IsFirst()
        {
            return false;
        }

        /// <summary>
        /// Expects an object array holding an int customer ID at index 0 and a string license key
        /// at index 1. A different shape throws on the casts.
        /// </summary>
        public void SetParam(object o)
        {
            object[] param = (object[])o;

            m_CustomerID   = (int)param[0];
            m_LicenseKey   = (string)param[1];

            // Starts the proposed ID as the prefix; the number is appended only if the terminal
            // list call succeeds.
            m_TxtTerminalID.Text = string.Format("client{0}-",m_CustomerID.ToString());
            int max        = 0;
            string xmlStr  = "";

            // Scans the customer's existing terminal IDs for the highest number after a single
            // dash. Example: for customer 42, the IDs client42-3, client42-7 and other give max 7,
            // so the box shows client42-8. With no rows it shows client42-1, and if the call fails
            // it stays at client42-.
            TerminalServiceResult result = m_Parent.Client.GetTerminalList(m_CustomerID,out xmlStr);

            if (result.Success)
            {
                Recordset rs = null;

                try
                {
                    rs = RecordsetSOAPAdapter.GetRecordset(xmlStr);

                    if (!rs.EOF || !rs.BOF)
                    {
                        rs.MoveFirst();
                    }

                    while (!rs.EOF)
                    {
                        try
                        {
                            // Only the first field of each row is read. A row whose value can't be
                            // cast to a string is skipped by the empty catch.
                            string vl = (string)rs.Fields[0].Value;
                            string[] nums = vl.Split('-');


                            // IDs with no dash or more than one dash are ignored, as are suffixes
                            // that don't parse as an int.
                            if (nums.Length == 2)
                            {
                                int n = 0;

                                if (int.TryParse(nums[1],out n))
                                {
                                    if (n > max)
                                    {
                                        max = n;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                        rs.MoveNext();
                    }
                }
                finally
                {
                    // The COM recordset is closed and then released explicitly, so the object is
                    // not kept alive until finalisation.
                    if (rs != null && rs.State != (int)ObjectStateEnum.adStateClosed)
                    {
                        rs.Close();
                    }

                    if (rs != null && Marshal.IsComObject(rs))
                    {
                        Marshal.ReleaseComObject(rs);
                    }
                }
                ++max;

                m_TxtTerminalID.Text += (max.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Checks the inputs in a fixed order: terminal ID, then location, then country. It stops
        /// at the first failure with a warning and returns null. On success it returns a one-row
        /// recordset holding the address, which the caller must close and release.
        /// </summary>
        private Recordset GetRegRecordset()
        {
            if (m_TxtTerminalID.Text.Trim().Length == 0)
            {
                MessageBox.Show(this,"TerminalID can't be empty",ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return null;
            }

            if (m_TxtLocation.Text.Trim().Length == 0)
            {
                MessageBox.Show(this,"Location can't be empty",ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return null;
            }

            // A country entry whose code is "0" is rejected, even though it can be selected.
            if (Countries.Code[m_CmbCountry.SelectedIndex] == "0")
            {
                MessageBox.Show(this,"Country must be defined",ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return null;
            }

            Recordset rs = null;

            try
            {
                // Builds an in-memory recordset by appending the fields first and opening it with
                // no source or connection. The field sizes cap the text lengths.
                rs = new Recordset();
                rs.Fields.Append("product_name",DataTypeEnum.adWChar,50,FieldAttributeEnum.adFldUpdatable,Missing.Value);
                rs.Fields.Append("location_name",DataTypeEnum.adWChar,200,FieldAttributeEnum.adFldUpdatable,Missing.Value);
                rs.Fields.Append("country",DataTypeEnum.adWChar,30,FieldAttributeEnum.adFldUpdatable,Missing.Value);
                rs.Fields.Append("postal_code",DataTypeEnum.adWChar,50,FieldAttributeEnum.adFldUpdatable,Missing.Value);
                rs.Fields.Append("city",DataTypeEnum.adWChar,80,FieldAttributeEnum.adFldUpdatable,Missing.Value);
                rs.Fields.Append("street",DataTypeEnum.adWChar,200,FieldAttributeEnum.adFldUpdatable,Missing.Value);
                rs.Fields.Append("state",DataTypeEnum.adWChar,30,FieldAttributeEnum.adFldUpdatable,Missing.Value);
                rs.Fields.Append("time_zone_index",DataTypeEnum.adInteger,8,FieldAttributeEnum.adFldUpdatable,Missing.Value);

                rs.Open(Missing.Value,Missing.Value,CursorTypeEnum.adOpenForwardOnly,LockTypeEnum.adLockBatchOptimistic,0);
                int timeZoneIndex = Utils.GetTimeZoneIndex();

                // product_name is sent empty. The other columns come from the trimmed text boxes,
                // the selected country code and the local time zone index.
                rs.AddNew(new object[]{"product_name","location_name","country","postal_code","city","street","state","time_zone_index"},
                    new object[] {"",m_TxtLocation.Text.Trim(),Countries.Code[m_CmbCountry.SelectedIndex],
                    m_TxtPostalCode.Text.Trim(),m_TxtCity.Text.Trim(),m_TxtStreet.Text.Trim(),m_TxtState.Text.Trim(),
                    timeZoneIndex});
                // The caller receives the clone. The original is closed and released in the
                // finally block below, and the clone remains the caller's to close.
                return rs.Clone(LockTypeEnum.adLockBatchOptimistic);
            }
            catch(Exception err)
            {
                MessageBox.Show(this,"Register terminal error: " + err.Message,ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return null;
            }
            finally
            {
                if (rs != null && rs.State != (int)ObjectStateEnum.adStateClosed)
                {
                    rs.Close();
                }

                if (rs != null && Marshal.IsComObject(rs))
                {
                    Marshal.ReleaseComObject(rs);
                }
            }
        }

        /// <summary>
        /// Returns true only if all three server steps succeed. Each failure shows its own message
        /// and returns false, and later steps never run after a failure.
        /// </summary>
        private bool SaveLicense()
        {
            Recordset rs = null;

            try
            {
                rs = GetRegRecordset();

                if (rs == null)
                {
                    return false;
                }

                string terminalID = m_TxtTerminalID.Text.Trim();

                int errCode;
                // First REGISTER TERMINAL
                try
                {
                    errCode = 0;

                    // The terminal must exist before the later calls, which refer to it only by
                    // terminalID (installation error 5 reports an unknown terminal ID).
                    TerminalServiceResult result = m_Parent.Client.RegisterTerminal(m_CustomerID.ToString(),terminalID,
                        RecordsetSOAPAdapter.GetXmlString(rs),out errCode);

                    if (! result.Success)
                    {
                        MessageBox.Show(this,"Can't register terminal: " + result.ErrMsg,ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                        return false;
                    }

                    // A positive code that matches neither case still fails, just without a
                    // message.
                    if (errCode > 0)
                    {
                        switch (errCode)
                        {
                            case 1:
                                MessageBox.Show(this,"Terminal with ID " + terminalID + " does already exists",ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                                break;
                            case 2:
                                MessageBox.Show(this,"Unable to find customer account",ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                                break;
                        }

                        return false;
                    }
                    // Set only after the server accepted the registration; Next reads this flag to
                    // decide whether to roll back.
                    m_TerminalRegistered = true;
                }
                catch(Exception err)
                {
                    MessageBox.Show(this,"Can't register terminal: " + err.Message,ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return false;
                }

                // Next Upload profile to server
                Recordset rs2 = null;

                try
                {
                    // Exports the parent's profile as a recordset and sends it as XML under the
                    // new terminal ID.
                    rs2 = m_Parent.Profile.ExportData();

                    errCode = 0;

                    TerminalServiceResult result = m_Parent.Client.UploadProfile(terminalID,RecordsetSOAPAdapter.GetXmlString(rs2),out errCode);

                    if (! result.Success)
                    {
                        MessageBox.Show(this,"Can't upload profile: " + result.ErrMsg,ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                        return false;
                    }

                    // Any nonzero code counts as a failure here; negative codes are included.
                    if (errCode != 0)
                    {
                        MessageBox.Show(this,"Terminal profile was not uploaded to server",ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                        return false;
                    }
                }
                catch(Exception err)
                {
                    MessageBox.Show(this,"Can't upload profile: " + err.Message,ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return false;
                }
                finally
                {
                    if (rs2 != null && rs2.State != (int)ObjectStateEnum.adStateClosed)
                    {
                        rs2.Close();
                    }

                    if (rs2 != null && Marshal.IsComObject(rs2))
                    {
                        Marshal.ReleaseComObject(rs2);
                    }
                }

                // Add Installation with TerminalID
                Recordset rs3 = null;

                try
                {
                    // The installation key is initialised locally and its KeyValue is sent
                    // together with the license key and terminal ID.
                    IInstallationKey key = new InstallationKeyClass();
                    key.Init();

                    errCode = 0;
                    string xmlStr = "";
                    TerminalServiceResult result = m_Parent.Client.AddInstallationWithTerminalID(m_LicenseKey,key.KeyValue,
                        terminalID,out errCode,out xmlStr);


                    if (! result.Success)
                    {
                        MessageBox.Show(this,"Can't add installation: " + result.ErrMsg,ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                        return false;
                    }

                    // Codes 1 to 5 each get a specific message, and any other nonzero code fails
                    // silently.
                    if (errCode != 0)
                    {
                        switch (errCode)
                        {
                            case 1:
                                MessageBox.Show(this,"Unknown license key " + m_LicenseKey,ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                                break;
                            case 2:
                                MessageBox.Show(this,"Installation with key " + key.KeyValue + " does already exists",ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                                break;
                            case 3:
                                MessageBox.Show(this,"Installation for Terminal ID " + terminalID + " does already exists",ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                                break;
                            case 4:
                                MessageBox.Show(this,"Number of maximal installations cannot be exceeded",ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                                break;
                            case 5:
                                MessageBox.Show(this,"Unknown Terminal ID " + terminalID,ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                                break;
                        }

                        return false;
                    }

                    // ADD LICENSE RECORD
                    rs3 = RecordsetSOAPAdapter.GetRecordset(xmlStr);

                    ProfileLibraryNet.ILicenseRecord licRecord = new LicenseRecordClass();
                    licRecord.Init();
                    licRecord.Attach(rs3);
                    licRecord.Save(Utils.LicensePath,"evberia");
                }
                catch(Exception err)
                {
                    MessageBox.Show(this,"Can't add installation: " + err.Message,ProductCaption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return false; 
                }
                finally
                {
                    if (rs3 != null && rs3.State != (int)ObjectStateEnum.adStateClosed)
                    {
                        rs3.Close();
                    }

                    if (rs3 != null && Marshal.IsComObject(rs3))
                    {
                        Marshal.ReleaseComObject(rs3);
                    }
                }
            }
            finally
            {
                // Releases the clone from GetRegRecordset on every exit path, including the early
                // returns above.
                if (rs != null && rs.State != (int)ObjectStateEnum.adStateClosed)
                {
                    rs.Close();
                }

                if (rs != null && Marshal.IsComObject(rs))
                {
                    Marshal.ReleaseComObject(rs);
                }
            }

            return true;
        }

        #region " Vom Designer generiert ************************************ '"


        /// <summary>
        /// Disposes the designer's component container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!(components == null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer layout. Every input is added to m_Panel, the tab order runs from terminal ID
        /// (1) through state (7), and the two "*" labels mark location and country as required.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.m_Panel = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.m_TxtLocation = new System.Windows.Forms.TextBox();
            this.m_CmbCountry = new System.Windows.Forms.ComboBox();
            this.m_TxtCity = new System.Windows.Forms.TextBox();
            this.m_TxtPostalCode = new System.Windows.Forms.TextBox();
            this.m_TxtState = new System.Windows.Forms.TextBox();
            this.m_TxtStreet = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_TxtTerminalID = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Panel
            // 
            this.m_Panel.Controls.Add(this.label10);
            this.m_Panel.Controls.Add(this.label9);
            this.m_Panel.Controls.Add(this.m_TxtLocation);
            this.m_Panel.Controls.Add(this.m_CmbCountry);
            this.m_Panel.Controls.Add(this.m_TxtCity);
            this.m_Panel.Controls.Add(this.m_TxtPostalCode);
            this.m_Panel.Controls.Add(this.m_TxtState);
            this.m_Panel.Controls.Add(this.m_TxtStreet);
            this.m_Panel.Controls.Add(this.label8);
            this.m_Panel.Controls.Add(this.label7);
            this.m_Panel.Controls.Add(this.label6);
            this.m_Panel.Controls.Add(this.label5);
            this.m_Panel.Controls.Add(this.label4);
            this.m_Panel.Controls.Add(this.label3);
            this.m_Panel.Controls.Add(this.label2);
            this.m_Panel.Controls.Add(this.m_TxtTerminalID);
            this.m_Panel.Controls.Add(this.label1);
            this.m_Panel.Location = new System.Drawing.Point(3, 3);
            this.m_Panel.Name = "m_Panel";
            this.m_Panel.Size = new System.Drawing.Size(627, 338);
            this.m_Panel.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(294, 180);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(11, 13);
            this.label10.TabIndex = 11;
            this.label10.Text = "*";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(419, 84);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(11, 13);
            this.label9.TabIndex = 10;
            this.label9.Text = "*";
            // 
            // m_TxtLocation
            // 
            this.m_TxtLocation.Location = new System.Drawing.Point(97, 81);
            this.m_TxtLocation.Name = "m_TxtLocation";
            this.m_TxtLocation.Size = new System.Drawing.Size(316, 20);
            this.m_TxtLocation.TabIndex = 2;
            // 
            // m_CmbCountry
            // 
            this.m_CmbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CmbCountry.FormattingEnabled = true;
            this.m_CmbCountry.Location = new System.Drawing.Point(97, 177);
            this.m_CmbCountry.Name = "m_CmbCountry";
            this.m_CmbCountry.Size = new System.Drawing.Size(191, 21);
            this.m_CmbCountry.TabIndex = 6;
            // 
            // m_TxtCity
            // 
            this.m_TxtCity.Location = new System.Drawing.Point(97, 153);
            this.m_TxtCity.Name = "m_TxtCity";
            this.m_TxtCity.Size = new System.Drawing.Size(316, 20);
            this.m_TxtCity.TabIndex = 5;
            // 
            // m_TxtPostalCode
            // 
            this.m_TxtPostalCode.Location = new System.Drawing.Point(97, 129);
            this.m_TxtPostalCode.Name = "m_TxtPostalCode";
            this.m_TxtPostalCode.Size = new System.Drawing.Size(120, 20);
            this.m_TxtPostalCode.TabIndex = 4;
            // 
            // m_TxtState
            // 
            this.m_TxtState.Location = new System.Drawing.Point(97, 203);
            this.m_TxtState.Name = "m_TxtState";
            this.m_TxtState.Size = new System.Drawing.Size(56, 20);
            this.m_TxtState.TabIndex = 7;
            // 
            // m_TxtStreet
            // 
            this.m_TxtStreet.Location = new System.Drawing.Point(97, 105);
            this.m_TxtStreet.Name = "m_TxtStreet";
            this.m_TxtStreet.Size = new System.Drawing.Size(316, 20);
            this.m_TxtStreet.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 206);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 13);
            this.label8.TabIndex = 9;
            this.label8.Text = "State (Region):";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 182);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(46, 13);
            this.label7.TabIndex = 8;
            this.label7.Text = "Country:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 156);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(27, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "City:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 132);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Postal code:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 108);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Street address:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Location:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(432, 29);
            this.label2.TabIndex = 3;
            this.label2.Text = "For registration of your player short description or the player location (e.g. \"entrance area\") and location country are" +
    " required (*). ";
            // 
            // m_TxtTerminalID
            // 
            this.m_TxtTerminalID.Location = new System.Drawing.Point(97, 15);
            this.m_TxtTerminalID.Name = "m_TxtTerminalID";
            this.m_TxtTerminalID.Size = new System.Drawing.Size(316, 20);
            this.m_TxtTerminalID.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "TerminalID:";
            // 
            // RegisterPlayerPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Panel);
            this.Name = "RegisterPlayerPanel";
            this.Size = new System.Drawing.Size(630, 344);
            this.m_Panel.ResumeLayout(false);
            this.m_Panel.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Controls created in InitializeComponent. The text boxes and the country combo are read
        /// by SetParam, GetRegRecordset and SaveLicense.
        /// </summary>
        private System.Windows.Forms.Panel m_Panel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_TxtTerminalID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox m_TxtState;
        private System.Windows.Forms.TextBox m_TxtStreet;
        private System.Windows.Forms.TextBox m_TxtCity;
        private System.Windows.Forms.TextBox m_TxtPostalCode;
        private System.Windows.Forms.ComboBox m_CmbCountry;
        private System.Windows.Forms.TextBox m_TxtLocation;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;

        #endregion
    }
}
