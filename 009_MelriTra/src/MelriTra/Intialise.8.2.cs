/*
 * Closures in the Intialise partial class that save ink when the app closes and keep the RallaTra
 * peer-mode settings in step with observed state. SaveContentOnClose first lets the RallaTraInfo
 * act through vv and vu. When RememberContentWhenClosed is set, it writes one window's strokes and
 * text items to inkFileName and textFileName, then hands a filtered list of windows to
 * SaveInkWindows. The peer-choice closures read the Tag of a RallaTraPeerChoiceState and push
 * values through OnNext on view-model properties. ApplyPreferredRallaTraMode turns a mode into
 * start or stop calls, and ApplyPermittedRallaTraMode turns a flag and a mode into a permitted
 * mode. State shared with other code sits in FSharpRef cells, so a closure reads the latest value
 * whenever it runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace MelriTra
{
  public static partial class Intialise
  {
    /// <summary>
    /// Bundles the trace writer and both serializers so that every window in a list is saved with
    /// the same ones; SaveContentOnClose builds a new one for each save instead of keeping it.
    /// </summary>
    [Serializable]
    internal sealed class SaveInkWindows<Key, NativeBitmapImage> : FSharpFunc<FSharpList<InkWindow.InkWindowInfo>, Unit>
    {
      public Intialise.IntialiseMelriTraParams<Key, NativeBitmapImage> pars;
      public FSharpFunc<string, Unit> globalTraceWriteLine;
      public FSharpFunc<IEnumerable<InkCanvas.Stroke>, byte[]> serializeInk;
      public FSharpFunc<IEnumerable<InkWindow.TextItem>, byte[]> serializeTextItems;

      [DebuggerNonUserCode]
      internal SaveInkWindows(Intialise.IntialiseMelriTraParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Unit> globalTraceWriteLine, FSharpFunc<IEnumerable<InkCanvas.Stroke>, byte[]> serializeInk, FSharpFunc<IEnumerable<InkWindow.TextItem>, byte[]> serializeTextItems)
      {
        this.pars = pars;
        this.globalTraceWriteLine = globalTraceWriteLine;
        this.serializeInk = serializeInk;
        this.serializeTextItems = serializeTextItems;
      }

      /// <summary>
      /// Walks the F# list by hand. The empty list is the only node whose TailOrNull is null, so
      /// the loop stops there and visits each head once, in order. With two windows the loop runs
      /// twice and then meets the empty node's null tail. Returning null is how F# represents Unit.
      /// </summary>
      public override Unit Invoke(FSharpList<InkWindow.InkWindowInfo> list)
      {
        FSharpList<InkWindow.InkWindowInfo> fsharpList1 = list;
        FSharpList<InkWindow.InkWindowInfo> tailOrNull1 = fsharpList1.TailOrNull;
        while (tailOrNull1 != null)
        {
          InkWindow.InkWindowInfo headOrDefault = fsharpList1.HeadOrDefault;
          InkWindow.InkWindowInfo inkWindowInfo = headOrDefault;
          // No bytes are written here: a SaveInkWindowContent closure bound to this window and the
          // captured serializers is passed to the window's own age function.
          inkWindowInfo.age.Invoke(new Intialise.SaveInkWindowContent<Key, NativeBitmapImage>(this.pars, this.globalTraceWriteLine, this.serializeInk, this.serializeTextItems, inkWindowInfo));
          fsharpList1 = tailOrNull1;
          tailOrNull1 = fsharpList1.TailOrNull;
        }
        return null;
      }
    }

    /// <summary>
    /// Runs with no input and reads currentInkWindows through its ref cell when invoked, not when
    /// constructed, so windows added or removed after construction are taken into account.
    /// </summary>
    [Serializable]
    internal sealed class SaveContentOnClose<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
      public IntialiseMelriTraParams<Key, NativeBitmapImage> pars;
      public FSharpFunc<string, Unit> globalTraceWriteLine;
      public ViewModel.SettingsViewModel<Key> settingsViewModel;
      public string inkFileName;
      public string textFileName;
      public FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows;

      [DebuggerNonUserCode]
      internal SaveContentOnClose(Intialise.IntialiseMelriTraParams<Key, NativeBitmapImage> pars, FSharpFunc<string, Unit> globalTraceWriteLine, ViewModel.SettingsViewModel<Key> settingsViewModel, string inkFileName, string textFileName, FSharpRef<FSharpList<InkWindow.InkWindowInfo>> currentInkWindows)
      {
        this.pars = pars;
        this.globalTraceWriteLine = globalTraceWriteLine;
        this.settingsViewModel = settingsViewModel;
        this.inkFileName = inkFileName;
        this.textFileName = textFileName;
        this.currentInkWindows = currentInkWindows;
      }

      public override Unit Invoke(Unit unitArg)
      {
        // xw is an F# option, and null stands for None.
        FSharpOption<Intialise.RallaTraInfo> xw1 = this.pars.xw;
        if (xw1 != null)
        {
          Intialise.RallaTraInfo rallaTraInfo1 = xw1.Value;
          // The second call is made only when the first reports false. When there is no
          // RallaTraInfo, this whole step is skipped.
          if (!rallaTraInfo1.vv.Invoke(null))
            rallaTraInfo1.vu.Invoke(null);
        }
        // When this setting is off nothing is written, but the RallaTraInfo step above has still
        // run.
        if (this.settingsViewModel.RememberContentWhenClosed.Value)
        {
          // The serializers are static members fetched only when saving is enabled. The same two
          // are passed to SaveInkWindows, so the remaining windows are serialized the same way as
          // this one.
          FSharpFunc<IEnumerable<InkCanvas.Stroke>, byte[]> serializeInk = Intialise.ii.abn;
          FSharpFunc<IEnumerable<InkWindow.TextItem>, byte[]> serializeTextItems = Intialise.il.abp;
          this.globalTraceWriteLine.Invoke("Saving primary screen ink");
          FSharpList<InkWindow.InkWindowInfo> inkWindows = this.currentInkWindows.Value;
          // ListModule.Find throws KeyNotFoundException when no window matches im.abq. The list
          // must therefore hold a matching window at close time, or the save stops here before
          // anything is written.
          InkWindow.InkWindowInfo win = ListModule.Find<InkWindow.InkWindowInfo>(Intialise.im.abq, inkWindows);
          IEnumerable<InkCanvas.Stroke> strokes = win.agf.Invoke(null);
          byte[] vs = serializeInk.Invoke(strokes);
          // The writer gets a tuple whose first item is None (null), followed by the file name and
          // the bytes. It returns an FSharpAsync that is handed to io.abr. The ink write is
          // created and handed off before the text write is even built.
          FSharpAsync<Unit> fsharpAsync1 = this.pars.wh.akz.Invoke(new Tuple<FSharpOption<string>, string, byte[]>(null, this.inkFileName, vs));
          Intialise.io.abr.Invoke(fsharpAsync1);
          FSharpFunc<Tuple<FSharpOption<string>, string, byte[]>, FSharpAsync<Unit>> func2 = this.pars.wh.akz;
          string id = this.textFileName;
          IEnumerable<InkWindow.TextItem> item34 = win.agg.Invoke(null);
          FSharpAsync<Unit> fsharpAsync2 = func2.Invoke(new Tuple<FSharpOption<string>, string, byte[]>(null, id, serializeTextItems.Invoke(item34)));
          Intialise.ip.abs.Invoke(fsharpAsync2);
          // The ref cell is read again rather than reusing inkWindows. Only the windows that pass
          // iq.abt are saved one by one, and that save's Unit result becomes this method's result.
          FSharpList<InkWindow.InkWindowInfo> list1 = this.currentInkWindows.Value;
          FSharpList<InkWindow.InkWindowInfo> list2 = ListModule.Filter<InkWindow.InkWindowInfo>(Intialise.iq.abt, list1);
          return new Intialise.SaveInkWindows<Key, NativeBitmapImage>(this.pars, this.globalTraceWriteLine, serializeInk, serializeTextItems).Invoke(list2);
        }
        return null;
      }
    }

    /// <summary>
    /// Handler that ignores every RallaTraMode it receives. It holds no state, so the single static
    /// Instance can be reused.
    /// </summary>
    [Serializable]
    internal sealed class IgnoreRallaTraMode : FSharpFunc<ViewModel.RallaTraMode, Unit>
    {
      [DebuggerNonUserCode]
      internal IgnoreRallaTraMode()
      {
      }

      public override Unit Invoke(ViewModel.RallaTraMode i)
      {
        return null;
      }

      internal static readonly Intialise.IgnoreRallaTraMode Instance = new Intialise.IgnoreRallaTraMode();
    }

    [Serializable]
    internal sealed class DisablePreferredModeOnPeerState<Key> : FSharpFunc<Intialise.RallaTraPeerChoiceState, Unit>
    {
      public ViewModel.SettingsViewModel<Key> settingsViewModel;

      [DebuggerNonUserCode]
      internal DisablePreferredModeOnPeerState(ViewModel.SettingsViewModel<Key> settingsViewModel)
      {
        this.settingsViewModel = settingsViewModel;
      }

      /// <summary>
      /// Only tag 2 has an effect: it pushes Disabled as the preferred mode. Any other tag leaves
      /// the preference unchanged.
      /// </summary>
      public override Unit Invoke(Intialise.RallaTraPeerChoiceState state)
      {
        if (state.Tag == 2)
        {
          this.settingsViewModel.RallaTraPrefferedMode.OnNext(ViewModel.RallaTraMode.Disabled);
          return null;
        }
        return null;
      }
    }

    [Serializable]
    internal sealed class UpdateIsRallaTraPeer : FSharpFunc<Intialise.RallaTraPeerChoiceState, Unit>
    {
      public ViewModel.UpgradeViewModel upgradeViewModel;

      [DebuggerNonUserCode]
      internal UpdateIsRallaTraPeer(ViewModel.UpgradeViewModel upgradeViewModel)
      {
        this.upgradeViewModel = upgradeViewModel;
      }

      /// <summary>
      /// Pushes true for tag 1 and false for any other tag, so IsRallaTraPeer receives a value on
      /// every state change, not only when the choice is accepted.
      /// </summary>
      public override Unit Invoke(Intialise.RallaTraPeerChoiceState state)
      {
        this.upgradeViewModel.IsRallaTraPeer.OnNext(state.Tag == 1);
        return null;
      }
    }

    [Serializable]
    internal sealed class ApplyPreferredRallaTraMode<Key, NativeBitmapImage> : FSharpFunc<ViewModel.RallaTraMode, Unit>
    {
      public Intialise.IntialiseMelriTraParams<Key, NativeBitmapImage> pars;
      public FSharpFunc<ViewModel.RallaTraMode, bool> rallaTraModeNeedsPeer;

      [DebuggerNonUserCode]
      internal ApplyPreferredRallaTraMode(Intialise.IntialiseMelriTraParams<Key, NativeBitmapImage> pars, FSharpFunc<ViewModel.RallaTraMode, bool> rallaTraModeNeedsPeer)
      {
        this.pars = pars;
        this.rallaTraModeNeedsPeer = rallaTraModeNeedsPeer;
      }

      /// <summary>
      /// Changes state only on a mismatch. It calls the "start" action when the mode needs peer
      /// mode and it is off (tag 1 means on), and the "stop" action in the reverse case. Repeating
      /// the same mode causes no calls. Without RallaTraInfo nothing happens.
      /// </summary>
      public override Unit Invoke(ViewModel.RallaTraMode prefferedMode)
      {
        // The predicate is evaluated before xw is checked, so it runs even when there is no
        // RallaTraInfo. Example: peerRequired true with vp at tag 1 calls nothing, and
        // peerRequired false with tag 1 calls vq.
        bool peerRequired = this.rallaTraModeNeedsPeer.Invoke(prefferedMode);
        FSharpOption<Intialise.RallaTraInfo> xw1 = this.pars.xw;
        if (xw1 != null)
        {
          Intialise.RallaTraInfo rallaTraInfo1 = xw1.Value;
          bool flag = rallaTraInfo1.vp.Value.Tag == 1;
          if (peerRequired && !flag)
            return rallaTraInfo1.vr.Invoke(null);
          if (!peerRequired && flag)
            return rallaTraInfo1.vq.Invoke(null);
          return null;
        }
        return null;
      }
    }

    [Serializable]
    internal sealed class IsPeerChoiceAccepted : FSharpFunc<Intialise.RallaTraPeerChoiceState, bool>
    {
      [DebuggerNonUserCode]
      internal IsPeerChoiceAccepted()
      {
      }

      /// <summary>
      /// Tag 1 is the only accepted state. This matches the test used in UpdateIsRallaTraPeer.
      /// </summary>
      public override bool Invoke(Intialise.RallaTraPeerChoiceState state)
      {
        if (state.Tag == 1)
          return true;
        return false;
      }

      /// <summary>
      /// Stateless, so this one shared instance can serve as the predicate wherever one is needed.
      /// </summary>
      internal static readonly Intialise.IsPeerChoiceAccepted Instance = new Intialise.IsPeerChoiceAccepted();
    }

    [Serializable]
    internal sealed class MapPeerChoiceState : FSharpFunc<BehaviorSubject<Intialise.RallaTraPeerChoiceState>, IObservable<bool>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Intialise.RallaTraPeerChoiceState, bool> f;

      [DebuggerNonUserCode]
      internal MapPeerChoiceState(FSharpFunc<Intialise.RallaTraPeerChoiceState, bool> f)
      {
        this.f = f;
      }

      /// <summary>
      /// The map is applied to each subscription separately. Because the source is a
      /// BehaviorSubject, each new subscriber first gets f applied to the current state, then to
      /// later states.
      /// </summary>
      public override IObservable<bool> Invoke(BehaviorSubject<Intialise.RallaTraPeerChoiceState> source)
      {
        return FSharp.Control.Reactive.ObservableModule.map<Intialise.RallaTraPeerChoiceState, bool>(this.f, source);
      }
    }

    [Serializable]
    internal sealed class ApplyPermittedRallaTraMode<Key> : FSharpFunc<Tuple<bool, ViewModel.RallaTraMode>, Unit>
    {
      public ViewModel.SettingsViewModel<Key> settingsViewModel;

      [DebuggerNonUserCode]
      internal ApplyPermittedRallaTraMode(ViewModel.SettingsViewModel<Key> settingsViewModel)
      {
        this.settingsViewModel = settingsViewModel;
      }

      /// <summary>
      /// The flag gates the mode: (true, m) pushes m as the permitted mode, and (false, m) pushes
      /// Disabled whatever m is. Each call pushes exactly one value.
      /// </summary>
      public override Unit Invoke(Tuple<bool, ViewModel.RallaTraMode> tupledArg)
      {
        bool item1 = tupledArg.Item1;
        ViewModel.RallaTraMode item2 = tupledArg.Item2;
        Tuple<bool, ViewModel.RallaTraMode> tuple1 = new Tuple<bool, ViewModel.RallaTraMode>(item1, item2);
        if (tuple1.Item1)
        {
          ViewModel.RallaTraMode rallaTraMode = tuple1.Item2;
          this.settingsViewModel.RallaTraPermittedMode.OnNext(rallaTraMode);
          return null;
        }
        this.settingsViewModel.RallaTraPermittedMode.OnNext(ViewModel.RallaTraMode.Disabled);
        return null;
      }
    }

    [Serializable]
    internal sealed partial class CheckLicence<Key, NativeBitmapImage> : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      /// <summary>
      /// The constructor only stores these values. trialExpirationDate, trialExpiredUIShown and
      /// currentLicence are mutable F# ref cells, so any value written through them is seen by
      /// every other holder of the same cell.
      /// </summary>
      public Intialise.IntialiseMelriTraParams<Key, NativeBitmapImage> pars;
      public ViewModel.ToolsViewModel toolbarViewModel;
      public ViewModel.Lang systemLang;
      public FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate;
      public FSharpRef<bool> trialExpiredUIShown;
      public ViewModel.SettingsViewModel<Key> settingsViewModel;
      public FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence;
      /// <summary>
      /// As a BehaviorSubject, it keeps a current scale value that each new subscriber receives
      /// before any later ones.
      /// </summary>
      public BehaviorSubject<double> toolbarUIScale;

      [DebuggerNonUserCode]
      internal CheckLicence(Intialise.IntialiseMelriTraParams<Key, NativeBitmapImage> pars, ViewModel.ToolsViewModel toolbarViewModel, ViewModel.Lang systemLang, FSharpRef<FSharpOption<DateTimeOffset>> trialExpirationDate, FSharpRef<bool> trialExpiredUIShown, ViewModel.SettingsViewModel<Key> settingsViewModel, FSharpRef<FSharpOption<Settings.LicenceSettings>> currentLicence, BehaviorSubject<double> toolbarUIScale)
      {
        this.pars = pars;
        this.toolbarViewModel = toolbarViewModel;
        this.systemLang = systemLang;
        this.trialExpirationDate = trialExpirationDate;
        this.trialExpiredUIShown = trialExpiredUIShown;
        this.settingsViewModel = settingsViewModel;
        this.currentLicence = currentLicence;
        this.toolbarUIScale = toolbarUIScale;
      }
    }
  }
}
