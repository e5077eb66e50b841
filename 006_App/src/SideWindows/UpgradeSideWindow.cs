using System;
using System.Reactive.Subjects;
using CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace SideWindows
{
    public class UpgradeSideWindow<NativeBitmapImage, Key> : SideWindowBase<Key, NativeBitmapImage>
    {
        internal CreateUpgradeSideWindowParam<Key, NativeBitmapImage> pars;
        internal Content<Key, NativeBitmapImage> upgradeWindow;
        internal FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;
        internal FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        internal BehaviorSubject<int> carouselIndex;
        internal BehaviorSubject<bool> visible;

        public override void Reset(FSharpOption<object> @params)
        {
            visible.OnNext(true);
            // Only Some of a Tuple<bool, bool> with Item1 true selects the wide layout. None, a
            // null value or any other payload falls back to false.
            var useWideScreen = @params is FSharpOption<object> && @params.Value is Tuple<bool, bool> && (@params.Value as Tuple<bool, bool>).Item1;
            var isTrialExpired = pars.modeField.Tag == 2;
            // In the mode with tag 2, the free-trial button is hidden and the expired notice
            // shown. These blocks move down by 48 (100 becomes 148), while the button below moves
            // up by 48 (134 becomes 86).
            getContainer.Invoke("enterCodeContainerGrid").margin.OnNext(new Tuple<double, double, double, double>(24.0, isTrialExpired ? 100.0 + 48.0 : 100.0, 24.0, 0.0));
            getContainer.Invoke("activateButtonContainerGrid").margin.OnNext(new Tuple<double, double, double, double>(24.0, isTrialExpired ? 224.0 + 48.0 : 224.0, 24.0, 0.0));
            getContainer.Invoke("errorContainerGrid").margin.OnNext(new Tuple<double, double, double, double>(0.0, isTrialExpired ? 186.0 + 48.0 : 186.0, 0.0, 0.0));
            getContainer.Invoke("dontHaveAnActivationCodeGrid").margin.OnNext(new Tuple<double, double, double, double>(0.0, isTrialExpired ? 272.0 + 48.0 : 272.0, 0.0, 0.0));
            getContainer.Invoke("iDontWantFreeTrialButtonGrid").margin.OnNext(new Tuple<double, double, double, double>(24.0, isTrialExpired ? 134.0 - 48.0 : 134.0, 24.0, 0.0));
            getContainer.Invoke("freeTrialButtonGrid").visible.OnNext(!isTrialExpired);
            getContainer.Invoke("yourMelriTraProTrialHasExpiredGrid").visible.OnNext(isTrialExpired);
            carouselIndex.OnNext(0);
            // The wide layout opens directly on the code-entry screen. The non-animated jump keeps
            // a reopened panel from sliding in from wherever it was left.
            transitionToScreenIndex(useWideScreen ? 1 : 0, false);
            // Clears any previously typed code so each reset starts empty.
            var x1 = getContent.Invoke("activationCodeTextBlock");
            ((Content<Key, NativeBitmapImage>.TextBox)x1).Item2.text.OnNext("");
            getContainer.Invoke("enterCodeContainerGrid").opacity.OnNext(1.0);
            getContainer.Invoke("errorContainerGrid").opacity.OnNext(0.0);
            getContainer.Invoke("errorContainerGrid2").opacity.OnNext(0.0);
            // Puts the activate-button slider back at its start position after a previous
            // activation attempt.
            getContainer.Invoke("acivateButtonSliderGrid").margin.OnNext(new Tuple<double, double, double, double>(0.0, 0.0, 0.0, 0.0));
            var x2 = getContent.Invoke("activationCodeTextBlock");
            ((Content<Key, NativeBitmapImage>.TextBox)x2).Item2.focus.OnNext(null);
        }

        public override void Dispose()
        {
        }

        public override void Close()
        {
            close();
        }

        public override Content<Key, NativeBitmapImage> SideWindow { get => upgradeWindow; }

        public override double GetWidth() => 320;

        /// <summary>
        /// Throws MatchFailureException if the named content is not a TextBlock. getImage and
        /// getVideo follow the same rule for their kinds.
        /// </summary>
        internal TextBlock getTextBlock(string str) => getContent.Invoke(str) is Content<Key, NativeBitmapImage>.TextBlock textBlock ? textBlock.Item2 : throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Windows\\UpgradeWindow.fs", 74, 33);

        internal BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> getImage(string str) => getContent.Invoke(str) is Content<Key, NativeBitmapImage>.Image image ? image.Item2 : throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Windows\\UpgradeWindow.fs", 75, 29);
        internal Video getVideo(string str) => getContent.Invoke(str) is Content<Key, NativeBitmapImage>.Video video ? video.Item2 : throw new MatchFailureException("D:\\a\\1\\s\\RenraFen\\Windows\\UpgradeWindow.fs", 78, 29);

        internal void transitionToScreenIndex(int index, bool animate)
        {
            // Each screen sits at 320 × (its slot − index), matching GetWidth, so the requested
            // slot lands at 0. For index 1: marketing −320, enter-code 0, activating and
            // rallaTraScreen both 320, success 640. Duration is 0 when not animating, so the
            // move is instant.
            getContainer.Invoke("marketingScreenGrid").animate.OnNext(ListModule.OfArray<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>(new[] {
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("marketingScreenGrid"), CrossPlatformUI.AnimationType.Left, null, 320.0 * ((-index) - 0), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("enterActivationCodeScreenGrid"), CrossPlatformUI.AnimationType.Left, null, 320.0 * ((-index) + 1), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("activatingScreenGrid"), CrossPlatformUI.AnimationType.Left, null, 320.0 * ((-index) + 2), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("rallaTraScreen"), CrossPlatformUI.AnimationType.Left, null, 320.0 * ((-index) + 2), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(getContainer.Invoke("activationSuccessScreenGrid"), CrossPlatformUI.AnimationType.Left, null, 320.0 * ((-index) + 3), null, TimeSpan.FromMilliseconds((animate ? 200.0 : 0.0)), AnimationEase.NewExpodential(3.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)) }));
        }

        internal void close()
        {
            // Hides the panel before the closed callback runs.
            visible.OnNext(false);
            pars.closedField.Invoke(null);
        }

        internal void closeAndQuit()
        {
            close();
            // The panel is always closed first. Only the mode with tag 1 also quits the app.
            if (pars.modeField.Tag == 1)
            {
                pars.upgradeViewModelField.quit.OnNext(null);
            }
        }

        internal void transitionToEnterActivationCodeScreen(bool animate) => transitionToScreenIndex(1, animate);
    }
}
