using System;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;
using static CrossPlatformUI.EpicPenUIImplementationUtils;
using EpicPenCommonUtils;
using Utils = EpicPenCommonUtils.Utils;
using ViewModel;
using App.Settings;
using ButtonState = UIUtils.ButtonState;

namespace SideWindows
{
[Serializable]
public class SettingsSideWindow<NativeBitmapImage, Key> : SideWindowBase<Key, NativeBitmapImage>
{
internal FSharpList<Key> validHotKeys;

internal FSharpMap<string, Lang> langStringMap;

internal CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

public override void Reset(FSharpOption<object> _arg1)
{
// Reset and Close only toggle visibility. The content stays built, so reopening shows the same
// state.
getContentContainer<Key, NativeBitmapImage>(settingsWindow).visible.OnNext(true);
}

public override void Dispose()
{
}

public override void Close()
{
getContentContainer<Key, NativeBitmapImage>(settingsWindow).visible.OnNext(false);
}

public override Content<Key, NativeBitmapImage> SideWindow
{
get
{
  return settingsWindow;
}
}

public override double GetWidth()
{
// The alignmentGrid width must already be set. A None width throws here.
return getContainer.Invoke("alignmentGrid").width.Value.Value;
}

internal Content<Key, NativeBitmapImage> settingsWindow;

internal FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent;

internal FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

internal void langValueChanged(FSharpOption<string> value)
{
if (value != null)
{
var option = value;
var str = option.Value;
var newLang = langStringMap[str];
// Only publish when the language actually changes, so langSubject subscribers don't re-run for a
// repeated pick. The comparison uses F# structural equality. A None value is ignored, and a string
// missing from langStringMap throws KeyNotFoundException.
if (pars.langSubject.Value.Equals(newLang, LanguagePrimitives.GenericEqualityComparer))
{
}
else
{
pars.langSubject.OnNext(newLang);
return;
};
}
}

internal void setUpCheckBox(BehaviorSubject<bool> boolVal, bool flipVal, Container<Key, NativeBitmapImage> checkBoxContainer, BehaviorSubject<Content<Key, NativeBitmapImage>[]> checkBoxChildren, Container<Key, NativeBitmapImage> textBlockContainer, TextBlock textBlock, bool proOnly)
{
var container3 = createNewContainer<Key, NativeBitmapImage>();
var children3 = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
var strokePropertiesCopy1 = createStrokeProperties();
strokePropertiesCopy1.thickness.OnNext(1.0);
strokePropertiesCopy1.color.OnNext(Colors.black);
// Both diagonals share strokePropertiesCopy1, so the single visibility binding below shows or
// hides the whole cross at once. Points (3,3)-(15,15) and (15,3)-(3,15) draw an X centred at
// (9,9).
var shape1 = Shape.NewLine(strokePropertiesCopy1, new Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>(new BehaviorSubject<Point>(new Point(3.0, 3.0)), new BehaviorSubject<Point>(new Point(15.0, 15.0))));
addChild<Key, NativeBitmapImage>(children3, Content<Key, NativeBitmapImage>.NewContentShape(shape1, new Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>()));
var shape2 = Shape.NewLine(strokePropertiesCopy1, new Tuple<BehaviorSubject<Point>, BehaviorSubject<Point>>(new BehaviorSubject<Point>(new Point(15.0, 3.0)), new BehaviorSubject<Point>(new Point(3.0, 15.0))));
addChild<Key, NativeBitmapImage>(children3, Content<Key, NativeBitmapImage>.NewContentShape(shape2, new Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>()));
IDisposable disposable1 = bindContainerSize<Key, NativeBitmapImage>(checkBoxContainer, container3);
addChild<Key, NativeBitmapImage>(checkBoxChildren, Content<Key, NativeBitmapImage>.NewCanvas(container3, children3));
var visibleObservable = strokePropertiesCopy1.visible;
// boolVal drives the cross's visibility, with flipVal passed in to invert the mapping where
// needed.
disposable1 = Utils.robustSubscribe<bool>(new SettingsBindings.CheckedVisibilityToggle(flipVal, visibleObservable), boolVal);
var colorUpdater = new SettingsBindings.CheckBoxColorUpdater<NativeBitmapImage, Key>(checkBoxContainer, proOnly);
// Box and label feed one merged button-state stream, so hovering or pressing either recolours the
// box as a single control.
var cursorObservable = Observable.Merge<ButtonState>(UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(checkBoxContainer), UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(textBlockContainer));
// combineLatest emits nothing until isProSubject and the cursor stream have each produced a value.
disposable1 = Utils.robustSubscribe<Tuple<bool, ButtonState>>(colorUpdater, FSharp.Control.Reactive.ObservableModule.combineLatest<bool, ButtonState>(pars.isProSubject, cursorObservable));
var mouseUp = Observable.Merge<MouseArgs>(checkBoxContainer.mouseUp, textBlockContainer.mouseUp);
// Mouse-ups on box or label toggle boolVal only when they pass ProEnabledPredicate for this
// proOnly setting.
disposable1 = Utils.robustSubscribe<MouseArgs>(new SettingsBindings.BoolToggler(boolVal), FSharp.Control.Reactive.ObservableModule.filter<MouseArgs>(new SettingsBindings.ProEnabledPredicate<NativeBitmapImage, Key>(this, proOnly), mouseUp));
checkBoxContainer.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
textBlockContainer.cursor.OnNext(FSharpOption<Cursor>.Some(Cursor.Hand));
}

internal TextBlock getTextBlock(string str)
{
var content = getContent.Invoke(str);
// Only TextBlock content is accepted. Any other content kind under this name throws
// MatchFailureException.
switch (content.Tag)
{
  case (Content<Key, NativeBitmapImage>.Tags.TextBlock):
  {
  var textBlock = ((Content<Key, NativeBitmapImage>.TextBlock)content).Item2;
  return textBlock;
  }

  default:
  throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\SettingsWindow.fs", 351, 33);
};
}

internal Content<c, d> createProTag<c, d>(double topMargin, IObservable<bool> isPro)
{
var proTagContainer = createNewContainerAlt<c, d>();
proTagContainer.height.OnNext(FSharpOption<double>.Some(18.0));
var proTagChildren = new BehaviorSubject<Content<c, d>[]>(Array.Empty<Content<c, d>>());
var proTagBackgroundContainer = createNewContainerAlt<c, d>();
// The background rectangle copies the tag's height and width, so the magenta fill always covers
// the whole tag.
IDisposable disposable1 = Utils.robustSubscribe<FSharpOption<double>>(new SettingsBindings.OptionalDoubleSink(proTagBackgroundContainer.height), proTagContainer.height);
disposable1 = Utils.robustSubscribe<FSharpOption<double>>(new SettingsBindings.OptionalDoubleForwarder(proTagBackgroundContainer.width), proTagContainer.width);
proTagBackgroundContainer.background.OnNext(FSharpOption<Color>.Some(Colors.magenta));
addChild<c, d>(proTagChildren, Content<c, d>.NewRectangle(proTagBackgroundContainer, new BehaviorSubject<double>(4.0)));
var proTagTextContainer = createNewContainerAlt<c, d>();
proTagTextContainer.height.OnNext(FSharpOption<double>.Some(18.0));
var proTagTextBlock = createNewTextBlock();
disposable1 = Utils.robustSubscribe<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>(new SettingsBindings.ProOnlyTextUpdater(proTagTextBlock), UIUtils.langMap(pars.langSubject));
proTagTextBlock.color.OnNext(Colors.white);
proTagTextBlock.fontWeight.OnNext(FontWeight.Regular);
proTagTextBlock.textAlignment.OnNext(TextAlignment.Centre);
proTagTextBlock.verticalAlignment.OnNext(VerticalTextAlignment.Centre);
proTagTextBlock.fontStyle.OnNext(FontStyle.Italic);
disposable1 = Utils.robustSubscribe<bool>(new SettingsBindings.GridVisibilityUpdater<c, d>(proTagContainer), isPro);
// The tag is laid out from the text's measured size, using topMargin.
disposable1 = Utils.robustSubscribe<Tuple<double, double>>(new SettingsBindings.GridLayoutUpdater<c, d>(topMargin, proTagContainer, proTagTextContainer), proTagTextBlock.expectedSize);
addChild<c, d>(proTagChildren, Content<c, d>.NewTextBlock(proTagTextContainer, proTagTextBlock));
return Content<c, d>.NewGrid(proTagContainer, proTagChildren);
}

internal bool isValidHotKey(Key key)
{
// Linear scan of validHotKeys using KeyEqualityTest.
return ListModule.Exists<Key>(new SettingsBindings.KeyEqualityTest<Key>(key), validHotKeys);
}
}
}
