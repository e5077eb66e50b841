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
                /// Orders by tag. A null argument sorts below any value, and two nulls compare
                /// equal.
                /// </summary>
                public int CompareTo(OSType obj)
                {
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

                            // Only the sign of the result matters. The size is just the distance
                            // between the two tags, and tags are small case indices, so the
                            // subtraction cannot overflow.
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
                /// A non-OSType argument throws InvalidCastException here. Null passes through and
                /// sorts below this value.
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
                    // The cast runs before any null check, so an argument of another type throws
                    // InvalidCastException instead of returning a result. The result depends only
                    // on the two tags.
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
                /// The hash is the tag itself. Equal values therefore always hash alike, because
                /// Equals also compares tags only.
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
                /// Goes through the structural overload so that both hash paths give the same
                /// number.
                /// </summary>
                public sealed override int GetHashCode()
                {
                    return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
                }

                /// <summary>
                /// Unlike CompareTo, an argument of another type returns false here instead of
                /// throwing.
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
                /// Two values are equal exactly when their tags match. A null argument never equals
                /// a value.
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
                /// The type test fails for null as well as for other types, so both cases return
                /// false without calling the typed Equals.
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
            /// <summary>
            /// A fixed set of four keys with tags Esc=0, Z=1, Ctrl=2 and Shift=3. Each key is one
            /// shared instance reached through the static properties. Ordering, hashing and
            /// equality all look only at the tag. A deserialised copy is a new object, so compare
            /// with Equals or the Is properties, not by reference.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [CompilationMapping(SourceConstructFlags.SumType)]
            public sealed class CommonKeys : IEquatable<CommonKeys>, IStructuralEquatable, IComparable<CommonKeys>, IComparable, IStructuralComparable
            {
                /// <summary>The tag value.</summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly int _tag;

                /// <summary>
                /// Tag 0 must agree with the UnionCase index on Esc and with the test in IsEsc.
                /// Changing one of the three means changing all of them.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly CommonKeys _unique_Esc = new CommonKeys(0);

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public static CommonKeys Esc
                {
                    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
                    get
                    {
                        return _unique_Esc;
                    }
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsEsc
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return Tag == 0;
                    }
                }

                /// <summary>
                /// The same rule applies here: tag 1, UnionCase index 1 and the IsZ test must stay
                /// in step.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly CommonKeys _unique_Z = new CommonKeys(1);

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public static CommonKeys Z
                {
                    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
                    get
                    {
                        return _unique_Z;
                    }
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsZ
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return Tag == 1;
                    }
                }


                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly CommonKeys _unique_Ctrl = new CommonKeys(2);

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public static CommonKeys Ctrl
                {
                    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
                    get
                    {
                        return _unique_Ctrl;
                    }
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsCtrl
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return Tag == 2;
                    }
                }

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly CommonKeys _unique_Shift = new CommonKeys(3);

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public static CommonKeys Shift
                {
                    [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
                    get
                    {
                        return _unique_Shift;
                    }
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsShift
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return Tag == 3;
                    }
                }

                /// <summary>
                /// The constructor is internal, so outside code can only get the four shared
                /// instances. A tag outside 0–3 would make every Is property false.
                /// </summary>
                [DebuggerNonUserCode]
                internal CommonKeys(int _tag)
                {
                    this._tag = _tag;
                }

                /// <summary>Gets the tag for this union case.</summary>
                /// <returns>The tag for this union case.</returns>
                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public int Tag
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return _tag;
                    }
                }

                [DebuggerNonUserCode]
                [SpecialName]
                internal object __DebugDisplay()
                {
                    // Text shown in the debugger. It uses F# structured formatting through the %A
                    // family.
                    return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<CommonKeys, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
                }

                /// <summary>Returns a string that represents the current union value.</summary>
                /// <returns>A string that represents the current value.</returns>
                public override string ToString()
                {
                    // %+A prints the case name, such as Esc, not the tag number.
                    return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<CommonKeys, string>, Unit, string, string, CommonKeys>("%+A")).Invoke(this);
                }

                /// <summary>
                /// Same ordering rules as OSType: null sorts below any value, two nulls are equal,
                /// and otherwise the tags decide.
                /// </summary>
                public int CompareTo(CommonKeys obj)
                {
                    if (this != null)
                    {
                        if ((CommonKeys)obj != null)
                        {
                            int _tag = this._tag;
                            int _tag2 = ((CommonKeys)obj)._tag;
                            if (_tag == _tag2)
                            {
                                return 0;
                            }

                            // For example, Esc (tag 0) compared with Shift (tag 3) gives -3, so
                            // Esc sorts first. Declaration order decides the order, not the case
                            // names.
                            return _tag - _tag2;
                        }

                        return 1;
                    }

                    if ((CommonKeys)obj != null)
                    {
                        return -1;
                    }

                    return 0;
                }
                /// <summary>
                /// A non-CommonKeys argument throws InvalidCastException. Null is passed through
                /// unchanged.
                /// </summary>
                public int CompareTo(object obj)
                {
                    return CompareTo((CommonKeys)obj);
                }

                /// <remarks>
                /// The tags are not compared in alphabetical order, i.e. this is not a string comparison of "Case1", "Case10", "Case11", ... "Case2".
                /// The tags are compared in the order they are defined, e.g. Case1 &lt; Case2.
                /// </remarks>
                public int CompareTo(object obj, IComparer comp)
                {
                    // As in OSType, this cast throws for a wrong type before any null handling
                    // runs.
                    CommonKeys commonKeys = (CommonKeys)obj;
                    if (this != null)
                    {
                        if ((CommonKeys)obj != null)
                        {
                            int _tag = this._tag;
                            int _tag2 = commonKeys._tag;
                            if (_tag == _tag2)
                            {
                                return 0;
                            }

                            return _tag - _tag2;
                        }

                        return 1;
                    }

                    if ((CommonKeys)obj != null)
                    {
                        return -1;
                    }

                    return 0;
                }

                /// <summary>
                /// The hash is the tag, 0 to 3, which matches Equals comparing tags only.
                /// </summary>
                public int GetHashCode(IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        return _tag;
                    }

                    return 0;
                }

                /// <summary>Gets the structural hash of this instance.</summary>
                /// <returns>The structural hash.</returns>
                public sealed override int GetHashCode()
                {
                    return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
                }

                /// <summary>
                /// An argument of another type gives false rather than an exception.
                /// </summary>
                public bool Equals(object obj, IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        if (!(obj is CommonKeys commonKeys))
                        {
                            return false;
                        }

                        int _tag = this._tag;
                        int _tag2 = commonKeys._tag;
                        return _tag == _tag2;
                    }

                    return obj == null;
                }

                public bool Equals(CommonKeys obj)
                {
                    if (this != null)
                    {
                        if ((CommonKeys)obj != null)
                        {
                            int _tag = this._tag;
                            int _tag2 = ((CommonKeys)obj)._tag;
                            return _tag == _tag2;
                        }

                        return false;
                    }

                    return (CommonKeys)obj == null;
                }

                /// <summary>Tests for structural equality with another instance.</summary>
                /// <returns>True if the objects are structurally equal.</returns>
                /// <param name="obj">The other object.</param>
                public sealed override bool Equals(object obj)
                {
                    if (!(obj is CommonKeys obj2))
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
                /// Record of settings, services and callbacks handed over at start-up. Key is the
                /// host's key type. The backing fields are read through getters only. Each getter's
                /// CompilationMapping Field index is its position in the record, so reordering
                /// fields changes construction order.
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

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal EPFileSystem<Key> po;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal EPSettings<Key> pp;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal OSType pq;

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

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>, IObservable<bool>, IObservable<bool>>, Unit> qd;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<LoadWindowParams, InkWindowInfo> qe;

                /// <summary>
                /// Both qf and qg map a (key, key list, flag) tuple to another tuple of the same
                /// shape.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, Tuple<Key, FSharpList<Key>, bool>> qf;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<Key, FSharpList<Key>, bool>, Tuple<Key, FSharpList<Key>, bool>> qg;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Unit, FSharpOption<string>> qh;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<IntialiseEpicPenUIParams<Key>, BehaviorSubject<double>> qi;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal string qj;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal string qk;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpOption<Tuple<string, int>> ql;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal Key qm;

                /// <summary>
                /// Maps each shared CommonKeys instance to the host's Key type. Shared code can
                /// then name Esc, Z, Ctrl or Shift without knowing the host's key type.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<CommonKeys, Key> qn;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Unit, Tuple<int, int>> qo;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool qp;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal IObservable<Unit> qq;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<string, Unit> qr;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<string, Unit> qs;

                /// <summary>
                /// Given a window, colour and size subjects and two numbers, this returns the
                /// canvas, container and content as one tuple.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Tuple<Window, BehaviorSubject<Color>, BehaviorSubject<double>, double, double>, Tuple<StandardInkCanvas, Container, Content>> qt;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpFunc<Content, Unit> qu;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal bool qv;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal IObservable<Unit> qw;

                /// <summary>
                /// Field indices count up from 0 in the same order as the backing fields pg, ph, pi
                /// and so on.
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

                [CompilationMapping(SourceConstructFlags.Field, 10)]
                public OSType OSType
                {
                    get
                    {
                        return pq;
                    }
                }

                /// <summary>
                /// Typed as object, so a reader has to cast it to whatever the host supplied.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 11)]
                public object OSBuildInfo
                {
                    get
                    {
                        return pr;
                    }
                }

                /// <summary>
                /// This is a function rather than a list, so each call reads the layout at the time
                /// of the call.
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
                /// Takes two strings and returns a bool answer from the host.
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
                /// Takes two strings and a flag, and returns nothing.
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
                /// Calling OnNext on this subject notifies every current subscriber. Subscribers
                /// added later do not see earlier values.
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
                /// Reads strokes from the given stream into an array.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 18)]
                public FSharpFunc<Stream, Stroke[]> parseInkFile
                {
                    get
                    {
                        return py;
                    }
                }

                /// <summary>
                /// The byte array it returns is what can be written back to a file.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 19)]
                public FSharpFunc<IEnumerable<Stroke>, byte[]> serialiseInk
                {
                    get
                    {
                        return pz;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 20)]
                public FSharpFunc<IEnumerable<TextItem>, byte[]> serialiseTextItem
                {
                    get
                    {
                        return qa;
                    }
                }

                /// <summary>
                /// Takes an optional area (None when none is given), a flag, and both view models.
                /// It returns an async, and failure comes back as an Error carrying a string.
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
                /// This is curried. The first call takes two unit actions and two bool streams. It
                /// returns a second function that takes the BehaviorSubject holding the current
                /// (key, key list, flag) tuple. A BehaviorSubject replays its latest value to each
                /// new subscriber.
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
