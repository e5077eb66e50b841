/*
 * Defines, inside the static Intialise class, the OSType type, whose equality, hashing and
 * ordering all reduce to one integer _tag. It also defines IntialiseEpicPenParams<Key>, an
 * immutable record that bundles plain configuration values with function values, subjects and
 * observables. OSType comparison subtracts tags, so values order by tag number rather than by
 * name. Equality and hashing read the same tag, which keeps them consistent when OSType values are
 * used as dictionary or set keys. The record keeps each value in an internal field and exposes it
 * through a get-only property, and the CompilationMapping index gives that value's position in the
 * record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using InkWindow;
using CrossPlatformUI;
using ViewModel;

using Settings;
using Common;
using InkCanvas;

using Microsoft.FSharp.Core;
using ToolbarWindowCrossPlatform.EpicPenUI;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;

namespace DraleRel
{
    public static partial class Intialise
    {

            public sealed partial class OSType : IEquatable<OSType>, IStructuralEquatable, IComparable<OSType>, IComparable, IStructuralComparable
            {
                /// <summary>
                /// Orders by the integer tag. Equal tags give 0, and otherwise the result is the
                /// difference: tag 1 against tag 3 returns -2, so the lower tag sorts first.
                /// </summary>
                public int CompareTo(OSType obj)
                {
                    // The null checks make a non-null value greater than null (returning 1), null
                    // less than a non-null value (returning -1), and two nulls equal (returning
                    // 0).
                    if (this != null)
                    {
                        if ((OSType)obj != null)
                        {
                            int _tag = this._tag;
                            int _tag2 = ((OSType)obj)._tag;
                            if (_tag == _tag2)
                            {
                                return 0;
                            }

                            // Returns the signed difference rather than exactly -1 or 1, so
                            // callers should test only the sign; for example, tags 4 and 1 give 3.
                            return _tag - _tag2;
                        }

                        return 1;
                    }

                    if ((OSType)obj != null)
                    {
                        return -1;
                    }

                    return 0;
                }
                /// <summary>
                /// Casts and then uses the typed overload. A null object becomes a null OSType and
                /// yields 1, while an object of any other type makes the cast throw
                /// InvalidCastException.
                /// </summary>
                public int CompareTo(object obj)
                {
                    return CompareTo((OSType)obj);
                }

                /// <remarks>
                /// The tags are not compared in alphabetical order, i.e. this is not a string comparison of "Case1", "Case10", "Case11", ... "Case2".
                /// The tags are compared in the order they are defined, e.g. Case1 &lt; Case2.
                /// </remarks>
                public int CompareTo(object obj, IComparer comp)
                {
                    // The cast runs before any null check, so a non-OSType argument throws here
                    // just as it does in the object overload. The ordering that follows matches
                    // the typed CompareTo.
                    OSType oSType = (OSType)obj;
                    if (this != null)
                    {
                        if ((OSType)obj != null)
                        {
                            int _tag = this._tag;
                            int _tag2 = oSType._tag;
                            if (_tag == _tag2)
                            {
                                return 0;
                            }

                            return _tag - _tag2;
                        }

                        return 1;
                    }

                    if ((OSType)obj != null)
                    {
                        return -1;
                    }

                    return 0;
                }

                /// <summary>
                /// Hashes to the tag itself, so two values with the same tag, which Equals treats
                /// as equal, always share a hash code; for example, tag 2 hashes to 2.
                /// </summary>
                public int GetHashCode(IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        return _tag;
                    }

                    return 0;
                }

                /// <summary>
                /// Goes through the comparer overload with F#'s generic equality comparer, which
                /// gives the same tag-based hash.
                /// </summary>
                public sealed override int GetHashCode()
                {
                    return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
                }

                /// <summary>
                /// The pattern match rejects null and any object that is not an OSType, returning
                /// false. Otherwise equality is plain tag equality, which matches GetHashCode.
                /// </summary>
                public bool Equals(object obj, IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        if (!(obj is OSType oSType))
                        {
                            return false;
                        }

                        int _tag = this._tag;
                        int _tag2 = oSType._tag;
                        return _tag == _tag2;
                    }

                    return obj == null;
                }

                /// <summary>
                /// This is the typed equality used through IEquatable. A null argument is never
                /// equal to an instance, and two instances with the same tag count as equal.
                /// </summary>
                public bool Equals(OSType obj)
                {
                    if (this != null)
                    {
                        if ((OSType)obj != null)
                        {
                            int _tag = this._tag;
                            int _tag2 = ((OSType)obj)._tag;
                            return _tag == _tag2;
                        }

                        return false;
                    }

                    return (OSType)obj == null;
                }

                /// <summary>
                /// Null and non-OSType arguments fail the pattern match and return false before the
                /// typed overload runs.
                /// </summary>
                public sealed override bool Equals(object obj)
                {
                    if (!(obj is OSType obj2))
                    {
                        return false;
                    }

                    return Equals(obj2);
                }
            }
            [Serializable]
            [CompilationMapping(SourceConstructFlags.RecordType)]
            public sealed partial class IntialiseEpicPenParams<Key>
            {
                /// <summary>
                /// Each field below stores one record value and is hidden from the debugger's
                /// display. The fields are internal, so code outside the assembly reads them only
                /// through the get-only properties.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal string pg;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal string ph;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool pi;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool pj;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool pk;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool pl;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal DateTime pm;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool pn;

                /// <summary>
                /// Typed by the record's Key parameter, as are the settings, hotkey, key-tuple and
                /// UI-parameter members. One record instance therefore ties all of them to a single
                /// key type.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal EPFileSystem<Key> po;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal EPSettings<Key> pp;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal OSType pq;

                /// <summary>
                /// Stored as object, so a reader must cast it to whatever type the producer put
                /// there.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal object pr;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Unit, FSharpList<ScreenInfo>> ps;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<string, string>, bool> pt;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<string, string, bool>, Unit> pu;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal string pv;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool pw;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal Subject<Unit> px;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Stream, Stroke[]> py;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<IEnumerable<Stroke>, byte[]> pz;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<IEnumerable<TextItem>, byte[]> qa;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<FSharpOption<Rect>, bool, SettingsViewModel<Key>, ToolsViewModel>, FSharpAsync<FSharpResult<Unit, string>>> qb;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, FSharpFunc<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, Unit>> qc;

                /// <summary>
                /// Takes the same four-part tuple as qc, two callbacks and two bool observables,
                /// but returns Unit directly. It has no second stage that waits for a
                /// BehaviorSubject.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, Unit> qd;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<LoadWindowParams, InkWindowInfo> qe;

                /// <summary>
                /// Maps a key tuple to another tuple of the same shape. That shape, Key with a Key
                /// list and a bool, is also what the BehaviorSubject in qc's second stage carries.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, Tuple<Key, FSharpList<Key>, bool>> qf;

                /// <summary>
                /// Has the same signature as qf, a key tuple to a key tuple. Which of the two a
                /// caller uses is decided outside this record.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, Tuple<Key, FSharpList<Key>, bool>> qg;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Unit, FSharpOption<string>> qh;

                /// <summary>
                /// Takes the UI parameter record, generic in the same Key, and returns a
                /// BehaviorSubject&lt;double&gt;. A BehaviorSubject holds a current value and hands
                /// it to each new subscriber.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<IntialiseEpicPenUIParams<Key>, BehaviorSubject<double>> qi;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal string qj;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal string qk;

                /// <summary>
                /// An optional pair of a string and an int. An F# None is represented as null, so
                /// test it with IsSome or IsNone instead of reading Value directly.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpOption<Tuple<string, int>> ql;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal Key qm;

                /// <summary>
                /// Converts a CommonKeys value into the record's own Key type. Key values of the
                /// right type can come from here as well as from qm.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<CommonKeys, Key> qn;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Unit, Tuple<int, int>> qo;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool qp;

                /// <summary>
                /// An observable of Unit carries no data, so each notification is only a signal; qw
                /// has the same shape.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal IObservable<Unit> qq;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<string, Unit> qr;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<string, Unit> qs;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<Window, BehaviorSubject<Color>, BehaviorSubject<double>, double, double>, Tuple<StandardInkCanvas, Container, Content>> qt;

                /// <summary>
                /// Takes the Content value, which is the third item of the tuple that qt returns,
                /// and returns Unit.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Content, Unit> qu;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool qv;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal IObservable<Unit> qw;

                /// <summary>
                /// Returns pg. Index 0 is this value's position in the record's field order, and
                /// each later property follows the same get-only pattern with the next index.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 0)]
                public string appVersion
                {
                    get
                    {
                        return pg;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 1)]
                public string gitSHA
                {
                    get
                    {
                        return ph;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 2)]
                public bool isBeta
                {
                    get
                    {
                        return pi;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 3)]
                public bool testMode
                {
                    get
                    {
                        return pj;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 4)]
                public bool debugMode
                {
                    get
                    {
                        return pk;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 5)]
                public bool visualStudioDebugMode
                {
                    get
                    {
                        return pl;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 6)]
                public DateTime buildDate
                {
                    get
                    {
                        return pm;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 7)]
                public bool axiom
                {
                    get
                    {
                        return pn;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 8)]
                public EPFileSystem<Key> fileSystem
                {
                    get
                    {
                        return po;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 9)]
                public EPSettings<Key> defaultSettings
                {
                    get
                    {
                        return pp;
                    }
                }

                /// <summary>
                /// Has the same name as the nested OSType type. It returns the stored pq value,
                /// whose comparisons and equality work only on its tag.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 10)]
                public OSType OSType
                {
                    get
                    {
                        return pq;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 11)]
                public object OSBuildInfo
                {
                    get
                    {
                        return pr;
                    }
                }

                /// <summary>
                /// Calling it means invoking the function with the Unit value. The list comes from
                /// the function each time it is invoked, not from a copy held in the record.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 12)]
                public FSharpFunc<Unit, FSharpList<ScreenInfo>> getScreenLayoutInfo
                {
                    get
                    {
                        return ps;
                    }
                }

                /// <summary>
                /// Takes a pair of strings and returns a bool. What true means is decided by the
                /// function supplied when the record is built.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 13)]
                public FSharpFunc<Tuple<string, string>, bool> crashMessageBox
                {
                    get
                    {
                        return pt;
                    }
                }

                /// <summary>
                /// Unlike crashMessageBox, this takes an extra bool and returns Unit, so the caller
                /// gets no answer back.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 14)]
                public FSharpFunc<Tuple<string, string, bool>, Unit> infoMessageBox
                {
                    get
                    {
                        return pu;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 15)]
                public string installId
                {
                    get
                    {
                        return pv;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 16)]
                public bool runOnLoginMode
                {
                    get
                    {
                        return pw;
                    }
                }

                /// <summary>
                /// Returns the same Subject instance on every read, so everyone who reads the
                /// record shares one set of subscribers. A Subject is both an observer and an
                /// observable: anyone holding it can call OnNext, and every subscriber receives
                /// that signal.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 17)]
                public Subject<Unit> showMainToolbar
                {
                    get
                    {
                        return px;
                    }
                }

                /// <summary>
                /// Takes a Stream and returns an array of strokes, while serialiseInk produces a
                /// byte[]. Wrapping those bytes in a MemoryStream gives this function an input of
                /// the right type.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 18)]
                public FSharpFunc<Stream, Stroke[]> parseInkFile
                {
                    get
                    {
                        return py;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 19)]
                public FSharpFunc<IEnumerable<Stroke>, byte[]> serialiseInk
                {
                    get
                    {
                        return pz;
                    }
                }

                /// <summary>
                /// Takes text items instead of strokes, but produces the same byte[] output type as
                /// serialiseInk.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 20)]
                public FSharpFunc<IEnumerable<TextItem>, byte[]> serialiseTextItem
                {
                    get
                    {
                        return qa;
                    }
                }

                /// <summary>
                /// An asynchronous function that reports its outcome as an FSharpResult. A failure
                /// arrives as an error string value instead of only as an exception. It starts only
                /// when the returned FSharpAsync is run.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 21)]
                public FSharpFunc<Tuple<FSharpOption<Rect>, bool, SettingsViewModel<Key>, ToolsViewModel>, FSharpAsync<FSharpResult<Unit, string>>> takeScreenshot
                {
                    get
                    {
                        return qb;
                    }
                }

                /// <summary>
                /// The function is curried. Its first application takes two Unit callbacks and two
                /// bool observables and returns another function. That second function needs a
                /// BehaviorSubject of key tuples before it does its work.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 22)]
                public FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, FSharpFunc<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, Unit>> createHotKey
                {
                    get
                    {
                        return qc;
                    }
                }
            }
    }
}
