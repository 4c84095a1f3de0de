// Stands in for Microsoft ADO (ADODB): a text Stream held in memory.
// Position and Size count characters (ADO counts bytes); callers only read from 0 to Size.
using System;
using System.Text;

namespace ADODB
{
    public class Stream
    {
        private readonly StringBuilder m_Text = new StringBuilder();
        private ObjectStateEnum m_State = ObjectStateEnum.adStateClosed;

        public ObjectStateEnum State
        {
            get { return m_State; }
        }

        public int Position { get; set; }

        public int Size
        {
            get { return m_Text.Length; }
        }

        public void Open(object source, ConnectModeEnum mode, StreamOpenOptionsEnum options, string userName, string password)
        {
            m_Text.Length = 0;
            Position = 0;
            m_State = ObjectStateEnum.adStateOpen;
        }

        public void WriteText(string data, StreamWriteEnum options)
        {
            CheckOpen();
            m_Text.Remove(Position, Math.Min(data.Length, m_Text.Length - Position));
            m_Text.Insert(Position, data);
            Position += data.Length;
        }

        public string ReadText(int numChars)
        {
            CheckOpen();
            int count = Math.Max(0, Math.Min(numChars, m_Text.Length - Position));
            string text = m_Text.ToString(Position, count);
            Position += count;
            return text;
        }

        public void Close()
        {
            CheckOpen();
            m_State = ObjectStateEnum.adStateClosed;
        }

        private void CheckOpen()
        {
            if (m_State != ObjectStateEnum.adStateOpen)
                throw new InvalidOperationException("Operation is not allowed when the object is closed.");
        }
    }

    public class StreamClass : Stream
    {
    }
}
