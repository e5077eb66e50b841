/*
 * Exposes the help panel's HelpWindow as the side window's content; Reset, Dispose and Close are
 * empty, so this panel keeps no state and releases nothing.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;


namespace SideWindows
{
  [Serializable]
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public class HelpSideWindow : SideWindowBase
  {
    
    internal HelpWindow helpWindow;
    
    public override void Reset()
    {
    }

    
    public override void Dispose()
    {
    }

    public override void Close()
    {
    }

    
    public override global::System.Windows.UIElement SideWindow
    {
      get
      {
        return helpWindow;
      }
    }
  }
}
