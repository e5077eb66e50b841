using System;
using System.IO;
using System.Reflection;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;

/// <summary>
/// The file functions that Common.cs calls: where a file lives, how a value is written, and how
/// a JSON file is read back (with the settings migration).
/// </summary>
public static partial class Common
{
	/// <summary>
	/// The full path of a file in the data folder, or in a sub-folder of it. The folder is created
	/// when it is missing.
	/// </summary>
	internal static string getAppPath<NativeHotKey>(OpenFileParams<NativeHotKey> pars, FSharpOption<string> folder, string fileName)
	{
		string directory = folder == null ? pars.localDataPathcore : Path.Combine(pars.localDataPathcore, folder.Value);
		if (!Directory.Exists(directory))
		{
			Directory.CreateDirectory(directory);
		}
		return Path.Combine(directory, fileName);
	}

	/// <summary>
	/// Writes a value as JSON. The text goes to a backup file first, which is then put in place of
	/// the target with retries, so a failed write never leaves a half-written file behind.
	/// </summary>
	internal static void writeFileData<NativeHotKey>(OpenFileParams<NativeHotKey> pars, FSharpOption<string> folder, string fileName, object content)
	{
		string filePath = getAppPath<NativeHotKey>(pars, folder, fileName);
		string backupFilePath = filePath + ".backup";
		string json = JsonConvert.SerializeObject(content, Formatting.Indented, new OptionConverter());
		File.WriteAllText(backupFilePath, json);
		FSharpAsync.RunSynchronously(tryWithSaveFile(backupFilePath, filePath, 3), null, null);
	}

	/// <summary>
	/// Reads a JSON file of the data folder as type t. Options are read by OptionConverter and
	/// hotkeys by HotKeyConverter. Settings saved by an older version lack newer fields: these
	/// are taken from oldObj (the defaults) and the completed settings are saved back. A file
	/// that cannot be read as t gives oldObj.
	/// </summary>
	internal static FSharpOption<object> execFileSystem<NativeHotKey>(FSharpFunc<Settings.EPSettings<NativeHotKey>, FSharpAsync<Unit>> saveAsyncCommon, OpenFileParams<NativeHotKey> pars, string fileName, Type t, FSharpOption<object> oldObj, FSharpFunc<object, NativeHotKey> safeParseModifierKey, FSharpFunc<object, NativeHotKey> safeParseKey, Unit unitVar)
	{
		HotKeyConverter<NativeHotKey> hotKeyConverter = new HotKeyConverter<NativeHotKey>();
		hotKeyConverter.pars = pars;
		hotKeyConverter.parseModifier = safeParseModifierKey;
		hotKeyConverter.parseKey = safeParseKey;
		JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
		serializerSettings.Converters.Add(new OptionConverter());
		serializerSettings.Converters.Add(hotKeyConverter);
		object value;
		try
		{
			value = JsonConvert.DeserializeObject(File.ReadAllText(Path.Combine(pars.localDataPathcore, fileName)), t, serializerSettings);
		}
		catch (JsonException)
		{
			return oldObj;
		}
		if (value == null)
		{
			return oldObj;
		}
		Settings.EPSettings<NativeHotKey> settings = value as Settings.EPSettings<NativeHotKey>;
		if (settings != null && oldObj != null)
		{
			Settings.EPSettings<NativeHotKey> migrated = migrateSettings<NativeHotKey>(settings, (Settings.EPSettings<NativeHotKey>)oldObj.Value);
			if (!ReferenceEquals(migrated, settings))
			{
				FSharpAsync.Start(saveAsyncCommon.Invoke(migrated), null);
				return FSharpOption<object>.Some(migrated);
			}
		}
		return FSharpOption<object>.Some(value);
	}

	/// <summary>
	/// Fills each field that the file left empty (null, or None for an option) from the defaults.
	/// Returns the loaded settings themselves when nothing was missing.
	/// </summary>
	internal static Settings.EPSettings<NativeHotKey> migrateSettings<NativeHotKey>(Settings.EPSettings<NativeHotKey> loaded, Settings.EPSettings<NativeHotKey> defaults)
	{
		ConstructorInfo constructor = typeof(Settings.EPSettings<NativeHotKey>).GetConstructors()[0];
		ParameterInfo[] parameters = constructor.GetParameters();
		object[] args = new object[parameters.Length];
		bool filled = false;
		for (int i = 0; i < parameters.Length; i++)
		{
			PropertyInfo property = typeof(Settings.EPSettings<NativeHotKey>).GetProperty(parameters[i].Name);
			args[i] = property.GetValue(loaded);
			if (args[i] == null)
			{
				args[i] = property.GetValue(defaults);
				filled = filled || args[i] != null;
			}
		}
		return filled ? (Settings.EPSettings<NativeHotKey>)constructor.Invoke(args) : loaded;
	}

	internal sealed partial class HandleSaveSettings<NativeHotKey>
	{
		/// <summary>
		/// Writes the settings to settings.json, then replies so the poster's async completes.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>> tupledArg)
		{
			Settings.EPSettings<NativeHotKey> settings = tupledArg.Item1;
			FSharpAsyncReplyChannel<Unit> reply = tupledArg.Item2;
			FSharpAsync<Unit> save = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WriteFile<NativeHotKey>(this.pars, null, "settings.json", settings));
			return AsyncPrimitives.MakeAsync<Unit>(new BindThenReply(save, new ReplyToSender(reply)));
		}
	}

	internal sealed partial class WriteLogEntry<NativeHotKey>
	{
		/// <summary>
		/// Appends the lines to the log file, one writer at a time.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			string path = Common.getAppPath<NativeHotKey>(this.pars, this.folder, this.fileName);
			lock (this.logLockObj)
			{
				File.AppendAllLines(path, this.logString);
			}
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}
	}
}
