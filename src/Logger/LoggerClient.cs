using System;
using System.IO;

namespace Logger
{
    // Appends one line (time, message, details) a call to a text log file in the user's temp folder.
    public class LoggerClient
    {
        #region private members

        /// <summary>
        /// One shared instance for the process; the tests read this same temp file path.
        /// </summary>
        private static LoggerClient m_Log = new LoggerClient(Path.Combine(Path.GetTempPath(), "ContentWindow2.log"));
        private string m_sFilePath;

        #endregion

        private LoggerClient(string filePath)
        {
            m_sFilePath = filePath;
        }

        public static LoggerClient Log
        {
            get
            {
                return m_Log;
            }
        }

        public void LogError(string message, string[] details)
        {
            // Calls from several threads append one at a time, so their lines do not interleave.
            lock (this)
            {
                // A null details array makes string.Join throw, and an empty one leaves a trailing
                // space.
                File.AppendAllText(m_sFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + message + " " + string.Join(" ", details) + Environment.NewLine);
            }
        }
    }
}
