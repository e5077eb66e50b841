/*
 * Builds a help panel from a XAML file and wires its behaviour. An incoming stream of booleans
 * decides which side the panel hugs. A state stream for each of its three buttons recolours that
 * button. Releasing the left mouse button over a button opens a help web page. The handlers are
 * FSharpFunc subclasses that capture the view, so the view must be constructed, and its XAML
 * loaded, before any handler is subscribed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

public static class HelpWindow
{
  /// <summary>
  /// The cell starts as None. The getter below returns this same cell, so a value stored through it
  /// is seen by every caller.
  /// </summary>
  private static readonly FSharpRef<FSharpOption<Window>> currentWindowRef = new FSharpRef<FSharpOption<Window>>(FSharpOption<Window>.None);

  public static FSharpRef<FSharpOption<Window>> currentWindow
  {
    get
    {
      return currentWindowRef;
    }
  }

  /// <summary>
  /// The view is created first because every handler reaches named children through its accessor.
  /// The caller receives the wired view and is responsible for hosting it.
  /// </summary>
  public static HelpWindow.HelpWindowView createAboutWindow(System.Reactive.Subjects.BehaviorSubject<UIStrings.Lang> lang, System.IObservable<bool> showOnRightObv)
  {
    HelpWindow.HelpWindowView helpWindow = new HelpWindow.HelpWindowView();

    // The handler restyles the panel again for every boolean that showOnRightObv pushes.
    IDisposable showOnRightSub = FSharp.Control.Reactive.ObservableModule.subscribe<bool>((FSharpFunc<bool, Unit>) new HelpWindow.ShowOnRightHandler(helpWindow), showOnRightObv);

    CommonExtensions.AddToObservable<UIUtils.ButtonState>((IObservable<UIUtils.ButtonState>) UIUtils.UIElementToButtonsStateObv(helpWindow.tutorialButton),
        (FSharpFunc<UIUtils.ButtonState, Unit>) new HelpWindow.TutorialButtonStateHandler(helpWindow));

    CommonExtensions.AddToObservable<UIUtils.ButtonState>((IObservable<UIUtils.ButtonState>) UIUtils.UIElementToButtonsStateObv(helpWindow.faqButton),
        (FSharpFunc<UIUtils.ButtonState, Unit>) new HelpWindow.FaqButtonStateHandler(helpWindow));

    CommonExtensions.AddToObservable<UIUtils.ButtonState>((IObservable<UIUtils.ButtonState>) UIUtils.UIElementToButtonsStateObv(helpWindow.supportButton),
        (FSharpFunc<UIUtils.ButtonState, Unit>) new HelpWindow.SupportButtonStateHandler(helpWindow));

    // The page opens on button release rather than press. Process.Start passes the address to the
    // system's default handler.
    helpWindow.tutorialButton.MouseLeftButtonUp += (MouseButtonEventHandler) ((sender, e) =>
    {
      System.Diagnostics.Process.Start("http://help-site.example/tutorial.html");
    });

    helpWindow.faqButton.MouseLeftButtonUp += (MouseButtonEventHandler) ((sender, e) =>
    {
      System.Diagnostics.Process.Start("http://help-site.example/faq.html");
    });

    helpWindow.supportButton.MouseLeftButtonUp += (MouseButtonEventHandler) ((sender, e) =>
    {
      System.Diagnostics.Process.Start("http://help-site.example/contact.html");
    });

    return helpWindow;
  }

  public sealed class HelpWindowView : FsXaml.XamlContainer
  {
    /// <summary>
    /// Loads the named XAML file. The other constructor wraps an element that already exists and
    /// passes an empty path.
    /// </summary>
    public HelpWindowView() : base((FrameworkElement) null, "HelpWindow.xaml")
    {
    }

    public HelpWindowView(FrameworkElement existingElement) : base(existingElement, "")
    {
    }

    public Grid rootGrid
    {
      get
      {
        // The child is looked up by name on every access. The cast throws if the named element is
        // not a Grid, and the same applies to the other getters.
        return (Grid) this.Accessor.GetChild("rootGrid");
      }
    }

    public StackPanel alignmentGrid
    {
      get
      {
        return (StackPanel) this.Accessor.GetChild("alignmentGrid");
      }
    }

    public Grid headerGrid
    {
      get
      {
        return (Grid) this.Accessor.GetChild("headerGrid");
      }
    }

    public Grid tutorialButton
    {
      get
      {
        return (Grid) this.Accessor.GetChild("tutorialButton");
      }
    }

    public Grid faqButton
    {
      get
      {
        return (Grid) this.Accessor.GetChild("faqButton");
      }
    }

    public Grid supportButton
    {
      get
      {
        return (Grid) this.Accessor.GetChild("supportButton");
      }
    }
  }

  /// <summary>
  /// Captures the view so the subscription can reach its children each time a value arrives.
  /// </summary>
  [Serializable]
  internal class ShowOnRightHandler : FSharpFunc<bool, Unit>
  {
    public HelpWindow.HelpWindowView helpWindow;

    internal ShowOnRightHandler(HelpWindow.HelpWindowView helpWindow)
    {
      this.helpWindow = helpWindow;
    }

    public override Unit Invoke(bool showOnRight)
    {
      // For true, the header and content align left and the margin is (6,0,0,0). For false, they
      // align right and the margin is (0,0,6,0), so the 6-unit gap always sits on the aligned
      // side.
      this.helpWindow.headerGrid.HorizontalAlignment = showOnRight ? HorizontalAlignment.Left : HorizontalAlignment.Right;
      this.helpWindow.alignmentGrid.HorizontalAlignment = showOnRight ? HorizontalAlignment.Left : HorizontalAlignment.Right;
      this.helpWindow.Margin = new Thickness(showOnRight ? 6.0 : 0.0, 0.0, showOnRight ? 0.0 : 6.0, 0.0);
      // F# represents Unit as null, so returning null completes the call.
      return null;
    }
  }

  [Serializable]
  internal class TutorialButtonStateHandler : FSharpFunc<UIUtils.ButtonState, Unit>
  {
    public HelpWindow.HelpWindowView helpWindow;

    internal TutorialButtonStateHandler(HelpWindow.HelpWindowView helpWindow)
    {
      this.helpWindow = helpWindow;
    }

    /// <summary>
    /// A state whose Tag is 1 paints the button gray, and every other tag restores cyan.
    /// </summary>
    public override Unit Invoke(UIUtils.ButtonState state)
    {
      this.helpWindow.tutorialButton.Background = (Brush) UIUtils.colToBrush.Invoke(state.Tag == 1 ? UIUtils.UIColors.gray : UIUtils.UIColors.cyan);
      return null;
    }
  }

  [Serializable]
  internal class FaqButtonStateHandler : FSharpFunc<UIUtils.ButtonState, Unit>
  {
    public HelpWindow.HelpWindowView helpWindow;

    internal FaqButtonStateHandler(HelpWindow.HelpWindowView helpWindow)
    {
      this.helpWindow = helpWindow;
    }

    public override Unit Invoke(UIUtils.ButtonState state)
    {
      // Follows the same rule as the tutorial button, with yellow as the colour for tags other
      // than 1.
      this.helpWindow.faqButton.Background = (Brush) UIUtils.colToBrush.Invoke(state.Tag == 1 ? UIUtils.UIColors.gray : UIUtils.UIColors.yellow);
      return null;
    }
  }

  [Serializable]
  internal class SupportButtonStateHandler : FSharpFunc<UIUtils.ButtonState, Unit>
  {
    public HelpWindow.HelpWindowView helpWindow;

    internal SupportButtonStateHandler(HelpWindow.HelpWindowView helpWindow)
    {
      this.helpWindow = helpWindow;
    }

    public override Unit Invoke(UIUtils.ButtonState state)
    {
      // Follows the same rule again, with magenta as the colour for tags other than 1.
      this.helpWindow.supportButton.Background = (Brush) UIUtils.colToBrush.Invoke(state.Tag == 1 ? UIUtils.UIColors.gray : UIUtils.UIColors.magenta);
      return null;
    }
  }
}
