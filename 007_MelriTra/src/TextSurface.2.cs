/*
 * Supplies the pieces of a WPF text-entry surface: a XAML-backed marker control, an immutable
 * record describing one placed piece of text, and small function objects that react to mouse, pen
 * and text changes. Mouse enter and leave events on a preview Canvas are wired through add and
 * remove functions plus handler factories that wrap curried callbacks as WPF delegates, and
 * setters push hover state into a BehaviorSubject<bool>. Pen size and colour updates resize and
 * recolour a cursor Rectangle and shift a TextBox and TextBlock margin. Typing copies the TextBox
 * text into its mirroring TextBlock and rebuilds the TextItem kept in the TextBox Tag. Selection
 * changes split the text into three Runs whose colours follow the current pen colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using FSharp.Control.Reactive;
using FsXaml;
using ViewModel;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class TextSurface
{
  /// <summary>
  /// A UserControl whose visual tree comes from TextMoveCircle.xaml; its named elements are only
  /// reachable after InitializeComponent has injected that XAML.
  /// </summary>
  [TypeProviderXmlDoc("UserControl defined in TextMoveCircle.xaml")]
  public class TextMoveCircle : UserControl, IComponentConnector
  {
    /// <summary>
    /// Guards InitializeComponent so the XAML is injected at most once per instance, even if it is
    /// called again.
    /// </summary>
    private bool __components_initialized;

    /// <summary>
    /// Each named-element property looks the element up by name on every access rather than caching
    /// it, so it returns the element from the injected XAML.
    /// </summary>
    [TypeProviderXmlDoc("Gets the Polygon named polygon23")]
    public Polygon polygon23 => MemberAccessor.GetNamedMember<Polygon>((FrameworkElement) this, "polygon23");

    [TypeProviderXmlDoc("Gets the Polygon named polygon19")]
    public Polygon polygon19 => MemberAccessor.GetNamedMember<Polygon>((FrameworkElement) this, "polygon19");

    [TypeProviderXmlDoc("Gets the Rectangle named rect15")]
    public Rectangle rect15 => MemberAccessor.GetNamedMember<Rectangle>((FrameworkElement) this, "rect15");

    [TypeProviderXmlDoc("Gets the Polygon named polygon13")]
    public Polygon polygon13 => MemberAccessor.GetNamedMember<Polygon>((FrameworkElement) this, "polygon13");

    [TypeProviderXmlDoc("Gets the Polygon named polygon9")]
    public Polygon polygon9 => MemberAccessor.GetNamedMember<Polygon>((FrameworkElement) this, "polygon9");

    [TypeProviderXmlDoc("Gets the Rectangle named rect5")]
    public Rectangle rect5 => MemberAccessor.GetNamedMember<Rectangle>((FrameworkElement) this, "rect5");

    [TypeProviderXmlDoc("Gets the Canvas named Layer_1")]
    public Canvas Layer_1 => MemberAccessor.GetNamedMember<Canvas>((FrameworkElement) this, "Layer_1");

    [TypeProviderXmlDoc("Gets the Ellipse named circleEllipse")]
    public Ellipse circleEllipse => MemberAccessor.GetNamedMember<Ellipse>((FrameworkElement) this, "circleEllipse");

    /// <summary>
    /// Loads the XAML at construction, so the named-element properties work on any instance created
    /// through this constructor.
    /// </summary>
    public TextMoveCircle()
    {
      TextSurface.TextMoveCircle textMoveCircle = this;
      ((IComponentConnector) textMoveCircle).InitializeComponent();
    }

    /// <summary>
    /// Explicit interface implementation: sets the flag first, then loads TextMoveCircle.xaml into
    /// this instance, so a second call does nothing.
    /// </summary>
    void IComponentConnector.InitializeComponent()
    {
      TextSurface.TextMoveCircle textMoveCircle = this;
      if (Operators.Not(textMoveCircle.__components_initialized))
      {
        textMoveCircle.__components_initialized = true;
        InjectXaml.@from("TextMoveCircle.xaml", true, (object) textMoveCircle);
      }
    }

    /// <summary>
    /// Left empty; no element connections are made by id, and elements are reached by name through
    /// the properties above.
    /// </summary>
    void IComponentConnector.Connect(int connectionId, object target)
    {
    }
  }

  /// <summary>
  /// Immutable record holding one piece of text with its pen size, position and colour; equality
  /// and hashing are by value over all four fields.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class TextItem : IEquatable<TextSurface.TextItem>, IStructuralEquatable
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string text;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ViewModel.ViewModel.PenSize size;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Point position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ViewModel.ViewModel.Color color;

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public string Text
    {
      get
      {
        return this.text;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public ViewModel.ViewModel.PenSize Size
    {
      get
      {
        return this.size;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public Point Position
    {
      get
      {
        return this.position;
      }
    }

    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public ViewModel.ViewModel.Color Color
    {
      get
      {
        return this.color;
      }
    }

    /// <summary>
    /// Stores the arguments as given with no checks, so text may be null; hashing and equality both
    /// handle a null text.
    /// </summary>
    public TextItem(string text, ViewModel.ViewModel.PenSize size, Point position, ViewModel.ViewModel.Color color)
    {
      this.text = text;
      this.size = size;
      this.position = position;
      this.color = color;
    }

    public override string ToString()
    {
      // Formats the record with the %+A pattern, which prints each field by name.
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TextSurface.TextItem, string>>(new PrintfFormat<FSharpFunc<TextSurface.TextItem, string>, Unit, string, string, TextSurface.TextItem>("%+A")).Invoke(this);
    }

    public int GetHashCode(IEqualityComparer comp)
    {
      if (this == null)
        return 0;
      int hash = 0;
      // Fields are folded in the order color, position, size, text; each step adds the field hash
      // to the running hash shifted left by 6 plus shifted right by 2, then adds the fixed
      // constant. Reordering these lines changes every hash value.
      hash = -1640531527 + (this.color.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Point>(comp, this.position) + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + (this.size.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
      // A null text contributes 0, so an item with null text still hashes without throwing.
      hash = -1640531527 + ((this.text == null ? 0 : this.text.GetHashCode()) + ((hash << 6) + (hash >> 2)));
      return hash;
    }

    public sealed override int GetHashCode()
    {
      // Uses the generic equality comparer, so this hash agrees with Equals(TextItem) for items
      // whose fields are equal.
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Compares text, size, position and colour in that order and stops at the first mismatch;
    /// every comparison except the text goes through the supplied comparer. Any object that is not
    /// a TextItem gives false.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if (this != null)
      {
        TextSurface.TextItem anotherTextItem = obj as TextSurface.TextItem;
        if (anotherTextItem != null)
        {
          string str = this.text;
          TextSurface.TextItem textItem = anotherTextItem;
          // string.Equals is ordinal and treats two null texts as equal.
          if (!string.Equals(str, textItem.text))
            return false;
          ViewModel.ViewModel.PenSize penSize1 = this.size;
          textItem = anotherTextItem;
          ViewModel.ViewModel.PenSize penSize2 = textItem.size;
          if (!penSize1.Equals((object) penSize2, comp))
            return false;
          if (!LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Point>(comp, this.position, anotherTextItem.position))
            return false;
          ViewModel.ViewModel.Color color = this.color;
          textItem = anotherTextItem;
          ViewModel.ViewModel.Color c = textItem.color;
          return color.Equals((object) c, comp);
        }
        else
          return false;
      }
      else
        return !(obj != null);
    }

    /// <summary>
    /// Typed equality with the same field order as the comparer form; the position uses the
    /// equivalence-relation form of F# generic equality instead of a passed comparer.
    /// </summary>
    public bool Equals(TextSurface.TextItem obj)
    {
      if (this != null)
      {
        if (obj != null)
        {
          if (!string.Equals(this.text, obj.text))
            return false;
          if (!this.size.Equals(obj.size))
            return false;
          if (!LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Point>(this.position, obj.position))
            return false;
          return this.color.Equals(obj.color);
        }
        else
          return false;
      }
      else
        return !(obj != null);
    }

    /// <summary>
    /// Any object that is not a TextItem, including null, is unequal; otherwise the typed Equals
    /// decides.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
      TextSurface.TextItem anotherTextItem = obj as TextSurface.TextItem;
      if (anotherTextItem != null)
        return this.Equals(anotherTextItem);
      else
        return false;
    }
  }

  /// <summary>
  /// Attaches a given handler to the preview canvas MouseEnter event. Its partner below can only
  /// detach the same delegate instance, so the handler produced by the factory must be kept and
  /// passed to both.
  /// </summary>
  [Serializable]
  internal sealed class PreviewEnterSubscribe : FSharpFunc<MouseEventHandler, Unit>
  {
    public Canvas previewCanvas;

    [DebuggerNonUserCode]
    internal PreviewEnterSubscribe(Canvas previewCanvas)
    {
      this.previewCanvas = previewCanvas;
    }

    public override Unit Invoke(MouseEventHandler eventDelegate)
    {
      this.previewCanvas.MouseEnter += eventDelegate;
      return (Unit) null;
    }
  }

  /// <summary>
  /// Detaches a handler from MouseEnter; a handler built separately from the same callback is a
  /// different delegate and would stay attached.
  /// </summary>
  [Serializable]
  internal sealed class PreviewEnterUnsubscribe : FSharpFunc<MouseEventHandler, Unit>
  {
    public Canvas previewCanvas;

    [DebuggerNonUserCode]
    internal PreviewEnterUnsubscribe(Canvas previewCanvas)
    {
      this.previewCanvas = previewCanvas;
    }

    public override Unit Invoke(MouseEventHandler eventDelegate)
    {
      this.previewCanvas.MouseEnter -= eventDelegate;
      return (Unit) null;
    }
  }

  /// <summary>
  /// Holds a curried callback and exposes it as a method with the two-argument MouseEventHandler
  /// shape, so it can back a WPF delegate.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [SpecialName]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class MouseEnterInvoke
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;

    public MouseEnterInvoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }

    internal void Invoke(object delegateArg0, MouseEventArgs delegateArg1)
    {
      // Passes the sender and the event arguments to the curried callback in a single call.
      FSharpFunc<object, MouseEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
    }
  }

  /// <summary>
  /// Turns a curried callback into a MouseEventHandler; each call builds a new wrapper, so two
  /// calls with the same callback give delegates that do not compare equal.
  /// </summary>
  [Serializable]
  internal sealed class MouseEnterHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler>
  {
    [DebuggerNonUserCode]
    internal MouseEnterHandlerFactory()
    {
    }

    public override MouseEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
    {
      return new MouseEventHandler(new TextSurface.MouseEnterInvoke(callback).Invoke);
    }
  }

  /// <summary>
  /// Marks the pointer as over the preview canvas by pushing true into the shared
  /// BehaviorSubject&lt;bool&gt;, which also becomes its current value for later subscribers.
  /// </summary>
  [Serializable]
  internal sealed class MouseEnterSetter : FSharpFunc<MouseEventArgs, Unit>
  {
    public BehaviorSubject<bool> bs;

    [DebuggerNonUserCode]
    internal MouseEnterSetter(BehaviorSubject<bool> bs)
    {
      this.bs = bs;
    }

    /// <summary>
    /// The event arguments are ignored; only the fact that the event fired matters.
    /// </summary>
    public override Unit Invoke(MouseEventArgs args)
    {
      this.bs.OnNext(true);
      return (Unit) null;
    }
  }

  /// <summary>
  /// MouseLeave counterpart of the enter-subscription function, with the same rule that the
  /// delegate attached must be the one later removed.
  /// </summary>
  [Serializable]
  internal sealed class PreviewLeaveSubscribe : FSharpFunc<MouseEventHandler, Unit>
  {
    public Canvas previewCanvas;

    [DebuggerNonUserCode]
    internal PreviewLeaveSubscribe(Canvas previewCanvas)
    {
      this.previewCanvas = previewCanvas;
    }

    public override Unit Invoke(MouseEventHandler eventDelegate)
    {
      this.previewCanvas.MouseLeave += eventDelegate;
      return (Unit) null;
    }
  }

  /// <summary>
  /// Removes a handler from MouseLeave; it must be the same delegate instance that was added.
  /// </summary>
  [Serializable]
  internal sealed class PreviewLeaveUnsubscribe : FSharpFunc<MouseEventHandler, Unit>
  {
    public Canvas previewCanvas;

    [DebuggerNonUserCode]
    internal PreviewLeaveUnsubscribe(Canvas previewCanvas)
    {
      this.previewCanvas = previewCanvas;
    }

    public override Unit Invoke(MouseEventHandler eventDelegate)
    {
      this.previewCanvas.MouseLeave -= eventDelegate;
      return (Unit) null;
    }
  }

  /// <summary>
  /// MouseLeave counterpart of the enter wrapper, forwarding the sender and arguments to the
  /// curried callback.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [SpecialName]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class MouseLeaveInvoke
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback;

    public MouseLeaveInvoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }

    internal void Invoke(object delegateArg0, MouseEventArgs delegateArg1)
    {
      FSharpFunc<object, MouseEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
    }
  }

  /// <summary>
  /// Builds a new MouseEventHandler around the callback on every call, so callers must keep the
  /// result to detach it later.
  /// </summary>
  [Serializable]
  internal sealed class MouseLeaveHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>>, MouseEventHandler>
  {
    [DebuggerNonUserCode]
    internal MouseLeaveHandlerFactory()
    {
    }

    public override MouseEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseEventArgs, Unit>> callback)
    {
      return new MouseEventHandler(new TextSurface.MouseLeaveInvoke(callback).Invoke);
    }
  }

  /// <summary>
  /// Pushes false into the same hover subject when the pointer leaves, so the subject holds the
  /// latest enter or leave state.
  /// </summary>
  [Serializable]
  internal sealed class MouseLeaveSetter : FSharpFunc<MouseEventArgs, Unit>
  {
    public BehaviorSubject<bool> bs;

    [DebuggerNonUserCode]
    internal MouseLeaveSetter(BehaviorSubject<bool> bs)
    {
      this.bs = bs;
    }

    public override Unit Invoke(MouseEventArgs args)
    {
      this.bs.OnNext(false);
      return (Unit) null;
    }
  }

  /// <summary>
  /// Resizes the cursor Rectangle to match a pen size, scaling width and height linearly with
  /// sizeToNum.
  /// </summary>
  [Serializable]
  internal sealed class CursorSizeUpdate : FSharpFunc<ViewModel.ViewModel.PenSize, Unit>
  {
    public Rectangle rect;

    [DebuggerNonUserCode]
    internal CursorSizeUpdate(Rectangle rect)
    {
      this.rect = rect;
    }

    public override Unit Invoke(ViewModel.ViewModel.PenSize size)
    {
      // Width is sizeToNum times 12 times 0.4 times 105/112; for a size value of 2.0 that is 2 x
      // 12 x 0.4 x 0.9375 = 9.0.
      this.rect.Width = TextSurface.sizeToNum(size) * 12.0 * 0.4 * (105.0 / 112.0);
      // Height uses 56 in place of 12 and an extra factor of 1.2; for 2.0 that is 2 x 56 x 0.4 x
      // 0.9375 x 1.2 = 50.4, keeping the height to width ratio at 5.6 for every size.
      this.rect.Height = TextSurface.sizeToNum(size) * 56.0 * 0.4 * (105.0 / 112.0) * 1.2;
      return (Unit) null;
    }
  }

  [Serializable]
  internal sealed class CursorColorUpdate : FSharpFunc<ViewModel.ViewModel.Color, Unit>
  {
    public Rectangle rect;

    [DebuggerNonUserCode]
    internal CursorColorUpdate(Rectangle rect)
    {
      this.rect = rect;
    }

    public override Unit Invoke(ViewModel.ViewModel.Color col)
    {
      // The brush is replaced by a frozen copy, which WPF lets other threads read and need not
      // watch for changes.
      this.rect.Fill = (Brush) ((Freezable) TextSurface.colorToBrush(col)).GetAsFrozen();
      return (Unit) null;
    }
  }

  /// <summary>
  /// Moves the TextBox and its mirroring TextBlock as the pen size changes, so both stay placed in
  /// step with the text size.
  /// </summary>
  [Serializable]
  internal sealed class TextMarginUpdate : FSharpFunc<ViewModel.ViewModel.PenSize, Unit>
  {
    public TextBox textBox;
    public TextBlock textBlock;

    [DebuggerNonUserCode]
    internal TextMarginUpdate(TextBox textBox, TextBlock textBlock)
    {
      this.textBox = textBox;
      this.textBlock = textBlock;
    }

    public override Unit Invoke(ViewModel.ViewModel.PenSize size)
    {
      // Thickness is a struct, so the margin is copied, edited and written back; changing the copy
      // alone would not move the TextBox.
      Thickness margin = this.textBox.Margin;
      // Left is minus sizeToNum minus 1 and Top is minus 9 times sizeToNum; for a size value of
      // 2.0 that gives Left -3 and Top -18, with Right and Bottom kept.
      margin.Left = (-5.0 / 5.0 * TextSurface.sizeToNum(size) - 1.0);
      margin.Top = (-45.0 / 5.0 * TextSurface.sizeToNum(size));
      this.textBox.Margin = margin;
      // The TextBlock takes its whole margin from penSizeToMargin rather than the two-field
      // adjustment used for the TextBox.
      this.textBlock.Margin = TextSurface.penSizeToMargin(size);
      return (Unit) null;
    }
  }

  /// <summary>
  /// Attaches a handler to the TextBox TextChanged event; removal needs the same delegate instance.
  /// </summary>
  [Serializable]
  internal sealed class TextChangedSubscribe : FSharpFunc<TextChangedEventHandler, Unit>
  {
    public TextBox textBox;

    [DebuggerNonUserCode]
    internal TextChangedSubscribe(TextBox textBox)
    {
      this.textBox = textBox;
    }

    public override Unit Invoke(TextChangedEventHandler eventDelegate)
    {
      this.textBox.TextChanged += eventDelegate;
      return (Unit) null;
    }
  }

  /// <summary>
  /// Detaches a TextChanged handler added by the matching subscribe function.
  /// </summary>
  [Serializable]
  internal sealed class TextChangedUnsubscribe : FSharpFunc<TextChangedEventHandler, Unit>
  {
    public TextBox textBox;

    [DebuggerNonUserCode]
    internal TextChangedUnsubscribe(TextBox textBox)
    {
      this.textBox = textBox;
    }

    public override Unit Invoke(TextChangedEventHandler eventDelegate)
    {
      this.textBox.TextChanged -= eventDelegate;
      return (Unit) null;
    }
  }

  /// <summary>
  /// Holds a curried callback and exposes it with the TextChangedEventHandler shape so it can back
  /// a WPF delegate.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [SpecialName]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class TextChangedInvoke
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<object, FSharpFunc<TextChangedEventArgs, Unit>> callback;

    public TextChangedInvoke(FSharpFunc<object, FSharpFunc<TextChangedEventArgs, Unit>> callback)
    {
      this.callback = callback;
    }

    internal void Invoke(object delegateArg0, TextChangedEventArgs delegateArg1)
    {
      FSharpFunc<object, TextChangedEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
    }
  }

  /// <summary>
  /// Wraps a curried callback in a new TextChangedEventHandler on every call.
  /// </summary>
  [Serializable]
  internal sealed class TextChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<TextChangedEventArgs, Unit>>, TextChangedEventHandler>
  {
    [DebuggerNonUserCode]
    internal TextChangedHandlerFactory()
    {
    }

    public override TextChangedEventHandler Invoke(FSharpFunc<object, FSharpFunc<TextChangedEventArgs, Unit>> callback)
    {
      return new TextChangedEventHandler(new TextSurface.TextChangedInvoke(callback).Invoke);
    }
  }

  /// <summary>
  /// Keeps the mirroring TextBlock and the TextItem stored in the TextBox Tag in step with what has
  /// been typed.
  /// </summary>
  [Serializable]
  internal sealed class TextChangedUpdate : FSharpFunc<TextChangedEventArgs, Unit>
  {
    public TextBox textBox;
    public TextBlock textBlock;

    [DebuggerNonUserCode]
    internal TextChangedUpdate(TextBox textBox, TextBlock textBlock)
    {
      this.textBox = textBox;
      this.textBlock = textBlock;
    }

    public override Unit Invoke(TextChangedEventArgs args)
    {
      // The TextBlock text is set before the Tag is rebuilt, so it shows the new text even if
      // rebuilding the Tag then throws.
      this.textBlock.Text = this.textBox.Text;
      TextBox textBox = this.textBox;
      // Precondition: the TextBox Tag must already hold a TextItem; otherwise the unbox or the
      // reads of its fields fail.
      TextSurface.TextItem textItem = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<TextSurface.TextItem>(this.textBox.Tag);
      // The record is immutable, so a new TextItem is built with the new text while size, position
      // and colour are copied from the old one.
      textBox.Tag = new TextSurface.TextItem(this.textBox.Text, textItem.Size, textItem.Position, textItem.Color);
      return (Unit) null;
    }
  }

  /// <summary>
  /// Recolours the three Runs that split the text around its selection whenever the pen colour
  /// changes.
  /// </summary>
  [Serializable]
  internal sealed class RunColorUpdate : FSharpFunc<ViewModel.ViewModel.Color, Unit>
  {
    public Run txt1;
    public Run selTxt;
    public Run txt2;

    [DebuggerNonUserCode]
    internal RunColorUpdate(Run txt1, Run selTxt, Run txt2)
    {
      this.txt1 = txt1;
      this.selTxt = selTxt;
      this.txt2 = txt2;
    }

    /// <summary>
    /// The unselected Runs take the pen colour. The selected Run is drawn black only when the pen
    /// colour is pure white (red, green and blue all 255) and white in every other case, alpha not
    /// being checked.
    /// </summary>
    public override Unit Invoke(ViewModel.ViewModel.Color col)
    {
      ((TextElement) this.txt1).Foreground = (Brush) ((Freezable) TextSurface.colorToBrush(col)).GetAsFrozen();
      ((TextElement) this.txt2).Foreground = (Brush) ((Freezable) TextSurface.colorToBrush(col)).GetAsFrozen();
      Run selTxt = this.selTxt;
      Color color;
      if (col.Red == (byte) 255 && col.Green == (byte) 255 && col.Blue == (byte) 255)
        color = Colors.Black;
      else
        color = Colors.White;
      ((TextElement) selTxt).Foreground = (Brush) ((Freezable) new SolidColorBrush(color)).GetAsFrozen();
      return (Unit) null;
    }
  }

  /// <summary>
  /// On each selection change, rebuilds the TextBlock as three Runs (before, selected, after) whose
  /// colours follow the penColor subject.
  /// </summary>
  [Serializable]
  internal sealed class SelectionRunsUpdate : FSharpFunc<RoutedEventArgs, Unit>
  {
    public BehaviorSubject<ViewModel.ViewModel.Color> penColor;
    /// <summary>
    /// The subscription is marked NonSerialized, so a serialized copy of this object carries no
    /// live subscription.
    /// </summary>
    [NonSerialized]
    private IDisposable runColorSubscription;
    public TextBox textBox;
    public TextBlock textBlock;

    [DebuggerNonUserCode]
    internal SelectionRunsUpdate(BehaviorSubject<ViewModel.ViewModel.Color> penColor, TextBox textBox, TextBlock textBlock)
    {
      this.penColor = penColor;
      this.textBox = textBox;
      this.textBlock = textBlock;
    }

    public override Unit Invoke(RoutedEventArgs args)
    {
      // Text before the selection; a SelectionStart of 0 gives an empty Run.
      Run before = new Run(this.textBox.SelectionStart <= 0 ? "" : this.textBox.Text.Substring(0, this.textBox.SelectionStart));
      // The selected text; with nothing selected the length is 0 and the Run is empty.
      Run selected = new Run(this.textBox.SelectionLength <= 0 ? "" : this.textBox.Text.Substring(this.textBox.SelectionStart, this.textBox.SelectionLength));
      // The rest of the text after the selection. For "hello" with SelectionStart 1 and
      // SelectionLength 3 the three Runs are "h", "ell" and "o", since Substring(4, 1) takes the
      // last character.
      Run after = new Run(this.textBox.Text.Substring(this.textBox.SelectionStart + this.textBox.SelectionLength, this.textBox.Text.Length - (this.textBox.SelectionStart + this.textBox.SelectionLength)));
      // A BehaviorSubject replays its current value to a new subscriber, so the three runs are
      // coloured before they reach the TextBlock. Each invocation replaces the previous
      // subscription on penColor.
      if (this.runColorSubscription != null)
        this.runColorSubscription.Dispose();
      IDisposable disposable = ObservableModule.subscribe<ViewModel.ViewModel.Color>((FSharpFunc<ViewModel.ViewModel.Color, Unit>) new TextSurface.RunColorUpdate(before, selected, after), (IObservable<ViewModel.ViewModel.Color>) this.penColor);
      this.runColorSubscription = disposable;
      // Clearing first keeps the TextBlock at exactly three Runs after every call instead of
      // appending a new set each time.
      this.textBlock.Inlines.Clear();
      // The Runs are added in order before, selected, after, so the TextBlock reads as the
      // original text.
      this.textBlock.Inlines.AddRange((IEnumerable) FSharpList<Run>.Cons(before, FSharpList<Run>.Cons(selected, FSharpList<Run>.Cons(after, FSharpList<Run>.Empty))));
      return (Unit) null;
    }
  }
}
