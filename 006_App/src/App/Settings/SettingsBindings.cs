/*
 * Helpers for a settings side window. Two list scans walk F# lists cell by cell until the empty
 * tail. Three binding methods connect UI elements to observables. The pro flag stored in the
 * window's parameters feeds both container visibility and, optionally, side offsets. A toggle
 * button's click handler and its state handler share one mutable flag created per binding.
 */
using EpicPenCommonUtils;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Reactive.Subjects;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;

namespace App.Settings
{
    internal static partial class SettingsBindings
    {
        /// <summary>
        /// An entry matches only when its number equals the monitor value and its flag is true, so
        /// (3, false) never matches 3.
        /// </summary>
        internal static bool MatchesMonitorEntry(int monitorValueInt, int listElement0, bool listElement1)
        {
            bool expected = true;
            return (monitorValueInt == listElement0) ? expected == listElement1 : false;
        }

        internal static bool ContainsMonitorEntry<T>(int monitorValueInt, T e, FSharpList<Tuple<int, bool>> xs1)
        {
            FSharpList<Tuple<int, bool>> list = xs1;
            // An empty F# list has a null tail, so the loop ends after the last real element; an
            // empty list returns false.
            while (list.TailOrNull != null)
            {
                Tuple<int, bool> head = list.HeadOrDefault;
                if (MatchesMonitorEntry(monitorValueInt, head.Item1, head.Item2))
                {
                    return true;
                }
                list = list.TailOrNull;
            }
            return false;
        }

        internal static void BindProState<NativeBitmapImage, Key>(
            SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, CrossPlatformUI.Container<Key, NativeBitmapImage> container)
        {
            SideWindows.SettingsSideWindow<NativeBitmapImage, Key> window = @this;
            BehaviorSubject<bool> proState = window.pars.isPro;
            // Each value the pro subject emits, including the current one on subscribe, goes to
            // the visibility setter for this container.
            IDisposable subscription = Utils.robustSubscribe<bool>(new ContainerVisibilitySetter<NativeBitmapImage, Key>(container), proState);
        }

        internal static IObservable<double> ComputeSideOffset<NativeBitmapImage, Key>(
            SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this, IObservable<double> toAdd, bool hideIfPro, IObservable<double> offset)
        {
            SideWindows.SettingsSideWindow<NativeBitmapImage, Key> window = @this;
            // With hideIfPro, the pro state joins the combination, so the result depends on it as
            // well as on the two numeric streams.
            if (hideIfPro)
            {
                BehaviorSubject<bool> proState = window.pars.isPro;
                // combineLatest emits nothing until every source has emitted at least once.
                return ObservableModule.map<Tuple<double, Tuple<bool, double>>, double>(
                    OffsetAccumulator.Instance,
                    ObservableModule.combineLatest<double, Tuple<bool, double>>(toAdd, ObservableModule.combineLatest<bool, double>(proState, offset)));
            }
            return ObservableModule.map<Tuple<double, double>, double>(
                OffsetSumMapper.Instance,
                ObservableModule.combineLatest<double, double>(toAdd, offset));
        }

        internal static IDisposable BindToggleButton<NativeBitmapImage, Key>(
            CrossPlatformUI.TextBlock tb, IObservable<Tuple<bool, UIUtils.ButtonState>> state, CrossPlatformUI.Container<Key, NativeBitmapImage> but, FSharpFunc<Unit, Unit> clk)
        {
            // The mouse-up handler and the state handler both get this ref cell, which starts
            // false.
            FSharpRef<bool> active = new FSharpRef<bool>(false);
            CommonExtensions.AddToObservable<CrossPlatformUI.MouseArgs>(but.mouseUp, new ClickWhenActive(clk, active));
            // The returned disposable ends only the state subscription, not the mouse-up handler.
            return Utils.subscribeOnThread<Tuple<bool, UIUtils.ButtonState>>(new ButtonStateHandler<NativeBitmapImage, Key>(tb, but, active), state);
        }

        internal static bool ContainsLanguage<T>(ViewModel.Lang lang, T e, FSharpList<ViewModel.Lang> xs1)
        {
            FSharpList<ViewModel.Lang> list = xs1;
            while (list.TailOrNull != null)
            {
                // Uses F# generic equality rather than reference identity.
                if (lang.Equals(list.HeadOrDefault, LanguagePrimitives.GenericEqualityComparer))
                {
                    return true;
                }
                list = list.TailOrNull;
            }
            return false;
        }
    }
}
