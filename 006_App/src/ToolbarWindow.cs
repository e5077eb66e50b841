/*
 * Builds bindings and event wiring for a toolbar window. BindImage and BindTextBlock look up a
 * content item by key and wrap it as an image or text binding, throwing a match exception when the
 * item is of another case. RefreshToolbarSubscriptions disposes the subscriptions held in a shared
 * mutable list, subscribes fresh mouse-up handlers for "updateGrid" and "ignoreTextBlock", adds
 * their disposables to that same list, and animates "updateGrid" into view. ScheduleToolbarRefresh
 * signals a button press, queues a refresh roughly one frame later, and pushes true to the tools
 * view's Visible subject.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;
using static ViewModel;
using EpicPenCommonUtils;
using SideWindows;
using static ToolbarButtonUtils;

public static partial class ToolbarWindow {
	// MiniToolbarParameters and CreateWindowParams: one record of each, in ToolbarContent.fs.cs
	// (the constructor that 007 calls, with the field names this module reads).

	internal static FSharpFunc<BitmapImage<NativeBitmapImage>, Unit> BindImage<Key, NativeBitmapImage>(FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent, string str)
	{
		var content = getContent.Invoke(str);
		// Tag 1 is the Image case, as the cast below relies on; any other case falls through to
		// the exception.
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
		// Tag 3 is the TextBlock case; only its text field is passed on, wrapped in a
		// StringPusher.
		if (content.Tag == 3)
		{
			var textBlock = (Content<Key, NativeBitmapImage>.TextBlock)content;
			var item = textBlock.Item2;
            var text = item.text;
			return new StringPusher(text);
        }
        throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 342, 18);
	}

	internal static FSharpFunc<T, T> Identity<T>()
    {
        // Hands back the shared Instance of IdentityFunction<T> instead of building a new function
        // object.
        return IdentityFunction<T>.Instance;
    }

	internal static FSharpFunc<FSharpOption<object>, Unit> CreateSideWindowHandler<Key, NativeBitmapImage>(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Subject<MenuButtons> buttonPressed, BehaviorSubject<double> sideWindowWidth, BehaviorSubject<bool> canMenuFitRight, FSharpRef<FSharpOption<SideWindowBase<Key, NativeBitmapImage>>> previousWindow, SideWindowBase<Key, NativeBitmapImage> win)
	{
       // previousWindow is a shared mutable reference, so every handler built here sees the same
       // record of the last side window.
       return new ShowSideWindowHandler<Key, NativeBitmapImage>(getContainer, buttonPressed, sideWindowWidth, canMenuFitRight, previousWindow, win);
	}

	/// <summary>
	/// fitsOnRightVar and updateDispList are mutable references shared with the handlers created
	/// below, so changes made by those handlers are seen on the next refresh.
	/// </summary>
	internal static void RefreshToolbarSubscriptions<Key, NativeBitmapImage>(CreateWindowParams<Key, NativeBitmapImage> winPars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> fitsOnRightVar, FSharpRef<FSharpList<IDisposable>> updateDispList, string downloadURL){
	    {
            // Walks the list by cons cell, disposing each head until the tail is null; an empty
            // list disposes nothing.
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
        // Mouse-up events on "updateGrid" reach the download handler only after a 20 ms delay, and
        // subscribeOnThread runs it through that helper.
        var delayedMouseObservable = Observable.Delay(observable, TimeSpan.FromMilliseconds(20.0));
        var
            item = EpicPenCommonUtils.Utils.subscribeOnThread<MouseArgs>(onMouseUp_update, delayedMouseObservable);
        // Prepended so that the next refresh disposes this subscription too.
        updateDispList.contents = FSharpList<IDisposable>.Cons(item, updateDispList.contents);
        observable = getContainer.Invoke("ignoreTextBlock").mouseUp;
        // The clear handler receives the same list reference, so it works on the subscriptions
        // registered here.
        item = EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new ClearDispListClickHandler<Key, NativeBitmapImage>(getContainer, updateDispList), observable);
        updateDispList.contents = FSharpList<IDisposable>.Cons(item, updateDispList.contents);
        getContainer.Invoke("updateGrid").visible.OnNext(true);
        // Item1 of the current margin is the left offset the slide animation ends at.
        var value = getContainer.Invoke("updateGrid").margin.Value;
        var item2 = value.Item1;
        var container = getContainer.Invoke("updateGrid");
        var animationTypeLeft = AnimationType.Left;
        double item3;
        // The start offset depends on side, e.g. a left margin of 100 gives a start of 70 when the
        // menu fits on the right and 130 otherwise.
        if (fitsOnRightVar.contents)
        {
            item3 = -30;
        }
        else
        {
            item3 = 30;
        }

        // Two 280 ms animations on "updateGrid": a Left slide from margin plus offset to margin
        // using the shared ease, and a linear opacity change from 0 to 1.
        var fSharpList3 = FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(container, animationTypeLeft, FSharpOption<double>.Some(item3 + item2), item2, null, TimeSpan.FromMilliseconds(280.0), UIUtils.animationEase, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("updateGrid"), AnimationType.Opacity, FSharpOption<double>.Some(0.0), 1.0, null, TimeSpan.FromMilliseconds(280.0), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
        getContainer.Invoke("updateGrid").animate.OnNext(fSharpList3);

    }

	internal static void ScheduleToolbarRefresh<Key>(ToolsViewModel toolsViewModel, Window<Key> toolBarWindow, Subject<MenuButtons> buttonPressed, Unit unitVar0){
        // The OtherButton press is pushed before the refresh is queued.
        buttonPressed.OnNext(MenuButtons.OtherButton);
        // 1/30 s is about 33 ms; the task is not awaited, so Visible below becomes true before
        // ToolbarRefreshAction runs.
        var task = Task.Delay(TimeSpan.FromSeconds(1.0/30.0)).ContinueWith(new Action<Task>(new ToolbarRefreshAction<Key>(toolsViewModel, toolBarWindow).Invoke));
	    toolsViewModel.Visible.OnNext(true);
    }
}
