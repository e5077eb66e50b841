using System;
using System.IO;
using System.Threading;

namespace Free_Snipping_Tool.Classes
{
    public class LogWriter
    {
        private string m_exePath = string.Empty;

        // readerwriterlock is a sleek lock class that can get into write lock only when all the read lockes are released
        static ReaderWriterLock locker = new ReaderWriterLock();


        /// <summary>
        /// Creating the object writes the message immediately.
        /// </summary>
        public LogWriter(string logMessage)
        {
            LogWrite(logMessage);
        }

        /// <summary>
        /// Appends to Log.txt in the application folder. Every exception is swallowed, so logging
        /// never throws to the caller.
        /// </summary>
        public void LogWrite(string logMessage)
        {
            try
            {
                using (StreamWriter w = File.AppendText(System.IO.Path.Combine(new Updater().GetAppFolder(), "Log.txt")))   // appends log message to the file
                {
                    Log(logMessage, w);
                }
            }
            catch (Exception ex)
            {

            }
        }

        public void Log(string logMessage, TextWriter txtWriter)
        {
            try
            {
                // Each entry is a blank line, a timestamp with milliseconds and UTC offset, the
                // message, and a dashed separator.
                txtWriter.Write("\r\nLog Entry : ");
                txtWriter.WriteLine("{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff zzz"));
                txtWriter.Write("  :");
                txtWriter.WriteLine("  :{0}", logMessage);
                txtWriter.WriteLine("-------------------------------");
            }
            catch (Exception ex)
            {
            }
        }
    }
}
