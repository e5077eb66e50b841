/*
 * Builds the rows of a small debug settings panel. A five-case item type describes each row: combo
 * box, check box, button, fixed label or live label. DebugItemContentBuilder turns one item plus
 * its row index into a sized, positioned control of the cross-platform UI layer. The behaviour is
 * wired through Rx subscriptions: source observables push into the controls' subjects, and the
 * controls' subjects or mouse-up events call the item's setter or click function. The many small
 * function classes are the closures that do this wiring, plus helpers that turn ViewModel.Lang
 * cases and numeric scales into (text, value) string pairs for combo boxes and map a chosen string
 * back. State shared between a subscription and a handler lives in captured objects, such as the
 * ref cell a check box row reads when it is clicked.
 */
using System;
using System.Globalization;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Reflection;

[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
public static partial class LangWindow {
    /// <summary>
    /// Describes one row of the debug panel as one of five cases. Each case is a nested subclass
    /// whose constructor passes a fixed tag to the base: 0 ComboBox, 1 CheckBox, 2 Button, 3 Label
    /// and 4 DynamicLabel. Consumers switch on Tag and then cast, as DebugItemContentBuilder does,
    /// so a tag and its subclass must stay paired. Because the base constructor is internal, only
    /// code in this assembly can create subclasses.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    public abstract class DebugWindowUIItem {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        [System.Diagnostics.DebuggerNonUserCode]
        internal DebugWindowUIItem(int _tag) {
            this._tag = _tag;
        }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
        public static LangWindow.DebugWindowUIItem NewComboBox(string item1, FSharpList<Tuple<string, string>> item2, FSharpFunc<string, Unit> item3, IObservable<string> item4) {
            return new LangWindow.DebugWindowUIItem.ComboBox(item1, item2, item3, item4);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsComboBox {
            [System.Diagnostics.DebuggerNonUserCode]
            get {
                return (this.Tag == 0);
            }
        }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
        public static LangWindow.DebugWindowUIItem NewCheckBox(string item1, FSharpFunc<bool, Unit> item2, IObservable<bool> item3) {
            return new LangWindow.DebugWindowUIItem.CheckBox(item1, item2, item3);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsCheckBox {
            [System.Diagnostics.DebuggerNonUserCode]
            get {
                return (this.Tag == 1);
            }
        }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
        public static LangWindow.DebugWindowUIItem NewButton(string item1, FSharpFunc<Unit, Unit> item2) {
            return new LangWindow.DebugWindowUIItem.Button(item1, item2);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsButton {
            [System.Diagnostics.DebuggerNonUserCode]
            get {
                return (this.Tag == 2);
            }
        }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)]
        public static LangWindow.DebugWindowUIItem NewLabel(string item) {
            return new LangWindow.DebugWindowUIItem.Label(item);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsLabel {
            [System.Diagnostics.DebuggerNonUserCode]
            get {
                return (this.Tag == 3);
            }
        }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 4)]
        public static LangWindow.DebugWindowUIItem NewDynamicLabel(IObservable<string> item) {
            return new LangWindow.DebugWindowUIItem.DynamicLabel(item);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsDynamicLabel {
            [System.Diagnostics.DebuggerNonUserCode]
            get {
                return (this.Tag == 4);
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public int Tag {
            [System.Diagnostics.DebuggerNonUserCode]
            get {
                return this._tag;
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        [System.Diagnostics.DebuggerNonUserCode]
        internal object __DebugDisplay() {
            return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<LangWindow.DebugWindowUIItem, string>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<LangWindow.DebugWindowUIItem, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }
        public override string ToString() {
            // Formats the item with F# structured "%+A" formatting, which prints the case name
            // followed by its field values.
            return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<LangWindow.DebugWindowUIItem, string>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<LangWindow.DebugWindowUIItem, string>, Unit, string, string, LangWindow.DebugWindowUIItem>("%+A")).Invoke(this);
        }
        [System.Diagnostics.DebuggerTypeProxy(typeof(LangWindow.DebugWindowUIItem.ComboBoxDebugView))]
        [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [Serializable]
        [System.Runtime.CompilerServices.SpecialName]
        public class ComboBox : LangWindow.DebugWindowUIItem {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly string item1;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly FSharpList<Tuple<string, string>> item2;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly FSharpFunc<string, Unit> item3;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly IObservable<string> item4;
            [System.Diagnostics.DebuggerNonUserCode]
            internal ComboBox(string item1, FSharpList<Tuple<string, string>> item2, FSharpFunc<string, Unit> item3, IObservable<string> item4) : base(0) {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
                this.item4 = item4;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public string Item1 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item1;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 1)]
            [System.Diagnostics.DebuggerNonUserCode]
            public FSharpList<Tuple<string, string>> Item2 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item2;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 2)]
            [System.Diagnostics.DebuggerNonUserCode]
            public FSharpFunc<string, Unit> Item3 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item3;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 3)]
            [System.Diagnostics.DebuggerNonUserCode]
            public IObservable<string> Item4 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item4;
                }
            }
        }
        [System.Diagnostics.DebuggerTypeProxy(typeof(LangWindow.DebugWindowUIItem.CheckBoxDebugView))]
        [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [Serializable]
        [System.Runtime.CompilerServices.SpecialName]
        public class CheckBox : LangWindow.DebugWindowUIItem {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly string item1;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly FSharpFunc<bool, Unit> item2;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly IObservable<bool> item3;
            [System.Diagnostics.DebuggerNonUserCode]
            internal CheckBox(string item1, FSharpFunc<bool, Unit> item2, IObservable<bool> item3) : base(1) {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public string Item1 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item1;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 1)]
            [System.Diagnostics.DebuggerNonUserCode]
            public FSharpFunc<bool, Unit> Item2 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item2;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 2)]
            [System.Diagnostics.DebuggerNonUserCode]
            public IObservable<bool> Item3 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item3;
                }
            }
        }
        [System.Diagnostics.DebuggerTypeProxy(typeof(LangWindow.DebugWindowUIItem.ButtonDebugView))]
        [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [Serializable]
        [System.Runtime.CompilerServices.SpecialName]
        public class Button : LangWindow.DebugWindowUIItem {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly string item1;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly FSharpFunc<Unit, Unit> item2;
            [System.Diagnostics.DebuggerNonUserCode]
            internal Button(string item1, FSharpFunc<Unit, Unit> item2) : base(2) {
                this.item1 = item1;
                this.item2 = item2;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public string Item1 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item1;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 1)]
            [System.Diagnostics.DebuggerNonUserCode]
            public FSharpFunc<Unit, Unit> Item2 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item2;
                }
            }
        }
        [System.Diagnostics.DebuggerTypeProxy(typeof(LangWindow.DebugWindowUIItem.LabelDebugView))]
        [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [Serializable]
        [System.Runtime.CompilerServices.SpecialName]
        public class Label : LangWindow.DebugWindowUIItem {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly string item;
            [System.Diagnostics.DebuggerNonUserCode]
            internal Label(string item) : base(3) {
                this.item = item;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public string Item {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item;
                }
            }
        }
        [System.Diagnostics.DebuggerTypeProxy(typeof(LangWindow.DebugWindowUIItem.DynamicLabelDebugView))]
        [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [Serializable]
        [System.Runtime.CompilerServices.SpecialName]
        public class DynamicLabel : LangWindow.DebugWindowUIItem {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly IObservable<string> item;
            [System.Diagnostics.DebuggerNonUserCode]
            internal DynamicLabel(IObservable<string> item) : base(4) {
                this.item = item;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public IObservable<string> Item {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this.item;
                }
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal class ComboBoxDebugView {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal DebugWindowUIItem.ComboBox _obj;
            [System.Diagnostics.DebuggerNonUserCode]
            public ComboBoxDebugView(DebugWindowUIItem.ComboBox obj) {
                this._obj = obj;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public string Item1 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item1;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 1)]
            [System.Diagnostics.DebuggerNonUserCode]
            public FSharpList<Tuple<string, string>> Item2 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item2;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 2)]
            [System.Diagnostics.DebuggerNonUserCode]
            public FSharpFunc<string, Unit> Item3 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item3;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 3)]
            [System.Diagnostics.DebuggerNonUserCode]
            public IObservable<string> Item4 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item4;
                }
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal class CheckBoxDebugView {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal DebugWindowUIItem.CheckBox _obj;
            [System.Diagnostics.DebuggerNonUserCode]
            public CheckBoxDebugView(DebugWindowUIItem.CheckBox obj) {
                this._obj = obj;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public string Item1 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item1;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 1)]
            [System.Diagnostics.DebuggerNonUserCode]
            public FSharpFunc<bool, Unit> Item2 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item2;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 2)]
            [System.Diagnostics.DebuggerNonUserCode]
            public IObservable<bool> Item3 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item3;
                }
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal class ButtonDebugView {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal DebugWindowUIItem.Button _obj;
            [System.Diagnostics.DebuggerNonUserCode]
            public ButtonDebugView(DebugWindowUIItem.Button obj) {
                this._obj = obj;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public string Item1 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item1;
                }
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 1)]
            [System.Diagnostics.DebuggerNonUserCode]
            public FSharpFunc<Unit, Unit> Item2 {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item2;
                }
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal class LabelDebugView {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal DebugWindowUIItem.Label _obj;
            [System.Diagnostics.DebuggerNonUserCode]
            public LabelDebugView(DebugWindowUIItem.Label obj) {
                this._obj = obj;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public string Item {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item;
                }
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal class DynamicLabelDebugView {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal DebugWindowUIItem.DynamicLabel _obj;
            [System.Diagnostics.DebuggerNonUserCode]
            public DynamicLabelDebugView(DebugWindowUIItem.DynamicLabel obj) {
                this._obj = obj;
            }
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
            [System.Diagnostics.DebuggerNonUserCode]
            public IObservable<string> Item {
                [System.Diagnostics.DebuggerNonUserCode]
                get {
                    return this._obj.item;
                }
            }
        }
    }
    [Serializable]
    internal sealed class LangCaseMapper : FSharpFunc<UnionCaseInfo, Tuple<string, ViewModel.Lang>> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal LangCaseMapper() {
        }
        public override Tuple<string, ViewModel.Lang> Invoke(UnionCaseInfo uc) {
            return new Tuple<string, ViewModel.Lang>(uc.Name, LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<ViewModel.Lang>(FSharpValue.MakeUnion(uc, new object[0], (FSharpOption<System.Reflection.BindingFlags>)null)));
        }
        /// <summary>
        /// Shared instance: the mapper keeps no state, so one object serves every call. The same
        /// holds for each Instance field below.
        /// </summary>
        internal static readonly LangWindow.LangCaseMapper Instance = new LangWindow.LangCaseMapper();
    }
    [Serializable]
    internal sealed class LangNameToPair : FSharpFunc<Tuple<string, ViewModel.Lang>, Tuple<string, string>> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal LangNameToPair() {
        }
        public override Tuple<string, string> Invoke(Tuple<string, ViewModel.Lang> tupledArg) {
            string str = tupledArg.Item1;
            return new Tuple<string, string>(str, str);
        }
        internal static readonly LangWindow.LangNameToPair Instance = new LangWindow.LangNameToPair();
    }
    [Serializable]
    internal sealed class LangSelectionSetter : FSharpFunc<string, Unit> {
        public BehaviorSubject<ViewModel.Lang> lang;
        public FSharpMap<string, ViewModel.Lang> langsMap;
        [System.Diagnostics.DebuggerNonUserCode]
        internal LangSelectionSetter(BehaviorSubject<ViewModel.Lang> lang, FSharpMap<string, ViewModel.Lang> langsMap) {
            this.lang = lang;
            this.langsMap = langsMap;
        }
        public override Unit Invoke(string v) {
            // FSharpMap's indexer throws KeyNotFoundException when v is not a key, so v must be
            // one of the names the map was built from.
            ViewModel.Lang selected = this.langsMap[v];
            this.lang.OnNext(selected);
            // Returning null is how F# unit is represented, and every unit-returning Invoke in
            // this file follows this convention.
            return null;
        }
    }
    [Serializable]
    internal sealed class LangEqualityPredicate : OptimizedClosures.FSharpFunc<string, ViewModel.Lang, bool> {
        public ViewModel.Lang TargetLang;
        [System.Diagnostics.DebuggerNonUserCode]
        internal LangEqualityPredicate(ViewModel.Lang targetLang) {
            this.TargetLang = targetLang;
        }
        public override bool Invoke(string key, ViewModel.Lang a) {
            return a.Equals(this.TargetLang, LanguagePrimitives.GenericEqualityComparer);
        }
    }
    [Serializable]
    internal sealed class LangKeyFinder : FSharpFunc<ViewModel.Lang, string> {
        public FSharpMap<string, ViewModel.Lang> langsMap;
        [System.Diagnostics.DebuggerNonUserCode]
        internal LangKeyFinder(FSharpMap<string, ViewModel.Lang> langsMap) {
            this.langsMap = langsMap;
        }
        public override string Invoke(ViewModel.Lang l) {
            FSharpMap<string, ViewModel.Lang> langsMap = this.langsMap;
            // findKey walks the map in key order and returns the first key whose value matches. If
            // two names map to equal Lang values, the earlier key wins, and a Lang that is not in
            // the map makes findKey throw KeyNotFoundException.
            return Microsoft.FSharp.Collections.MapModule.FindKey<string, ViewModel.Lang>(new LangEqualityPredicate(l), langsMap);
        }
    }
    [Serializable]
    internal sealed class ScaleToStringPair : FSharpFunc<double, Tuple<string, string>> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ScaleToStringPair() {
        }
        public override Tuple<string, string> Invoke(double i) {
            string str = i.ToString(null, CultureInfo.InvariantCulture);
            return new Tuple<string, string>(str, i.ToString(null, CultureInfo.InvariantCulture));
        }
        internal static readonly LangWindow.ScaleToStringPair Instance = new LangWindow.ScaleToStringPair();
    }
    [Serializable]
    internal sealed class StringToDoubleParser : FSharpFunc<string, double> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal StringToDoubleParser() {
        }
        public override double Invoke(string text) {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
        internal static readonly LangWindow.StringToDoubleParser Instance = new LangWindow.StringToDoubleParser();
    }
    [Serializable]
    internal sealed class ScaleValuePusher : FSharpFunc<double, Unit> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public BehaviorSubject<double> objectArg;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ScaleValuePusher(BehaviorSubject<double> objectArg) {
            this.objectArg = objectArg;
        }
        public override Unit Invoke(double value) {
            this.objectArg.OnNext(value);
            return null;
        }
    }
    [Serializable]
    internal sealed class ScaleTextHandler : FSharpFunc<string, Unit> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<string, double> func1;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<double, Unit> func2;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ScaleTextHandler(FSharpFunc<string, double> func1, FSharpFunc<double, Unit> func2) {
            this.func1 = func1;
            this.func2 = func2;
        }
        public override Unit Invoke(string x) {
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }
    [Serializable]
    internal sealed class ScaleMatchPredicate : FSharpFunc<Tuple<string, string>, bool> {
        public double scale;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ScaleMatchPredicate(double scale) {
            this.scale = scale;
        }
        public override bool Invoke(Tuple<string, string> tupledArg) {
            string v = tupledArg.Item2;
            return string.Equals(v, this.scale.ToString(null, CultureInfo.InvariantCulture));
        }
    }
    [Serializable]
    internal sealed class SecondItemSelector : FSharpFunc<Tuple<string, string>, string> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal SecondItemSelector() {
        }
        public override string Invoke(Tuple<string, string> tupledArg) {
            string v = tupledArg.Item2;
            return v;
        }
        internal static readonly LangWindow.SecondItemSelector Instance = new LangWindow.SecondItemSelector();
    }
    [Serializable]
    internal sealed class ScaleLabelLookup : FSharpFunc<double, string> {
        public FSharpList<Tuple<string, string>> scales;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ScaleLabelLookup(FSharpList<Tuple<string, string>> scales) {
            this.scales = scales;
        }
        public override string Invoke(double scale) {
            FSharpList<Tuple<string, string>> scales = this.scales;
            Tuple<string, string> tuple = ListModule.Find<Tuple<string, string>>(new ScaleMatchPredicate(scale), scales);
            return LangWindow.SecondItemSelector.Instance.Invoke(tuple);
        }
    }
    [Serializable]
    internal sealed class StringFuncWrapper : FSharpFunc<string, string> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> Inner;
        [System.Diagnostics.DebuggerNonUserCode]
        internal StringFuncWrapper(FSharpFunc<string, string> inner) {
            this.Inner = inner;
        }
        public override string Invoke(string value) {
            return this.Inner.Invoke(value);
        }
    }
    [Serializable]
    internal sealed class BoolLabelProvider : FSharpFunc<bool, string> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, string> Formatter;
        [System.Diagnostics.DebuggerNonUserCode]
        internal BoolLabelProvider(FSharpFunc<bool, string> formatter) {
            this.Formatter = formatter;
        }
        public override string Invoke(bool value) {
            return this.Formatter.Invoke(value);
        }
    }
    [Serializable]
    internal sealed class BoolLabelFormatter : FSharpFunc<bool, string> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, string> Formatter;
        [System.Diagnostics.DebuggerNonUserCode]
        internal BoolLabelFormatter(FSharpFunc<bool, string> formatter) {
            this.Formatter = formatter;
        }
        public override string Invoke(bool value) {
            return this.Formatter.Invoke(value);
        }
    }
    [Serializable]
    internal sealed class ActivateOffHandler : FSharpFunc<Unit, Unit> {
        public FSharpFunc<bool, Unit> activate;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ActivateOffHandler(FSharpFunc<bool, Unit> activate) {
            this.activate = activate;
        }
        public override Unit Invoke(Unit unitVar0) {
            return this.activate.Invoke(false);
        }
    }
    [Serializable]
    internal sealed class ActivateOnHandler : FSharpFunc<Unit, Unit> {
        public FSharpFunc<bool, Unit> activate;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ActivateOnHandler(FSharpFunc<bool, Unit> activate) {
            this.activate = activate;
        }
        public override Unit Invoke(Unit unitVar0) {
            return this.activate.Invoke(true);
        }
    }
    [Serializable]
    internal sealed class UnitSubjectPusher : FSharpFunc<Unit, Unit> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public Subject<Unit> objectArg;
        [System.Diagnostics.DebuggerNonUserCode]
        internal UnitSubjectPusher(Subject<Unit> objectArg) {
            this.objectArg = objectArg;
        }
        public override Unit Invoke(Unit value) {
            this.objectArg.OnNext(value);
            return null;
        }
    }
    [Serializable]
    internal sealed class ComboSelectionPusher : FSharpFunc<string, Unit> {
        public CrossPlatformUI.ComboBox comboBox;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ComboSelectionPusher(CrossPlatformUI.ComboBox comboBox) {
            this.comboBox = comboBox;
        }
        public override Unit Invoke(string v) {
            this.comboBox.value.OnNext(FSharpOption<string>.Some(v));
            return null;
        }
    }
    [Serializable]
    internal sealed class OptionalValueSetter : FSharpFunc<FSharpOption<string>, Unit> {
        public FSharpFunc<string, Unit> setValue;
        [System.Diagnostics.DebuggerNonUserCode]
        internal OptionalValueSetter(FSharpFunc<string, Unit> setValue) {
            this.setValue = setValue;
        }
        public override Unit Invoke(FSharpOption<string> v) {
            if ((object)v != null) {
                return this.setValue.Invoke(v.Value);
            }
            return null;
        }
    }
    [Serializable]
    internal sealed class BoolLabelInvoker : FSharpFunc<bool, string> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, string> Formatter;
        [System.Diagnostics.DebuggerNonUserCode]
        internal BoolLabelInvoker(FSharpFunc<bool, string> formatter) {
            this.Formatter = formatter;
        }
        public override string Invoke(bool value) {
            return this.Formatter.Invoke(value);
        }
    }
    [Serializable]
    internal sealed class LabelFormatCurried : FSharpFunc<string, FSharpFunc<bool, string>> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<bool, string>> Inner;
        [System.Diagnostics.DebuggerNonUserCode]
        internal LabelFormatCurried(FSharpFunc<string, FSharpFunc<bool, string>> inner) {
            this.Inner = inner;
        }
        public override FSharpFunc<bool, string> Invoke(string value) {
            FSharpFunc<bool, string> formatter = this.Inner.Invoke(value);
            return new LangWindow.BoolLabelInvoker(formatter);
        }
    }
    [Serializable]
    internal sealed class CheckBoxTextUpdater : FSharpFunc<bool, Unit> {
        public string name;
        public CrossPlatformUI.TextBlock textBlock;
        [System.Diagnostics.DebuggerNonUserCode]
        internal CheckBoxTextUpdater(string name, CrossPlatformUI.TextBlock textBlock) {
            this.name = name;
            this.textBlock = textBlock;
        }
        public override Unit Invoke(bool v) {
            BehaviorSubject<string> text = this.textBlock.text;
            // The format is rebuilt on every call; the result takes the name first and then the
            // flag.
            FSharpFunc<string, FSharpFunc<bool, string>> format = Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, FSharpFunc<bool, string>>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<bool, string>>, Microsoft.FSharp.Core.Unit, string, string, System.Tuple<string, bool>>("%s: %b"));
            text.OnNext(FSharpFunc<string, bool>.InvokeFast<string>(new LangWindow.LabelFormatCurried(format), this.name, v));
            return null;
        }
    }
    [Serializable]
    internal sealed class CurrentValueSetter : FSharpFunc<bool, Unit> {
        public FSharpRef<bool> curValue;
        [System.Diagnostics.DebuggerNonUserCode]
        internal CurrentValueSetter(FSharpRef<bool> curValue) {
            this.curValue = curValue;
        }
        public override Unit Invoke(bool v) {
            Microsoft.FSharp.Core.Operators.op_ColonEquals<bool>(this.curValue, v);
            return null;
        }
    }
    [Serializable]
    internal sealed class ColorOptionWrapper : FSharpFunc<CrossPlatformUI.Color, FSharpOption<CrossPlatformUI.Color>> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ColorOptionWrapper() {
        }
        public override FSharpOption<CrossPlatformUI.Color> Invoke(CrossPlatformUI.Color color) {
            return Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(color);
        }
        internal static readonly LangWindow.ColorOptionWrapper Instance = new LangWindow.ColorOptionWrapper();
    }
    [Serializable]
    internal sealed class ButtonStateColorUpdater<Key, NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Unit> {
        public CrossPlatformUI.Container<Key, NativeBitmapImage> container;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ButtonStateColorUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> container) {
            this.container = container;
        }
        public override Unit Invoke(UIUtils.ButtonState state) {
            BehaviorSubject<FSharpOption<CrossPlatformUI.Color>> background = this.container.background;
            CrossPlatformUI.Color color;
            switch (state.Tag) {
                case 0:
                    color = CrossPlatformUI.Colors.white;
                    break;
                case 1:
                    color = CrossPlatformUI.Colors.darkGray;
                    break;
                default:
                    color = CrossPlatformUI.Colors.red;
                    break;
            }
            background.OnNext(LangWindow.ColorOptionWrapper.Instance.Invoke(color));
            return null;
        }
    }
    [Serializable]
    internal sealed class CheckToggleHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        public FSharpFunc<bool, Unit> setValue;
        public FSharpRef<bool> curValue;
        [System.Diagnostics.DebuggerNonUserCode]
        internal CheckToggleHandler(FSharpFunc<bool, Unit> setValue, FSharpRef<bool> curValue) {
            this.setValue = setValue;
            this.curValue = curValue;
        }
        public override Unit Invoke(CrossPlatformUI.MouseArgs args) {
            return this.setValue.Invoke(!Microsoft.FSharp.Core.Operators.op_Dereference<bool>(this.curValue));
        }
    }
    [Serializable]
    internal sealed class NoOpMouseHandler : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal NoOpMouseHandler() {
        }
        public override Unit Invoke(CrossPlatformUI.MouseArgs args) {
            return null;
        }
        internal static readonly LangWindow.NoOpMouseHandler Instance = new LangWindow.NoOpMouseHandler();
    }
    [Serializable]
    internal sealed class MouseHandlerChain : FSharpFunc<CrossPlatformUI.MouseArgs, Unit> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, Unit> func2;
        [System.Diagnostics.DebuggerNonUserCode]
        internal MouseHandlerChain(FSharpFunc<CrossPlatformUI.MouseArgs, Unit> func1, FSharpFunc<Unit, Unit> func2) {
            this.func1 = func1;
            this.func2 = func2;
        }
        public override Unit Invoke(CrossPlatformUI.MouseArgs x) {
            return this.func2.Invoke(this.func1.Invoke(x));
        }
    }
    [Serializable]
    internal sealed class ColorOptionBoxer : FSharpFunc<CrossPlatformUI.Color, FSharpOption<CrossPlatformUI.Color>> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ColorOptionBoxer() {
        }
        public override FSharpOption<CrossPlatformUI.Color> Invoke(CrossPlatformUI.Color color) {
            return Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(color);
        }
        internal static readonly LangWindow.ColorOptionBoxer Instance = new LangWindow.ColorOptionBoxer();
    }
    [Serializable]
    internal sealed class ButtonStateBackgroundUpdater<Key, NativeBitmapImage> : FSharpFunc<UIUtils.ButtonState, Unit> {
        public CrossPlatformUI.Container<Key, NativeBitmapImage> container;
        [System.Diagnostics.DebuggerNonUserCode]
        internal ButtonStateBackgroundUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> container) {
            this.container = container;
        }
        public override Unit Invoke(UIUtils.ButtonState state) {
            BehaviorSubject<FSharpOption<CrossPlatformUI.Color>> background = this.container.background;
            CrossPlatformUI.Color color;
            switch (state.Tag) {
                case 0:
                    color = CrossPlatformUI.Colors.white;
                    break;
                case 1:
                    color = CrossPlatformUI.Colors.darkGray;
                    break;
                default:
                    color = CrossPlatformUI.Colors.red;
                    break;
            }
            background.OnNext(LangWindow.ColorOptionBoxer.Instance.Invoke(color));
            return null;
        }
    }
    [Serializable]
    internal sealed class TextBlockUpdater : FSharpFunc<string, Unit> {
        public CrossPlatformUI.TextBlock textBlock;
        [System.Diagnostics.DebuggerNonUserCode]
        internal TextBlockUpdater(CrossPlatformUI.TextBlock textBlock) {
            this.textBlock = textBlock;
        }
        public override Unit Invoke(string v) {
            this.textBlock.text.OnNext(v);
            return null;
        }
    }
    [Serializable]
    internal sealed class DebugItemContentBuilder<Key, NativeBitmapImage> : OptimizedClosures.FSharpFunc<int, DebugWindowUIItem, CrossPlatformUI.Content<Key, NativeBitmapImage>> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal DebugItemContentBuilder() {
        }
        public override CrossPlatformUI.Content<Key, NativeBitmapImage> Invoke(int i, DebugWindowUIItem item) {
            // Each row gets its own container, so its mouse events and button state apply to that
            // row alone.
            CrossPlatformUI.Container<Key, NativeBitmapImage> container = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
            container.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
            container.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
            // The fixed 30 by 165 size and the top-left alignment keep rows from stretching with
            // the window.
            container.height.OnNext(Microsoft.FSharp.Core.FSharpOption<double>.Some(30));
            container.width.OnNext(Microsoft.FSharp.Core.FSharpOption<double>.Some(165));
            // The second margin value is i * 30, matching the 30-unit height, so rows stack
            // without gaps: row 0 sits at 0 and row 3 at 90. The index passed in therefore sets
            // the layout order, and two items given the same index overlap.
            container.margin.OnNext(new Tuple<double, double, double, double>(0, (i * 30), 0, 0));
            // Tags 0 to 3 have their own branches; any other tag is cast to DynamicLabel, the
            // fifth case.
            switch (item.Tag) {
                case 0:
                    {
                        DebugWindowUIItem.ComboBox comboBoxItem = (DebugWindowUIItem.ComboBox)item;
                        FSharpList<Tuple<string, string>> items = comboBoxItem.item2;
                        FSharpFunc<string, Unit> setValue = comboBoxItem.item3;
                        IObservable<string> value = comboBoxItem.item4;
                        CrossPlatformUI.ComboBox comboBox = CrossPlatformUI.createNewComboBox();
                        // The item list is pushed once here; nothing in this branch updates it
                        // later.
                        comboBox.items.OnNext(items);
                        // Only changed values from the source reach the combo box. Each pushed
                        // value also flows back through comboBox.value to setValue, so the filter
                        // keeps a source that re-emits when set from pushing the same value again.
                        IObservable<string> distinctValue = FSharp.Control.Reactive.ObservableModule.distinctUntilChanged<string>(value);
                        EpicPenCommonUtils.Utils.robustSubscribe<string>(new LangWindow.ComboSelectionPusher(comboBox), distinctValue);
                        // User selections arrive on comboBox.value as options; OptionalValueSetter
                        // drops None and forwards the chosen string.
                        EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<string>>(new LangWindow.OptionalValueSetter(setValue), comboBox.value);
                        return CrossPlatformUI.Content<Key, NativeBitmapImage>.NewComboBox(container, comboBox);
                    }
                case 1:
                    {
                        DebugWindowUIItem.CheckBox checkBox = (DebugWindowUIItem.CheckBox)item;
                        FSharpFunc<bool, Unit> setValue = checkBox.item2;
                        string name = checkBox.item1;
                        IObservable<bool> isChecked = checkBox.item3;
                        CrossPlatformUI.TextBlock textBlock = CrossPlatformUI.createNewTextBlock();
                        // The text follows every state value, not only changes, because this
                        // subscription uses the unfiltered isChecked.
                        EpicPenCommonUtils.Utils.robustSubscribe<bool>(new LangWindow.CheckBoxTextUpdater(name, textBlock), isChecked);
                        // Starts false, so a click before the first state report requests true.
                        FSharpRef<bool> curValue = Microsoft.FSharp.Core.Operators.Ref<bool>(false);
                        IObservable<bool> distinctChecked = FSharp.Control.Reactive.ObservableModule.distinctUntilChanged<bool>(isChecked);
                        EpicPenCommonUtils.Utils.robustSubscribe<bool>(new LangWindow.CurrentValueSetter(curValue), distinctChecked);
                        // Derives a button-state stream from the container's pointer activity;
                        // here it only colours the background.
                        BehaviorSubject<UIUtils.ButtonState> buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(container);
                        EpicPenCommonUtils.Utils.robustSubscribe<UIUtils.ButtonState>(new LangWindow.ButtonStateColorUpdater<Key, NativeBitmapImage>(container), buttonState);
                        // A mouse-up anywhere on the row toggles it; the row is a text block with
                        // state colours, not a native check box.
                        EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new LangWindow.CheckToggleHandler(setValue, curValue), container.mouseUp);
                        return CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container, textBlock);
                    }
                case 2:
                    {
                        DebugWindowUIItem.Button button = (DebugWindowUIItem.Button)item;
                        FSharpFunc<Unit, Unit> onClick = button.item2;
                        string name = button.item1;
                        CrossPlatformUI.TextBlock textBlock = CrossPlatformUI.createNewTextBlock();
                        // The caption is static, centred and bold so that the text block reads as
                        // a button.
                        textBlock.text.OnNext(name);
                        textBlock.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Centre);
                        textBlock.fontWeight.OnNext(CrossPlatformUI.FontWeight.Bold);
                        // The click function runs once per mouse-up over the container; the mouse
                        // arguments are discarded on the way.
                        FSharpFunc<CrossPlatformUI.MouseArgs, Unit> onNext = new LangWindow.MouseHandlerChain(LangWindow.NoOpMouseHandler.Instance, onClick);
                        EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(onNext, container.mouseUp);
                        BehaviorSubject<UIUtils.ButtonState> buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(container);
                        EpicPenCommonUtils.Utils.robustSubscribe<UIUtils.ButtonState>(new LangWindow.ButtonStateBackgroundUpdater<Key, NativeBitmapImage>(container), buttonState);
                        return CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container, textBlock);
                    }
                case 3:
                    {
                        DebugWindowUIItem.Label label = (DebugWindowUIItem.Label)item;
                        string name = label.item;
                        CrossPlatformUI.TextBlock textBlock = CrossPlatformUI.createNewTextBlock();
                        // A Label row only sets its text once and adds no subscriptions or mouse
                        // handling.
                        textBlock.text.OnNext(name);
                        return CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container, textBlock);
                    }
                default:
                    {
                        DebugWindowUIItem.DynamicLabel dynamicLabel = (DebugWindowUIItem.DynamicLabel)item;
                        IObservable<string> value = dynamicLabel.item;
                        CrossPlatformUI.TextBlock textBlock = CrossPlatformUI.createNewTextBlock();
                        // Subscribes through subscribeOnThread rather than robustSubscribe; the
                        // text block's text is set here only when the observable emits.
                        EpicPenCommonUtils.Utils.subscribeOnThread<string>(new LangWindow.TextBlockUpdater(textBlock), value);
                        return CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container, textBlock);
                    }
            }
        }
        /// <summary>
        /// Shared instance for each Key and NativeBitmapImage pair; being a static field of a
        /// generic class, it exists once per type instantiation.
        /// </summary>
        internal static readonly LangWindow.DebugItemContentBuilder<Key, NativeBitmapImage> Instance = new LangWindow.DebugItemContentBuilder<Key, NativeBitmapImage>();
    }
}
