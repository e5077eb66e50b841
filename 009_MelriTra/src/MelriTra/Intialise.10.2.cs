/*
 * Builds F# function values and observers that drive shutdown and settings saving.
 * AboutToQuitThenContinue raises AboutToQuit, then runs an async chain that waits 20 ms, moves
 * onto the given SynchronizationContext and hands off to ContinueOnContext. Quit blocks until
 * settings are saved, then raises Quitting and ends the process. Two helpers start a save without
 * waiting each time a color or observed value arrives.
 */
using System;
using System.Reactive;
using System.Reflection;
using System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using ViewModel;

namespace MelriTra
{
    public static partial class Intialise
    {
        internal static FSharpFunc<Unit, Unit> AboutToQuitThenContinue<Key, NativeBitmapImage>(
            IntialiseEpicPenParams<Key, NativeBitmapImage> pars,
            ToolsViewModel toolbarViewModel,
            SettingsViewModel<Key> settingsViewModel,
            SynchronizationContext context,
            FSharpFunc<Unit, FSharpAsync<Unit>> saveSettings)
        {
            return FSharpFunc<Unit, Unit>.FromConverter(unitVar =>
            {
                toolbarViewModel.AboutToQuit.OnNext(null);
                var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                // Delay defers the whole chain until Start runs it, so ContinueOnContext runs
                // after the sleep and on the thread of the supplied context.
                var run = builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(delayed =>
                    builder.Bind(FSharpAsync.Sleep(20), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(slept =>
                        builder.Bind(FSharpAsync.SwitchToContext(context), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(switched =>
                            ContinueOnContext(pars, toolbarViewModel, settingsViewModel, saveSettings)))))));
                // Start returns at once, so this function returns before ContinueOnContext has
                // run.
                FSharpAsync.Start(run, null);
                return null;
            });
        }

        internal static FSharpFunc<Unit, Unit> Quit(
            ToolsViewModel toolbarViewModel,
            FSharpFunc<Unit, FSharpAsync<Unit>> saveSettings)
        {
            return FSharpFunc<Unit, Unit>.FromConverter(unitVar =>
            {
                var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                var quitting = builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(delayed =>
                    builder.Bind(saveSettings.Invoke(null), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(saved =>
                    {
                        toolbarViewModel.Quitting.OnNext(null);
                        // Environment.Exit does not return normally; the builder's Zero value only
                        // satisfies the binder's return type.
                        Environment.Exit(0);
                        return builder.Zero();
                    }))));
                // RunSynchronously blocks the caller until the save has finished, so Quitting is
                // raised only after settings are written.
                return FSharpAsync.RunSynchronously(quitting, null, null);
            });
        }

        internal static FSharpFunc<Unit, Unit> OnQuit(FSharpFunc<Unit, Unit> quit)
        {
            return FSharpFunc<Unit, Unit>.FromConverter(unitVar => quit.Invoke(null));
        }

        internal static Action<Color> SaveSettingsOnColor(FSharpFunc<Unit, FSharpAsync<Unit>> saveSettings)
        {
            return color => FSharpAsync.Start(saveSettings.Invoke(null), null);
        }

        internal static bool IsSubscribe(MethodInfo methodInfo)
        {
            // Ordinal, case-sensitive comparison: every overload named exactly Subscribe matches,
            // and "subscribe" does not.
            return string.Equals(methodInfo.Name, "Subscribe");
        }

        internal static IObserver<T> SaveSettingsObserver<T>(FSharpFunc<Unit, FSharpAsync<Unit>> saveSettings)
        {
            // Errors and completion are ignored. Each value starts its own save without waiting
            // for earlier ones.
            return Observer.Create<T>(
                value => FSharpAsync.Start(saveSettings.Invoke(null), null),
                error => { },
                () => { });
        }
    }
}
