/*
 * Defines a two-case row button type, which holds either a slide menu or a normal button, and a
 * record that wraps one such button. It also defines small function objects that F# code can call
 * as FSharpFunc values or as mouse handlers. Most of these push values into reactive subjects: a
 * Container's height, visibility and margin, the pressed or hovered button kind, and a cleared
 * showProToolMarketingIndexValue. The rest are pure mappers and predicates over text, options,
 * booleans and buttons, plus one that picks a slide menu position from edge distances. Stateless
 * ones share one static instance, and the others capture their inputs through their constructors.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;

/// <summary>
/// The ToolbarButtonUtils.
/// </summary>
public static partial class ToolbarButtonUtils
{
    /// <summary>
    /// A row button
    /// </summary>
    [Serializable()]
    [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    public abstract class RowButton<Key, NativeBitmapImage>
    {
        ///new
        public static RowButton<Key, NativeBitmapImage> NewSlideMenu(SlideMenu<Key, NativeBitmapImage> item) => new SlideMenu(item);

        /// <summary>
        /// Checks if the button represents a slide menu.
        /// </summary>
        public bool IsSlideMenu => this is SlideMenu;

        /// new
        public static RowButton<Key, NativeBitmapImage> NewNormalButton(Button<Key, NativeBitmapImage> item) => new NormalButton(item);

        /// <summary>
        /// Checks if the button represents a button.
        /// </summary>
        public bool IsNormalButton => this is NormalButton;

        /// <summary>
        /// Returns the tag of the case the button represents.
        /// </summary>
        public int Tag => this is NormalButton ? 1 : 0;

        /// <summary>
        /// Returns a string representing the button.
        /// </summary>
        public override string ToString() => Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<RowButton<Key, NativeBitmapImage>, string>, Microsoft.FSharp.Core.Unit, string, string, RowButton<Key, NativeBitmapImage>>("%+A")).Invoke(this);

        /// <summary>
        /// The SlideMenu value.
        /// </summary>
        [Serializable()]
        [System.Runtime.CompilerServices.SpecialName()]
        [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [System.Diagnostics.DebuggerTypeProxy(typeof(RowButton<,>.SlideMenuDebugView))]
        public class SlideMenu : RowButton<Key, NativeBitmapImage>
        {
            /// <summary>
            /// Tells the trimmer to keep the fields and properties of RowButton&lt;,&gt; whenever
            /// this constructor is kept. The F# %A formatting used by ToString finds them through
            /// reflection.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.DynamicDependency(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | 
                                                               System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | 
                                                               System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | 
                                                               System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, 
                                                               typeof(RowButton<,>)) ]
            internal SlideMenu(SlideMenu<Key, NativeBitmapImage> item) { 
                // No null check is made, so the item is stored exactly as given and Item returns
                // it unchanged.
                this.item = item;
            }

            /// <summary>
            /// Hidden from the debugger because Item and SlideMenuDebugView already show the same
            /// value.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly SlideMenu<Key, NativeBitmapImage> item;

            /// <summary>
            /// The Item value.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
            public SlideMenu<Key, NativeBitmapImage> Item => this.item;
        }

        /// <summary>
        /// The NormalButton value.
        /// </summary>
        [Serializable()]
        [System.Runtime.CompilerServices.SpecialName()]
        [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [System.Diagnostics.DebuggerTypeProxy(typeof(RowButton<,>.NormalButtonDebugView))]
        public class NormalButton : RowButton<Key, NativeBitmapImage>
        {
            /// <summary>
            /// Same trimming rule as the SlideMenu constructor, so %A printing still sees this
            /// case's members.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.DynamicDependency(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | 
                                                               System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | 
                                                               System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | 
                                                               System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, 
                                                               typeof(RowButton<,>)) ]
            internal NormalButton(Button<Key, NativeBitmapImage> item) {
                // Stored as given with no null check; Item exposes it unchanged.
                this.item = item;
            }

            /// <summary>
            /// Hidden because Item and NormalButtonDebugView already show this value.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly Button<Key, NativeBitmapImage> item;

            /// <summary>
            /// The Item value.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
            public Button<Key, NativeBitmapImage> Item => this.item;
        }

        /// <summary>
        /// Debugger view of a slide menu case.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        internal class SlideMenuDebugView
        {
            /// <summary>
            /// Hidden so the debugger lists only Item and not the wrapped case object again.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal SlideMenu _obj;

            /// <summary>
            /// The debugger builds this view from the SlideMenu instance it is showing, as named by
            /// that class's DebuggerTypeProxy attribute.
            /// </summary>
            public SlideMenuDebugView(SlideMenu obj) {
                this._obj = obj;
            }

            /// <summary>
            /// Reads the internal field directly, so it shows the same value as SlideMenu.Item.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
            public SlideMenu<Key, NativeBitmapImage> Item => this._obj.item;
        }

        /// <summary>
        /// Debugger view of a normal button case.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        internal class NormalButtonDebugView
        {
            /// <summary>
            /// Hidden so the debugger shows only Item for a normal button.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal NormalButton _obj;

            /// <summary>
            /// Built by the debugger from the NormalButton being inspected, per the
            /// DebuggerTypeProxy attribute on NormalButton.
            /// </summary>
            public NormalButtonDebugView(NormalButton obj) {
                this._obj = obj;
            }

            /// <summary>
            /// Reads the internal field directly, matching NormalButton.Item.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
            public Button<Key, NativeBitmapImage> Item => this._obj.item;
        }

        /// <summary>
        /// Internal, so code outside the assembly cannot derive new cases and must use NewSlideMenu
        /// or NewNormalButton. Tag maps NormalButton to 1 and any other instance to 0.
        /// </summary>
        internal RowButton() { }

        /// <summary>
        /// Called by the DebuggerDisplay attributes on this type and its cases. It uses F#
        /// structured printing with a different format string than ToString.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        [System.Diagnostics.DebuggerNonUserCode()]
        internal object __DebugDisplay() => Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<RowButton<Key, NativeBitmapImage>, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
    }

    /// <summary>
    /// The RowButtonInfo value.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
    [Serializable()]
    public sealed class RowButtonInfo <Key, NativeBitmapImage> 
    {
        /// <summary>
        /// Holds the wrapped button; Button returns it unchanged.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RowButton<Key, NativeBitmapImage> rowButton;

        /// <summary>
        /// Keeps RowButtonInfo's fields and properties when trimming so that ToString's %A printing
        /// can reflect over them.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.DynamicDependency(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields|
                                                           System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields|
                                                           System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties |
                                                           System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties, 
                                                           typeof(RowButtonInfo<,>)) ]
        public RowButtonInfo(RowButton<Key,NativeBitmapImage> button) => this.rowButton = button;

        /// <summary>
        /// The Button value.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public RowButton<Key,NativeBitmapImage> Button => this.rowButton;

        /// <summary>
        /// Returns a string representing the button.
        /// </summary>
        public override string ToString() => Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<RowButtonInfo<Key, NativeBitmapImage>, string>, Microsoft.FSharp.Core.Unit, string, string, RowButtonInfo<Key, NativeBitmapImage>>("%+A")).Invoke(this);
    }        
    /// <summary>
    /// Converts string into lower case.
    /// </summary>
    [Serializable()]
    internal sealed class LowerCaseConverter : FSharpFunc<string, string> {
        /// <summary>
        /// Uses the current culture's casing rules; a null string throws NullReferenceException.
        /// </summary>
        public override string Invoke(string str) => str.ToLower();

        /// <summary>
        /// Stateless, so LowerCaseInstance is the one shared instance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal LowerCaseConverter() { }

        /// <summary>
        /// Shared instance for callers that need lower-casing as an F# function value.
        /// </summary>
        internal static readonly ToolbarButtonUtils.LowerCaseConverter LowerCaseInstance = new ToolbarButtonUtils.LowerCaseConverter();
    }

    /// <summary>
    /// Selects the string for a language from a list of
    /// language and string pairs.
    /// </summary>
    [Serializable()]
    internal sealed class LocalizedTextSelector : FSharpFunc<ViewModel.Lang, string> {
        ///str
        public FSharpList<Tuple<ViewModel.Lang, string>> str;

        /// <summary>
        /// Captures the language and text pairs for later lookups.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal LocalizedTextSelector(FSharpList<Tuple<ViewModel.Lang, string>> str) { 
            // The list is kept as given, and each Invoke passes the whole list again, so the
            // lookup runs on every call.
            this.str = str;
        }

        /// <summary>
        /// Delegates the choice of entry to UIStrings.getString with the requested language and the
        /// stored pairs.
        /// </summary>
        public override string Invoke(ViewModel.Lang l) => 
            UIStrings.getString(l, this.str);
    }

    /// <summary>
    /// Returns the text together with the key as an option,
    /// which holds a value only when the flag is set.
    /// </summary>
    [Serializable()]
    internal sealed class TextWithOptionalSelector : FSharpFunc<System.Tuple<string, Tuple<bool, string>>, System.Tuple<string, FSharpOption<string>>> {
        /// <summary>
        /// Reorders the input so the text comes first and the key becomes an optional second part.
        /// </summary>
        public override Tuple<string, FSharpOption<string>> Invoke(Tuple<string, Tuple<bool, string>> tupledArg) {
            // First element of the input is the key.
            string key = tupledArg.Item1;
            // The flag decides whether the key is kept.
            bool hasOption = tupledArg.Item2.Item1;
            // The text that is returned first.
            string text = tupledArg.Item2.Item2;
            // For example, ("k", (true, "Text")) gives ("Text", Some "k") and ("k", (false,
            // "Text")) gives ("Text", None), since null is F#'s None.
            return new Tuple<string, FSharpOption<string>>(text, hasOption ? FSharpOption<string>.Some(key) : null);
        }

        /// <summary>
        /// Stateless, so one shared instance is enough.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal TextWithOptionalSelector() { }

        /// <summary>
        /// Shared instance used wherever this mapping is passed as a function value.
        /// </summary>
        internal static readonly TextWithOptionalSelector TextWithOptionalSelectorInstance = new TextWithOptionalSelector();
    }

    /// <summary>
    /// Returns a Tuple of string and option.
    /// </summary>
    [Serializable()]
    internal sealed class TextWithoutOptionWrapper : FSharpFunc<string, Tuple<string, FSharpOption<string>>> {
        /// <summary>
        /// Pairs the text with None, so plain text matches the (text, option) shape that
        /// TextWithOptionalSelector produces.
        /// </summary>
        public override Tuple<string, FSharpOption<string>> Invoke(string str) => 
            new Tuple<string, FSharpOption<string>>(str, null);

        /// <summary>
        /// Stateless; use TextWithoutOptionWrapperInstance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal TextWithoutOptionWrapper() { }

        /// <summary>
        /// Shared instance of the wrapper.
        /// </summary>
        internal static readonly TextWithoutOptionWrapper TextWithoutOptionWrapperInstance = new TextWithoutOptionWrapper();
    }

    /// <summary>
    /// Sets the height of the grid.
    /// </summary>
    [Serializable()]
    internal sealed class GridHeightSetter<Key, NativeBitmapImage> : FSharpFunc<double, Unit> {
        /// <summary>
        /// The grid.
        /// </summary>
        public Container<Key, NativeBitmapImage> grid;

        /// <summary>
        /// Captures the container whose height subject receives values.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal GridHeightSetter(Container<Key, NativeBitmapImage> grid) {
            // The container is held by reference, so later Invoke calls affect that same
            // container.
            this.grid = grid;
        }

        /// <summary>
        /// Pushes the given height into the grid's height stream.
        /// </summary>
        public override Unit Invoke(double height) {
            // Wrapped in Some so that subscribers can tell a set height apart from None.
            grid.height.OnNext(FSharpOption<double>.Some(height));
            // Returns null, which is how F# represents unit.
            return null;
        }
    }

    /// <summary>
    /// Sets the visibility of the grid.
    /// </summary>
    [Serializable()]
    internal sealed class GridVisibilitySetter<Key, NativeBitmapImage> : FSharpFunc<bool, Unit> {
        /// <summary>
        /// The grid.
        /// </summary>
        public Container<Key, NativeBitmapImage> grid;

        /// <summary>
        /// Captures the container whose visible subject is driven.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal GridVisibilitySetter(Container<Key, NativeBitmapImage> grid) {
            // Held by reference for every later Invoke.
            this.grid = grid;
        }

        /// <summary>
        /// The argument means hide, which is the opposite of the visible stream.
        /// </summary>
        public override Unit Invoke(bool shouldHide) {
            // Inverted, so Invoke(true) pushes false to visible and Invoke(false) pushes true.
            this.grid.visible.OnNext(shouldHide ? false : true);
            // Unit result, represented as null.
            return null;
        }
    }

    /// <summary>
    /// Sets the margin of the grid.
    /// </summary>
    [Serializable()]
    internal sealed class GridMarginSetter<Key, NativeBitmapImage> : FSharpFunc<double, Unit> {
        /// <summary>
        /// The grid.
        /// </summary>
        public Container<Key, NativeBitmapImage> grid;

        /// <summary>
        /// Captures the container whose margin subject is driven.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal GridMarginSetter(Container<Key, NativeBitmapImage> grid) {
            // Held by reference for later Invoke calls.
            this.grid = grid;
        }

        /// <summary>
        /// Turns an offset into a four-part margin in which only the second part varies.
        /// </summary>
        public override Unit Invoke(double offset) {
            // The second part is offset minus 16, and the others are zero. For example, offset 40
            // gives (0, 24, 0, 0), and offset 10 gives (0, -6, 0, 0).
            this.grid.margin.OnNext(new System.Tuple<double, double, double, double>(0, offset - 16, 0, 0));
            // Unit result, represented as null.
            return null;
        }
    }

    /// <summary>
    /// Calls the click handler when the mouse is clicked.
    /// </summary>
    [Serializable()]
    internal sealed class ClickHandlerSubscriber {
        /// <summary>
        /// The callback to run on each click.
        /// </summary>
        public FSharpFunc<Unit, Unit> handleClick;

        /// <summary>
        /// Stores the callback with no null check, so a null handleClick fails only when Invoke
        /// runs.
        /// </summary>
        public ClickHandlerSubscriber(FSharpFunc<Unit, Unit> handleClick) {
            // Kept as given and called on every Invoke.
            this.handleClick = handleClick;
        }

        /// <summary>
        /// Ignores the mouse data and calls the handler with null as the unit argument.
        /// </summary>
        internal void Invoke(MouseArgs delegateArg0) => 
            this.handleClick.Invoke(null);
    }

    /// <summary>
    /// Reports the kind of the button as pressed.
    /// </summary>
    [Serializable()]
    internal sealed class ButtonPressedNotifier<Key, NativeBitmapImage> {
        /// <summary>
        /// Subject that receives the kind of the pressed button.
        /// </summary>
        public SubjectBase<MenuButtons> buttonPressed;
        /// <summary>
        /// The button whose buttonKind is reported; it is read again on each Invoke.
        /// </summary>
        public Button<Key, NativeBitmapImage> normalButton;

        /// <summary>
        /// Captures both values; nothing is emitted until Invoke runs.
        /// </summary>
        public ButtonPressedNotifier(SubjectBase<MenuButtons> buttonPressed, Button<Key, NativeBitmapImage> normalButton) {
            // The subject is held by reference, so every subscriber to it sees the pushed kinds.
            this.buttonPressed = buttonPressed;
            // Held by reference, so a later change to buttonKind is reflected in what is emitted.
            this.normalButton = normalButton;
        }

        /// <summary>
        /// Ignores the mouse data and emits the captured button's kind.
        /// </summary>
        internal void Invoke(MouseArgs _arg1) => 
            this.buttonPressed.OnNext(this.normalButton.buttonKind);
    }

    /// <summary>
    /// Reports the kind of the button as pressed.
    /// </summary>
    [Serializable()]
    internal sealed class SecondButtonPressedNotifier<Key, NativeBitmapImage> {
        /// <summary>
        /// Subject that receives the pressed kind.
        /// </summary>
        public SubjectBase<MenuButtons> buttonPressed;
        /// <summary>
        /// The button whose kind is reported.
        /// </summary>
        public Button<Key, NativeBitmapImage> normalButton;

        /// <summary>
        /// Captures both values; emission happens only in Invoke.
        /// </summary>
        public SecondButtonPressedNotifier(SubjectBase<MenuButtons> buttonPressed, Button<Key, NativeBitmapImage> normalButton) {
            // Held by reference like in ButtonPressedNotifier.
            this.buttonPressed = buttonPressed;
            // Read again on each Invoke.
            this.normalButton = normalButton;
        }

        /// <summary>
        /// Behaves the same as ButtonPressedNotifier: it ignores the mouse data and emits the
        /// button's kind.
        /// </summary>
        internal void Invoke(MouseArgs _arg2) => 
            this.buttonPressed.OnNext(this.normalButton.buttonKind);
    }

    /// <summary>
    /// Reports the kind of the button as hovered.
    /// </summary>
    [Serializable()]
    internal sealed class ButtonHoveredNotifier<Key, NativeBitmapImage> {
        /// <summary>
        /// Subject that receives hovered kinds.
        /// </summary>
        public SubjectBase<MenuButtons> buttonHovered;
        /// <summary>
        /// The button whose kind is reported on hover.
        /// </summary>
        public Button<Key, NativeBitmapImage> normalButton;

        /// <summary>
        /// Captures both values; nothing is emitted until Invoke.
        /// </summary>
        public ButtonHoveredNotifier(SubjectBase<MenuButtons> buttonHovered, Button<Key, NativeBitmapImage> normalButton) {
            // Held by reference, so all subscribers of this subject are notified.
            this.buttonHovered = buttonHovered;
            // Read again on each Invoke, so it reflects the current buttonKind.
            this.normalButton = normalButton;
        }

        /// <summary>
        /// Ignores the mouse data and emits the button's kind as hovered.
        /// </summary>
        internal void Invoke(MouseArgs _arg3) => 
            this.buttonHovered.OnNext(this.normalButton.buttonKind);
    }

    /// <summary>
    /// Returns true if the option holds a value.
    /// </summary>
    [Serializable()]
    internal sealed class HasValuePredicate : FSharpFunc<FSharpOption<int>, bool> {
        /// <summary>
        /// F# represents None as null, so a non-null option means Some. For example, Some 0 gives
        /// true and None gives false.
        /// </summary>
        public override bool Invoke(FSharpOption<int> option) => 
            (option != null);

        /// <summary>
        /// Stateless; use HasValuePredicateInstance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal HasValuePredicate() { }

        /// <summary>
        /// Shared instance of the predicate.
        /// </summary>
        internal static readonly ToolbarButtonUtils.HasValuePredicate HasValuePredicateInstance = new HasValuePredicate();
    }

    /// <summary>
    /// If the Pro Tool marketing is open, it closes.
    /// </summary>
    [Serializable()]
    internal sealed class PressedButtonHandler : FSharpFunc<MenuButtons, Unit> {
        /// <summary>
        /// Holds the current index option; BehaviorSubject always keeps the latest value.
        /// </summary>
        public BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue;

        /// <summary>
        /// Captures the subject so that every pressed button can reset it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal PressedButtonHandler(BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue) {
            // Held by reference, so the reset reaches that subject's subscribers.
            this.showProToolMarketingIndexValue = showProToolMarketingIndexValue;
        }

        /// <summary>
        /// The pressed button's kind is ignored, so any button press resets the value.
        /// </summary>
        public override Unit Invoke(MenuButtons _arg1) {
            // Pushes None, represented as null; new subscribers to the BehaviorSubject then also
            // get None as the current value.
            this.showProToolMarketingIndexValue.OnNext(null);
            // Unit result, represented as null.
            return null;
        }
    }
    /// <summary>
    /// Returns true if the button has pro parameters.
    /// </summary>
    [Serializable()]
    internal sealed class ButtonExistsPredicate<Key, NativeBitmapImage> : FSharpFunc<Button<Key, NativeBitmapImage>, bool> {
        /// <summary>
        /// Despite the class name, this tests only proParams: Some gives true and None (null) gives
        /// false. A null button throws.
        /// </summary>
        public override bool Invoke(Button<Key, NativeBitmapImage> b) =>
            (b.proParams != null);

        /// <summary>
        /// Stateless; use the shared instance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal ButtonExistsPredicate() { }

        /// <summary>
        /// The instance name differs from the class name, but both refer to the same proParams
        /// check.
        /// </summary>
        internal static readonly ButtonExistsPredicate<Key, NativeBitmapImage> ButtonIsAssignedPredicateInstance = new ButtonExistsPredicate<Key, NativeBitmapImage>();
    }

    /// <summary>
    /// If both values are true.
    /// </summary>
    [Serializable()]
    internal sealed class BothTrueCombiner : FSharpFunc<Tuple<bool, bool>, bool> {
        /// <summary>
        /// Computes a logical AND of the paired booleans.
        /// </summary>
        public override bool Invoke(Tuple<bool, bool> tupledArg) {
            // First operand.
            bool a = tupledArg.Item1;
            // Second operand.
            bool item = tupledArg.Item2;
            // Both values are already unpacked, so the check skips no work: (true, true) gives
            // true, and any false gives false.
            return a ? item : false;
        }

        /// <summary>
        /// Stateless; use LogicalAndOperatorInstance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal BothTrueCombiner() { }

        /// <summary>
        /// Shared AND instance.
        /// </summary>
        internal static readonly BothTrueCombiner LogicalAndOperatorInstance = new BothTrueCombiner();
    }

    /// <summary>
    /// Returns the inverse.
    /// </summary>
    /// <param name="value">The boolean value.</param>
    [Serializable()]
    internal sealed class FlagMapper : FSharpFunc<bool, bool> {
        /// <summary>
        /// For example, true gives false.
        /// </summary>
        public override bool Invoke(bool value) => 
            !value;

        /// <summary>
        /// Stateless; use LogicalNotOperatorInstance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal FlagMapper() { }

        /// <summary>
        /// Shared NOT instance.
        /// </summary>
        internal static readonly FlagMapper LogicalNotOperatorInstance = new FlagMapper();
    }

    /// <summary>
    /// Compares the value of a button to
    /// a given value.
    /// </summary>
    /// <param name="b">The button.</param>
    [Serializable()]
    internal sealed class ButtonValueMatcher<Key, NativeBitmapImage> : FSharpFunc<Button<Key, NativeBitmapImage>, bool> {
        /// <summary>
        /// Compared with F# generic equality, so it may hold any type, including null.
        /// </summary>
        public object ExpectedValue;

        /// <summary>
        /// Captures the value each button is tested against.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal ButtonValueMatcher(object expectedValue) { 
            // Stored as given and used by every Invoke.
            this.ExpectedValue = expectedValue;
        }

        /// <summary>
        /// Matches only buttons that have a value equal to ExpectedValue.
        /// </summary>
        public override bool Invoke(Button<Key, NativeBitmapImage> b) {
            // Read once so that the null check and the comparison use the same option.
            FSharpOption<object> valueOption = b.valueOption;
            // A button with no value (None, null) never matches, even when ExpectedValue is null.
            if (valueOption == null) return  false;

            // Names the option that is known to be Some.
            FSharpOption<object> _arg1 = valueOption;

            // Uses F# generic equality, which compares structurally where the types support it,
            // rather than by reference.
            return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(_arg1.Value, this.ExpectedValue);
        }
    }
    /// <summary>
    /// Tests a button against the given button.
    /// </summary>
    [Serializable()]
    internal sealed partial class ButtonHolderMatcher<Key, NativeBitmapImage> : FSharpFunc<Button<Key, NativeBitmapImage>, bool> {
        /// <summary>
        /// The button to match against, held by reference.
        /// </summary>
        public Button<Key, NativeBitmapImage> button;

        /// <summary>
        /// Captures the reference button for matching.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal ButtonHolderMatcher(Button<Key, NativeBitmapImage> button) {
            // Stored as given with no null check.
            this.button = button;
        }
    }
    /// <summary>
    /// Chooses where the slide menu opens from the distances
    /// to the screen edges.
    /// </summary>
    [Serializable()]
    internal sealed class EdgeToPositionMapper<Key, NativeBitmapImage> : FSharpFunc<FSharpOption<Tuple<double, double, double, double>>, MenuPositionMode> {
        /// <summary>
        /// The menu whose button count sets the threshold distance.
        /// </summary>
        public SlideMenu<Key, NativeBitmapImage> slideMenu;

        /// <summary>
        /// Captures the slide menu so that its button list can be read on each Invoke.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal EdgeToPositionMapper(SlideMenu<Key, NativeBitmapImage> slideMenu) {
            // Held by reference, so later changes to buttonList affect the result.
            this.slideMenu = slideMenu;
        }

        /// <summary>
        /// Maps optional edge distances to a position mode; only the first two tuple parts are
        /// used.
        /// </summary>
        public override MenuPositionMode Invoke(FSharpOption<Tuple<double, double, double, double>> screenEdgeDis) {
            // With no distances (None), the menu is centred.
            if (screenEdgeDis == null) return  MenuPositionMode.Centre;

            // Names the option that is known to be Some.
            FSharpOption<Tuple<double, double, double, double>> _arg1 = screenEdgeDis;
            // The second tuple part is read as the distance to the bottom edge.
            double bottomDis = _arg1.Value.Item2;
            // The first tuple part is read as the distance to the top edge.
            double topDis = _arg1.Value.Item1;
            // The threshold is 30 per button beyond the first. For example, 5 buttons give 120, 1
            // button gives 0, and an empty list gives -30.
            int thirdMenuHeight = ((this.slideMenu.buttonList.Length - 1) * 30);
            // The top edge is checked first. With 5 buttons, top 100 gives Right, top 200 with
            // bottom 80 gives Left, and top 200 with bottom 200 gives Centre. If both distances
            // are small, the result is Right.
            return topDis < thirdMenuHeight 
                   ? MenuPositionMode.Right 
                   : bottomDis < thirdMenuHeight 
                     ? MenuPositionMode.Left 
                     : MenuPositionMode.Centre;
        }
    }
}
