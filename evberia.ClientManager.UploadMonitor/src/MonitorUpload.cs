using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Adapters;

namespace evberia.ClientManager.UploadMonitor
{
	/// <summary>
	/// Progress window of an upload or a download: runs it on a worker thread once shown,
	/// shows its progress and log, pauses or cancels it, and closes when it has succeeded.
	/// </summary>
	public class MonitorUpload : System.Windows.Forms.Form, IProcessView
	{
		/// <summary>
		/// Pause and stop signals that UploadUnit and DownloadUnit check before every step
		/// </summary>
		public static ThreadControl threadControl = new ThreadControl();

		private FileServiceSoapAdapter _Adapter;
		private object _ExtComposerObj;
		private ThreadStart _Work;
		private Thread _Worker;

		private System.Windows.Forms.ProgressBar _ProgressBar;
		private System.Windows.Forms.Label _Status;
		private System.Windows.Forms.ListBox _Log;
		private System.Windows.Forms.Button _Pause;
		private System.Windows.Forms.Button _Cancel;

		public MonitorUpload(string host, int port)
		{
			InitializeComponent();
			_Adapter = new FileServiceSoapAdapter(host, port, "", 0, "", "");
		}

		public object ExtComposerObj
		{
			get
			{
				return _ExtComposerObj;
			}
			set
			{
				_ExtComposerObj = value;
			}
		}

		/// <summary>
		/// Packs the folder unitClientPath and uploads it as unit unitName of package name
		/// </summary>
		public void RunUpload(string name, int customerID, int version, string unitName, string unitClientPath)
		{
			UploadUnit upload = new UploadUnit(_Adapter, customerID, name, NewUnit(unitName, version, unitClientPath), Guid.NewGuid());
			upload.ProgressView = this;
			this.Text = "Upload " + unitName;
			_Work = delegate
			{
				try
				{
					LogEvent("Packing " + unitClientPath);
					ContentUnit packed = upload.Pack();
					LogEvent("Uploading " + Path.GetFileName(packed.ClientPath));
					upload.Upload(packed);
				}
				finally
				{
					string guidFolder = Path.GetDirectoryName(upload.TempPath);
					if(Directory.Exists(guidFolder))
					{
						Directory.Delete(guidFolder, true);
					}
				}
			};
		}

		/// <summary>
		/// Downloads version version of unit unitName of package name into the folder filePath and unpacks it there
		/// </summary>
		public void RunDownload(string name, int customerID, int version, string unitName, string filePath)
		{
			ContentUnit unit = NewUnit(unitName, version, filePath);
			DownloadUnit download = new DownloadUnit(_Adapter, customerID, name, unit);
			download.ProgressView = this;
			this.Text = "Download " + unitName;
			_Work = delegate
			{
				LogEvent("Downloading " + unitName);
				download.Download(filePath, unit);
				LogEvent("Unpacking into " + filePath);
				download.UnPackFiles(filePath, unit);
			};
		}

		private static ContentUnit NewUnit(string unitName, int version, string clientPath)
		{
			ContentUnit unit = new ContentUnit();
			unit.Name = unitName;
			unit.Version = version;
			unit.ClientPath = clientPath;
			return unit;
		}

		#region IProcessView impl
		/// <summary>
		/// max 0 keeps the maximum, message null keeps the text; the value is kept in range
		/// </summary>
		public void UpdateProgressBar(int max, double newValue, string message)
		{
			if(InvokeRequired)
			{
				BeginInvoke((MethodInvoker)delegate { UpdateProgressBar(max, newValue, message); });
				return;
			}
			if(max > 0)
			{
				_ProgressBar.Maximum = max;
			}
			_ProgressBar.Value = Math.Max(_ProgressBar.Minimum, Math.Min((int)newValue, _ProgressBar.Maximum));
			if(message != null)
			{
				_Status.Text = message;
			}
		}

		public void LogEvent(string message)
		{
			if(InvokeRequired)
			{
				BeginInvoke((MethodInvoker)delegate { LogEvent(message); });
				return;
			}
			_Log.Items.Add(message);
			_Log.TopIndex = _Log.Items.Count - 1;
		}
		#endregion

		#region worker
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if(_Work == null)
			{
				return;
			}
			threadControl.Start();
			_Worker = new Thread(new ThreadStart(DoWork));
			_Worker.IsBackground = true;
			_Worker.Start();
		}

		private void DoWork()
		{
			string result = null;
			try
			{
				_Work();
			}
			catch(StopThreadException)
			{
				result = "Cancelled";
			}
			catch(Exception e)
			{
				result = "Error: " + e.Message;
			}
			BeginInvoke((MethodInvoker)delegate { WorkDone(result); });
		}

		/// <summary>
		/// Closes the window after success; else shows why the work ended and waits for Close
		/// </summary>
		private void WorkDone(string result)
		{
			_Worker = null;
			if(result == null)
			{
				Close();
				return;
			}
			_Status.Text = result;
			LogEvent(result);
			_Pause.Enabled = false;
			_Cancel.Text = "Close";
		}

		private void _Pause_Click(object sender, EventArgs e)
		{
			if(threadControl.Paused)
			{
				threadControl.Resume();
				_Pause.Text = "Pause";
			}
			else
			{
				threadControl.Pause();
				_Pause.Text = "Resume";
			}
		}

		private void _Cancel_Click(object sender, EventArgs e)
		{
			if(_Worker != null)
			{
				threadControl.Stop();
			}
			else
			{
				Close();
			}
		}

		/// <summary>
		/// Closing the window while the work runs cancels the work
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if(_Worker != null)
			{
				e.Cancel = true;
				threadControl.Stop();
			}
			base.OnFormClosing(e);
		}
		#endregion

		private void InitializeComponent()
		{
			this._ProgressBar = new System.Windows.Forms.ProgressBar();
			this._Status = new System.Windows.Forms.Label();
			this._Log = new System.Windows.Forms.ListBox();
			this._Pause = new System.Windows.Forms.Button();
			this._Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _ProgressBar
			// 
			this._ProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._ProgressBar.Location = new System.Drawing.Point(8, 8);
			this._ProgressBar.Name = "_ProgressBar";
			this._ProgressBar.Size = new System.Drawing.Size(384, 20);
			// 
			// _Status
			// 
			this._Status.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._Status.Location = new System.Drawing.Point(8, 32);
			this._Status.Name = "_Status";
			this._Status.Size = new System.Drawing.Size(384, 16);
			// 
			// _Log
			// 
			this._Log.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._Log.Location = new System.Drawing.Point(8, 52);
			this._Log.Name = "_Log";
			this._Log.Size = new System.Drawing.Size(384, 132);
			// 
			// _Pause
			// 
			this._Pause.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this._Pause.Location = new System.Drawing.Point(236, 190);
			this._Pause.Name = "_Pause";
			this._Pause.Size = new System.Drawing.Size(75, 23);
			this._Pause.Text = "Pause";
			this._Pause.Click += new System.EventHandler(this._Pause_Click);
			// 
			// _Cancel
			// 
			this._Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this._Cancel.Location = new System.Drawing.Point(317, 190);
			this._Cancel.Name = "_Cancel";
			this._Cancel.Size = new System.Drawing.Size(75, 23);
			this._Cancel.Text = "Cancel";
			this._Cancel.Click += new System.EventHandler(this._Cancel_Click);
			// 
			// MonitorUpload
			// 
			this.ClientSize = new System.Drawing.Size(400, 221);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this._ProgressBar, this._Status, this._Log, this._Pause, this._Cancel });
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "MonitorUpload";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Upload Monitor";
			this.ResumeLayout(false);
		}
	}
}
