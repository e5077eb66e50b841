// Stand-in for the outside ShareX indexer helpers (no registry serves them). Indexer lists a file or
// a folder (its files and subfolders, sizes and times, paths relative to the indexer's root) and
// writes that list as JSON. Only the members the snipping program (010) calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace ShareX.IndexerLib
{
	public class Indexer
	{
		readonly string root;

		public Indexer (string root)
		{
			this.root = root;
		}

		public IndexEntry Index (string path)
		{
			if (Directory.Exists (path)) {
				var folder = new IndexEntry (Relative (path), true, 0, Directory.GetLastWriteTimeUtc (path));
				foreach (string dir in Directory.GetDirectories (path))
					folder.Entries.Add (Index (dir));
				foreach (string file in Directory.GetFiles (path))
					folder.Entries.Add (Index (file));
				return folder;
			}
			var info = new FileInfo (path);
			return new IndexEntry (Relative (path), false, info.Exists ? info.Length : 0, info.Exists ? info.LastWriteTimeUtc : DateTime.MinValue);
		}

		string Relative (string path)
		{
			string full = Path.GetFullPath (path), top = Path.GetFullPath (root).TrimEnd (Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return full.StartsWith (top, StringComparison.Ordinal) ? full.Substring (top.Length) : full;
		}
	}

	public class IndexEntry
	{
		public string Path { get; }
		public bool IsFolder { get; }
		public long Size { get; }
		public DateTime Modified { get; }
		public List<IndexEntry> Entries { get; } = new List<IndexEntry> ();

		public IndexEntry (string path, bool isFolder, long size, DateTime modified)
		{
			Path = path;
			IsFolder = isFolder;
			Size = size;
			Modified = modified;
		}

		public string ToJson ()
		{
			var sb = new StringBuilder ();
			Write (sb);
			return sb.ToString ();
		}

		void Write (StringBuilder sb)
		{
			sb.Append ("{\"path\":").Append (Quote (Path))
				.Append (",\"folder\":").Append (IsFolder ? "true" : "false")
				.Append (",\"size\":").Append (Size.ToString (CultureInfo.InvariantCulture))
				.Append (",\"modified\":").Append (Quote (Modified.ToString ("o", CultureInfo.InvariantCulture)));
			if (IsFolder) {
				sb.Append (",\"entries\":[");
				for (int i = 0; i < Entries.Count; i++) {
					if (i > 0)
						sb.Append (',');
					Entries [i].Write (sb);
				}
				sb.Append (']');
			}
			sb.Append ('}');
		}

		static string Quote (string s)
		{
			var sb = new StringBuilder ("\"");
			foreach (char c in s) {
				if (c == '"' || c == '\\')
					sb.Append ('\\').Append (c);
				else if (c < ' ')
					sb.Append ("\\u").Append (((int) c).ToString ("x4"));
				else
					sb.Append (c);
			}
			return sb.Append ('"').ToString ();
		}
	}
}

namespace ShareXHelpers
{
	public static class ExceptionHelpers
	{
		// Whether the exception or one of its inner exceptions is of type T.
		public static bool HasInnerExceptionOfType<T> (this Exception ex) where T : Exception
		{
			for (Exception e = ex; e != null; e = e.InnerException)
				if (e is T)
					return true;
			return false;
		}
	}
}
