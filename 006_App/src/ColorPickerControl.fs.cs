using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Reflection;
using Operators = Microsoft.FSharp.Core.Operators;
using OptimizedClosures = Microsoft.FSharp.Core.OptimizedClosures;
using ExtraTopLevelOperators = Microsoft.FSharp.Core.ExtraTopLevelOperators;
using SeqModule = Microsoft.FSharp.Collections.SeqModule;
using System.Reactive.Subjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using static CrossPlatformUI;
using static UIUtils.UIColors;
using LanguagePrimitives = Microsoft.FSharp.Core.LanguagePrimitives;
using IntrinsicOperators = Microsoft.FSharp.Core.Operators.Unchecked;
using IntrinsicFunctions = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class ColorPickerControl
{
  /// <summary>ColorPickerLayoutParams</summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class ColorPickerLayoutParams : IEquatable<ColorPickerLayoutParams>, IStructuralEquatable, IComparable<ColorPickerLayoutParams>, IComparable, IStructuralComparable
  {
    /// <summary>
    /// Record of the three margins that ArrowLayoutUpdater uses to place the picker. The fields are
    /// set only by the constructor and back the read-only properties below. ArrowLayoutUpdater
    /// reads leftMarginValue and topMarginValue directly rather than through the properties.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double leftMarginValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double rightMarginValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double topMarginValue;
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicFields, typeof(ColorPickerLayoutParams))]
    public ColorPickerLayoutParams(double leftMargin, double rightMargin, double topMargin)
    {
      this.leftMarginValue = leftMargin;
      this.rightMarginValue = rightMargin;
      this.topMarginValue = topMargin;
    }
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public double leftMargin
    {
      [DebuggerNonUserCode]
      get
      {
        return this.leftMarginValue;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public double rightMargin
    {
      [DebuggerNonUserCode]
      get
      {
        return this.rightMarginValue;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public double topMargin
    {
      [DebuggerNonUserCode]
      get
      {
        return this.topMarginValue;
      }
    }

    public override string ToString()
    {
      // Formats with the F# "%+A" structured printer, so the text shows each field name with its
      // value.
      return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ColorPickerLayoutParams, string>, Unit, string, string, ColorPickerLayoutParams>("%+A")).Invoke(this);
    }

    /// <summary>
    /// A null argument sorts after nothing and before this instance, so the result is 1. Two
    /// non-null records are handed to the module's compare function without a comparer.
    /// </summary>
    public int CompareTo(ColorPickerLayoutParams obj)
    {
      if (this == null)
      {
        if (obj == null)
        {
          return 0;
        }
        return -1;
      }
      if (obj == null)
      {
        return 1;
      }
      return ColorPickerControl.compare(this, obj, null);
    }
    public int CompareTo(object obj)
    {
      // The direct cast throws InvalidCastException when obj is another type. A null obj reaches
      // the typed overload as null and gives 1.
      return this.CompareTo((ColorPickerLayoutParams) obj);
    }
    /// <summary>
    /// Keeps the same null ordering as the typed overload, but passes the caller's comparer on to
    /// compare.
    /// </summary>
    public int CompareTo(object obj, IComparer comp)
    {
      ColorPickerLayoutParams other = (ColorPickerLayoutParams) obj;
      if (this == null)
      {
        if ((ColorPickerLayoutParams) obj == null)
        {
          return 0;
        }
        return -1;
      }
      if ((ColorPickerLayoutParams) obj == null)
      {
        return 1;
      }
      return ColorPickerControl.compare(comp, this, other, null);
    }
    public int GetHashCode(IEqualityComparer comp)
    {
      if (this == null)
      {
        return 0;
      }
      // Folds each field hash into the running value with a shift-left by 6, a shift-right by 2
      // and an added constant. Fields are folded top, right, left, the reverse of declaration
      // order. Starting from 0, the first step gives -1640531527 plus the top hash, and that sum
      // is shifted into the next step. Sums wrap on overflow because the arithmetic is unchecked
      // by default.
      int hash = 0;
      int topHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.topMarginValue);
      hash = ((hash << 6) + (hash >> 2) + -1640531527 + topHash);
      int rightHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.rightMarginValue);
      hash = ((hash << 6) + (hash >> 2) + -1640531527 + rightHash);
      int leftHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.leftMarginValue);
      hash = ((hash << 6) + (hash >> 2) + -1640531527 + leftHash);
      return hash;
    }
    public sealed override int GetHashCode()
    {
      // Uses the F# generic equality comparer, so the plain hash agrees with Equals for ordinary
      // margin values.
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Compares the margins with plain !=, so a NaN margin never matches here, not even another
    /// NaN. The typed Equals below treats two NaNs as equal. A null obj or an object of another
    /// type gives false.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if (this == null)
      {
        return !((object) obj != null);
      }
      ColorPickerLayoutParams colorPickerLayoutParams = obj as ColorPickerLayoutParams;
      if (colorPickerLayoutParams == null)
      {
        return false;
      }
      if (this.leftMarginValue != colorPickerLayoutParams.leftMarginValue)
      {
        return false;
      }
      if (this.rightMarginValue != colorPickerLayoutParams.rightMarginValue)
      {
        return false;
      }
      if (this.topMarginValue != colorPickerLayoutParams.topMarginValue)
      {
        return false;
      }
      return true;
    }
    public bool Equals(ColorPickerLayoutParams obj)
    {
      if (this == null)
      {
        return !((ColorPickerLayoutParams) obj != null);
      }
      if ((ColorPickerLayoutParams) obj == null)
      {
        return false;
      }
      double leftA = this.leftMarginValue;
      double leftB = obj.leftMarginValue;
      // Two doubles match when they are equal or when both are NaN, since x != x holds only for
      // NaN. For example, leftA = NaN and leftB = NaN pass this check, while NaN against 5.0 fails
      // it.
      if (!(leftA == leftB ? true : leftA != leftA ? !(leftB == leftB) : false))
      {
        return false;
      }
      double rightA = this.rightMarginValue;
      double rightB = obj.rightMarginValue;
      if (!(rightA == rightB ? true : rightA != rightA ? !(rightB == rightB) : false))
      {
        return false;
      }
      double topA = this.topMarginValue;
      double topB = obj.topMarginValue;
      // The top margin uses the same match-or-both-NaN rule, written out as branches so the last
      // field returns the result directly.
      if (topA == topB)
      {
        return true;
      }
      if (topA != topA)
      {
        return !(topB == topB);
      }
      return false;
    }
    public sealed override bool Equals(object obj)
    {
      // A null obj or an object of another type gives false. Any other object goes to the typed
      // Equals, so NaN margins count as equal on this path.
      ColorPickerLayoutParams other = obj as ColorPickerLayoutParams;
      if (other != null)
      {
        return this.Equals(other);
      }
      return false;
    }
  }

  /// <summary>ColourPickerController`2</summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class ColourPickerController<Key, NativeBitmapImage>
  {
    /// <summary>
    /// Record that bundles the picker content with the functions that show it, hide it and report
    /// whether it is showing. It declares no Equals or GetHashCode, so two instances are equal only
    /// when they are the same object.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CrossPlatformUI.Content<Key, NativeBitmapImage> colorPickerContent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, Unit> showAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, Unit> hideAction;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FSharpFunc<Unit, bool> isShowingFunc;
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicFields, typeof(ColourPickerController<, >))]
    public ColourPickerController(CrossPlatformUI.Content<Key, NativeBitmapImage> colorPicker, FSharpFunc<Unit, Unit> show, FSharpFunc<Unit, Unit> hide, FSharpFunc<Unit, bool> isShowing)
    {
      this.colorPickerContent = colorPicker;
      this.showAction = show;
      this.hideAction = hide;
      this.isShowingFunc = isShowing;
    }
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public CrossPlatformUI.Content<Key, NativeBitmapImage> colorPicker
    {
      [DebuggerNonUserCode]
      get
      {
        return this.colorPickerContent;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public FSharpFunc<Unit, Unit> show
    {
      [DebuggerNonUserCode]
      get
      {
        return this.showAction;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpFunc<Unit, Unit> hide
    {
      [DebuggerNonUserCode]
      get
      {
        return this.hideAction;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public FSharpFunc<Unit, bool> isShowing
    {
      [DebuggerNonUserCode]
      get
      {
        return this.isShowingFunc;
      }
    }

    public override string ToString()
    {
      return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ColourPickerController<Key, NativeBitmapImage>, string>, Unit, string, string, ColourPickerController<Key, NativeBitmapImage>>("%+A")).Invoke(this);
    }
  }

  /// <summary>CreateColorPickerParams</summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class CreateColorPickerParams : IEquatable<CreateColorPickerParams>, IStructuralEquatable
  {
    /// <summary>
    /// Input streams for creating a picker: layout margins, an optional vertical arrow offset,
    /// which side to show on, and the pro flag. Their element types match what ArrowLayoutUpdater,
    /// ArrowMarginUpdater, ShowOnRightSetter and PaletteSizeUpdater take as arguments.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IObservable<ColorPickerLayoutParams> paramsObservable;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IObservable<FSharpOption<double>> arrowOffsetObservable;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IObservable<bool> showOnRightObservable;
    /// <summary>
    /// Unlike the other three fields, this is a BehaviorSubject, so it holds a current value that
    /// can be read at once and also accepts OnNext.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<bool> isProSubject;
    [DynamicDependency(DynamicallyAccessedMemberTypes.NonPublicProperties | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicFields, typeof(CreateColorPickerParams))]
    public CreateColorPickerParams(IObservable<ColorPickerLayoutParams> paramsObv, IObservable<FSharpOption<double>> arrowVerticalOffset, IObservable<bool> showOnRightObv, BehaviorSubject<bool> isPro)
    {
      this.paramsObservable = paramsObv;
      this.arrowOffsetObservable = arrowVerticalOffset;
      this.showOnRightObservable = showOnRightObv;
      this.isProSubject = isPro;
    }
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public IObservable<ColorPickerLayoutParams> paramsObv
    {
      [DebuggerNonUserCode]
      get
      {
        return this.paramsObservable;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public IObservable<FSharpOption<double>> arrowVerticalOffset
    {
      [DebuggerNonUserCode]
      get
      {
        return this.arrowOffsetObservable;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public IObservable<bool> showOnRightObv
    {
      [DebuggerNonUserCode]
      get
      {
        return this.showOnRightObservable;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public BehaviorSubject<bool> isPro
    {
      [DebuggerNonUserCode]
      get
      {
        return this.isProSubject;
      }
    }

    public override string ToString()
    {
      return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<CreateColorPickerParams, string>, Unit, string, string, CreateColorPickerParams>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Hashes the four stream and subject references with F# generic hashing. It uses the same
    /// mixing step as ColorPickerLayoutParams and folds fields in reverse order, starting with
    /// isPro.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      if (this == null)
      {
        return 0;
      }
      int hash = 0;
      int isProHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<bool>>(comp, this.isProSubject);
      hash = ((hash << 6) + (hash >> 2) + -1640531527 + isProHash);
      int showOnRightHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IObservable<bool>>(comp, this.showOnRightObservable);
      hash = ((hash << 6) + (hash >> 2) + -1640531527 + showOnRightHash);
      int arrowOffsetHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IObservable<FSharpOption<double>>>(comp, this.arrowOffsetObservable);
      hash = ((hash << 6) + (hash >> 2) + -1640531527 + arrowOffsetHash);
      int paramsHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IObservable<ColorPickerLayoutParams>>(comp, this.paramsObservable);
      hash = ((hash << 6) + (hash >> 2) + -1640531527 + paramsHash);
      return hash;
    }
    public sealed override int GetHashCode()
    {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    public bool Equals(object obj, IEqualityComparer comp)
    {
      if (this == null)
      {
        return !((object) obj != null);
      }
      CreateColorPickerParams createColorPickerParams = obj as CreateColorPickerParams;
      if (createColorPickerParams == null)
      {
        return false;
      }
      // Compares each field with the supplied comparer in declaration order, and the first
      // mismatch returns false.
      if (!LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IObservable<ColorPickerLayoutParams>>(comp, this.paramsObservable, createColorPickerParams.paramsObservable))
      {
        return false;
      }
      if (!LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IObservable<FSharpOption<double>>>(comp, this.arrowOffsetObservable, createColorPickerParams.arrowOffsetObservable))
      {
        return false;
      }
      if (!LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IObservable<bool>>(comp, this.showOnRightObservable, createColorPickerParams.showOnRightObservable))
      {
        return false;
      }
      if (!LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<BehaviorSubject<bool>>(comp, this.isProSubject, createColorPickerParams.isProSubject))
      {
        return false;
      }
      return true;
    }
    public bool Equals(CreateColorPickerParams obj)
    {
      if (this == null)
      {
        return !((CreateColorPickerParams) obj != null);
      }
      if ((CreateColorPickerParams) obj == null)
      {
        return false;
      }
      // The typed overload compares the same four fields with F# generic equality and no supplied
      // comparer.
      if (!LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IObservable<ColorPickerLayoutParams>>(this.paramsObservable, obj.paramsObservable))
      {
        return false;
      }
      if (!LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IObservable<FSharpOption<double>>>(this.arrowOffsetObservable, obj.arrowOffsetObservable))
      {
        return false;
      }
      if (!LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IObservable<bool>>(this.showOnRightObservable, obj.showOnRightObservable))
      {
        return false;
      }
      if (!LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<BehaviorSubject<bool>>(this.isProSubject, obj.isProSubject))
      {
        return false;
      }
      return true;
    }
    public sealed override bool Equals(object obj)
    {
      CreateColorPickerParams other = obj as CreateColorPickerParams;
      if (other != null)
      {
        return this.Equals(other);
      }
      return false;
    }
  }

  /// <summary>
  /// Sets the picker's width from a (isPro, isShown) pair. A shown picker is 142 wide in pro mode
  /// and 112 otherwise, and a hidden one is 0 whatever the pro flag is. The content's own container
  /// and "rootGrid" get the same value so they stay in step.
  /// </summary>
  [Serializable]
  internal sealed class ColorPickerWidthUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, bool>, Unit>
  {
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
    public Content<Key, NativeBitmapImage> colorPickerControl;
    [DebuggerNonUserCode]
    internal ColorPickerWidthUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Content<Key, NativeBitmapImage> colorPickerControl)
    {
      this.getContainer = getContainer;
      this.colorPickerControl = colorPickerControl;
    }

    public override Unit Invoke(Tuple<bool, bool> tupledArg)
    {
      bool isPro = tupledArg.Item1;
      bool isShown = tupledArg.Item2;
      double width;
      if (isShown)
      {
        if (isPro)
        {
          width = 142.0;
        }
        else
        {
          width = 112.0;
        }
      }
      else
      {
        width = 0.0;
      }
      double pickerWidth = width;
      // The width is always sent as Some, so a hidden picker receives an explicit width of 0.
      CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.colorPickerControl).width.OnNext(FSharpOption<double>.Some(pickerWidth));
      this.getContainer.Invoke("rootGrid").width.OnNext(FSharpOption<double>.Some(pickerWidth));
      return null;
    }
  }

  /// <summary>
  /// Moves both arrow polygons vertically to an optional offset and leaves their other margin sides
  /// as they were.
  /// </summary>
  [Serializable]
  internal sealed class ArrowMarginUpdater<Key, NativeBitmapImage> : FSharpFunc<FSharpOption<double>, Unit>
  {
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
    [DebuggerNonUserCode]
    internal ArrowMarginUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
    {
      this.getContainer = getContainer;
    }

    public override Unit Invoke(FSharpOption<double> offsetOption)
    {
      // Reads the current (left, top, right, bottom) margin so that only the top is replaced. The
      // right arrow below is handled the same way.
      Tuple<double, double, double, double> leftArrowMargin = this.getContainer.Invoke("leftArrowPolygon").margin.Value;
      double leftArrowRight = leftArrowMargin.Item3;
      double leftArrowLeft = leftArrowMargin.Item1;
      double leftArrowBottom = leftArrowMargin.Item4;
      double leftArrowTop;
      // A None offset, which is null here, falls back to a top margin of 223 for both arrows.
      if (offsetOption != null)
      {
        leftArrowTop = offsetOption.Value;
      }
      else
      {
        leftArrowTop = 223.0;
      }
      this.getContainer.Invoke("leftArrowPolygon").margin.OnNext(new Tuple<double, double, double, double>(leftArrowLeft, leftArrowTop, leftArrowRight, leftArrowBottom));
      Tuple<double, double, double, double> rightArrowMargin = this.getContainer.Invoke("rightArrowPolygon").margin.Value;
      double rightArrowRight = rightArrowMargin.Item3;
      double rightArrowLeft = rightArrowMargin.Item1;
      double rightArrowBottom = rightArrowMargin.Item4;
      double rightArrowTop;
      if (offsetOption != null)
      {
        rightArrowTop = offsetOption.Value;
      }
      else
      {
        rightArrowTop = 223.0;
      }
      this.getContainer.Invoke("rightArrowPolygon").margin.OnNext(new Tuple<double, double, double, double>(rightArrowLeft, rightArrowTop, rightArrowRight, rightArrowBottom));
      return null;
    }
  }

  /// <summary>
  /// Resizes the palette parts for pro or basic mode and records the mode for later show
  /// animations.
  /// </summary>
  [Serializable]
  internal sealed class PaletteSizeUpdater<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
  {
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
    public FSharpRef<bool> isProVal;
    [DebuggerNonUserCode]
    internal PaletteSizeUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> isProVal)
    {
      this.getContainer = getContainer;
      this.isProVal = isProVal;
    }

    public override Unit Invoke(bool isPro)
    {
      // Stores the flag in the shared cell that ShowAnimationStarter reads when the picker is
      // shown. It has to run before a show for that animation to use the matching width.
      this.isProVal.contents = isPro;
      double alignmentGridWidth;
      // Each pro value is 30 more than its basic counterpart: alignmentGrid 102/72,
      // palletStackPanel 90/60, its parent 94/64 and the arrow's left margin 98/68. This matches
      // the 30-unit gap in ColorPickerWidthUpdater (142/112) and in ArrowLayoutUpdater.
      if (isPro)
      {
        alignmentGridWidth = 102.0;
      }
      else
      {
        alignmentGridWidth = 72.0;
      }
      this.getContainer.Invoke("alignmentGrid").width.OnNext(FSharpOption<double>.Some(alignmentGridWidth));
      double palletWidth;
      if (isPro)
      {
        palletWidth = 90.0;
      }
      else
      {
        palletWidth = 60.0;
      }
      this.getContainer.Invoke("palletStackPanel").width.OnNext(FSharpOption<double>.Some(palletWidth));
      double palletParentWidth;
      if (isPro)
      {
        palletParentWidth = 94.0;
      }
      else
      {
        palletParentWidth = 64.0;
      }
      this.getContainer.Invoke("palletStackPanelParent").width.OnNext(FSharpOption<double>.Some(palletParentWidth));
      // Keeps the arrow's top, right and bottom margins. Only the left changes, staying 8 past the
      // palette width (98 = 90 + 8, 68 = 60 + 8).
      Tuple<double, double, double, double> arrowMargin = this.getContainer.Invoke("rightArrowPolygon").margin.Value;
      double arrowRight = arrowMargin.Item3;
      double arrowTop = arrowMargin.Item2;
      double arrowBottom = arrowMargin.Item4;
      double arrowLeft;
      if (isPro)
      {
        arrowLeft = 98.0;
      }
      else
      {
        arrowLeft = 68.0;
      }
      this.getContainer.Invoke("rightArrowPolygon").margin.OnNext(new Tuple<double, double, double, double>(arrowLeft, arrowTop, arrowRight, arrowBottom));
      return null;
    }
  }

  /// <summary>
  /// Returns the container held by the Rectangle case (Tag 9), and any other case throws
  /// MatchFailureException. It captures nothing, so one shared Instance serves every call.
  /// </summary>
  [Serializable]
  internal sealed class RectangleContainerSelector<Key, NativeBitmapImage> : FSharpFunc<Content<Key, NativeBitmapImage>, Container<Key, NativeBitmapImage>>
  {
    internal static readonly RectangleContainerSelector<Key, NativeBitmapImage> Instance = new RectangleContainerSelector<Key, NativeBitmapImage>();

    [DebuggerNonUserCode]
    internal RectangleContainerSelector()
    {
    }

    public override Container<Key, NativeBitmapImage> Invoke(Content<Key, NativeBitmapImage> _arg1)
    {
      if (_arg1.Tag == 9)
      {
        return ((Content<Key, NativeBitmapImage>.Rectangle) _arg1).Item1;
      }
      throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ColorPickerControl.fs", 115, 36);
    }
  }

  /// <summary>
  /// Returns true for the Rectangle case. Any other case throws MatchFailureException instead of
  /// returning false, so every child of the grid must be a Rectangle.
  /// </summary>
  [Serializable]
  internal sealed class IsRectangleContent<Key, NativeBitmapImage> : FSharpFunc<Content<Key, NativeBitmapImage>, bool>
  {
    internal static readonly IsRectangleContent<Key, NativeBitmapImage> Instance = new IsRectangleContent<Key, NativeBitmapImage>();

    [DebuggerNonUserCode]
    internal IsRectangleContent()
    {
    }

    public override bool Invoke(Content<Key, NativeBitmapImage> o)
    {
      if (o.Tag == 9)
      {
        return true;
      }
      throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ColorPickerControl.fs", 114, 54);
    }
  }

  /// <summary>
  /// Accepts only the Grid case (Tag 5) and throws MatchFailureException for anything else. It
  /// reads the grid's children through Item2.Value, keeps the Rectangles and maps each one to its
  /// container.
  /// </summary>
  [Serializable]
  internal sealed class GridChildContainers<Key, NativeBitmapImage> : FSharpFunc<Content<Key, NativeBitmapImage>, IEnumerable<Container<Key, NativeBitmapImage>>>
  {
    internal static readonly GridChildContainers<Key, NativeBitmapImage> Instance = new GridChildContainers<Key, NativeBitmapImage>();

    [DebuggerNonUserCode]
    internal GridChildContainers()
    {
    }

    public override IEnumerable<Container<Key, NativeBitmapImage>> Invoke(Content<Key, NativeBitmapImage> grid2)
    {
      if (grid2.Tag == 5)
      {
        Content<Key, NativeBitmapImage>.Grid grid = (Content<Key, NativeBitmapImage>.Grid) grid2;
        // Seq filter and map are lazy, so a non-Rectangle child throws only when the sequence is
        // enumerated, not when this method returns.
        return SeqModule.Map<Content<Key, NativeBitmapImage>, Container<Key, NativeBitmapImage>>(RectangleContainerSelector<Key, NativeBitmapImage>.Instance, SeqModule.Filter<Content<Key, NativeBitmapImage>>(IsRectangleContent<Key, NativeBitmapImage>.Instance, grid.Item2.Value));
      }
      throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ColorPickerControl.fs", 111, 26);
    }
  }

  /// <summary>
  /// Hide callback that forwards to hideColorPicker with the shared getContainer and the cell
  /// holding the is-showing subject.
  /// </summary>
  [Serializable]
  internal sealed class PickerVisibilityAction<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
  {
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
    public FSharpRef<BehaviorSubject<bool>> isShowing;
    [DebuggerNonUserCode]
    internal PickerVisibilityAction(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<BehaviorSubject<bool>> isShowing)
    {
      this.getContainer = getContainer;
      this.isShowing = isShowing;
    }

    public override Unit Invoke(Unit unitVar0)
    {
      ColorPickerControl.hideColorPicker<Key, NativeBitmapImage>(this.getContainer, this.isShowing, unitVar0);
      return null;
    }
  }

  /// <summary>
  /// Click handler bound to one rectangle container. It hides the picker first, then reports that
  /// rectangle's color.
  /// </summary>
  [Serializable]
  internal sealed class PickerClickHandler<Key, NativeBitmapImage> : FSharpFunc<MouseArgs, Unit>
  {
    public FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> colorPicked;
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
    public FSharpRef<BehaviorSubject<bool>> isShowing;
    public Container<Key, NativeBitmapImage> rect;
    [DebuggerNonUserCode]
    internal PickerClickHandler(FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> colorPicked, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<BehaviorSubject<bool>> isShowing, Container<Key, NativeBitmapImage> rect)
    {
      this.colorPicked = colorPicked;
      this.getContainer = getContainer;
      this.isShowing = isShowing;
      this.rect = rect;
    }
    public override Unit Invoke(MouseArgs _arg1)
    {
      ColorPickerControl.hideColorPicker<Key, NativeBitmapImage>(this.getContainer, this.isShowing, null);
      // Reads the rectangle's background at click time and rebuilds the color with toCol from its
      // A, R, G and B channels.
      CrossPlatformUI.Color background = this.rect.background.Value.Value;
      CrossPlatformUI.Color col = UIUtils.UIColors.toCol(background.A, background.R, background.G, background.B);
      // The callback is taken from the reference cell at click time, so assigning new contents
      // after the handler is built changes where the color goes.
      return this.colorPicked.contents.Invoke(col);
    }
  }

  /// <summary>
  /// Writes the side flag into the shared cell and changes no UI itself. ShowAnimationStarter reads
  /// the flag the next time the picker is shown.
  /// </summary>
  [Serializable]
  internal sealed class ShowOnRightSetter : FSharpFunc<bool, Unit>
  {
    public FSharpRef<bool> showOnRight;
    [DebuggerNonUserCode]
    internal ShowOnRightSetter(FSharpRef<bool> showOnRight)
    {
      this.showOnRight = showOnRight;
    }
    public override Unit Invoke(bool a)
    {
      this.showOnRight.contents = a;
      return null;
    }
  }

  /// <summary>
  /// Places the picker and picks which arrow to show from (isPro, (showOnRight, layout)).
  /// </summary>
  [Serializable]
  internal sealed class ArrowLayoutUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<bool, ColorPickerLayoutParams>>, Unit>
  {
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
    public Content<Key, NativeBitmapImage> colorPickerControl;
    [DebuggerNonUserCode]
    internal ArrowLayoutUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Content<Key, NativeBitmapImage> colorPickerControl)
    {
      this.getContainer = getContainer;
      this.colorPickerControl = colorPickerControl;
    }

    public override Unit Invoke(Tuple<bool, Tuple<bool, ColorPickerLayoutParams>> tupledArg)
    {
      bool isPro = tupledArg.Item1;
      Tuple<bool, ColorPickerLayoutParams> rest = tupledArg.Item2;
      bool showOnRight = rest.Item1;
      ColorPickerLayoutParams layoutParams = rest.Item2;
      Container<Key, NativeBitmapImage> contentContainer = CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.colorPickerControl);
      // On the right side the left position is layout.leftMargin. On the left side it is
      // leftMargin − 110, minus another 30 in pro mode. For example, leftMargin 300 on the left
      // side in pro mode gives 300 − 110 − 30 = 160.
      double left;
      if (showOnRight)
      {
        left = layoutParams.leftMarginValue;
      }
      else
      {
        double baseLeft = layoutParams.leftMarginValue - 110.0;
        double proOffset;
        if (isPro)
        {
          proOffset = 30.0;
        }
        else
        {
          proOffset = 0.0;
        }
        left = (baseLeft - proOffset);
      }
      // Shifts the margin back by 20 horizontally and 21 vertically and zeroes the right and
      // bottom margins. Continuing the example, left 160 and topMargin 100 give a margin of (140,
      // 79, 0, 0).
      contentContainer.margin.OnNext(new Tuple<double, double, double, double>(left - 20.0, layoutParams.topMarginValue - 21.0, 0.0, 0.0));
      // Exactly one arrow is visible: the left arrow when the picker shows on the right, and the
      // right arrow otherwise.
      this.getContainer.Invoke("leftArrowPolygon").visible.OnNext(showOnRight);
      this.getContainer.Invoke("rightArrowPolygon").visible.OnNext(!showOnRight);
      return null;
    }
  }

  /// <summary>
  /// Starts the show animation from the shared pro, side and is-showing cells.
  /// </summary>
  [Serializable]
  internal sealed class ShowAnimationStarter<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
  {
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
    public FSharpRef<bool> isProVal;
    public FSharpRef<BehaviorSubject<bool>> isShowing;
    public FSharpRef<bool> showOnRight;
    [DebuggerNonUserCode]
    internal ShowAnimationStarter(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> isProVal, FSharpRef<BehaviorSubject<bool>> isShowing, FSharpRef<bool> showOnRight)
    {
      this.getContainer = getContainer;
      this.isProVal = isProVal;
      this.isShowing = isShowing;
      this.showOnRight = showOnRight;
    }

    public override Unit Invoke(Unit unitVar0)
    {
      // Marks the picker as showing before the animation starts, so isShowing reads true while it
      // runs.
      this.isShowing.contents.OnNext(true);
      double gridWidth;
      // Uses the same target widths as ColorPickerWidthUpdater, 142 in pro mode and 112 in basic
      // mode.
      if (isProVal.contents)
      {
        gridWidth = 142.0;
      }
      else
      {
        gridWidth = 112.0;
      }
      // On the left side the grid starts offset by its own width and slides to 0 while its width
      // grows from 0. On the right side it grows from left 0 with no slide.
      double gridStartLeft;
      if (showOnRight.contents)
      {
        gridStartLeft = 0.0;
      }
      else
      {
        if (isProVal.contents)
        {
          gridStartLeft = 142.0;
        }
        else
        {
          gridStartLeft = 112.0;
        }
      }
      // On the left side the start is chosen so the alignment grid travels exactly the grid width
      // to reach 20: 20 − (−122) = 142 and 20 − (−92) = 112. On the right side it starts at 20 and
      // does not move.
      double alignmentStartLeft;
      if (showOnRight.contents)
      {
        alignmentStartLeft = 20.0;
      }
      else
      {
        if (isProVal.contents)
        {
          alignmentStartLeft = -122.0;
        }
        else
        {
          alignmentStartLeft = -92.0;
        }
      }
      // Sends three animations together through rootGrid's animate stream, although one of them
      // targets alignmentGrid. Each runs for 200 ms with exponential ease 7, and each has None for
      // its optional TimeSpan and for its completion callback.
      this.getContainer.Invoke("rootGrid").animate.OnNext(SeqModule.ToList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>[]
      {
        new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(this.getContainer.Invoke("rootGrid"), AnimationType.Width, FSharpOption<double>.Some(0.0), gridWidth, (FSharpOption<TimeSpan>) null, new TimeSpan(0, 0, 0, 0, 200), AnimationEase.NewExpodential(7.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>((FSharpOption<FSharpFunc<Unit, Unit>>) null)),
        new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(this.getContainer.Invoke("rootGrid"), AnimationType.Left, FSharpOption<double>.Some(gridStartLeft), 0.0, (FSharpOption<TimeSpan>) null, new TimeSpan(0, 0, 0, 0, 200), AnimationEase.NewExpodential(7.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>((FSharpOption<FSharpFunc<Unit, Unit>>) null)),
        new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(this.getContainer.Invoke("alignmentGrid"), AnimationType.Left, FSharpOption<double>.Some(alignmentStartLeft), 20.0, (FSharpOption<TimeSpan>) null, new TimeSpan(0, 0, 0, 0, 200), AnimationEase.NewExpodential(7.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>((FSharpOption<FSharpFunc<Unit, Unit>>) null))
      }));
      return null;
    }
  }

  /// <summary>
  /// Returns the current value of whichever subject the shared cell holds when it is called.
  /// </summary>
  [Serializable]
  internal sealed class IsShowingGetter : FSharpFunc<Unit, bool>
  {
    public FSharpRef<BehaviorSubject<bool>> isShowing;
    [DebuggerNonUserCode]
    internal IsShowingGetter(FSharpRef<BehaviorSubject<bool>> isShowing)
    {
      this.isShowing = isShowing;
    }

    public override bool Invoke(Unit unitVar0)
    {
      return this.isShowing.contents.Value;
    }
  }
}
