/*
 * Keeps one process-wide logger that writes messages to Protokollierung.txt in a LogFiles folder
 * under the user's application data directory and mirrors them in memory. The first GetInstance
 * call creates the folder if needed and empties any existing file, so each run starts blank.
 * WriteLog appends to both file and buffer and resets both at 30 MB; AppendLogFile adds
 * timestamped text to the file alone.
 */
using System;
using System.Linq;
using System.Text;

namespace App2
{
    internal class FileLogger
    {
        private static volatile FileLogger m_Instance;
        private static readonly object SyncLock = new object();
        /// <summary>
        /// 30 * 1024 * 1024 = 31,457,280 bytes, checked after each WriteLog.
        /// </summary>
        private const uint FileSize = 30 /*MB*/ * 1024 /*B*/ * 1024;

        private const string LogInfo = "\\Protokollierung.txt";
        public const string LogFileName = "Protokollierung.txt";

        private string m_LogFileFolder;
        private StringBuilder m_Log;
        private string LogFileFolder
        {
            get { return m_LogFileFolder; }
            set { m_LogFileFolder = value; }
        }
        private StringBuilder Log
        {
            get { return m_Log; }
            set { m_Log = value; }
        }

        private FileLogger()
        {
            CreateLogFiles();
        }

        public static FileLogger GetInstance()
        {
            // The inner check stops two threads that both passed the outer one from each building
            // an instance.
            if (m_Instance == null)
                lock (SyncLock)
                    if (m_Instance == null)
                        m_Instance = new FileLogger();
            return m_Instance;
        }

        void CreateLogFiles()
        {
            string folderPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LogFiles");
            if (!System.IO.Directory.Exists(folderPath))
                System.IO.Directory.CreateDirectory(folderPath);

            string sPath = System.IO.Path.Combine(folderPath, LogFileName);
            if (System.IO.File.Exists(sPath))
            {
                // Truncating keeps the file present, so AppendLogFile can write before the first
                // WriteLog.
                System.IO.File.WriteAllText(sPath, String.Empty);
            }
            Log = new StringBuilder();
            LogFileFolder = folderPath;
        }

        /// <summary>
        /// Add Message to Log
        /// </summary>
        /// <param name="Message">The message you want to log</param>
        public void WriteLog(string Message)
        {
            string sPath = System.IO.Path.Combine(LogFileFolder, LogFileName);
            System.IO.StreamWriter swLog = new System.IO.StreamWriter(sPath, true);
            swLog.WriteLine(Message);
            swLog.Close();

            // The buffer gets the message without the line break written to the file.
            Log.Append(Message);
            System.IO.FileInfo fi1 = new System.IO.FileInfo(sPath);
            if (fi1.Length >= FileSize)
            {
                // Once deleted, AppendLogFile writes nothing until the next WriteLog recreates the
                // file.
                fi1.Delete();
                Log.Clear();
            }
        }

        /// <summary>
        /// Append a timestamped message to the log file
        /// </summary>
        /// <param name="Message">Message you want to append</param>
        public void AppendLogFile(string Message)
        {
            DateTime dt = DateTime.Now;
            string sPath = System.IO.Path.Combine(LogFileFolder, LogFileName);
            if (System.IO.File.Exists(sPath))
            {
                // This text never reaches the buffer, so LogFileText omits it.
                System.IO.File.AppendAllText(sPath, (Message + "; " + dt));
            }
        }

        /// <summary>
        /// Get the text logged so far
        /// </summary>
        public String LogFileText
        {
            get
            {
                return Log.ToString();
            }
        }
    }
}
