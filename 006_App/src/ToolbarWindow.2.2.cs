/*
 * Small F# function objects used by the toolbar window, each storing its captured values in fields
 * set by its constructor and doing its work in Invoke. Some push values into Rx subjects, so
 * whatever subscribed to those subjects reacts. Others build side windows on demand from stored
 * parameters, chain a bool-to-string conversion into a trace call, or update the margin or
 * visibility of named grid containers. Invoke methods typed to return Unit return null, which is
 * how F# represents unit at runtime.
 */
using CrossPlatformUI;
using System;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Microsoft.FSharp.Core;
using WindowUtils;
using ToolbarButtonUtils;
using SideWindows;
using GuiHandler;
using static EpicPenCommonUtils.Utils;
using static CrossPlatformUI.Helpers.UncheckedCasting;
using FSharp.Control.Reactive;

public static partial class ToolbarWindow
{
    internal sealed partial class GridContainerFlagHandler<Key, NativeBitmapImage> : FSharpFunc<Tuple<double, bool>, Unit>
    {
        /// <summary>
        /// Takes an (offset, isFixed) pair and moves the "windowContainer" grid by pushing a new
        /// margin tuple.
        /// </summary>
        public override Unit Invoke(Tuple<double, bool> tupledArg)
        {
            double offset = tupledArg.Item1;
            bool isFixed = tupledArg.Item2;
            // The container's margin is a BehaviorSubject, so the value pushed below also becomes
            // the current value seen by later subscribers.
            BehaviorSubject<Tuple<double, double, double, double>> margin = getGridContainer.Invoke("windowContainer").margin;
            double left;
            // Fixed mode ignores the offset; for example offset 30 gives 570 when fixed and 520 -
            // 30 = 490 when not fixed.
            if (isFixed)
            {
                left = 570d;
            }
            else
            {
                left = 520d - offset;
            }
            // Only the first element changes with the input; the second is always 28 and the last
            // two are always zero.
            margin.OnNext(new Tuple<double, double, double, double>(left, 28d, 0d, 0d));
            return null;
        }
    }

    /// <summary>
    /// Wraps another bool-to-string function and forwards every call to it unchanged, so the result
    /// is exactly what innerFunc returns.
    /// </summary>
    internal sealed class BoolToStringAdapter : FSharpFunc<bool, string>
    {
        public FSharpFunc<bool, string> innerFunc;

        internal BoolToStringAdapter(FSharpFunc<bool, string> innerFunc)
        {
            this.innerFunc = innerFunc;
        }

        public override string Invoke(bool value)
        {
            return innerFunc.Invoke(value);
        }
    }

    /// <summary>
    /// Stateless adapter that hands a string to the shared trace helper; the single static instance
    /// is reused instead of creating new ones.
    /// </summary>
    internal sealed class TraceAction : FSharpFunc<string, Unit>
    {
        internal TraceAction()
        {
        }

        public override Unit Invoke(string str)
        {
            trace(str);
            return null;
        }

        internal static readonly TraceAction TraceInstance = new TraceAction();
    }

    /// <summary>
    /// Composes two functions: a bool is first turned into a string, and that string is then passed
    /// to the second function, for example a tracer.
    /// </summary>
    internal sealed class BoolToStringPipeline : FSharpFunc<bool, Unit>
    {
        public FSharpFunc<bool, string> func1;
        public FSharpFunc<string, Unit> func2;

        internal BoolToStringPipeline(FSharpFunc<bool, string> func1, FSharpFunc<string, Unit> func2)
        {
            this.func1 = func1;
            this.func2 = func2;
        }

        public override Unit Invoke(bool x)
        {
            // func1 runs before func2 and its result is func2's only input; an exception from
            // func1 means func2 is never called.
            return func2.Invoke(func1.Invoke(x));
        }
    }

    /// <summary>
    /// Mouse handler that ignores the event details and reports OtherButton on the shared
    /// buttonHovered subject every time it fires.
    /// </summary>
    internal sealed class OtherButtonHoverHandler : FSharpFunc<MouseArgs, Unit>
    {
        public Subject<MenuButtons> buttonHovered;

        internal OtherButtonHoverHandler(Subject<MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(MouseArgs args)
        {
            buttonHovered.OnNext(MenuButtons.OtherButton);
            return null;
        }
    }

    /// <summary>
    /// Behaves like the handler above: each invocation pushes OtherButton to the subject it was
    /// given.
    /// </summary>
    internal sealed class OtherButtonHoverCopyHandler : FSharpFunc<MouseArgs, Unit>
    {
        public Subject<MenuButtons> buttonHovered;

        internal OtherButtonHoverCopyHandler(Subject<MenuButtons> buttonHovered)
        {
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(MouseArgs args)
        {
            buttonHovered.OnNext(MenuButtons.OtherButton);
            return null;
        }
    }

    /// <summary>
    /// Turns a unit-taking call into a notification on the held subject, so subscribers get a
    /// signal that carries no data.
    /// </summary>
    internal sealed class UnitSubjectForwarder : FSharpFunc<Unit, Unit>
    {
        public Subject<Unit> objectArg;

        internal UnitSubjectForwarder(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit value)
        {
            objectArg.OnNext(value);
            return null;
        }
    }

    /// <summary>
    /// Each invocation creates a new settings side window from the same stored parameter object, so
    /// the window is only built when the function is called.
    /// </summary>
    internal sealed class SettingsSideWindowFactory<Key, NativeBitmapImage> : FSharpFunc<Unit, SettingsSideWindow<NativeBitmapImage, Key>>
    {
        public CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

        internal SettingsSideWindowFactory(CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars)
        {
            this.pars = pars;
        }

        public override SettingsSideWindow<NativeBitmapImage, Key> Invoke(Unit unitVar)
        {
            return new SettingsSideWindow<NativeBitmapImage, Key>(pars);
        }
    }

    /// <summary>
    /// Creates a new help side window from the stored parameters every time it is invoked.
    /// </summary>
    internal sealed class HelpSideWindowFactory<Key, NativeBitmapImage> : FSharpFunc<Unit, HelpSideWindow<Key, NativeBitmapImage>>
    {
        public CreateHelpSideWindowParam pars;

        internal HelpSideWindowFactory(CreateHelpSideWindowParam pars)
        {
            this.pars = pars;
        }

        public override HelpSideWindow<Key, NativeBitmapImage> Invoke(Unit unitVar)
        {
            return new HelpSideWindow<Key, NativeBitmapImage>(pars);
        }
    }

    /// <summary>
    /// Does nothing when called; a single shared instance is kept in the static field below.
    /// </summary>
    internal sealed class NoOpUnitFunc : FSharpFunc<Unit, Unit>
    {
        internal NoOpUnitFunc()
        {
        }

        public override Unit Invoke(Unit unitVar)
        {
            return null;
        }

        internal static readonly NoOpUnitFunc NoOpUnitFuncInstance = new NoOpUnitFunc();
    }

    /// <summary>
    /// Creates a new upgrade side window from the stored parameters each time it is invoked.
    /// </summary>
    internal sealed class UpgradeSideWindowFactory<Key, NativeBitmapImage> : FSharpFunc<Unit, UpgradeSideWindow<NativeBitmapImage, Key>>
    {
        public CreateUpgradeSideWindowParam<Key, NativeBitmapImage> pars;

        internal UpgradeSideWindowFactory(CreateUpgradeSideWindowParam<Key, NativeBitmapImage> pars)
        {
            this.pars = pars;
        }

        public override UpgradeSideWindow<NativeBitmapImage, Key> Invoke(Unit unitVar)
        {
            return new UpgradeSideWindow<NativeBitmapImage, Key>(pars);
        }
    }

    /// <summary>
    /// Forwards each unit value to the held subject, notifying its subscribers.
    /// </summary>
    internal sealed class UnitSubjectRelay : FSharpFunc<Unit, Unit>
    {
        public Subject<Unit> objectArg;

        internal UnitSubjectRelay(Subject<Unit> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(Unit value)
        {
            objectArg.OnNext(value);
            return null;
        }
    }

    /// <summary>
    /// Publishes the callback itself on the subject; the callback is not run here, only handed to
    /// subscribers.
    /// </summary>
    internal sealed class ActionSubjectForwarder : FSharpFunc<FSharpFunc<Unit, Unit>, Unit>
    {
        public Subject<FSharpFunc<Unit, Unit>> objectArg;

        internal ActionSubjectForwarder(Subject<FSharpFunc<Unit, Unit>> objectArg)
        {
            this.objectArg = objectArg;
        }

        public override Unit Invoke(FSharpFunc<Unit, Unit> action)
        {
            objectArg.OnNext(action);
            return null;
        }
    }

    /// <summary>
    /// Creates a new about side window from the stored parameters on every invocation.
    /// </summary>
    internal sealed class AboutSideWindowFactory<Key, NativeBitmapImage> : FSharpFunc<Unit, AboutSideWindow<Key, NativeBitmapImage>>
    {
        public CreateAboutSideWindowParam<NativeBitmapImage> pars;

        internal AboutSideWindowFactory(CreateAboutSideWindowParam<NativeBitmapImage> pars)
        {
            this.pars = pars;
        }

        public override AboutSideWindow<Key, NativeBitmapImage> Invoke(Unit unitVar)
        {
            return new AboutSideWindow<Key, NativeBitmapImage>(pars);
        }
    }

    /// <summary>
    /// Does nothing when called; the static instance below is the shared copy.
    /// </summary>
    internal sealed class NoOpUnitAction : FSharpFunc<Unit, Unit>
    {
        internal NoOpUnitAction()
        {
        }

        public override Unit Invoke(Unit unitVar)
        {
            return null;
        }

        internal static readonly NoOpUnitAction NoOpUnitActionInstance = new NoOpUnitAction();
    }

    /// <summary>
    /// Makes the "translateToolbarDownGrid" container visible; it only ever sets visibility to true
    /// and never hides it.
    /// </summary>
    internal sealed class TranslateDownGridVisibilitySetter<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        internal TranslateDownGridVisibilitySetter(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(Unit unitVar)
        {
            // The container is looked up by name on every call rather than cached, so the lookup
            // function decides which container is affected.
            getContainer.Invoke("translateToolbarDownGrid").visible.OnNext(true);
            return null;
        }
    }

    internal sealed partial class SideWindowSwitchHandler<Key, NativeBitmapImage> : OptimizedClosures.FSharpFunc<aa<Key, NativeBitmapImage>, FSharpOption<object>, Unit>
    {
        /// <summary>
        /// Two-argument F# closure whose captured state lives in the fields below and is handed in
        /// by the constructor.
        /// </summary>
        public Subject<MenuButtons> buttonPressed;
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;
        /// <summary>
        /// The width and fit flags are BehaviorSubjects, so each holds a current value that can be
        /// read or observed.
        /// </summary>
        public BehaviorSubject<double> sideWindowWidth;
        public BehaviorSubject<bool> canMenuFitRight;
        /// <summary>
        /// Mutable F# reference cell holding an optional previous aa value; because it is a
        /// reference, changes to it are shared with whoever created this handler.
        /// </summary>
        public FSharpRef<FSharpOption<aa<Key, NativeBitmapImage>>> previousWindow;

        internal SideWindowSwitchHandler(Subject<MenuButtons> buttonPressed, FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<aa<Key, NativeBitmapImage>>> previousWindow)
        {
            this.buttonPressed = buttonPressed;
            this.getGridContainer = getGridContainer;
            this.sideWindowWidth = sideWindowWidth;
            this.canMenuFitRight = canMenuFitRight;
            this.previousWindow = previousWindow;
        }
    }
}
