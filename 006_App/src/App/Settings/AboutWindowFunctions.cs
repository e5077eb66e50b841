/*
 * Pushes the About side window's header offset, texts, logo badge, link colours, button images and
 * margins into the window's observable element properties. Each nested class is an F# function
 * object that holds the AboutSideWindow in `@this`, looks up a named element through getContainer,
 * getTextBlock or getContent, and sends new values to that element's BehaviorSubject with OnNext.
 * The updaters keep no state between calls beyond what they capture at construction, so they can
 * run in any order and be invoked repeatedly. AboutTextUpdater builds the version line through a
 * chain of curried format wrappers, and FadeInAnimationFactory describes an opacity animation
 * without running it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static CrossPlatformUI;
using EpicPenCommonUtils;
using static ViewModel;
using SideWindows;
using static UIUtils;
using System.Reactive.Subjects;
using static UIStrings;
using Color = CrossPlatformUI.Color;

namespace App.Settings
{
    /// <summary>
    /// Every Invoke here returns null, which is how a Unit result is returned to F# callers.
    /// </summary>
    internal static class AboutWindowFunctions
    {
        /// <summary>
        /// Positions the header text from a flag and a measured size, shifting it so the text ends
        /// at a fixed point unless the flag asks for no offset.
        /// </summary>
        [Serializable]
        internal sealed class HeaderMarginUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<double, double>>, Unit>
        {
            internal HeaderMarginUpdater(AboutSideWindow<Key, NativeBitmapImage> @this)
            {
                this.@this = @this;
            }

            /// <summary>
            /// Shared window reference used to look up the "headerTextBlock" container; the same
            /// pattern recurs in every updater below.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AboutSideWindow<Key, NativeBitmapImage> @this;

            public override Unit Invoke(Tuple<bool, Tuple<double, double>> tupledArg)
            {
                bool noOffset = tupledArg.Item1;
                Tuple<double, double> size = tupledArg.Item2;
                // Only the width of the size pair is used. The left margin is 6 when noOffset is
                // true, otherwise 256 - 18 - width + 6; for example, width 100 gives 144. Top,
                // right and bottom stay 0, and a width above 244 produces a negative left margin.
                double width = size.Item1;
                ((SubjectBase<Tuple<double, double, double, double>>)this.@this.getContainer.Invoke("headerTextBlock").margin).OnNext(Tuple.Create<double, double, double, double>((noOffset ? 0.0 : 256.0 - 18.0 - width) + 6.0, 0.0, 0.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Returns its option argument unchanged, so that List.choose keeps the Some values and
        /// drops the None (null) entries without mapping them.
        /// </summary>
        [Serializable]
        internal sealed class IdentityOptionFunc : FSharpFunc<FSharpOption<string>, FSharpOption<string>>
        {
            [DebuggerNonUserCode]
            internal IdentityOptionFunc()
            {
            }

            public override FSharpOption<string> Invoke(FSharpOption<string> x)
            {
                return x;
            }

            /// <summary>
            /// Shared singleton, created once by the static constructor, so each about-text refresh
            /// reuses the same instance.
            /// </summary>
            internal static readonly IdentityOptionFunc Instance;

            static IdentityOptionFunc()
            {
                Instance = new IdentityOptionFunc();
            }
        }

        [Serializable]
        internal sealed class StringFuncWrapper : FSharpFunc<string, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> InnerStringFunc;

            [DebuggerNonUserCode]
            internal StringFuncWrapper(FSharpFunc<string, string> innerStringFunc)
            {
                this.InnerStringFunc = innerStringFunc;
            }

            public override string Invoke(string value)
            {
                return this.InnerStringFunc.Invoke(value);
            }
        }

        /// <summary>
        /// Takes the third integer of the version, passes it to the wrapped stage and wraps the
        /// returned string function in a StringFuncWrapper.
        /// </summary>
        [Serializable]
        internal sealed class ThreeValueFormatStage : FSharpFunc<int, FSharpFunc<string, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<string, string>> InnerFormatStage;

            [DebuggerNonUserCode]
            internal ThreeValueFormatStage(FSharpFunc<int, FSharpFunc<string, string>> innerFormatStage)
            {
                this.InnerFormatStage = innerFormatStage;
            }

            public override FSharpFunc<string, string> Invoke(int value)
            {
                FSharpFunc<string, string> result = this.InnerFormatStage.Invoke(value);
                return new AboutWindowFunctions.StringFuncWrapper(result);
            }
        }

        /// <summary>
        /// Takes the second integer of the version, forwards it, and wraps the remaining stage in a
        /// ThreeValueFormatStage.
        /// </summary>
        [Serializable]
        internal sealed class TwoValueFormatStage : FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>> InnerTwoValueStage;

            [DebuggerNonUserCode]
            internal TwoValueFormatStage(FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>> innerTwoValueStage)
            {
                this.InnerTwoValueStage = innerTwoValueStage;
            }

            public override FSharpFunc<int, FSharpFunc<string, string>> Invoke(int value)
            {
                FSharpFunc<int, FSharpFunc<string, string>> result = this.InnerTwoValueStage.Invoke(value);
                return new AboutWindowFunctions.ThreeValueFormatStage(result);
            }
        }

        /// <summary>
        /// Takes the first integer of the version, forwards it, and wraps the remaining stage in a
        /// TwoValueFormatStage.
        /// </summary>
        [Serializable]
        internal sealed class OneValueFormatStage : FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>
                InnerOneValueStage;

            [DebuggerNonUserCode]
            internal OneValueFormatStage(FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>
                innerOneValueStage)
            {
                this.InnerOneValueStage = innerOneValueStage;
            }

            public override FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>> Invoke(int value)
            {
                FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>> result = this.InnerOneValueStage.Invoke(value);
                return new AboutWindowFunctions.TwoValueFormatStage(result);
            }
        }

        /// <summary>
        /// Outer entry of the formatter chain: applies the label string, then hands back a
        /// OneValueFormatStage, so arguments flow label, major, minor, patch, suffix through five
        /// nested function objects.
        /// </summary>
        [Serializable]
        internal sealed class VersionFormatFactory : FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>>
                InnerVersionFactory;

            [DebuggerNonUserCode]
            internal VersionFormatFactory(FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>>
                innerVersionFactory)
            {
                this.InnerVersionFactory = innerVersionFactory;
            }

            public override FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>> Invoke(string text)
            {
                FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>> result = this.InnerVersionFactory.Invoke(text);
                return new AboutWindowFunctions.OneValueFormatStage(result);
            }
        }

        /// <summary>
        /// Refreshes all About texts from one nested tuple: release channel, debug flag, test flag,
        /// licensing status, version triple, and a lookup that turns a localised string table entry
        /// into text.
        /// </summary>
        [Serializable]
        internal sealed class AboutTextUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<ReleaseChannel, Tuple<bool, Tuple<bool, Tuple<LicencingStatus, Tuple<Tuple<int, int, int>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>>>>>, Unit>
        {
            internal AboutTextUpdater(AboutSideWindow<Key, NativeBitmapImage> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AboutSideWindow<Key, NativeBitmapImage> @this;

            /// <summary>
            /// The nested tuple is unpacked by position. Item1 is the channel; in rest, Item1 is
            /// debug, Item2.Item1 is test, Item2.Item2.Item1 is status, and the next level down
            /// holds the version triple and the literal lookup.
            /// </summary>
            public override Unit Invoke(Tuple<ReleaseChannel, Tuple<bool, Tuple<bool, Tuple<LicencingStatus, Tuple<Tuple<int, int, int>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>>>>> tupledArg)
            {
                ReleaseChannel channel = tupledArg.Item1;

                Tuple<bool, Tuple<bool, Tuple<LicencingStatus, Tuple<Tuple<int, int, int>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>>>>
                    rest = tupledArg.Item2;

                // The version triple is read last-to-first here, but major, minor and patch are
                // passed to the formatter in the usual order.
                int patch = rest.Item2.Item2.Item2.Item1.Item3;
                int minor = rest.Item2.Item2.Item2.Item1.Item2;
                int major = rest.Item2.Item2.Item2.Item1.Item1;
                bool test = rest.Item2.Item1;
                LicencingStatus status = rest.Item2.Item2.Item1;
                FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getLiteral = rest.Item2.Item2.Item2.Item2;
                bool debug = rest.Item1;
                ((SubjectBase<string>)this.@this.getTextBlock("headerTextBlock").text).OnNext(getLiteral.Invoke(Strings.menu_about));
                BehaviorSubject<string> behaviorSubject =
                    this.@this.getTextBlock("versionTextBlock").text;
                // The identity chooser lets the optional lines below be written as Some or None
                // and then filtered in one pass.
                AboutWindowFunctions.IdentityOptionFunc identity = IdentityOptionFunc.Instance;

                // Builds the five-argument version formatter. With label "Version", 3, 2, 1 and
                // suffix " preview", the pattern "%s %i.%i.%i%s" yields "Version 3.2.1 preview".
                AboutWindowFunctions.VersionFormatFactory versionFormat =
                    new AboutWindowFunctions.VersionFormatFactory(
                        PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>>>(
                            new PrintfFormat<FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, FSharpFunc<int, FSharpFunc<string, string>>>>>,
                                Unit, string, string, Tuple<string, int, int, int, string>>("%s %i.%i.%i%s")));

                string channelSuffix;
                // Stable gets no suffix, so a stable build shows only the numbers; preview and dev
                // append a space and the channel word.
                switch (channel)
                {
                    case ReleaseChannel.Stable:
                        channelSuffix = "";
                        break;
                    case ReleaseChannel.Preview:
                        channelSuffix = " preview";
                        break;
                    case ReleaseChannel.Dev:
                        channelSuffix = " dev";
                        break;
                    // Any channel value beyond the three handled cases throws a match failure
                    // instead of showing a version line.
                    default:
                        throw new MatchFailureException
                            ("D:\\a\\1\\s\\EpicPenUI\\Windows\\AboutWindow.fs", 79, 107);
                }

                // Builds up to four lines: the version line, then in test mode the first seven
                // characters of GitSHA and "TEST MODE", then "DEBUG MODE" in debug mode. None
                // entries are dropped and the rest are joined with CRLF; with both flags off only
                // the version line remains. A GitSHA shorter than seven characters makes Substring
                // throw in test mode.
                FSharpList<string> list =
                    ListModule.Choose<FSharpOption<string>, string>(identity,
                        FSharpList<FSharpOption<string>>.Cons(FSharpOption<string>.Some
                            (FSharpFunc<string, int>.InvokeFast<int, int, string, string>
                                (versionFormat, getLiteral.Invoke(Strings.about_version),
                                major,
                                minor, patch, channelSuffix)),
                            FSharpList<FSharpOption<string>>.Cons(
                                (test)
                                    ? FSharpOption<string>.Some(this.@this.pars.viewModel.GitSHA
                                        .Substring(0, 7))
                                    : null,
                                FSharpList<FSharpOption<string>>.Cons((test)
                                        ? FSharpOption<string>.Some("TEST MODE")
                                        : null,
                                    FSharpList<FSharpOption<string>>.Cons(
                                        (debug)
                                            ? FSharpOption<string>.Some("DEBUG MODE")
                                            : null, FSharpList<FSharpOption<string>>.Empty)))));

                ((SubjectBase<string>)behaviorSubject).OnNext(StringModule.Concat("\r\n", (IEnumerable<string>)list));

                ((SubjectBase<string>)this.@this.getTextBlock("copyrightTextBlock").text).OnNext
                    (PrintfModule.PrintFormatToStringThen<FSharpFunc<int, string>>
                            (new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>
                                ("©%i QuaneVio Limited")).Invoke
                        (this.@this.pars.viewModel.BuildDate.Year));

                // The "licensed to" label is always filled in; LogoTypeUpdater decides whether it
                // is visible.
                BehaviorSubject<string> behaviorSubject2 =
                    this.@this.getTextBlock("licencedToTextBlock").text;

                ((SubjectBase<string>)behaviorSubject2).OnNext(getLiteral.Invoke(Strings
                    .about_licencedto));

                ((SubjectBase<string>)this.@this.getTextBlock("privacyPolicyTextBlock").text).OnNext(getLiteral.Invoke(Strings
                    .about_viewprivacypolicy));

                string licenceType;
                string licenceeName;
                // Only a Licenced status produces a licence type and name; any other status leaves
                // both blank.
                if (status is LicencingStatus.Licenced licenced)
                {
                    LicenceInfo info = licenced.Item;
                    FSharpOption<TrialLicenceInfo> trial = info.trialInfo;
                    if (trial == null)
                    {
                        // For a full licence, the type comes from licenceType's tag: 1 means academic and
                        // 2 means business. Any other tag, including 0, falls back to personal.
                        licenceType = (info.licenceType.Tag == 1)
                            ? getLiteral.Invoke(Strings.about_acedemiclicence)
                            : ((info.licenceType.Tag == 2)
                                ? getLiteral.Invoke(Strings.about_businesslicence)
                                : getLiteral.Invoke(Strings.about_personallicence));
                    }
                    else
                    {
                        // Ceiling rounds partial days up: 1.2 days left shows 2, and 0.5 days
                        // shows 1, which picks the one-day string. The "%" in the chosen literal
                        // is replaced by the count. An already passed expiry gives zero or a
                        // negative number and uses the plural string.
                        int daysLeft = (int)Math.Ceiling((trial.Value.expirayDate - DateTimeOffset.UtcNow).TotalDays);
                        licenceType = getLiteral.Invoke((daysLeft - 1 == 0)
                                ? Strings.about_onedayleftintrial
                                : Strings.about_daysleftintrial)
                            .Replace("%", daysLeft.ToString());
                    }
                    // The licensee name is shown for trial and full licences alike.
                    licenceeName = info.licenceeName;
                }
                else
                {
                    // Empty strings clear any text left from an earlier licensed state.
                    licenceType = "";
                    licenceeName = "";
                }

                ((SubjectBase<string>)this.@this.getTextBlock("licenceTypeTextBlock").text).OnNext(licenceType);

                ((SubjectBase<string>)this.@this.getTextBlock("LicenceeNameTextBlock").text).OnNext(licenceeName);
                // The licence type and licensee name are pushed to their text blocks just before
                // this return.
                return null;
            }
        }

        /// <summary>
        /// Sets the logo badge word and colour from the licensing status and shows or hides the
        /// licensee rows.
        /// </summary>
        [Serializable]
        internal sealed class LogoTypeUpdater<Key, NativeBitmapImage> : FSharpFunc<LicencingStatus, Unit>
        {
            internal LogoTypeUpdater(AboutSideWindow<Key, NativeBitmapImage> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AboutSideWindow<Key, NativeBitmapImage> @this;

            public override Unit Invoke(LicencingStatus status)
            {
                // With no licence the badge reads "basic" in a fixed colour. Tags 0 and 2 both
                // give "pro" in cyan, and any other tag gives "edu" in magenta. This tag mapping
                // differs from AboutTextUpdater, where tag 1 is academic and tag 2 is business.
                LicencingStatus.Licenced licenced = status as LicencingStatus.Licenced;
                ((SubjectBase<string>)this.@this.getTextBlock("logoTypeTextBlock").text).OnNext((licenced == null) ? "basic" : ((licenced.Item.licenceType.Tag == 0) ? "pro" : ((licenced.Item.licenceType.Tag == 2) ? "pro" : "edu")));
                ((SubjectBase<Color>)this.@this.getTextBlock("logoTypeTextBlock").color).OnNext((licenced == null) ? new Color(byte.MaxValue, 162, 170, 175) : ((licenced.Item.licenceType.Tag == 0) ? UIColors.cyan : ((licenced.Item.licenceType.Tag == 2) ? UIColors.cyan : UIColors.magenta)));
                // Without a licence, the "licensed to" label and the name are always hidden. With
                // one, both follow the inverse of pars.hideProRelatedUI.
                if (licenced == null)
                {
                    ((SubjectBase<bool>)this.@this.getContainer.Invoke("licencedToTextBlock").visible).OnNext(false);
                    ((SubjectBase<bool>)this.@this.getContainer.Invoke("LicenceeNameTextBlock").visible).OnNext(false);
                    return null;
                }
                ((SubjectBase<bool>)this.@this.getContainer.Invoke("licencedToTextBlock").visible).OnNext(!this.@this.pars.hideProRelatedUI);
                ((SubjectBase<bool>)this.@this.getContainer.Invoke("LicenceeNameTextBlock").visible).OnNext(!this.@this.pars.hideProRelatedUI);
                return null;
            }
        }

        /// <summary>
        /// Recolours the privacy-policy text as the pointer state of its button changes.
        /// </summary>
        [Serializable]
        internal sealed class PrivacyLinkColorUpdater<Key, NativeBitmapImage> : FSharpFunc<ButtonState, Unit>
        {
            internal PrivacyLinkColorUpdater(AboutSideWindow<Key, NativeBitmapImage> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AboutSideWindow<Key, NativeBitmapImage> @this;

            /// <summary>
            /// Only ButtonState tag 1 turns the link cyan; tag 0 and every other tag use dark gray.
            /// </summary>
            public override Unit Invoke(ButtonState state)
            {
                ((SubjectBase<Color>)this.@this.getTextBlock("privacyPolicyTextBlock").color).OnNext((state.Tag == 0) ? UIColors.darkGray : ((state.Tag == 1) ? UIColors.cyan : UIColors.darkGray));
                return null;
            }
        }

        /// <summary>
        /// Handles a click on the privacy-policy text; the mouse arguments are not read.
        /// </summary>
        [Serializable]
        internal sealed class PrivacyPolicyClickHandler<Key, NativeBitmapImage> : FSharpFunc<MouseArgs, Unit>
        {
            internal PrivacyPolicyClickHandler(AboutSideWindow<Key, NativeBitmapImage> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AboutSideWindow<Key, NativeBitmapImage> @this;

            public override Unit Invoke(MouseArgs args)
            {
                // The privacy page is opened through the pars.openURL callback, with the URL tagged by
                // a fixed referrer so these visits can be told apart from the social links.
                this.@this.pars.openURL.Invoke
                    (global::EpicPenCommonUtils.Utils.URLs.AddRefToURL
                        ("epicpen_client_about", "https://product.example/privacy"));
                return null;
            }
        }

        /// <summary>
        /// Sets the content container's margin whenever the side-of-screen flag changes.
        /// </summary>
        [Serializable]
        internal sealed class ContentMarginUpdater<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
        {
            internal ContentMarginUpdater(AboutSideWindow<Key, NativeBitmapImage> @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AboutSideWindow<Key, NativeBitmapImage> @this;

            /// <summary>
            /// The margin is 12 left and right and 0 top and bottom whatever showOnRight is, so
            /// both sides get identical padding.
            /// </summary>
            public override Unit Invoke(bool showOnRight)
            {
                ((SubjectBase<Tuple<double, double, double, double>>)CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(this.@this.aboutWindow).margin).OnNext(Tuple.Create<double, double, double, double>(12.0, 0.0, 12.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// One handler is created per social link, each capturing its own URL.
        /// </summary>
        [Serializable]
        internal sealed class SocialLinkClickHandler<Key, NativeBitmapImage> : FSharpFunc<MouseArgs, Unit>
        {
            internal SocialLinkClickHandler(AboutSideWindow<Key, NativeBitmapImage> @this, string url)
            {
                this.@this = @this;
                this.url = url;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AboutSideWindow<Key, NativeBitmapImage> @this;

            /// <summary>
            /// Target link for this handler, tagged with the social referrer before it is opened
            /// through pars.openURL.
            /// </summary>
            public string url;

            public override Unit Invoke(MouseArgs args)
            {
                this.@this.pars.openURL.Invoke
                    (global::EpicPenCommonUtils.Utils.URLs.AddRefToURL
                        ("epicpen_client_about_social", this.url));
                return null;
            }
        }

        /// <summary>
        /// Swaps a button's image between a default and an active bitmap, both captured at
        /// construction together with the element name.
        /// </summary>
        [Serializable]
        internal sealed class ButtonImageUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, ButtonState>, Unit>
        {
            internal ButtonImageUpdater(AboutSideWindow<Key, NativeBitmapImage> @this, string elemName, BitmapImage<NativeBitmapImage> DefaultImage, BitmapImage<NativeBitmapImage> ActiveImage)
            {
                this.@this = @this;
                this.elemName = elemName;
                this.DefaultImage = DefaultImage;
                this.ActiveImage = ActiveImage;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AboutSideWindow<Key, NativeBitmapImage> @this;

            public string elemName;

            public BitmapImage<NativeBitmapImage> DefaultImage;

            public BitmapImage<NativeBitmapImage> ActiveImage;

            public override Unit Invoke(Tuple<bool, ButtonState> tupledArg)
            {
                // The leading flag is accepted to fit the tuple shape of the caller but does not
                // affect the image.
                bool _ = tupledArg.Item1;
                ButtonState state = tupledArg.Item2;

                // The element is looked up by name on every call, so the current content object is
                // always the one updated.
                Content<Key, NativeBitmapImage> content =
                    this.@this.getContent.Invoke(this.elemName);

                // Content tag 1 is the image case, whose second item is the image subject;
                // ButtonState tag 1 selects ActiveImage and any other state selects DefaultImage.
                if (content.Tag == 1)
                {
                    BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> v =
                        ((Content<Key, NativeBitmapImage>.Image)content).Item2;

                    ((SubjectBase<FSharpOption<BitmapImage<NativeBitmapImage>>>)v).OnNext
                        (FSharpOption<BitmapImage<NativeBitmapImage>>.Some
                            ((state.Tag == 1) ? this.ActiveImage : this.DefaultImage));

                    return null;
                }

                // Naming an element that does not hold image content ends in a match failure
                // exception.
                throw new MatchFailureException
                    ("D:\\a\\1\\s\\EpicPenUI\\Windows\\AboutWindow.fs", 237, 22);
            }
        }

        /// <summary>
        /// Maps an element to a fade-in description for the UI animation layer rather than starting
        /// an animation itself.
        /// </summary>
        [Serializable]
        internal sealed class FadeInAnimationFactory<Key, NativeBitmapImage> : FSharpFunc<Container<Key, NativeBitmapImage>, Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>
        {
            [DebuggerNonUserCode]
            internal FadeInAnimationFactory()
            {
            }

            public override Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> Invoke(Container<Key, NativeBitmapImage> elem)
            {
                // Fields in order: the element, opacity as the animated property, optional start
                // value 0, target 1, an optional duration and a plain duration both 1000 ms,
                // linear easing, and a trailing option left as None.
                return new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(elem, AnimationType.Opacity, FSharpOption<double>.Some(0.0), 1.0, FSharpOption<TimeSpan>.Some(TimeSpan.FromMilliseconds(1000.0)), TimeSpan.FromMilliseconds(1000.0), AnimationEase.Linear, Tuple.Create<FSharpOption<FSharpFunc<Unit, Unit>>>(null));
            }

            /// <summary>
            /// One shared instance per pair of generic type arguments, created by the static
            /// constructor, since the factory has no fields.
            /// </summary>
            internal static readonly FadeInAnimationFactory<Key, NativeBitmapImage> Instance;

            static FadeInAnimationFactory()
            {
                Instance = new FadeInAnimationFactory<Key, NativeBitmapImage>();
            }
        }
    }
}
