/*
 * Holds small F# function objects that the about side window uses to fill its about panel, style
 * it from the licencing status, animate it and turn WPF events into observables. The version and
 * licence path runs through SplitVersionTuple, then VersionTupleCurried, then
 * CombineLicenceVersionTuple, which together build one triple of translator, version and status.
 * ShowAboutVersionAndLicence writes that triple into the panel's text blocks, and
 * UpdateLicenceLogo styles the logo from the same status. Each Subscribe/Unsubscribe pair plus a
 * handler factory supplies the add, remove and wrap arguments that RuntimeHelpers.CreateEvent
 * needs to expose a control event as an observable. BindHoverImageEvents builds on these for
 * images and pushes its subscriptions onto the window's shared dispList.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using FSharp.Control.Reactive;
using UIStrings;
using AboutSideWindow = SideWindows.AboutSideWindow;
using AboutWindow = SideWindows.AboutWindow;
using ButtonState = UIUtils.ButtonState;
using Lang = ViewModel.abt.Lang;
using LicenceInfo = ViewModel.abt.LicenceInfo;
using LicencingStatus = ViewModel.abt.LicencingStatus;

namespace App.AboutPanel
{
  internal static class AboutClosures
  {
    /// <summary>
    /// Identity continuation for PrintFormatToStringThen. The formatted text is handed back
    /// unchanged, so the format call yields the plain string.
    /// </summary>
    [Serializable]
    internal class StringIdentity : FSharpFunc<string,string>
    {
      internal StringIdentity()
      {
      }
      
      public
        override string Invoke (string x)
      {
        return x;
      }
    }
    
    /// <summary>
    /// Innermost layer of the curried version formatter. It takes the last integer, the build
    /// number, and applies it to Inner, which then returns the finished string.
    /// </summary>
    [Serializable]
    internal class FormatWithIntArg : FSharpFunc<int,string>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<int,string> Inner;
      
      internal FormatWithIntArg(FSharpFunc<int,string> inner)
      {
        this.Inner = inner;
      }
      
      public
        override string Invoke (int value)
      {
        return this.Inner.Invoke(value);
      }
    }
    
    /// <summary>
    /// Applies one integer to Inner, then wraps the function that is left in FormatWithIntArg, so
    /// each call consumes exactly one format argument.
    /// </summary>
    [Serializable]
    internal class FormatWithSecondIntArg : FSharpFunc<int,FSharpFunc<int,string>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<int,FSharpFunc<int,string>> Inner;
      
      internal FormatWithSecondIntArg(FSharpFunc<int,FSharpFunc<int,string>> inner)
      {
        this.Inner = inner;
      }
      
      public
        override FSharpFunc<int,string> Invoke (int value)
      {
        FSharpFunc<int,string> next = this.Inner.Invoke(value);
        return new AboutClosures.FormatWithIntArg(
                 next
               );
      }
    }
    
    /// <summary>
    /// Applies the first integer (major) to Inner and wraps the rest in FormatWithSecondIntArg. A
    /// call with major, minor and build in turn walks down all three integer layers.
    /// </summary>
    [Serializable]
    internal class FormatWithThirdIntArg : FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>> Inner;
      
      internal FormatWithThirdIntArg(FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>> inner)
      {
        this.Inner = inner;
      }
      
      public
        override FSharpFunc<int,FSharpFunc<int,string>> Invoke (int value)
      {
        FSharpFunc<int,FSharpFunc<int,string>> next = this.Inner.Invoke(value);
        return new AboutClosures.FormatWithSecondIntArg(
                 next
               );
      }
    }
    
    /// <summary>
    /// Outermost layer of the version formatter. It takes the %s text, applies it to Inner and
    /// returns FormatWithThirdIntArg for the three integers that follow.
    /// </summary>
    [Serializable]
    internal class FormatWithStringArg : FSharpFunc<string,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>> Inner;
      
      internal FormatWithStringArg(FSharpFunc<string,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>> inner)
      {
        this.Inner = inner;
      }
      
      public
        override FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>> Invoke (
          string value)
      {
        FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>> next = this.Inner.Invoke(value);
        return new AboutClosures.FormatWithThirdIntArg(
                 next
               );
      }
    }
    
    /// <summary>
    /// Writes the header, version line, licence type and licensee name into the about window. Its
    /// input is a single tuple of (translator from a list of (Lang, string) pairs to text, (major,
    /// minor, build), licencing status), built by CombineLicenceVersionTuple.
    /// </summary>
    [Serializable]
    internal class ShowAboutVersionAndLicence : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>,LicencingStatus>,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AboutSideWindow @this;
      
      public
        override Unit Invoke (Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>,LicencingStatus> tupledArg)
      {
        FSharpFunc<FSharpList<Tuple<Lang,string>>,string> translate = tupledArg.Item1;
        Tuple<int,int,int> version = tupledArg.Item2;
        LicencingStatus status = tupledArg.Item3;
        int build = version.Item3;
        int minor = version.Item2;
        int major = version.Item1;
        // Each visible string passes through translate, with a Strings entry as its argument, so
        // the panel follows the chosen language.
        this.@this.aboutWindow.headerTextBlock.Text = translate.Invoke(Strings.menu_about);
        TextBlock versionBlock = this.@this.aboutWindow.versionTextBlock;
        string licenceText;
        // Unlicensed status gets the personal-use-only text. Otherwise the status is cast to
        // Licenced, and the alq tag on its LicenceInfo picks the licence wording.
        if (status is LicencingStatus._NotLicenced) {
          licenceText = translate.Invoke(Strings.about_forpersonaluseonly);
        } else {
          LicencingStatus.Licenced licenced = (LicencingStatus.Licenced) status;
          LicenceInfo info = licenced.item;
          // Tag 0 selects about_personallicence and tag 1 about_acedemiclicence. Every other tag
          // falls to about_businesslicence.
          switch(info.alq.Tag)
          {
            case 0 :
              licenceText = translate.Invoke(Strings.about_personallicence);
              break;
            
            case 1 :
              licenceText = translate.Invoke(Strings.about_acedemiclicence);
              break;
            
            default :
              licenceText = translate.Invoke(Strings.about_businesslicence);
              break;
          }
        }
        // Builds a curried printer for "%s %i.%i.%i". StringIdentity is the continuation, so the
        // printer returns the text itself.
        FSharpFunc<string,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>> format = PrintfModule.PrintFormatToStringThen<string,FSharpFunc<string,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>>>(
          new AboutClosures.StringIdentity()
        ,
          new PrintfFormat<FSharpFunc<string,FSharpFunc<int,FSharpFunc<int,FSharpFunc<int,string>>>>,Unit,string,string,Tuple<string,int,int,int>>("%s %i.%i.%i")
        );
        // InvokeFast applies all four arguments in one call. For example, a translated word
        // "Version" with major 2, minor 5 and build 31 gives "Version 2.5.31".
        versionBlock.Text = FSharpFunc<string,int>.InvokeFast<int,int,string>(
          new AboutClosures.FormatWithStringArg(
            format
          )
        ,
          translate.Invoke(Strings.about_version)
        ,
          major
        ,
          minor
        ,
          build
        );
        this.@this.aboutWindow.licencedToTextBlock.Text = translate.Invoke(Strings.about_licencedto);
        this.@this.aboutWindow.upgradeTextBlock.Text = translate.Invoke(Strings.about_formoretools);
        this.@this.aboutWindow.licenceTypeTextBlock.Text = licenceText;
        // Unlicensed status leaves the name empty. A licensed status shows the alr value of its
        // LicenceInfo.
        this.@this.aboutWindow.LicenceeNameTextBlock.Text = (status is LicencingStatus._NotLicenced)?"":((LicencingStatus.Licenced) status).item.alr;
        // Returning null stands for F# unit.
        return null;
      }
    }
    
    /// <summary>
    /// Holds the version numbers captured by SplitVersionTuple. Given a translator, it pairs it
    /// with those numbers. For example, First 3, Second 1 and Third 7 return (translate, (3, 1,
    /// 7)).
    /// </summary>
    [Serializable]
    internal class VersionTupleCurried : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int First;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Second;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Third;
      
      internal VersionTupleCurried(int first, int second, int third)
      {
        this.First = first;
        this.Second = second;
        this.Third = third;
      }
      
      /// <summary>
      /// Builds a fresh inner tuple on each call from the three stored fields.
      /// </summary>
      public
        override Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>> Invoke (
          FSharpFunc<FSharpList<Tuple<Lang,string>>,string> translate)
      {
        return new Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>>(
                 translate
               ,
                 new Tuple<int,int,int>(
                   this.First
                 ,
                   this.Second
                 ,
                   this.Third
                 )
               );
      }
    }
    
    /// <summary>
    /// Curries the version step. It takes the (major, minor, build) triple first and returns a
    /// VersionTupleCurried that waits for the translator.
    /// </summary>
    [Serializable]
    internal class SplitVersionTuple : FSharpFunc<Tuple<int,int,int>,FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>>>>
    {
      internal SplitVersionTuple()
      {
      }
      
      public
        override FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>>> Invoke (
          Tuple<int,int,int> tupledArg)
      {
        int first = tupledArg.Item1;
        int second = tupledArg.Item2;
        int third = tupledArg.Item3;
        return new AboutClosures.VersionTupleCurried(
                 first
               ,
                 second
               ,
                 third
               );
      }
    }
    
    /// <summary>
    /// Two-argument closure that flattens the pair from VersionTupleCurried into the three-item
    /// tuple ShowAboutVersionAndLicence expects. The status arrives first but ends up as the last
    /// item.
    /// </summary>
    [Serializable]
    internal class CombineLicenceVersionTuple : OptimizedClosures.FSharpFunc<LicencingStatus,Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>>,Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>,LicencingStatus>>
    {
      internal CombineLicenceVersionTuple()
      {
      }
      
      public
        override Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>,LicencingStatus> Invoke (LicencingStatus status, Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>> tupledArg)
      {
        FSharpFunc<FSharpList<Tuple<Lang,string>>,string> translate = tupledArg.Item1;
        Tuple<int,int,int> version = tupledArg.Item2;
        return new Tuple<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Tuple<int,int,int>,LicencingStatus>(
                 translate
               ,
                 version
               ,
                 status
               );
      }
    }
    
    /// <summary>
    /// Sets the logo type label, its colour and which licence lines are visible, all from the same
    /// licencing status.
    /// </summary>
    [Serializable]
    internal class UpdateLicenceLogo : FSharpFunc<LicencingStatus,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AboutSideWindow @this;
      
      public
        override Unit Invoke (LicencingStatus status)
      {
        // Unlicensed status gives "basic" and a licence whose alq tag is 1 gives "edu". Every
        // other licence tag, 0 included, gives "pro".
        this.@this.aboutWindow.logoTypeTextBlock.Text = (status is LicencingStatus._NotLicenced)?"basic":(((LicencingStatus.Licenced) status).item.alq.Tag == 1)?"edu":"pro";
        // The colour follows the same three cases: a fixed ARGB colour when unlicensed, magenta
        // for tag 1, cyan otherwise. colToBrush turns the System.Drawing colour into the brush
        // assigned to Foreground.
        this.@this.aboutWindow.logoTypeTextBlock.Foreground = UIUtils.colToBrush.Invoke((status is LicencingStatus._NotLicenced)?System.Drawing.Color.FromArgb(
                                                                                                                         255
                                                                                                                       ,
                                                                                                                         162
                                                                                                                       ,
                                                                                                                         170
                                                                                                                       ,
                                                                                                                         175
                                                                                                                       ):(((LicencingStatus.Licenced) status).item.alq.Tag == 1)?UIUtils.UIColors.magenta:UIUtils.UIColors.cyan);
        // Exactly one of the two groups is shown. Unlicensed shows only the upgrade text, and
        // licensed shows only the "licenced to" label and the name.
        if (status is LicencingStatus._NotLicenced) {
          this.@this.aboutWindow.licencedToTextBlock.Visibility = Visibility.Collapsed;
          this.@this.aboutWindow.LicenceeNameTextBlock.Visibility = Visibility.Collapsed;
          this.@this.aboutWindow.upgradeTextBlock.Visibility = Visibility.Visible;
        } else {
          this.@this.aboutWindow.licencedToTextBlock.Visibility = Visibility.Visible;
          this.@this.aboutWindow.LicenceeNameTextBlock.Visibility = Visibility.Visible;
          this.@this.aboutWindow.upgradeTextBlock.Visibility = Visibility.Collapsed;
        }
        return null;
      }
    }
    
    /// <summary>
    /// Recolours the upgrade text as the button state changes. Tag 1 gives magenta, tag 2 gray, and
    /// any other tag cyan.
    /// </summary>
    [Serializable]
    internal class UpdateUpgradeTextColor : FSharpFunc<ButtonState,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AboutSideWindow @this;
      
      public
        override Unit Invoke (ButtonState state)
      {
        this.@this.aboutWindow.upgradeTextBlock.Foreground = UIUtils.colToBrush.Invoke((state.Tag == 1)?UIUtils.UIColors.magenta:(state.Tag == 2)?UIUtils.UIColors.gray:UIUtils.UIColors.cyan);
        return null;
      }
    }
    
    /// <summary>
    /// Add-handler half of a CreateEvent pair. It attaches the given delegate to MouseLeftButtonUp
    /// of the captured text block.
    /// </summary>
    [Serializable]
    internal class SubscribeMouseUp : FSharpFunc<System.Windows.Input.MouseButtonEventHandler,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public TextBlock eventTarget;
      
      internal SubscribeMouseUp(TextBlock eventTarget)
      {
        this.eventTarget = eventTarget;
      }
      
      public
        override Unit Invoke (System.Windows.Input.MouseButtonEventHandler eventDelegate)
      {
        this.eventTarget.MouseLeftButtonUp += eventDelegate;
        return null;
      }
    }
    
    /// <summary>
    /// Remove-handler half of the pair. It must detach the same delegate instance the add half
    /// attached, or the handler stays attached to the text block.
    /// </summary>
    [Serializable]
    internal class UnsubscribeMouseUp : FSharpFunc<System.Windows.Input.MouseButtonEventHandler,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public TextBlock eventTarget;
      
      internal UnsubscribeMouseUp(TextBlock eventTarget)
      {
        this.eventTarget = eventTarget;
      }
      
      public
        override Unit Invoke (System.Windows.Input.MouseButtonEventHandler eventDelegate)
      {
        this.eventTarget.MouseLeftButtonUp -= eventDelegate;
        return null;
      }
    }
    
    /// <summary>
    /// Adapts a curried F# callback, taking sender and then args, to the two-parameter shape a
    /// MouseButtonEventHandler needs.
    /// </summary>
    [Serializable]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
    internal sealed class MouseButtonHandlerWrapper
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object,FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>> callback;
      
      public MouseButtonHandlerWrapper(FSharpFunc<object,FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>> callback)
      {
        this.callback = callback;
      }
      
      /// <summary>
      /// InvokeFast passes sender and e together rather than applying the callback one argument at
      /// a time.
      /// </summary>
      internal void Invoke (object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
        FSharpFunc<object,System.Windows.Input.MouseButtonEventArgs>.InvokeFast<Unit>(
          this.callback
        ,
          sender
        ,
          e
        );
      }
    }
    
    /// <summary>
    /// Wrap argument for CreateEvent. It turns each F# callback into a MouseButtonEventHandler
    /// bound to a new MouseButtonHandlerWrapper.
    /// </summary>
    [Serializable]
    internal class MouseButtonHandlerFactory : FSharpFunc<FSharpFunc<object,FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>>,System.Windows.Input.MouseButtonEventHandler>
    {
      internal MouseButtonHandlerFactory()
      {
      }
      
      public
        override System.Windows.Input.MouseButtonEventHandler Invoke (FSharpFunc<object,FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>> callback)
      {
        return new System.Windows.Input.MouseButtonEventHandler(
                 new AboutClosures.MouseButtonHandlerWrapper(
                   callback
                 )
                 .Invoke
               );
      }
    }
    
    /// <summary>
    /// Click action that passes a fixed web address to Process.Start. The event args are ignored.
    /// </summary>
    [Serializable]
    internal class OpenProProductPage : FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>
    {
      internal OpenProProductPage()
      {
      }
      
      public
        override Unit Invoke (System.Windows.Input.MouseButtonEventArgs args)
      {
        // The Process that is returned is not used.
        Process process = Process.Start("http://product-site.example/pro");
        return null;
      }
    }
    
    /// <summary>
    /// Sets the about window's side margin by placement. When showOnRight is true the 6-unit gap
    /// sits on the left, and otherwise on the right, so there is never a gap on both sides.
    /// </summary>
    [Serializable]
    internal class SetAboutWindowMargin : FSharpFunc<bool,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AboutSideWindow @this;
      
      public
        override Unit Invoke (bool showOnRight)
      {
        this.@this.aboutWindow.Margin = new System.Windows.Thickness(showOnRight?6:0, 0, showOnRight?0:6, 0);
        return null;
      }
    }
    
    /// <summary>
    /// Routed-event action that calls reset on the captured side window. The event args are
    /// ignored.
    /// </summary>
    [Serializable]
    internal class ResetSideWindow : FSharpFunc<System.Windows.RoutedEventArgs,Unit>
    {
      public AboutSideWindow Window;
      
      internal ResetSideWindow(AboutSideWindow window)
      {
        this.Window = window;
      }
      
      public
        override Unit Invoke (System.Windows.RoutedEventArgs x)
      {
        this.Window.reset();
        return null;
      }
    }
    
    /// <summary>
    /// Add-handler half for the about window's Loaded event, used with UnsubscribeLoaded and
    /// RoutedEventHandlerFactory in CreateEvent.
    /// </summary>
    [Serializable]
    internal class SubscribeLoaded : FSharpFunc<System.Windows.RoutedEventHandler,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AboutWindow eventTarget;
      
      internal SubscribeLoaded(AboutWindow eventTarget)
      {
        this.eventTarget = eventTarget;
      }
      
      public
        override Unit Invoke (System.Windows.RoutedEventHandler eventDelegate)
      {
        this.eventTarget.Loaded += eventDelegate;
        return null;
      }
    }
    
    /// <summary>
    /// Remove-handler half for Loaded. It detaches the delegate that SubscribeLoaded attached.
    /// </summary>
    [Serializable]
    internal class UnsubscribeLoaded : FSharpFunc<System.Windows.RoutedEventHandler,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AboutWindow eventTarget;
      
      internal UnsubscribeLoaded(AboutWindow eventTarget)
      {
        this.eventTarget = eventTarget;
      }
      
      public
        override Unit Invoke (System.Windows.RoutedEventHandler eventDelegate)
      {
        this.eventTarget.Loaded -= eventDelegate;
        return null;
      }
    }
    
    /// <summary>
    /// Adapts a curried F# callback taking sender and args to the RoutedEventHandler delegate
    /// shape.
    /// </summary>
    [Serializable]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
    internal sealed class RoutedEventWrapper
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object,FSharpFunc<System.Windows.RoutedEventArgs,Unit>> callback;
      
      public RoutedEventWrapper(FSharpFunc<object,FSharpFunc<System.Windows.RoutedEventArgs,Unit>> callback)
      {
        this.callback = callback;
      }
      
      internal void Invoke (object sender, System.Windows.RoutedEventArgs e)
      {
        FSharpFunc<object,System.Windows.RoutedEventArgs>.InvokeFast<Unit>(
          this.callback
        ,
          sender
        ,
          e
        );
      }
    }
    
    /// <summary>
    /// Wrap argument for the Loaded event. Each callback gets its own RoutedEventWrapper.
    /// </summary>
    [Serializable]
    internal class RoutedEventHandlerFactory : FSharpFunc<FSharpFunc<object,FSharpFunc<System.Windows.RoutedEventArgs,Unit>>,System.Windows.RoutedEventHandler>
    {
      internal RoutedEventHandlerFactory()
      {
      }
      
      public
        override System.Windows.RoutedEventHandler Invoke (FSharpFunc<object,FSharpFunc<System.Windows.RoutedEventArgs,Unit>> callback)
      {
        return new System.Windows.RoutedEventHandler(
                 new AboutClosures.RoutedEventWrapper(
                   callback
                 )
                 .Invoke
               );
      }
    }
    
    /// <summary>
    /// Disposes whatever IDisposable it is given. A null argument throws NullReferenceException.
    /// </summary>
    [Serializable]
    internal class DisposeResource : FSharpFunc<IDisposable,Unit>
    {
      internal DisposeResource()
      {
      }
      
      public
        override Unit Invoke (IDisposable d)
      {
        d.Dispose();
        return null;
      }
    }
    
    /// <summary>
    /// Builds the fade-in timeline. The index argument is ignored, so every call gives the same
    /// settings, each in a new DoubleAnimation sharing one ease.
    /// </summary>
    [Serializable]
    internal class CreateFadeInAnimation : FSharpFunc<int,DoubleAnimation>
    {
      public ExponentialEase ease;
      
      internal CreateFadeInAnimation(ExponentialEase ease)
      {
        this.ease = ease;
      }
      
      public
        override DoubleAnimation Invoke (int index)
      {
        // With only a target value given, the animation runs from the property's current value to
        // 1.0 over 800 ms.
        return new DoubleAnimation(
                 1.0
               ,
                 new System.Windows.Duration(
                   new System.TimeSpan(
                     0
                   ,
                     0
                   ,
                     0
                   ,
                     0
                   ,
                     800
                   )
                 )
               )
               {
                 // The 200 ms BeginTime delays the start, so the fade finishes 1000 ms after the
                 // timeline begins.
                 BeginTime = new System.Nullable<System.TimeSpan>(( new System.TimeSpan(
                              0
                            ,
                              0
                            ,
                              0
                            ,
                              0
                            ,
                              200
                            )
                              )),
                 EasingFunction = this.ease
               };
      }
    }
    
    /// <summary>
    /// Points an animation at the window's logoGrid with Storyboard.SetTarget. The target property
    /// is not set here.
    /// </summary>
    [Serializable]
    internal class TargetLogoGrid : FSharpFunc<DoubleAnimation,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AboutSideWindow @this;
      
      public
        override Unit Invoke (DoubleAnimation i)
      {
        System.Windows.Media.Animation.Storyboard.SetTarget(
          i
        ,
          this.@this.aboutWindow.logoGrid
        );
        return null;
      }
    }
    
    /// <summary>
    /// Adds each animation to the captured TimelineCollection, typically a storyboard's Children.
    /// </summary>
    [Serializable]
    internal class AddTimelineToCollection : FSharpFunc<DoubleAnimation,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public TimelineCollection objectArg;
      
      internal AddTimelineToCollection(TimelineCollection objectArg)
      {
        this.objectArg = objectArg;
      }
      
      public override Unit Invoke (DoubleAnimation animation){ objectArg.Add((System.Windows.Media.Animation.Timeline)animation); return null;}
    }
    
    /// <summary>
    /// Restarts a fade-in on any element. It hides the element, waits one second, then fades it to
    /// fully opaque over one second.
    /// </summary>
    [Serializable]
    internal class FadeInElement : FSharpFunc<UIElement,Unit>
    {
      internal FadeInElement()
      {
      }
      
      public
        override Unit Invoke (UIElement elem)
      {
        // Sets the base opacity to 0 before the animation starts.
        elem.Opacity = 0.0;
        // Passing null removes any animation still held on Opacity. Without this, an old animated
        // value would hide the new base value of 0.
        elem.BeginAnimation(
          UIElement.OpacityProperty
        ,
          null
        );
        elem.BeginAnimation(
               UIElement.OpacityProperty
             ,
               new DoubleAnimation(
                 1.0
               ,
                 new System.Windows.Duration(
                   new System.TimeSpan(
                     0
                   ,
                     0
                   ,
                     0
                   ,
                     0
                   ,
                     1000
                   )
                 )
               )
               {
                 // With a 1000 ms delay plus a 1000 ms duration, the element reaches opacity 1.0
                 // two seconds after the call.
                 BeginTime = new System.Nullable<System.TimeSpan>(( new System.TimeSpan(
                              0
                            ,
                              0
                            ,
                              0
                            ,
                              0
                            ,
                              1000
                            )
                              ))
               }
        );
        return null;
      }
    }
    
    /// <summary>
    /// Add-handler half for an Image's MouseLeftButtonUp, used by BindHoverImageEvents.
    /// </summary>
    [Serializable]
    internal class SubscribeImageMouseUp : FSharpFunc<System.Windows.Input.MouseButtonEventHandler,Unit>
    {
      public Image elem;
      
      internal SubscribeImageMouseUp(Image elem)
      {
        this.elem = elem;
      }
      
      public
        override Unit Invoke (System.Windows.Input.MouseButtonEventHandler eventDelegate)
      {
        this.elem.MouseLeftButtonUp += eventDelegate;
        return null;
      }
    }
    
    /// <summary>
    /// Remove-handler half for the image. It detaches the delegate SubscribeImageMouseUp attached.
    /// </summary>
    [Serializable]
    internal class UnsubscribeImageMouseUp : FSharpFunc<System.Windows.Input.MouseButtonEventHandler,Unit>
    {
      public Image elem;
      
      internal UnsubscribeImageMouseUp(Image elem)
      {
        this.elem = elem;
      }
      
      public
        override Unit Invoke (System.Windows.Input.MouseButtonEventHandler eventDelegate)
      {
        this.elem.MouseLeftButtonUp -= eventDelegate;
        return null;
      }
    }
    
    /// <summary>
    /// Adapts a curried F# callback to the MouseButtonEventHandler shape for image events.
    /// </summary>
    [Serializable]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
    internal sealed class ImageMouseButtonWrapper
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object,FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>> callback;
      
      public ImageMouseButtonWrapper(FSharpFunc<object,FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>> callback)
      {
        this.callback = callback;
      }
      
      internal void Invoke (object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
        FSharpFunc<object,System.Windows.Input.MouseButtonEventArgs>.InvokeFast<Unit>(
          this.callback
        ,
          sender
        ,
          e
        );
      }
    }
    
    /// <summary>
    /// Wrap argument for image click events. It builds a MouseButtonEventHandler around a new
    /// ImageMouseButtonWrapper.
    /// </summary>
    [Serializable]
    internal class ImageMouseButtonHandlerFactory : FSharpFunc<FSharpFunc<object,FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>>,System.Windows.Input.MouseButtonEventHandler>
    {
      internal ImageMouseButtonHandlerFactory()
      {
      }
      
      public
        override System.Windows.Input.MouseButtonEventHandler Invoke (FSharpFunc<object,FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>> callback)
      {
        return new System.Windows.Input.MouseButtonEventHandler(
                 new AboutClosures.ImageMouseButtonWrapper(
                   callback
                 )
                 .Invoke
               );
      }
    }
    
    /// <summary>
    /// Click action that passes its stored url to Process.Start. The event args and the returned
    /// Process are not used.
    /// </summary>
    [Serializable]
    internal class OpenUrlOnClick : FSharpFunc<System.Windows.Input.MouseButtonEventArgs,Unit>
    {
      public string url;
      
      internal OpenUrlOnClick(string url)
      {
        this.url = url;
      }
      
      public
        override Unit Invoke (System.Windows.Input.MouseButtonEventArgs args)
      {
        Process process = Process.Start(this.url);
        return null;
      }
    }
    
    /// <summary>
    /// Swaps an image's source by button state. Tag 1 shows HoverImage, and every other tag shows
    /// DefaultImage.
    /// </summary>
    [Serializable]
    internal class UpdateImageByButtonState : FSharpFunc<ButtonState,Unit>
    {
      public Image elem;
      
      public System.Windows.Media.Imaging.BitmapImage DefaultImage;
      
      public System.Windows.Media.Imaging.BitmapImage HoverImage;
      
      internal UpdateImageByButtonState(Image elem, System.Windows.Media.Imaging.BitmapImage defaultImage, System.Windows.Media.Imaging.BitmapImage hoverImage)
      {
        this.elem = elem;
        this.DefaultImage = defaultImage;
        this.HoverImage = hoverImage;
      }
      
      public
        override Unit Invoke (ButtonState state)
      {
        this.elem.Source = (state.Tag == 1)?this.HoverImage:this.DefaultImage;
        return null;
      }
    }
    
    /// <summary>
    /// Wires one image from a tuple of (image, url, default image, hover image). A click opens the
    /// url, and state changes swap the picture.
    /// </summary>
    [Serializable]
    internal class BindHoverImageEvents : FSharpFunc<Tuple<Image,string,System.Windows.Media.Imaging.BitmapImage,System.Windows.Media.Imaging.BitmapImage>,Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AboutSideWindow @this;
      
      public
        override Unit Invoke (Tuple<Image,string,System.Windows.Media.Imaging.BitmapImage,System.Windows.Media.Imaging.BitmapImage> tupledArg)
      {
        Image image = tupledArg.Item1;
        string url = tupledArg.Item2;
        System.Windows.Media.Imaging.BitmapImage defaultImage = tupledArg.Item3;
        System.Windows.Media.Imaging.BitmapImage hoverImage = tupledArg.Item4;
        // The hand cursor is set once here. It is not tied to the subscriptions below.
        image.Cursor = System.Windows.Input.Cursors.Hand;
        // Builds an observable from MouseLeftButtonUp with the add, remove and wrap closures, then
        // subscribes OpenUrlOnClick to it.
        IDisposable subscription = FSharp.Control.Reactive.ObservableModule.subscribe<System.Windows.Input.MouseButtonEventArgs>(
          new AboutClosures.OpenUrlOnClick(
            url
          )
        ,
          Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.Input.MouseButtonEventHandler,System.Windows.Input.MouseButtonEventArgs>(
            new AboutClosures.SubscribeImageMouseUp(
              image
            )
          ,
            new AboutClosures.UnsubscribeImageMouseUp(
              image
            )
          ,
            new AboutClosures.ImageMouseButtonHandlerFactory()
          )
        );
        // Pushes the click subscription onto the head of the window's shared dispList, so the
        // newest subscription always comes first.
        this.@this.dispList.contents = FSharpList<IDisposable>.Cons(
                                subscription
                              ,
                                this.@this.dispList.contents
                              );
        // Reuses the variable for the state subscription. This is safe because the click
        // subscription is already stored in dispList.
        subscription = FSharp.Control.Reactive.ObservableModule.subscribe<ButtonState>(
          new AboutClosures.UpdateImageByButtonState(
            image
          ,
            defaultImage
          ,
            hoverImage
          )
        ,
          UIUtils.UIElementToButtonsStateObv(
            image
          )
        );
        // Stores the state subscription as well. Each call therefore adds two entries to dispList,
        // the state one ahead of the click one.
        this.@this.dispList.contents = FSharpList<IDisposable>.Cons(
                                subscription
                              ,
                                this.@this.dispList.contents
                              );
        return null;
      }
    }
  }
}
