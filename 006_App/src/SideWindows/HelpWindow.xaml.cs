/*
 * Code-behind for a UserControl whose markup is loaded at run time from HelpWindow2.xaml through
 * FsXaml, with typed getters for the named elements in that markup. The constructor triggers the
 * markup load. Each getter then finds its element by name on every read, so no element references
 * are stored in fields.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using FsXaml;
using Microsoft.FSharp.Core.CompilerServices;

namespace SideWindows
{
  [TypeProviderXmlDoc("UserControl defined in HelpWindow2.xaml")]
  public class HelpWindow : UserControl, IComponentConnector
  {
    /// <summary>
    /// Guards InjectXaml so the markup is loaded into this instance only once, even if
    /// InitializeComponent is called again.
    /// </summary>
    private bool componentsInitialized;

    public HelpWindow()
    {
      ((IComponentConnector)this).InitializeComponent();
    }

    [TypeProviderXmlDoc("Gets the TextBlock named licenceTextBlock")]
    public TextBlock licenceTextBlock
    {
      // Looks the element up by its name in the loaded markup on each read rather than caching it;
      // the string must match that name exactly.
      get { return MemberAccessor.GetNamedMember<TextBlock>(this, "licenceTextBlock"); }
    }

    [TypeProviderXmlDoc("Gets the Grid named licenceButton")]
    public Grid licenceButton
    {
      get { return MemberAccessor.GetNamedMember<Grid>(this, "licenceButton"); }
    }

    [TypeProviderXmlDoc("Gets the TextBlock named contactTextBlock")]
    public TextBlock contactTextBlock
    {
      get { return MemberAccessor.GetNamedMember<TextBlock>(this, "contactTextBlock"); }
    }

    [TypeProviderXmlDoc("Gets the Grid named supportButton")]
    public Grid supportButton
    {
      get { return MemberAccessor.GetNamedMember<Grid>(this, "supportButton"); }
    }

    [TypeProviderXmlDoc("Gets the TextBlock named faqTextBlock")]
    public TextBlock faqTextBlock
    {
      get { return MemberAccessor.GetNamedMember<TextBlock>(this, "faqTextBlock"); }
    }

    [TypeProviderXmlDoc("Gets the Grid named faqButton")]
    public Grid faqButton
    {
      get { return MemberAccessor.GetNamedMember<Grid>(this, "faqButton"); }
    }

    [TypeProviderXmlDoc("Gets the TextBlock named tutorialTextBlock")]
    public TextBlock tutorialTextBlock
    {
      get { return MemberAccessor.GetNamedMember<TextBlock>(this, "tutorialTextBlock"); }
    }

    [TypeProviderXmlDoc("Gets the Grid named tutorialButton")]
    public Grid tutorialButton
    {
      get { return MemberAccessor.GetNamedMember<Grid>(this, "tutorialButton"); }
    }

    [TypeProviderXmlDoc("Gets the TextBlock named headerTextBlock")]
    public TextBlock headerTextBlock
    {
      get { return MemberAccessor.GetNamedMember<TextBlock>(this, "headerTextBlock"); }
    }

    [TypeProviderXmlDoc("Gets the Border named headerGrid")]
    public Border headerGrid
    {
      get { return MemberAccessor.GetNamedMember<Border>(this, "headerGrid"); }
    }

    [TypeProviderXmlDoc("Gets the StackPanel named alignmentGrid")]
    public StackPanel alignmentGrid
    {
      get { return MemberAccessor.GetNamedMember<StackPanel>(this, "alignmentGrid"); }
    }

    [TypeProviderXmlDoc("Gets the Grid named rootGrid")]
    public Grid rootGrid
    {
      get { return MemberAccessor.GetNamedMember<Grid>(this, "rootGrid"); }
    }

    void IComponentConnector.InitializeComponent()
    {
      if (!componentsInitialized)
      {
        componentsInitialized = true;
        InjectXaml.@from("HelpWindow2.xaml", true, this);
      }
    }

    /// <summary>
    /// Handles no connection ids, so no elements or events are wired through this hook.
    /// </summary>
    void IComponentConnector.Connect(int connectionId, object target)
    {
    }
  }
}
