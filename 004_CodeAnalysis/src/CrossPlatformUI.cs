/*
 * Builds a text box content item from a reader node's attribute map. Each style property gets its
 * own BehaviorSubject, seeded from a named attribute (parsed where needed) or from a default when
 * the attribute is missing. Layout and editing state such as width, position, caret, focus and the
 * index-to-location mapping starts empty or at zero. All subjects go to the TextBox constructor,
 * and the result is wrapped with the given container.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

using static Microsoft.FSharp.Collections.MapModule;
using System.Reactive.Subjects;

public static partial class CrossPlatformUI {
    internal static FSharpOption<Content<Key, NativeBitmapImage>> ReadTextBox<Key, NativeBitmapImage>(ReaderNode node, Container<Key, NativeBitmapImage> container, Unit unitVar) {
        // TryFind gives a null option for a missing key, so `?.Value` becomes null and the value
        // falls back to the empty string.
        BehaviorSubject<string> text = new BehaviorSubject<string>(TryFind("Text", node.Attributes)?.Value ?? "");
        BehaviorSubject<string> fontFamily = new BehaviorSubject<string>(TryFind("FontFamily", node.Attributes)?.Value ?? "");
        // A present FontWeight goes through ParseFontWeight with no fallback; only a missing
        // attribute yields Regular.
        BehaviorSubject<FontWeight> fontWeight = new BehaviorSubject<FontWeight>(TryFind("FontWeight", node.Attributes) is var fw && fw != null ? ParseFontWeight(fw.Value) : FontWeight.Regular);
        // Falls back to 12.0 both when FontSize is absent and when ParseDouble yields no value for it.
        BehaviorSubject<double> fontSize = new BehaviorSubject<double>(TryFind("FontSize", node.Attributes) is var fs && fs != null && ParseDouble(fs.Value) is var fsVal && fsVal != null ? fsVal.Value : 12.0);
        // Black is used both when Foreground is absent and when ParseColor returns no value.
        BehaviorSubject<Color> color = new BehaviorSubject<Color>(TryFind("Foreground", node.Attributes) is var fg && fg != null && ParseColor(fg.Value) is var fgVal && fgVal != null ? fgVal.Value : Colors.black);
        BehaviorSubject<TextAlignment> textAlignment = new BehaviorSubject<TextAlignment>(TryFind("TextAlignment", node.Attributes) is var ta && ta != null ? ParseTextAlignment(ta.Value) : TextAlignment.Left);
        // The match is exact and case-sensitive, so "Wrap" gives true while "wrap" or "NoWrap"
        // gives false.
        BehaviorSubject<bool> textWrapping = new BehaviorSubject<bool>(TryFind("TextWrapping", node.Attributes) is var tw && tw != null ? string.Equals(tw.Value, "Wrap") : false);
        // A null option means width and caret position start with no value.
        BehaviorSubject<FSharpOption<double>> width = new BehaviorSubject<FSharpOption<double>>(null);
        BehaviorSubject<Tuple<double, double>> position = new BehaviorSubject<Tuple<double, double>>(Tuple.Create(0.0, 0.0));
        BehaviorSubject<VerticalTextAlignment> valign = new BehaviorSubject<VerticalTextAlignment>(TryFind("VerticalTextAlignment", node.Attributes) is var vta && vta != null ? ParseVerticalTextAlignment(vta.Value) : VerticalTextAlignment.Centre);
        BehaviorSubject<FSharpOption<Tuple<int, int>>> caretPosition = new BehaviorSubject<FSharpOption<Tuple<int, int>>>(null);
        BehaviorSubject<bool> focused = new BehaviorSubject<bool>(false);
        // A plain Subject holds no current value, so subscribers only see layout signals sent
        // after they subscribe.
        Subject<Unit> reprocessLayout = new Subject<Unit>();
        // Placeholder mapping that sends every character index to a zero rectangle until a real
        // one is pushed.
        BehaviorSubject<FSharpFunc<int, Tuple<double, double, double, double>>> indexToLocation = new BehaviorSubject<FSharpFunc<int, Tuple<double, double, double, double>>>(FSharpFunc<int, Tuple<double, double, double, double>>.FromConverter(li => Tuple.Create(0.0, 0.0, 0.0, 0.0)));
        var textBox = new TextBox(fontFamily, fontWeight, fontSize, color, textAlignment, valign, textWrapping, width, position, caretPosition, focused, reprocessLayout, indexToLocation, text, new BehaviorSubject<bool>(true), new BehaviorSubject<bool>(true));
        // This is the only return path, so the result is always Some.
        return FSharpOption<Content<Key, NativeBitmapImage>>.Some(Content<Key, NativeBitmapImage>.NewTextBox(container, textBox));
    }
}
