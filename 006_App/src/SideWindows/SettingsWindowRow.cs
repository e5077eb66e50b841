/*
 * Models one row of a settings window as a closed set of ten row kinds, each a nested subclass
 * that holds its data in readonly fields behind read-only ItemN properties. Every kind passes a
 * fixed integer to the base constructor, and the IsX properties and Tag expose that integer so a
 * consumer can pick the kind and cast to the matching subclass. The public NewX factories are the
 * way to build rows from outside the assembly, since the subclass constructors are internal. Many
 * fields are Rx subjects or observables, so a row carries live shared state: the code that builds
 * a row and the code that shows it work through the same subject instances, and a readonly field
 * fixes only which subject is held, not its value. ToString and the debugger display both format
 * the whole row through the F# printf "%A" formatter.
 */
using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using static CrossPlatformUI;
using static ViewModel;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace SideWindows
{
    /// <summary>
    /// A row that can be displayed in a SettingsWindow.
    ///
    /// Key is the key type used by hotkey rows.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public abstract class SettingsWindowRow<Key>
    {
        /// <summary>
        /// Internal, so only this assembly can derive new kinds; each nested subclass passes its
        /// own constant from 0 to 9, and no two share a value.
        /// </summary>
        internal SettingsWindowRow(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// Set once in the constructor and never changed, so a row's kind cannot change after
        /// creation; read it through Tag.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Kind 0. Holds only an observable string, so the row's text is whatever that observable
        /// emits rather than a fixed value.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Header : SettingsWindowRow<Key>
        {
            internal Header(IObservable<string> item)
                : base(0)
            {
                this.item = item;
            }

            internal readonly IObservable<string> item;

            public IObservable<string> Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Compares against the same 0 that Header passes to the base constructor; changing one
        /// without the other would make this test report the wrong kind.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsHeader
        {
            get { return Tag == 0; }
        }

        /// <summary>
        /// Returns the base type, so callers must use IsHeader or Tag before casting to Header to
        /// reach Item.
        /// </summary>
        public static SettingsWindowRow<Key> NewHeader(IObservable<string> item)
        {
            return new SettingsWindowRow<Key>.Header(item);
        }

        /// <summary>
        /// Kind 1. Pairs a BehaviorSubject&lt;bool&gt;, which always holds a current value and
        /// replays it to each new subscriber, with a plain bool, a list of Lang and string pairs,
        /// and a second plain bool.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Checkbox : SettingsWindowRow<Key>
        {
            internal Checkbox(BehaviorSubject<bool> item1, bool item2, FSharpList<Tuple<Lang, string>> item3, bool item4)
                : base(1)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
                this.item4 = item4;
            }

            /// <summary>
            /// Only the subject reference is readonly; its current value can still be changed with
            /// OnNext by any holder of the row.
            /// </summary>
            internal readonly BehaviorSubject<bool> item1;
            internal readonly bool item2;
            internal readonly FSharpList<Tuple<Lang, string>> item3;
            internal readonly bool item4;

            public BehaviorSubject<bool> Item1
            {
                get { return item1; }
            }

            public bool Item2
            {
                get { return item2; }
            }

            public FSharpList<Tuple<Lang, string>> Item3
            {
                get { return item3; }
            }

            public bool Item4
            {
                get { return item4; }
            }
        }

        /// <summary>
        /// Matches the 1 that Checkbox passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsCheckbox
        {
            get { return Tag == 1; }
        }

        /// <summary>
        /// Arguments are stored in order as Item1 to Item4 with no checks, so null lists or
        /// subjects are accepted here.
        /// </summary>
        public static SettingsWindowRow<Key> NewCheckbox(BehaviorSubject<bool> item1, bool item2, FSharpList<Tuple<Lang, string>> item3, bool item4)
        {
            return new SettingsWindowRow<Key>.Checkbox(item1, item2, item3, item4);
        }

        /// <summary>
        /// Kind 2. Holds a BehaviorSubject of CrossPlatformUI.Color, fully qualified because the
        /// nested class name Color would otherwise hide the imported type.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Color : SettingsWindowRow<Key>
        {
            /// <summary>
            /// Besides the colour subject, takes a Lang and string list, an IObservable&lt;bool&gt;
            /// and a plain bool; unlike Checkbox the first bool here is an observable, so it can
            /// change over the row's life.
            /// </summary>
            internal Color(BehaviorSubject<CrossPlatformUI.Color> item1, FSharpList<Tuple<Lang, string>> item2, IObservable<bool> item3, bool item4)
                : base(2)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
                this.item4 = item4;
            }

            internal readonly BehaviorSubject<CrossPlatformUI.Color> item1;
            internal readonly FSharpList<Tuple<Lang, string>> item2;
            internal readonly IObservable<bool> item3;
            internal readonly bool item4;

            public BehaviorSubject<CrossPlatformUI.Color> Item1
            {
                get { return item1; }
            }

            public FSharpList<Tuple<Lang, string>> Item2
            {
                get { return item2; }
            }

            public IObservable<bool> Item3
            {
                get { return item3; }
            }

            public bool Item4
            {
                get { return item4; }
            }
        }

        /// <summary>
        /// Matches the 2 that Color passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsColor
        {
            get { return Tag == 2; }
        }

        /// <summary>
        /// The parameter type is spelled CrossPlatformUI.Color for the same reason as in the Color
        /// constructor: the plain name means this nested class.
        /// </summary>
        public static SettingsWindowRow<Key> NewColor(BehaviorSubject<CrossPlatformUI.Color> item1, FSharpList<Tuple<Lang, string>> item2, IObservable<bool> item3, bool item4)
        {
            return new SettingsWindowRow<Key>.Color(item1, item2, item3, item4);
        }

        /// <summary>
        /// Kind 3. Holds only a list of Lang and string pairs, with no subject or observable, so
        /// its content is fixed once the row is built.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class DescriptionTextBox : SettingsWindowRow<Key>
        {
            internal DescriptionTextBox(FSharpList<Tuple<Lang, string>> item)
                : base(3)
            {
                this.item = item;
            }

            internal readonly FSharpList<Tuple<Lang, string>> item;

            public FSharpList<Tuple<Lang, string>> Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Matches the 3 that DescriptionTextBox passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsDescriptionTextBox
        {
            get { return Tag == 3; }
        }

        public static SettingsWindowRow<Key> NewDescriptionTextBox(FSharpList<Tuple<Lang, string>> item)
        {
            return new SettingsWindowRow<Key>.DescriptionTextBox(item);
        }

        /// <summary>
        /// Kind 4, the row with the most varied shape: a signal subject, a bool subject, a Lang and
        /// string list, a three-way choice and a second bool subject.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class ButtonAndCheckboxOrTextblock : SettingsWindowRow<Key>
        {
            internal ButtonAndCheckboxOrTextblock(Subject<Unit> item1, BehaviorSubject<bool> item2, FSharpList<Tuple<Lang, string>> item3, FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<Lang, string>>>, BehaviorSubject<string>, Unit> item4, BehaviorSubject<bool> item5)
                : base(4)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
                this.item4 = item4;
                this.item5 = item5;
            }

            /// <summary>
            /// A Subject&lt;Unit&gt; keeps no current value, so late subscribers see only signals
            /// sent after they subscribe, unlike the BehaviorSubject fields beside it.
            /// </summary>
            internal readonly Subject<Unit> item1;
            internal readonly BehaviorSubject<bool> item2;
            internal readonly FSharpList<Tuple<Lang, string>> item3;
            /// <summary>
            /// The first choice case has the same shape as Checkbox's first three fields, a bool
            /// subject, a bool and a Lang and string list; the second holds a string subject; the
            /// third carries no data. A consumer has to test which case is present before reading
            /// it.
            /// </summary>
            internal readonly FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<Lang, string>>>, BehaviorSubject<string>, Unit> item4;
            internal readonly BehaviorSubject<bool> item5;

            public Subject<Unit> Item1
            {
                get { return item1; }
            }

            public BehaviorSubject<bool> Item2
            {
                get { return item2; }
            }

            public FSharpList<Tuple<Lang, string>> Item3
            {
                get { return item3; }
            }

            public FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<Lang, string>>>, BehaviorSubject<string>, Unit> Item4
            {
                get { return item4; }
            }

            public BehaviorSubject<bool> Item5
            {
                get { return item5; }
            }
        }

        /// <summary>
        /// Matches the 4 that ButtonAndCheckboxOrTextblock passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsButtonAndCheckboxOrTextblock
        {
            get { return Tag == 4; }
        }

        public static SettingsWindowRow<Key> NewButtonAndCheckboxOrTextblock(Subject<Unit> item1, BehaviorSubject<bool> item2, FSharpList<Tuple<Lang, string>> item3, FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<Lang, string>>>, BehaviorSubject<string>, Unit> item4, BehaviorSubject<bool> item5)
        {
            return new SettingsWindowRow<Key>.ButtonAndCheckboxOrTextblock(item1, item2, item3, item4, item5);
        }

        /// <summary>
        /// Kind 5. Mixes streams in and callbacks out: observables supply a list of string pairs
        /// and an optional string, and F# functions take an optional string or a bool.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class ComboBox : SettingsWindowRow<Key>
        {
            internal ComboBox(IObservable<FSharpList<Tuple<string, string>>> item1, IObservable<FSharpOption<string>> item2, FSharpFunc<FSharpOption<string>, Unit> item3, FSharpFunc<bool, Unit> item4, double item5, bool item6, IObservable<bool> item7)
                : base(5)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
                this.item4 = item4;
                this.item5 = item5;
                this.item6 = item6;
                this.item7 = item7;
            }

            /// <summary>
            /// An observable of the whole list, so each emission carries a complete list of pairs,
            /// not one pair at a time.
            /// </summary>
            internal readonly IObservable<FSharpList<Tuple<string, string>>> item1;
            internal readonly IObservable<FSharpOption<string>> item2;
            /// <summary>
            /// Takes FSharpOption&lt;string&gt;, the same type item2 emits, so a value read from
            /// item2 can be passed straight back here; None is a valid argument.
            /// </summary>
            internal readonly FSharpFunc<FSharpOption<string>, Unit> item3;
            internal readonly FSharpFunc<bool, Unit> item4;
            /// <summary>
            /// The only floating-point field across all ten kinds; its unit is not fixed by this
            /// type.
            /// </summary>
            internal readonly double item5;
            internal readonly bool item6;
            internal readonly IObservable<bool> item7;

            public IObservable<FSharpList<Tuple<string, string>>> Item1
            {
                get { return item1; }
            }

            public IObservable<FSharpOption<string>> Item2
            {
                get { return item2; }
            }

            public FSharpFunc<FSharpOption<string>, Unit> Item3
            {
                get { return item3; }
            }

            public FSharpFunc<bool, Unit> Item4
            {
                get { return item4; }
            }

            public double Item5
            {
                get { return item5; }
            }

            public bool Item6
            {
                get { return item6; }
            }

            public IObservable<bool> Item7
            {
                get { return item7; }
            }
        }

        /// <summary>
        /// Matches the 5 that ComboBox passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsComboBox
        {
            get { return Tag == 5; }
        }

        public static SettingsWindowRow<Key> NewComboBox(IObservable<FSharpList<Tuple<string, string>>> item1, IObservable<FSharpOption<string>> item2, FSharpFunc<FSharpOption<string>, Unit> item3, FSharpFunc<bool, Unit> item4, double item5, bool item6, IObservable<bool> item7)
        {
            return new SettingsWindowRow<Key>.ComboBox(item1, item2, item3, item4, item5, item6, item7);
        }

        /// <summary>
        /// Kind 6. Works on untyped values: a BehaviorSubject&lt;object&gt;, a function taking
        /// object, and a single object, plus a Lang and string list, a bool and an observable bool.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class RadioButton : SettingsWindowRow<Key>
        {
            internal RadioButton(BehaviorSubject<object> item1, FSharpFunc<object, Unit> item2, object item3, FSharpList<Tuple<Lang, string>> item4, bool item5, IObservable<bool> item6)
                : base(6)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
                this.item4 = item4;
                this.item5 = item5;
                this.item6 = item6;
            }

            internal readonly BehaviorSubject<object> item1;
            internal readonly FSharpFunc<object, Unit> item2;
            /// <summary>
            /// Typed as object, the same type the subject in item1 carries, so equality between
            /// them is object equality unless the stored type overrides Equals.
            /// </summary>
            internal readonly object item3;
            internal readonly FSharpList<Tuple<Lang, string>> item4;
            internal readonly bool item5;
            internal readonly IObservable<bool> item6;

            public BehaviorSubject<object> Item1
            {
                get { return item1; }
            }

            public FSharpFunc<object, Unit> Item2
            {
                get { return item2; }
            }

            public object Item3
            {
                get { return item3; }
            }

            public FSharpList<Tuple<Lang, string>> Item4
            {
                get { return item4; }
            }

            public bool Item5
            {
                get { return item5; }
            }

            public IObservable<bool> Item6
            {
                get { return item6; }
            }
        }

        /// <summary>
        /// Matches the 6 that RadioButton passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsRadioButton
        {
            get { return Tag == 6; }
        }

        public static SettingsWindowRow<Key> NewRadioButton(BehaviorSubject<object> item1, FSharpFunc<object, Unit> item2, object item3, FSharpList<Tuple<Lang, string>> item4, bool item5, IObservable<bool> item6)
        {
            return new SettingsWindowRow<Key>.RadioButton(item1, item2, item3, item4, item5, item6);
        }

        /// <summary>
        /// Kind 7. Holds one BehaviorSubject&lt;string&gt;, so it always has a current string that
        /// new subscribers receive at once.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class ScreenshotDir : SettingsWindowRow<Key>
        {
            internal ScreenshotDir(BehaviorSubject<string> item)
                : base(7)
            {
                this.item = item;
            }

            internal readonly BehaviorSubject<string> item;

            public BehaviorSubject<string> Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Matches the 7 that ScreenshotDir passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsScreenshotDir
        {
            get { return Tag == 7; }
        }

        public static SettingsWindowRow<Key> NewScreenshotDir(BehaviorSubject<string> item)
        {
            return new SettingsWindowRow<Key>.ScreenshotDir(item);
        }

        /// <summary>
        /// Kind 8. Two Lang and string lists plus a function from Unit to Unit, which is run only
        /// for its side effect.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class CallToAction : SettingsWindowRow<Key>
        {
            internal CallToAction(FSharpList<Tuple<Lang, string>> item1, FSharpList<Tuple<Lang, string>> item2, FSharpFunc<Unit, Unit> item3)
                : base(8)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
            }

            internal readonly FSharpList<Tuple<Lang, string>> item1;
            internal readonly FSharpList<Tuple<Lang, string>> item2;
            /// <summary>
            /// Invoked with the F# unit value and returns unit, so its result carries nothing.
            /// </summary>
            internal readonly FSharpFunc<Unit, Unit> item3;

            public FSharpList<Tuple<Lang, string>> Item1
            {
                get { return item1; }
            }

            public FSharpList<Tuple<Lang, string>> Item2
            {
                get { return item2; }
            }

            public FSharpFunc<Unit, Unit> Item3
            {
                get { return item3; }
            }
        }

        /// <summary>
        /// Matches the 8 that CallToAction passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsCallToAction
        {
            get { return Tag == 8; }
        }

        public static SettingsWindowRow<Key> NewCallToAction(FSharpList<Tuple<Lang, string>> item1, FSharpList<Tuple<Lang, string>> item2, FSharpFunc<Unit, Unit> item3)
        {
            return new SettingsWindowRow<Key>.CallToAction(item1, item2, item3);
        }

        /// <summary>
        /// Kind 9, and the only kind that uses the Key type parameter; every other kind ignores it.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Hotkey : SettingsWindowRow<Key>
        {
            internal Hotkey(BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> item1, BehaviorSubject<bool> item2, FSharpList<Tuple<Lang, string>> item3, FSharpList<Lang> item4, BehaviorSubject<bool> item5)
                : base(9)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
                this.item4 = item4;
                this.item5 = item5;
            }

            /// <summary>
            /// Each value is a triple of one Key, a list of Key and a bool; replacing the tuple
            /// with OnNext is the only way to change any part of it, since tuples are immutable.
            /// </summary>
            internal readonly BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> item1;
            internal readonly BehaviorSubject<bool> item2;
            internal readonly FSharpList<Tuple<Lang, string>> item3;
            /// <summary>
            /// A plain list of Lang with no strings, unlike the Lang and string pair lists used
            /// elsewhere.
            /// </summary>
            internal readonly FSharpList<Lang> item4;
            internal readonly BehaviorSubject<bool> item5;

            public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> Item1
            {
                get { return item1; }
            }

            public BehaviorSubject<bool> Item2
            {
                get { return item2; }
            }

            public FSharpList<Tuple<Lang, string>> Item3
            {
                get { return item3; }
            }

            public FSharpList<Lang> Item4
            {
                get { return item4; }
            }

            public BehaviorSubject<bool> Item5
            {
                get { return item5; }
            }
        }

        /// <summary>
        /// Matches the 9 that Hotkey passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsHotkey
        {
            get { return Tag == 9; }
        }

        public static SettingsWindowRow<Key> NewHotkey(BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> item1, BehaviorSubject<bool> item2, FSharpList<Tuple<Lang, string>> item3, FSharpList<Lang> item4, BehaviorSubject<bool> item5)
        {
            return new SettingsWindowRow<Key>.Hotkey(item1, item2, item3, item4, item5);
        }

        /// <summary>
        /// Ranges from 0 to 9, one value per kind, and is the value all IsX properties compare
        /// against; a switch on it can stand in for a chain of type tests.
        /// </summary>
        public int Tag
        {
            [DebuggerNonUserCode]
            get { return _tag; }
        }

        /// <summary>
        /// Named by the DebuggerDisplay attribute on each class, so the debugger calls it to show a
        /// row; it uses the "%+0.8A" format string instead of ToString's "%+A".
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<SettingsWindowRow<Key>, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        /// <summary>
        /// Formats the row, including its nested fields, with F# structural printing; subjects and
        /// functions inside are printed by that formatter as objects, not as their current values.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<SettingsWindowRow<Key>, string>, Unit, string, string, SettingsWindowRow<Key>>("%+A")).Invoke(this);
        }
    }
}
