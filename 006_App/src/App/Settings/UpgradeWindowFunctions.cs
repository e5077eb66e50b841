/*
 * Builds the behaviour of an upgrade and activation side window from small reactive pieces: a
 * sliding icon carousel, activation-code entry and parsing, result and error screens, and button
 * colour and click handlers. Each nested class is a function object that UpgradeWindowSetup or
 * BuildCarouselGrid hands to robustSubscribe, so mouse, language and subject values drive pushes
 * into container, text block and image subjects. An activation runs from
 * ActivateButtonClickHandler through ParseActivationCode, ActivationRequestStep and
 * ActivationDelayedHandler to ActivationResultHandler, and every UI change made from async code
 * goes through the window's dispatch subject. Handlers share state through subjects such as
 * errorString, licenceString and activationBoxState, and through the FSharpRef cells currentIndex
 * and tryAgainButtonGridClick.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using EpicPenCommonUtils;
using FSharp.Control.Reactive;
using static Images;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static ViewModel;
using static CrossPlatformUI;
using static EpicPenUIImplementationUtils;
using static EpicPenCommonUtils.Utils;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;
using URLs = EpicPenCommonUtils.Utils.URLs;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;
using Color = CrossPlatformUI.Color;
using Unit = Microsoft.FSharp.Core.Unit;

namespace App.Settings
{
    internal static class UpgradeWindowFunctions
    {
        /// <summary>
        /// Orders items by inactiveIcon, then activeIcon, then hoverIcon, then clickIcon, and returns at the first field that
        /// differs.
        /// </summary>
        internal static int CompareItems<NativeBitmapImage>(SideWindows.CaroselItem<NativeBitmapImage> @this, SideWindows.CaroselItem<NativeBitmapImage> obj, Unit unitVar)
        {
            // LanguagePrimitives.GenericComparer applies F# structural comparison, so each icon
            // type decides its own order. The two sign checks that follow together mean any
            // nonzero result is returned at once.
            int num = @this.inactiveIcon.CompareTo(obj.inactiveIcon, LanguagePrimitives.GenericComparer);
            if (num < 0)
            {
                return num;
            }
            if (num > 0)
            {
                return num;
            }
            int num2 = @this.activeIcon.CompareTo(obj.activeIcon, LanguagePrimitives.GenericComparer);
            if (num2 < 0)
            {
                return num2;
            }
            if (num2 > 0)
            {
                return num2;
            }
            int num3 = @this.hoverIcon.CompareTo(obj.hoverIcon, LanguagePrimitives.GenericComparer);
            if (num3 < 0)
            {
                return num3;
            }
            if (num3 > 0)
            {
                return num3;
            }
            // Reached only when the three earlier icons tie, so the clickIcon comparison decides
            // the result and fully equal icons give 0. Title, text and video never affect the
            // ordering, although HashItem and EqualItems read them.
            return @this.clickIcon.CompareTo(obj.clickIcon, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Same field order and early return as CompareItems, but the caller's comparer is passed
        /// to every CompareTo. A positive n is handed back untouched before any field is read; a
        /// zero or negative n plays no further part.
        /// </summary>
        internal static int CompareItemsWithComparer<NativeBitmapImage>(
            System.Collections.IComparer comp,
            SideWindows.CaroselItem<NativeBitmapImage> @this,
            SideWindows.CaroselItem<NativeBitmapImage> objTemp,
            int n,
            Unit unitVar)
        {
            if (n > 0)
            {
                return n;
            }
            int n2 = @this.inactiveIcon.CompareTo(objTemp.inactiveIcon, comp);
            if (n2 < 0)
            {
                return n2;
            }
            if (n2 > 0)
            {
                return n2;
            }
            int n3 = @this.activeIcon.CompareTo(objTemp.activeIcon, comp);
            if (n3 < 0)
            {
                return n3;
            }
            if (n3 > 0)
            {
                return n3;
            }
            int n4 = @this.hoverIcon.CompareTo(objTemp.hoverIcon, comp);
            if (n4 < 0)
            {
                return n4;
            }
            if (n4 > 0)
            {
                return n4;
            }
            return @this.clickIcon.CompareTo(objTemp.clickIcon, comp);
        }

        /// <summary>
        /// Folds the fields from clickIcon back to video into one hash, mixing in the previous value at
        /// each step. A null video adds 0.
        /// </summary>
        internal static int HashItem<NativeBitmapImage>(
            System.Collections.IEqualityComparer comp,
            SideWindows.CaroselItem<NativeBitmapImage> @this,
            Unit unitVar)
        {
            int num = 0;
            // Each step adds num shifted left by 6 and num shifted right by 2 to the field hash,
            // then adds the fixed constant. Overflow wraps under C#'s default unchecked
            // arithmetic. Since num starts at 0, this first step gives just the constant plus the
            // clickIcon hash; later steps fold in the running value.
            num = -1640531527 + (@this.clickIcon.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (@this.hoverIcon.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (@this.activeIcon.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (@this.inactiveIcon.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (@this.text.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (@this.title.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            // video is hashed with its own GetHashCode rather than through the comparer. A null
            // reference adds 0 at this step, but the shifts and the constant are still applied.
            num = -1640531527 + ((!object.ReferenceEquals(@this.video, null) ? @this.video.GetHashCode() : 0) + ((num << 6) + (num >> 2)));
            return num;
        }

        /// <summary>
        /// Items are equal only when video and every later field match. The first field that differs
        /// stops the check.
        /// </summary>
        internal static bool EqualItems<NativeBitmapImage>(
            SideWindows.CaroselItem<NativeBitmapImage> @this,
            SideWindows.CaroselItem<NativeBitmapImage> that,
            System.Collections.IEqualityComparer comp,
            Unit unitVar)
        {
            // The static string.Equals compares ordinally and treats two null videos as equal. Two
            // items without a video can therefore still match on the remaining fields.
            if (string.Equals(@this.video, that.video))
            {
                var flag = @this.title.Equals(that.title, comp);
                if (flag)
                {
                    var flag2 = @this.text.Equals(that.text, comp);
                    if (flag2)
                    {
                        var bitmapImage = @this.inactiveIcon.Equals(that.inactiveIcon, comp);
                        if (bitmapImage)
                        {
                            var bitmapImage2 = @this.activeIcon.Equals(that.activeIcon, comp);
                            if (bitmapImage2)
                            {
                                var bitmapImage3 = @this.hoverIcon.Equals(that.hoverIcon, comp);
                                if (bitmapImage3)
                                {
                                    return @this.clickIcon.Equals(that.clickIcon, comp);
                                }

                                return false;
                            }

                            return false;
                        }

                        return false;
                    }

                    return false;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns the one shared IdentityFunction for T, so repeated calls allocate nothing.
        /// ItemImageUpdater passes each chosen icon through it unchanged.
        /// </summary>
        internal static FSharpFunc<T, T> Identity<T>()
        {
            return IdentityFunction<T>.Instance;
        }

        /// <summary>
        /// Builds a grid whose inner canvas holds the item list three times, one 30 by 30 image
        /// tile every 32 units, and returns it as Grid content. Each tile sends clicks to
        /// carouselIndex and picks its icon from mouse state. A CarouselIndexChangedHandler slides
        /// the whole canvas by animating its Left. With 4 items the canvas is 32*12 = 384 wide,
        /// tiles sit at margins 0, 32 and so on up to 352, and tile 5 shows the same item as tile
        /// 1.
        /// </summary>
        internal static Content<Key, NativeBitmapImage> BuildCarouselGrid<NativeBitmapImage, Key>(
            SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this,
            IObservable<bool> useHighRes,
            FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems,
            bool primary)
        {
            var upgradeSideWindow = @this;
            var container = createNewContainer<Key, NativeBitmapImage>();
            // The width covers all three copies: 32 units per tile, times 3, times the list
            // length.
            container.width.OnNext(FSharpOption<double>.Some(32.0*(3*videoItems.Length)));
            var canvasContainer = container;
            // Collects the tile Image contents as addChild appends them. It starts empty and
            // becomes the grid's children.
            var subject = new BehaviorSubject<Content<Key, NativeBitmapImage>[]> (Array.Empty<Content<Key, NativeBitmapImage>>());
            // Three back-to-back copies let the canvas slide past the end of one copy into the
            // next. CarouselIndexChangedHandler relies on this when it wraps from the last item to
            // the first.
            var items = Operators.op_Append(videoItems, Operators.op_Append(videoItems, videoItems));
            var num = 0;
            // Walks the F# list by hand. The final empty node has a null tail, so the body runs
            // once for each element of items and stops before the empty node.
            var enumerator = items;
            {
                var t = enumerator.TailOrNull;
                while (t != null)
                {
                    var headOrDefault = enumerator.HeadOrDefault;
                    // num2 is this tile's position in the tripled list, from 0 up to three times
                    // the item count minus one. It sets both the tile's margin and the index sent
                    // on click.
                    var num2 = num;
                    var container2 = createNewContainer<Key, NativeBitmapImage>();
                    container2.width.OnNext(FSharpOption<double>.Some(30));
                    container2.height.OnNext(FSharpOption<double>.Some(30));
                    container2.horizontalAlignment.OnNext(HorizontalAlignment.Left);
                    container2.verticalAlignment.OnNext(VerticalAlignment.Top);
                    container = container2;
                    var image = new BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>>(null);
                    // Only the left margin varies. Tile k sits at 32*k inside the canvas, which
                    // leaves 2 units between 30-wide tiles.
                    container2.margin.OnNext(new Tuple<double, double, double, double> (num2*32.0, 0, 0, 0));
                    var value = container2.mouseUp;
                    // A click pushes the tile's position reduced modulo the item count. Any of the
                    // three copies of an item therefore selects the same index.
                    robustSubscribe(new CarouselIndexSetter<NativeBitmapImage, Key>(videoItems, upgradeSideWindow, num2), value);
                    // Only the non-primary carousel shows a hand cursor. The primary one still
                    // gets the click subscription above.
                    if (!primary)
                    {
                        container2.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
                    }

                    // The tile's image subject starts as null, meaning no image. It is filled once
                    // combineLatest has a value from both useHighRes and the tile's button-state
                    // stream.
                    var clo6 = new ItemImageUpdater<NativeBitmapImage>(primary, headOrDefault, image);
                    var arg60108 = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(container2);
                    robustSubscribe(clo6, ObservableModule.combineLatest(useHighRes, arg60108));
                    addChild(subject, Content<Key, NativeBitmapImage>.NewImage(container2, image));
                    num = num2 + 1;
                    enumerator = t;
                    t = enumerator.TailOrNull;
                }

                // Shared state for the handler below: the slot the canvas was last scrolled to. It
                // starts at 0, so the first slide begins from Left 0.
                var currentIndex = new FSharpRef<int>(0);
                var value2 = upgradeSideWindow.carouselIndex;
                // Each value on carouselIndex slides the outer canvas, not the individual tiles.
                robustSubscribe(new CarouselIndexChangedHandler<NativeBitmapImage, Key>(videoItems, primary, canvasContainer, currentIndex), value2);
                return Content<Key, NativeBitmapImage>.NewGrid(canvasContainer, subject);
            }
        }

        internal static string BuildVideoPath(bool useHighRes, string fileName)
        {
            var clo1 = PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s%s.mp4"));
            // Wraps the curried printf function so that InvokeFast can apply both string arguments
            // in one call.
            var ff = new CurriedStringFunc(clo1);
            var arg10 = fileName;
            string arg20;
            if (useHighRes)
            {
                arg20 = "@x2";
            }
            else
            {
                arg20 = "";
            }

            return FSharpFunc<string, string>.InvokeFast(ff, arg10, arg20);
        }

        /// <summary>
        /// Reports whether Convert.ToInt16 accepts the text in base 16. Any exception it throws,
        /// such as a format or overflow error, becomes false instead of propagating. Four hex
        /// digits always fit, because base-16 parsing reads them as a 16-bit two's complement
        /// pattern, so "ffff" counts as hex.
        /// </summary>
        internal static bool IsHex16(string str)
        {
            bool flag;
            try
            {
                Convert.ToInt16(str, 16);
                flag = true;
            }
            catch (Exception)
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Reads the activation code box, splits it on '-', and returns Some of six 16-bit values
        /// only when there are exactly six groups and each one is four hex digits. Any other input
        /// returns None, represented as null. For "00ff-1a2b-0000-ffff-abcd-1234" the result is
        /// (255, 6699, 0, 65535, 43981, 4660).
        /// </summary>
        internal static FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> ParseActivationCode<NativeBitmapImage, Key>(
            SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this,
            Unit unitVar0)
        {
            var upgradeSideWindow = @this;
            var content = upgradeSideWindow.getContent.Invoke("activationCodeTextBlock");
            TextBox entire;
            // The named content must be the TextBox case, tag 0. Any other layout throws
            // MatchFailureException.
            if (content.Tag == 0)
            {
                entire = ((Content<Key, NativeBitmapImage>.TextBox) content).Item2;
            }
            else
            {
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\UpgradeWindow.fs", 601, 31);
            }

            // Split keeps empty entries. A doubled or trailing dash therefore yields an empty
            // group, which fails the length-4 check.
            var result = entire.text.Value.Split(new[]
            {
                '-'
            });
            // SeqModule.Exists stops at the first group flagged by NotHexCodeGroupPredicate, and
            // one bad group rejects the whole code.
            if (result.Length == 6 && !SeqModule.Exists(NotHexCodeGroupPredicate.Instance, result))
            {
                // Every group was just checked to be four hex digits, so this base-16 conversion
                // cannot hit a format or overflow case.
                var array = Array.ConvertAll(result, num => Convert.ToUInt16(num, 16));
                return FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>>.Some(new Tuple<ushort, ushort, ushort, ushort, ushort, ushort> (array[0], array[1], array[2], array[3], array[4], array[5]));
            }

            return null;
        }

        /// <summary>
        /// Normalises raw input into dash-separated groups of four. It keeps the characters
        /// isHexChar accepts, caps them at 24, tags each with its index, groups them by index/4,
        /// and joins the groups with "-". With HexCharPredicate, "AB12-cd3x45" becomes "12cd-345",
        /// because uppercase letters, the dash and x are dropped. The 24-character cap gives at
        /// most six groups, which matches what ParseActivationCode requires.
        /// </summary>
        internal static string FormatActivationCode(FSharpFunc<char, bool> isHexChar, string str)
        {
            var clo1 = HexGroupKeySelector.Instance;
            var clo2 = IndexedCharPairFunc.Instance;
            var hexChars = ArrayModule.Filter(isHexChar, str.ToCharArray());
            var limitedChars = hexChars.Length > 24 ? ArrayModule.Take(24, hexChars) : hexChars;
            // Array.groupBy keeps groups in the order their keys first appear, so the chunks come
            // out in input order. An empty input gives no groups, and the result is an empty
            // string.
            var source = ArrayModule.GroupBy(clo1, ArrayModule.MapIndexed(clo2, limitedChars));
            var arg20 = StringModule.Concat("-", Array.ConvertAll(source, group => new string(Array.ConvertAll(group.Item2, tuple => tuple.Item2))));

            return arg20;
        }

        /// <summary>
        /// Uses screen index 2 for the activating view. It makes the activating grid visible and
        /// hides rallaTraScreen before the transition, the reverse of what
        /// CloseOrActivateClickHandler does for the same index.
        /// </summary>
        internal static void ShowActivatingScreen<NativeBitmapImage, Key>(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, Unit unitVar0)
        {
            var upgradeSideWindow = @this;
            var value = upgradeSideWindow.getContainer.Invoke("activatingScreenGrid").visible;
            value.OnNext(true);
            var value2 = upgradeSideWindow.getContainer.Invoke("rallaTraScreen").visible;
            value2.OnNext(false);
            upgradeSideWindow.transitionToScreenIndex(2, true);
        }

        /// <summary>
        /// Stores Success or Failure in activationBoxState before moving to screen 3. Anything
        /// bound to that subject has already seen the outcome when the transition starts.
        /// </summary>
        internal static void ShowActivationResult<NativeBitmapImage, Key>(
            SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this,
            BehaviorSubject<SideWindows.ActivationResultState> activationBoxState,
            bool success)
        {
            var upgradeSideWindow = @this;
            var value = activationBoxState;
            SideWindows.ActivationResultState next;
            if (success)
            {
                next = SideWindows.ActivationResultState.Success;
            }
            else
            {
                next = SideWindows.ActivationResultState.Failure;
            }

            value.OnNext(next);
            upgradeSideWindow.transitionToScreenIndex(3, true);
        }

        /// <summary>
        /// Sends one batch of four animations through errorContainerGrid's animate subject,
        /// covering both error areas. Each error text block gets a Top animation between 24 and 0
        /// over 400 ms with exponential easing of 7. Each error container grid gets an opacity
        /// animation between 0 and 1 over the same 400 ms with linear easing. No entry sets a delay
        /// or a completion callback.
        /// </summary>
        internal static void ShowErrorContainer<NativeBitmapImage, Key>(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, Unit unitVar0)
        {
            var upgradeSideWindow = @this;
            var arg0 = TimeSpan.FromMilliseconds(400);
            var value = upgradeSideWindow.getContainer.Invoke("errorContainerGrid").animate;
            value.OnNext(ListModule.OfArray(new[]
            {
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> (upgradeSideWindow.getContainer.Invoke("errorTextBlock"), AnimationType.Top, FSharpOption<double>.Some(24), 0, null, TimeSpan.FromMilliseconds(400), AnimationEase.NewExpodential(7), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> (upgradeSideWindow.getContainer.Invoke("errorContainerGrid"), AnimationType.Opacity, FSharpOption<double>.Some(0), 1, null, arg0, AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> (upgradeSideWindow.getContainer.Invoke("errorTextBlock2"), AnimationType.Top, FSharpOption<double>.Some(24), 0, null, TimeSpan.FromMilliseconds(400), AnimationEase.NewExpodential(7), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null)),
                new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> (upgradeSideWindow.getContainer.Invoke("errorContainerGrid2"), AnimationType.Opacity, FSharpOption<double>.Some(0), 1, null, arg0, AnimationEase.Linear, new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null))
            }));
        }

        /// <summary>
        /// Click handler for one carousel tile. It keeps the tile's position in the tripled list
        /// and the original list, so it can fold that position back into a valid item index.
        /// </summary>
        [Serializable]
        internal sealed class CarouselIndexSetter<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal CarouselIndexSetter(FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems, SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, int index)
            {
                this.videoItems = videoItems;
                this.@this = @this;
                this.index = index;
            }

            public FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public int index;

            public override Unit Invoke(MouseArgs _arg1)
            {
                // index runs from 0 to three times the item count minus one, and the modulo picks
                // the item. With 4 items, tile 6 sets carouselIndex to 2.
                @this.carouselIndex.OnNext(index%videoItems.Length);
                return null;
            }
        }

        /// <summary>
        /// Function object that returns its argument. A single Instance is shared for each T.
        /// </summary>
        [Serializable]
        internal sealed class IdentityFunction<T> : FSharpFunc<T, T>
        {
            internal static readonly IdentityFunction<T> Instance = new IdentityFunction<T>();

            [DebuggerNonUserCode]
            internal IdentityFunction()
            {
            }

            public override T Invoke(T x)
            {
                return x;
            }
        }

        /// <summary>
        /// Chooses which icon one carousel tile shows. A primary carousel always shows activeIcon.
        /// Otherwise ButtonState tag 0 shows inactiveIcon, tag 1 shows hoverIcon, and any other tag
        /// shows clickIcon. The choice is pushed as Some into the tile's image subject on every
        /// combined update.
        /// </summary>
        [Serializable]
        internal sealed class ItemImageUpdater<NativeBitmapImage> : FSharpFunc<Tuple<bool, UIUtils.ButtonState>, Unit>
        {
            public bool primary;

            public SideWindows.CaroselItem<NativeBitmapImage> item;

            public BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> image;

            [DebuggerNonUserCode]
            internal ItemImageUpdater(bool primary, SideWindows.CaroselItem<NativeBitmapImage> item, BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> image)
            {
                this.primary = primary;
                this.item = item;
                this.image = image;
            }

            public override Unit Invoke(Tuple<bool, UIUtils.ButtonState> tupledArg)
            {
                bool item = tupledArg.Item1;
                UIUtils.ButtonState item2 = tupledArg.Item2;
                var value = image;
                BitmapImage<NativeBitmapImage> next;
                if (primary)
                {
                    next = UpgradeWindowFunctions.Identity<BitmapImage<NativeBitmapImage>>().Invoke(this.item.activeIcon);
                }
                else
                {
                    switch (item2.Tag)
                    {
                        case 0:
                        {
                            next = UpgradeWindowFunctions.Identity<BitmapImage<NativeBitmapImage>>().Invoke(this.item.inactiveIcon);
                            break;
                        }
                        case 1:
                        {
                            next = UpgradeWindowFunctions.Identity<BitmapImage<NativeBitmapImage>>().Invoke(this.item.hoverIcon);
                            break;
                        }
                        default:
                        {
                            next = UpgradeWindowFunctions.Identity<BitmapImage<NativeBitmapImage>>().Invoke(this.item.clickIcon);
                            break;
                        }
                    }
                }

                value.OnNext(FSharpOption<BitmapImage<NativeBitmapImage>>.Some(next));
                return null;
            }
        }

        /// <summary>
        /// Slides the tripled canvas so the selected item comes into place, always moving forward.
        /// currentIndex is shared with BuildCarouselGrid and holds the last target, already reduced
        /// below the item count.
        /// </summary>
        [Serializable]
        internal sealed class CarouselIndexChangedHandler<NativeBitmapImage, Key> : FSharpFunc<int, Unit>
        {
            public FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems;

            public bool primary;

            public Container<Key, NativeBitmapImage> canvasContainer;

            public FSharpRef<int> currentIndex;

            [DebuggerNonUserCode]
            internal CarouselIndexChangedHandler(
                FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems,
                bool primary,
                Container<Key, NativeBitmapImage> canvasContainer,
                FSharpRef<int> currentIndex)
            {
                this.videoItems = videoItems;
                this.primary = primary;
                this.canvasContainer = canvasContainer;
                this.currentIndex = currentIndex;
            }

            public override Unit Invoke(int index)
            {
                int num;
                if (primary)
                {
                    num = index;
                }
                else
                {
                    // The non-primary carousel targets the slot after the selected index, wrapping
                    // around. With 4 items, index 3 targets 0.
                    num = (index + 1)%videoItems.Length;
                }

                var num2 = num;
                var num3 = currentIndex.contents - num2;
                var num4 = currentIndex.contents + videoItems.Length - num2;
                int num5;
                if (num3 < videoItems.Length && num3 > -1)
                {
                    num5 = num3;
                }
                else
                {
                    num5 = num4;
                }

                var num6 = num5;
                // num8 is the forward distance from the current slot to the target, from 0 to n-1:
                // a negative difference has n added. With n=4, current 3 and target 1, the
                // difference -2 becomes 2. The similar value computed just above is not used by
                // the animation.
                num3 = num2 - currentIndex.contents;
                num4 = num2 + videoItems.Length - currentIndex.contents;
                int num7;
                if (num3 < videoItems.Length && num3 > -1)
                {
                    num7 = num3;
                }
                else
                {
                    num7 = num4;
                }

                var num8 = num7;
                // The slide runs from current to current plus that distance, which can pass n and
                // land in the second copy of the items. With n=4, current 3 and distance 2, Left
                // goes from -96 to -160, which is slot 5 and shows item 1.
                num3 = currentIndex.contents + num8;
                int item;
                int num9;
                // Only a negative sum moves both endpoints up by one full copy. When the current
                // index and the distance are both at least 0, the else branch is taken.
                if (num3 < 0)
                {
                    item = currentIndex.contents + videoItems.Length;
                    num9 = num3 + videoItems.Length;
                }
                else
                {
                    item = currentIndex.contents;
                    num9 = num3;
                }

                // The animation acts on the canvas's Left, 32 units per slot, and runs for 400 ms
                // with exponential easing of 6.
                canvasContainer.animate.OnNext(ListModule.Singleton(new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> (canvasContainer, AnimationType.Left, FSharpOption<double>.Some(item*-32), num9*-32, null, TimeSpan.FromMilliseconds(400), AnimationEase.NewExpodential(6), new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>(null))));
                // Stores the reduced target, not the slot just reached. After the example above,
                // the next slide starts at Left -32, which shows the same item as -160.
                currentIndex.contents = num2;
                return null;
            }
        }

        /// <summary>
        /// Updates the tool name and description text blocks for the selected item in the given
        /// language. videoItems[index] walks the F# list and throws for an index outside it, so the
        /// index must be below the item count.
        /// </summary>
        [Serializable]
        internal sealed class ToolTextUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<Lang, int>, Unit>
        {
            internal ToolTextUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems)
            {
                this.@this = @this;
                this.videoItems = videoItems;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems;

            public override Unit Invoke(Tuple<Lang, int> tupledArg)
            {
                var item = tupledArg.Item1;
                var item2 = tupledArg.Item2;
                var caroselItem = videoItems[item2];
                var value = @this.getTextBlock("toolNameTextBlock").text;
                value.OnNext(UIStrings.getString(item, caroselItem.title));
                var value2 = @this.getTextBlock("toolDescriptionTextBlock").text;
                value2.OnNext(UIStrings.getString(item, caroselItem.text));
                return null;
            }
        }

        /// <summary>
        /// Forwards a one-argument string function. CurriedStringFunc wraps each partially applied
        /// printf result in one of these.
        /// </summary>
        [Serializable]
        internal sealed class StringFuncWrapper : FSharpFunc<string, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> Inner;

            [DebuggerNonUserCode]
            internal StringFuncWrapper(FSharpFunc<string, string> inner)
            {
                this.Inner = inner;
            }

            public override string Invoke(string arg20)
            {
                return Inner.Invoke(arg20);
            }
        }

        /// <summary>
        /// Wraps the two-argument curried printf function from BuildVideoPath. Applying the first
        /// string yields a StringFuncWrapper that waits for the second.
        /// </summary>
        [Serializable]
        internal sealed class CurriedStringFunc : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> Inner;

            [DebuggerNonUserCode]
            internal CurriedStringFunc(FSharpFunc<string, FSharpFunc<string, string>> inner)
            {
                this.Inner = inner;
            }

            public override FSharpFunc<string, string> Invoke(string arg10)
            {
                var clo5 = Inner.Invoke(arg10);
                return new StringFuncWrapper(clo5);
            }
        }

        /// <summary>
        /// Makes textToolVideo fully opaque. ShowTextToolAsyncStep queues it on the window's
        /// dispatch subject after the delay.
        /// </summary>
        [Serializable]
        internal sealed class ShowTextToolVideo<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
        {
            internal ShowTextToolVideo(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Unit _arg2)
            {
                @this.getContainer.Invoke("textToolVideo").opacity.OnNext(1.0d);
                return null;
            }
        }

        /// <summary>
        /// Continuation after the 200 ms sleep. FSharpAsync.Start runs the workflow on the thread
        /// pool, so this step does not touch the container. It hands ShowTextToolVideo to dispatch
        /// and completes with an empty async.
        /// </summary>
        [Serializable]
        internal sealed class ShowTextToolAsyncStep<NativeBitmapImage, Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            internal ShowTextToolAsyncStep(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override FSharpAsync<Unit> Invoke(Unit _arg1)
            {
                var value = @this.pars.window.dispatch;
                value.OnNext(new ShowTextToolVideo<NativeBitmapImage, Key> (@this));
                return DefaultAsyncBuilder.Zero();
            }
        }

        /// <summary>
        /// Async body that binds computation to binder through AsyncPrimitives.Bind. The binder
        /// runs with the computation's result once it completes.
        /// </summary>
        [Serializable]
        internal sealed class AsyncBindStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal AsyncBindStep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Builds the delayed workflow: sleep 200 ms, then run ShowTextToolAsyncStep. Because it is
        /// wrapped in Delay, the sleep starts only when the workflow is started.
        /// </summary>
        [Serializable]
        internal sealed class DelayedAsyncStep<NativeBitmapImage, Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            internal DelayedAsyncStep(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                var computation = FSharpAsync.Sleep(200);
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new ShowTextToolAsyncStep<NativeBitmapImage, Key>(@this);
                return AsyncPrimitives.MakeAsync(new AsyncBindStep(computation, binder));
            }
        }

        /// <summary>
        /// Reacts to a selection tuple of (bool, (bool, index)). It enables window dragging on the
        /// header, may set the video source, hides the video, and fades it back in 200 ms later.
        /// The inner bool chooses the high-resolution file name through BuildVideoPath.
        /// </summary>
        [Serializable]
        internal sealed class VideoSelectionHandler<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, Tuple<bool, int>>, Unit>
        {
            internal VideoSelectionHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems)
            {
                this.@this = @this;
                this.videoItems = videoItems;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems;

            public override Unit Invoke(Tuple<bool, Tuple<bool, int>> tupledArg)
            {
                var item = tupledArg.Item1;
                var item2 = tupledArg.Item2;
                var item3 = item2.Item1;
                var item4 = item2.Item2;
                // This lookup runs for every Mode, so an index outside videoItems throws even when
                // the source is left unchanged.
                var caroselItem = videoItems[item4];
                var value = @this.getContainer.Invoke("headerDragGrid").dragWindowOnMouseDown;
                value.OnNext(true);
                switch (@this.pars.Mode.Tag)
                {
                    case 0:
                    {
                        var value2 = @this.getVideo("textToolVideo").source;
                        FSharpOption<string> next;
                        // The source is set only when Mode has tag 0. When the first flag is false
                        // the source becomes None, which clears it.
                        if (item)
                        {
                            next = FSharpOption<string>.Some(UpgradeWindowFunctions.BuildVideoPath(item3, caroselItem.video));
                        }
                        else
                        {
                            next = null;
                        }

                        value2.OnNext(next);
                        break;
                    }
                }

                // Opacity drops to 0 here, and DelayedAsyncStep brings it back to 1 after 200 ms.
                // Each selection starts its own delayed workflow, and none is cancelled by a later
                // one.
                var value3 = @this.getContainer.Invoke("textToolVideo").opacity;
                value3.OnNext(0.0d);
                var computation = DefaultAsyncBuilder.Delay(new DelayedAsyncStep<NativeBitmapImage, Key>(@this));
                // FSharpAsync.Start with no cancellation token runs the workflow on the thread
                // pool and returns at once.
                FSharpAsync.Start(computation, null);
                return null;
            }
        }

        /// <summary>
        /// Moves the selection to the next item, wrapping around: with 4 items, 3 goes to 0. It
        /// reads the current value from carouselIndex.Value. videoItems must not be empty, because
        /// its length is the modulus.
        /// </summary>
        [Serializable]
        internal sealed class CarouselAdvance<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
        {
            internal CarouselAdvance(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems)
            {
                this.@this = @this;
                this.videoItems = videoItems;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public FSharpList<SideWindows.CaroselItem<NativeBitmapImage>> videoItems;

            public override Unit Invoke(Unit _arg4)
            {
                @this.carouselIndex.OnNext((@this.carouselIndex.Value + 1)%videoItems.Length);
                return null;
            }
        }

        /// <summary>
        /// Sets closeButtonGrid's background from ButtonState. Tag 0 gives red; tag 1 and every
        /// other tag give cyan.
        /// </summary>
        [Serializable]
        internal sealed class CloseButtonColorUpdater<NativeBitmapImage, Key> : FSharpFunc<UIUtils.ButtonState, Unit>
        {
            internal CloseButtonColorUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var clo2 = @this;
                var background = clo2.getContainer.Invoke("closeButtonGrid").background;
                Color next;
                switch (state.Tag)
                {
                    case 0:
                    {
                        next = UIUtils.UIColors.red;
                        break;
                    }

                    case 1:
                    {
                        next = UIUtils.UIColors.cyan;
                        break;
                    }

                    default:
                    {
                        next = UIUtils.UIColors.cyan;
                        break;
                    }
                }

                background.OnNext(FSharpOption<Color>.Some(next));
                return null;
            }
        }

        /// <summary>
        /// Any mouse-up closes the window through closeAndQuit. The mouse arguments are ignored.
        /// </summary>
        [Serializable]
        internal sealed class CloseAndQuitHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal CloseAndQuitHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg5)
            {
                @this.closeAndQuit();
                return null;
            }
        }

        [Serializable]
        internal sealed class ContentMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
        {
            internal ContentMarginUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            /// <summary>
            /// The log message reads the flag, but the margins depend only on Mode. Tags 1 and 2
            /// give no side margins and every other tag gives 12 on the left and right.
            /// </summary>
            public override Unit Invoke(bool showOnRight)
            {
                Trace.TraceInformation(PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<bool, string>, Unit, string, string, bool>("aboutWindow canFitRight: %b"))
                    .Invoke(showOnRight));
                // getContentContainer is applied to upgradeWindow itself, so this margin covers
                // the whole content area rather than a named part.
                var value = CrossPlatformUI.getContentContainer(@this.upgradeWindow).margin;
                double item;
                switch (@this.pars.Mode.Tag)
                {
                    case 1:
                    case 2:
                    {
                        item = 0;
                        break;
                    }

                    default:
                    {
                        item = 12;
                        break;
                    }
                }

                double item2;
                switch (@this.pars.Mode.Tag)
                {
                    case 1:
                    case 2:
                    {
                        item2 = 0;
                        break;
                    }

                    default:
                    {
                        item2 = 12;
                        break;
                    }
                }

                value.OnNext(new Tuple<double, double, double, double> (item, 0, item2, 0));
                return null;
            }
        }

        /// <summary>
        /// Colours the named container by ButtonState: tag 0 green, tag 1 magenta, other tags gray.
        /// The container is looked up by name on each update.
        /// </summary>
        [Serializable]
        internal sealed class ContainerBackgroundUpdater<NativeBitmapImage, Key> : FSharpFunc<UIUtils.ButtonState, Unit>
        {
            internal ContainerBackgroundUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, string containerName)
            {
                this.@this = @this;
                this.containerName = containerName;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public string containerName;

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var background = @this.getContainer.Invoke(containerName).background;
                Color next;
                switch (state.Tag)
                {
                    case 0:
                    {
                        next = UIUtils.UIColors.green;
                        break;
                    }

                    case 1:
                    {
                        next = UIUtils.UIColors.magenta;
                        break;
                    }

                    default:
                    {
                        next = UIUtils.UIColors.gray;
                        break;
                    }
                }

                background.OnNext(FSharpOption<Color>.Some(next));
                return null;
            }
        }

        /// <summary>
        /// For a given container name, turns that container's mouse state into a ButtonState stream
        /// and binds a ContainerBackgroundUpdater to it. The name must exist in getContainer.
        /// </summary>
        [Serializable]
        internal sealed class ContainerButtonSubscriber<NativeBitmapImage, Key> : FSharpFunc<string, Unit>
        {
            internal ContainerButtonSubscriber(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(string containerName)
            {
                var buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(@this.getContainer.Invoke(containerName));
                var clo6 = new ContainerBackgroundUpdater<NativeBitmapImage, Key>(@this, containerName);
                var clo7 = robustSubscribe(clo6, buttonState);
                return null;
            }
        }

        /// <summary>
        /// Opens the payment page through pars.openURL, with a referral tag added by
        /// URLs.AddRefToURL, and returns whatever openURL returns.
        /// </summary>
        [Serializable]
        internal sealed class TryForFreeClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal TryForFreeClickHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg6)
            {
                return @this.pars.openURL.Invoke(URLs.AddRefToURL("epicpen_client_try_for_free", "https://product.example/payment"));
            }
        }

        /// <summary>
        /// Click handler whose outcome depends on pars.rallaTraEnabled and viewModel.IsRallaTraPeer
        /// as they are at click time, not at setup.
        /// </summary>
        [Serializable]
        internal sealed class CloseOrActivateClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal CloseOrActivateClickHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg7)
            {
                // When rallaTraEnabled is set and the flag in viewModel.IsRallaTraPeer is false, the other screen is shown
                // instead of closing the window.
                if (@this.pars.rallaTraEnabled && !@this.pars.viewModel.IsRallaTraPeer.Value)
                {
                    var value = @this.getContainer.Invoke("activatingScreenGrid").visible;
                    value.OnNext(false);
                    var value2 = @this.getContainer.Invoke("rallaTraScreen").visible;
                    value2.OnNext(true);
                    @this.transitionToScreenIndex(2, true);
                    return null;
                }

                @this.closeAndQuit();
                return null;
            }
        }

        /// <summary>
        /// Both branches pass null, the F# unit value, and neither waits for a reply before
        /// closeAndQuit runs.
        /// </summary>
        [Serializable]
        internal sealed class CloseOrDismissClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal CloseOrDismissClickHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg8)
            {
                // When Mode has tag 1 the value is pushed to viewModel.quit. In every other case rallaTraRequestPeer is
                // invoked. The window closes after either.
                if (@this.pars.Mode.Tag == 1)
                {
                    @this.pars.viewModel.quit.OnNext(null);
                }
                else
                {
                    @this.pars.rallaTraRequestPeer.Invoke(null);
                }

                @this.closeAndQuit();
                return null;
            }
        }

        /// <summary>
        /// Closes the window. Unless Mode has tag 1, it first invokes rallaTraRequestNoPeer,
        /// mirroring how CloseOrDismissClickHandler treats Mode tag 1.
        /// </summary>
        [Serializable]
        internal sealed class CloseWithAfcHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal CloseWithAfcHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg9)
            {
                if (@this.pars.Mode.Tag != 1)
                {
                    @this.pars.rallaTraRequestNoPeer.Invoke(null);
                }

                @this.closeAndQuit();
                return null;
            }
        }

        /// <summary>
        /// Sets the foreground of clickForMoreInfoTextBlock: tag 0 cyan, tag 1 magenta, other tags
        /// gray. Text block colours take a plain Color, while container backgrounds here take an
        /// option.
        /// </summary>
        [Serializable]
        internal sealed class MoreInfoColorUpdater<NativeBitmapImage, Key> : FSharpFunc<UIUtils.ButtonState, Unit>
        {
            internal MoreInfoColorUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var color = @this.getTextBlock("clickForMoreInfoTextBlock").color;
                Color next;
                switch (state.Tag)
                {
                    case 0:
                    {
                        next = UIUtils.UIColors.cyan;
                        break;
                    }

                    case 1:
                    {
                        next = UIUtils.UIColors.magenta;
                        break;
                    }

                    default:
                    {
                        next = UIUtils.UIColors.gray;
                        break;
                    }
                }

                color.OnNext(next);
                return null;
            }
        }

        /// <summary>
        /// Opens the product information page through openURL, with its own referral tag.
        /// </summary>
        [Serializable]
        internal sealed class ProMoreInfoClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal ProMoreInfoClickHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg10)
            {
                return @this.pars.openURL.Invoke(URLs.AddRefToURL("epicpen_client_pro_more_info", "https://product.example/pro"));
            }
        }

        /// <summary>
        /// Applies the same cyan, magenta and gray mapping to the foreground of
        /// enterActivationCodeButtonTextBlock.
        /// </summary>
        [Serializable]
        internal sealed class EnterCodeColorUpdater<NativeBitmapImage, Key> : FSharpFunc<UIUtils.ButtonState, Unit>
        {
            internal EnterCodeColorUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var color = @this.getTextBlock("enterActivationCodeButtonTextBlock").color;
                Color next;
                switch (state.Tag)
                {
                    case 0:
                    {
                        next = UIUtils.UIColors.cyan;
                        break;
                    }

                    case 1:
                    {
                        next = UIUtils.UIColors.magenta;
                        break;
                    }

                    default:
                    {
                        next = UIUtils.UIColors.gray;
                        break;
                    }
                }

                color.OnNext(next);
                return null;
            }
        }

        /// <summary>
        /// Fills the window's fixed text blocks from the given string-lookup function, and each
        /// name must exist in getTextBlock. The header uses the setup string when Mode has tag 1
        /// and the upgrade string otherwise.
        /// </summary>
        [Serializable]
        internal sealed class LocalizedTextUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
        {
            internal LocalizedTextUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr)
            {
                var text = @this.getTextBlock("headerTextBlock").text;
                text.OnNext(getStr.Invoke(@this.pars.Mode.Tag == 1 ? UIStrings.Strings.menu_epicpensetup : UIStrings.Strings.menu_upgrade));
                var clo1 = @this.getTextBlock("yourEpicPenProTrialHasExpiredGridTextBlock").text;
                clo1.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_yourepicpenprotrialhasexpired));
                var clo2 = @this.getTextBlock("enterYourActivationCodeTextBlock").text;
                clo2.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_enteryouractivationcode));
                var clo3 = @this.getTextBlock("activateButtonTextBlock").text;
                clo3.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_activate));
                var clo4 = @this.getTextBlock("cancelButtonTextBlock").text;
                clo4.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_cancel));
                var clo5 = @this.getTextBlock("keepUpToDateTextBlock").text;
                clo5.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_keepuptodate));
                var clo6 = @this.getTextBlock("licencedToTextBlock").text;
                clo6.OnNext(getStr.Invoke(UIStrings.Strings.about_licencedto));
                var clo7 = @this.getTextBlock("expandedToolkitTextBlock").text;
                clo7.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_expandedtoolkit));
                var clo8 = @this.getTextBlock("enterActivationCodeButtonTextBlock").text;
                // enterActivationCodeButtonTextBlock reuses the string of
                // enterYourActivationCodeTextBlock. buyNowButtonTextBlock and freeTrialTextBlock
                // also share one string.
                clo8.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_enteryouractivationcode));
                var clo9 = @this.getTextBlock("buyNowButtonTextBlock").text;
                clo9.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_tryforfree));
                var clo10 = @this.getTextBlock("clickForMoreInfoTextBlock").text;
                clo10.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_clickhereformoreinfo));
                var clo11 = @this.getTextBlock("dontHaveAnActivationCodeTextBlock").text;
                clo11.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_donthaveanactivationcode));
                var clo12 = @this.getTextBlock("freeTrialTextBlock").text;
                clo12.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_tryforfree));
                var clo13 = @this.getTextBlock("iDontWantFreeTrialnTextBlock").text;
                clo13.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_idontwanttouseepicpenprorightnow));
                var clo14 = @this.getTextBlock("useEpicPenProFeaturesForFreeTextBlock").text;
                clo14.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_rallatra_useepicpenprofeaturesforfree));
                var clo15 = @this.getTextBlock("useEpicPenProFeaturesForFreeTextContentBlock").text;
                clo15.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_rallatra_useepicpenprofeaturesforfreecontent));
                var clo16 = @this.getTextBlock("enableFreeFeaturesTextBlock").text;
                clo16.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_rallatra_enableepicpenfeaturesforfree));
                var clo17 = @this.getTextBlock("iDontWantRallaTraTextBlock").text;
                clo17.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_rallatra_idontwanttoenablefreefeaturesrightnow));
                var clo18 = @this.getTextBlock("tryAgainButtonGridTextBlock").text;
                clo18.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_tryagain));
                var clo19 = @this.getTextBlock("resetActivationCodeButtonGridTextBlock").text;
                clo19.OnNext(getStr.Invoke(UIStrings.Strings.upgrade_resetactivationcode));
                return null;
            }
        }

        /// <summary>
        /// Sets three font sizes from Lang.Tag. For expandedToolkitTextBlock, tags 3, 4, 6, 8 and 9
        /// give 12, tag 5 gives 8, and others give 18. For the two activation-code text blocks,
        /// tags 1, 3, 4 and 8 give 16, and others give 18. next is reused across the three pushes,
        /// and each switch sets it fresh.
        /// </summary>
        [Serializable]
        internal sealed class FontSizeUpdater<NativeBitmapImage, Key> : FSharpFunc<Lang, Unit>
        {
            internal FontSizeUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Lang lang)
            {
                var fontSize = @this.getTextBlock("expandedToolkitTextBlock").fontSize;
                double next;
                switch (lang.Tag)
                {
                    case 3:
                    case 4:
                    case 6:
                    case 8:
                    case 9:
                    {
                        next = 12;
                        break;
                    }

                    case 5:
                    {
                        next = 8;
                        break;
                    }

                    default:
                    {
                        next = 18;
                        break;
                    }
                }

                fontSize.OnNext(next);
                var fontSize2 = @this.getTextBlock("enterActivationCodeButtonTextBlock").fontSize;
                switch (lang.Tag)
                {
                    case 1:
                    case 3:
                    case 4:
                    case 8:
                    {
                        next = 16;
                        break;
                    }

                    default:
                    {
                        next = 18;
                        break;
                    }
                }

                fontSize2.OnNext(next);
                var fontSize3 = @this.getTextBlock("enterYourActivationCodeTextBlock").fontSize;
                switch (lang.Tag)
                {
                    case 1:
                    case 3:
                    case 4:
                    case 8:
                    {
                        next = 16;
                        break;
                    }

                    default:
                    {
                        next = 18;
                        break;
                    }
                }

                fontSize3.OnNext(next);
                return null;
            }
        }

        /// <summary>
        /// Renders the result box. ActivationResultState tag 1 shows the failure string in magenta;
        /// any other tag shows the success string in a fixed colour built from byte values. The
        /// border then copies the text block's colour.
        /// </summary>
        [Serializable]
        internal sealed class ActivationResultUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<SideWindows.ActivationResultState, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>, Unit>
        {
            internal ActivationResultUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Tuple<SideWindows.ActivationResultState, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>> tupledArg)
            {
                var item = tupledArg.Item1;
                var item2 = tupledArg.Item2;
                var text = @this.getTextBlock("activationResultTextBox").text;
                string next;
                if (item.Tag == 1)
                {
                    next = item2.Invoke(UIStrings.Strings.upgrade_activationfailed);
                }
                else
                {
                    next = item2.Invoke(UIStrings.Strings.upgrade_activationsuccessful);
                }

                text.OnNext(next);
                var color = new Color((byte) 255, (byte) 50, (byte) 204, (byte) 51);
                var color2 = @this.getTextBlock("activationResultTextBox").color;
                Color next2;
                if (item.Tag == 1)
                {
                    next2 = UIUtils.UIColors.magenta;
                }
                else
                {
                    next2 = color;
                }

                color2.OnNext(next2);
                var content = @this.getContent.Invoke("activationResultBorder");
                // The border content must be the Border case, tag 8, or MatchFailureException is
                // thrown after the text and colour are already set.
                if (content.Tag == 8)
                {
                    var border = (Content<Key, NativeBitmapImage>.Border) content;
                    var color3 = border.Item3.color;
                    // Reads back the colour pushed just above through the subject's Value. The
                    // border must therefore be updated after the text colour.
                    color3.OnNext(@this.getTextBlock("activationResultTextBox").color.Value);
                    return null;
                }

                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\UpgradeWindow.fs", 559, 18);
            }
        }

        /// <summary>
        /// Sets the two social logo images from the image library under their fixed keys.
        /// </summary>
        [Serializable]
        internal sealed class SocialLogoUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<Tuple<object, object>, object>, Unit>
        {
            internal SocialLogoUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, ImageLibrary<NativeBitmapImage> Images)
            {
                this.@this = @this;
                this.Images = Images;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public ImageLibrary<NativeBitmapImage> Images;

            public override Unit Invoke(FSharpFunc<Tuple<object, object>, object> pick)
            {
                var clo1 = @this.getImage("twitterLogoImage");
                clo1.OnNext(FSharpOption<BitmapImage<NativeBitmapImage>>.Some(Images.getImageSource("twitter_small")));
                var clo2 = @this.getImage("facebookLogoImage");
                clo2.OnNext(FSharpOption<BitmapImage<NativeBitmapImage>>.Some(Images.getImageSource("facebook_small")));
                return null;
            }
        }

        /// <summary>
        /// The background is one fixed colour in ButtonState tag 0 and a second fixed colour in
        /// every other state.
        /// </summary>
        [Serializable]
        internal sealed class FacebookButtonColorUpdater<NativeBitmapImage, Key> : FSharpFunc<UIUtils.ButtonState, Unit>
        {
            internal FacebookButtonColorUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var background = @this.getContainer.Invoke("facebookButtonGrid").background;
                Color next;
                if (state.Tag == 0)
                {
                    next = new Color((byte) 255, (byte) 93, (byte) 130, (byte) 209);
                }
                else
                {
                    next = new Color((byte) 255, (byte) 151, (byte) 151, (byte) 151);
                }

                background.OnNext(FSharpOption<Color>.Some(next));
                return null;
            }
        }

        /// <summary>
        /// Same two-colour scheme as the other social button, with its own pair of fixed colours.
        /// </summary>
        [Serializable]
        internal sealed class TwitterButtonColorUpdater<NativeBitmapImage, Key> : FSharpFunc<UIUtils.ButtonState, Unit>
        {
            internal TwitterButtonColorUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var background = @this.getContainer.Invoke("twitterButtonGrid").background;
                Color next;
                if (state.Tag == 0)
                {
                    next = new Color((byte) 255, (byte) 64, (byte) 191, (byte) 245);
                }
                else
                {
                    next = new Color((byte) 255, (byte) 154, (byte) 154, (byte) 154);
                }

                background.OnNext(FSharpOption<Color>.Some(next));
                return null;
            }
        }

        /// <summary>
        /// Opens a fixed social page through openURL, with no referral tag added.
        /// </summary>
        [Serializable]
        internal sealed class FacebookClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal FacebookClickHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg11)
            {
                return @this.pars.openURL.Invoke("https://www.facebook.com/exampleapp");
            }
        }

        /// <summary>
        /// Opens a fixed social page through openURL, with no referral tag added.
        /// </summary>
        [Serializable]
        internal sealed class TwitterClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal TwitterClickHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg12)
            {
                return @this.pars.openURL.Invoke("https://twitter.com/exampleapp");
            }
        }

        /// <summary>
        /// Flags a bad code group: it returns true when the length is not 4 or IsHex16 rejects the
        /// text. "12g4" and "123" are both flagged, while "00ff" passes.
        /// </summary>
        [Serializable]
        internal sealed class NotHexCodeGroupPredicate : FSharpFunc<string, bool>
        {
            internal static readonly NotHexCodeGroupPredicate Instance = new NotHexCodeGroupPredicate();

            [DebuggerNonUserCode]
            internal NotHexCodeGroupPredicate()
            {
            }

            public override bool Invoke(string str)
            {
                if (str.Length == 4)
                {
                    return !UpgradeWindowFunctions.IsHex16(str);
                }

                return true;
            }
        }

        /// <summary>
        /// Moves to the enter-code screen by calling transitionToEnterActivationCodeScreen with
        /// true.
        /// </summary>
        [Serializable]
        internal sealed class EnterActivationCodeClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            internal EnterActivationCodeClickHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg13)
            {
                @this.transitionToEnterActivationCodeScreen(true);
                return null;
            }
        }

        /// <summary>
        /// Accepts '0' to '9' through int.TryParse on the one-character string, then checks only
        /// lowercase 'a' to 'f' by a linear scan. Uppercase letters fail, so FormatActivationCode
        /// drops them from the code box.
        /// </summary>
        [Serializable]
        internal sealed class HexCharPredicate : FSharpFunc<char, bool>
        {
            internal static readonly HexCharPredicate Instance = new HexCharPredicate();

            [DebuggerNonUserCode]
            internal HexCharPredicate()
            {
            }

            public override bool Invoke(char c)
            {
                int parsed;
                if (int.TryParse(c.ToString(), out parsed))
                {
                    return true;
                }

                var array = new[]
                {
                    'a',
                    'b',
                    'c',
                    'd',
                    'e',
                    'f'
                };
                var num = false;
                var i = 0;
                // The scan stops at the first match or after the six letters.
                while (!num && i < array.Length)
                {
                    num = c == array[i];
                    i++;
                }

                return num;
            }
        }

        /// <summary>
        /// Key for grouping indexed characters into fours. Integer division maps indices 0 to 3 to
        /// key 0, 4 to 7 to key 1, and 20 to 23 to key 5.
        /// </summary>
        [Serializable]
        internal sealed class HexGroupKeySelector : FSharpFunc<Tuple<int, char>, int>
        {
            internal static readonly HexGroupKeySelector Instance = new HexGroupKeySelector();

            [DebuggerNonUserCode]
            internal HexGroupKeySelector()
            {
            }

            public override int Invoke(Tuple<int, char> tupledArg)
            {
                var item = tupledArg.Item1;
                return item/4;
            }
        }

        /// <summary>
        /// Pairs each character with its index for MapIndexed. As an OptimizedClosures two-argument
        /// function, it is invoked with both values at once.
        /// </summary>
        [Serializable]
        internal sealed class IndexedCharPairFunc : OptimizedClosures.FSharpFunc<int, char, Tuple<int, char>>
        {
            internal static readonly IndexedCharPairFunc Instance = new IndexedCharPairFunc();

            [DebuggerNonUserCode]
            internal IndexedCharPairFunc()
            {
            }

            public override Tuple<int, char> Invoke(int i, char c)
            {
                return new Tuple<int, char>(i, c);
            }
        }

        /// <summary>
        /// Keeps the code box normalised. Each distinct text value is reformatted through
        /// FormatActivationCode and written back only if it changed. Reformatting an already
        /// formatted string returns it unchanged, so the write-back causes one more pass that stops
        /// there. Typing "ab12c" becomes "ab12-c".
        /// </summary>
        [Serializable]
        internal sealed class HexTextBoxFilter : FSharpFunc<string, Unit>
        {
            public FSharpFunc<char, bool> isHexChar;

            public TextBox acTextBox;

            [DebuggerNonUserCode]
            internal HexTextBoxFilter(FSharpFunc<char, bool> isHexChar, TextBox acTextBox)
            {
                this.isHexChar = isHexChar;
                this.acTextBox = acTextBox;
            }

            public override Unit Invoke(string acString)
            {
                var clo1 = UpgradeWindowFunctions.FormatActivationCode(isHexChar, acString);
                if (!string.Equals(clo1, acString))
                {
                    var value = acTextBox.text;
                    value.OnNext(clo1);
                }

                return null;
            }
        }

        /// <summary>
        /// Clears the error string and returns to screen 1. UpgradeWindowSetup uses it as
        /// resultToReadyTransition, the try-again action after most failures.
        /// </summary>
        [Serializable]
        internal sealed class ResetErrorHandler<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
        {
            internal ResetErrorHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString)
            {
                this.@this = @this;
                this.errorString = errorString;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString;

            public override Unit Invoke(Unit unitVar0)
            {
                errorString.OnNext(null);
                @this.transitionToScreenIndex(1, true);
                return null;
            }
        }

        /// <summary>
        /// Writes the same localised error into errorTextBlock and errorTextBlock2, or an empty
        /// string into both when errorString holds None. It reruns whenever the language or the
        /// error changes.
        /// </summary>
        [Serializable]
        internal sealed class
            ErrorTextUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<Lang, FSharpOption<FSharpList<Tuple<Lang, string>>>>, Unit>
        {
            internal ErrorTextUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(
                Tuple<Lang, FSharpOption<FSharpList<Tuple<Lang, string>>>> tupledArg)
            {
                var item = tupledArg.Item1;
                var item2 = tupledArg.Item2;
                var value = @this.getTextBlock("errorTextBlock").text;
                var next = item2 == null
                    ? null
                    : FSharpOption<string>.Some(UIStrings.getString(item, item2.Value));
                var fSharpOption = next == null ? "" : next.Value;
                value.OnNext(fSharpOption);
                var value2 = @this.getTextBlock("errorTextBlock2").text;
                var next2 = item2 == null
                    ? null
                    : FSharpOption<string>.Some(UIStrings.getString(item, item2.Value));
                var fSharpOption2 = next2 == null ? "" : next2.Value;
                value2.OnNext(fSharpOption2);
                return null;
            }
        }

        /// <summary>
        /// Renders licenceString in the current language into licenceTypeTextBlock whenever either
        /// one changes.
        /// </summary>
        [Serializable]
        internal sealed class LicenceTypeTextUpdater<NativeBitmapImage, Key> :
            FSharpFunc<Tuple<Lang, FSharpList<Tuple<Lang, string>>>, Unit>
        {
            internal LicenceTypeTextUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Tuple<Lang, FSharpList<Tuple<Lang, string>>> tupledArg)
            {
                var item = tupledArg.Item1;
                var item2 = tupledArg.Item2;
                var value = @this.getTextBlock("licenceTypeTextBlock").text;
                value.OnNext(UIStrings.getString(item, item2));
                return null;
            }
        }

        /// <summary>
        /// Starting value of tryAgainButtonGridClick, so a try-again click before any activation
        /// failure does nothing.
        /// </summary>
        [Serializable]
        internal sealed class NoOpUnitFunc : FSharpFunc<Unit, Unit>
        {
            internal static readonly NoOpUnitFunc Instance = new NoOpUnitFunc();

            [DebuggerNonUserCode]
            internal NoOpUnitFunc()
            {
            }

            public override Unit Invoke(Unit unitVar0)
            {
                return null;
            }
        }

        /// <summary>
        /// Dispatched work item that switches the window to the activating screen.
        /// </summary>
        [Serializable]
        internal sealed class ActivateClickStep<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
        {
            internal ActivateClickStep(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Unit _arg14)
            {
                UpgradeWindowFunctions.ShowActivatingScreen(@this, null);
                return null;
            }
        }

        /// <summary>
        /// Reads the activation function out of its FSharpRef cell when invoked.
        /// ActivationRequestStep therefore calls whatever viewModel.Activate holds at that moment,
        /// and InvokeFast applies it to the code.
        /// </summary>
        [Serializable]
        internal sealed class
            DereferenceActivationFunc : FSharpFunc<FSharpRef<
                FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>,
                    FSharpAsync<ActivationResult>>>,
                FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>,
                    FSharpAsync<ActivationResult>>>
        {
            internal static readonly DereferenceActivationFunc Instance = new DereferenceActivationFunc();

            [DebuggerNonUserCode]
            internal DereferenceActivationFunc()
            {
            }

            public override FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ActivationResult>> Invoke(
                FSharpRef<FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ActivationResult>>>
                    cell)
            {
                return Operators.op_Dereference(cell);
            }
        }

        /// <summary>
        /// Dispatched after a successful activation; it shows the result screen in its success
        /// state.
        /// </summary>
        [Serializable]
        internal sealed class
            ActivationSuccessStep<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
        {
            internal ActivationSuccessStep(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<SideWindows.ActivationResultState> activationBoxState)
            {
                this.@this = @this;
                this.activationBoxState = activationBoxState;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public BehaviorSubject<SideWindows.ActivationResultState> activationBoxState;

            public override Unit Invoke(Unit _arg15)
            {
                UpgradeWindowFunctions.ShowActivationResult(@this, activationBoxState, true);
                return null;
            }
        }

        /// <summary>
        /// Try-again action for failure tag 3. It opens the accounts page through openURL instead
        /// of returning to code entry.
        /// </summary>
        [Serializable]
        internal sealed class
            TryAgainStep<NativeBitmapImage, Key> : FSharpFunc<Unit, Unit>
        {
            internal TryAgainStep(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(Unit unitVar0)
            {
                return @this.pars.openURL.Invoke("https://accounts.product.example/");
            }
        }

        /// <summary>
        /// Dispatched after a failed activation; it shows the result screen in its failure state.
        /// </summary>
        [Serializable]
        internal sealed class
            ActivationFailureStep<NativeBitmapImage, Key> :
                FSharpFunc<Unit, Unit>
        {
            internal ActivationFailureStep(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<SideWindows.ActivationResultState> activationBoxState)
            {
                this.@this = @this;
                this.activationBoxState = activationBoxState;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public BehaviorSubject<SideWindows.ActivationResultState> activationBoxState;

            public override Unit Invoke(Unit _arg16)
            {
                UpgradeWindowFunctions.ShowActivationResult(@this, activationBoxState, false);
                return null;
            }
        }

        /// <summary>
        /// Applies an activation result to the window, and runs through dispatch. On failure it
        /// maps the reason to an error string, hides the licence lines, shows the error area and
        /// try-again button, chooses what try-again does, plays ShowErrorContainer and queues
        /// ActivationFailureStep. On success it sets the licence type and licensee name, clears the
        /// error and queues ActivationSuccessStep.
        /// </summary>
        [Serializable]
        internal sealed class
            ActivationResultHandler<NativeBitmapImage, Key> :
                FSharpFunc<Unit, Unit>
        {
            internal ActivationResultHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<SideWindows.ActivationResultState> activationBoxState, BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString, BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString, FSharpFunc<Unit, Unit> resultToReadyTransition, FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick, ActivationResult result)
            {
                this.@this = @this;
                this.activationBoxState = activationBoxState;
                this.errorString = errorString;
                this.licenceString = licenceString;
                this.resultToReadyTransition = resultToReadyTransition;
                this.tryAgainButtonGridClick = tryAgainButtonGridClick;
                this.result = result;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public BehaviorSubject<SideWindows.ActivationResultState> activationBoxState;

            public BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString;

            public
                BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString;
        
            /// <summary>
            /// Try-again action for every failure except tag 3. It is stored into
            /// tryAgainButtonGridClick on those failures.
            /// </summary>
            public FSharpFunc<Unit, Unit> resultToReadyTransition;
        
            public FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick;

            public ActivationResult result;
        
            public override Unit Invoke(Unit _arg17)
            {
                if (result is ActivationResult.Failure)
                {
                    var failure = (ActivationResult.Failure) result;
                    var item = failure.item;
                    FSharpList<Tuple<Lang, string>> text;
                    // Failure tags 0, 1, 3, 4 and 5 each have their own string. Tag 2 and any
                    // other tag fall through to the invalid activation code message.
                    switch (item.Tag)
                    {
                        case 0:
                        {
                            text = UIStrings.Strings.upgrade_activationfailederror_networkerror;
                            break;
                        }

                        case 1:
                        {
                            text = UIStrings.Strings.upgrade_activationfailederror_responsecouldnotbeparsed;
                            break;
                        }

                        case 3:
                        {
                            text = UIStrings.Strings.upgrade_activationfailederror_toomanydevices;
                            break;
                        }

                        case 4:
                        {
                            text = UIStrings.Strings.upgrade_activationfailederror_thetrialcodehasexpired;
                            break;
                        }

                        case 5:
                        {
                            text = UIStrings.Strings.upgrade_activationfailederror_internalservererror;
                            break;
                        }

                        default:
                        {
                            text = UIStrings.Strings.upgrade_activationfailederror_invalidactivationcode;
                            break;
                        }
                    }

                    errorString.OnNext(FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(text));
                    var licenceTypeTextBlock = @this.getContainer.Invoke("licenceTypeTextBlock").visible;
                    licenceTypeTextBlock.OnNext(false);
                    var licencedToTextBlock= @this.getContainer.Invoke("licencedToTextBlock").visible;
                    licencedToTextBlock.OnNext(false);
                    var licenceeNameTextBlock = @this.getContainer.Invoke("licenceeNameTextBlock").visible;
                    licenceeNameTextBlock.OnNext(false);
                    var errorContainerGrid2 = @this.getContainer.Invoke("errorContainerGrid2").visible;
                    errorContainerGrid2.OnNext(true);
                    var tryAgainButtonGrid = @this.getContainer.Invoke("tryAgainButtonGrid").visible;
                    tryAgainButtonGrid.OnNext(true);
                    // Tag 3 swaps the button caption to the reset text and points the shared
                    // tryAgainButtonGridClick cell at TryAgainStep. Any other reason restores the
                    // try-again caption and points the cell at resultToReadyTransition.
                    // TryAgainClickHandler reads the cell on each click, so the latest failure
                    // decides.
                    if (item.Tag == 3)
                    {
                        var tryAgainButtonGridTextBlock = @this.getContainer.Invoke("tryAgainButtonGridTextBlock").visible;
                        tryAgainButtonGridTextBlock.OnNext(false);
                        var resetActivationCodeButtonGridTextBlock = @this.getContainer.Invoke("resetActivationCodeButtonGridTextBlock").visible;
                        resetActivationCodeButtonGridTextBlock.OnNext(true);
                        tryAgainButtonGridClick.contents = new TryAgainStep<NativeBitmapImage, Key>(@this);
                    }
                    else
                    {
                        var tryAgainButtonGridTextBlock2 = @this.getContainer.Invoke("tryAgainButtonGridTextBlock").visible;
                        tryAgainButtonGridTextBlock2.OnNext(true);
                        var resetActivationCodeButtonGridTextBlock2 = @this.getContainer.Invoke("resetActivationCodeButtonGridTextBlock").visible;
                        resetActivationCodeButtonGridTextBlock2.OnNext(false);
                        tryAgainButtonGridClick.contents = resultToReadyTransition;
                    }

                    // The error animation is sent before ActivationFailureStep is queued on
                    // dispatch.
                    UpgradeWindowFunctions.ShowErrorContainer(@this, null);
                    @this.pars.window.dispatch.OnNext(new ActivationFailureStep<NativeBitmapImage, Key>(@this, activationBoxState));
                    return null;
                }

                var success = (ActivationResult.Success) result;
                var item2 = success.item;
                // licenceType tags 1 and 2 select the academic and business strings. Any other tag
                // gives the personal string, and LicenceTypeTextUpdater renders the choice.
                switch (item2.licenceType.Tag)
                {
                    case 1:
                    {
                        licenceString.OnNext(UIStrings.Strings.about_acedemiclicence);
                        break;
                    }

                    case 2:
                    {
                        licenceString.OnNext(UIStrings.Strings.about_businesslicence);
                        break;
                    }

                    default:
                    {
                        licenceString.OnNext(UIStrings.Strings.about_personallicence);
                        break;
                    }
                }

                errorString.OnNext(null);
                var licenceeNameTextBlock2 = @this.getTextBlock("licenceeNameTextBlock").text;
                licenceeNameTextBlock2.OnNext(item2.licenceeName);
                // licenceTypeTextBlock stays hidden on this path too, while licencedToTextBlock
                // and licenceeNameTextBlock are shown.
                var licenceTypeTextBlock2 = @this.getContainer.Invoke("licenceTypeTextBlock").visible;
                licenceTypeTextBlock2.OnNext(false);
                var licencedToTextBlock2 = @this.getContainer.Invoke("licencedToTextBlock").visible;
                licencedToTextBlock2.OnNext(true);
                var licenceeNameTextBlock3 = @this.getContainer.Invoke("licenceeNameTextBlock").visible;
                licenceeNameTextBlock3.OnNext(true);
                var errorContainerGrid = @this.getContainer.Invoke("errorContainerGrid2").visible;
                errorContainerGrid.OnNext(false);
                var tryAgainButtonGridTextBlock3 = @this.getContainer.Invoke("tryAgainButtonGrid").visible;
                tryAgainButtonGridTextBlock3.OnNext(false);
                @this.pars.window.dispatch.OnNext(new ActivationSuccessStep<NativeBitmapImage, Key>(@this, activationBoxState));
                return null;
            }
        }

        /// <summary>
        /// Continuation after the 2000 ms wait. It hands an ActivationResultHandler for the
        /// captured result to window.dispatch and finishes with an empty async.
        /// </summary>
        [Serializable]
        internal sealed class
            ActivationResultAsyncStep<NativeBitmapImage, Key> :
                FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            internal ActivationResultAsyncStep(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<SideWindows.ActivationResultState> activationBoxState, BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString, BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString, FSharpFunc<Unit, Unit> resultToReadyTransition, FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick, ActivationResult result)
            {
                this.@this = @this;
                this.activationBoxState = activationBoxState;
                this.errorString = errorString;
                this.licenceString = licenceString;
                this.resultToReadyTransition = resultToReadyTransition;
                this.tryAgainButtonGridClick = tryAgainButtonGridClick;
                this.result = result;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public BehaviorSubject<SideWindows.ActivationResultState> activationBoxState;

            public BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString;

            public BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString;

            public FSharpFunc<Unit, Unit> resultToReadyTransition;

            public FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick;

            public ActivationResult result;

            public override FSharpAsync<Unit> Invoke(Unit _arg3)
            {
                this.@this.pars.window.dispatch.OnNext(new ActivationResultHandler<NativeBitmapImage, Key> (this.@this, this.activationBoxState, this.errorString, this.licenceString, this.resultToReadyTransition, this.tryAgainButtonGridClick, this.result));
                return DefaultAsyncBuilder.Zero();
            }
        }

        /// <summary>
        /// Same bind body as AsyncBindStep, used here to chain the 2000 ms sleep to
        /// ActivationResultAsyncStep.
        /// </summary>
        [Serializable]
        internal sealed class ActivationAsyncBindStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal ActivationAsyncBindStep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Receives the result of Activate and returns a workflow that sleeps 2000 ms before
        /// passing that result on. The result is applied to the window 2000 ms after it arrives.
        /// </summary>
        [Serializable]
        internal sealed class
            ActivationDelayedHandler<NativeBitmapImage, Key> :
                FSharpFunc<ActivationResult, FSharpAsync<Unit>>
        {
            internal ActivationDelayedHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, BehaviorSubject<SideWindows.ActivationResultState> activationBoxState, BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString, BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString, FSharpFunc<Unit, Unit> resultToReadyTransition, FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick)
            {
                this.@this = @this;
                this.activationBoxState = activationBoxState;
                this.errorString = errorString;
                this.licenceString = licenceString;
                this.resultToReadyTransition = resultToReadyTransition;
                this.tryAgainButtonGridClick = tryAgainButtonGridClick;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public BehaviorSubject<SideWindows.ActivationResultState> activationBoxState;

            public BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString;

            public BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString;

            public FSharpFunc<Unit, Unit> resultToReadyTransition;

            public FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick;
        
            public override FSharpAsync<Unit> Invoke(ActivationResult result)
            {
                var computation = FSharpAsync.Sleep(2000);
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new ActivationResultAsyncStep<NativeBitmapImage, Key> (@this,
                    activationBoxState, errorString, licenceString, resultToReadyTransition, tryAgainButtonGridClick,
                    result);
                return AsyncPrimitives.MakeAsync(new ActivationAsyncBindStep(computation, binder));
            }
        }

        /// <summary>
        /// Binds the ActivationResult workflow to ActivationDelayedHandler, which runs once the
        /// result is available.
        /// </summary>
        [Serializable]
        internal sealed class ActivationResultBindStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<ActivationResult> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<ActivationResult, FSharpAsync<Unit>> binder;
        
            [DebuggerNonUserCode]
            internal ActivationResultBindStep(FSharpAsync<ActivationResult> computation, FSharpFunc<ActivationResult, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
        
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Body of the activation workflow. It first queues ActivateClickStep on dispatch, then
        /// gets the Activate workflow for the parsed code and binds its result to
        /// ActivationDelayedHandler. Because it runs under Delay, none of this happens until the
        /// workflow is started.
        /// </summary>
        [Serializable]
        internal sealed class ActivationRequestStep<NativeBitmapImage, Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            internal ActivationRequestStep(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, UpgradeViewModel viewModel, BehaviorSubject<SideWindows.ActivationResultState> activationBoxState, BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString, BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString, FSharpFunc<Unit, Unit> resultToReadyTransition, FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick, Tuple<ushort, ushort, ushort, ushort, ushort, ushort> code)
            {
                this.@this = @this;
                this.viewModel = viewModel;
                this.activationBoxState = activationBoxState;
                this.errorString = errorString;
                this.licenceString = licenceString;
                this.resultToReadyTransition = resultToReadyTransition;
                this.tryAgainButtonGridClick = tryAgainButtonGridClick;
                this.code = code;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public UpgradeViewModel viewModel;

            public BehaviorSubject<SideWindows.ActivationResultState> activationBoxState;

            public BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString;

            public BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString;

            public FSharpFunc<Unit, Unit> resultToReadyTransition;

            public FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick;

            public Tuple<ushort, ushort, ushort, ushort, ushort, ushort> code;

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                @this.pars.window.dispatch.OnNext(new ActivateClickStep<NativeBitmapImage, Key> (@this));
                var computation = FSharpFunc<FSharpRef<
                        FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ActivationResult>>>,
                    Tuple<ushort, ushort, ushort, ushort, ushort, ushort>>.InvokeFast(DereferenceActivationFunc.Instance, viewModel.Activate, code);
                FSharpFunc<ActivationResult, FSharpAsync<Unit>> binder = new ActivationDelayedHandler<NativeBitmapImage, Key> (@this, activationBoxState,
                    errorString, licenceString, resultToReadyTransition, tryAgainButtonGridClick);
                return AsyncPrimitives.MakeAsync(new ActivationResultBindStep(computation, binder));
            }
        }

        /// <summary>
        /// Handles an activate click by parsing the code box. If parsing fails, it sets the
        /// invalid-code error and plays ShowErrorContainer without leaving the screen. If parsing
        /// succeeds, it starts ActivationRequestStep with the six values.
        /// </summary>
        [Serializable]
        internal sealed class
            ActivateButtonClickHandler<NativeBitmapImage, Key> :
                FSharpFunc<MouseArgs, Unit>
        {
            internal ActivateButtonClickHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, UpgradeViewModel viewModel, BehaviorSubject<SideWindows.ActivationResultState> activationBoxState, BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString, BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString, FSharpFunc<Unit, Unit> resultToReadyTransition, FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick)
            {
                this.@this = @this;
                this.viewModel = viewModel;
                this.activationBoxState = activationBoxState;
                this.errorString = errorString;
                this.licenceString = licenceString;
                this.resultToReadyTransition = resultToReadyTransition;
                this.tryAgainButtonGridClick = tryAgainButtonGridClick;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public UpgradeViewModel viewModel;

            public BehaviorSubject<SideWindows.ActivationResultState> activationBoxState;

            public BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>> errorString;

            public
                BehaviorSubject<FSharpList<Tuple<Lang, string>>> licenceString;

            public FSharpFunc<Unit, Unit> resultToReadyTransition;

            public FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick;
        
            public override Unit Invoke(MouseArgs args)
            {
                var clo1 = UpgradeWindowFunctions.ParseActivationCode(@this, null);

                FSharpOption<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>> fSharpOption;
                Tuple<ushort, ushort, ushort, ushort, ushort, ushort> item;
                if (clo1 == null)
                {
                    var activationFailederror_InvalidActivationCode =
                        UIStrings.Strings.upgrade_activationfailederror_invalidactivationcode;
                    errorString.OnNext(
                        FSharpOption<FSharpList<Tuple<Lang, string>>>.Some(
                            activationFailederror_InvalidActivationCode));
                    UpgradeWindowFunctions.ShowErrorContainer(@this, null);
                    return null;
                }

                fSharpOption = clo1;
                item = fSharpOption.Value;
                var computation = DefaultAsyncBuilder.Delay(new ActivationRequestStep<NativeBitmapImage, Key> (@this, viewModel,
                    activationBoxState, errorString, licenceString, resultToReadyTransition, tryAgainButtonGridClick,
                    item));
                // StartImmediate runs the workflow on the clicking thread up to its first
                // asynchronous wait, so ActivateClickStep is queued before this handler returns.
                FSharpAsync.StartImmediate(computation, null);
                return null;
            }
        }

        /// <summary>
        /// Opens the trial page through openURL, with its own referral tag.
        /// </summary>
        [Serializable]
        internal sealed class
            FreeTrialClickHandler<NativeBitmapImage, Key> :
                FSharpFunc<MouseArgs, Unit>
        {
            internal FreeTrialClickHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(MouseArgs _arg18)
            {
                return @this.pars.openURL.Invoke(URLs.AddRefToURL("epicpen_client_activate_free_trial",
                    "https://product.example/trial"));
            }
        }

        /// <summary>
        /// Invokes whatever tryAgainButtonGridClick holds at click time. The cell starts as
        /// NoOpUnitFunc, and ActivationResultHandler changes it after each failure.
        /// </summary>
        [Serializable]
        internal sealed class TryAgainClickHandler : FSharpFunc<MouseArgs, Unit>
        {
            public FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick;

            [DebuggerNonUserCode]
            internal TryAgainClickHandler(FSharpRef<FSharpFunc<Unit, Unit>> tryAgainButtonGridClick)
            {
                this.tryAgainButtonGridClick = tryAgainButtonGridClick;
            }

            public override Unit Invoke(MouseArgs _arg19)
            {
                return tryAgainButtonGridClick.contents.Invoke(null);
            }
        }

        /// <summary>
        /// Colours one captured container by ButtonState: tag 0 cyan, tag 1 magenta, other tags
        /// gray. UpgradeWindowSetup creates one for each button grid in its list.
        /// </summary>
        [Serializable]
        internal sealed class
            ContainerButtonColorUpdater<NativeBitmapImage, Key> :
                FSharpFunc<UIUtils.ButtonState, Unit>
        {
            public Container<Key, NativeBitmapImage> Container;

            [DebuggerNonUserCode]
            internal ContainerButtonColorUpdater(Container<Key, NativeBitmapImage> container)
            {
                this.Container = container;
            }

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var background = Container.background;
                Color next;
                switch (state.Tag)
                {
                    case 0:
                    {
                        next = UIUtils.UIColors.cyan;
                        break;
                    }

                    case 1:
                    {
                        next = UIUtils.UIColors.magenta;
                        break;
                    }

                    default:
                    {
                        next = UIUtils.UIColors.gray;
                        break;
                    }
                }

                background.OnNext(FSharpOption<Color>.Some(next));
                return null;
            }
        }

        /// <summary>
        /// Applies the same cyan, magenta and gray mapping to cancelButtonSliderGrid, looked up by
        /// name on each update.
        /// </summary>
        [Serializable]
        internal sealed class
            CancelSliderColorUpdater<NativeBitmapImage, Key> :
                FSharpFunc<UIUtils.ButtonState, Unit>
        {
            internal CancelSliderColorUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var background = @this.getContainer.Invoke("cancelButtonSliderGrid").background;
                Color next;
                switch (state.Tag)
                {
                    case 0:
                    {
                        next = UIUtils.UIColors.cyan;
                        break;
                    }

                    case 1:
                    {
                        next = UIUtils.UIColors.magenta;
                        break;
                    }

                    default:
                    {
                        next = UIUtils.UIColors.gray;
                        break;
                    }
                }

                background.OnNext(FSharpOption<Color>.Some(next));
                return null;
            }
        }

        /// <summary>
        /// The text colour is white in every state. Only the background of
        /// iDontWantFreeTrialButtonGrid follows the cyan, magenta and gray mapping.
        /// </summary>
        [Serializable]
        internal sealed class
            FreeTrialOptOutColorUpdater<NativeBitmapImage, Key> :
                FSharpFunc<UIUtils.ButtonState, Unit>
        {
            internal FreeTrialOptOutColorUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var color = @this.getTextBlock("iDontWantFreeTrialnTextBlock").color;
                Color next;
                switch (state.Tag)
                {
                    case 0:
                    {
                        next = UIUtils.UIColors.white;
                        break;
                    }

                    case 1:
                    {
                        next = UIUtils.UIColors.white;
                        break;
                    }

                    default:
                    {
                        next = UIUtils.UIColors.white;
                        break;
                    }
                }

                color.OnNext(next);
                var background = @this.getContainer.Invoke("iDontWantFreeTrialButtonGrid").background;
                Color next2;
                switch (state.Tag)
                {
                    case 0:
                    {
                        next2 = UIUtils.UIColors.cyan;
                        break;
                    }

                    case 1:
                    {
                        next2 = UIUtils.UIColors.magenta;
                        break;
                    }

                    default:
                    {
                        next2 = UIUtils.UIColors.gray;
                        break;
                    }
                }

                background.OnNext(FSharpOption<Color>.Some(next2));
                return null;
            }
        }

        /// <summary>
        /// The text colour is white in every state. Only the background of
        /// iDontWantRallaTraButtonGrid follows the cyan, magenta and gray mapping.
        /// </summary>
        [Serializable]
        internal sealed class
            RallaTraOptOutColorUpdater<NativeBitmapImage, Key> :
                FSharpFunc<UIUtils.ButtonState, Unit>
        {
            internal RallaTraOptOutColorUpdater(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(UIUtils.ButtonState state)
            {
                var color = @this.getTextBlock("iDontWantRallaTraTextBlock").color;
                Color item;
                switch (state.Tag)
                {
                    case 0:
                    {
                        item = UIUtils.UIColors.white;
                        break;
                    }

                    case 1:
                    {
                        item = UIUtils.UIColors.white;
                        break;
                    }

                    default:
                    {
                        item = UIUtils.UIColors.white;
                        break;
                    }
                }

                color.OnNext(item);
                var background = @this.getContainer.Invoke("iDontWantRallaTraButtonGrid").background;
                Color next;
                switch (state.Tag)
                {
                    case 0:
                    {
                        next = UIUtils.UIColors.cyan;
                        break;
                    }

                    case 1:
                    {
                        next = UIUtils.UIColors.magenta;
                        break;
                    }

                    default:
                    {
                        next = UIUtils.UIColors.gray;
                        break;
                    }
                }

                background.OnNext(FSharpOption<Color>.Some(next));
                return null;
            }
        }

        /// <summary>
        /// Mouse handler that does nothing. UpgradeWindowSetup attaches it to
        /// cancelButtonSliderGrid's mouseUp.
        /// </summary>
        [Serializable]
        internal sealed class
            NoOpMouseHandler : FSharpFunc<MouseArgs, Unit>
        {
            internal static readonly NoOpMouseHandler Instance = new NoOpMouseHandler();

            [DebuggerNonUserCode]
            internal NoOpMouseHandler()
            {
            }

            public override Unit Invoke(MouseArgs _arg20)
            {
                return null;
            }
        }

        /// <summary>
        /// Wires the activation screens. It creates errorString, licenceString,
        /// resultToReadyTransition and the tryAgainButtonGridClick cell, then passes those same
        /// instances to every handler that reads or writes them. Each call adds a new set of
        /// subscriptions.
        /// </summary>
        [Serializable]
        internal sealed class
            UpgradeWindowSetup<NativeBitmapImage, Key> :
                FSharpFunc<Unit, Unit>
        {
            internal UpgradeWindowSetup(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this, UpgradeViewModel viewModel, BehaviorSubject<Lang> lang, ImageLibrary<NativeBitmapImage> Images, BehaviorSubject<SideWindows.ActivationResultState> activationBoxState)
            {
                this.@this = @this;
                this.viewModel = viewModel;
                this.lang = lang;
                this.Images = Images;
                this.activationBoxState = activationBoxState;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public UpgradeViewModel viewModel;

            public BehaviorSubject<Lang> lang;

            public ImageLibrary<NativeBitmapImage> Images;

            public
                BehaviorSubject<SideWindows.ActivationResultState> activationBoxState;
        
            public override Unit Invoke(Unit _arg21)
            {
                var mouseUp = @this.getContainer.Invoke("enterActivationCodeButtonTextBlock").mouseUp;
                var value = mouseUp;
                robustSubscribe(new UpgradeWindowFunctions.EnterActivationCodeClickHandler<NativeBitmapImage, Key>(@this), value);
                // Passes the same name to getTextBlock and to getContainer for
                // bindTextBlockContainerWidth.
                bindTextBlockContainerWidth(@this.getTextBlock("expandedToolkitTextBlock"),
                    @this.getContainer.Invoke("expandedToolkitTextBlock"));
                var content = @this.getContent.Invoke("epicPenLogoImage");
                Content<Key, NativeBitmapImage>.Image image;
                // The logo content must be the Image case, tag 1; otherwise setup stops with
                // MatchFailureException before any later wiring runs.
                if (content.Tag == 1)
                {
                    image = (Content<Key, NativeBitmapImage>.Image) content;
                    var epicpen_logo = Images.getImageSource("upgrade_epicpen_logo");
                    image.Item2.OnNext(FSharpOption<BitmapImage<NativeBitmapImage>>.Some(epicpen_logo));
                }
                else
                {
                    throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\UpgradeWindow.fs", 619, 18);
                }

                var clo12 = HexCharPredicate.Instance;
                content = @this.getContent.Invoke("activationCodeTextBlock");
                TextBox entire;
                // The code box must be the TextBox case, tag 0; otherwise setup stops with
                // MatchFailureException.
                if (content.Tag == 0)
                {
                    entire = ((Content<Key, NativeBitmapImage>.TextBox) content).Item2;
                }
                else
                {
                    throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\UpgradeWindow.fs", 639, 39);
                }
                
                var clo13 = entire;
                var clo14 = new HexTextBoxFilter(clo12, clo13);
                    
                // DistinctUntilChanged drops repeats of the same text. Together with
                // HexTextBoxFilter writing back only changed strings, its own write causes at most
                // one extra pass.
                robustSubscribe(clo14, clo13.text.DistinctUntilChanged());
                // errorString starts as None and licenceString as the personal licence string, so
                // both text updaters have a value to combine with lang from the start.
                var errorString = new BehaviorSubject<FSharpOption<FSharpList<Tuple<Lang, string>>>>(null);
                var licenceString = new BehaviorSubject<FSharpList<Tuple<Lang, string>>>(UIStrings.Strings.about_personallicence);
                FSharpFunc<Unit, Unit> resultToReadyTransition = new ResetErrorHandler<NativeBitmapImage, Key>(@this, errorString);
                robustSubscribe(new ErrorTextUpdater<NativeBitmapImage, Key>(@this), ObservableModule.combineLatest(lang, errorString));
                robustSubscribe(new LicenceTypeTextUpdater<NativeBitmapImage, Key>(@this), ObservableModule.combineLatest(lang, licenceString));
                // Shared cell that ActivationResultHandler rewrites and TryAgainClickHandler
                // reads. It must exist before both handlers are created.
                var tryAgainButtonGridClick = new FSharpRef<FSharpFunc<Unit, Unit>>(NoOpUnitFunc.Instance);
                var license_info = @this.getContainer.Invoke("licenceTypeTextBlock").visible;
                license_info.OnNext(false);
                mouseUp = @this.getContainer.Invoke("acivateButtonGrid").mouseUp;
                value = mouseUp;
                robustSubscribe(new ActivateButtonClickHandler<NativeBitmapImage, Key>(@this, viewModel, activationBoxState, errorString, licenceString, resultToReadyTransition, tryAgainButtonGridClick), value);
                mouseUp = @this.getContainer.Invoke("freeTrialButtonGrid").mouseUp;
                value = mouseUp;
                robustSubscribe(new FreeTrialClickHandler<NativeBitmapImage, Key>(@this), value);
                mouseUp = @this.getContainer.Invoke("tryAgainButtonGrid").mouseUp;
                value = mouseUp;
                robustSubscribe(new TryAgainClickHandler(tryAgainButtonGridClick), value);
                var widthSliderGrid = @this.getContainer.Invoke("dontHaveAnActivationCodeGrid").visible;
                widthSliderGrid.OnNext(true);
                var container = @this.getContainer.Invoke("rallaTraScreen").visible;
                container.OnNext(true);
                // The three button grids share the cyan, magenta and gray background mapping, each
                // through its own ContainerButtonColorUpdater.
                var list = ListModule.Map(@this.getContainer, ListModule.OfArray(new[]
                {
                    "acivateButtonGrid",
                    "tryAgainButtonGrid",
                    "enableRallaTraButtonGrid"
                }));
                // Same hand walk of the F# list as in BuildCarouselGrid: the loop ends at the
                // empty node.
                var enumerator = list;
                {
                    var t = enumerator.TailOrNull;
                    while (t != null)
                    {
                        var value2 = enumerator.HeadOrDefault;
                        var buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(value2);
                        robustSubscribe(new ContainerButtonColorUpdater<NativeBitmapImage, Key>(value2), buttonState);
                        enumerator = t;
                        t = enumerator.TailOrNull;
                    }

                    var buttonState2 = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(@this.getContainer.Invoke("cancelButtonSliderGrid"));
                    robustSubscribe(new CancelSliderColorUpdater<NativeBitmapImage, Key>(@this), buttonState2);
                    buttonState2 = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(@this.getContainer.Invoke("iDontWantFreeTrialButtonGrid"));
                    robustSubscribe(new FreeTrialOptOutColorUpdater<NativeBitmapImage, Key>(@this), buttonState2);
                    buttonState2 = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(@this.getContainer.Invoke("iDontWantRallaTraButtonGrid"));
                    robustSubscribe(new RallaTraOptOutColorUpdater<NativeBitmapImage, Key>(@this), buttonState2);
                    mouseUp = @this.getContainer.Invoke("cancelButtonSliderGrid").mouseUp;
                    value = mouseUp;
                    robustSubscribe(NoOpMouseHandler.Instance, value);
                    return null;
                }
            }
        }

        /// <summary>
        /// Shows or hides the upgrade window's content container to match the incoming flag.
        /// </summary>
        [Serializable]
        internal sealed class ContentVisibilityHandler<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
        {
            internal ContentVisibilityHandler(SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SideWindows.UpgradeSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(bool visible)
            {
                var value = CrossPlatformUI.getContentContainer(@this.upgradeWindow).visible;
                value.OnNext(visible);
                return null;
            }
        }
    }
}
