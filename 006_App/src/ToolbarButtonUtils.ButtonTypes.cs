/*
 * Describes toolbar buttons and slide menus as immutable-looking data bundles; they hold reactive
 * streams, optional F# values and callbacks, and have no drawing logic of their own.
 * ButtonRenderInfo has two shapes: fixed sets of four bitmaps for the button and an optional menu,
 * or a caller-supplied function that renders into a container. Each Button pairs one render shape
 * with tooltip, selection, height and click streams. Equality, hashing and ordering of a Button
 * look only at its tooltip stream. A SlideMenu groups a list of Buttons with a BehaviorSubject
 * that holds the currently chosen value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using static CrossPlatformUI;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Unit = Microsoft.FSharp.Core.Unit;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

public static partial class ToolbarButtonUtils {

  public abstract partial class ButtonRenderInfo<Key, NativeBitmapImage> {

    /// <summary>
    /// Bitmap-based rendering: four images for the button itself, plus an optional set of four for
    /// its menu form. In the debugger it is shown through ButtonBitmapsDebugView, and its one-line
    /// summary comes from __DebugDisplay() with nq dropping the quotes.
    /// </summary>
    [Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(ToolbarButtonUtils.ButtonRenderInfo<,>.ButtonBitmapsDebugView))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
    public class ButtonBitmaps : ButtonRenderInfo<Key, NativeBitmapImage> {

      /// <summary>
      /// The meaning of each of the four tuple positions is fixed by the code that builds and reads
      /// the tuple; nothing here names them, so keep producers and consumers in the same order.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
      internal readonly global::System.Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> _buttonStates;

      /// <summary>
      /// None means the button has no separate menu images; F# represents None as null, so test it
      /// with IsSome/IsNone rather than by calling members on it.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
      internal readonly FSharpOption<global::System.Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>> _menuButtonStates;

      /// <summary>
      /// The constructor is internal, so instances are built from inside the assembly.
      /// DynamicDependency keeps the fields and properties of ButtonRenderInfo from being trimmed
      /// away, because reflection-based printing such as %A reads them.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ButtonRenderInfo<,>))]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal  ButtonBitmaps(global::System.Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> _buttonStates, FSharpOption<global::System.Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>> _menuButtonStates)
      {
        // Stores the caller's tuple reference as is; there is no validation, so a null tuple is
        // accepted here and only fails later where it is read.
        this._buttonStates = _buttonStates;
        this._menuButtonStates = _menuButtonStates;
      }

      /// <summary>
      /// Public read-only view of _buttonStates; its mapping attribute must stay in step with the
      /// matching property on ButtonBitmapsDebugView so both describe the same field.
      /// </summary>
      [DebuggerNonUserCode]
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 0, 0)]
      public global::System.Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> buttonStates {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get {
          return _buttonStates;
        }
      }

      /// <summary>
      /// Read-only view of the optional menu images; this returns the stored option itself, so a
      /// missing menu comes back as None.
      /// </summary>
      [DebuggerNonUserCode]
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 0, 1)]
      public FSharpOption<global::System.Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>> menuButtonStates {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get {
          return _menuButtonStates;
        }
      }
    }

    /// <summary>
    /// Function-based rendering: the button's look is produced by running Item instead of by
    /// picking from stored bitmaps.
    /// </summary>
    [Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(ToolbarButtonUtils.ButtonRenderInfo<,>.CustomDebugView))]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
    public class Custom : ButtonRenderInfo<Key, NativeBitmapImage> {

      /// <summary>
      /// An F# function of one tuple argument: the target container, a BehaviorSubject holding an
      /// array of Content items, and a bool flag. It returns Unit, so it does its work only through
      /// side effects, such as adding to the container or pushing a new array into the subject.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
      internal readonly FSharpFunc<global::System.Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, bool>, Unit> item;

      /// <summary>
      /// Internal constructor; the DynamicDependency keeps ButtonRenderInfo members available to
      /// reflection after trimming, as on ButtonBitmaps.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ButtonRenderInfo<,>))]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal  Custom(FSharpFunc<global::System.Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, bool>, Unit> item)
      {
        // Keeps the function reference without invoking it; the function first runs when some
        // caller invokes Item.
        this.item = item;
      }

      /// <summary>
      /// Exposes the stored function; callers run it with Invoke on a tuple of the three arguments.
      /// </summary>
      [DebuggerNonUserCode]
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 1, 0)]
      public FSharpFunc<global::System.Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, bool>, Unit> Item {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get {
          return item;
        }
      }
    }

    /// <summary>
    /// Debugger proxy for ButtonBitmaps: it wraps the instance and shows its two image sets as
    /// plain properties, in place of the hidden backing fields.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class ButtonBitmapsDebugView {

      /// <summary>
      /// The wrapped instance; each property below reads straight from it, so the debugger always
      /// shows live values.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
      internal ButtonRenderInfo<Key, NativeBitmapImage>.ButtonBitmaps _obj;

      [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ButtonRenderInfo<,>))]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public ButtonBitmapsDebugView(ButtonRenderInfo<Key, NativeBitmapImage>.ButtonBitmaps obj)
      {
        _obj = obj;
      }

      /// <summary>
      /// Reads the case's internal field directly rather than its public property; both return the
      /// same reference.
      /// </summary>
      [DebuggerNonUserCode]
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 0, 0)]
      public global::System.Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> buttonStates {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get {
          return _obj._buttonStates;
        }
      }

      /// <summary>
      /// Mirrors menuButtonStates, so None appears in the debugger as an absent menu image set.
      /// </summary>
      [DebuggerNonUserCode]
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 0, 1)]
      public FSharpOption<global::System.Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>> menuButtonStates {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get {
          return _obj._menuButtonStates;
        }
      }
    }

    /// <summary>
    /// Debugger proxy for Custom, exposing its render function as the Item property.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class CustomDebugView {

      [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
      internal ButtonRenderInfo<Key, NativeBitmapImage>.Custom _obj;

      [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ButtonRenderInfo<,>))]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public CustomDebugView(ButtonRenderInfo<Key, NativeBitmapImage>.Custom obj)
      {
        _obj = obj;
      }

      /// <summary>
      /// Returns the wrapped case's function reference without calling it, so inspecting the value
      /// in the debugger has no side effects.
      /// </summary>
      [DebuggerNonUserCode]
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 1, 0)]
      public FSharpFunc<global::System.Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>, bool>, Unit> Item {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get {
          return _obj.item;
        }
      }
    }
  }
  /// <summary>
  /// A toolbar button's full description. The custom equality and comparison below replace
  /// structural record equality, so two Buttons are treated as the same when their tooltip streams
  /// match, whatever their other fields hold.
  /// </summary>
  [Serializable]
  [global::Microsoft.FSharp.Core.CustomEqualityAttribute]
  [global::Microsoft.FSharp.Core.CustomComparisonAttribute]
  [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)2)]
  public sealed class Button<Key, NativeBitmapImage> : IComparable {

    /// <summary>
    /// Each tooltip emission is a pair: main text plus optional secondary text. This field is also
    /// the sole input to Equals, GetHashCode and CompareTo.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal IObservable<global::System.Tuple<string, FSharpOption<string>>> tooltipStream;

    /// <summary>
    /// Tooltip stream for the sub-menu form of the button; None when the button has no such
    /// tooltip.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal FSharpOption<IObservable<global::System.Tuple<string, FSharpOption<string>>>> subMenuTooltipStream;

    /// <summary>
    /// Untyped payload for the button; None when the button carries no value. Readers must cast it
    /// back to the type its creator stored.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal FSharpOption<object> valueOption;

    /// <summary>
    /// Picks bitmap or custom rendering; consumers have to match on the runtime subclass, either
    /// ButtonBitmaps or Custom.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal ButtonRenderInfo<Key, NativeBitmapImage> renderInfo;

    /// <summary>
    /// Optional stream of selected/unselected state; None leaves selection to whoever renders the
    /// button.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal FSharpOption<IObservable<bool>> selectedStream;

    /// <summary>
    /// Optional click callback of Unit to Unit; None means a click runs no handler from this
    /// record.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal FSharpOption<FSharpFunc<Unit, Unit>> clickHandler;

    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal MenuButtons buttonKind;

    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal FSharpOption<ProButtonParams<NativeBitmapImage>> proParams;

    /// <summary>
    /// Height is a stream rather than a fixed number, so the rendered height can change after the
    /// button is built.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal IObservable<double> heightStream;

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 0)]
    public IObservable<global::System.Tuple<string, FSharpOption<string>>> tooltip {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return tooltipStream;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 1)]
    public FSharpOption<IObservable<global::System.Tuple<string, FSharpOption<string>>>> toolTipSubMenu {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return subMenuTooltipStream;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 2)]
    public FSharpOption<object> value {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return valueOption;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 3)]
    public ButtonRenderInfo<Key, NativeBitmapImage> render {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return renderInfo;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 4)]
    public FSharpOption<IObservable<bool>> selected {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return selectedStream;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 5)]
    public FSharpOption<FSharpFunc<Unit, Unit>> handleClick {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return clickHandler;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 6)]
    public MenuButtons buttonType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return buttonKind;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 7)]
    public FSharpOption<ProButtonParams<NativeBitmapImage>> proButton {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return proParams;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 8)]
    public IObservable<double> height {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return heightStream;
      }
    }

    /// <summary>
    /// Takes every field positionally and stores each reference unchanged, with no null or option
    /// checks; argument order must match the parameter list exactly, because several parameters
    /// share the same type.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Button<,>))]
    public Button(IObservable<global::System.Tuple<string, FSharpOption<string>>> tooltip, FSharpOption<IObservable<global::System.Tuple<string, FSharpOption<string>>>> toolTipSubMenu, FSharpOption<object> value, ButtonRenderInfo<Key, NativeBitmapImage> render, FSharpOption<IObservable<bool>> selected, FSharpOption<FSharpFunc<Unit, Unit>> handleClick, MenuButtons buttonType, FSharpOption<ProButtonParams<NativeBitmapImage>> proButton, IObservable<double> height)
    {
      tooltipStream = tooltip;
      subMenuTooltipStream = toolTipSubMenu;
      valueOption = value;
      renderInfo = render;
      selectedStream = selected;
      clickHandler = handleClick;
      buttonKind = buttonType;
      proParams = proButton;
      heightStream = height;
    }

    /// <summary>
    /// Formats the whole record with F# structured printing (%+A), so the output includes every
    /// field, including the observables and functions.
    /// </summary>
    public override string ToString() {
      return PrintFormatToString<FSharpFunc<Button<Key, NativeBitmapImage>, string>>(new PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<Button<Key, NativeBitmapImage>,string>, Unit, string, string, Button<Key, NativeBitmapImage>>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Equality looks only at tooltipStream; two buttons with different render info or click
    /// handlers but the same tooltip stream compare equal.
    /// </summary>
    public override bool Equals(object yobj) {
      // The type test also rejects null and Buttons with other generic arguments, which then fall
      // through to false.
      if(yobj is Button<Key, NativeBitmapImage> && true) {
        Button<Key, NativeBitmapImage> button = (Button<Key, NativeBitmapImage>)yobj;
        // F# generic equality on the two stream objects; for a stream type with no structural
        // equality of its own this comes down to that type's Equals, which is usually reference
        // identity.
        return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<IObservable<global::System.Tuple<string, FSharpOption<string>>>>(tooltipStream, button.tooltipStream);
      }
      return false;
    }

    /// <summary>
    /// Hashes the same single field that Equals compares, so values that are equal get the same
    /// hash and hash-based collections stay consistent.
    /// </summary>
    public override int GetHashCode() {
      return LanguagePrimitives.HashCompare.GenericHashIntrinsic<IObservable<global::System.Tuple<string, FSharpOption<string>>>>((IObservable<global::System.Tuple<string, FSharpOption<string>>>)tooltipStream);
    }

    /// <summary>
    /// Orders buttons by the hash codes of their tooltip streams, not by tooltip text. Example:
    /// hashes 5 and 9 give -1; 9 and 5 give 1.
    /// </summary>
    int IComparable.CompareTo(object yobj) {
      if(yobj is Button<Key, NativeBitmapImage> && true) {
        Button<Key, NativeBitmapImage> button = (Button<Key, NativeBitmapImage>)yobj;
        int num = tooltipStream.GetHashCode();
        int num2 = button.tooltipStream.GetHashCode();
        // Two different streams with colliding hash codes yield 0 here, even though Equals may
        // still return false for them.
        return ((num < num2) ? -1 : ((num > num2) ? 1 : 0));
      }
      // Raised for null or for objects of any other type, including Buttons with other generic
      // arguments.
      throw new ArgumentException("cannot compare values of different types", "yobj");
    }
  }
  /// <summary>
  /// A group of buttons shown as one menu, with shared selection state and optional toggle and
  /// scroll actions. Unlike Button it keeps default reference equality, since it overrides neither
  /// Equals nor GetHashCode.
  /// </summary>
  [Serializable]

  [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)2)]
  public sealed class SlideMenu<Key, NativeBitmapImage>
  {

    /// <summary>
    /// Kind of menu, as the same MenuButtons type that each Button carries.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal MenuButtons menuType;

    /// <summary>
    /// Immutable F# list holding the menu's buttons in display order; an empty list is allowed by
    /// the constructor.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal FSharpList<Button<Key, NativeBitmapImage>> buttonList;

    /// <summary>
    /// Holds the currently chosen value and replays the latest one to each new subscriber; None
    /// stands for no current choice. Callers change the selection by calling OnNext on this shared
    /// subject.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal BehaviorSubject<FSharpOption<object>> valueSubject;

    /// <summary>
    /// Optional action that opens or closes the menu; None means the menu has no toggle.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal FSharpOption<FSharpFunc<Unit, Unit>> toggleAction;

    /// <summary>
    /// Stream telling whether the menu as a whole is selected; unlike Button's, it is required
    /// rather than optional.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal IObservable<bool> selectedStream;

    /// <summary>
    /// Optional pair of scroll callbacks; which item handles which direction is decided by the code
    /// that builds and calls them.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute((global::System.Diagnostics.DebuggerBrowsableState)0)]
    internal FSharpOption<global::System.Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>>> scrollHandlers;

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 0)]
    public MenuButtons buttonType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return menuType;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 1)]
    public FSharpList<Button<Key, NativeBitmapImage>> buttons {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return buttonList;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 2)]
    public BehaviorSubject<FSharpOption<object>> value {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return valueSubject;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 3)]
    public FSharpOption<FSharpFunc<Unit, Unit>> toggle {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return toggleAction;
      }
    }

    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 4)]
    public IObservable<bool> selected {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return selectedStream;
      }
    }

    /// <summary>
    /// The property name keeps the spelling handleScoll, so callers must use that exact name.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMappingAttribute((global::Microsoft.FSharp.Core.SourceConstructFlags)4, 5)]
    public FSharpOption<global::System.Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>>> handleScoll {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return scrollHandlers;
      }
    }

    /// <summary>
    /// Stores each argument by reference; the BehaviorSubject passed in is shared, not copied, so
    /// pushes made by the caller are seen through value.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(SlideMenu<,>))]
    public SlideMenu(MenuButtons buttonType, FSharpList<Button<Key, NativeBitmapImage>> buttons, BehaviorSubject<FSharpOption<object>> value, FSharpOption<FSharpFunc<Unit, Unit>> toggle, IObservable<bool> selected, FSharpOption<global::System.Tuple<FSharpFunc<Unit, Unit>, FSharpFunc<Unit, Unit>>> handleScoll)
    {
      menuType = buttonType;
      buttonList = buttons;
      valueSubject = value;
      toggleAction = toggle;
      selectedStream = selected;
      scrollHandlers = handleScoll;
    }

    /// <summary>
    /// Uses the same %+A structured formatting as Button, which also prints every contained Button.
    /// </summary>
    public override string ToString() {
      return PrintFormatToString<FSharpFunc<SlideMenu<Key, NativeBitmapImage>, string>>(new PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<SlideMenu<Key, NativeBitmapImage>,string>, Unit, string, string, SlideMenu<Key, NativeBitmapImage>>("%+A")).Invoke(this);
    }
  }
}
