/*
 * Provides stop and pause signalling between a controlling thread and a worker. The controller
 * calls Start, Pause, Resume and Stop, which set or reset two manual-reset events. The worker
 * calls CheckState at its own checkpoints, which throws StopThreadException once stop is signalled
 * and holds the worker while paused.
 */
using System.Threading;

namespace evberia.ClientManager.UploadMonitor
{
	/// <summary>
	/// Summary description for ThreadControl.
	/// </summary>
	public class ThreadControl
	{
		private ManualResetEvent m_StopEvent; // signal thread STOP
		private ManualResetEvent m_PauseEvent; // signal thread PAUSE

		private bool m_Started; // if Start() has been called
		private bool m_Paused;  // if Pause() has been called
		public ThreadControl()
		{
			m_StopEvent = new ManualResetEvent(false);
			m_PauseEvent = new ManualResetEvent(false);
			m_Started = false;
			m_Paused = false;
		}
		public void Start()
		{
			m_StopEvent.Reset();
			m_PauseEvent.Reset();
			lock(this)
			{
				m_Started = true;
				m_Paused = false;
			}
		}

		public void Stop()
		{
			m_StopEvent.Set();
			lock(this)
			{
				m_Started = false;
				m_Paused = false;
			}
		}

		public void Pause()
		{
			// Pause before Start is ignored, so the pause event is only ever set on a started
			// control.
			if (m_Started==false)
				return;
			m_PauseEvent.Set();
			lock(this)
			{
				m_Paused = true;
			}
		}

		public void Resume()
		{
			if (m_Started && m_Paused)
			{
				m_PauseEvent.Reset();
				lock(this)
				{
					m_Paused = false;
				}
			}
		}
		public void CheckState ()
		{
			if (m_StopEvent.WaitOne(0, false))
				throw new StopThreadException();
			// While paused, polls the stop event every 500 ms, so a Stop during a pause still ends
			// the worker; Resume resets the pause event and lets the loop fall through.
			while (m_PauseEvent.WaitOne(0, false))
				if (m_StopEvent.WaitOne(500, false))
					throw new StopThreadException();
		}
		public bool Paused
		{
			get
			{
				return (m_Paused);
			}
		}

		public bool Started
		{
			get
			{
				return (m_Started);
			}
		}
	}

}
