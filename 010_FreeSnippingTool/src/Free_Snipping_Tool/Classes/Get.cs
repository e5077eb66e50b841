/*
 * Keeps an application title and a short id, and reads per-id files, named from that id, out of
 * the process's current directory. App_id has to be set before RSAPublicKey, Title or ID are
 * called, since each builds its file name from it; left at the default 0 they look for 0.enc and
 * 0_title.enc. A missing file gives an empty string, or -1 from ID, rather than an exception.
 * AppStatus is backed by a static field, so every instance reads and writes one shared value.
 */
using System.IO;

namespace Free_Snipping_Tool.Classes
{
    public class Get
    {
        private string app_title_;
        private short app_id_;

        /// <summary>
        /// Static, so setting AppStatus through any Get changes what every other Get returns.
        /// </summary>
        private static string appStatus_;

        public string App_title
        {
            get
            {
                try
                {
                    return app_title_;
                }

                catch
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    app_title_ = value;
                }

                catch
                {
                    throw;
                }
            }
        }

        public short App_id
        {
            get
            {
                try
                {
                    return app_id_;
                }

                catch
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    app_id_ = value;
                }

                catch
                {
                    throw;
                }
            }
        }

        public string RSAPublicKey()
        {
            // The whole file is returned as text; for example App_id 7 reads 7.enc.
            string filePath = App_id + ".enc";
            if (File.Exists(filePath))
            {
                //store public key for encryption   
                string publicKey = File.ReadAllText(filePath);

                return publicKey;
            }

            return string.Empty;
        }

        public string Title()
        {
            string title = string.Empty;
            string filePath = App_id + "_title.enc";
            if (File.Exists(filePath))
            {
                //Get title for encryption   
                title = File.ReadAllText(filePath);
            }

            return title;
        }

        public int ID()
        {
            // Only the title file's presence is checked: App_id 3 with 3_title.enc present returns
            // 3, otherwise -1.
            string filePath = App_id + "_title.enc";
            int encid = -1;
            if (File.Exists(filePath))
            {
                //Get id for encryption   
                encid = App_id;
            }

            return encid;
        }

        public string AppStatus
        {
            get
            {
                try
                {
                    return appStatus_;
                }

                catch
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    appStatus_ = value;
                }

                catch
                {
                    throw;
                }
            }
        }
    }
}
