/*
 * Provides a settings and file store rooted at a local data folder, along with the JSON helpers
 * and record types it uses. createFileSystem does the wiring. It starts a mailbox agent that
 * handles settings saves one message at a time, builds one open-file function shared by settings
 * reads and typed file reads, and returns an EPFileSystem record of eight async operations, most
 * of which delay their disk work until the returned async runs. Hot keys are read in two stages:
 * readJsonValue turns JSON objects into key-sorted FSharpMap values and arrays into object arrays,
 * then parseHotKey picks a layout from the sorted key list. Putting a backup file in place of a
 * target is retried with a one-second pause until its count runs out, and the records
 * UpdateReponse, AxiomResponse and ScreenShotSaveMode carry structural equality, ordering and
 * hashing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Newtonsoft.Json;

/// <summary>Top-level functions and values</summary>
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
public static partial class Common
{
	/// <summary>
	/// Continues UpdateReponse.CompareTo once currentVersion ties. It compares the remaining five
	/// fields in declaration order and returns the first non-zero result. The three strings use
	/// ordinal comparison, so null sorts before any string and "B" sorts before "a". validBuilds
	/// and axiom use F# generic comparison with the default comparer, where None sorts before Some.
	/// unitVar is not used, and callers pass null.
	/// </summary>
	internal static int compareUpdateResponseTail(UpdateReponse @this, UpdateReponse obj, Unit unitVar)
	{
		int num = string.CompareOrdinal(@this.downloadUrlcore, obj.downloadUrlcore);
		if (num < 0)
		{
			return num;
		}
		if (num > 0)
		{
			return num;
		}
		// Reached only when downloadUrl matches. proDownloadUrl and then website follow with the
		// same ordinal rule.
		int num2 = string.CompareOrdinal(@this.proDownloadUrlcore, obj.proDownloadUrlcore);
		if (num2 < 0)
		{
			return num2;
		}
		if (num2 > 0)
		{
			return num2;
		}
		// Website is the last string field. After it, only the two option fields can still break
		// the tie.
		int num3 = string.CompareOrdinal(@this.websitecore, obj.websitecore);
		if (num3 < 0)
		{
			return num3;
		}
		if (num3 > 0)
		{
			return num3;
		}
		// Runs when all three strings are equal. The optional build lists are compared
		// structurally by the generic comparer, not by reference.
		int num4 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string[]>>(LanguagePrimitives.GenericComparer, @this.validBuildscore, obj.validBuildscore);
		if (num4 < 0)
		{
			return num4;
		}
		if (num4 > 0)
		{
			return num4;
		}
		// Final tie-breaker. When both sides are Some, this ends in AxiomResponse's own ordering
		// of mess, then url.
		return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<AxiomResponse>>(LanguagePrimitives.GenericComparer, @this.axiomcore, obj.axiomcore);
	}

	/// <summary>
	/// Uses the same field order and rules as compareUpdateResponseTail, but threads the caller's
	/// IComparer into the two option comparisons. A structural comparison started elsewhere
	/// therefore keeps its comparer for nested values. The string fields are still compared
	/// ordinally whatever comp is.
	/// </summary>
	internal static int compareUpdateResponseTailWith(IComparer comp, UpdateReponse @this, UpdateReponse that, Unit unitVar)
	{
		int num = string.CompareOrdinal(@this.downloadUrlcore, that.downloadUrlcore);
		if (num < 0)
		{
			return num;
		}
		if (num > 0)
		{
			return num;
		}
		int num2 = string.CompareOrdinal(@this.proDownloadUrlcore, that.proDownloadUrlcore);
		if (num2 < 0)
		{
			return num2;
		}
		if (num2 > 0)
		{
			return num2;
		}
		int num3 = string.CompareOrdinal(@this.websitecore, that.websitecore);
		if (num3 < 0)
		{
			return num3;
		}
		if (num3 > 0)
		{
			return num3;
		}
		int num4 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string[]>>(comp, @this.validBuildscore, that.validBuildscore);
		if (num4 < 0)
		{
			return num4;
		}
		if (num4 > 0)
		{
			return num4;
		}
		return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<AxiomResponse>>(comp, @this.axiomcore, that.axiomcore);
	}

	/// <summary>
	/// Folds the six fields into one hash, starting from 0 and visiting them in reverse declaration
	/// order: axiom first, currentVersion last. Each step computes num = C + (fieldHash + (num
	/// &lt;&lt; 6) + (num &gt;&gt; 2)) with the same constant C, and int arithmetic wraps on
	/// overflow. With two fields hashing to h1 then h2, num becomes C + h1, then C + h2 + ((C + h1)
	/// &lt;&lt; 6) + ((C + h1) &gt;&gt; 2). Reordering the steps changes every hash. A field added
	/// to Equals must be added here too.
	/// </summary>
	internal static int hashUpdateResponse(IEqualityComparer comp, UpdateReponse @this, Unit unitVar)
	{
		int num = 0;
		// The option fields are hashed through comp, so a nested AxiomResponse contributes its own
		// structural hash.
		num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<AxiomResponse>>(comp, @this.axiomcore) + ((num << 6) + (num >> 2)));
		num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string[]>>(comp, @this.validBuildscore) + ((num << 6) + (num >> 2)));
		// The string fields use their own GetHashCode and ignore comp. A null string contributes
		// 0.
		num = -1640531527 + ((@this.websitecore == null ? 0 : @this.websitecore.GetHashCode()) + ((num << 6) + (num >> 2)));
		num = -1640531527 + ((@this.proDownloadUrlcore == null ? 0 : @this.proDownloadUrlcore.GetHashCode()) + ((num << 6) + (num >> 2)));
		num = -1640531527 + ((@this.downloadUrlcore == null ? 0 : @this.downloadUrlcore.GetHashCode()) + ((num << 6) + (num >> 2)));
		num = -1640531527 + ((@this.currentVersioncore == null ? 0 : @this.currentVersioncore.GetHashCode()) + ((num << 6) + (num >> 2)));
		return num;
	}

	/// <summary>
	/// Runs when an attempt to put the backup in place throws. With retryCount at 0 it rethrows the
	/// caught exception and ends the chain. Otherwise it returns an async that sleeps 1000 ms and
	/// then starts a fresh attempt with the count reduced by one. So retryCount 2 gives three
	/// attempts and two one-second pauses before the third failure is rethrown. The count is
	/// expected to be zero or more, since counting down from a negative value never reaches the
	/// rethrow.
	/// </summary>
	internal static FSharpAsync<Unit> tryWithRetryHelper(string backupFilePath, string filePath, int retryCount, Exception e)
	{
		if (retryCount == 0)
		{
			// Rethrowing here passes the last attempt's failure to whoever awaits the save.
			throw e;
		}
		// The pause is built first and the retry is bound after it, so the next attempt starts
		// only once the full second has elapsed.
		FSharpAsync<Unit> delay = FSharpAsync.Sleep(1000);
		FSharpFunc<Unit, FSharpAsync<Unit>> retry = new RetrySaveFile(backupFilePath, filePath, retryCount);
		return AsyncPrimitives.MakeAsync<Unit>(new BindAfterDelay(delay, retry));
	}

	/// <summary>
	/// Builds one delayed attempt at putting the backup file in place of filePath. Any exception
	/// the attempt throws is routed to tryWithRetryHelper along with the same paths and count.
	/// Nothing touches the disk until the returned async runs, and each run performs the file
	/// operation again from scratch.
	/// </summary>
	internal static FSharpAsync<Unit> tryWithSaveFile(string backupFilePath, string filePath, int retryCount)
	{
		return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SaveFileWithRetry(backupFilePath, filePath, retryCount));
	}

	/// <summary>
	/// Reads the rest of a JSON object or array whose start token the reader has already consumed,
	/// and returns it boxed. Objects become FSharpMap&lt;string, object&gt; and arrays become
	/// object[]. Nested objects and arrays arrive as single tokens because JsonTokenSequence calls
	/// back into this method for them. Reading stops after the matching end token, which leaves the
	/// reader ready for whatever follows.
	/// </summary>
	internal static object readJsonValue(JsonReader reader, JsonToken objectToken)
	{
		// The sequence pulls lazily from the shared reader, so it must be enumerated exactly once.
		// Each branch below does so with a single OfSeq.
		IEnumerable<Tuple<JsonToken, object>> tokens = new JsonTokenSequence(reader, 0, null);
		switch (objectToken)
		{
			case JsonToken.StartObject:
			{
				// Pairs every token with the one after it and keeps the pairs whose first token is
				// a property name, which are exactly the name/value pairs. For tokens
				// [PropertyName a, Integer 1, PropertyName b, String x], pairwise gives (a,1),
				// (1,b), (b,x), and the filter keeps (a,1) and (b,x). An empty object yields no
				// tokens and so an empty map.
				Tuple<Tuple<JsonToken, object>, Tuple<JsonToken, object>>[] pairs = ArrayModule.Filter<Tuple<Tuple<JsonToken, object>, Tuple<JsonToken, object>>>(IsPropertyNamePair.Instance, ArrayModule.Pairwise<Tuple<JsonToken, object>>(ArrayModule.OfSeq<Tuple<JsonToken, object>>(tokens)));
				Tuple<string, object>[] properties = new Tuple<string, object>[pairs.Length];
				for (int i = 0; i < properties.Length; i++)
				{
					Tuple<JsonToken, object> name = pairs[i].Item1;
					Tuple<JsonToken, object> value = pairs[i].Item2;
					properties[i] = new Tuple<string, object>((string)name.Item2, value.Item2);
				}
				// Building the map orders entries by key using ordinal string comparison and keeps
				// the last value for a repeated key. tryGetOptionValue and parseHotKey rely on
				// this order when they read the map back as a list.
				return MapModule.OfArray<string, object>(properties);
			}
			case JsonToken.StartArray:
				// For arrays, each token is reduced to its value. Nested containers appear as maps
				// or arrays, scalars as the reader's boxed Value, and JSON null as null.
				return ArrayModule.OfSeq<object>(SeqModule.Map<Tuple<JsonToken, object>, object>(TokenValue.Instance, tokens));
			default:
				// Only the two container start tokens are valid here. Any other token raises
				// MatchFailureException.
				throw new MatchFailureException("D:\\a\\1\\s\\MelriTra\\Common.fs", 181, 46);
		}
	}

	/// <summary>
	/// Recognizes a parsed map holding exactly the two keys Case and Fields and returns Some of the
	/// first element of Fields. Null input, which a JSON null produces, gives None, as does a map
	/// with any other key set, such as {Case: None} alone. The Case text is not checked, so {Case:
	/// None, Fields: [7]} still yields Some 7. A non-null input that is not a map throws
	/// InvalidCastException, and an empty Fields array throws from the index.
	/// </summary>
	internal static FSharpOption<object> tryGetOptionValue(object values)
	{
		if (values == null)
		{
			return null;
		}
		FSharpList<Tuple<string, object>> entries = MapModule.ToList<string, object>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpMap<string, object>>(values));
		// Case sorts before Fields in ordinal key order, so the list must read Case, then Fields,
		// with nothing after.
		if (!entries.IsEmpty && string.Equals(entries.Head.Item1, "Case") && !entries.Tail.IsEmpty)
		{
			FSharpList<Tuple<string, object>> rest = entries.Tail;
			if (string.Equals(rest.Head.Item1, "Fields") && rest.Tail.IsEmpty)
			{
				// Fields must have been a JSON array, which readJsonValue returns as object[].
				return FSharpOption<object>.Some(((object[])rest.Head.Item2)[0]);
			}
		}
		return null;
	}

	/// <summary>
	/// Turns a parsed hot-key map into a (key, modifiers, flag) tuple, choosing the layout from the
	/// sorted key list. Three keys, Item1 to Item3, form the current layout. Four keys, Item1 to
	/// Item4, form the legacy layout. A Case/Fields map is unwrapped and matched again. Any other
	/// shape returns a bare object, which the unbox in HotKeyConverter.ReadJson then rejects with
	/// InvalidCastException.
	/// </summary>
	internal static object parseHotKey<NativeHotKey>(OpenFileParams<NativeHotKey> pars, FSharpFunc<object, NativeHotKey> parseModifier, FSharpFunc<object, NativeHotKey> parseKey, object values, object value)
	{
		// The loop stands in for recursion: the Case/Fields branch replaces value with the
		// unwrapped payload and continues.
		while (true)
		{
			// Every pass unboxes the current value as a map, so a payload that is not a JSON
			// object throws InvalidCastException here.
			FSharpList<Tuple<string, object>> entries = MapModule.ToList<string, object>(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpMap<string, object>>(value));
			if (entries.IsEmpty)
			{
				return new object();
			}
			if (string.Equals(entries.Head.Item1, "Case"))
			{
				if (entries.Tail.IsEmpty)
				{
					return new object();
				}
				FSharpList<Tuple<string, object>> rest = entries.Tail;
				if (!string.Equals(rest.Head.Item1, "Fields") || !rest.Tail.IsEmpty)
				{
					return new object();
				}
				// The payload is looked up in values, the map the caller passed in. On the first
				// pass from HotKeyConverter.ReadJson, that is the same map as value.
				FSharpOption<object> inner = tryGetOptionValue(values);
				if (inner == null)
				{
					return new object();
				}
				value = inner.Value;
				continue;
			}
			// Keys are checked in ordinal order, Item1 < Item2 < Item3 < Item4, which is the order
			// the map yields them. A missing or extra key falls through to a bare object.
			if (!string.Equals(entries.Head.Item1, "Item1") || entries.Tail.IsEmpty)
			{
				return new object();
			}
			FSharpList<Tuple<string, object>> second = entries.Tail;
			if (!string.Equals(second.Head.Item1, "Item2") || second.Tail.IsEmpty)
			{
				return new object();
			}
			FSharpList<Tuple<string, object>> third = second.Tail;
			if (!string.Equals(third.Head.Item1, "Item3"))
			{
				return new object();
			}
			// Exactly three keys means the current layout. {Item1: K, Item2: [A, B], Item3: true}
			// gives (parseKey K, [parseKey A; parseKey B], true). Item2 must be a JSON array and
			// Item3 a JSON boolean, or the casts throw.
			if (third.Tail.IsEmpty)
			{
				return new Tuple<NativeHotKey, FSharpList<NativeHotKey>, bool>(parseKey.Invoke(entries.Head.Item2), ListModule.Map<object, NativeHotKey>(parseKey, ListModule.OfArray<object>((object[])second.Head.Item2)), (bool)third.Head.Item2);
			}
			// Four keys means the legacy layout. Item4 holds the key, and Item1 to Item3 hold up
			// to three modifiers.
			FSharpList<Tuple<string, object>> fourth = third.Tail;
			if (!string.Equals(fourth.Head.Item1, "Item4") || !fourth.Tail.IsEmpty)
			{
				return new object();
			}
			// In this layout the key comes from the legacy parser in pars, not from parseKey.
			NativeHotKey key = pars.parseKeyLegacycore.Invoke(fourth.Head.Item2);
			// Item1 is always treated as a modifier. Item2 and Item3 are read through
			// tryGetOptionValue, so a JSON null, or a map that is not in the Case/Fields shape,
			// leaves them out.
			FSharpOption<NativeHotKey> firstModifier = FSharpOption<NativeHotKey>.Some(parseModifier.Invoke(entries.Head.Item2));
			FSharpOption<object> secondValue = tryGetOptionValue(second.Head.Item2);
			FSharpOption<NativeHotKey> secondModifier = secondValue == null ? null : FSharpOption<NativeHotKey>.Some(parseModifier.Invoke(secondValue.Value));
			FSharpOption<object> thirdValue = tryGetOptionValue(third.Head.Item2);
			FSharpOption<NativeHotKey> thirdModifier = thirdValue == null ? null : FSharpOption<NativeHotKey>.Some(parseModifier.Invoke(thirdValue.Value));
			// Choose with the identity function drops the None entries and keeps the order. With
			// Item1 = Ctrl, Item2 = null, Item3 = {Case: Some, Fields: [Shift]} and Item4 = K, the
			// result is (legacy K, [Ctrl; Shift] after parseModifier, true). The flag is always
			// true in this layout.
			FSharpList<NativeHotKey> modifiers = ListModule.Choose<FSharpOption<NativeHotKey>, NativeHotKey>(IdentityOption<NativeHotKey>.Instance, FSharpList<FSharpOption<NativeHotKey>>.Cons(firstModifier, FSharpList<FSharpOption<NativeHotKey>>.Cons(secondModifier, FSharpList<FSharpOption<NativeHotKey>>.Cons(thirdModifier, FSharpList<FSharpOption<NativeHotKey>>.Empty))));
			return new Tuple<NativeHotKey, FSharpList<NativeHotKey>, bool>(key, modifiers, true);
		}
	}

	/// <summary>
	/// Binds saveAsyncCommon and pars into the curried open function shared by settings reads and
	/// plain file reads. The file name comes first, then a tuple of the fallback object and the
	/// target type.
	/// </summary>
	internal static FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> createOpenFile<NativeHotKey>(FSharpFunc<Settings.EPSettings<NativeHotKey>, FSharpAsync<Unit>> saveAsyncCommon, OpenFileParams<NativeHotKey> pars)
	{
		return new OpenFileFromDisk<NativeHotKey>(saveAsyncCommon, pars);
	}

	/// <summary>
	/// Builds one independent file system. Each call starts its own settings agent and creates its
	/// own log lock, so separate instances never serialize against each other. The record's
	/// saveSettings and the open function share this instance's agent through saveAsyncCommon.
	/// </summary>
	public static EPFileSystem<NativeHotKey> createFileSystem<NativeHotKey>(OpenFileParams<NativeHotKey> pars)
	{
		// The agent body loops on Receive and handles one settings save at a time. No cancellation
		// token is supplied, so nothing here stops the loop.
		FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> saveSettingsMailbox = new FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>>(new SaveSettingsAgent<NativeHotKey>(pars), (FSharpOption<CancellationToken>)null);
		// Starting the agent before the record is handed out means every posted save already has a
		// running reader.
		saveSettingsMailbox.Start();
		// Saving posts the settings together with a reply channel and completes when the agent
		// replies, so awaiting it waits until that save has been handled.
		FSharpFunc<Settings.EPSettings<NativeHotKey>, FSharpAsync<Unit>> saveAsyncCommon = new PostSaveSettings<NativeHotKey>(saveSettingsMailbox);
		FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> openFile = createOpenFile<NativeHotKey>(saveAsyncCommon, pars);
		// One lock object is shared by every log write made through this instance.
		object logLockObj = new object();
		// The argument order matches the EPFileSystem constructor: openSettings, openFile,
		// openBinaryFile, log, saveSettings, saveFile, saveBinaryFile, moveFile.
		return new EPFileSystem<NativeHotKey>(new OpenSettings<NativeHotKey>(pars, openFile), new OpenFile(openFile), new OpenBinaryFile<NativeHotKey>(pars), new WriteLog<NativeHotKey>(pars, logLockObj), saveAsyncCommon, new SaveFile<NativeHotKey>(pars), new SaveBinaryFile<NativeHotKey>(pars), new MoveFile<NativeHotKey>(pars));
	}

	/// <summary>
	/// Another common format sent from Axiom
	/// </summary>
	[global::System.Serializable]
	[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
	public sealed class AxiomResponse : global::System.IEquatable<AxiomResponse>, global::System.Collections.IStructuralEquatable, global::System.IComparable<AxiomResponse>, global::System.IComparable, global::System.Collections.IStructuralComparable
	{
		[CompilationMapping(SourceConstructFlags.Field, 0)]
		public string mess
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.messcore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 1)]
		public string url
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.urlcore;
			}
		}

		/// <summary>
		/// Stores both strings as given. Null is accepted, and comparison, hashing and equality all
		/// handle it.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Common.AxiomResponse))]
		public AxiomResponse(string mess, string url)
		{
			this.messcore = mess;
			this.urlcore = url;
		}

		/// <summary>
		/// Prints with the F# %+A structured format, which lists field names next to their values.
		/// </summary>
		public override string ToString()
		{
			return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AxiomResponse, string>>(new PrintfFormat<FSharpFunc<AxiomResponse, string>, Unit, string, string, AxiomResponse>("%+A")).Invoke(this);
		}

		/// <summary>
		/// Orders by mess, then url, both ordinally, so null sorts before any string and uppercase
		/// letters before lowercase. Any instance sorts after a null argument, which returns 1.
		/// </summary>
		public int CompareTo(AxiomResponse obj)
		{
			if (obj != null)
			{
				int num = string.CompareOrdinal(this.messcore, obj.messcore);
				if (num < 0)
				{
					return num;
				}
				if (num > 0)
				{
					return num;
				}
				return string.CompareOrdinal(this.urlcore, obj.urlcore);
			}
			return 1;
		}

		/// <summary>
		/// The cast throws InvalidCastException for an object of another type. A null argument
		/// passes through to the null rule.
		/// </summary>
		public int CompareTo(object obj)
		{
			return this.CompareTo((AxiomResponse)obj);
		}

		/// <summary>
		/// comp is not used: both fields are strings and are compared ordinally, as in
		/// CompareTo(AxiomResponse).
		/// </summary>
		public int CompareTo(object obj, IComparer comp)
		{
			AxiomResponse that = (AxiomResponse)obj;
			if (that != null)
			{
				int num = string.CompareOrdinal(this.messcore, that.messcore);
				if (num < 0)
				{
					return num;
				}
				if (num > 0)
				{
					return num;
				}
				return string.CompareOrdinal(this.urlcore, that.urlcore);
			}
			return 1;
		}

		/// <summary>
		/// Hashes url first, then mess, with the same step as hashUpdateResponse; a null string
		/// adds 0 and comp is not used. Equal instances always get equal hashes, because Equals
		/// compares these same two fields.
		/// </summary>
		public int GetHashCode(IEqualityComparer comp)
		{
			int num = 0;
			num = -1640531527 + ((this.urlcore == null ? 0 : this.urlcore.GetHashCode()) + ((num << 6) + (num >> 2)));
			num = -1640531527 + ((this.messcore == null ? 0 : this.messcore.GetHashCode()) + ((num << 6) + (num >> 2)));
			return num;
		}

		public sealed override int GetHashCode()
		{
			return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
		}

		public bool Equals(object obj, IEqualityComparer comp)
		{
			if (obj is AxiomResponse that)
			{
				return string.Equals(this.messcore, that.messcore) && string.Equals(this.urlcore, that.urlcore);
			}
			return false;
		}

		/// <summary>
		/// Both fields must match with ordinal, case-sensitive string equality, and two nulls count
		/// as equal. A null argument is never equal.
		/// </summary>
		public bool Equals(AxiomResponse obj)
		{
			if (obj != null)
			{
				return string.Equals(this.messcore, obj.messcore) && string.Equals(this.urlcore, obj.urlcore);
			}
			return false;
		}

		public sealed override bool Equals(object obj)
		{
			if (obj is AxiomResponse that)
			{
				return this.Equals(that);
			}
			return false;
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly string messcore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly string urlcore;
	}

	/// <summary>
	/// The update response format from Axiom
	/// </summary>
	[global::System.Serializable]
	[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
	public sealed class UpdateReponse : global::System.IEquatable<UpdateReponse>, global::System.Collections.IStructuralEquatable, global::System.IComparable<UpdateReponse>, global::System.IComparable, global::System.Collections.IStructuralComparable
	{
		[CompilationMapping(SourceConstructFlags.Field, 0)]
		public string currentVersion
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.currentVersioncore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 1)]
		public string downloadUrl
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.downloadUrlcore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 2)]
		public string proDownloadUrl
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.proDownloadUrlcore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 3)]
		public string website
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.websitecore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 4)]
		public global::Microsoft.FSharp.Core.FSharpOption<string[]> validBuilds
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.validBuildscore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 5)]
		public global::Microsoft.FSharp.Core.FSharpOption<Common.AxiomResponse> axiom
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.axiomcore;
			}
		}

		/// <summary>
		/// Stores the six values as given. validBuilds and axiom hold None when absent.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Common.UpdateReponse))]
		public UpdateReponse(string currentVersion, string downloadUrl, string proDownloadUrl, string website, global::Microsoft.FSharp.Core.FSharpOption<string[]> validBuilds, global::Microsoft.FSharp.Core.FSharpOption<Common.AxiomResponse> axiom)
		{
			this.currentVersioncore = currentVersion;
			this.downloadUrlcore = downloadUrl;
			this.proDownloadUrlcore = proDownloadUrl;
			this.websitecore = website;
			this.validBuildscore = validBuilds;
			this.axiomcore = axiom;
		}

		public override string ToString()
		{
			return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<UpdateReponse, string>>(new PrintfFormat<FSharpFunc<UpdateReponse, string>, Unit, string, string, UpdateReponse>("%+A")).Invoke(this);
		}

		/// <summary>
		/// Orders by currentVersion ordinally, then hands the other five fields to
		/// compareUpdateResponseTail. Versions compare character by character, not numerically:
		/// "10.0" sorts before "9.0" because '1' is below '9'. A null argument gives 1.
		/// </summary>
		public int CompareTo(UpdateReponse obj)
		{
			if (obj != null)
			{
				int num = string.CompareOrdinal(this.currentVersioncore, obj.currentVersioncore);
				if (num < 0)
				{
					return num;
				}
				if (num > 0)
				{
					return num;
				}
				return Common.compareUpdateResponseTail(this, obj, null);
			}
			return 1;
		}

		public int CompareTo(object obj)
		{
			return this.CompareTo((UpdateReponse)obj);
		}

		/// <summary>
		/// Works like CompareTo(UpdateReponse) but passes comp on to the option fields. The cast
		/// throws for objects of other types.
		/// </summary>
		public int CompareTo(object obj, IComparer comp)
		{
			UpdateReponse that = (UpdateReponse)obj;
			if (that != null)
			{
				int num = string.CompareOrdinal(this.currentVersioncore, that.currentVersioncore);
				if (num < 0)
				{
					return num;
				}
				if (num > 0)
				{
					return num;
				}
				return Common.compareUpdateResponseTailWith(comp, this, that, null);
			}
			return 1;
		}

		/// <summary>
		/// Delegates to hashUpdateResponse, which covers the same six fields that Equals compares.
		/// </summary>
		public int GetHashCode(IEqualityComparer comp)
		{
			return Common.hashUpdateResponse(comp, this, null);
		}

		public sealed override int GetHashCode()
		{
			return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
		}

		/// <summary>
		/// Compares all six fields and stops at the first mismatch. Strings are compared ordinally
		/// and the two options through comp.
		/// </summary>
		public bool Equals(object obj, IEqualityComparer comp)
		{
			if (obj is UpdateReponse that)
			{
				return string.Equals(this.currentVersioncore, that.currentVersioncore) && string.Equals(this.downloadUrlcore, that.downloadUrlcore) && string.Equals(this.proDownloadUrlcore, that.proDownloadUrlcore) && string.Equals(this.websitecore, that.websitecore) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string[]>>(comp, this.validBuildscore, that.validBuildscore) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<AxiomResponse>>(comp, this.axiomcore, that.axiomcore);
			}
			return false;
		}

		/// <summary>
		/// Uses equivalence-relation generic equality for the options, so two Some arrays are equal
		/// when their elements are equal, whatever their identity.
		/// </summary>
		public bool Equals(UpdateReponse obj)
		{
			if (obj != null)
			{
				return string.Equals(this.currentVersioncore, obj.currentVersioncore) && string.Equals(this.downloadUrlcore, obj.downloadUrlcore) && string.Equals(this.proDownloadUrlcore, obj.proDownloadUrlcore) && string.Equals(this.websitecore, obj.websitecore) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string[]>>(this.validBuildscore, obj.validBuildscore) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<AxiomResponse>>(this.axiomcore, obj.axiomcore);
			}
			return false;
		}

		public sealed override bool Equals(object obj)
		{
			if (obj is UpdateReponse that)
			{
				return this.Equals(that);
			}
			return false;
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpOption<string[]> validBuildscore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpOption<Common.AxiomResponse> axiomcore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly string currentVersioncore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly string downloadUrlcore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly string proDownloadUrlcore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly string websitecore;
	}

	/// <summary>
	/// The save mode for screenshots
	/// </summary>
	[global::System.Serializable]
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	[global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
	[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
	public sealed class ScreenShotSaveMode : global::System.IEquatable<ScreenShotSaveMode>, global::System.Collections.IStructuralEquatable, global::System.IComparable<ScreenShotSaveMode>, global::System.IComparable, global::System.Collections.IStructuralComparable
	{
		/// <summary>
		/// The two static fields below create one instance per case. The tag is the only state, and
		/// it is what equality, ordering and hashing read.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Common.ScreenShotSaveMode))]
		[global::System.Diagnostics.DebuggerNonUserCode]
		internal ScreenShotSaveMode(int _tag)
		{
			this._tag = _tag;
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal object __DebugDisplay()
		{
			// Supplies the debugger display text named in the DebuggerDisplay attribute.
			return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ScreenShotSaveMode, string>>(new PrintfFormat<FSharpFunc<ScreenShotSaveMode, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
		}

		public override string ToString()
		{
			return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ScreenShotSaveMode, string>>(new PrintfFormat<FSharpFunc<ScreenShotSaveMode, string>, Unit, string, string, ScreenShotSaveMode>("%+A")).Invoke(this);
		}

		/// <summary>
		/// Orders by tag difference. Normal (0) against Alternative (1) gives -1, the reverse gives
		/// 1, and a null argument gives 1.
		/// </summary>
		public int CompareTo(ScreenShotSaveMode obj)
		{
			if (obj != null)
			{
				int tag = this._tag;
				int otherTag = obj._tag;
				if (tag == otherTag)
				{
					return 0;
				}
				return tag - otherTag;
			}
			return 1;
		}

		public int CompareTo(object obj)
		{
			return this.CompareTo((ScreenShotSaveMode)obj);
		}

		public int CompareTo(object obj, IComparer comp)
		{
			ScreenShotSaveMode that = (ScreenShotSaveMode)obj;
			if (that != null)
			{
				int tag = this._tag;
				int otherTag = that._tag;
				if (tag == otherTag)
				{
					return 0;
				}
				return tag - otherTag;
			}
			return 1;
		}

		/// <summary>
		/// The tag is the hash, so Normal hashes to 0 and Alternative to 1. comp is not used.
		/// </summary>
		public int GetHashCode(IEqualityComparer comp)
		{
			return this._tag;
		}

		public sealed override int GetHashCode()
		{
			return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
		}

		public bool Equals(object obj, IEqualityComparer comp)
		{
			if (obj is ScreenShotSaveMode screenShotSaveMode)
			{
				return this._tag == screenShotSaveMode._tag;
			}
			return false;
		}

		/// <summary>
		/// Equal when the tags match. Null is never equal.
		/// </summary>
		public bool Equals(ScreenShotSaveMode obj)
		{
			if (obj != null)
			{
				return this._tag == obj._tag;
			}
			return false;
		}

		public sealed override bool Equals(object obj)
		{
			if (obj is ScreenShotSaveMode screenShotSaveMode)
			{
				return this.Equals(screenShotSaveMode);
			}
			return false;
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly int _tag;

		/// <summary>
		/// The single Normal instance, tag 0.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal static readonly Common.ScreenShotSaveMode _unique_Normal = new Common.ScreenShotSaveMode(0);

		/// <summary>
		/// The single Alternative instance, tag 1.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal static readonly Common.ScreenShotSaveMode _unique_Alternative = new Common.ScreenShotSaveMode(1);

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public static Common.ScreenShotSaveMode Normal
		{
			[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
			get
			{
				return Common.ScreenShotSaveMode._unique_Normal;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public bool IsNormal
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.Tag == 0;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public static Common.ScreenShotSaveMode Alternative
		{
			[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
			get
			{
				return Common.ScreenShotSaveMode._unique_Alternative;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public bool IsAlternative
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.Tag == 1;
			}
		}

		/// <summary>
		/// Exposes the case number that IsNormal and IsAlternative test.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Tag
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._tag;
			}
		}
	}

	/// <summary>
	/// Converter for F# Option type through Newtonsoft.Json
	/// </summary>
	[global::System.Serializable]
	[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
	public class OptionConverter : global::Newtonsoft.Json.JsonConverter
	{

		/// <summary>
		/// Accepts any constructed FSharpOption type, such as FSharpOption&lt;int&gt; or
		/// FSharpOption&lt;string&gt;, by comparing generic type definitions. Non-generic types and
		/// other generic types such as List&lt;int&gt; are refused.
		/// </summary>
		public override bool CanConvert(global::System.Type t)
		{
			return ((global::System.Func<global::System.Type, bool>)((global::System.Type t_1) =>
			{
				if (t_1.IsGenericType)
				{
					global::System.Type item = t_1.GetGenericTypeDefinition();
					// FSharpOption<object> serves only as a source for the open generic
					// definition, which the helper below extracts.
					global::System.Type typeofFSharp = typeof(global::Microsoft.FSharp.Core.FSharpOption<object>);
					global::System.Type item2 = ((global::System.Func<global::System.Type, global::System.Type>)((global::System.Type x) =>
					{
						if (x.IsGenericType)
						{
							return x.GetGenericTypeDefinition();
						}
						else
						{
							return x;
						}
					}))(typeofFSharp);
					return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<global::System.Type>(item, item2);
				}
				else
				{
					return false;
				}
			}))(t);
		}

		/// Cast option to object
		public override void WriteJson(global::Newtonsoft.Json.JsonWriter writer, object value, global::Newtonsoft.Json.JsonSerializer serializer)
		{
			// None is null at run time, so it is written as JSON null. For Some, reflection reads
			// the union fields and the single field is serialized in place of the wrapper, so Some
			// 5 is written as 5. Some null is therefore also written as null and reads back as
			// None.
			global::Newtonsoft.Json.JsonSerializer jsonSerializer = serializer;
			global::Newtonsoft.Json.JsonWriter jsonWriter = writer;
			object arg10_;
			if (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<object>(value, null))
			{
				arg10_ = null;
			}
			else
			{
				// GetUnionFields returns the case and its field values. Some has exactly one
				// field, at index 0.
				global::System.Tuple<global::Microsoft.FSharp.Reflection.UnionCaseInfo, object[]> struct2 = global::Microsoft.FSharp.Reflection.FSharpValue.GetUnionFields(value, value.GetType(), default(FSharpOption<global::System.Reflection.BindingFlags>));
				arg10_ = ((object[])struct2.Item2)[0];
			}
			jsonSerializer.Serialize(jsonWriter, arg10_);
		}

		/// <summary>
		/// Reads the payload as the option's type argument and wraps it: a null payload becomes the
		/// first union case, anything else the second. For value types the payload is read as
		/// Nullable&lt;T&gt;, so a JSON null comes back as null rather than as an int. So
		/// FSharpOption&lt;int&gt; reads null as None and 5 as Some 5. existingValue is not used.
		/// </summary>
		public override object ReadJson(global::Newtonsoft.Json.JsonReader reader, global::System.Type t, object existingValue, global::Newtonsoft.Json.JsonSerializer serializer)
		{
			// Index 0 is the single type argument T of FSharpOption<T>.
			global::System.Type type = t.GetGenericArguments()[0];
			object obj = serializer.Deserialize(reader, ((global::System.Func<global::System.Type, global::System.Type>)((global::System.Type x) =>
			{
				if (x.IsValueType)
				{
					// Nullable<int> serves only as a source for the open Nullable<> definition,
					// which is then closed over T.
					global::System.Type typeofFSharp = typeof(global::System.Nullable<int>);
					global::System.Type item = ((global::System.Func<global::System.Type, global::System.Type>)((global::System.Type x_1) =>
					{
						if (x_1.IsGenericType)
						{
							return x_1.GetGenericTypeDefinition();
						}
						else
						{
							return x_1;
						}
					}))(typeofFSharp);
					System.Type[] typeArguments = new[]
					{
						type
					};
					return item.MakeGenericType(typeArguments);
				}
				else
				{
					return x;
				}
			}))(type));
			// Union cases come back in declaration order, None at index 0 and Some at index 1.
			Microsoft.FSharp.Reflection.UnionCaseInfo[] unionCases = Microsoft.FSharp.Reflection.FSharpType.GetUnionCases(t, default(FSharpOption<System.Reflection.BindingFlags>));
			if (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<object>(obj, null))
			{
				// A null payload, from JSON null or a null reference value, becomes None.
				return global::Microsoft.FSharp.Reflection.FSharpValue.MakeUnion(unionCases[0], System.Array.Empty<object>(), default(FSharpOption<global::System.Reflection.BindingFlags>));
			}
			else
			{
				object[] args = new[]
				{
					obj
				};
				// Some wraps the deserialized payload. A Nullable value arrives boxed as a plain
				// T, which matches Some's field type.
				return global::Microsoft.FSharp.Reflection.FSharpValue.MakeUnion(unionCases[1], args, default(FSharpOption<global::System.Reflection.BindingFlags>));
			}
		}
	}

	/// <summary>
	/// Inputs that every file-system function reads: three functions that turn parsed JSON values
	/// into keys, the folder where files live, and a factory for default settings. parseKeyLegacy
	/// reads the key of the four-entry hot-key layout.
	/// </summary>
	[global::System.Serializable]
	[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
	public sealed class OpenFileParams<Key>
	{
		[CompilationMapping(SourceConstructFlags.Field, 0)]
		public global::Microsoft.FSharp.Core.FSharpFunc<object, Key> parseModifierKey
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.parseModifierKeycore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 1)]
		public global::Microsoft.FSharp.Core.FSharpFunc<object, Key> parseKey
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.parseKeycore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 2)]
		public global::Microsoft.FSharp.Core.FSharpFunc<object, Key> parseKeyLegacy
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.parseKeyLegacycore;
			}
		}
		/// <summary>
		/// Root folder. OpenFileFromDisk creates it when it is missing and looks file names up
		/// under it.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.Field, 3)]
		public string localDataPath
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.localDataPathcore;
			}
		}
		/// <summary>
		/// Called afresh on every settings read, even when no settings file exists.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.Field, 4)]
		public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Settings.EPSettings<Key>> getDefaultSettings
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.getDefaultSettingscore;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Common.OpenFileParams<>))]
		public OpenFileParams(global::Microsoft.FSharp.Core.FSharpFunc<object, Key> parseModifierKey, global::Microsoft.FSharp.Core.FSharpFunc<object, Key> parseKey, global::Microsoft.FSharp.Core.FSharpFunc<object, Key> parseKeyLegacy, string localDataPath, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Settings.EPSettings<Key>> getDefaultSettings)
		{
			this.parseModifierKeycore = parseModifierKey;
			this.parseKeycore = parseKey;
			this.parseKeyLegacycore = parseKeyLegacy;
			this.localDataPathcore = localDataPath;
			this.getDefaultSettingscore = getDefaultSettings;
		}

		public override string ToString()
		{
			return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<OpenFileParams<Key>, string>>(new PrintfFormat<FSharpFunc<OpenFileParams<Key>, string>, Unit, string, string, OpenFileParams<Key>>("%+A")).Invoke(this);
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<object, Key> parseModifierKeycore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<object, Key> parseKeycore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<object, Key> parseKeyLegacycore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly string localDataPathcore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Settings.EPSettings<Key>> getDefaultSettingscore;
	}

	/// <summary>
	/// Record of the eight async operations built by createFileSystem. The optional strings in the
	/// argument tuples are folders, passed together with the file name to getAppPath.
	/// </summary>
	[global::System.Serializable]
	[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
	public sealed class EPFileSystem<NativeHotKey>
	{
		/// <summary>
		/// Reads settings.json and returns None when the file is absent.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.Field, 0)]
		public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Settings.EPSettings<NativeHotKey>>>> openSettings
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.openSettingscore;
			}
		}
		/// <summary>
		/// Reads a named file as the given type and returns None when it is absent.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.Field, 1)]
		public global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<string, global::System.Type>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<object>>> openFile
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.openFilecore;
			}
		}
		/// <summary>
		/// Opens a file for reading and returns None when it is absent. The caller owns the
		/// returned stream and must dispose it.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.Field, 2)]
		public global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::System.IO.Stream>>> openBinaryFile
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.openBinaryFilecore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 3)]
		public global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, string[]>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> log
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.logcore;
			}
		}
		/// <summary>
		/// Completes once the settings agent has handled this save.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.Field, 4)]
		public global::Microsoft.FSharp.Core.FSharpFunc<global::Settings.EPSettings<NativeHotKey>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> saveSettings
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.saveSettingscore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 5)]
		public global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, object>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> saveFile
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.saveFilecore;
			}
		}
		[CompilationMapping(SourceConstructFlags.Field, 6)]
		public global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, byte[]>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> saveBinaryFile
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.saveBinaryFilecore;
			}
		}
		/// <summary>
		/// Takes the old folder and name, then the new folder and name. A file already at the
		/// destination is deleted first.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.Field, 7)]
		public global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, global::Microsoft.FSharp.Core.FSharpOption<string>, string>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> moveFile
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this.moveFilecore;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Common.EPFileSystem<>))]
		public EPFileSystem(global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Settings.EPSettings<NativeHotKey>>>> openSettings, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<string, global::System.Type>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<object>>> openFile, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::System.IO.Stream>>> openBinaryFile, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, string[]>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> log, global::Microsoft.FSharp.Core.FSharpFunc<global::Settings.EPSettings<NativeHotKey>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> saveSettings, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, object>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> saveFile, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, byte[]>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> saveBinaryFile, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, global::Microsoft.FSharp.Core.FSharpOption<string>, string>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> moveFile)
		{
			this.openSettingscore = openSettings;
			this.openFilecore = openFile;
			this.openBinaryFilecore = openBinaryFile;
			this.logcore = log;
			this.saveSettingscore = saveSettings;
			this.saveFilecore = saveFile;
			this.saveBinaryFilecore = saveBinaryFile;
			this.moveFilecore = moveFile;
		}

		public override string ToString()
		{
			return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<EPFileSystem<NativeHotKey>, string>>(new PrintfFormat<FSharpFunc<EPFileSystem<NativeHotKey>, string>, Unit, string, string, EPFileSystem<NativeHotKey>>("%+A")).Invoke(this);
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Settings.EPSettings<NativeHotKey>>>> openSettingscore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<string, global::System.Type>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<object>>> openFilecore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::System.IO.Stream>>> openBinaryFilecore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, string[]>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> logcore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<global::Settings.EPSettings<NativeHotKey>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> saveSettingscore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, object>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> saveFilecore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, byte[]>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> saveBinaryFilecore;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		internal readonly global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<global::Microsoft.FSharp.Core.FSharpOption<string>, string, global::Microsoft.FSharp.Core.FSharpOption<string>, string>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> moveFilecore;
	}

	/// <summary>
	/// Loop condition for the settings agent, so the receive loop never ends on its own.
	/// </summary>
	[Serializable]
	internal sealed class AlwaysTrue : FSharpFunc<Unit, bool>
	{
		[DebuggerNonUserCode]
		internal AlwaysTrue()
		{
		}

		public override bool Invoke(Unit unitVar)
		{
			return true;
		}

		internal static readonly AlwaysTrue Instance = new AlwaysTrue();
	}

	/// <summary>
	/// One attempt at putting the backup in place of filePath. When filePath exists, File.Replace
	/// puts the backup's content there and removes the backup, keeping no copy of the replaced file
	/// because the third argument is null. Otherwise File.Move renames the backup. Either way the
	/// backup path is gone afterwards. A missing backup makes the call throw, which sends the
	/// attempt to the retry handler.
	/// </summary>
	[Serializable]
	internal sealed class RestoreBackupFile : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public string backupFilePath;

		public string filePath;

		[DebuggerNonUserCode]
		internal RestoreBackupFile(string backupFilePath, string filePath)
		{
			this.backupFilePath = backupFilePath;
			this.filePath = filePath;
		}

		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			if (File.Exists(this.filePath))
			{
				File.Replace(this.backupFilePath, this.filePath, null);
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			File.Move(this.backupFilePath, this.filePath);
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}
	}

	/// <summary>
	/// Completes an async step with unit at once.
	/// </summary>
	[Serializable]
	internal sealed class CompletedUnit : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
		[DebuggerNonUserCode]
		internal CompletedUnit()
		{
		}

		public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
		{
			return AsyncActivation<Unit>.Success(ctxt, null);
		}

		internal static readonly CompletedUnit Instance = new CompletedUnit();
	}

	[Serializable]
	internal sealed class ReturnCompleted : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		[DebuggerNonUserCode]
		internal ReturnCompleted()
		{
		}

		/// <summary>
		/// Used as the continuation after a retry, so the retry chain ends with unit and adds no
		/// further work.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			return AsyncPrimitives.MakeAsync<Unit>(CompletedUnit.Instance);
		}

		internal static readonly ReturnCompleted Instance = new ReturnCompleted();
	}

	/// <summary>
	/// Runs the nested retry attempt, then ReturnCompleted. The nested attempt has its own
	/// try-with, so only its final rethrow escapes this bind.
	/// </summary>
	[Serializable]
	internal sealed class BindRetry : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpAsync<Unit> computation;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

		[DebuggerNonUserCode]
		internal BindRetry(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
		{
			this.computation = computation;
			this.binder = binder;
		}

		public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
		{
			return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
		}
	}

	/// <summary>
	/// Starts the next attempt after the pause, with one fewer retry left. Because tryWithSaveFile
	/// builds a new try-with each time, every nested attempt carries its own handler and its own
	/// count.
	/// </summary>
	[Serializable]
	internal sealed class RetrySaveFile : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string backupFilePath;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string filePath;

		public int retryCount;

		[DebuggerNonUserCode]
		internal RetrySaveFile(string backupFilePath, string filePath, int retryCount)
		{
			this.backupFilePath = backupFilePath;
			this.filePath = filePath;
			this.retryCount = retryCount;
		}

		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			// Decrementing here is what lets tryWithRetryHelper eventually reach 0 and rethrow.
			FSharpAsync<Unit> computation = Common.tryWithSaveFile(this.backupFilePath, this.filePath, this.retryCount - 1);
			FSharpFunc<Unit, FSharpAsync<Unit>> binder = ReturnCompleted.Instance;
			return AsyncPrimitives.MakeAsync<Unit>(new BindRetry(computation, binder));
		}
	}

	/// <summary>
	/// Runs the one-second sleep, then the binder that starts the next attempt.
	/// </summary>
	[Serializable]
	internal sealed class BindAfterDelay : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpAsync<Unit> computation;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

		[DebuggerNonUserCode]
		internal BindAfterDelay(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
		{
			this.computation = computation;
			this.binder = binder;
		}

		public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
		{
			return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
		}
	}

	/// <summary>
	/// Exception handler for one attempt. Returning Some for every exception means no exception
	/// skips the retry path. Whether to rethrow is left to tryWithRetryHelper, which receives this
	/// attempt's count.
	/// </summary>
	[Serializable]
	internal sealed class HandleSaveFileError : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
	{
		public string backupFilePath;

		public string filePath;

		public int retryCount;

		[DebuggerNonUserCode]
		internal HandleSaveFileError(string backupFilePath, string filePath, int retryCount)
		{
			this.backupFilePath = backupFilePath;
			this.filePath = filePath;
			this.retryCount = retryCount;
		}

		public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception exn)
		{
			return FSharpOption<FSharpAsync<Unit>>.Some(Common.tryWithRetryHelper(this.backupFilePath, this.filePath, this.retryCount, exn));
		}
	}

	/// <summary>
	/// Runs the delayed attempt under a try-with whose handler is HandleSaveFileError, carrying the
	/// same paths and count.
	/// </summary>
	[Serializable]
	internal sealed class TryWithSaveFile : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
		public string backupFilePath;

		public string filePath;

		public int retryCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpAsync<Unit> computation;

		[DebuggerNonUserCode]
		internal TryWithSaveFile(string backupFilePath, string filePath, int retryCount, FSharpAsync<Unit> computation)
		{
			this.backupFilePath = backupFilePath;
			this.filePath = filePath;
			this.retryCount = retryCount;
			this.computation = computation;
		}

		public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
		{
			return AsyncPrimitives.TryWith<Unit>(ctxt, this.computation, new HandleSaveFileError(this.backupFilePath, this.filePath, this.retryCount));
		}
	}

	/// <summary>
	/// Body of tryWithSaveFile's Delay, executed each time that async starts. It builds a fresh
	/// delayed RestoreBackupFile, so the file operation itself runs inside the try-with and its
	/// exceptions are caught there.
	/// </summary>
	[Serializable]
	internal sealed class SaveFileWithRetry : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public string backupFilePath;

		public string filePath;

		public int retryCount;

		[DebuggerNonUserCode]
		internal SaveFileWithRetry(string backupFilePath, string filePath, int retryCount)
		{
			this.backupFilePath = backupFilePath;
			this.filePath = filePath;
			this.retryCount = retryCount;
		}

		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			// Delaying the restore matters. If RestoreBackupFile ran here directly, a failure
			// would occur before the try-with wraps it and would bypass the retry handler.
			FSharpAsync<Unit> computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new RestoreBackupFile(this.backupFilePath, this.filePath));
			return AsyncPrimitives.MakeAsync<Unit>(new TryWithSaveFile(this.backupFilePath, this.filePath, this.retryCount, computation));
		}
	}

	/// <summary>
	/// Answers the poster's reply channel with unit, which completes the async returned by
	/// PostSaveSettings. Until Reply is called, that caller keeps waiting.
	/// </summary>
	[Serializable]
	internal sealed class ReplyToSender : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public FSharpAsyncReplyChannel<Unit> reply;

		[DebuggerNonUserCode]
		internal ReplyToSender(FSharpAsyncReplyChannel<Unit> reply)
		{
			this.reply = reply;
		}

		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			this.reply.Reply(null);
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}
	}

	/// <summary>
	/// Runs a unit computation and then its binder, so the binder runs only after the computation
	/// finishes without throwing.
	/// </summary>
	[Serializable]
	internal sealed class BindThenReply : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpAsync<Unit> computation;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

		[DebuggerNonUserCode]
		internal BindThenReply(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
		{
			this.computation = computation;
			this.binder = binder;
		}

		public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
		{
			return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
		}
	}

	[Serializable]
	internal sealed partial class HandleSaveSettings<NativeHotKey> : FSharpFunc<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>, FSharpAsync<Unit>>
	{
		/// <summary>
		/// Parameters available to the handler of each received settings message.
		/// </summary>
		public OpenFileParams<NativeHotKey> pars;

		[DebuggerNonUserCode]
		internal HandleSaveSettings(OpenFileParams<NativeHotKey> pars)
		{
			this.pars = pars;
		}
	}

	/// <summary>
	/// Passes the received message to HandleSaveSettings. The loop issues the next Receive only
	/// after the handler's async finishes, which keeps saves strictly one at a time.
	/// </summary>
	[Serializable]
	internal sealed class BindReceivedSettings<NativeHotKey> : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpAsync<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> computation;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>, FSharpAsync<Unit>> binder;

		[DebuggerNonUserCode]
		internal BindReceivedSettings(FSharpAsync<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> computation, FSharpFunc<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>, FSharpAsync<Unit>> binder)
		{
			this.computation = computation;
			this.binder = binder;
		}

		public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
		{
			return AsyncPrimitives.Bind<Unit, Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>>(ctxt, this.computation, this.binder);
		}
	}

	[Serializable]
	internal sealed class ReceiveSettings<NativeHotKey> : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		public FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> content;

		[DebuggerNonUserCode]
		internal ReceiveSettings(OpenFileParams<NativeHotKey> pars, FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> content)
		{
			this.pars = pars;
			this.content = content;
		}

		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			// Receive with no timeout waits indefinitely for the next (settings, reply channel)
			// pair.
			FSharpAsync<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> computation = this.content.Receive(null);
			FSharpFunc<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>, FSharpAsync<Unit>> binder = new HandleSaveSettings<NativeHotKey>(this.pars);
			return AsyncPrimitives.MakeAsync<Unit>(new BindReceivedSettings<NativeHotKey>(computation, binder));
		}
	}

	/// <summary>
	/// Agent body: an endless while loop in which each iteration receives and handles one message.
	/// The Delay builds a fresh Receive for every iteration instead of reusing one.
	/// </summary>
	[Serializable]
	internal sealed class SaveSettingsLoop<NativeHotKey> : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		public FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> content;

		[DebuggerNonUserCode]
		internal SaveSettingsLoop(OpenFileParams<NativeHotKey> pars, FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> content)
		{
			this.pars = pars;
			this.content = content;
		}

		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			return ExtraTopLevelOperators.DefaultAsyncBuilder.While(AlwaysTrue.Instance, ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new ReceiveSettings<NativeHotKey>(this.pars, this.content)));
		}
	}

	/// <summary>
	/// Function the mailbox calls with itself when it starts. It hands the mailbox to the loop so
	/// the loop can Receive from it.
	/// </summary>
	[Serializable]
	internal sealed class SaveSettingsAgent<NativeHotKey> : FSharpFunc<FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>>, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		[DebuggerNonUserCode]
		internal SaveSettingsAgent(OpenFileParams<NativeHotKey> pars)
		{
			this.pars = pars;
		}

		public override FSharpAsync<Unit> Invoke(FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> content)
		{
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SaveSettingsLoop<NativeHotKey>(this.pars, content));
		}
	}

	/// <summary>
	/// Pairs the settings with the reply channel that PostAndAsyncReply creates, forming the
	/// message the agent receives.
	/// </summary>
	[Serializable]
	internal sealed class CreateSaveSettingsMessage<NativeHotKey> : FSharpFunc<FSharpAsyncReplyChannel<Unit>, Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>>
	{
		public Settings.EPSettings<NativeHotKey> settings;

		[DebuggerNonUserCode]
		internal CreateSaveSettingsMessage(Settings.EPSettings<NativeHotKey> settings)
		{
			this.settings = settings;
		}

		public override Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>> Invoke(FSharpAsyncReplyChannel<Unit> replyChannel)
		{
			return new Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>(this.settings, replyChannel);
		}
	}

	/// <summary>
	/// Backs saveSettings and saveAsyncCommon: it posts settings to the agent and completes when
	/// the agent replies. No timeout is given, so the wait has no upper bound.
	/// </summary>
	[Serializable]
	internal sealed class PostSaveSettings<NativeHotKey> : FSharpFunc<Settings.EPSettings<NativeHotKey>, FSharpAsync<Unit>>
	{
		public FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> saveSettingsMailbox;

		[DebuggerNonUserCode]
		internal PostSaveSettings(FSharpMailboxProcessor<Tuple<Settings.EPSettings<NativeHotKey>, FSharpAsyncReplyChannel<Unit>>> saveSettingsMailbox)
		{
			this.saveSettingsMailbox = saveSettingsMailbox;
		}

		public override FSharpAsync<Unit> Invoke(Settings.EPSettings<NativeHotKey> settings)
		{
			return this.saveSettingsMailbox.PostAndAsyncReply<Unit>(new CreateSaveSettingsMessage<NativeHotKey>(settings), null);
		}
	}

	/// <summary>
	/// Lazy sequence of (token type, value) pairs read from one JsonReader up to the end of the
	/// current object or array. pc holds the state: 0 before the first read; 1, 2 or 3 after
	/// yielding a nested object, a nested array or a scalar; 4 once finished.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	[SpecialName]
	[CompilationMapping(SourceConstructFlags.Closure)]
	internal sealed class JsonTokenSequence : GeneratedSequenceBase<Tuple<JsonToken, object>>
	{
		public JsonReader reader;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int pc;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Tuple<JsonToken, object> current;

		public JsonTokenSequence(JsonReader reader, int pc, Tuple<JsonToken, object> current)
		{
			this.reader = reader;
			this.pc = pc;
			this.current = current;
		}

		/// <summary>
		/// Returns 1 with current set when it yields an item, and 0 when done. A false Read, an
		/// EndObject or an EndArray ends the sequence. By then the end token has been consumed, so
		/// an outer reader continues after it. Once pc is 4 no further reads happen.
		/// </summary>
		public override int GenerateNext(ref IEnumerable<Tuple<JsonToken, object>> next)
		{
			if (this.pc != 4 && this.reader.Read() && this.reader.TokenType != JsonToken.EndObject && this.reader.TokenType != JsonToken.EndArray)
			{
				switch (this.reader.TokenType)
				{
					// A nested object is read in full by readJsonValue and yielded as one token
					// carrying the map. This leaves the reader past the nested end token, ready
					// for the next sibling.
					case JsonToken.StartObject:
						this.pc = 1;
						this.current = new Tuple<JsonToken, object>(this.reader.TokenType, Common.readJsonValue(this.reader, JsonToken.StartObject));
						return 1;
					case JsonToken.StartArray:
						this.pc = 2;
						this.current = new Tuple<JsonToken, object>(this.reader.TokenType, Common.readJsonValue(this.reader, JsonToken.StartArray));
						return 1;
					// Property names and scalars yield the reader's Value: a PropertyName token
					// carries its name string, and a Null token carries null.
					default:
						this.pc = 3;
						this.current = new Tuple<JsonToken, object>(this.reader.TokenType, this.reader.Value);
						return 1;
				}
			}
			// Reaching this point ends the sequence for good, with state 4 and no current item.
			this.pc = 4;
			this.current = null;
			return 0;
		}

		/// <summary>
		/// Closing marks the sequence finished, so no further reads are made.
		/// </summary>
		public override void Close()
		{
			this.pc = 4;
		}

		/// <summary>
		/// Returns false: the reader is not disposed here, so close needs no special handling.
		/// </summary>
		public override bool CheckClose
		{
			get
			{
				return false;
			}
		}

		public override Tuple<JsonToken, object> LastGenerated
		{
			[DebuggerNonUserCode]
			get
			{
				return this.current;
			}
		}

		/// <summary>
		/// A fresh enumerator starts at state 0 but reads from the same reader, so it continues
		/// from wherever the reader stands rather than replaying earlier tokens.
		/// </summary>
		[DebuggerNonUserCode]
		public override IEnumerator<Tuple<JsonToken, object>> GetFreshEnumerator()
		{
			return new JsonTokenSequence(this.reader, 0, null);
		}
	}

	/// <summary>
	/// Keeps a pairwise element when its first token is a property name; the second token is then
	/// that property's value.
	/// </summary>
	[Serializable]
	internal sealed class IsPropertyNamePair : FSharpFunc<Tuple<Tuple<JsonToken, object>, Tuple<JsonToken, object>>, bool>
	{
		[DebuggerNonUserCode]
		internal IsPropertyNamePair()
		{
		}

		public override bool Invoke(Tuple<Tuple<JsonToken, object>, Tuple<JsonToken, object>> tupledArg)
		{
			return tupledArg.Item1.Item1 == JsonToken.PropertyName;
		}

		internal static readonly IsPropertyNamePair Instance = new IsPropertyNamePair();
	}

	/// <summary>
	/// Drops the token type and keeps only the value.
	/// </summary>
	[Serializable]
	internal sealed class TokenValue : FSharpFunc<Tuple<JsonToken, object>, object>
	{
		[DebuggerNonUserCode]
		internal TokenValue()
		{
		}

		public override object Invoke(Tuple<JsonToken, object> tupledArg)
		{
			return tupledArg.Item2;
		}

		internal static readonly TokenValue Instance = new TokenValue();
	}

	/// <summary>
	/// Passed to List.choose to keep the Some values, in order, and drop the None values.
	/// </summary>
	[Serializable]
	internal sealed class IdentityOption<NativeHotKey> : FSharpFunc<FSharpOption<NativeHotKey>, FSharpOption<NativeHotKey>>
	{
		[DebuggerNonUserCode]
		internal IdentityOption()
		{
		}

		public override FSharpOption<NativeHotKey> Invoke(FSharpOption<NativeHotKey> x)
		{
			return x;
		}

		internal static readonly IdentityOption<NativeHotKey> Instance = new IdentityOption<NativeHotKey>();
	}

	[Serializable]
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	[SpecialName]
	[CompilationMapping(SourceConstructFlags.Closure)]
	internal sealed partial class HotKeyConverter<NativeHotKey> : JsonConverter
	{
		/// <summary>
		/// Source of parseKeyLegacy for the four-entry layout.
		/// </summary>
		public OpenFileParams<NativeHotKey> pars;

		/// <summary>
		/// Turns the modifier entries of the four-entry layout into keys.
		/// </summary>
		public FSharpFunc<object, NativeHotKey> parseModifier;

		/// <summary>
		/// Turns the key and the Item2 entries of the three-entry layout into keys.
		/// </summary>
		public FSharpFunc<object, NativeHotKey> parseKey;

		/// <summary>
		/// Applies only to the exact type Tuple&lt;object, FSharpList&lt;object&gt;, bool&gt;.
		/// Other tuple types are not handled here.
		/// </summary>
		public override bool CanConvert(Type t)
		{
			Type hotKeyType = typeof(Tuple<object, FSharpList<object>, bool>);
			return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<Type>(t, hotKeyType);
		}

		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Because CanWrite is false, Newtonsoft.Json serializes hot keys by its default rules and
		/// never calls WriteJson.
		/// </summary>
		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Expects the reader on the object's StartObject token. readJsonValue consumes the rest of
		/// the object, parseHotKey matches its keys, and the result is unboxed to the tuple type.
		/// existingValue and objectType are not used.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serialiser)
		{
			object values = Common.readJsonValue(reader, JsonToken.StartObject);
			object hotKey = Common.parseHotKey<NativeHotKey>(this.pars, this.parseModifier, this.parseKey, values, values);
			return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Tuple<object, FSharpList<object>, bool>>(hotKey);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
		}
	}

	/// <summary>
	/// Curried open function built by createOpenFile. The two-argument base class lets InvokeFast
	/// pass the file name and the tuple in a single call.
	/// </summary>
	[Serializable]
	internal sealed class OpenFileFromDisk<NativeHotKey> : OptimizedClosures.FSharpFunc<string, Tuple<FSharpOption<object>, Type>, FSharpOption<object>>
	{
		public FSharpFunc<Settings.EPSettings<NativeHotKey>, FSharpAsync<Unit>> saveAsyncCommon;

		public OpenFileParams<NativeHotKey> pars;

		[DebuggerNonUserCode]
		internal OpenFileFromDisk(FSharpFunc<Settings.EPSettings<NativeHotKey>, FSharpAsync<Unit>> saveAsyncCommon, OpenFileParams<NativeHotKey> pars)
		{
			this.saveAsyncCommon = saveAsyncCommon;
			this.pars = pars;
		}

		/// <summary>
		/// Ensures the data folder exists, then returns None if fileName is missing under it.
		/// Otherwise it hands the file name, target type, fallback object oldObj and the two
		/// parsers to execFileSystem and returns that result.
		/// </summary>
		public override FSharpOption<object> Invoke(string fileName, Tuple<FSharpOption<object>, Type> tupledArg)
		{
			FSharpOption<object> oldObj = tupledArg.Item1;
			Type t = tupledArg.Item2;
			FSharpFunc<object, NativeHotKey> safeParseModifierKey = this.pars.parseModifierKeycore;
			FSharpFunc<object, NativeHotKey> safeParseKey = this.pars.parseKeycore;
			// The folder is created on every call where it is missing, even when the file then
			// turns out not to exist.
			if (!Directory.Exists(this.pars.localDataPathcore))
			{
				Directory.CreateDirectory(this.pars.localDataPathcore);
			}
			if (File.Exists(Path.Combine(this.pars.localDataPathcore, fileName)))
			{
				return Common.execFileSystem<NativeHotKey>(this.saveAsyncCommon, this.pars, fileName, t, oldObj, safeParseModifierKey, safeParseKey, null);
			}
			return null;
		}
	}

	/// <summary>
	/// Completes with the settings option that ReadSettingsFile has already computed.
	/// </summary>
	[Serializable]
	internal sealed class ReturnSettings<NativeHotKey> : FSharpFunc<AsyncActivation<FSharpOption<Settings.EPSettings<NativeHotKey>>>, AsyncReturn>
	{
		public FSharpOption<Settings.EPSettings<NativeHotKey>> settings;

		[DebuggerNonUserCode]
		internal ReturnSettings(FSharpOption<Settings.EPSettings<NativeHotKey>> settings)
		{
			this.settings = settings;
		}

		public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Settings.EPSettings<NativeHotKey>>> ctxt)
		{
			return AsyncActivation<FSharpOption<Settings.EPSettings<NativeHotKey>>>.Success(ctxt, this.settings);
		}
	}

	[Serializable]
	internal sealed class ReadSettingsFile<NativeHotKey> : FSharpFunc<Unit, FSharpAsync<FSharpOption<Settings.EPSettings<NativeHotKey>>>>
	{
		public OpenFileParams<NativeHotKey> pars;

		public FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> openFile;

		[DebuggerNonUserCode]
		internal ReadSettingsFile(OpenFileParams<NativeHotKey> pars, FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> openFile)
		{
			this.pars = pars;
			this.openFile = openFile;
		}

		public override FSharpAsync<FSharpOption<Settings.EPSettings<NativeHotKey>>> Invoke(Unit unitVar)
		{
			// Reads settings.json with freshly built default settings as the fallback object and
			// EPSettings<NativeHotKey> as the target type. The read is synchronous and runs on
			// whatever thread runs the async.
			FSharpOption<object> opened = FSharpFunc<string, Tuple<FSharpOption<object>, Type>>.InvokeFast<FSharpOption<object>>(this.openFile, "settings.json", new Tuple<FSharpOption<object>, Type>(FSharpOption<object>.Some((object)this.pars.getDefaultSettingscore.Invoke(null)), typeof(Settings.EPSettings<NativeHotKey>)));
			FSharpOption<Settings.EPSettings<NativeHotKey>> settings = null;
			if (opened != null)
			{
				// A Some result must hold an EPSettings<NativeHotKey>, or the unbox throws
				// InvalidCastException. None from a missing file stays None.
				settings = FSharpOption<Settings.EPSettings<NativeHotKey>>.Some(LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Settings.EPSettings<NativeHotKey>>(opened.Value));
			}
			return AsyncPrimitives.MakeAsync<FSharpOption<Settings.EPSettings<NativeHotKey>>>(new ReturnSettings<NativeHotKey>(settings));
		}
	}

	[Serializable]
	internal sealed class OpenSettings<NativeHotKey> : FSharpFunc<Unit, FSharpAsync<FSharpOption<Settings.EPSettings<NativeHotKey>>>>
	{
		public OpenFileParams<NativeHotKey> pars;

		public FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> openFile;

		[DebuggerNonUserCode]
		internal OpenSettings(OpenFileParams<NativeHotKey> pars, FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> openFile)
		{
			this.pars = pars;
			this.openFile = openFile;
		}

		/// <summary>
		/// Delay makes each run read the file again instead of reusing an earlier result.
		/// </summary>
		public override FSharpAsync<FSharpOption<Settings.EPSettings<NativeHotKey>>> Invoke(Unit unitVar0)
		{
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<Settings.EPSettings<NativeHotKey>>>(new ReadSettingsFile<NativeHotKey>(this.pars, this.openFile));
		}
	}

	[Serializable]
	internal sealed class ReturnOpenedFile : FSharpFunc<AsyncActivation<FSharpOption<object>>, AsyncReturn>
	{
		public FSharpOption<object> opened;

		[DebuggerNonUserCode]
		internal ReturnOpenedFile(FSharpOption<object> opened)
		{
			this.opened = opened;
		}

		public override AsyncReturn Invoke(AsyncActivation<FSharpOption<object>> ctxt)
		{
			return AsyncActivation<FSharpOption<object>>.Success(ctxt, this.opened);
		}
	}

	[Serializable]
	internal sealed class ReadFile : FSharpFunc<Unit, FSharpAsync<FSharpOption<object>>>
	{
		public FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> openFile;

		public string fileName;

		public Type fileType;

		[DebuggerNonUserCode]
		internal ReadFile(FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> openFile, string fileName, Type fileType)
		{
			this.openFile = openFile;
			this.fileName = fileName;
			this.fileType = fileType;
		}

		public override FSharpAsync<FSharpOption<object>> Invoke(Unit unitVar)
		{
			// Plain file reads pass None as the fallback object.
			FSharpOption<object> opened = FSharpFunc<string, Tuple<FSharpOption<object>, Type>>.InvokeFast<FSharpOption<object>>(this.openFile, this.fileName, new Tuple<FSharpOption<object>, Type>(null, this.fileType));
			return AsyncPrimitives.MakeAsync<FSharpOption<object>>(new ReturnOpenedFile(opened));
		}
	}

	[Serializable]
	internal sealed class OpenFile : FSharpFunc<Tuple<string, Type>, FSharpAsync<FSharpOption<object>>>
	{
		public FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> openFile;

		[DebuggerNonUserCode]
		internal OpenFile(FSharpFunc<string, FSharpFunc<Tuple<FSharpOption<object>, Type>, FSharpOption<object>>> openFile)
		{
			this.openFile = openFile;
		}

		/// <summary>
		/// Splits the name and type, then delays the read until the async runs.
		/// </summary>
		public override FSharpAsync<FSharpOption<object>> Invoke(Tuple<string, Type> tupledArg)
		{
			string fileName = tupledArg.Item1;
			Type type = tupledArg.Item2;
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<object>>(new ReadFile(this.openFile, fileName, type));
		}
	}

	[Serializable]
	internal sealed class ReturnStream : FSharpFunc<AsyncActivation<FSharpOption<Stream>>, AsyncReturn>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpOption<Stream> value;

		[DebuggerNonUserCode]
		internal ReturnStream(FSharpOption<Stream> value)
		{
			this.value = value;
		}

		public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Stream>> ctxt)
		{
			return AsyncActivation<FSharpOption<Stream>>.Success(ctxt, this.value);
		}
	}

	[Serializable]
	internal sealed class ReadBinaryFile<NativeHotKey> : FSharpFunc<Unit, FSharpAsync<FSharpOption<Stream>>>
	{
		public OpenFileParams<NativeHotKey> pars;

		public FSharpOption<string> folder;

		public string fileName;

		[DebuggerNonUserCode]
		internal ReadBinaryFile(OpenFileParams<NativeHotKey> pars, FSharpOption<string> folder, string fileName)
		{
			this.pars = pars;
			this.folder = folder;
			this.fileName = fileName;
		}

		/// <summary>
		/// The path comes from getAppPath with the optional folder and the file name.
		/// </summary>
		public override FSharpAsync<FSharpOption<Stream>> Invoke(Unit unitVar)
		{
			string path = Common.getAppPath<NativeHotKey>(this.pars, this.folder, this.fileName);
			FSharpOption<Stream> stream = null;
			// Returns None when the file is missing. Otherwise it returns an open read-only
			// FileStream that the caller must dispose.
			if (File.Exists(path))
			{
				stream = FSharpOption<Stream>.Some(File.OpenRead(path));
			}
			return AsyncPrimitives.MakeAsync<FSharpOption<Stream>>(new ReturnStream(stream));
		}
	}

	[Serializable]
	internal sealed class OpenBinaryFile<NativeHotKey> : FSharpFunc<Tuple<FSharpOption<string>, string>, FSharpAsync<FSharpOption<Stream>>>
	{
		public OpenFileParams<NativeHotKey> pars;

		[DebuggerNonUserCode]
		internal OpenBinaryFile(OpenFileParams<NativeHotKey> pars)
		{
			this.pars = pars;
		}

		public override FSharpAsync<FSharpOption<Stream>> Invoke(Tuple<FSharpOption<string>, string> tupledArg)
		{
			FSharpOption<string> folder = tupledArg.Item1;
			string fileName = tupledArg.Item2;
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<Stream>>(new ReadBinaryFile<NativeHotKey>(this.pars, folder, fileName));
		}
	}

	[Serializable]
	internal sealed partial class WriteLogEntry<NativeHotKey> : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		/// <summary>
		/// The same lock object for every entry created by one WriteLog. createFileSystem shares it
		/// across the whole instance.
		/// </summary>
		public object logLockObj;

		public FSharpOption<string> folder;

		public string fileName;

		public string[] logString;

		[DebuggerNonUserCode]
		internal WriteLogEntry(OpenFileParams<NativeHotKey> pars, object logLockObj, FSharpOption<string> folder, string fileName, string[] logString)
		{
			this.pars = pars;
			this.logLockObj = logLockObj;
			this.folder = folder;
			this.fileName = fileName;
			this.logString = logString;
		}
	}

	[Serializable]
	internal sealed class WriteLog<NativeHotKey> : FSharpFunc<Tuple<FSharpOption<string>, string, string[]>, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		public object logLockObj;

		[DebuggerNonUserCode]
		internal WriteLog(OpenFileParams<NativeHotKey> pars, object logLockObj)
		{
			this.pars = pars;
			this.logLockObj = logLockObj;
		}

		/// <summary>
		/// Splits the folder, file name and lines, and delays the write until the async runs. The
		/// lock object is passed on unchanged.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Tuple<FSharpOption<string>, string, string[]> tupledArg)
		{
			FSharpOption<string> folder = tupledArg.Item1;
			string fileName = tupledArg.Item2;
			string[] logString = tupledArg.Item3;
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WriteLogEntry<NativeHotKey>(this.pars, this.logLockObj, folder, fileName, logString));
		}
	}

	/// <summary>
	/// Completes with unit after WriteFile's synchronous write.
	/// </summary>
	[Serializable]
	internal sealed class FileWritten : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
		[DebuggerNonUserCode]
		internal FileWritten()
		{
		}

		public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
		{
			return AsyncActivation<Unit>.Success(ctxt, null);
		}

		internal static readonly FileWritten Instance = new FileWritten();
	}

	[Serializable]
	internal sealed class WriteFile<NativeHotKey> : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		public FSharpOption<string> folder;

		public string fileName;

		public object content;

		[DebuggerNonUserCode]
		internal WriteFile(OpenFileParams<NativeHotKey> pars, FSharpOption<string> folder, string fileName, object content)
		{
			this.pars = pars;
			this.folder = folder;
			this.fileName = fileName;
			this.content = content;
		}

		/// <summary>
		/// writeFileData runs synchronously when the async starts. An exception it throws surfaces
		/// to whoever awaits the async.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			Common.writeFileData<NativeHotKey>(this.pars, this.folder, this.fileName, this.content);
			return AsyncPrimitives.MakeAsync<Unit>(FileWritten.Instance);
		}
	}

	[Serializable]
	internal sealed class SaveFile<NativeHotKey> : FSharpFunc<Tuple<FSharpOption<string>, string, object>, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		[DebuggerNonUserCode]
		internal SaveFile(OpenFileParams<NativeHotKey> pars)
		{
			this.pars = pars;
		}

		public override FSharpAsync<Unit> Invoke(Tuple<FSharpOption<string>, string, object> tupledArg)
		{
			FSharpOption<string> folder = tupledArg.Item1;
			string fileName = tupledArg.Item2;
			object content = tupledArg.Item3;
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WriteFile<NativeHotKey>(this.pars, folder, fileName, content));
		}
	}

	[Serializable]
	internal sealed class WriteBinaryFile<NativeHotKey> : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		public FSharpOption<string> folder;

		public string fileName;

		public byte[] content;

		[DebuggerNonUserCode]
		internal WriteBinaryFile(OpenFileParams<NativeHotKey> pars, FSharpOption<string> folder, string fileName, byte[] content)
		{
			this.pars = pars;
			this.folder = folder;
			this.fileName = fileName;
			this.content = content;
		}

		/// <summary>
		/// File.Create creates the file or truncates an existing one, so the old content is fully
		/// replaced. Writing content.Length bytes from offset 0 writes the whole array, and an
		/// empty array leaves an empty file.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			string path = Common.getAppPath<NativeHotKey>(this.pars, this.folder, this.fileName);
			FileStream stream = File.Create(path);
			stream.Write(this.content, 0, this.content.Length);
			// Disposing flushes the data and releases the handle before the step completes.
			stream.Dispose();
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}
	}

	[Serializable]
	internal sealed class SaveBinaryFile<NativeHotKey> : FSharpFunc<Tuple<FSharpOption<string>, string, byte[]>, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		[DebuggerNonUserCode]
		internal SaveBinaryFile(OpenFileParams<NativeHotKey> pars)
		{
			this.pars = pars;
		}

		public override FSharpAsync<Unit> Invoke(Tuple<FSharpOption<string>, string, byte[]> tupledArg)
		{
			FSharpOption<string> folder = tupledArg.Item1;
			string fileName = tupledArg.Item2;
			byte[] content = tupledArg.Item3;
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WriteBinaryFile<NativeHotKey>(this.pars, folder, fileName, content));
		}
	}

	[Serializable]
	internal sealed class MoveFileOnDisk : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public string oldPath;

		public string newPath;

		[DebuggerNonUserCode]
		internal MoveFileOnDisk(string oldPath, string newPath)
		{
			this.oldPath = oldPath;
			this.newPath = newPath;
		}

		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			// File.Move throws if newPath already exists, which is why ReplaceFile deletes it
			// first.
			File.Move(this.oldPath, this.newPath);
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}
	}

	[Serializable]
	internal sealed class NextStep : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpAsync<Unit> computation2;

		[DebuggerNonUserCode]
		internal NextStep(FSharpAsync<Unit> computation2)
		{
			this.computation2 = computation2;
		}

		/// <summary>
		/// Ignores the unit from the previous step and continues with the prebuilt move.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Unit unitVar0)
		{
			return this.computation2;
		}
	}

	[Serializable]
	internal sealed class BindDeleteThenMove : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpAsync<Unit> computation1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

		[DebuggerNonUserCode]
		internal BindDeleteThenMove(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
		{
			this.computation1 = computation1;
			this.part2 = part2;
		}

		/// <summary>
		/// Runs computation1, then part2, so the move always follows the delete step.
		/// </summary>
		public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
		{
			return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation1, this.part2);
		}
	}

	[Serializable]
	internal sealed class ReplaceFile<NativeHotKey> : FSharpFunc<Unit, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		public FSharpOption<string> oldFolder;

		public string oldFileName;

		public FSharpOption<string> newFolder;

		public string newFileName;

		[DebuggerNonUserCode]
		internal ReplaceFile(OpenFileParams<NativeHotKey> pars, FSharpOption<string> oldFolder, string oldFileName, FSharpOption<string> newFolder, string newFileName)
		{
			this.pars = pars;
			this.oldFolder = oldFolder;
			this.oldFileName = oldFileName;
			this.newFolder = newFolder;
			this.newFileName = newFileName;
		}

		/// <summary>
		/// Moves the old file to the new location, replacing any file already there. Each path is
		/// resolved by getAppPath from its own folder option and file name.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Unit unitVar)
		{
			string oldPath = Common.getAppPath<NativeHotKey>(this.pars, this.oldFolder, this.oldFileName);
			string newPath = Common.getAppPath<NativeHotKey>(this.pars, this.newFolder, this.newFileName);
			FSharpAsync<Unit> x;
			// The delete runs as soon as this body is invoked, not inside computation1, which is
			// an empty step in both branches. If oldPath is missing, the later move throws after
			// newPath has already been removed.
			if (File.Exists(newPath))
			{
				File.Delete(newPath);
				x = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			else
			{
				x = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}
			FSharpAsync<Unit> computation1 = x;
			// The move is delayed, so its File.Move runs only when the bind reaches it.
			FSharpAsync<Unit> move = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new MoveFileOnDisk(oldPath, newPath));
			FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new NextStep(move);
			return AsyncPrimitives.MakeAsync<Unit>(new BindDeleteThenMove(computation1, part2));
		}
	}

	[Serializable]
	internal sealed class MoveFile<NativeHotKey> : FSharpFunc<Tuple<FSharpOption<string>, string, FSharpOption<string>, string>, FSharpAsync<Unit>>
	{
		public OpenFileParams<NativeHotKey> pars;

		[DebuggerNonUserCode]
		internal MoveFile(OpenFileParams<NativeHotKey> pars)
		{
			this.pars = pars;
		}

		/// <summary>
		/// Unpacks the old folder and name, then the new folder and name, in that order, and delays
		/// the move until the async runs.
		/// </summary>
		public override FSharpAsync<Unit> Invoke(Tuple<FSharpOption<string>, string, FSharpOption<string>, string> tupledArg)
		{
			FSharpOption<string> oldFolder = tupledArg.Item1;
			string oldFileName = tupledArg.Item2;
			FSharpOption<string> newFolder = tupledArg.Item3;
			string newFileName = tupledArg.Item4;
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new ReplaceFile<NativeHotKey>(this.pars, oldFolder, oldFileName, newFolder, newFileName));
		}
	}
}
