/*
 * Wraps an About panel, whose markup lives in the resource AboutWindow2.xaml, as a WPF UserControl
 * and exposes its named elements as typed properties. The constructor calls InitializeComponent,
 * which guards with a flag and has FsXaml inject that markup into this instance. After that, each
 * property finds its element by name through FsXaml.MemberAccessor.GetNamedMember on every read
 * and keeps no reference of its own. The elements include the logo drawing (canvases and paths),
 * four image elements, licence and version text, and the layout containers. The name strings and
 * type parameters in the getters must stay in step with the names and element types in the markup.
 */
namespace SideWindows {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Shapes;
    
    
    /// <summary>
    /// Interaction logic for AboutWindow2.xaml
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"UserControl defined in AboutWindow2.xaml")]
    public class AboutWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// Starts false. InitializeComponent sets it to true before loading the markup, so repeat
        /// calls do nothing and the XAML is injected into this control at most once.
        /// </summary>
        private bool __components_initialized;
        /// <summary>
        /// The cast is needed because InitializeComponent is an explicit IComponentConnector
        /// implementation and cannot be called through the class type. Running it here means a
        /// constructed control already holds its markup before any property is read.
        /// </summary>
        public AboutWindow() {
            ((System.Windows.Markup.IComponentConnector)this).InitializeComponent();
        }
        /// <summary>
        /// Gets the Canvas named logoCanvas_
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Canvas named logoCanvas_")]
        public System.Windows.Controls.Canvas logoCanvas_ {
            get {
                // The lookup runs on every get and its result is not stored, so two reads do two
                // lookups. The string must match the element's name in AboutWindow2.xaml exactly,
                // including the trailing underscore.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Canvas>(this, "logoCanvas_");
            }
        }
        /// <summary>
        /// Gets the TextBlock named logoTypeTextBlock
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the TextBlock named logoTypeTextBlock")]
        public System.Windows.Controls.TextBlock logoTypeTextBlock {
            get {
                // The lookup asks for a TextBlock, so the element with this name in the markup has
                // to be a TextBlock.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "logoTypeTextBlock");
            }
        }
        /// <summary>
        /// Gets the Path named path13
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Path named path13")]
        public System.Windows.Shapes.Path path13 {
            get {
                // The five Path properties (path13, path11, path9, path7 and path5) use the same
                // by-name lookup with System.Windows.Shapes.Path. Renaming a path in the markup
                // means changing its string here too.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path13");
            }
        }
        /// <summary>
        /// Gets the Path named path11
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Path named path11")]
        public System.Windows.Shapes.Path path11 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path11");
            }
        }
        /// <summary>
        /// Gets the Path named path9
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Path named path9")]
        public System.Windows.Shapes.Path path9 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path9");
            }
        }
        /// <summary>
        /// Gets the Path named path7
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Path named path7")]
        public System.Windows.Shapes.Path path7 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path7");
            }
        }
        /// <summary>
        /// Gets the Path named path5
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Path named path5")]
        public System.Windows.Shapes.Path path5 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "path5");
            }
        }
        /// <summary>
        /// Gets the Canvas named g3
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Canvas named g3")]
        public System.Windows.Controls.Canvas g3 {
            get {
                // Like logoCanvas_ and Layer_1, g3 is a Canvas, so a child added to it from code
                // is placed with the Canvas attached position properties rather than by a layout
                // panel.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Canvas>(this, "g3");
            }
        }
        /// <summary>
        /// Gets the Canvas named Layer_1
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Canvas named Layer_1")]
        public System.Windows.Controls.Canvas Layer_1 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Canvas>(this, "Layer_1");
            }
        }
        /// <summary>
        /// Gets the Grid named logoGrid
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Grid named logoGrid")]
        public System.Windows.Controls.Grid logoGrid {
            get {
                // Nothing here caches or checks the returned Grid, so a caller that needs it often
                // can keep the reference itself.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "logoGrid");
            }
        }
        /// <summary>
        /// Gets the Image named epicpenButton
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Image named epicpenButton")]
        public System.Windows.Controls.Image epicpenButton {
            get {
                // The four image properties return Image elements, not Button controls. Image has
                // no Click event, so any click handling for them must use mouse events or come
                // from the markup.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(this, "epicpenButton");
            }
        }
        /// <summary>
        /// Gets the Image named tankButton
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Image named tankButton")]
        public System.Windows.Controls.Image tankButton {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(this, "tankButton");
            }
        }
        /// <summary>
        /// Gets the Image named twitterButton
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Image named twitterButton")]
        public System.Windows.Controls.Image twitterButton {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(this, "twitterButton");
            }
        }
        /// <summary>
        /// Gets the Image named facebookButton
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Image named facebookButton")]
        public System.Windows.Controls.Image facebookButton {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Image>(this, "facebookButton");
            }
        }
        /// <summary>
        /// Gets the StackPanel named buttonsStackPanel
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the StackPanel named buttonsStackPanel")]
        public System.Windows.Controls.StackPanel buttonsStackPanel {
            get {
                // As a StackPanel, this lays out its children in one row or one column, in the
                // order of its Children collection.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.StackPanel>(this, "buttonsStackPanel");
            }
        }
        /// <summary>
        /// Gets the TextBlock named upgradeTextBlock
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the TextBlock named upgradeTextBlock")]
        public System.Windows.Controls.TextBlock upgradeTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "upgradeTextBlock");
            }
        }
        /// <summary>
        /// Gets the TextBlock named LicenceeNameTextBlock
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the TextBlock named LicenceeNameTextBlock")]
        public System.Windows.Controls.TextBlock LicenceeNameTextBlock {
            get {
                // LicenceeNameTextBlock, licencedToTextBlock and licenceTypeTextBlock are separate
                // TextBlocks, so each piece of licence text can be set on its own. The capital L
                // in this name must also appear in the markup.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "LicenceeNameTextBlock");
            }
        }
        /// <summary>
        /// Gets the TextBlock named licencedToTextBlock
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the TextBlock named licencedToTextBlock")]
        public System.Windows.Controls.TextBlock licencedToTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "licencedToTextBlock");
            }
        }
        /// <summary>
        /// Gets the TextBlock named licenceTypeTextBlock
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the TextBlock named licenceTypeTextBlock")]
        public System.Windows.Controls.TextBlock licenceTypeTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "licenceTypeTextBlock");
            }
        }
        /// <summary>
        /// Gets the Run named betaRun
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Run named betaRun")]
        public System.Windows.Documents.Run betaRun {
            get {
                // Run comes from System.Windows.Documents. It is an inline inside a text element,
                // not a standalone control, so setting its Text changes only that span of the
                // surrounding text.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Documents.Run>(this, "betaRun");
            }
        }
        /// <summary>
        /// Gets the Run named versionTextRun
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Run named versionTextRun")]
        public System.Windows.Documents.Run versionTextRun {
            get {
                // Also a Run, so the version text can be replaced without touching the other
                // inlines in the text that contains it.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Documents.Run>(this, "versionTextRun");
            }
        }
        /// <summary>
        /// Gets the TextBlock named CodeByRun
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the TextBlock named CodeByRun")]
        public System.Windows.Controls.TextBlock CodeByRun {
            get {
                // Although its name ends in Run, CodeByRun is declared and looked up as a
                // TextBlock, so code that uses it must treat it as a TextBlock.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "CodeByRun");
            }
        }
        /// <summary>
        /// Gets the Grid named textFadeInGrid
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Grid named textFadeInGrid")]
        public System.Windows.Controls.Grid textFadeInGrid {
            get {
                // The type parameter passed to GetNamedMember and the declared property type must
                // agree, as they do here for Grid.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "textFadeInGrid");
            }
        }
        /// <summary>
        /// Gets the TextBlock named headerTextBlock
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the TextBlock named headerTextBlock")]
        public System.Windows.Controls.TextBlock headerTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "headerTextBlock");
            }
        }
        /// <summary>
        /// Gets the Border named headerGrid
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Border named headerGrid")]
        public System.Windows.Controls.Border headerGrid {
            get {
                // headerGrid is declared as a Border. It holds a single Child and offers Border
                // members such as BorderBrush, not Grid rows or columns.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "headerGrid");
            }
        }
        /// <summary>
        /// Gets the StackPanel named alignmentGrid
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the StackPanel named alignmentGrid")]
        public System.Windows.Controls.StackPanel alignmentGrid {
            get {
                // alignmentGrid is likewise a StackPanel, not a Grid. The lookup depends only on
                // the string and the type parameter, not on the property name.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.StackPanel>(this, "alignmentGrid");
            }
        }
        /// <summary>
        /// Gets the Grid named rootGrid
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilerServices.TypeProviderXmlDocAttribute(@"Gets the Grid named rootGrid")]
        public System.Windows.Controls.Grid rootGrid {
            get {
                // rootGrid is resolved like every other element. Because the constructor runs
                // InitializeComponent first, outside code never reads it before the markup has
                // been injected.
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "rootGrid");
            }
        }
        /// <summary>
        /// The flag is set before FsXaml is called, so if the injection throws, a later call will
        /// not try again. InjectXaml.from loads AboutWindow2.xaml into this instance, and every
        /// named-element property depends on that load.
        /// </summary>
        void System.Windows.Markup.IComponentConnector.InitializeComponent() {
            if (!this.__components_initialized) {
                this.__components_initialized = true;
                FsXaml.InjectXaml.@from("AboutWindow2.xaml", true, this);
            }
        }
        /// <summary>
        /// The body is empty, so no element is stored when a connection id arrives. Elements are
        /// reached only through the by-name properties above.
        /// </summary>
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
        }
    }
}
