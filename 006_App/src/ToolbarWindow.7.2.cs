/*
 * Defines the toolbar's function objects as F# closures written as FSharpFunc subclasses. Most of
 * them forward a value into a Reactive subject, write a flag into a ref cell, or compose two
 * functions to format and trace a bool. Others compute the window container margin or construct a
 * side window when invoked. State is shared through the ref cells and subjects passed to
 * constructors, so a write by one closure is seen by every holder of the same object. The
 * unit-returning Invoke methods return null, which is how F# represents the unit value.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using CrossPlatformUI;
using ToolbarButtonUtils;
using EpicPenCommonUtils;
using System.Reactive.Subjects;
using SideWindows;

public static partial class ToolbarWindow
{
  [System.Serializable]
  internal sealed class DisposeAll : FSharpFunc<Unit, Unit>
  {
    /// <summary>
    /// Ref cell holding the registered disposables; other code can append to the same cell between
    /// invocations.
    /// </summary>
    public FSharpRef<FSharpList<IDisposable>> disposables;

    internal DisposeAll(FSharpRef<FSharpList<IDisposable>> disposables)
    {
      this.disposables = disposables;
    }

    public override Unit Invoke(Unit _arg20)
    {
      // The list is read before the reset so the helper receives every item registered up to this
      // call.
      FSharpList<IDisposable> current = disposables.Value;
      new ga(fz.aop).Invoke(current);
      // Clearing the cell means a second invocation passes an empty list instead of handing the
      // same items over again.
      disposables.Value = FSharpList<IDisposable>.Empty;
      return null;
    }
  }

  [System.Serializable]
  internal sealed class IsBelowSecondBound : FSharpFunc<Tuple<Tuple<int, int, int, int>, double>, bool>
  {
    /// <summary>
    /// Stateless, so one shared instance serves every caller.
    /// </summary>
    internal static readonly IsBelowSecondBound Instance = new IsBelowSecondBound();

    internal IsBelowSecondBound()
    {
    }

    public override bool Invoke(Tuple<Tuple<int, int, int, int>, double> tupledArg)
    {
      Tuple<int, int, int, int> bounds = tupledArg.Item1;
      double value = tupledArg.Item2;
      // Only the second element of the quadruple is compared; the other three are ignored. For
      // example, bounds (0, 100, 50, 200) with value 80 gives true, and value 100 gives false
      // because the comparison is strict.
      return value < bounds.Item2;
    }
  }

  [System.Serializable]
  internal sealed class PushBool : FSharpFunc<bool, Unit>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public BehaviorSubject<bool> objectArg;

    internal PushBool(BehaviorSubject<bool> objectArg)
    {
      this.objectArg = objectArg;
    }

    public override Unit Invoke(bool arg00)
    {
      objectArg.OnNext(arg00);
      return null;
    }
  }

  [System.Serializable]
  internal sealed class StoreCanMenuFitRight : FSharpFunc<bool, Unit>
  {
    /// <summary>
    /// Ref cell shared with other closures, so the stored flag can be read later without
    /// subscribing to anything.
    /// </summary>
    public FSharpRef<bool> canMenuFitRightVal;

    internal StoreCanMenuFitRight(FSharpRef<bool> canMenuFitRightVal)
    {
      this.canMenuFitRightVal = canMenuFitRightVal;
    }

    public override Unit Invoke(bool fitRight)
    {
      canMenuFitRightVal.Value = fitRight;
      return null;
    }
  }

  [System.Serializable]
  internal sealed class UpdateWindowContainerMargin<Key, NativeBitmapImage> : FSharpFunc<Tuple<double, bool>, Unit>
  {
    /// <summary>
    /// Looks up a named container; each call fetches "windowContainer" afresh.
    /// </summary>
    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;

    internal UpdateWindowContainerMargin(FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer)
    {
      this.getGridContainer = getGridContainer;
    }

    public override Unit Invoke(Tuple<double, bool> tupledArg)
    {
      double width = tupledArg.Item1;
      bool fitRight = tupledArg.Item2;
      BehaviorSubject<Tuple<double, double, double, double>> margin = getGridContainer.Invoke("windowContainer").margin;
      // The conditional binds looser than the subtraction, so the width only affects the
      // non-fitting case. With width 300, fitRight true gives 570 and fitRight false gives 220.
      double left = fitRight ? 570.0 : 520.0 - width;
      // The second component is fixed at 28 and the last two at zero, so each update replaces the
      // whole margin rather than adjusting a single side.
      margin.OnNext(new Tuple<double, double, double, double>(left, 28.0, 0.0, 0.0));
      return null;
    }
  }

  [System.Serializable]
  internal sealed class FormatBool : FSharpFunc<bool, string>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<bool, string> clo1;

    internal FormatBool(FSharpFunc<bool, string> clo1)
    {
      this.clo1 = clo1;
    }

    public override string Invoke(bool arg10)
    {
      return clo1.Invoke(arg10);
    }
  }

  [System.Serializable]
  internal sealed class TraceString : FSharpFunc<string, Unit>
  {
    /// <summary>
    /// Stateless, so one shared instance is reused.
    /// </summary>
    internal static readonly TraceString Instance = new TraceString();

    internal TraceString()
    {
    }

    public override Unit Invoke(string str)
    {
      Utils.trace(str);
      return null;
    }
  }

  [System.Serializable]
  internal sealed class FormatAndTrace : FSharpFunc<bool, Unit>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<bool, string> func1;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<string, Unit> func2;

    internal FormatAndTrace(FSharpFunc<bool, string> func1, FSharpFunc<string, Unit> func2)
    {
      this.func1 = func1;
      this.func2 = func2;
    }

    public override Unit Invoke(bool x)
    {
      return func2.Invoke(func1.Invoke(x));
    }
  }

  [System.Serializable]
  internal sealed class HoverOtherButtonFirst : FSharpFunc<MouseArgs, Unit>
  {
    public Subject<MenuButtons> buttonHovered;

    internal HoverOtherButtonFirst(Subject<MenuButtons> buttonHovered)
    {
      this.buttonHovered = buttonHovered;
    }

    /// <summary>
    /// The mouse arguments are ignored; every event publishes the same OtherButton value.
    /// </summary>
    public override Unit Invoke(MouseArgs _arg22)
    {
      buttonHovered.OnNext(MenuButtons.OtherButton);
      return null;
    }
  }

  [System.Serializable]
  internal sealed class HoverOtherButtonSecond : FSharpFunc<MouseArgs, Unit>
  {
    public Subject<MenuButtons> buttonHovered;

    internal HoverOtherButtonSecond(Subject<MenuButtons> buttonHovered)
    {
      this.buttonHovered = buttonHovered;
    }

    /// <summary>
    /// Same behavior as HoverOtherButtonFirst; both report OtherButton on the shared subject
    /// regardless of the event details.
    /// </summary>
    public override Unit Invoke(MouseArgs _arg23)
    {
      buttonHovered.OnNext(MenuButtons.OtherButton);
      return null;
    }
  }

  [System.Serializable]
  internal sealed class PushUnitFirst : FSharpFunc<Unit, Unit>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Subject<Unit> objectArg;

    internal PushUnitFirst(Subject<Unit> objectArg)
    {
      this.objectArg = objectArg;
    }

    public override Unit Invoke(Unit arg00)
    {
      // Forwards the unit value so subscribers react to the signal alone.
      objectArg.OnNext(arg00);
      return null;
    }
  }

  [System.Serializable]
  internal sealed class CreateSettingsSideWindow<Key, NativeBitmapImage> : FSharpFunc<Unit, SettingsSideWindow<NativeBitmapImage, Key>>
  {
    /// <summary>
    /// Parameters captured at construction and reused for every window this closure builds.
    /// </summary>
    public CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

    internal CreateSettingsSideWindow(CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars)
    {
      this.pars = pars;
    }

    public override SettingsSideWindow<NativeBitmapImage, Key> Invoke(Unit unitVar)
    {
      // Each invocation builds a new window from the same parameters. Nothing is cached here, so
      // repeated calls produce separate instances. The window's type arguments are ordered
      // NativeBitmapImage then Key, the reverse of this class.
      return new SettingsSideWindow<NativeBitmapImage, Key>(pars);
    }
  }

  [System.Serializable]
  internal sealed class CreateHelpSideWindow<Key, NativeBitmapImage> : FSharpFunc<Unit, HelpSideWindow<Key, NativeBitmapImage>>
  {
    public CreateHelpSideWindowParam pars;

    internal CreateHelpSideWindow(CreateHelpSideWindowParam pars)
    {
      this.pars = pars;
    }

    public override HelpSideWindow<Key, NativeBitmapImage> Invoke(Unit unitVar)
    {
      // A new help window per call, built from the stored parameter object.
      return new HelpSideWindow<Key, NativeBitmapImage>(pars);
    }
  }

  [System.Serializable]
  internal sealed class CreateUpgradeSideWindow<Key, NativeBitmapImage> : FSharpFunc<Unit, UpgradeSideWindow<NativeBitmapImage, Key>>
  {
    public CreateUpgradeSideWindowParam<Key, NativeBitmapImage> pars;

    internal CreateUpgradeSideWindow(CreateUpgradeSideWindowParam<Key, NativeBitmapImage> pars)
    {
      this.pars = pars;
    }

    public override UpgradeSideWindow<NativeBitmapImage, Key> Invoke(Unit unitVar)
    {
      // A new upgrade window per call. As with the settings window, the type arguments are
      // reversed relative to this class.
      return new UpgradeSideWindow<NativeBitmapImage, Key>(pars);
    }
  }

  [System.Serializable]
  internal sealed class PushUnitSecond : FSharpFunc<Unit, Unit>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Subject<Unit> objectArg;

    internal PushUnitSecond(Subject<Unit> objectArg)
    {
      this.objectArg = objectArg;
    }

    public override Unit Invoke(Unit arg00)
    {
      // Forwards the unit value to the subject unchanged.
      objectArg.OnNext(arg00);
      return null;
    }
  }

  [System.Serializable]
  internal sealed class PushAction : FSharpFunc<FSharpFunc<Unit, Unit>, Unit>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Subject<FSharpFunc<Unit, Unit>> objectArg;

    internal PushAction(Subject<FSharpFunc<Unit, Unit>> objectArg)
    {
      this.objectArg = objectArg;
    }

    public override Unit Invoke(FSharpFunc<Unit, Unit> arg00)
    {
      // Publishes the action itself rather than running it; subscribers decide whether and when to
      // call it.
      objectArg.OnNext(arg00);
      return null;
    }
  }

  [System.Serializable]
  internal sealed class CreateAboutSideWindow<Key, NativeBitmapImage> : FSharpFunc<Unit, AboutSideWindow<Key, NativeBitmapImage>>
  {
    public CreateAboutSideWindowParam<NativeBitmapImage> pars;

    internal CreateAboutSideWindow(CreateAboutSideWindowParam<NativeBitmapImage> pars)
    {
      this.pars = pars;
    }

    public override AboutSideWindow<Key, NativeBitmapImage> Invoke(Unit unitVar)
    {
      // A new about window per call, built from the stored parameters.
      return new AboutSideWindow<Key, NativeBitmapImage>(pars);
    }
  }

  [System.Serializable]
  internal sealed partial class ShowSideWindow<Key, NativeBitmapImage> : OptimizedClosures.FSharpFunc<aa<Key, NativeBitmapImage>, FSharpOption<object>, Unit>
  {
    /// <summary>
    /// Subject the closure holds for publishing which menu button was pressed.
    /// </summary>
    public Subject<MenuButtons> buttonPressed;

    public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;

    /// <summary>
    /// Subject carrying the side window's width, with its current value held for new subscribers.
    /// </summary>
    public BehaviorSubject<double> sideWindowWidth;

    public BehaviorSubject<bool> canMenuFitRight;

    /// <summary>
    /// Ref cell holding the optional previously shown window. It is passed in rather than created
    /// here, so other closures holding the same cell see its updates.
    /// </summary>
    public FSharpRef<FSharpOption<aa<Key, NativeBitmapImage>>> previousWindow;

    internal ShowSideWindow(Subject<MenuButtons> buttonPressed, FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<aa<Key, NativeBitmapImage>>> previousWindow)
    {
      // The constructor only stores the five references it is given. The subjects and the ref cell
      // stay owned by the caller that passed them in.
      this.buttonPressed = buttonPressed;
      this.getGridContainer = getGridContainer;
      this.sideWindowWidth = sideWindowWidth;
      this.canMenuFitRight = canMenuFitRight;
      this.previousWindow = previousWindow;
    }
  }
}
