using System;
using System.Windows;
using EventArgs = System.EventArgs;
using EventHandler = System.EventHandler;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using System.Reactive.Subjects;
using System.Reactive;
using System.Windows.Input;

using static CrossPlatformUI;

using Microsoft.FSharp.Data.UnitSystems.SI.UnitSymbols;

namespace SideWindows
{            
    public partial class SettingsWindowRow<Key>
    {

    }
}
