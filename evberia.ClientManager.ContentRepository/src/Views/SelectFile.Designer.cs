using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace evberia.ClientManager.ContentRepository.Views
{
	public class SelectFile : UserControl
	{
		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public string FilePath = String.Empty;
        public string FileName = String.Empty;
        private OpenFileDialog _OpenFileDialog;
        private FolderBrowserDialog _OpenBrowserDialog;

          /// <summary>
		/// Constructor
		/// </summary>
		public SelectFile()
		{
			InitializeComponent();
			this.SuspendLayout();
            this.ResumeLayout();
                
          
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


            this._OpenFileDialog = new OpenFileDialog();
            this._OpenBrowserDialog = new FolderBrowserDialog();
            this.Name = "SelectFile";
			this.Size = new System.Drawing.Size(64, 40);
			
		}
     

		#endregion

		/// <summary>
		/// Opens FolderBrowserDialog.
		/// </summary>
		public void SelectFolderDlg()
		{
			if (_OpenBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				FilePath = _OpenBrowserDialog.SelectedPath;
				FileName = System.IO.Path.GetFileName(FilePath);
			}
		}

		/// <summary>
		/// Opens FileDialog.
		/// </summary>
		public void SelectFileDlg()
		{
			_OpenFileDialog.Filter = "All files (*.*)|*.*";
			if (_OpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				FilePath = _OpenFileDialog.FileName;
				FileName = System.IO.Path.GetFileName(FilePath);
			}
		}

		/// <summary>
		/// Opens FileDialog.
		/// </summary>
		public void SelectFileWithoutExtensionDlg()
		{
			_OpenFileDialog.Filter = "All files (*.*)|*.*";
			if (_OpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				FilePath = _OpenFileDialog.FileName;
                FileName = System.IO.Path.GetFileNameWithoutExtension(FilePath);
			}
		}

        public void SelectSBFileWithoutExtensionDlg()
        {
			_OpenFileDialog.Filter = "evberia secure browser (*.sbc)|*.sbc";
			if (_OpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				FilePath = _OpenFileDialog.FileName;
				FileName = System.IO.Path.GetFileNameWithoutExtension(FilePath);
			}
		}

		public void SelectCFileWithoutExtensionDlg()
		{
			_OpenFileDialog.Filter = "All evberia composer projects|*.fcproj;*.xms;*.msh|evberia composer project (*.fcproj)|*.fcproj|evberia composer project (*.xms)|*.xms|evberia composer project schedule (*.msh)|*.msh";
			if (_OpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				FilePath = _OpenFileDialog.FileName;
				FileName = System.IO.Path.GetFileNameWithoutExtension(FilePath);
			}
		}
        
        public void SelectSetupFileWithoutExtensionDlg()
        {
			_OpenFileDialog.Filter = "All setup files|*.exe;*.msi|Setup executable (*.exe)|*.exe|Windows Installer package (*.msi)|*.msi";
			
            if (_OpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                FilePath = _OpenFileDialog.FileName;
                FileName = System.IO.Path.GetFileNameWithoutExtension(FilePath);
            }
        }
     


    }
}
