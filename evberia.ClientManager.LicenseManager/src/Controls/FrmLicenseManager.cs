using System;
using System.Windows.Forms;

using ProfileLibraryNet;

namespace evberia.ClientManager.LicenseManager.Controls
{
	using evberia.ClientManager.LicenseManager.TerminalServiceClient;

	/// <summary>
	/// License manager main form.
	/// </summary>
	public class FrmLicenseManager : System.Windows.Forms.Form
	{
        // DW-3500
        // Registry key
        private const string REG_COMPOSER7 = @"SOFTWARE\evberia AG\Composer 2007";

        // AMS-577
        public const string LABEL_BTN_NEXT = "Next >>";
        public const string LABEL_BTN_FINISH = "Finish";

		#region Private Members
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button m_BtnBack;
		private System.Windows.Forms.Button m_BtnNext;
		private System.Windows.Forms.Button m_BtnCancel;
		private System.Windows.Forms.Panel m_PanelContainer;

		// the license manager object itself
		private LicenseManager m_LicenseManager;

		// current terminal profile
		private TerminalProfile m_Profile;

		// the panel to display currently
		private IWizardPanel m_CurrentPanel;

		// client service to interact with device
		private TerminalService m_Client;

		// remember if we finish without warning
		private bool m_Finish;
		#endregion

		/// <summary>
		/// Standard Constructor. 
		/// Must not be used!
		/// </summary>
		public FrmLicenseManager()
		{
			//
			// Required for Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Common constructor.
		/// Initializes License Manager and creates controls to display.
		/// </summary>
		/// <param name="lm"></param>
		public FrmLicenseManager(LicenseManager lm, TerminalProfile profile)
		{
			//
			// Required for Designer support
			//
			InitializeComponent();

			m_LicenseManager = lm;
			this.m_Profile = profile;

			m_Client = new TerminalService();
			if (!lm.IsConnected())
			{
				// not connected, so display a connect panel first
				m_CurrentPanel = new ConnectPanel();

                // DW-3500
				// Player is required to be configured for new PMs, so lets save that now
				ProfileUtils.ConfigurePlayer(m_Profile);
			}
			else
			{
				// we are connected, so we already have a terminal profile
				m_CurrentPanel = new DisconnectPanel();
			}
			m_CurrentPanel.Init(null, this);
			SetActivePanel();
		}

		internal TerminalProfile Profile
		{
			get { return m_Profile; }
		}

		internal TerminalService Client
		{
			get { return m_Client; }
		}

		internal void EnableNextBtn(bool enable)
		{
			if (this.m_BtnNext.InvokeRequired)
			{
				EnableNextCallback d = new EnableNextCallback(EnableNextBtn);
				this.m_BtnNext.Invoke(d, new object[]{enable});
				return;
			}
			else
			{
				this.m_BtnNext.Enabled = enable;
			}

            // AMS-577
            if (m_BtnNext.Enabled)
            {
                try
                {
                    m_BtnNext.Focus();
                }
                catch(Exception) // not important, we can live without
                {
                }
            }
		}

		internal void EnableBackBtn(bool enable)
		{
			if (this.m_BtnBack.InvokeRequired)
			{
				EnablePrevCallback d = new EnablePrevCallback(EnableBackBtn);
				this.m_BtnBack.Invoke(d, new object[]{enable});
			}
			else
			{
				this.m_BtnBack.Enabled = enable;
			}
		}

		internal void EnableCancelBtn(bool enable)
		{
			if (this.m_BtnCancel.InvokeRequired)
			{
				EnableCancelCallback d = new EnableCancelCallback(EnableCancelBtn);
				this.m_BtnCancel.Invoke(d, new object[]{enable});
			}
			else
			{
				this.m_BtnCancel.Enabled = enable;
			}
		}


		#region GUI Event handlers
		private void m_BtnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void FrmLicenseManager_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!m_Finish)
			{
				if (MessageBox.Show(this, "Are you sure you want to exit without saving?", "License manager", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
				{
					e.Cancel = true;
				}
			}
		}

		private void m_BtnNext_Click(object sender, EventArgs e)
		{
			m_BtnCancel.Enabled = true;
			m_BtnNext.Enabled = true;
			m_BtnBack.Enabled = true;

			IWizardPanel next = null;
			if (!m_CurrentPanel.IsLast())
			{
				// not on last panel, so just show next panel and save current one
				next = m_CurrentPanel.Next();
				if (next != null)
				{
					System.Windows.Forms.Cursor oldCursor = this.Cursor;
					// next panel might take some time
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

					m_CurrentPanel = next;
					SetActivePanel();

					this.Cursor = oldCursor;
				}
			}
			else
			{
				// we are on last panel --> finish!
				next = m_CurrentPanel.Next();
				if (next != null)
				{
					m_CurrentPanel = next;
					m_Finish = true;
					SetActivePanel();

					// close the form
					Close();

				}

			}
		}

		private void m_BtnBack_Click(object sender, EventArgs e)
		{
			m_BtnCancel.Enabled = true;
			m_BtnNext.Enabled = true;
			m_BtnBack.Enabled = true;

			IWizardPanel prev = null;
			if (!m_CurrentPanel.IsFirst())
			{
				// not on first page, so display previous one
				prev = m_CurrentPanel.Back();
			}

			if (prev != null)
			{
				m_CurrentPanel = prev;

				SetActivePanel();
			}
		}
		#endregion

		private void SetActivePanel()
		{
			// clear the panel container
			m_PanelContainer.Controls.Clear();

			// add the panel to the panel container
			m_PanelContainer.Controls.Add(m_CurrentPanel.GetPanel());

			// enable / disable previous / next buttons
		    m_BtnNext.Text = LABEL_BTN_NEXT;	// AMS-577
			m_BtnBack.Enabled = true;
			if (m_CurrentPanel.IsFirst())
			{
				m_BtnBack.Enabled = false;
			}
			if (m_CurrentPanel.IsLast())
			{
				m_BtnNext.Text = LABEL_BTN_FINISH;
			}
		}

        #region General stuff

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_BtnBack = new System.Windows.Forms.Button();
            this.m_BtnNext = new System.Windows.Forms.Button();
            this.m_BtnCancel = new System.Windows.Forms.Button();
            this.m_PanelContainer = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_BtnBack
            // 
            this.m_BtnBack.Location = new System.Drawing.Point(307, 314);
            this.m_BtnBack.Name = "m_BtnBack";
            this.m_BtnBack.Size = new System.Drawing.Size(75, 23);
            this.m_BtnBack.TabIndex = 0;
            this.m_BtnBack.Text = "<< Back";
            this.m_BtnBack.UseVisualStyleBackColor = true;
            this.m_BtnBack.Click += new System.EventHandler(this.m_BtnBack_Click);
            // 
            // m_BtnNext
            // 
            this.m_BtnNext.Location = new System.Drawing.Point(388, 314);
            this.m_BtnNext.Name = "m_BtnNext";
            this.m_BtnNext.Size = new System.Drawing.Size(75, 23);
            this.m_BtnNext.TabIndex = 1;
            this.m_BtnNext.Text = LABEL_BTN_NEXT;  // AMS-577
            this.m_BtnNext.UseVisualStyleBackColor = true;
            this.m_BtnNext.Click += new System.EventHandler(this.m_BtnNext_Click);
            // 
            // m_BtnCancel
            // 
            this.m_BtnCancel.Location = new System.Drawing.Point(469, 314);
            this.m_BtnCancel.Name = "m_BtnCancel";
            this.m_BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_BtnCancel.TabIndex = 2;
            this.m_BtnCancel.Text = "Cancel";
            this.m_BtnCancel.UseVisualStyleBackColor = true;
            this.m_BtnCancel.Click += new System.EventHandler(this.m_BtnCancel_Click);
            // 
            // m_PanelContainer
            // 
            this.m_PanelContainer.Location = new System.Drawing.Point(8, 7);
            this.m_PanelContainer.Name = "m_PanelContainer";
            this.m_PanelContainer.Size = new System.Drawing.Size(543, 301);
            this.m_PanelContainer.TabIndex = 3;
            // 
            // FrmLicenseManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(556, 349);
            this.Controls.Add(this.m_PanelContainer);
            this.Controls.Add(this.m_BtnCancel);
            this.Controls.Add(this.m_BtnNext);
            this.Controls.Add(this.m_BtnBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmLicenseManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmLicenseManager_FormClosing);
            this.ResumeLayout(false);

		}

		// define delegates for invoke
		public delegate void EnableNextCallback(bool enable);
		public delegate void ChangeTextNextCallback(String text);
		public delegate void EnablePrevCallback(bool enable);
		public delegate void EnableCancelCallback(bool enable);

		internal void ChangeTextNextButton(String text)
		{
			if (this.m_BtnNext.InvokeRequired)
			{
				ChangeTextNextCallback d = new ChangeTextNextCallback(ChangeTextNextButton);
				this.m_BtnNext.Invoke(d, new object[]{text});
			}
			else
			{
				this.m_BtnNext.Text = text;
			}
		}

		#endregion
	}
}
