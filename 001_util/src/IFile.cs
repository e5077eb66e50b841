/*
 * Declares a path-based file-system abstraction. It covers permission changes, text and binary
 * reads, size and time metadata, rename, delete, copy, recursive removal, writes, directory
 * creation, executable and DLL directory lookup, and asynchronous archive extraction.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Text;

namespace util
{
	interface IFile
	{
		bool chmod(string _file, FileAccess mode);
		bool StripWriteAccessIfNeeded(string _file);
		/// <summary>
		/// A null encoding is only the default argument, and the implementation picks the encoding
		/// used.
		/// </summary>
		string read(string path, Encoding encoding = null);
		byte[] read_bin(string path);
		long size(string _file);
		long sizeUnsafe(string _file);
		FileInfo GetFileInfo(string path);
		/// <summary>
		/// mtime and ctime return a nullable DateTime, so callers must handle a null result.
		/// </summary>
		DateTime? mtime(string path);
		DateTime? ctime(string path);
		string version(string _file);
		bool is_dir(string path);
		bool exists(string path);
		bool rename(string src, string dst);
		/// <summary>
		/// Unlike rename and delete, renameUnsafe and deleteUnsafe return void and give no success
		/// flag.
		/// </summary>
		void renameUnsafe(string src, string dst);
		bool delete(string filePath);
		void deleteUnsafe(string filePath);
		bool copy(string src, string dst, bool overwrite = false);
		bool rm_rf(string path, bool keep_dir = true);
		/// <summary>
		/// Text and byte writes each come in two forms: one takes an Etask and returns
		/// Etask&lt;bool&gt;, the other returns bool directly.
		/// </summary>
		Etask<bool> write(Etask sp, string path, string data, Encoding encoding = null);
		bool write(string path, string data, Encoding encoding = null);
		Etask<bool> write(Etask sp, string path, byte[] data);
		bool write(string path, byte[] data);
		bool touch(string path);
		bool mkdir(string path, FileAccess mode);
		bool mkdir(string path);
		string get_exe_dir_path(AppDomain app_domain = null);
		string get_dll_dir_path();
		Task<bool> ExtractAsync(string archive, string path);
	}
} // ns util
