/*
 * A fixed tool window that runs one remote operation on a background thread and lists its progress
 * as a column of message rows. On Load it starts CommandThread, which either runs a Command and
 * relays its state events or launches a VNC viewer and reports the result. Every UI update from
 * that thread goes through Invoke to ShowMessage. The Close button interrupts the worker if it is
 * still alive and then closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace evberia.ClientManager.RemoteAccess
{
	public class DlgOperation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.PictureBox pictConnect;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.IContainer components;
		private Thread m_Thread;
		private string m_TerminalID;
		private string m_Host;
		private int m_Port;
		private string m_Command;
		private string m_Password;

		/// <summary>
		/// Created in the constructor and passed to Invoke so messages raised on the worker thread
		/// are added on the UI thread.
		/// </summary>
		private ShowMessageDelegate m_ShowMessage;
		private System.Windows.Forms.ImageList imgList;

		private delegate void ShowMessageDelegate(string message, bool e);

		/// <summary>
		/// Number of messages shown so far; each message moves the next row 15 pixels lower. Being
		/// a byte, it wraps to 0 after 255 messages.
		/// </summary>
		private byte m_LblCounter;

		private DlgTypeEnum m_DlgType;

		public enum DlgTypeEnum
		{
			VNC,
			SendCommand
		}

		public DlgOperation(DlgTypeEnum dlgType, string terminalID, string host, int port, string command, string password)
		{
			m_TerminalID = terminalID;
			m_Host		= host;
			m_Port		= port;
			m_Command   = command;
			m_Password  = password;
			m_LblCounter = 0;
			m_DlgType	= dlgType;
			// Runs after InitializeComponent has set the base title, so the terminal ID is
			// appended to that title.
			InitializeComponent();
			Text = Text + " " + m_TerminalID;
			m_ShowMessage = new ShowMessageDelegate(ShowMessage);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DlgOperation));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pictConnect = new System.Windows.Forms.PictureBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.imgList = new System.Windows.Forms.ImageList(this.components);
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.pictConnect);
			this.groupBox1.Location = new System.Drawing.Point(8, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(101, 105);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// pictConnect
			// 
			this.pictConnect.Image = ((System.Drawing.Image)(resources.GetObject("pictConnect.Image")));
			this.pictConnect.Location = new System.Drawing.Point(2, 7);
			this.pictConnect.Name = "pictConnect";
			this.pictConnect.Size = new System.Drawing.Size(96, 96);
			this.pictConnect.TabIndex = 0;
			this.pictConnect.TabStop = false;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(440, 144);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// imgList
			// 
			this.imgList.ImageSize = new System.Drawing.Size(10, 10);
			this.imgList.Images.Add(new System.Drawing.Bitmap(10, 10));
			this.imgList.Images.Add(new System.Drawing.Bitmap(10, 10));
			this.imgList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// DlgOperation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(530, 178);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "DlgOperation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Remote access to the terminal";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FrmCommand_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void FrmCommand_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Marked as background so an unfinished operation does not keep the process alive
				// after the UI thread ends.
				m_Thread = new Thread(new ThreadStart(CommandThread));
				m_Thread.IsBackground = true;
				m_Thread.Start();
			}
			catch
			{
				ShowMessage("Internal error. Please try again",true);
			}
		}

		private void CommandThread()
		{
			try
			{
				if(m_DlgType == DlgTypeEnum.SendCommand)
				{
					Command cmd = new Command(m_TerminalID, m_Host, m_Port, m_Command);
					cmd.CommandChangeState += new CommandChangeStateHandler(cmd_CommandChangeState);
					cmd.Run();
				}
				else if(m_DlgType == DlgTypeEnum.VNC)
				{
					try
					{
						// Close stays disabled while the viewer runs, because Run blocks this
						// thread until the viewer exits. TopMost is dropped so the viewer can come
						// to the front, then restored afterwards.
						Invoke(new MethodInvoker(delegate { btnClose.Enabled = false; }));
						VNC vncCmd = new VNC(m_Host, m_Port,m_Password);
						Invoke(m_ShowMessage, new object[]{"VNC client starting...", false});
						Invoke(new MethodInvoker(delegate { TopMost = false; }));
						VncErrorEnum result = vncCmd.Run();
						Invoke(new MethodInvoker(delegate { TopMost = true; }));
						switch(result)
						{
							case VncErrorEnum.VncNotFound:
								Invoke(m_ShowMessage, new object[]{"vncviewer.exe can't be found", true});
								break;
							case VncErrorEnum.VncOK:
								Invoke(m_ShowMessage, new object[]{"VNC client has been closed", false});
								break;
							case VncErrorEnum.VncError:
								Invoke(m_ShowMessage, new object[]{"VNC client generated an error", true});
								break;
						}
					}
					catch(ArgumentException ae)
					{
						Invoke(m_ShowMessage, new object[]{ae.Message, true});
					}
					catch
					{
						Invoke(m_ShowMessage, new object[]{"Remote access component generated an unknown error ", true});
					}
					finally
					{
						Invoke(new MethodInvoker(delegate { btnClose.Enabled = true; }));
					}
				}
				else
				{
						Invoke(m_ShowMessage, new object[]{"Unknown dialog type", true});
				}
			}
			catch(ArgumentException ae)
			{
				Invoke(m_ShowMessage, new object[]{ae.Message, true});
			}
			catch
			{
				// Calls ShowMessage directly, since it checks InvokeRequired and re-invokes itself
				// on the UI thread.
				ShowMessage("Internal error. Please try again",true);
			}

		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			if(m_Thread != null && m_Thread.IsAlive)
			{
				m_Thread.Interrupt();
			}

			Close();
		}

		private void cmd_CommandChangeState(object o, CommandChangeStateEventArgs e)
		{
			Invoke(m_ShowMessage, new object[]{e.Message, e.Error});
		}

		private void ShowMessage(string message, bool error)
		{
			try
			{			
				if(InvokeRequired)
				{
					Invoke(m_ShowMessage, new object[]{message, error});
					return;
				}
				Label lbl = new Label();
				lbl.Text = message;
				lbl.AutoSize = true;
				
				lbl.Left = 130;
				// For the third message (counter 2), the label is placed at y 55 and its 10x10
				// icon at y 56, to the right of the group box. Image 1 marks errors and image 0
				// marks other messages.
				lbl.Top = 15 * m_LblCounter + 25;
				Controls.Add(lbl);

				PictureBox pct = new PictureBox();
				pct.Image = error ? imgList.Images[1]:imgList.Images[0];
				pct.Left = 115;
				pct.Top = 15 * m_LblCounter + 26;
				pct.Size = new Size(10,10); 
				Controls.Add(pct);
			
				m_LblCounter++;
			}
			catch{}
		}


	}
}
