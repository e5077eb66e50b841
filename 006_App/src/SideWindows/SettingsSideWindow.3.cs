/*
 * Settings side panel built on SettingsWindow and SettingsViewModel, including the hot-key
 * listening state. Reset takes the panel out of key-listening mode, and Dispose releases the
 * single disposable held in the disposable field.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using ViewModel.Settings;


namespace SideWindows
{
  [Serializable]
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public class SettingsSideWindow : SideWindowBase
  {
    
    internal SettingsViewModel settingsViewModel;
    
    internal FSharpList<Key> validHotKeys;
    
    internal SettingsWindow settingsWindow;
    
    internal FSharpRef<FSharpOption<global::System.IDisposable>> keyListenerDisp;
    
    internal global::System.IDisposable disposable;

    public override void Reset()
    {
      dismissKeyListenerUI();
    }

    public override void Dispose()
    {
      disposable.Dispose();
    }

    public override void Close()
    {
    }

    public override global::System.Windows.UIElement SideWindow
    {
      get
      {
        return settingsWindow;
      }
    }

    
    /// <summary>
    /// Linear scan of validHotKeys for an equal key; an empty list makes every key invalid.
    /// </summary>
    internal bool isValidHotKey(Key key)
    {
      return ListModule.Exists<Key>(FuncConvert.ToFSharpFunc<Key, bool>(validKey => validKey == key), validHotKeys);
    }

    internal void dismissKeyListenerUI()
    {
      // Signals the view model that listening has stopped before the listener itself is disposed.
      settingsViewModel.isListeningForKey.OnNext(false);
      FSharpOption<global::System.IDisposable> fSharpOption = keyListenerDisp.contents;
      // An F# None option is null here, so this check skips disposal when no listener is set.
      if (fSharpOption != null)
      {
        fSharpOption.Value.Dispose();
      }
      ((UIElement)settingsWindow.pressKeyComboGrid1).Visibility = Visibility.Hidden;
    }
  }
}
