/*
 * Shows caller-supplied HTML in a read-only browser window with Print and Close buttons. Link
 * navigation, the browser context menu and browser shortcuts are turned off and script errors are
 * suppressed, so the user can only read or print the page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace evberia.ClientManager.LicenseManager
{
    public class FrmShowLicense : System.Windows.Forms.Form
    {
        #region Private Members
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_BtnPrint;
        private System.Windows.Forms.Button m_BtnClose;
        private System.Windows.Forms.WebBrowser m_WebControl;



        #endregion

        /// <summary>
        /// Shows the given html text with the given caption.
        /// </summary>
        /// <param name="html"></param>
        /// <param name="caption"></param>
        public FrmShowLicense(string html, string caption)
        {
            //
            // Required for Designer support
            //
            InitializeComponent();
            Text = caption;
            // The HTML is loaded straight from the string, with no file or URL involved.
            m_WebControl.DocumentText = html;
        }


        private void m_BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }


        private void m_BtnPrint_Click(object sender, EventArgs e)
        {
            // Opens the standard print dialog for the loaded page; nothing prints unless the user
            // confirms there.
            m_WebControl.ShowPrintDialog();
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
            this.m_BtnPrint = new System.Windows.Forms.Button();
            this.m_BtnClose = new System.Windows.Forms.Button();
            this.m_WebControl = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // m_BtnPrint
            // 
            this.m_BtnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnPrint.Location = new System.Drawing.Point(569, 539);
            this.m_BtnPrint.Name = "m_BtnPrint";
            this.m_BtnPrint.Size = new System.Drawing.Size(75, 23);
            this.m_BtnPrint.TabIndex = 1;
            this.m_BtnPrint.Text = "Print";
            this.m_BtnPrint.UseVisualStyleBackColor = true;
            this.m_BtnPrint.Click += new System.EventHandler(this.m_BtnPrint_Click);
            // 
            // m_BtnClose
            // 
            this.m_BtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnClose.Location = new System.Drawing.Point(650, 539);
            this.m_BtnClose.Name = "m_BtnClose";
            this.m_BtnClose.Size = new System.Drawing.Size(75, 23);
            this.m_BtnClose.TabIndex = 2;
            this.m_BtnClose.Text = "Close";
            this.m_BtnClose.UseVisualStyleBackColor = true;
            this.m_BtnClose.Click += new System.EventHandler(this.m_BtnClose_Click);
            // 
            // m_WebControl
            // 
            this.m_WebControl.AllowNavigation = false;
            this.m_WebControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_WebControl.IsWebBrowserContextMenuEnabled = false;
            this.m_WebControl.Location = new System.Drawing.Point(12, 3);
            this.m_WebControl.MinimumSize = new System.Drawing.Size(20, 20);
            this.m_WebControl.Name = "m_WebControl";
            this.m_WebControl.ScriptErrorsSuppressed = true;
            this.m_WebControl.Size = new System.Drawing.Size(713, 530);
            this.m_WebControl.TabIndex = 3;
            this.m_WebControl.WebBrowserShortcutsEnabled = false;
            // 
            // FrmShowLicense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(737, 574);
            this.Controls.Add(this.m_WebControl);
            this.Controls.Add(this.m_BtnClose);
            this.Controls.Add(this.m_BtnPrint);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "FrmShowLicense";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FrmShowLicense";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
