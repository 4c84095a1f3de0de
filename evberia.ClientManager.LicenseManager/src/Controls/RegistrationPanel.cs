/*
 * Collects a customer's contact details as one step of a license wizard, checks them and registers
 * the customer on the server before moving on. Init fills the country list and turns off the
 * parent's Next button, which the accept checkbox turns back on. Next validates the fields, then
 * calls the server, and only when both succeed creates the confirmation panel once and returns it;
 * otherwise it returns null. Back returns the panel passed to Init. The two link labels show
 * resource texts in a modal dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace evberia.ClientManager.LicenseManager.Controls
{
  public class RegistrationPanel : UserControl, IWizardPanel
  {
    /// <summary>
    /// Set by Init; every use of EnableNextBtn or Client goes through it, so Init must run before
    /// the wizard calls any other member.
    /// </summary>
    FrmLicenseManager m_Parent = null;

    IWizardPanel m_NextPanel = null;
    IWizardPanel m_PrevPanel = null;
    /// <summary>
    /// Guards the lazy creation of m_NextPanel in Next.
    /// </summary>
    object m_LockObj = new object();

    private System.ComponentModel.IContainer components = null;
    private Panel m_Panel;
    private Label label1;
    private Label label7;
    private Label label6;
    private Label label5;
    private Label label4;
    private Label label3;
    private Label label8;
    private Label label9;
    private Label label10;
    private TextBox m_TxtFirstName;
    private TextBox m_TxtLastName;
    private TextBox m_TxtCompany;
    private TextBox m_TxtStreet;
    private TextBox m_TxtPostalCode;
    private TextBox m_TxtCity;
    private Label label11;
    private TextBox m_TxtState;
    private Label label12;
    private ComboBox m_CmbCountry;
    private TextBox m_TxtPhone;
    private TextBox m_TxtEmail;
    private CheckBox m_ChkAcceptLicense;
    private LinkLabel m_BtnPrivacyPolicy;
    private LinkLabel linkLabel1;
    private Label label21;
    private Label label20;
    private Label label19;
    private Label label18;
    private Label label17;
    private Label label16;
    private Label label15;
    private Label label14;
    private Label label13;

    public RegistrationPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Hands the wizard the inner panel that holds all the fields, not this UserControl itself.
    /// </summary>
    public Panel GetPanel()
    {
      return m_Panel;
    }
    public void Init(IWizardPanel prevPanel, FrmLicenseManager parent)
    {
      m_Parent = parent;
      m_PrevPanel = prevPanel;
      // Items are added in array order, so a combo index equals the index into Countries.Code used
      // in CheckFields and RegistrationProccess; both arrays must stay aligned.
      for (int i = 0; i < Countries.Country.Length; i++)
      {
        m_CmbCountry.Items.Add(Countries.Country[i]);
      }

      // Later lookups into Countries.Code use SelectedIndex, so at least one country must be
      // loaded.
      if (m_CmbCountry.Items.Count > 0)
      {
        m_CmbCountry.SelectedIndex = 0;
      }

      // Next stays off until the accept checkbox is ticked.
      m_Parent.EnableNextBtn(false);
    }

    public IWizardPanel Next()
    {
      if (!CheckFields())
      {
        return null;
      }

      // The server call repeats on every Next that passes validation, including after going back
      // and forward again.
      if (!RegistrationProccess())
      {
        return null;
      }

      // Double-checked creation: the confirmation panel is built once, with this panel as its
      // predecessor, and the same instance is returned on later calls.
      if (m_NextPanel == null)
      {
        lock (m_LockObj)
        {
          if (m_NextPanel == null)
          {
            m_NextPanel = new ConfirmationPanel();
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

    public bool IsLast()
    {
      return false;
    }

    public bool IsFirst()
    {
      return false;
    }

    /// <summary>
    /// The argument is ignored; the call only re-syncs the Next button with the checkbox state.
    /// </summary>
    public void SetParam(object o)
    {
      m_Parent.EnableNextBtn(m_ChkAcceptLicense.Checked);
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, showing one message and returning
    /// false.
    /// </summary>
    private bool CheckFields()
    {
      if (m_TxtFirstName.Text.Trim().Length == 0)
      {
        MessageBox.Show(this, "First name can't be emty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      if (m_TxtLastName.Text.Trim().Length == 0)
      {
        MessageBox.Show(this, "Last name can't be emty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      if (m_TxtCompany.Text.Trim().Length == 0)
      {
        MessageBox.Show(this, "Company can't be emty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      if (m_TxtStreet.Text.Trim().Length == 0)
      {
        MessageBox.Show(this, "Street address can't be emty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      if (m_TxtCity.Text.Trim().Length == 0)
      {
        MessageBox.Show(this, "City can't be emty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      if (m_TxtPostalCode.Text.Trim().Length == 0)
      {
        MessageBox.Show(this, "Postal code can't be emty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      // State is required only for the "US" code; for example, a blank state with any other
      // country passes this check.
      if (Countries.Code[m_CmbCountry.SelectedIndex] == "US" && m_TxtState.Text.Trim().Length == 0)
      {
        MessageBox.Show(this, "State (Region) can't be emty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      if (m_TxtPhone.Text.Trim().Length == 0)
      {
        MessageBox.Show(this, "Phone can't be emty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      if (m_TxtEmail.Text.Trim().Length == 0)
      {
        MessageBox.Show(this, "E-Mail can't be emty", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      // The trimmed text is what gets checked here and what is later sent to the server.
      if (!Utils.IsEmail(m_TxtEmail.Text.Trim()))
      {
        MessageBox.Show(this, "Invalid format for e-mail", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }

      // An entry whose code is "0" is rejected. This check runs last, after all text fields have
      // passed.
      if (Countries.Code[m_CmbCountry.SelectedIndex] == "0")
      {
        MessageBox.Show(this, "Country must be defined", "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }
      return true;
    }

    private bool RegistrationProccess()
    {
      try
      {
        // All values are trimmed, and the country is sent as its code rather than its display
        // name.
        TerminalServiceClient.TerminalServiceResult r = m_Parent.Client.CustomerRegister(m_TxtFirstName.Text.Trim(), m_TxtLastName.Text.Trim(), m_TxtCompany.Text.Trim(), m_TxtStreet.Text.Trim(), m_TxtCity.Text.Trim(), m_TxtPostalCode.Text.Trim(), m_TxtState.Text.Trim(), Countries.Code[m_CmbCountry.SelectedIndex], m_TxtPhone.Text.Trim(), m_TxtEmail.Text.Trim());
        // A failed result shows the server's ErrMsg. A thrown exception is caught below and shown
        // with a prefix. Both cases return false, so Next does not advance.
        if (!r.Success)
        {
          MessageBox.Show(this, r.ErrMsg, "evberia License Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return false;
        }
      }
      catch (Exception ex)
      {
        System.Windows.Forms.MessageBox.Show(this, "Can't register on the server: " + ex.Message, "evberia License Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
        return false;
      }

      return true;
    }

    private void m_ChkAcceptLicense_CheckedChanged(object sender, EventArgs e)
    {
      m_Parent.EnableNextBtn(m_ChkAcceptLicense.Checked);
    }

    private void m_BtnPrivacyPolicy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Opens the text as a modal dialog owned by this control, blocking until it closes.
      string txt = LMResources.PrivacyPolicy;
      FrmShowLicense frm = new FrmShowLicense(txt, "Privacy policy");
      frm.ShowDialog(this);
    }

    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      string txt = LMResources.TermsOfService;
      FrmShowLicense frm = new FrmShowLicense(txt, "Terms Of Service");
      frm.ShowDialog(this);
    }

    /// <summary>
    /// Disposes the designer's component container before the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Places every field inside m_Panel, sets the tab order from first name to e-mail, and wires
    /// the checkbox and link handlers.
    /// </summary>
    private void InitializeComponent()
    {
      m_Panel = new Panel();
      label21 = new Label();
      label20 = new Label();
      label19 = new Label();
      label18 = new Label();
      label17 = new Label();
      label16 = new Label();
      label15 = new Label();
      label14 = new Label();
      label13 = new Label();
      m_ChkAcceptLicense = new CheckBox();
      m_BtnPrivacyPolicy = new LinkLabel();
      linkLabel1 = new LinkLabel();
      m_TxtEmail = new TextBox();
      m_TxtPhone = new TextBox();
      m_CmbCountry = new ComboBox();
      m_TxtState = new TextBox();
      label12 = new Label();
      m_TxtCity = new TextBox();
      label11 = new Label();
      m_TxtPostalCode = new TextBox();
      m_TxtStreet = new TextBox();
      m_TxtCompany = new TextBox();
      m_TxtLastName = new TextBox();
      m_TxtFirstName = new TextBox();
      label10 = new Label();
      label9 = new Label();
      label8 = new Label();
      label7 = new Label();
      label6 = new Label();
      label5 = new Label();
      label4 = new Label();
      label3 = new Label();
      label1 = new Label();
      m_Panel.SuspendLayout();
      SuspendLayout();
      //
      // m_Panel
      //
      m_Panel.Controls.Add(label21);
      m_Panel.Controls.Add(label20);
      m_Panel.Controls.Add(label19);
      m_Panel.Controls.Add(label18);
      m_Panel.Controls.Add(label17);
      m_Panel.Controls.Add(label16);
      m_Panel.Controls.Add(label15);
      m_Panel.Controls.Add(label14);
      m_Panel.Controls.Add(label13);
      m_Panel.Controls.Add(m_ChkAcceptLicense);
      m_Panel.Controls.Add(m_BtnPrivacyPolicy);
      m_Panel.Controls.Add(linkLabel1);
      m_Panel.Controls.Add(m_TxtEmail);
      m_Panel.Controls.Add(m_TxtPhone);
      m_Panel.Controls.Add(m_CmbCountry);
      m_Panel.Controls.Add(m_TxtState);
      m_Panel.Controls.Add(label12);
      m_Panel.Controls.Add(m_TxtCity);
      m_Panel.Controls.Add(label11);
      m_Panel.Controls.Add(m_TxtPostalCode);
      m_Panel.Controls.Add(m_TxtStreet);
      m_Panel.Controls.Add(m_TxtCompany);
      m_Panel.Controls.Add(m_TxtLastName);
      m_Panel.Controls.Add(m_TxtFirstName);
      m_Panel.Controls.Add(label10);
      m_Panel.Controls.Add(label9);
      m_Panel.Controls.Add(label8);
      m_Panel.Controls.Add(label7);
      m_Panel.Controls.Add(label6);
      m_Panel.Controls.Add(label5);
      m_Panel.Controls.Add(label4);
      m_Panel.Controls.Add(label3);
      m_Panel.Controls.Add(label1);
      m_Panel.Location = new Point(3, 3);
      m_Panel.Name = "m_Panel";
      m_Panel.Size = new Size(592, 350);
      m_Panel.TabIndex = 0;
      //
      // label21
      //
      label21.AutoSize = true;
      label21.Location = new Point(517, 247);
      label21.Name = "label21";
      label21.Size = new Size(11, 13);
      label21.TabIndex = 28;
      label21.Text = "*";
      //
      // label20
      //
      label20.AutoSize = true;
      label20.Location = new Point(517, 221);
      label20.Name = "label20";
      label20.Size = new Size(11, 13);
      label20.TabIndex = 27;
      label20.Text = "*";
      //
      // label19
      //
      label19.AutoSize = true;
      label19.Location = new Point(517, 194);
      label19.Name = "label19";
      label19.Size = new Size(11, 13);
      label19.TabIndex = 26;
      label19.Text = "*";
      //
      // label18
      //
      label18.AutoSize = true;
      label18.Location = new Point(517, 168);
      label18.Name = "label18";
      label18.Size = new Size(11, 13);
      label18.TabIndex = 25;
      label18.Text = "*";
      //
      // label17
      //
      label17.AutoSize = true;
      label17.Location = new Point(517, 144);
      label17.Name = "label17";
      label17.Size = new Size(11, 13);
      label17.TabIndex = 24;
      label17.Text = "*";
      //
      // label16
      //
      label16.AutoSize = true;
      label16.Location = new Point(517, 114);
      label16.Name = "label16";
      label16.Size = new Size(11, 13);
      label16.TabIndex = 23;
      label16.Text = "*";
      //
      // label15
      //
      label15.AutoSize = true;
      label15.Location = new Point(517, 88);
      label15.Name = "label15";
      label15.Size = new Size(11, 13);
      label15.TabIndex = 22;
      label15.Text = "*";
      //
      // label14
      //
      label14.AutoSize = true;
      label14.Location = new Point(517, 62);
      label14.Name = "label14";
      label14.Size = new Size(11, 13);
      label14.TabIndex = 21;
      label14.Text = "*";
      //
      // label13
      //
      label13.AutoSize = true;
      label13.Location = new Point(517, 36);
      label13.Name = "label13";
      label13.Size = new Size(11, 13);
      label13.TabIndex = 11;
      label13.Text = "*";
      //
      // m_ChkAcceptLicense
      //
      m_ChkAcceptLicense.AutoSize = true;
      m_ChkAcceptLicense.CheckAlign = ContentAlignment.TopLeft;
      m_ChkAcceptLicense.Location = new Point(26, 270);
      m_ChkAcceptLicense.Name = "m_ChkAcceptLicense";
      m_ChkAcceptLicense.Size = new Size(262, 17);
      m_ChkAcceptLicense.TabIndex = 18;
      m_ChkAcceptLicense.Text = "I want to create a 14-day trial license for 2 players.";
      m_ChkAcceptLicense.UseVisualStyleBackColor = true;
      m_ChkAcceptLicense.CheckedChanged += new EventHandler(m_ChkAcceptLicense_CheckedChanged);
      //
      // m_BtnPrivacyPolicy
      //
      m_BtnPrivacyPolicy.AutoSize = true;
      m_BtnPrivacyPolicy.Location = new Point(310, 271);
      m_BtnPrivacyPolicy.Name = "m_BtnPrivacyPolicy";
      m_BtnPrivacyPolicy.TabIndex = 19;
      m_BtnPrivacyPolicy.TabStop = true;
      m_BtnPrivacyPolicy.Text = "Privacy policy";
      m_BtnPrivacyPolicy.LinkClicked += new LinkLabelLinkClickedEventHandler(m_BtnPrivacyPolicy_LinkClicked);
      //
      // linkLabel1
      //
      linkLabel1.AutoSize = true;
      linkLabel1.Location = new Point(400, 271);
      linkLabel1.Name = "linkLabel1";
      linkLabel1.TabIndex = 20;
      linkLabel1.TabStop = true;
      linkLabel1.Text = "Terms of service";
      linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel1_LinkClicked);
      //
      // m_TxtEmail
      //
      m_TxtEmail.Location = new Point(151, 244);
      m_TxtEmail.Name = "m_TxtEmail";
      m_TxtEmail.Size = new Size(360, 20);
      m_TxtEmail.TabIndex = 10;
      //
      // m_TxtPhone
      //
      m_TxtPhone.Location = new Point(151, 218);
      m_TxtPhone.Name = "m_TxtPhone";
      m_TxtPhone.Size = new Size(360, 20);
      m_TxtPhone.TabIndex = 9;
      //
      // m_CmbCountry
      //
      m_CmbCountry.DropDownStyle = ComboBoxStyle.DropDownList;
      m_CmbCountry.FormattingEnabled = true;
      m_CmbCountry.Location = new Point(151, 191);
      m_CmbCountry.Name = "m_CmbCountry";
      m_CmbCountry.Size = new Size(360, 21);
      m_CmbCountry.TabIndex = 8;
      //
      // m_TxtState
      //
      m_TxtState.Location = new Point(341, 165);
      m_TxtState.Name = "m_TxtState";
      m_TxtState.Size = new Size(170, 20);
      m_TxtState.TabIndex = 7;
      //
      // label12
      //
      label12.AutoSize = true;
      label12.Location = new Point(257, 168);
      label12.Name = "label12";
      label12.Size = new Size(78, 13);
      label12.TabIndex = 17;
      label12.Text = "State (Region):";
      //
      // m_TxtCity
      //
      m_TxtCity.Location = new Point(151, 137);
      m_TxtCity.Name = "m_TxtCity";
      m_TxtCity.Size = new Size(360, 20);
      m_TxtCity.TabIndex = 5;
      //
      // label11
      //
      label11.AutoSize = true;
      label11.Location = new Point(23, 140);
      label11.Name = "label11";
      label11.Size = new Size(27, 13);
      label11.TabIndex = 15;
      label11.Text = "City:";
      //
      // m_TxtPostalCode
      //
      m_TxtPostalCode.Location = new Point(151, 165);
      m_TxtPostalCode.Name = "m_TxtPostalCode";
      m_TxtPostalCode.Size = new Size(100, 20);
      m_TxtPostalCode.TabIndex = 6;
      //
      // m_TxtStreet
      //
      m_TxtStreet.Location = new Point(151, 111);
      m_TxtStreet.Name = "m_TxtStreet";
      m_TxtStreet.Size = new Size(360, 20);
      m_TxtStreet.TabIndex = 4;
      //
      // m_TxtCompany
      //
      m_TxtCompany.Location = new Point(151, 85);
      m_TxtCompany.Name = "m_TxtCompany";
      m_TxtCompany.Size = new Size(360, 20);
      m_TxtCompany.TabIndex = 3;
      //
      // m_TxtLastName
      //
      m_TxtLastName.Location = new Point(151, 59);
      m_TxtLastName.Name = "m_TxtLastName";
      m_TxtLastName.Size = new Size(360, 20);
      m_TxtLastName.TabIndex = 2;
      //
      // m_TxtFirstName
      //
      m_TxtFirstName.Location = new Point(151, 33);
      m_TxtFirstName.Name = "m_TxtFirstName";
      m_TxtFirstName.Size = new Size(360, 20);
      m_TxtFirstName.TabIndex = 1;
      //
      // label10
      //
      label10.AutoSize = true;
      label10.Location = new Point(22, 247);
      label10.Name = "label10";
      label10.Size = new Size(39, 13);
      label10.TabIndex = 9;
      label10.Text = "E-Mail:";
      //
      // label9
      //
      label9.AutoSize = true;
      label9.Location = new Point(22, 221);
      label9.Name = "label9";
      label9.Size = new Size(41, 13);
      label9.TabIndex = 8;
      label9.Text = "Phone:";
      //
      // label8
      //
      label8.AutoSize = true;
      label8.Location = new Point(22, 194);
      label8.Name = "label8";
      label8.Size = new Size(46, 13);
      label8.TabIndex = 7;
      label8.Text = "Country:";
      //
      // label7
      //
      label7.AutoSize = true;
      label7.Location = new Point(22, 168);
      label7.Name = "label7";
      label7.Size = new Size(66, 13);
      label7.TabIndex = 6;
      label7.Text = "Postal code:";
      //
      // label6
      //
      label6.AutoSize = true;
      label6.Location = new Point(23, 114);
      label6.Name = "label6";
      label6.Size = new Size(78, 13);
      label6.TabIndex = 5;
      label6.Text = "Street address:";
      //
      // label5
      //
      label5.AutoSize = true;
      label5.Location = new Point(23, 88);
      label5.Name = "label5";
      label5.Size = new Size(54, 13);
      label5.TabIndex = 4;
      label5.Text = "Company:";
      //
      // label4
      //
      label4.AutoSize = true;
      label4.Location = new Point(23, 62);
      label4.Name = "label4";
      label4.Size = new Size(59, 13);
      label4.TabIndex = 3;
      label4.Text = "Last name:";
      //
      // label3
      //
      label3.AutoSize = true;
      label3.Location = new Point(23, 36);
      label3.Name = "label3";
      label3.Size = new Size(58, 13);
      label3.TabIndex = 2;
      label3.Text = "First name:";
      //
      // label1
      //
      label1.AutoSize = true;
      label1.Location = new Point(22, 3);
      label1.Name = "label1";
      label1.Size = new Size(142, 13);
      label1.TabIndex = 0;
      label1.Text = "Please fill in registration form.";
      //
      // RegistrationPanel
      //
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(m_Panel);
      Name = "RegistrationPanel";
      Size = new Size(598, 356);
      m_Panel.ResumeLayout(false);
      m_Panel.PerformLayout();
      ResumeLayout(false);
    }
  }
}
