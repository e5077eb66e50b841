/*
 * Builds and drives an about side panel that is 256 wide. The public constructor creates a layout,
 * builds a named tree of header, logo, text and button elements, then looks those elements up by
 * name to subscribe handlers for the header margin, the about text, the logo type, the privacy
 * link and four social buttons. Each subscription is prepended to the shared dispList reference.
 * Reset shows the panel, sets the opacity of the logo and the faded groups to zero, and sends one
 * list of animations to the logo image. Close sends false to the same visible subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System.Linq.Expressions;
using System.Reactive.Subjects;
using App.Settings;
using static CrossPlatformUI;
using static EpicPenCommonUtils.Utils;
using static UIUtils;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;

namespace SideWindows
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class AboutSideWindow<Key, NativeBitmapImage> : SideWindowBase<Key, NativeBitmapImage>
    {
        /// <summary>
        /// The option argument is ignored. Every reset runs the same show-and-animate sequence.
        /// </summary>
        public override void Reset(FSharpOption<object> _arg1)
        {
            this.reset();
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Undoes the visible flag that reset sets to true. The elements and subscriptions stay in
        /// place, so the panel can be shown again.
        /// </summary>
        public override void Close()
        {
            ((SubjectBase<bool>)getContentContainer(this.aboutWindow).visible).OnNext(false);
        }

        public override Content<Key, NativeBitmapImage> SideWindow
        {
            get
            {
                return this.aboutWindow;
            }
        }

        /// <summary>
        /// Fixed panel width. The grids in buildLayout are laid out 232 wide inside it.
        /// </summary>
        public override double GetWidth()
        {
            return 256.0;
        }

        /// <summary>
        /// Looks up content by name and accepts only the TextBlock case (tag 3). Any other case,
        /// such as a name that resolves to an image, throws MatchFailureException.
        /// </summary>
        internal TextBlock getTextBlock(String str)
        {
            Content<Key, NativeBitmapImage> content = this.getContent.Invoke(str);
            bool flag = content.Tag == 3;
            if (flag)
            {
                return ((Content<Key, NativeBitmapImage>.TextBlock)content).Item2;
            }
            throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\AboutWindow.fs", 44, 33);
        }

        /// <summary>
        /// Only stores its arguments. The private constructor supplies the layout lookups, the
        /// built tree, a fresh image library and an empty disposal list.
        /// </summary>
        public AboutSideWindow(CreateAboutSideWindowParam<NativeBitmapImage> pars, FSharpFunc<String, Content<Key, NativeBitmapImage>> getContent, FSharpFunc<String, Container<Key, NativeBitmapImage>> getContainer, Content<Key, NativeBitmapImage> aboutWindow, Images<NativeBitmapImage> images, FSharpRef<FSharpList<IDisposable>> dispList)
        {
            this.pars = pars;
            this.getContent = getContent;
            this.getContainer = getContainer;
            this.aboutWindow = aboutWindow;
            this.images = images;
            this.dispList = dispList;
        }

        /// <summary>
        /// Builds the panel (header, logo, version and licence text, privacy link and four social
        /// buttons), loads its images and subscribes its closures.
        /// </summary>
        public AboutSideWindow(CreateAboutSideWindowParam<NativeBitmapImage> pars)
            : this(pars, new SideWindowLayout<Key, NativeBitmapImage>())
        {
            // combineLatest waits until both the side flag and the header's expected size have
            // produced a value. After that, a change to either one updates the header margin.
            IDisposable head = robustSubscribe(new AboutWindowFunctions.HeaderMarginUpdater<Key, NativeBitmapImage>(this), ObservableModule.combineLatest(pars.showOnRightObv, this.getTextBlock("headerTextBlock").expectedSize));
            // The list holds the newest subscription first. Each later subscription is added to
            // the front in the same way.
            this.dispList.contents = FSharpList<IDisposable>.Cons(head, this.dispList.contents);
            ViewModel.AboutViewModel viewModel = pars.viewModel;
            // The nesting delivers nested pairs: (channel, (debug, (test, (licence, (version,
            // language))))). No text is produced until all six sources have emitted at least once.
            head = robustSubscribe(new AboutWindowFunctions.AboutTextUpdater<Key, NativeBitmapImage>(this),
                ObservableModule.combineLatest(viewModel.ReleaseChannel,
                    ObservableModule.combineLatest(viewModel.DebugMode,
                        ObservableModule.combineLatest(viewModel.TestMode,
                            ObservableModule.combineLatest(viewModel.LicencingStatus,
                                ObservableModule.combineLatest(viewModel.CurrentVersion, langMap(pars.lang)))))));
            this.dispList.contents = FSharpList<IDisposable>.Cons(head, this.dispList.contents);
            // Licencing status feeds both this handler and the about text above, so a status
            // change updates both.
            head = robustSubscribe(new AboutWindowFunctions.LogoTypeUpdater<Key, NativeBitmapImage>(this), viewModel.LicencingStatus);
            this.dispList.contents = FSharpList<IDisposable>.Cons(head, this.dispList.contents);
            Container<Key, NativeBitmapImage> privacy = this.getContainer.Invoke("privacyPolicyTextBlock");
            // Gives the privacy text the hand cursor, as setUpImages does for each social button.
            privacy.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
            // The button-state stream from the privacy block drives its colour. Clicks are handled
            // separately through mouseUp below.
            head = robustSubscribe(new AboutWindowFunctions.PrivacyLinkColorUpdater<Key, NativeBitmapImage>(this), UIElementToButtonsStateObv(privacy));
            this.dispList.contents = FSharpList<IDisposable>.Cons(head, this.dispList.contents);
            head = robustSubscribe(new AboutWindowFunctions.PrivacyPolicyClickHandler<Key, NativeBitmapImage>(this), privacy.mouseUp);
            this.dispList.contents = FSharpList<IDisposable>.Cons(head, this.dispList.contents);
            // Uses the side flag alone, unlike the header updater, which also needs the measured
            // size.
            head = robustSubscribe(new AboutWindowFunctions.ContentMarginUpdater<Key, NativeBitmapImage>(this), pars.showOnRightObv);
            this.dispList.contents = FSharpList<IDisposable>.Cons(head, this.dispList.contents);
            // Runs last. By this point the tree exists and every earlier lookup has succeeded.
            this.setUpImages();
        }

        /// <summary>
        /// buildLayout runs while the constructor arguments are evaluated. Because of that, the
        /// name lookups in the public constructor's body find elements that are already registered.
        /// </summary>
        private AboutSideWindow(CreateAboutSideWindowParam<NativeBitmapImage> pars, SideWindowLayout<Key, NativeBitmapImage> layout)
            : this(pars, layout.getContent, layout.getContainer, buildLayout(layout),
                   new Images<NativeBitmapImage>(new global::Images.ImageLibrary<NativeBitmapImage>(pars.imageFormatConverter, false)),
                   new FSharpRef<FSharpList<IDisposable>>(FSharpList<IDisposable>.Empty))
        {
        }

        /// <summary>
        /// Every element is placed with At using left, top, width and height. The names given here
        /// are the keys used by getContent and getContainer elsewhere, so renaming one breaks those
        /// lookups.
        /// </summary>
        private static Content<Key, NativeBitmapImage> buildLayout(SideWindowLayout<Key, NativeBitmapImage> layout)
        {
            // Text blocks are 232 wide with height 0 and word wrap turned on. The top offset is
            // relative to the grid that contains the block.
            Content<Key, NativeBitmapImage> text(string name, double top, double size)
            {
                Content<Key, NativeBitmapImage> textBlock = SideWindowLayout<Key, NativeBitmapImage>.At(layout.Text(name, size, UIColors.darkGray), 0.0, top, 232.0, 0.0);
                ((Content<Key, NativeBitmapImage>.TextBlock)textBlock).Item2.wordWrap.OnNext(true);
                return textBlock;
            }
            // Each button is a 32 by 32 image at top 4 inside the 40-high button row.
            Content<Key, NativeBitmapImage> button(string name, double left) => SideWindowLayout<Key, NativeBitmapImage>.At(layout.Image(name), left, 4.0, 32.0, 32.0);
            Content<Key, NativeBitmapImage> header = SideWindowLayout<Key, NativeBitmapImage>.At(layout.Text("headerTextBlock", 18.0, UIColors.darkGray), 0.0, 8.0, 0.0, 32.0);
            // The 96-wide image at left 68 is centred in 232 (68 + 96 + 68). The logo type sits at
            // 100 with height 20, which fits in the grid's 124.
            Content<Key, NativeBitmapImage> logo = SideWindowLayout<Key, NativeBitmapImage>.At(layout.Grid("logoGrid",
                SideWindowLayout<Key, NativeBitmapImage>.At(layout.Image("logoCanvas_"), 68.0, 0.0, 96.0, 96.0),
                SideWindowLayout<Key, NativeBitmapImage>.At(layout.Text("logoTypeTextBlock", 14.0, UIColors.darkGray), 0.0, 100.0, 232.0, 20.0)), 0.0, 48.0, 232.0, 124.0);
            // Tops 0, 64, 82, 100, 128 and 148 stack six lines, with the last two at size 11. The
            // grid starts at 180, just below the logo grid, which ends at 48 + 124 = 172.
            Content<Key, NativeBitmapImage> texts = SideWindowLayout<Key, NativeBitmapImage>.At(layout.Grid("textFadeInGrid",
                text("versionTextBlock", 0.0, 12.0),
                text("licencedToTextBlock", 64.0, 12.0),
                text("LicenceeNameTextBlock", 82.0, 12.0),
                text("licenceTypeTextBlock", 100.0, 12.0),
                text("copyrightTextBlock", 128.0, 11.0),
                text("privacyPolicyTextBlock", 148.0, 11.0)), 0.0, 180.0, 232.0, 172.0);
            // Buttons start at left 40, 80, 120 and 160, so each 32-wide button is followed by an
            // 8 gap. The row spans 360 to 400.
            Content<Key, NativeBitmapImage> buttons = SideWindowLayout<Key, NativeBitmapImage>.At(layout.Grid("buttonsStackPanel",
                button("facebookButton", 40.0), button("twitterButton", 80.0), button("epicpenButton", 120.0), button("tankButton", 160.0)), 0.0, 360.0, 232.0, 40.0);
            // The four groups share one root grid on a white background. This root is what
            // aboutWindow holds.
            return SideWindowLayout<Key, NativeBitmapImage>.Background(layout.Grid("rootGrid", header, logo, texts, buttons), UIColors.white);
        }

        /// <summary>
        /// Sets the logo bitmap, then wires every social button. Each button gets a hand cursor, a
        /// click handler bound to its link and an image updater. Every subscription joins dispList.
        /// </summary>
        internal void setUpImages()
        {
            Content<Key, NativeBitmapImage> content = this.getContent.Invoke("logoCanvas_");
            // Tag 1 is the Image case. Any other case for the logo name throws.
            bool flag = content.Tag == 1;
            if (flag)
            {
                Content<Key, NativeBitmapImage>.Image image = (Content<Key, NativeBitmapImage>.Image)content;
                ((SubjectBase<FSharpOption<BitmapImage<NativeBitmapImage>>>)image.Item2).OnNext(FSharpOption<BitmapImage<NativeBitmapImage>>.Some(this.images.logo2Image));
            }
            else
            {
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\AboutWindow.fs", 215, 14);
            }
            // Each entry holds a container name, the link passed to the click handler, and two
            // bitmaps that the image updater chooses between.
            FSharpList<Tuple<String, String, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>> source = ListModule.OfArray<Tuple<String, String, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>>(new Tuple<String, String, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>[]
            {
                new Tuple<String, String, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>("facebookButton", "https://www.facebook.com/sampleapp", this.images.facebookImage, this.images.gfacebookImage),
                new Tuple<String, String, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>("twitterButton", "https://twitter.com/sampleapp", this.images.twitterImage, this.images.gtwitterImage),
                new Tuple<String, String, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>("epicpenButton", "https://app.example/", this.images.epicpenImage, this.images.gepicpenImage),
                new Tuple<String, String, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>("tankButton", "https://studio.example/", this.images.tankImage, this.images.gtankImage)
            });
            foreach (Tuple<String, String, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> source2 in source)
            {
                String item = source2.Item1;
                String item2 = source2.Item2;
                BitmapImage<NativeBitmapImage> item3 = source2.Item3;
                BitmapImage<NativeBitmapImage> item4 = source2.Item4;
                // The name must match one passed to button in buildLayout.
                Container<Key, NativeBitmapImage> container = this.getContainer.Invoke(item);
                ((SubjectBase<FSharpOption<Cursor>>)container.cursor).OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
                IDisposable head;
                Subject<MouseArgs> mouseUp = container.mouseUp;
                // The handler is built with this entry's link, so each button opens its own
                // target.
                FSharpFunc<MouseArgs, Unit> func = new AboutWindowFunctions.SocialLinkClickHandler<Key, NativeBitmapImage>(this, item2);
                head = robustSubscribe(func, mouseUp);
                this.dispList.contents = FSharpList<IDisposable>.Cons(head, this.dispList.contents);
                // The updater receives the name and both bitmaps for this button.
                FSharpFunc<Tuple<bool, ButtonState>, Unit> func2 = new AboutWindowFunctions.ButtonImageUpdater<Key, NativeBitmapImage>(this, item, item3, item4);
                BehaviorSubject<ButtonState> behaviorSubject = UIElementToButtonsStateObv<Key, NativeBitmapImage>(container);
                // Re-evaluates the image when either the high-resolution source or the button
                // state changes. Nothing is shown until both have emitted once.
                head = robustSubscribe(func2, ObservableModule.combineLatest<bool, ButtonState>(this.pars.highResSource, behaviorSubject));
                this.dispList.contents = FSharpList<IDisposable>.Cons(head, this.dispList.contents);
            }
        }

        /// <summary>
        /// Sets visible to true first, then prepares the fade-in. Opacity is set to zero before the
        /// animations are sent, so the elements start hidden and do not flash at full opacity.
        /// </summary>
        internal void reset()
        {
            ((SubjectBase<bool>)getContentContainer(this.aboutWindow).visible).OnNext(true);
            // These three groups fade in through FadeInAnimationFactory. The logo image is handled
            // separately below.
            FSharpList<String> fadeList = ListModule.OfArray<String>(new String[]
            {
                "textFadeInGrid",
                "buttonsStackPanel",
                "logoTypeTextBlock"
            });
            FSharpFunc<String, Container<Key, NativeBitmapImage>> getContainer = this.getContainer;
            FSharpList<String> source = ListModule.OfArray<String>(new String[]
            {
                "logoCanvas_"
            });
            IEnumerable<FSharpList<String>> source2 = new FSharpList<String>[]
            {
                source,
                fadeList
            };
            // Joins the logo image with the fade names so that all four containers start at
            // opacity 0.
            FSharpList<Container<Key, NativeBitmapImage>> fadeList2 = ListModule.Map<String, Container<Key, NativeBitmapImage>>(getContainer, ListModule.Concat<String>(source2));
            foreach (Container<Key, NativeBitmapImage> item in fadeList2)
            {
                ((SubjectBase<double>)item.opacity).OnNext(0.0);
            }
            Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> animate = this.getContainer.Invoke("logoGrid").animate;
            Container<Key, NativeBitmapImage> logoImage = this.getContainer.Invoke("logoCanvas_");
            Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> animate2 = logoImage.animate;
            // Maps each fade container to one animation tuple.
            FSharpFunc<Container<Key, NativeBitmapImage>, Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> mapping = AboutWindowFunctions.FadeInAnimationFactory<Key, NativeBitmapImage>.Instance;
            FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> list3 = ListModule.Map<Container<Key, NativeBitmapImage>, Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>(mapping, ListModule.Map<String, Container<Key, NativeBitmapImage>>(this.getContainer, fadeList));
            Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> logoAnimation = animate2;
            // The logo gets two entries. The first is opacity from 0 to 1, linear. The second is
            // scale from 0.8 to 1, with an exponential ease of 4. Both use the same 200 ms
            // optional span and 1200 ms span, and neither has a completion callback.
            FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>> logoAnimations = FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(logoImage, AnimationType.Opacity, FSharpOption<double>.Some(0.0), 1.0, FSharpOption<TimeSpan>.Some(TimeSpan.FromMilliseconds(200.0)), new TimeSpan(0, 0, 0, 0, 1200), AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(logoImage, AnimationType.Scale, FSharpOption<double>.Some(0.8), 1.0, FSharpOption<TimeSpan>.Some(TimeSpan.FromMilliseconds(200.0)), new TimeSpan(0, 0, 0, 0, 1200), AnimationEase.NewExpodential(4.0), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty));
            // Both logo entries come first, followed by the three fade entries. The whole list is
            // sent once, through the logo image's animate subject.
            logoAnimation.OnNext(Operators.op_Append<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>(logoAnimations, list3));
        }

        /// <summary>
        /// Creation parameters. They are read for the side flag, the view model, the language, the
        /// high-resolution source and the image converter.
        /// </summary>
        internal new readonly CreateAboutSideWindowParam<NativeBitmapImage> pars;

        /// <summary>
        /// Name-to-content lookup from the layout. It is used where the element's case (image or
        /// text block) must be matched.
        /// </summary>
        internal new readonly FSharpFunc<String, Content<Key, NativeBitmapImage>> getContent;

        /// <summary>
        /// Name-to-container lookup from the layout. It is used for cursor, opacity, animation,
        /// visibility and mouse streams.
        /// </summary>
        internal new readonly FSharpFunc<String, Container<Key, NativeBitmapImage>> getContainer;

        /// <summary>
        /// Root of the tree returned by buildLayout and exposed as SideWindow.
        /// </summary>
        internal readonly Content<Key, NativeBitmapImage> aboutWindow;

        /// <summary>
        /// Bitmaps from a library created with the converter in pars. They are read by setUpImages.
        /// </summary>
        internal new readonly Images<NativeBitmapImage> images;

        /// <summary>
        /// Mutable reference to the list of subscriptions. New entries go to the front.
        /// </summary>
        internal readonly FSharpRef<FSharpList<IDisposable>> dispList;
    }

}
