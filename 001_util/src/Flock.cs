#nullable enable

using System;
using System.IO;
using System.Threading;

namespace util
{
    /*
     * util for read/write locking of shared file
     * 
     * Lock() -> writing file is allowed: other readers/writers are blocked
     * Unlock()
     * 
     * the file is locked by other atres process (read or write)
     */
    class Flock : IDisposable
    {
        //lock file path
        readonly string m_path;

        //opened lock file stream
        FileStream? m_fs = null;

        //true if file currenrly locked
        bool m_locked;

        //FILE I/O object
        IFile _file = new File();

        //lock file by atres process class
        public Flock(string path)
        {
            // The lock is a separate ".lock" file beside the shared file, so the shared file
            // itself is never opened here.
            m_path = path + ".lock";
            m_locked = false;
        }

        //auto unlock at exit
        public void Dispose()
        {
            // Only a successful Lock() sets m_locked, so disposing after a failed Lock() does
            // nothing.
            if (m_locked)
            {
                Unlock();
            }
        }

        //lock file for reading and/or writing from all atres instances
        public bool Lock()
        {
            // FileShare.None makes the open fail while any other process holds the lock file, and
            // that failure is reported as false instead of waiting.
            try
            {
                //open/create lock file
                m_fs = new FileStream(m_path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);

                //mark lock state
                m_locked = true;

                return true;
            }
            catch
            {
                //failed locking file
                return false;
            }
        }

        //unlock file after lock
        public void Unlock()
        {
            //close stream
            m_fs?.Close();
            // Clearing the stream lets a later Lock() open a new one; DeleteOnClose removes the
            // file when the stream closes.
            m_fs = null;

            //delete lock file
            if (m_locked)
            {
                //remove lock file, lock file open with DeleteOnClose attribute
                _file.delete(m_path);
            }

            //mark lock state
            m_locked = false;
        }
    }
}
