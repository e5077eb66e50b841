/*
 * Writes log lines to a size-capped file in a given directory, keeping the last lines in a bounded
 * in-memory queue as well. Init builds the file path, rotates an oversized file, opens it, writes
 * an unencrypted header and then replays lines queued before the file existed. Every write goes to
 * the file through one shared writer under `_logLock`, optionally encrypted, and then calls
 * RotateLogFile. Rotation is checked at most once per back-off window, so the file can grow past
 * the cap between checks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;

#nullable enable

// ReSharper disable InconsistentlySynchronizedField

namespace util {
internal class FileLogger
{
	/// <summary>
	/// Values printed in the header at Init; EncryptFunc, when set, turns each line plus newline
	/// into the bytes that are written.
	/// </summary>
	public class LogProps
	{
		public string BuildVersion = null!;
		public string Timezone = null!;
		public string? BuildDate;
		public string? MakeFlags;
		public string? Consent;
		
		public Func<string, byte[]>? EncryptFunc;
	}

	private const long LOG_FILE_MAX_SIZE = 8 * 1024 * 1024; // 8MB
	private const int MEM_LOG_MAX_COUNT = 50;

	private readonly object _logLock = new();
	/// <summary>
	/// Holds up to MEM_LOG_MAX_COUNT formatted lines, including those written before Init or when
	/// the file cannot be opened, so they can be replayed into the file or read through GetMemLog.
	/// </summary>
	private readonly ConcurrentQueue<string> _memLog = new();
	private readonly IFile _file;
	private readonly string _logDir;

	private bool _logInited;
	private string? _name;
	private StreamWriter? _logger;
	private string? _logFilePath;
	private Func<string, byte[]>? _encryptFunc;
	/// <summary>
	/// Earliest time the next size check may run: ten minutes after each check, or one hour after a
	/// rotation error.
	/// </summary>
	private DateTime _rotateBackOff = DateTime.MinValue;


	public FileLogger(string log_dir) {
		_file = new File();
		_logDir = log_dir;
	}

	// Init must be called once before any other call
	public void Init(string? name, LogProps props)
	{
		lock (_logLock)
		{
			if (_logInited)
				return; // already inited

			// Set before RotateLogFile, because RotateLogFile returns at once while this flag is
			// false.
			_logInited = true;
			_name = name;
			_encryptFunc = props.EncryptFunc;
			_logFilePath = Path.GetFullPath(Path.Combine(_logDir, "contoso_sdk" 
				+ (name != null? "_" + name : "") + ".log"));
			
			RotateLogFile();
			if (!TryOpenLogFile())
				return;
			WriteHeader(props);
			// Passed mem=false, so this line goes only to the file and is not replayed.
			Write(zerr.severity.ALLWAYS, "logger file initialized: " + Path.GetFileName(_logFilePath), false);
			WriteMemLogToFile();
		}
	}

	// Close should be called when done with logging, otherwise data can be lost forever
	public void Close(bool throwOnErr=false) {
		lock (_logLock) {
			try {
				Flush();
				_logger?.Close();
			} catch (Exception e) {
				// With throwOnErr the exception goes to RotateLogFile, which then skips the
				// rename; `_logger` is cleared either way, so the next TryOpenLogFile opens a new
				// writer.
				zerr.perr("log_close_err", e, false);
				if (throwOnErr)
					throw;
			} finally {
				_logger = null;
			}
		}
	}

	public IEnumerable<string> GetMemLog() => _memLog.ToArray();

	bool TryOpenLogFile() {
		try {
			lock (_logLock) {
				// An open writer is reused, so calling this after every rotation attempt costs
				// nothing when the file was not closed.
				if (_logger != null)
					return true;
	            var logFile = new FileStream(_logFilePath!, FileMode.Append, FileAccess.Write,
	                FileShare.ReadWrite);
	            // On failure the error goes to the memory queue, because there is no file to write
	            // it to.
	            _file.chmod(_logFilePath!, FileAccess.ReadWrite);
	            _logger = new StreamWriter(logFile) { AutoFlush = true };
	        }
		} catch (Exception e) {
            var err = $"failed to open log file '{_logFilePath}' {e}";
			WriteToMemLog(FormatMessage(zerr.severity.ERROR, err));
            zerr.perr("log_open_err", e, true);
            return false;
		}
		return true;
	}

	void RotateLogFile()
	{
		lock (_logLock) {
			try {
				if (!_logInited || DateTime.Now < _rotateBackOff)
					return;
				_rotateBackOff = DateTime.Now.AddMinutes(10);
				// Rotation needs the file to exist and be at least 8 MB; otherwise it returns here
				// without touching the open writer.
				if (!_file.exists(_logFilePath!) || _file.sizeUnsafe(_logFilePath!) < LOG_FILE_MAX_SIZE)
					return;
				var rotate = _logFilePath + ".1";
				_file.deleteUnsafe(rotate);
				Close(true);
				_file.renameUnsafe(_logFilePath!, rotate);
			} catch (Exception e) {
				_rotateBackOff = DateTime.Now.AddHours(1);
				zerr.perr("log_rotate_err", e, false);
			}
			// Reached only after a rotation or an error, because the early returns leave the
			// method before this line.
			TryOpenLogFile();
		}
	}

	void WriteHeader(LogProps props) {
		void w(String str) { Write(str, false, false, true); }
		w("Contoso SDK logger");
		w("Build version: " + props.BuildVersion);
		w("OS version: " + Environment.OSVersion);
		w("Timezone: " + props.Timezone);
		if (props.BuildDate != null)
			w("Build date: " + props.BuildDate);
		if (props.MakeFlags != null)
			w("Makeflags: " + props.MakeFlags);
		w("Process: " + Process.GetCurrentProcess().Id + (util.is_user_admin()? " (admin)":"") + (util.is_elevated_proc()? " (elevated)":""));
		if (props.Consent != null)
			w("Consent: " + props.Consent);
	}

	void WriteMemLogToFile() {
		foreach (var m in _memLog)
			Write(m, false, false);
		Flush();
	}

	void Write(zerr.severity severity, string message, bool mem) =>
		Write(FormatMessage(severity, message), mem, true);

	// should be used only if severity, backtrace and context are not needed
	public void Write(string str) =>
		Write(str, true, true);

	/// <summary>
	/// Before Init, or after a failed open, WriteToFile does nothing, so with mem=true the line
	/// survives only in the queue.
	/// </summary>
	void Write(string str, bool mem, bool flush, bool unencrypted=false) {
		if (mem)
			WriteToMemLog(str);
		try {
			WriteToFile(str, unencrypted);
			if (flush)
				Flush();
        } catch (Exception e) {
        	var err = $"failed log_write '{_logFilePath}' {e}";
			WriteToMemLog(FormatMessage(zerr.severity.ERROR, err));
			zerr.perr("log_write_err", e, true);
        }
        RotateLogFile();
	}

	void WriteToMemLog(string str) {
		_memLog.Enqueue(str);
		// remove extra lines from the beginning, if exceeded the max
		if (_memLog.Count > MEM_LOG_MAX_COUNT)
			_memLog.TryDequeue(out var _);
	}

	void WriteToFile(string str, bool unencrypted) {
		lock (_logLock) {
			if (_logger == null)
				return;
			if (unencrypted || _encryptFunc == null) {
				_logger.WriteLine(str);
				return;
			}
			// Encrypted bytes go straight to the base stream, bypassing the writer's text
			// encoding; AutoFlush leaves nothing buffered in the writer that they could overtake.
			var enc = _encryptFunc(str + Environment.NewLine);
			_logger.BaseStream.Write(enc, 0, enc.Length);
		}
	}

	String FormatMessage(zerr.severity severity, string message) {
		var now = DateTime.Now;
		// The timestamp is UTC in year.month.day hour:minute:second.millisecond form, followed by
		// the logger name and the severity.
		var sdate = now.ToUniversalTime().to_sql_date();
		return $"{sdate} contoso_sdk/{_name} {severity} {message}";
	}
	
	void Flush() {
		lock (_logLock) {
			_logger?.Flush();
		}
	}
}

}
