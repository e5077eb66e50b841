/*
 * A set of small F# function objects that the settings side window uses as callbacks. Most of them
 * take a value and push it, sometimes after a little arithmetic, into a BehaviorSubject or Subject
 * on a UI element (text, colour, margin, width, height, background), so whatever subscribes to
 * that reactive property sees the change. A few are pure helpers (negation, add seven, default
 * value, top offset), and the stateless ones share a static Instance. Three curried wrappers take
 * their arguments one at a time, subject then bool then observable. ColorPickerMouseHandler holds
 * the main logic: it reads the scroll offset, places the colour picker and routes the chosen
 * colour to a target subject.
 */
using ColorPickerControl;
using CrossPlatformUI;
using EpicPenCommonUtils;
using SideWindows;
using UIUtils;
using ViewModel;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
namespace ButtonBindings{
internal static partial class ButtonBindingHelpers{
internal sealed partial class ObservableTransform:FSharpFunc<IObservable<double>,IObservable<double>> {
[DebuggerNonUserCode]
internal ObservableTransform(FSharpFunc<IObservable<double>,IObservable<double>> clo2){
this.Transform=clo2;
}public override IObservable<double> Invoke(IObservable<double> arg20){
return this.Transform.Invoke(arg20);
}}
[Serializable]
internal sealed class BoolToObservableTransform:FSharpFunc<bool,FSharpFunc<IObservable<double>,IObservable<double>>> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public FSharpFunc<bool,FSharpFunc<IObservable<double>,IObservable<double>>> innerFunction;
[DebuggerNonUserCode]
internal BoolToObservableTransform(FSharpFunc<bool,FSharpFunc<IObservable<double>,IObservable<double>>> innerFunction){
this.innerFunction=innerFunction;
}public override FSharpFunc<IObservable<double>,IObservable<double>> Invoke(bool arg10){
FSharpFunc<IObservable<double>,IObservable<double>> a=this.innerFunction.Invoke(arg10);
return new ObservableTransform(a);
}}
[Serializable]
internal sealed class SubjectToBoolTransform:FSharpFunc<BehaviorSubject<double>,FSharpFunc<bool,FSharpFunc<IObservable<double>,IObservable<double>>>> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public FSharpFunc<IObservable<double>,FSharpFunc<bool,FSharpFunc<IObservable<double>,IObservable<double>>>> innerFunction;
[DebuggerNonUserCode]
internal SubjectToBoolTransform(FSharpFunc<IObservable<double>,FSharpFunc<bool,FSharpFunc<IObservable<double>,IObservable<double>>>> innerFunction){
this.innerFunction=innerFunction;
}public override FSharpFunc<bool,FSharpFunc<IObservable<double>,IObservable<double>>> Invoke(BehaviorSubject<double> arg00){
FSharpFunc<bool,FSharpFunc<IObservable<double>,IObservable<double>>> a=this.innerFunction.Invoke(arg00);
return new BoolToObservableTransform(a);
}}
[Serializable]
internal sealed class BackgroundColorPusher<NativeBitmapImage,Key>:FSharpFunc<Color,Unit> {
public Container<Key,NativeBitmapImage> grid;
[DebuggerNonUserCode]
internal BackgroundColorPusher(Container<Key,NativeBitmapImage> grid){
this.grid=grid;
}public override Unit Invoke(Color col){
// The colour is wrapped in Some because the background subject holds an optional colour.
this.grid.background.OnNext(FSharpOption<Color>.Some(col));
// F# represents the unit value as null at runtime, so every Unit-returning Invoke here ends this
// way.
return null;
}}
[Serializable]
internal sealed class BoolNegation:FSharpFunc<bool,bool> {
[DebuggerNonUserCode]
internal BoolNegation(){ }
public override bool Invoke(bool value){
// Maps true to false and false to true; it holds no state, so the single Instance can be shared.
return value==false;}
internal static readonly BoolNegation Instance;
static BoolNegation(){ 
Instance=new BoolNegation();
}}
[Serializable]
internal sealed class BoolSubjectPusher:FSharpFunc<bool,Unit> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public BehaviorSubject<bool> objectArg;
[DebuggerNonUserCode]
internal BoolSubjectPusher(BehaviorSubject<bool> objectArg){
this.objectArg=objectArg;
}public override Unit Invoke(bool arg00){
// Because the target is a BehaviorSubject, the last pushed value is also replayed to later
// subscribers.
this.objectArg.OnNext(arg00);
return null;
}}
[Serializable]
internal sealed class ComposedBoolAction:FSharpFunc<bool,Unit> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public FSharpFunc<bool,bool> func1;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public FSharpFunc<bool,Unit> func2;
[DebuggerNonUserCode]
internal ComposedBoolAction(FSharpFunc<bool,bool> func1,FSharpFunc<bool,Unit> func2){
this.func1=func1;
this.func2=func2;
}public override Unit Invoke(bool x){
// Applies func1 first and passes its result to func2; for example, with BoolNegation as func1 and
// a subject pusher as func2, an input of true pushes false.
return this.func2.Invoke(this.func1.Invoke(x));
}}
[Serializable]
internal sealed class OffsetRefSetter:FSharpFunc<double,Unit> {
public FSharpRef<double> offsetAcuRef;
[DebuggerNonUserCode]
internal OffsetRefSetter(FSharpRef<double> offsetAcuRef){
this.offsetAcuRef=offsetAcuRef;
}public override Unit Invoke(double o){
// Overwrites the ref cell's contents, so readers of the same cell see only the latest offset.
Operators.op_ColonEquals(this.offsetAcuRef,o);
return null;
}}
[Serializable]
internal sealed class TextBlockMarginSetter<NativeBitmapImage,Key>:FSharpFunc<Tuple<double,double>,Unit> {
public Container<Key,NativeBitmapImage> tbContainer;
[DebuggerNonUserCode]
internal TextBlockMarginSetter(Container<Key,NativeBitmapImage> tbContainer){
this.tbContainer=tbContainer;
}public override Unit Invoke(Tuple<double,double> tupledArg){
double a=tupledArg.Item1;
double b=tupledArg.Item2;
// Only the height b is used and the width is ignored. The second component centres a height-b item
// in 18 units and is floored: b=14 gives floor(4/2)=2, and b=20 gives -1.
this.tbContainer.margin.OnNext(new Tuple<double,double,double,double>(36d,Math.Floor((18d-b)/2d),0d,0d));
return null;
}}
[Serializable]
internal sealed class TextBlockColorSetter:FSharpFunc<bool,Unit> {
public TextBlock textBlock2;
[DebuggerNonUserCode]
internal TextBlockColorSetter(TextBlock textBlock2){
this.textBlock2=textBlock2;
}public override Unit Invoke(bool isPro){
BehaviorSubject<Color> a=this.textBlock2.color;
Color b;
// Black for true, dark gray for false.
if(isPro)
{b=CrossPlatformUI.Colors.black;
}else{
b=CrossPlatformUI.Colors.darkGray;
}a.OnNext(b);
return null;
}}
[Serializable]
internal sealed class SettingsFlagPredicate<NativeBitmapImage,Key>:FSharpFunc<MouseArgs,bool> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public SettingsSideWindow<NativeBitmapImage,Key> @this;
public override bool Invoke(MouseArgs _arg10){
// The mouse arguments are ignored and the flag's Value is read when the event fires, not when this
// object is built.
return this.@this.pars.ake.Value;
}}
[Serializable]
internal sealed class ColorSubjectPusher:FSharpFunc<Color,Unit> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public BehaviorSubject<Color> objectArg;
[DebuggerNonUserCode]
internal ColorSubjectPusher(BehaviorSubject<Color> objectArg){
this.objectArg=objectArg;
}public override Unit Invoke(Color arg00){
this.objectArg.OnNext(arg00);
return null;
}}
[Serializable]
internal sealed class ColorPickerMouseHandler<NativeBitmapImage,Key>:FSharpFunc<MouseArgs,Unit> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public SettingsSideWindow<NativeBitmapImage,Key> @this;
public BehaviorSubject<double> colorPickerTopMargin;
public BehaviorSubject<double> colorPickerArrorVerticalOffset;
public FSharpRef<FSharpFunc<Color,Unit>> colorPickerColorSetter;
public ColourPickerController<Key,NativeBitmapImage> picker;
public BehaviorSubject<Color> color;
public FSharpRef<double> offsetAcuRef;
public override Unit Invoke(MouseArgs _arg11){
double a;
// The content registered as "scrollViewer" must be the ScrollViewer case (Tag 6); any other case
// throws MatchFailureException.
Content<Key,NativeBitmapImage> b=this.@this.getContent.Invoke("scrollViewer");
Content<Key,NativeBitmapImage>.ScrollViewer c;
ScrollViewer d;
ScrollViewer h;
if(b.Tag==6)
{c=(Content<Key,NativeBitmapImage>.ScrollViewer)b;
d=c.Item3;
h=d;
}else{
throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\SettingsWindow.fs",601,35);
}a=h.scrollOffset.Value;
// Expected picker position relative to the visible area: the accumulated offset minus the current
// scroll minus 166. For example, an offset of 500 and a scroll of 100 give 234.
double e=Operators.op_Dereference(this.offsetAcuRef)-a-166d;
Utils.trace(ExtraTopLevelOperators.PrintFormatToString<string>(new PrintfFormat
<
string,
Unit,
string,
string,
double
>("colorPickerExpectedVerticalOffset: %P()",new object[]{e},null)));
// f is the correction that keeps the picker top (e+f) inside [37,200]. For e=234: min(0,-34)=-34
// and max(-34,-197)=-34, so the top is 200. For e=10: min(0,190)=0 and max(0,27)=27, so the top is
// 37. For e between 37 and 200, f is 0.
double f=Math.Max(Math.Min(0d,200d-e),37d-e);
this.colorPickerTopMargin.OnNext(e+f);
// The arrow moves opposite to the correction, so it still points at the unclamped spot: e=234
// gives 257, e=10 gives 196, and an unclamped e gives 223.
this.colorPickerArrorVerticalOffset.OnNext(223d-f);
// The colour setter is redirected to this row's colour subject before the picker functions run, so
// a colour chosen next reaches this row.
Operators.op_ColonEquals(this.colorPickerColorSetter,new ColorSubjectPusher(this.color));
this.picker.ayn.Invoke(null);
return this.picker.aym.Invoke(null);
}}
[Serializable]
internal sealed class ChildAdder<NativeBitmapImage,Key>:FSharpFunc<Content<Key,NativeBitmapImage>,Unit> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public BehaviorSubject<Content<Key,NativeBitmapImage>[]> children;
[DebuggerNonUserCode]
internal ChildAdder(BehaviorSubject<Content<Key,NativeBitmapImage>[]> children){
this.children=children;
}public override Unit Invoke(Content<Key,NativeBitmapImage> child){
// Delegates to CrossPlatformUI.addChild, which updates the array held in the children subject.
CrossPlatformUI.addChild(this.children,child);
return null;
}}
[Serializable]
internal sealed class LocalizedTextSetter:FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Unit> {
public FSharpList<Tuple<Lang,string>> text;
public TextBlock textBlock;
[DebuggerNonUserCode]
internal LocalizedTextSetter(FSharpList<Tuple<Lang,string>> text,TextBlock textBlock){
this.text=text;
this.textBlock=textBlock;
}public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang,string>>,string> getString){
// Each call resolves the stored language/string pairs through the lookup it is given, so calling
// it again with a new lookup replaces the text.
this.textBlock.text.OnNext(getString.Invoke(this.text));
return null;
}}
[Serializable]
internal sealed class GridTopMarginSetter<NativeBitmapImage,Key>:FSharpFunc<double,Unit> {
public Container<Key,NativeBitmapImage> grid;
[DebuggerNonUserCode]
internal GridTopMarginSetter(Container<Key,NativeBitmapImage> grid){
this.grid=grid;
}public override Unit Invoke(double top){
// Only the second margin component varies; the others stay fixed at 12, 0 and 7.
this.grid.margin.OnNext(new Tuple<double,double,double,double>(12d,top,0d,7d));
return null;
}}
[Serializable]
internal sealed class BoolSubjectNotifier:FSharpFunc<bool,Unit> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public BehaviorSubject<bool> objectArg;
[DebuggerNonUserCode]
internal BoolSubjectNotifier(BehaviorSubject<bool> objectArg){
this.objectArg=objectArg;
}public override Unit Invoke(bool arg00){
// Same behaviour as BoolSubjectPusher: each bool is forwarded to the subject.
this.objectArg.OnNext(arg00);
return null;
}}
[Serializable]
internal sealed class TopOffsetAdjuster:FSharpFunc<Tuple<bool,double>,double> {
[DebuggerNonUserCode]
internal TopOffsetAdjuster(){ }
public override double Invoke(Tuple<bool,double> tupledArg){
bool a=tupledArg.Item1;
double b=tupledArg.Item2;
double c;
if(a){
// When the flag is set, 29 (22+7) is added: (true, 10) gives 39 and (false, 10) gives 10.
c=b+(22d+7d);
}else{
c=b;
}return c;
}
internal static readonly TopOffsetAdjuster Instance;
static TopOffsetAdjuster(){ 
Instance=new TopOffsetAdjuster();
}}
[Serializable]
internal sealed class MaxWidthSetter:FSharpFunc<FSharpOption<double>,Unit> {
public TextBlock textBlock;
[DebuggerNonUserCode]
internal MaxWidthSetter(TextBlock textBlock){
this.textBlock=textBlock;
}public override Unit Invoke(FSharpOption<double> w){
// The option is passed through unchanged, including None.
this.textBlock.maxWidth.OnNext(w);
return null;
}}
[Serializable]
internal sealed class TextBlockHeightSetter<NativeBitmapImage,Key>:FSharpFunc<Tuple<double,double>,Unit> {
public Container<Key,NativeBitmapImage> textBlockContainer;
[DebuggerNonUserCode]
internal TextBlockHeightSetter(Container<Key,NativeBitmapImage> textBlockContainer){
this.textBlockContainer=textBlockContainer;
}public override Unit Invoke(Tuple<double,double> tupledArg){
double a=tupledArg.Item1;
double b=tupledArg.Item2;
// Only the height b is used; the container height becomes Some b and the width a is ignored.
this.textBlockContainer.height.OnNext(FSharpOption<double>.Some(b));
return null;
}}
[Serializable]
internal sealed class LocalizedTextBinder:FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Unit> {
public FSharpList<Tuple<Lang,string>> text;
public TextBlock textBlock;
[DebuggerNonUserCode]
internal LocalizedTextBinder(FSharpList<Tuple<Lang,string>> text,TextBlock textBlock){
this.text=text;
this.textBlock=textBlock;
}public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang,string>>,string> getString){
// Same behaviour as LocalizedTextSetter, applied to its own text list and text block.
this.textBlock.text.OnNext(getString.Invoke(this.text));
return null;
}}
[Serializable]
internal sealed class TextBlockMarginTopSetter<NativeBitmapImage,Key>:FSharpFunc<double,Unit> {
public Container<Key,NativeBitmapImage> textBlockContainer;
[DebuggerNonUserCode]
internal TextBlockMarginTopSetter(Container<Key,NativeBitmapImage> textBlockContainer){
this.textBlockContainer=textBlockContainer;
}public override Unit Invoke(double top){
// Same margin layout as GridTopMarginSetter, applied to the text block container.
this.textBlockContainer.margin.OnNext(new Tuple<double,double,double,double>(12d,top,0d,7d));
return null;
}}
[Serializable]
internal sealed class DefaultValueSelector:FSharpFunc<FSharpOption<double>,double> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public double value;
[DebuggerNonUserCode]
internal DefaultValueSelector(double value){
this.value=value;
}public override double Invoke(FSharpOption<double> option){
// Returns the option's contents, or the stored fallback for None: with a fallback of 5, None gives
// 5 and Some 3 gives 3.
return OptionModule.DefaultValue<double>(this.value,option);
}}
[Serializable]
internal sealed class AddSevenFunction:FSharpFunc<double,double> {
[DebuggerNonUserCode]
internal AddSevenFunction(){ }
public override double Invoke(double a){
// Stateless, shared through Instance; 10 gives 17.
return a+7d;
}
internal static readonly AddSevenFunction Instance;
static AddSevenFunction(){ 
Instance=new AddSevenFunction();
}}
[Serializable]
internal sealed class ButtonTextSetter:FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang,string>>,string>,Unit> {
public FSharpList<Tuple<Lang,string>> buttonText;
public TextBlock textBlock;
[DebuggerNonUserCode]
internal ButtonTextSetter(FSharpList<Tuple<Lang,string>> buttonText,TextBlock textBlock){
this.buttonText=buttonText;
this.textBlock=textBlock;
}public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang,string>>,string> getString){
// Resolves the button's language/string pairs with the given lookup and pushes the result as the
// text block's text.
this.textBlock.text.OnNext(getString.Invoke(this.buttonText));
return null;
}}
[Serializable]
internal sealed class ButtonLayoutUpdater<NativeBitmapImage,Key>:FSharpFunc<Tuple<double,double>,Unit> {
public Container<Key,NativeBitmapImage> buttonGrid;
public Container<Key,NativeBitmapImage> textBlockContainer;
[DebuggerNonUserCode]
internal ButtonLayoutUpdater(Container<Key,NativeBitmapImage> buttonGrid,Container<Key,NativeBitmapImage> textBlockContainer){
this.buttonGrid=buttonGrid;
this.textBlockContainer=textBlockContainer;
}public override Unit Invoke(Tuple<double,double> tupledArg){
double a=tupledArg.Item1;
double b=tupledArg.Item2;
// a and b are the measured text width and height. With a=100 and b=16: c=102, the button is 150 by
// 20, and the text container is 102 by 24 with margin (24,2,0,0).
double c=a+2d;
this.textBlockContainer.margin.OnNext(new Tuple<double,double,double,double>(24d,2d,0d,0d));
this.buttonGrid.width.OnNext(FSharpOption<double>.Some(c+48d));
this.buttonGrid.height.OnNext(FSharpOption<double>.Some(b+4d));
this.textBlockContainer.width.OnNext(FSharpOption<double>.Some(c+0d));
this.textBlockContainer.height.OnNext(FSharpOption<double>.Some(b+8d));
return null;
}}
[Serializable]
internal sealed class UnitSubjectNotifier:FSharpFunc<Unit,Unit> {
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
public Subject<Unit> objectArg;
[DebuggerNonUserCode]
internal UnitSubjectNotifier(Subject<Unit> objectArg){
this.objectArg=objectArg;
}public override Unit Invoke(Unit arg00){
// A plain Subject does not replay, so only observers subscribed at this moment receive the signal.
this.objectArg.OnNext(arg00);
return null;
}}
[Serializable]
internal sealed partial class ButtonStateInitializer<NativeBitmapImage,Key>:FSharpFunc<Tuple<Container<Key,NativeBitmapImage>,BehaviorSubject<bool>,FSharpFunc<Unit,Unit>>,Tuple<Tuple<Container<Key,NativeBitmapImage>,BehaviorSubject<bool>,FSharpFunc<Unit,Unit>>,BehaviorSubject<ButtonState>>> {
[DebuggerNonUserCode]
internal ButtonStateInitializer(){ }}}}
