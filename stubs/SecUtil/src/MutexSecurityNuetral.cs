// Stands in for SecUtil.MutexSecurityNuetral, a named Windows mutex open to every account. The name
// (callers pass file paths) is made valid by replacing '\', '/' and ':' with '_'. A named Mutex
// orders the threads of this process; as Mono keeps named mutexes inside one process, the holder
// also locks the file <temp folder>/SecUtil/<name>.lock, which orders other processes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SecUtil
{
    public class MutexSecurityNuetral
    {
        // Lock file and hold count per name, for the thread that holds that name's mutex (it may hold it more than once).
        private static readonly Dictionary<string, FileStream> s_Files = new Dictionary<string, FileStream>();
        private static readonly Dictionary<string, int> s_Counts = new Dictionary<string, int>();

        private readonly string m_Name;
        private readonly Mutex m_Mutex;
        private bool m_Held;

        public MutexSecurityNuetral(string name)
        {
            m_Name = name.Replace('\\', '_').Replace('/', '_').Replace(':', '_');
            m_Mutex = new Mutex(false, m_Name);
        }

        /// <summary>Waits until the lock is held by this thread; returns true then.</summary>
        public bool WaitOne()
        {
            m_Mutex.WaitOne();
            int count;
            lock (s_Files)
                s_Counts.TryGetValue(m_Name, out count);
            if (count == 0)
            {
                string folder = Path.Combine(Path.GetTempPath(), "SecUtil");
                Directory.CreateDirectory(folder);
                FileStream file = new FileStream(Path.Combine(folder, m_Name + ".lock"), FileMode.OpenOrCreate,
                    FileAccess.ReadWrite, FileShare.ReadWrite);
                while (true)
                {
                    try
                    {
                        file.Lock(0, 1);
                        break;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(50);
                    }
                }
                lock (s_Files)
                    s_Files[m_Name] = file;
            }
            lock (s_Files)
                s_Counts[m_Name] = count + 1;
            m_Held = true;
            return true;
        }

        /// <summary>Releases the lock if this object holds it, and closes the mutex.</summary>
        public void Done()
        {
            if (m_Held)
            {
                m_Held = false;
                lock (s_Files)
                {
                    int count = s_Counts[m_Name] - 1;
                    s_Counts[m_Name] = count;
                    if (count == 0)
                    {
                        s_Files[m_Name].Dispose();
                        s_Files.Remove(m_Name);
                        s_Counts.Remove(m_Name);
                    }
                }
                m_Mutex.ReleaseMutex();
            }
            m_Mutex.Close();
        }
    }
}
