using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace evberia.ClientManager.ContentRepository.Views
{
    public class TimePicker : UserControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public string FilePath = String.Empty;
        public string FileName = String.Empty;
        private DateTimePicker dateTimePicker1;

        /// <summary>
        /// Constructor
        /// </summary>
        public TimePicker()
        {
            InitializeComponent();
            this.SuspendLayout();
            this.ResumeLayout();


        }

        public void SelectTimePickerDlg()
        {
            using (Form dlg = new Form())
            {
                DateTimePicker picker = new DateTimePicker();
                picker.Format = dateTimePicker1.Format;
                picker.CustomFormat = dateTimePicker1.CustomFormat;
                picker.Value = dateTimePicker1.Value;
                picker.Dock = DockStyle.Top;
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Dock = DockStyle.Bottom;
                dlg.Controls.Add(picker);
                dlg.Controls.Add(ok);
                dlg.AcceptButton = ok;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterScreen;
                dlg.ClientSize = new Size(208, picker.Height + ok.Height);
                dlg.MinimizeBox = dlg.MaximizeBox = false;
                if (dlg.ShowDialog() == DialogResult.OK)
                    dateTimePicker1.Value = picker.Value;
            }
        }

        /// <summary>
        /// The chosen date and time
        /// </summary>
        public DateTime Value
        {
            get { return dateTimePicker1.Value; }
        }

        /// <summary> 
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateTimePicker1.Location = new System.Drawing.Point(0, 0);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(208, 20);
            this.dateTimePicker1.TabIndex = 0;
            // 
            // TimePicker
            // 
            this.Controls.Add(this.dateTimePicker1);
            this.Name = "TimePicker";
            this.Size = new System.Drawing.Size(208, 20);
            this.ResumeLayout(false);

        }


        #endregion
    }
}
