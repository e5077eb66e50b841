using System;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using CrossPlatformUI;
using ViewModel;
using EpicPenCommonUtils;
using static SideWindows;
using static ToolbarButtonUtils;

public static partial class ToolbarWindow {
	/// <summary>
	/// Inputs for the mini toolbar: a signal that asks it to appear, and a stream saying whether it
	/// stays visible all the time.
	/// </summary>
	[Serializable]
	public sealed class MiniToolbarParameters : IEquatable<MiniToolbarParameters>, IStructuralEquatable
	{
		internal Subject<Unit> toolbarAppearSignal;
		internal IObservable<bool> constantVisibility;
		public Subject<Unit> toolbarShouldAppear => toolbarAppearSignal;
		public IObservable<bool> toolbarShouldBeVisibleConstantly => constantVisibility;
		public MiniToolbarParameters(Subject<Unit> toolbarShouldAppear, IObservable<bool> toolbarShouldBeVisibleConstantly) =>
			(this.toolbarAppearSignal, this.constantVisibility) = (toolbarShouldAppear, toolbarShouldBeVisibleConstantly);
		public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<MiniToolbarParameters, string>>(new PrintfFormat<
			FSharpFunc<MiniToolbarParameters, string>, Unit, string, string, MiniToolbarParameters>("%+A")).Invoke(this);

        public int GetHashCode(IEqualityComparer comp)
        {
            // The null checks on this follow F# record equality and cannot fail when called as an
            // instance method.
            if (this != null)
            {
                int num = 0;
                // Combines the two field hashes in reverse declaration order using the
                // golden-ratio constant and shift mixing, so equal records hash equally under the
                // same comparer.
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IObservable<bool>>(comp, constantVisibility) + ((num << 6) + (num >> 2)));
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Subject<Unit>>(comp, toolbarAppearSignal) + ((num << 6) + (num >> 2)));
                return num;
            }
            return 0;
        }

        public override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Compares the signal first and the visibility stream second; both must be equal under the
        /// given comparer.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                var obj2 = obj as MiniToolbarParameters;
                if (obj2 != null)
                {
                    if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Subject<Unit>>(comp, toolbarAppearSignal, obj2.toolbarAppearSignal))
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IObservable<bool>>(comp, constantVisibility, obj2.constantVisibility);
                    }
                    return false;
                }
                return false;
            }
            return object.ReferenceEquals(obj, null);
        }

        /// <summary>
        /// Uses F# equality-with-reflexivity semantics, so the result can differ from the
        /// comparer-based overload for values such as NaN.
        /// </summary>
        public bool Equals(MiniToolbarParameters obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Subject<Unit>>(toolbarAppearSignal, obj.toolbarAppearSignal))
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IObservable<bool>>(constantVisibility, obj.constantVisibility);
                    }
                    return false;
                }
                return false;
            }
            return object.ReferenceEquals(obj, null);
        }

        /// <summary>
        /// Any object that is not a MiniToolbarParameters, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj){ var miniToolbarParameters = obj as MiniToolbarParameters; if (miniToolbarParameters != null){ return this.Equals(miniToolbarParameters);} return false;}
    }

    [Serializable]
    public sealed partial class CreateWindowParams<Key, NativeBitmapImage>
    {
        internal EpicPenUIViewModel epicPenViewModel;
        internal ToolsViewModel toolsViewModelValue;
        internal SettingsViewModel<Key> settingsViewModelValue;
        internal AboutViewModel aboutViewModelValue;
        internal UpgradeViewModel upgradeViewModelValue;
        internal AdvertisingViewModel advertisingViewModelValue;
        internal FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageLoader;
        internal bool dropShadowEnabled;
        internal bool menuDropShadowEnabled;
        internal bool debugTextVisible;
        internal FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> dotImageFactory;
        internal FSharpFunc<string, Unit> sendMessage;
        internal FSharpFunc<Key, string> keyToText;
        internal string downloadUrl;
        internal double menuWidth2;
        internal bool canMenuFitRight2;
        internal FSharpFunc<Tuple<string, string>, Unit> logEvent;
        internal FSharpFunc<Tuple<string, string>, FSharpOption<FSharpResult<FileStream, string>>> tryOpenFile;
        internal FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>> fetchDownloadUrl;
        internal FSharpList<Key> keys;
        internal OSType osType2;
        internal bool isFirstRun;
        internal FSharpFunc<Unit, Unit> onShow;
        internal FSharpFunc<Unit, Unit> onHide;
        internal bool isTrial;
        internal bool isPremium;
        internal FSharpFunc<Tuple<string, string>, Unit> trackEvent;
        internal bool isDebugMode;

        public EpicPenUIViewModel epicPenUIViewModel => epicPenViewModel;
        public ToolsViewModel toolsViewModel => toolsViewModelValue;
        public SettingsViewModel<Key> settingsViewModel => settingsViewModelValue;
        public AboutViewModel aboutViewModel => aboutViewModelValue;
        public UpgradeViewModel upgradeViewModel => upgradeViewModelValue;
        public AdvertisingViewModel advertisingViewModel => advertisingViewModelValue;
        public FSharpFunc<Tuple<string, Stream>, NativeBitmapImage> imageFormatConverter => imageLoader;
        public bool renderDropShadow => dropShadowEnabled;
        public bool renderMenuDropShadow => menuDropShadowEnabled;
        public bool debugTextBlockVisible => debugTextVisible;
        public FSharpFunc<Tuple<int, double, Color, Color>, BitmapImage<NativeBitmapImage>> createDotImage => dotImageFactory;
    }

	internal static FSharpFunc<BitmapImage<NativeBitmapImage>, Unit> BindImage<Key, NativeBitmapImage>(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, string str)
	{
		var content = getContent.Invoke(str);
		// Content tag 1 is the image case; any other content under that name throws a match
		// failure rather than binding.
		if (content.Tag == 1)
		{
			var image = (Content<Key, NativeBitmapImage>.Image)content;
            var item = image.Item2;
            return new BitmapImageBinding<NativeBitmapImage>(item);
		}
		throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 252, 18);
	}

	internal static FSharpFunc<string, Unit> BindTextBlock<Key, NativeBitmapImage>(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, string str)
	{
		var content = getContent.Invoke(str);
		// Content tag 3 is the text block case; any other content under that name throws a match
		// failure.
		if (content.Tag == 3)
		{
			var textBlock = (Content<Key, NativeBitmapImage>.TextBlock)content;
			var item = textBlock.Item2;
            var text = item.text;
			// The returned function pushes new strings into the text block's text stream.
			return new StringPusher(text);
        }
        throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 342, 18);
	}

	internal static FSharpFunc<T, T> Identity<T>()
    {
        return IdentityFunction<T>.Instance;
    }

	/// <summary>
	/// Builds the handler that shows win as a side window, tracking the previously shown window
	/// through previousWindow so they can be swapped.
	/// </summary>
	internal static FSharpFunc<FSharpOption<object>, Unit> CreateSideWindowHandler<Key, NativeBitmapImage>(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, SideWindowBase<Key, NativeBitmapImage> win)
	{
       return new ShowSideWindowHandler<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, win);
	}

	/// <summary>
	/// Disposes every subscription in updateDispList, then rewires the update grid's mouse-up
	/// handlers and replays its slide-and-fade entrance. Any earlier handlers are disposed first,
	/// so repeated calls never stack duplicates.
	/// </summary>
	internal static void RefreshToolbarSubscriptions<Key, NativeBitmapImage>(CreateWindowParams<Key, NativeBitmapImage> winPars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> fitsOnRightVar, FSharpRef<FSharpList<IDisposable>> updateDispList, string downloadURL){
	    {
            // Walks the F# list by hand; the empty list has a null tail, so an empty list disposes
            // nothing.
            var fSharpList = updateDispList.contents;
            var fSharpList2 = fSharpList;
            var tailOrNull = fSharpList2.TailOrNull;
            while (tailOrNull != null)
            {
                var headOrDefault = fSharpList2.HeadOrDefault;
                headOrDefault.Dispose();
                fSharpList2 = tailOrNull;
                tailOrNull = fSharpList2.TailOrNull;
            }
        }
        var onMouseUp_update = new DownloadClickHandler<Key, NativeBitmapImage>(winPars, getContainer, updateDispList, downloadURL);
        var observable = getContainer.Invoke("updateGrid").mouseUp;
        // The 20 ms delay lets the mouse-up finish propagating before the download handler runs
        // and rebuilds this list.
        var delayedMouseObservable = Observable.Delay(observable, TimeSpan.FromMilliseconds(20.0));
        var
            item = Utils.subscribeOnThread<MouseArgs>(onMouseUp_update, delayedMouseObservable);
        // New subscriptions are pushed to the front of the list so the next refresh or the clear
        // handler can dispose them.
        updateDispList.contents = FSharpList<IDisposable>.Cons(item, updateDispList.contents);
        observable = getContainer.Invoke("ignoreTextBlock").mouseUp;
        // The ignore text block gets a robust subscription rather than a thread-bound one, and its
        // handler receives updateDispList so it can drop these subscriptions.
        item = Utils.robustSubscribe<MouseArgs>(new ClearDispListClickHandler<Key, NativeBitmapImage>(getContainer, updateDispList), observable);
        updateDispList.contents = FSharpList<IDisposable>.Cons(item, updateDispList.contents);
        // The grid is made visible before the animation is queued, so the fade has something to
        // show.
        getContainer.Invoke("updateGrid").visible.OnNext(true);
        var value = getContainer.Invoke("updateGrid").margin.Value;
        var item2 = value.Item1;
        var container = getContainer.Invoke("updateGrid");
        var animationTypeLeft = AnimationType.Left;
        double item3;
        // The slide starts on the side facing the menu: with the menu fitting on the right it
        // begins 30 units left of its margin, otherwise 30 units right. For a left margin of 100
        // the start is 70 or 130, ending at 100.
        if (fitsOnRightVar.contents)
        {
            item3 = -30;
        }
        else
        {
            item3 = 30;
        }

        // Two animations run together for 280 ms: the left margin slides from the offset start
        // back to its resting value with the shared UI ease, and opacity rises linearly from 0 to
        // 1. Neither has a start delay or a completion callback.
        var fSharpList3 = FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(container, animationTypeLeft, FSharpOption<double>.Some(item3 + item2), item2, null, TimeSpan.FromMilliseconds(280.0), UIUtils.animationEase, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("updateGrid"), AnimationType.Opacity, FSharpOption<double>.Some(0.0), 1.0, null, TimeSpan.FromMilliseconds(280.0), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
        getContainer.Invoke("updateGrid").animate.OnNext(fSharpList3);

    }

	/// <summary>
	/// Reports a press of a non-menu button first, then after about one frame at 30 per second runs
	/// the toolbar refresh on a task continuation. The mini toolbar is flagged visible at once,
	/// without waiting for that delay.
	/// </summary>
	internal static void ScheduleToolbarRefresh<Key>(ToolsViewModel toolsViewModel, Window<Key> toolBarWindow, Subject<MenuButtons> buttonPressed, Unit unitVar0){
        buttonPressed.OnNext(MenuButtons.OtherButton);
        var task = Task.Delay(TimeSpan.FromSeconds(1.0/30.0)).ContinueWith(new Action<Task>(new ToolbarRefreshAction<Key>(toolsViewModel, toolBarWindow).Invoke));
	    toolsViewModel.miniToolbarVisibleNOW.OnNext(true);
    }
}
