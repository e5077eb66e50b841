/*
 * Builds a white panel of debug rows and a window record around it, and returns both. The rows
 * come from a list of items, and DebugItemContentBuilder turns each one into content together with
 * its index. Most rows work both ways over the caller's subjects: a choice or a tick pushes a
 * value into a subject, and the same row watches that subject for its display.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;
using Unit = Microsoft.FSharp.Core.Unit;
using static CrossPlatformUI;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;

// createLangWindow: the language and debug window that the start-up module opens. Its rows are
// DebugWindowUIItem values drawn by DebugItemContentBuilder: the UI language, the toolbar scale,
// the pro, colour and ink flags, the licence and advert test actions and the peer state.
public static partial class LangWindow
{
    /// <summary>
    /// The toolbar scales offered; ScaleLabelLookup finds the current one among them.
    /// </summary>
    internal static readonly double[] uiScales = { 0.75, 1.0, 1.25, 1.5, 1.75, 2.0 };

    /// <summary>
    /// Checkbox handler that writes the tick into a subject. It returns null, which is the compiled
    /// F# unit value.
    /// </summary>
    [Serializable]
    internal sealed class BoolSubjectPusher : FSharpFunc<bool, Unit>
    {
        public BehaviorSubject<bool> subject;

        internal BoolSubjectPusher(BehaviorSubject<bool> subject)
        {
            this.subject = subject;
        }

        public override Unit Invoke(bool value)
        {
            subject.OnNext(value);
            return null;
        }
    }

    /// <summary>
    /// Formats a flag for a label; BoolLabel("Shift") with true gives "Shift: true".
    /// </summary>
    [Serializable]
    internal sealed class BoolLabel : FSharpFunc<bool, string>
    {
        public string name;

        internal BoolLabel(string name)
        {
            this.name = name;
        }

        public override string Invoke(bool value)
        {
            return name + ": " + (value ? "true" : "false");
        }
    }

    /// <summary>
    /// isProcessTrusted is called once, during creation, so its row shows the value at that moment
    /// and does not update.
    /// </summary>
    public static Tuple<Content<Key, NativeBitmapImage>, Window<Key>> createLangWindow<Key, NativeBitmapImage>(
        BehaviorSubject<ViewModel.Lang> lang,
        BehaviorSubject<bool> isPro,
        BehaviorSubject<double> uiScale,
        BehaviorSubject<bool> expandedColors,
        Subject<Unit> showAdvert,
        FSharpFunc<bool, Unit> activate,
        FSharpFunc<Unit, Unit> setNotLicenced,
        IObservable<bool> showAd,
        IObservable<string> peerChoiceState,
        FSharpFunc<Unit, Unit> choosePeer,
        BehaviorSubject<bool> inkVisible,
        BehaviorSubject<bool> isShiftKeyDown,
        FSharpFunc<Unit, bool> isProcessTrusted)
    {
        // The language list is the Lang union's cases, keyed by case name.
        FSharpList<Tuple<string, ViewModel.Lang>> langs = ListModule.OfArray(ArrayModule.Map(LangCaseMapper.Instance, FSharpType.GetUnionCases(typeof(ViewModel.Lang), null)));
        // langsMap is used in both directions for the combo. LangSelectionSetter turns a chosen
        // key back into a Lang, and LangKeyFinder maps each value of lang to its key for display.
        FSharpMap<string, ViewModel.Lang> langsMap = MapModule.OfList(langs);
        // The scale combo's entries are string pairs built from uiScales. The chosen text is
        // parsed back to a double by StringToDoubleParser before ScaleValuePusher receives it.
        FSharpList<Tuple<string, string>> scales = ListModule.Map(ScaleToStringPair.Instance, ListModule.OfArray(uiScales));
        // Row order follows list order. The isPro checkbox calls activate rather than writing
        // isPro, while its tick is drawn from isPro. The expandedColors and InkVisible boxes write
        // their own subjects through BoolSubjectPusher.
        FSharpList<DebugWindowUIItem> items = ListModule.OfArray(new[]
        {
            DebugWindowUIItem.NewLabel("Language"),
            DebugWindowUIItem.NewComboBox("Language", ListModule.Map(LangNameToPair.Instance, langs), new LangSelectionSetter(lang, langsMap), ObservableModule.map(new LangKeyFinder(langsMap), lang)),
            DebugWindowUIItem.NewLabel("Toolbar scale"),
            DebugWindowUIItem.NewComboBox("Toolbar scale", scales, new ScaleTextHandler(StringToDoubleParser.Instance, new ScaleValuePusher(uiScale)), ObservableModule.map(new ScaleLabelLookup(scales), uiScale)),
            DebugWindowUIItem.NewCheckBox("isPro", activate, isPro),
            DebugWindowUIItem.NewButton("Activate", new ActivateOnHandler(activate)),
            DebugWindowUIItem.NewButton("Deactivate", new ActivateOffHandler(activate)),
            DebugWindowUIItem.NewButton("Not licenced", setNotLicenced),
            DebugWindowUIItem.NewCheckBox("expandedColors", new BoolSubjectPusher(expandedColors), expandedColors),
            DebugWindowUIItem.NewCheckBox("InkVisible", new BoolSubjectPusher(inkVisible), inkVisible),
            DebugWindowUIItem.NewButton("Show advert", new UnitSubjectPusher(showAdvert)),
            DebugWindowUIItem.NewDynamicLabel(ObservableModule.map(new BoolLabel("showAd"), showAd)),
            DebugWindowUIItem.NewDynamicLabel(peerChoiceState),
            DebugWindowUIItem.NewButton("Choose peer", choosePeer),
            DebugWindowUIItem.NewDynamicLabel(ObservableModule.map(new BoolLabel("Shift"), isShiftKeyDown)),
            DebugWindowUIItem.NewLabel(new BoolLabel("Process trusted").Invoke(isProcessTrusted.Invoke(null))),
        });
        // MapIndexed hands DebugItemContentBuilder each item with its zero-based index.
        Content<Key, NativeBitmapImage>[] rows = ListModule.ToArray(ListModule.MapIndexed(DebugItemContentBuilder<Key, NativeBitmapImage>.Instance, items));
        Container<Key, NativeBitmapImage> panel = createNewContainer<Key, NativeBitmapImage>();
        panel.background.OnNext(FSharpOption<Color>.Some(Colors.white));
        panel.width.OnNext(FSharpOption<double>.Some(165.0));
        // Each row is 30 high, so the 16 items give 480.
        panel.height.OnNext(FSharpOption<double>.Some(rows.Length * 30.0));
        Content<Key, NativeBitmapImage> grid = Content<Key, NativeBitmapImage>.NewGrid(panel, new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(rows));

        // The window's size matches the panel: 165 wide by rows × 30 high. It starts not topmost,
        // titled "Language", with the Titlebar style, and both point functions are identity.
        var window = new Window<Key>(new Subject<Unit>(), new BehaviorSubject<TopMostMode>(TopMostMode.NotTopMost), new BehaviorSubject<bool>(false),
            new BehaviorSubject<Tuple<Point, FSharpOption<string>>>(new Tuple<Point, FSharpOption<string>>(zeroPoint, null)),
            new BehaviorSubject<double>(0.0), new BehaviorSubject<double>(0.0), new BehaviorSubject<bool>(false),
            new BehaviorSubject<double>(165.0), new BehaviorSubject<double>(rows.Length * 30.0), new BehaviorSubject<FSharpOption<Rectangle>>(null),
            new Subject<Unit>(), new Subject<Unit>(), new Subject<FSharpFunc<Unit, Unit>>(), new BehaviorSubject<bool>(true), new BehaviorSubject<bool>(true),
            new BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>>(null), new Subject<Unit>(), new Subject<Unit>(), new Subject<Unit>(),
            new BehaviorSubject<double>(1.0), new BehaviorSubject<string>("Language"), new BehaviorSubject<Style>(Style.Titlebar), new Subject<Unit>(),
            new Subject<Tuple<Key[], Key>>(), new Subject<Tuple<Key[], Key>>(), new BehaviorSubject<Tuple<Key[], Key[]>>(new Tuple<Key[], Key[]>(Array.Empty<Key>(), Array.Empty<Key>())),
            new BehaviorSubject<FSharpFunc<Point, Point>>(FSharpFunc<Point, Point>.FromConverter(p => p)), new BehaviorSubject<FSharpFunc<Point, Point>>(FSharpFunc<Point, Point>.FromConverter(p => p)));
        // The window content holds the panel grid in a BehaviorSubject and gets a new container of
        // its own.
        Content<Key, NativeBitmapImage> content = Content<Key, NativeBitmapImage>.NewWindow(createNewContainer<Key, NativeBitmapImage>(), new BehaviorSubject<Content<Key, NativeBitmapImage>>(grid), window);
        // The window record is also returned on its own, so the caller can drive its subjects
        // directly.
        return new Tuple<Content<Key, NativeBitmapImage>, Window<Key>>(content, window);
    }
}
