/*
 * Defines a WPF user control whose element tree is loaded from the markup file UpgradeWindow2.xaml
 * into the instance itself, through FsXaml, at construction time. The constructor calls the
 * explicitly implemented IComponentConnector.InitializeComponent, which injects the markup at most
 * once per instance, guarded by a private flag. After that, read-only properties give typed access
 * to the named elements. These include button grids and labels, the activation code input, the
 * error and result areas, licence details, social media images, carousel grids, a video element,
 * two translate transforms and vector paths. Each property looks up its element by a string name
 * every time it is read. Connect attaches nothing, so this class wires no event handlers from the
 * markup, and all access to the markup's elements goes through the lookup properties.
 */
namespace SideWindows {

  /// <summary>
  /// The content of this control is not built in code but injected from markup, and the attribute
  /// only supplies the documentation text for the type, which names UpgradeWindow2.xaml as that
  /// markup. Implementing IComponentConnector gives the constructor an InitializeComponent to call,
  /// and it also supplies the Connect hook that markup loaders use.
  /// </summary>
  [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("UserControl defined in UpgradeWindow2.xaml")]
  public class UpgradeWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
    /// <summary>
    /// Set to true on the first InitializeComponent call, before the markup is injected, so a
    /// second call on the same instance skips the load and cannot add the element tree twice.
    /// Because it is set before the load, a load that throws still leaves it true, and later calls
    /// will not retry.
    /// </summary>
    private bool __components_initialized;
    /// <summary>
    /// The cast is required because InitializeComponent is implemented explicitly, so it cannot be
    /// called as a plain member of the class. Calling it here ensures every instance has its markup
    /// loaded before any of the named-element properties below can be read.
    /// </summary>
    public UpgradeWindow() {
      ((System.Windows.Markup.IComponentConnector)this).InitializeComponent();
    }
    /// <summary>
    /// Every property below calls GetNamedMember on each get and keeps no cached field, so reading
    /// the same property twice repeats the lookup. The quoted string, not the property name, is
    /// what has to match the name declared in the markup. Renaming a property leaves its lookup
    /// unchanged, but editing only the string or only the markup name breaks the link.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named cancelButtonTextBlock")]
    public System.Windows.Controls.TextBlock cancelButtonTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "cancelButtonTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named cancelButtonSliderGrid")]
    public System.Windows.Controls.Grid cancelButtonSliderGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "cancelButtonSliderGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named tryAgainButtonTextBlock")]
    public System.Windows.Controls.TextBlock tryAgainButtonTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "tryAgainButtonTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named tryAgainButtonGrid")]
    public System.Windows.Controls.Grid tryAgainButtonGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "tryAgainButtonGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named activateButtonTextBlock")]
    public System.Windows.Controls.TextBlock activateButtonTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "activateButtonTextBlock"); } }
    /// <summary>
    /// Lookup strings must equal the markup names character for character, so this one is
    /// "acivateButtonGrid" exactly as written here. The same applies to acivateButtonSliderGrid and
    /// acivationResultContainerGrid further down.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named acivateButtonGrid")]
    public System.Windows.Controls.Grid acivateButtonGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "acivateButtonGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named acivateButtonSliderGrid")]
    public System.Windows.Controls.Grid acivateButtonSliderGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "acivateButtonSliderGrid"); } }
    /// <summary>
    /// This is separate from activateButtonContainerGrid_ further down. The two lookup strings
    /// differ only by the trailing underscore, so each returns its own grid, and swapping the
    /// strings would make each property return the other element.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named activateButtonContainerGrid")]
    public System.Windows.Controls.Grid activateButtonContainerGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "activateButtonContainerGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named keepUpToDateTextBlock")]
    public System.Windows.Controls.TextBlock keepUpToDateTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "keepUpToDateTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Image named twitterLogoImage")]
    public System.Windows.Controls.Image twitterLogoImage { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(this, "twitterLogoImage"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named twitterButtonGrid")]
    public System.Windows.Controls.Grid twitterButtonGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "twitterButtonGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Image named facebookLogoImage")]
    public System.Windows.Controls.Image facebookLogoImage { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(this, "facebookLogoImage"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named facebookButtonGrid")]
    public System.Windows.Controls.Grid facebookButtonGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "facebookButtonGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named socialMediaContainerGrid")]
    public System.Windows.Controls.Grid socialMediaContainerGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "socialMediaContainerGrid"); } }
    /// <summary>
    /// The licence detail text blocks only display text, so setting Text on the returned block
    /// replaces what the user sees. Nothing in this class fills them in.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named licenceeNameTextBlock")]
    public System.Windows.Controls.TextBlock licenceeNameTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "licenceeNameTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named licencedToTextBlock")]
    public System.Windows.Controls.TextBlock licencedToTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "licencedToTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named licenceTypeTextBlock")]
    public System.Windows.Controls.TextBlock licenceTypeTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "licenceTypeTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named activationDetailsContainerGrid")]
    public System.Windows.Controls.Grid activationDetailsContainerGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "activationDetailsContainerGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named errorTextBlock")]
    public System.Windows.Controls.TextBlock errorTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "errorTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named errorContainerGrid")]
    public System.Windows.Controls.Grid errorContainerGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "errorContainerGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Canvas named spinnerCanvas")]
    public System.Windows.Controls.Canvas spinnerCanvas { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Canvas>(this, "spinnerCanvas"); } }
    /// <summary>
    /// Although the name ends in TextBox, the declared type is TextBlock, so the text it holds is
    /// display-only. Across this class, each property's type follows the markup element it reads,
    /// not the suffix of its name.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named activationResultTextBox")]
    public System.Windows.Controls.TextBlock activationResultTextBox { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "activationResultTextBox"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Border named activationResultBorder")]
    public System.Windows.Controls.Border activationResultBorder { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "activationResultBorder"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named acivationResultContainerGrid")]
    public System.Windows.Controls.Grid acivationResultContainerGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "acivationResultContainerGrid"); } }
    /// <summary>
    /// This is the only TextBox among these properties, so it is the only one whose Text can be
    /// edited by the user. All the TextBlock properties, including those with TextBox in their
    /// name, only display text.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBox named activationCodeTextBlock")]
    public System.Windows.Controls.TextBox activationCodeTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBox>(this, "activationCodeTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named enterYourActivationCodeTextBlock")]
    public System.Windows.Controls.TextBlock enterYourActivationCodeTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "enterYourActivationCodeTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named EnterCodeContainerGrid")]
    public System.Windows.Controls.Grid EnterCodeContainerGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "EnterCodeContainerGrid"); } }
    /// <summary>
    /// This returns a transform object, not a visual element. If the markup applies it to an
    /// element, setting X or Y moves that element by that many device-independent units; for
    /// example, X = -300 moves it 300 units to the left without changing layout.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TranslateTransform named enterActivationCodeScreenTransform")]
    public System.Windows.Media.TranslateTransform enterActivationCodeScreenTransform { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Media.TranslateTransform>(this, "enterActivationCodeScreenTransform"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named enterActivationCodeScreenGrid")]
    public System.Windows.Controls.Grid enterActivationCodeScreenGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "enterActivationCodeScreenGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named enterActivationCodeButtonTextBlock")]
    public System.Windows.Controls.TextBlock enterActivationCodeButtonTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "enterActivationCodeButtonTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named buyNowButtonTextBlock")]
    public System.Windows.Controls.TextBlock buyNowButtonTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "buyNowButtonTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named buyNowButtonGrid")]
    public System.Windows.Controls.Grid buyNowButtonGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "buyNowButtonGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named activateButtonContainerGrid_")]
    public System.Windows.Controls.Grid activateButtonContainerGrid_ { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "activateButtonContainerGrid_"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named clickForMoreInfoTextBlock")]
    public System.Windows.Controls.TextBlock clickForMoreInfoTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "clickForMoreInfoTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named toolDescriptionTextBlock")]
    public System.Windows.Controls.TextBlock toolDescriptionTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "toolDescriptionTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named toolNameTextBlock")]
    public System.Windows.Controls.TextBlock toolNameTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "toolNameTextBlock"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named secondaryCarouselGrid")]
    public System.Windows.Controls.Grid secondaryCarouselGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "secondaryCarouselGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named primaryCarouselGrid")]
    public System.Windows.Controls.Grid primaryCarouselGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "primaryCarouselGrid"); } }
    /// <summary>
    /// The getter only hands back the MediaElement; nothing here sets its source or calls Play,
    /// Pause or Stop. Whether those calls take effect depends on the LoadedBehavior set on the
    /// element in the markup.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the MediaElement named textToolVideo")]
    public System.Windows.Controls.MediaElement textToolVideo { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.MediaElement>(this, "textToolVideo"); } }
    /// <summary>
    /// The declared type is Canvas rather than Grid, so any children are placed by their
    /// Canvas.Left and Canvas.Top values instead of by rows and columns.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Canvas named videoContainerGrid")]
    public System.Windows.Controls.Canvas videoContainerGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Canvas>(this, "videoContainerGrid"); } }
    /// <summary>
    /// Like enterActivationCodeScreenTransform above, this is a TranslateTransform and not an
    /// element, so its X and Y offsets shift whatever the markup attaches it to.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TranslateTransform named marketingScreenTransform")]
    public System.Windows.Media.TranslateTransform marketingScreenTransform { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Media.TranslateTransform>(this, "marketingScreenTransform"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named marketingScreenGrid")]
    public System.Windows.Controls.Grid marketingScreenGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "marketingScreenGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named expandedToolkitTextBlock")]
    public System.Windows.Controls.TextBlock expandedToolkitTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "expandedToolkitTextBlock"); } }
    /// <summary>
    /// The Path properties return shape objects whose geometry is defined in the markup. Setting
    /// Fill, Stroke or Data on a returned path changes the drawn figure at run time without
    /// touching the markup.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Path named path13")]
    public System.Windows.Shapes.Path path13 { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path13"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Path named path11")]
    public System.Windows.Shapes.Path path11 { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path11"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Path named path9")]
    public System.Windows.Shapes.Path path9 { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path9"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Path named path7")]
    public System.Windows.Shapes.Path path7 { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path7"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Path named path5")]
    public System.Windows.Shapes.Path path5 { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path5"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Canvas named g3")]
    public System.Windows.Controls.Canvas g3 { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Canvas>(this, "g3"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Canvas named Layer_1")]
    public System.Windows.Controls.Canvas Layer_1 { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Canvas>(this, "Layer_1"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the TextBlock named headerTextBlock")]
    public System.Windows.Controls.TextBlock headerTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "headerTextBlock"); } }
    /// <summary>
    /// Despite the Grid suffix, this returns a Border, which holds a single child. Likewise
    /// alignmentGrid below returns a StackPanel, which stacks its children in one direction instead
    /// of laying them out in cells.
    /// </summary>
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Border named headerGrid")]
    public System.Windows.Controls.Border headerGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "headerGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the StackPanel named alignmentGrid")]
    public System.Windows.Controls.StackPanel alignmentGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.StackPanel>(this, "alignmentGrid"); } }
    [Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute("Gets the Grid named rootGrid")]
    public System.Windows.Controls.Grid rootGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "rootGrid"); } }
    /// <summary>
    /// This loads the markup into this existing instance rather than creating a new control, so the
    /// lookup properties resolve against this object's own tree. The flag check makes every call
    /// after the first return without doing anything, whether the later call comes from the
    /// constructor or from outside through the interface.
    /// </summary>
    void System.Windows.Markup.IComponentConnector.InitializeComponent() {
      if (!__components_initialized) {
        __components_initialized = true;
        FsXaml.InjectXaml.@from("UpgradeWindow2.xaml", true, this);
      }
    }
    /// <summary>
    /// Both arguments are ignored, so any connection ids a loader passes here attach no handlers or
    /// fields. Elements are reached only through the name-lookup properties above.
    /// </summary>
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) { }
  }
}
