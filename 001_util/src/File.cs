/*
 * Wraps local file system calls from System.IO behind IFile, with no state of its own. Many
 * checked calls go through attempt, which turns any exception into an info log and false. read,
 * read_bin, size and version catch on their own and give null or -1 instead. The Unsafe calls let
 * the exception reach the caller. The Etask write runs the asynchronous write as a child task of
 * the given Etask, so it is cancelled when that task ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using IOFile = System.IO.File;

namespace util;

/// <summary>
/// IFile on the local file system. The checked calls log a failure and report it as false, null
/// or -1; the Unsafe ones throw.
/// </summary>
class File : IFile
{
    /// <summary>
    /// Any exception becomes false after logging what and the message, so results can be chained
    /// with &amp;&amp; as mkdir(path, mode) does.
    /// </summary>
    static bool attempt(string what, Action fn)
    {
        try
        {
            fn();
            return true;
        }
        catch (Exception e)
        {
            zerr.info($"file {what}: {zerr.e2s(e)}");
            return false;
        }
    }

    /// <summary>
    /// Through the read-only attribute: Read makes the file read-only, Write and ReadWrite make it
    /// writable.
    /// </summary>
    public bool chmod(string _file, FileAccess mode) => attempt("chmod " + _file, () => {
        var fi = new FileInfo(_file);
        // Only the read-only flag changes, so Write and ReadWrite give the same result.
        fi.IsReadOnly = mode == FileAccess.Read;
    });

    public bool StripWriteAccessIfNeeded(string _file) => attempt("strip " + _file, () => {
        var fi = new FileInfo(_file);
        // The check skips setting a flag that is already on; the result is true either way.
        if (!fi.IsReadOnly)
            fi.IsReadOnly = true;
    });

    public string read(string path, Encoding encoding = null)
    {
        try { return IOFile.ReadAllText(path, encoding ?? Encoding.UTF8); }
        catch (Exception e) { zerr.info($"file read {path}: {zerr.e2s(e)}"); return null; }
    }

    public byte[] read_bin(string path)
    {
        try { return IOFile.ReadAllBytes(path); }
        catch (Exception e) { zerr.info($"file read {path}: {zerr.e2s(e)}"); return null; }
    }

    public long size(string _file)
    {
        // Any failure, a missing file included, becomes -1, where sizeUnsafe lets FileInfo.Length
        // throw.
        try { return sizeUnsafe(_file); }
        catch { return -1; }
    }

    public long sizeUnsafe(string _file) => new FileInfo(_file).Length;

    public FileInfo GetFileInfo(string path)
    {
        var fi = new FileInfo(path);
        // A directory also gives null, since FileInfo.Exists is false for directories.
        return fi.Exists ? fi : null;
    }

    /// <summary>
    /// exists also holds for directories, so a directory gives its own UTC time rather than null.
    /// </summary>
    public DateTime? mtime(string path) =>
        exists(path) ? IOFile.GetLastWriteTimeUtc(path) : null;

    public DateTime? ctime(string path) =>
        exists(path) ? IOFile.GetCreationTimeUtc(path) : null;

    public string version(string _file)
    {
        try { return FileVersionInfo.GetVersionInfo(_file).FileVersion; }
        catch { return null; }
    }

    public bool is_dir(string path) => Directory.Exists(path);

    public bool exists(string path) => IOFile.Exists(path) || Directory.Exists(path);

    public bool rename(string src, string dst) =>
        attempt("rename " + src, () => renameUnsafe(src, dst));

    public void renameUnsafe(string src, string dst)
    {
        // Deleting first lets Move take a name that is already in use.
        if (IOFile.Exists(dst))
            IOFile.Delete(dst);
        IOFile.Move(src, dst);
    }

    public bool delete(string filePath) => attempt("delete " + filePath, () => deleteUnsafe(filePath));

    /// <summary>
    /// A missing file is no error.
    /// </summary>
    public void deleteUnsafe(string filePath) => IOFile.Delete(filePath);

    public bool copy(string src, string dst, bool overwrite = false) =>
        attempt("copy " + src, () => IOFile.Copy(src, dst, overwrite));

    public bool rm_rf(string path, bool keep_dir = true) => attempt("rm_rf " + path, () => {
        // A path that names a file is deleted whatever keep_dir says; a path that names nothing
        // gives true.
        if (IOFile.Exists(path))
        {
            IOFile.Delete(path);
            return;
        }
        if (!Directory.Exists(path))
            return;
        if (!keep_dir)
        {
            Directory.Delete(path, true);
            return;
        }
        // With keep_dir only the contents go: each file here and each subdirectory with all it
        // holds. For a/x and a/b/y, only an empty a is left.
        foreach (var f in Directory.GetFiles(path))
            IOFile.Delete(f);
        foreach (var d in Directory.GetDirectories(path))
            Directory.Delete(d, true);
    });

    /// <summary>
    /// The whole string is encoded to bytes first, then written by the byte overload.
    /// </summary>
    public Etask<bool> write(Etask sp, string path, string data, Encoding encoding = null) =>
        write(sp, path, (encoding ?? Encoding.UTF8).GetBytes(data));

    public bool write(string path, string data, Encoding encoding = null) =>
        attempt("write " + path, () => IOFile.WriteAllText(path, data, encoding ?? Encoding.UTF8));

    /// <summary>
    /// Runs as a child Etask of sp named "write". Its token is cancelled when sp ends, which stops
    /// the pending WriteAsync.
    /// </summary>
    public Etask<bool> write(Etask sp, string path, byte[] data) =>
        sp.call<bool>(async _sp => {
            try
            {
                // FileMode.Create truncates an existing file; FileShare.Read lets others read it
                // meanwhile; the last argument asks for asynchronous I/O.
                using var fs = new FileStream(path, FileMode.Create, FileAccess.Write,
                    FileShare.Read, 4096, true);
                await fs.WriteAsync(data, 0, data.Length, _sp.token);
                return true;
            }
            catch (Exception e)
            {
                zerr.info($"file write {path}: {zerr.e2s(e)}");
                return false;
            }
        }, "write");

    public bool write(string path, byte[] data) =>
        attempt("write " + path, () => IOFile.WriteAllBytes(path, data));

    public bool touch(string path) => attempt("touch " + path, () => {
        // An existing file only gets its UTC write time set to now; a missing one is created
        // empty.
        if (IOFile.Exists(path))
            IOFile.SetLastWriteTimeUtc(path, DateTime.UtcNow);
        else
            IOFile.WriteAllBytes(path, new byte[0]);
    });

    /// <summary>
    /// A failed mkdir short-circuits the attribute step; only Read sets ReadOnly, and other modes
    /// leave the attributes as they are.
    /// </summary>
    public bool mkdir(string path, FileAccess mode) =>
        mkdir(path) && (mode != FileAccess.Read || attempt("mkdir " + path, () =>
            new DirectoryInfo(path).Attributes |= FileAttributes.ReadOnly));

    public bool mkdir(string path) => attempt("mkdir " + path, () => Directory.CreateDirectory(path));

    public string get_exe_dir_path(AppDomain app_domain = null) =>
        (app_domain ?? AppDomain.CurrentDomain).BaseDirectory;

    public string get_dll_dir_path() =>
        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

    /// <summary>
    /// Unpacks a zip archive into path.
    /// </summary>
    public Task<bool> ExtractAsync(string archive, string path) =>
        Task.Run(() => attempt("extract " + archive, () => ZipFile.ExtractToDirectory(archive, path)));
}
