/*
 * Builds and starts a WPF toolbar window whose layout is loaded at run time from
 * ToolbarWindow.xaml through FsXaml. ToolBarWindow exposes each named XAML element as a typed
 * property that looks the element up by name. createWindow ties that window to four view models,
 * two click subjects, a scale subject and a list ref cell, and main hands the window to an
 * application's Run loop. State shared between handlers lives in the F# ref cells and Rx subjects
 * created in createWindow and passed into the handlers it registers, so that state outlives the
 * call. aiu re-shows updateGrid with a slide-and-fade animation and swaps its click subscription
 * each time it runs.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Reflection;

  public static partial class EpicPenUI{

    /// <summary>
    /// A window whose content is injected from ToolbarWindow.xaml during construction. The
    /// properties below are thin typed lookups by XAML name, and no element reference is kept in a
    /// field, so every read calls FsXaml.MemberAccessor.GetNamedMember again. Renaming or retyping
    /// an element in the XAML means changing the matching string and type argument here as well.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Window defined in ToolbarWindow.xaml")]
    public class ToolBarWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector{
    /// <summary>
    /// Becomes true on the first InitializeComponent call, so the XAML is injected at most once per
    /// instance even if the interface method is invoked again later.
    /// </summary>
    private bool __components_initialized;
    public ToolBarWindow () {
        // InitializeComponent is implemented explicitly, so it is reached through an interface
        // cast. The named elements come from the injected XAML, so read the properties below only
        // after construction has finished.
        var _this = this;
        ((System.Windows.Markup.IComponentConnector)_this).InitializeComponent();
    }
    /// Gets the TextBlock named menuQuitTextBlock
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuQuitTextBlock")]
    public System.Windows.Controls.TextBlock menuQuitTextBlock {
            get {
        var _this = this;
        // Each read repeats the lookup with this literal name, which has to equal the element's
        // name in ToolbarWindow.xaml character for character.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuQuitTextBlock");
      }
    }
    /// Gets the TextBlock named menuUpgradeTextBlock
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuUpgradeTextBlock")]
    public System.Windows.Controls.TextBlock menuUpgradeTextBlock {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuUpgradeTextBlock");
      }
    }
    /// Gets the TextBlock named menuSettingsTextBlock
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuSettingsTextBlock")]
    public System.Windows.Controls.TextBlock menuSettingsTextBlock {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuSettingsTextBlock");
      }
    }
    /// Gets the TextBlock named menuHelpTextBlock
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuHelpTextBlock")]
    public System.Windows.Controls.TextBlock menuHelpTextBlock {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuHelpTextBlock");
      }
    }
    /// Gets the TextBlock named menuAboutTextBlock
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuAboutTextBlock")]
    public System.Windows.Controls.TextBlock menuAboutTextBlock {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuAboutTextBlock");
      }
    }
    /// Gets the StackPanel named menuStackPanel
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the StackPanel named menuStackPanel")]
    public System.Windows.Controls.StackPanel menuStackPanel {
            get {
        var _this = this;
        // The plain menu elements and the BG-suffixed ones further down are separate named
        // elements, each fetched independently with its own string.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.StackPanel>(_this, "menuStackPanel");
      }
    }
    /// Gets the TextBlock named menuQuitTextBlockBG
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuQuitTextBlockBG")]
    public System.Windows.Controls.TextBlock menuQuitTextBlockBG {
            get {
        var _this = this;
        // First of the BG-suffixed set, which mirrors the five menu TextBlocks and their
        // StackPanel under distinct names.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuQuitTextBlockBG");
      }
    }
    /// Gets the TextBlock named menuUpgradeTextBlockBG
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuUpgradeTextBlockBG")]
    public System.Windows.Controls.TextBlock menuUpgradeTextBlockBG {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuUpgradeTextBlockBG");
      }
    }
    /// Gets the TextBlock named menuSettingsTextBlockBG
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuSettingsTextBlockBG")]
    public System.Windows.Controls.TextBlock menuSettingsTextBlockBG {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuSettingsTextBlockBG");
      }
    }
    /// Gets the TextBlock named menuHelpTextBlockBG
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuHelpTextBlockBG")]
    public System.Windows.Controls.TextBlock menuHelpTextBlockBG {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuHelpTextBlockBG");
      }
    }
    /// Gets the TextBlock named menuAboutTextBlockBG
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named menuAboutTextBlockBG")]
    public System.Windows.Controls.TextBlock menuAboutTextBlockBG {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "menuAboutTextBlockBG");
      }
    }
    /// Gets the StackPanel named menuStackPanelBG
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the StackPanel named menuStackPanelBG")]
    public System.Windows.Controls.StackPanel menuStackPanelBG {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.StackPanel>(_this, "menuStackPanelBG");
      }
    }
    /// Gets the Grid named slidingMenuGrid
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named slidingMenuGrid")]
    public System.Windows.Controls.Grid slidingMenuGrid {
            get {
        var _this = this;
        // The menu grids are looked up the same way as the smaller elements, so changing their
        // nesting in the XAML does not affect these getters as long as the names stay the same.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "slidingMenuGrid");
      }
    }
    /// Gets the Grid named rightMenuGrid
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named rightMenuGrid")]
    public System.Windows.Controls.Grid rightMenuGrid {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "rightMenuGrid");
      }
    }
    /// Gets the Grid named leftMenuGrid
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named leftMenuGrid")]
    public System.Windows.Controls.Grid leftMenuGrid {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "leftMenuGrid");
      }
    }
    /// Gets the Grid named menuGrid
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named menuGrid")]
    public System.Windows.Controls.Grid menuGrid {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "menuGrid");
      }
    }
    /// Gets the Grid named windowContainer
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named windowContainer")]
    public System.Windows.Controls.Grid windowContainer {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "windowContainer");
      }
    }
    /// Gets the Image named eyeImage
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Image named eyeImage")]
    public System.Windows.Controls.Image eyeImage {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(_this, "eyeImage");
      }
    }
    /// Gets the Grid named eyeButton
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named eyeButton")]
    public System.Windows.Controls.Grid eyeButton {
            get {
        var _this = this;
        // Typed as Grid despite the name, so button members such as a Click event are not
        // available on it, and input has to be handled through the Grid's own mouse events.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "eyeButton");
      }
    }
    /// Gets the Path named logoPath
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Path named logoPath")]
    public System.Windows.Shapes.Path logoPath {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(_this, "logoPath");
      }
    }
    /// Gets the Canvas named Layer_1
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Canvas named Layer_1")]
    public System.Windows.Controls.Canvas Layer_1 {
            get {
        var _this = this;
        // The underscore is part of the XAML element name and has to stay, because the lookup
        // string must match exactly.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Canvas>(_this, "Layer_1");
      }
    }
    /// Gets the Image named logoImage
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Image named logoImage")]
    public System.Windows.Controls.Image logoImage {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(_this, "logoImage");
      }
    }
    /// Gets the Ellipse named logoEllipse
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Ellipse named logoEllipse")]
    public System.Windows.Shapes.Ellipse logoEllipse {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Ellipse>(_this, "logoEllipse");
      }
    }
    /// Gets the Grid named translatingGrid1Children
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named translatingGrid1Children")]
    public System.Windows.Controls.Grid translatingGrid1Children {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "translatingGrid1Children");
      }
    }
    /// Gets the Polygon named colorPicketRightTriangle
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Polygon named colorPicketRightTriangle")]
    public System.Windows.Shapes.Polygon colorPicketRightTriangle {
            get {
        var _this = this;
        // The spelling "Picket" is part of the lookup string and has to match the XAML name as
        // written, so a spelling change here alone would break the lookup.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Polygon>(_this, "colorPicketRightTriangle");
      }
    }
    /// Gets the Rectangle named currentColorRect
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Rectangle named currentColorRect")]
    public System.Windows.Shapes.Rectangle currentColorRect {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Rectangle>(_this, "currentColorRect");
      }
    }
    /// Gets the Rectangle named palletButton4
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Rectangle named palletButton4")]
    public System.Windows.Shapes.Rectangle palletButton4 {
            // The palette rectangles are declared in the order 4, 3, 2, 1, 6, 5. Declaration order
            // has no effect, because each one is found only by its own name.
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Rectangle>(_this, "palletButton4");
      }
    }
    /// Gets the Rectangle named palletButton3
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Rectangle named palletButton3")]
    public System.Windows.Shapes.Rectangle palletButton3 {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Rectangle>(_this, "palletButton3");
      }
    }
    /// Gets the Rectangle named palletButton2
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Rectangle named palletButton2")]
    public System.Windows.Shapes.Rectangle palletButton2 {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Rectangle>(_this, "palletButton2");
      }
    }
    /// Gets the Rectangle named palletButton1
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Rectangle named palletButton1")]
    public System.Windows.Shapes.Rectangle palletButton1 {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Rectangle>(_this, "palletButton1");
      }
    }
    /// Gets the Rectangle named palletButton6
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Rectangle named palletButton6")]
    public System.Windows.Shapes.Rectangle palletButton6 {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Rectangle>(_this, "palletButton6");
      }
    }
    /// Gets the Rectangle named palletButton5
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Rectangle named palletButton5")]
    public System.Windows.Shapes.Rectangle palletButton5 {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Rectangle>(_this, "palletButton5");
      }
    }
    /// Gets the Grid named colorsGrid
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named colorsGrid")]
    public System.Windows.Controls.Grid colorsGrid {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "colorsGrid");
      }
    }
    /// Gets the Border named toolbarBlackBG
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Border named toolbarBlackBG")]
    public System.Windows.Controls.Border toolbarBlackBG {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(_this, "toolbarBlackBG");
      }
    }
    /// Gets the Grid named translatingGrid1
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named translatingGrid1")]
    public System.Windows.Controls.Grid translatingGrid1 {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "translatingGrid1");
      }
    }
    /// Gets the Grid named rollOutContainer1
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named rollOutContainer1")]
    public System.Windows.Controls.Grid rollOutContainer1 {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "rollOutContainer1");
      }
    }
    /// Gets the Polygon named updateRightArrowPolygon
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Polygon named updateRightArrowPolygon")]
    public System.Windows.Shapes.Polygon updateRightArrowPolygon {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Polygon>(_this, "updateRightArrowPolygon");
      }
    }
    /// Gets the Polygon named updateLeftArrowPolygon
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Polygon named updateLeftArrowPolygon")]
    public System.Windows.Shapes.Polygon updateLeftArrowPolygon {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Polygon>(_this, "updateLeftArrowPolygon");
      }
    }
    /// Gets the TextBlock named ignoreTextBlock
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named ignoreTextBlock")]
    public System.Windows.Controls.TextBlock ignoreTextBlock {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "ignoreTextBlock");
      }
    }
    /// Gets the TextBlock named clickToDownloadTextBlock
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named clickToDownloadTextBlock")]
    public System.Windows.Controls.TextBlock clickToDownloadTextBlock {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "clickToDownloadTextBlock");
      }
    }
    /// Gets the TextBlock named updateAvailableTextBlock
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named updateAvailableTextBlock")]
    public System.Windows.Controls.TextBlock updateAvailableTextBlock {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(_this, "updateAvailableTextBlock");
      }
    }
    /// Gets the Grid named updateGrid
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named updateGrid")]
    public System.Windows.Controls.Grid updateGrid {
            // aiu reads this property several times per call, and each read resolves the same
            // element again by name.
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "updateGrid");
      }
    }
    /// Gets the Image named BottomShadow
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Image named BottomShadow")]
    public System.Windows.Controls.Image BottomShadow {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(_this, "BottomShadow");
      }
    }
    /// Gets the Image named middleShadow
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Image named middleShadow")]
    public System.Windows.Controls.Image middleShadow {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(_this, "middleShadow");
      }
    }
    /// Gets the RowDefinition named showdowMiddleRow
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the RowDefinition named showdowMiddleRow")]
    public System.Windows.Controls.RowDefinition showdowMiddleRow {
            get {
        var _this = this;
        // A RowDefinition is not a UIElement, but because it is named in the XAML it is fetched
        // through the same generic lookup. The misspelled name has to stay as it is.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.RowDefinition>(_this, "showdowMiddleRow");
      }
    }
    /// Gets the Grid named translatingShawdowGrid
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named translatingShawdowGrid")]
    public System.Windows.Controls.Grid translatingShawdowGrid {
            get {
        var _this = this;
        // "Shawdow" is spelled as in the XAML name and must not be corrected here alone.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "translatingShawdowGrid");
      }
    }
    /// Gets the Image named topShadow
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Image named topShadow")]
    public System.Windows.Controls.Image topShadow {
            get {
        var _this = this;
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(_this, "topShadow");
      }
    }
    /// Gets the Grid named rootGrid
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named rootGrid")]
    public System.Windows.Controls.Grid rootGrid {
            get {
        var _this = this;
        // createWindow sets this grid's opacity to 0 before the window is ever shown.
        return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(_this, "rootGrid");
      }
    }
    /// <summary>
    /// Injects ToolbarWindow.xaml into this instance on the first call only. Later calls return at
    /// once without touching the flag or the XAML.
    /// </summary>
    void System.Windows.Markup.IComponentConnector.InitializeComponent () {
        var _this = this;
        if (Microsoft.FSharp.Core.Operators.Not(_this.__components_initialized)) {
                // The flag is set before the injection runs, so if the injection throws, a later
                // call will not try it again.
                _this.__components_initialized = true;
                FsXaml.InjectXaml.@from("ToolbarWindow.xaml", true, _this);
        }
        else {
          return;
        }
    }
    /// <summary>
    /// Required by IComponentConnector. Elements are reached through the named lookups above rather
    /// than by connection id, and this method leaves the window unchanged.
    /// </summary>
    void System.Windows.Markup.IComponentConnector.Connect (int connectionId, object target) {
        var _this = this;
        var _connectionId = connectionId;
        var __target = target;
    }
    }

    /// <summary>
    /// Shows updateGrid with a 200 ms slide-and-fade and replaces its click subscription.
    /// fitsOnRightVar picks the slide direction, clickDisp is a shared ref cell holding the current
    /// subscription or None, transform is the TranslateTransform whose X is animated, and
    /// downloadURL goes to kn together with the window and the same clickDisp.
    /// </summary>
    internal static void aiu(ToolBarWindow toolBarWindow, Microsoft.FSharp.Core.FSharpRef<bool> fitsOnRightVar, Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Core.FSharpOption<System.IDisposable>> clickDisp, System.Windows.Media.TranslateTransform transform, string downloadURL){
        // F# None is represented as null, so a non-null value means an earlier call stored a
        // subscription. Disposing it first keeps repeated calls from stacking click handlers on
        // updateGrid.
        var matchValue = clickDisp.contents;
        if (matchValue != null) {
                var c = matchValue.Value;
                c.Dispose();
        }
        var _clickDisp = clickDisp;
        // kn receives clickDisp itself, not its current contents, so it sees whatever subscription
        // the cell holds at the time it runs.
        var onClick = new kn(toolBarWindow, clickDisp, downloadURL);
        var b = toolBarWindow.updateGrid;
        // Subscribes onClick to a MouseButtonEventArgs event created over updateGrid and stores
        // the returned IDisposable wrapped in Some. That lets the next aiu call, or any other
        // holder of clickDisp, dispose it.
        _clickDisp.contents = (Microsoft.FSharp.Core.FSharpOption<System.IDisposable>.Some(FSharp.Control.Reactive.ObservableModule.subscribe<System.Windows.Input.MouseButtonEventArgs>(onClick, Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.Input.MouseButtonEventHandler, System.Windows.Input.MouseButtonEventArgs>(new ko(b), new kp(b), new kr()))));
        toolBarWindow.updateGrid.Visibility = System.Windows.Visibility.Visible;
        // Start offset for the slide. If fitsOnRightVar holds true, X starts at -30, otherwise at
        // +30, and in both cases the animation below moves it to 0.
        transform.X = (fitsOnRightVar.contents ? -30.0 : +30.0);
        toolBarWindow.updateGrid.Opacity = 0.0;
        // Passing null to BeginAnimation removes any running or held animation on X and Opacity.
        // Without this, the end values held from a previous run (X = 0, Opacity = 1) would
        // override the local values just set, and the new animations would start from there
        // instead of from ±30 and 0.
        transform.BeginAnimation(System.Windows.Media.TranslateTransform.XProperty, null);
        toolBarWindow.updateGrid.BeginAnimation(System.Windows.UIElement.OpacityProperty, null);
        // X animates to 0 over 200 ms; the TimeSpan arguments are days, hours, minutes, seconds
        // and milliseconds. ExponentialEase with exponent 3 in its default EaseOut mode does most
        // of the movement early and settles slowly. For example, with fitsOnRightVar true, X goes
        // from -30 to 0 in 200 ms.
        transform.BeginAnimation(System.Windows.Media.TranslateTransform.XProperty, new System.Windows.Media.Animation.DoubleAnimation(((double)(0.0)),new System.Windows.Duration(new System.TimeSpan((int)0, (int)0, (int)0, (int)0, (int)200)))
        {EasingFunction = new System.Windows.Media.Animation.ExponentialEase
        {Exponent = (double)(3.0)}}
        );
        // Opacity rises from 0 to 1 over the same 200 ms without easing, so the fade and the slide
        // end together. Both animations hold their end values afterwards, which is why the next
        // call clears them first.
        toolBarWindow.updateGrid.BeginAnimation(System.Windows.UIElement.OpacityProperty, new System.Windows.Media.Animation.DoubleAnimation(((double)(1.0)),new System.Windows.Duration(new System.TimeSpan((int)0, (int)0, (int)0, (int)0, (int)200))));
        return;
    }
    
    /// <summary>
    /// Builds the toolbar window and registers its event wiring but does not show it; main shows it
    /// through Run. Only the window is returned. The subjects and the ref cell made here are
    /// reachable only through the objects they are passed to.
    /// </summary>
    public static System.Windows.Window createWindow(ViewModel.ahm.ToolsViewModel toolsViewModel, ViewModel.ahm.SettingsViewModel settingsViewModel, ViewModel.ahm.AboutViewModel aboutViewModel, ViewModel.ahm.UpgradeViewModel upgradeViewModel){
        // Ref cell starting as an empty list of IDisposable. It is shared with le, and nothing in
        // this method adds to it.
        var wingDisps = new Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Collections.FSharpList<System.IDisposable>>(Microsoft.FSharp.Collections.ListModule.Empty<System.IDisposable>());
        // BehaviorSubject starting at 1.0. A new subscriber first receives the latest value, so
        // the language window and le observe the same current value even if they subscribe after
        // it has changed.
        var _curScale = new System.Reactive.Subjects.BehaviorSubject<double>(((double)(1.0)));
        var toolBarWindow = new ToolBarWindow();
        // When toolsViewModel.asa is true, the window returned by LangWindow.createLangWindow is
        // shown at once, before this method returns the toolbar. It receives the same _curScale
        // subject as the toolbar's handlers.
        if (toolsViewModel.asa) 
        {
            LangWindow.createLangWindow(toolsViewModel.asd, toolsViewModel.asw, settingsViewModel.atf, _curScale, toolsViewModel.asx).Show();
        }
        else
        {
        }
        // Two subjects for menu button values, created here but only passed on to le. Nothing in
        // this method pushes values into them.
        var leftMenuClicks = new System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons>();
        var rightMenuClicks = new System.Reactive.Subjects.Subject<ToolbarButtons.MenuButtons>();
        // AddToObservable attaches aa, built with the window, to an EventArgs event of the window.
        // It keeps no subscription handle, so nothing in this method can detach it later.
        Microsoft.FSharp.Control.CommonExtensions.AddToObservable<System.EventArgs>(Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.EventHandler, System.EventArgs>(new q(toolBarWindow), new r(toolBarWindow), new u()), new aa(toolBarWindow));
        // The root grid starts fully transparent, and nothing in this method restores its opacity.
        toolBarWindow.rootGrid.Opacity = 0.0;
        // Registers le on a RoutedEventArgs event of the window. le is given all four view models,
        // the list cell, the scale subject, the window and both menu subjects, so those shared
        // pieces meet inside le.
        Microsoft.FSharp.Control.CommonExtensions.AddToObservable<System.Windows.RoutedEventArgs>(Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.RoutedEventHandler, System.Windows.RoutedEventArgs>(new ab(toolBarWindow), new ac(toolBarWindow), new ae()), new le(toolsViewModel, settingsViewModel, aboutViewModel, upgradeViewModel, wingDisps, _curScale, toolBarWindow, leftMenuClicks, rightMenuClicks));
        return toolBarWindow;
    }
    /// <summary>
    /// WPF user interface objects need a single-threaded apartment, hence STAThread on the entry
    /// point. The int returned here becomes the process exit code.
    /// </summary>
    [Microsoft.FSharp.Core.EntryPointAttribute()]
    [System.STAThreadAttribute()]
    public static int main
        (string[] argv)
    {
        // Sets c.lf.aiy to 0 before any view model or window is created. The read that follows
        // discards the value.
        c.lf.aiy = 0;
        _ = c.lf.aiy;
        // ToolsViewModel gets true only when the first argument is exactly "-d" (ordinal,
        // case-sensitive), and the length check keeps an empty argv from being indexed. For
        // example, ["-d", "x"] gives true, while ["-D"] or ["x", "-d"] give false. Run shows the
        // window, blocks until the application shuts down, and returns its exit code.
        return new EpicPenUIApp().Run(createWindow(new ViewModel.ahm.ToolsViewModel(((argv.Length > 0) && string.Equals(argv[0], "-d"))), new ViewModel.ahm.SettingsViewModel(), new ViewModel.ahm.AboutViewModel(), new ViewModel.ahm.UpgradeViewModel()));
    }
    /// <summary>
    /// Application type whose definition is injected from App.xaml during construction, using the
    /// same once-only flag guard as ToolBarWindow.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Application defined in App.xaml")]
    public class App:System.Windows.Application,System.Windows.Markup.IComponentConnector{private bool __components_initialized;public App () {
        var _this = this;
        ((System.Windows.Markup.IComponentConnector)_this).InitializeComponent();
    }
    /// <summary>
    /// Same pattern as the window: the flag is set before App.xaml is injected, and later calls
    /// return without doing anything.
    /// </summary>
    void System.Windows.Markup.IComponentConnector.InitializeComponent () {
        var _this = this;
        if (Microsoft.FSharp.Core.Operators.Not(_this.__components_initialized)) {
                _this.__components_initialized = true;
                FsXaml.InjectXaml.@from("App.xaml", true, _this);
        }
        else {
          return;
        }
    }
    /// <summary>
    /// Like ToolBarWindow's Connect, this does nothing with the connection id or the target.
    /// </summary>
    void System.Windows.Markup.IComponentConnector.Connect (int connectionId, object target) {
        var _this = this;
        var _connectionId = connectionId;
        var __target = target;
    }
    }
  
}
