/*
 * Closures that tie a settings side window's controls to reactive state. When invoked, each one
 * pushes a value into a BehaviorSubject-backed property: a combo box's items or value, a
 * container's margin, background, cursor or visibility, a text block's text or color, or a setting
 * under pars. The language combo box is fed from langStringMap. LangMapUpdater fills its items,
 * LangComboSelector selects the key for a Lang, and ComboSelectionUpdater writes a chosen key's
 * Lang back into pars.aft. The folder picker is a chain: FolderPickerClickHandler starts an async
 * built by FolderPickerAsync, which binds pars.agc's result to FolderPathApplier through
 * AsyncBindActivation, and FolderPathApplier writes a picked path into
 * pars.afq.SaveScreenFolderPath. Each Invoke that returns Unit returns null, which is how F#
 * represents the unit value.
 */
namespace App.Settings {
  static partial class BindingClosures {
    /// <summary>
    /// Rebuilds the language combo box's item list each time it receives a pair of string getters.
    /// The fields hold the captured side-window parameters, the target combo box and the map from
    /// key string to Lang.
    /// </summary>
    [System.Serializable]
    internal sealed class LangMapUpdater<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string>,Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string>>,Microsoft.FSharp.Core.Unit> {
      public SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars;
      public CrossPlatformUI.ComboBox langugaeComboBox;
      public Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> langStringMap;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal LangMapUpdater(SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars,CrossPlatformUI.ComboBox langugaeComboBox,Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> langStringMap) {
        {
          this.pars = pars;
          this.langugaeComboBox = langugaeComboBox;
          this.langStringMap = langStringMap;
        }
      }
      /// <summary>
      /// Item1 and Item2 are two getters that each pick a string out of a list of (Lang, text)
      /// pairs. Both are handed to LanguageEntryLabel together with pars, and that closure turns
      /// each map entry into the (string, string) item the combo box receives.
      /// </summary>
      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string>,Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string>> tupledArg) {
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string> getStrPC = tupledArg.Item1;
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string> getStrLang = tupledArg.Item2;
        Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> mapping = langStringMap;
        System.Collections.Generic.IEnumerable<System.Tuple<string,string>> mappedEnumerable;
        Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.KeyValuePair<string,ViewModel.Lang>,System.Tuple<string,string>> mapping1 = new BindingClosures.LanguageEntryLabel<NativeBitmapImage,Key>(pars,getStrPC,getStrLang);
        Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> enumerable = mapping;
        // Seq.map is lazy, so this line only describes the mapping and LanguageEntryLabel is not
        // called yet. Enumerating an F# Map yields its entries in ascending key order, so the
        // items come out sorted by key string.
        mappedEnumerable = Microsoft.FSharp.Collections.SeqModule.Map<System.Collections.Generic.KeyValuePair<string,ViewModel.Lang>,System.Tuple<string,string>>(mapping1,(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string,ViewModel.Lang>>)enumerable);
        // Materializing into an FSharpList runs every mapping exactly once here. Subscribers
        // therefore receive a finished list and do not re-run the getters whenever they enumerate
        // it. An empty map yields an empty list, which is still pushed.
        Microsoft.FSharp.Collections.FSharpList<System.Tuple<string,string>> mappedList = Microsoft.FSharp.Collections.SeqModule.ToList<System.Tuple<string,string>>(mappedEnumerable);
        // The cast below throws InvalidCastException if items is not a BehaviorSubject of this
        // list type at run time. OnNext replaces the whole item list, and the subject replays it
        // to later subscribers.
        Microsoft.FSharp.Collections.FSharpList<System.Tuple<string,string>> keyValuePairList = mappedList;
        ((System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Collections.FSharpList<System.Tuple<string,string>>>)langugaeComboBox.items).OnNext(keyValuePairList);
        return null;
      }
    }
    /// <summary>
    /// Predicate that matches a map entry whose Lang value equals the captured TargetLang, using F#
    /// structural equality rather than reference identity.
    /// </summary>
    [System.Serializable]
    internal sealed class LangMatchPredicate : Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.KeyValuePair<string,ViewModel.Lang>,bool> {
      public ViewModel.Lang TargetLang;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal LangMatchPredicate(ViewModel.Lang targetLang) {
        {
          TargetLang = targetLang;
        }
      }
      public override bool Invoke(System.Collections.Generic.KeyValuePair<string,ViewModel.Lang> info) {
        ViewModel.Lang item = info.Value;
        ViewModel.Lang targetLang = this.TargetLang;
        // GenericEqualityComparer compares by structure, so two separately built but equal Lang
        // values count as a match.
        return item.Equals((object)targetLang,Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
      }
    }
    /// <summary>
    /// Reverse lookup of langStringMap: selects in the combo box the key whose mapped Lang equals
    /// the Lang received.
    /// </summary>
    [System.Serializable]
    internal sealed class LangComboSelector : Microsoft.FSharp.Core.FSharpFunc<ViewModel.Lang,Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.ComboBox langugaeComboBox;
      public Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> langStringMap;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal LangComboSelector(CrossPlatformUI.ComboBox langugaeComboBox,Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> langStringMap) {
        {
          this.langugaeComboBox = langugaeComboBox;
          this.langStringMap = langStringMap;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(ViewModel.Lang lang) {
        CrossPlatformUI.ComboBox langugaeComboBox = this.langugaeComboBox;
        System.Collections.Generic.KeyValuePair<string,ViewModel.Lang> match_value;
        Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> enumerable = langStringMap;
        Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.KeyValuePair<string,ViewModel.Lang>,bool> predicate = new BindingClosures.LangMatchPredicate(lang);
        Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> enumerable1 = enumerable;
        // Seq.find returns the first match in key order and throws KeyNotFoundException when no
        // entry holds this Lang, so every Lang passed in must appear in langStringMap as a value.
        // If two keys map to the same Lang, the smallest key wins. That key is then pushed as
        // Some(key) into the combo's value.
        match_value = Microsoft.FSharp.Collections.SeqModule.Find<System.Collections.Generic.KeyValuePair<string,ViewModel.Lang>>(predicate,(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string,ViewModel.Lang>>)enumerable1);
        ((System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<string>>)langugaeComboBox.value).OnNext(Microsoft.FSharp.Core.FSharpOption<string>.Some(match_value.Key));
        return null;
      }
    }
    /// <summary>
    /// Writes the Lang for the combo box's selected key into pars.aft, but only when it differs
    /// from the value pars.aft already holds.
    /// </summary>
    [System.Serializable]
    internal sealed class ComboSelectionUpdater<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<string>,Microsoft.FSharp.Core.Unit> {
      public SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars;
      public Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> langStringMap;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ComboSelectionUpdater(SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars,Microsoft.FSharp.Collections.FSharpMap<string,ViewModel.Lang> langStringMap) {
        {
          this.pars = pars;
          this.langStringMap = langStringMap;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.FSharpOption<string> value) {
        Microsoft.FSharp.Core.FSharpOption<string> selection = value;
        // A None option is represented as null, so an empty selection returns without touching
        // pars.aft.
        if (selection == null)
          return null;
        else {
          Microsoft.FSharp.Core.FSharpOption<string> someSelection = selection;
          string x = someSelection.Value;
          // Indexing an F# Map throws KeyNotFoundException when the key is absent, so the selected
          // key must exist in langStringMap.
          ViewModel.Lang lang = langStringMap[x];
          ViewModel.Lang x1 = pars.aft.Value;
          ViewModel.Lang y = lang;
          // Value gives the subject's current Lang, and the comparison uses structural equality.
          // For example, if pars.aft already holds the Lang mapped from the chosen key, matchValue
          // is false and nothing is emitted. Selecting the language already in effect therefore
          // does not re-notify pars.aft subscribers.
          bool matchValue = !x1.Equals((object)y,Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
          if (matchValue) {
            ((System.Reactive.Subjects.BehaviorSubject<ViewModel.Lang>)pars.aft).OnNext(lang);
            return null;
          }
          else
            return null;
        }
      }
    }
    /// <summary>
    /// Positions the language combo box container by pushing the margin tuple (0, top, 0, 7), with
    /// the received number in the second slot.
    /// </summary>
    [System.Serializable]
    internal sealed class ComboOffsetSetter<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<double,Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Container<Key,NativeBitmapImage> langugaeComboBoxContainer;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ComboOffsetSetter(CrossPlatformUI.Container<Key,NativeBitmapImage> langugaeComboBoxContainer) {
        {
          this.langugaeComboBoxContainer = langugaeComboBoxContainer;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(double top) {
        ((System.Reactive.Subjects.BehaviorSubject<System.Tuple<double,double,double,double>>)langugaeComboBoxContainer.margin).OnNext(new System.Tuple<double,double,double,double>(0d,top,0d,7d));
        return null;
      }
    }
    /// <summary>
    /// Adds the captured constant to its input; for example, x = 10 and y = 5 gives 15.
    /// </summary>
    [System.Serializable]
    internal sealed class ComboOffsetAdder : Microsoft.FSharp.Core.FSharpFunc<double,double> {
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public double x;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ComboOffsetAdder(double x) {
        {
          this.x = x;
        }
      }
      public override double Invoke(double y) {
        return x+y;
      }
    }
    /// <summary>
    /// Sets tbContainer's margin to (36, floor((18 − height) / 2), 0, 0) from a received (width,
    /// height) pair, which centres content of that height within an 18-unit span. For example,
    /// height 13 gives floor(2.5) = 2, while height 20 gives floor(−1) = −1, so content taller than
    /// 18 gets a negative value.
    /// </summary>
    [System.Serializable]
    internal sealed class CenterMarginSetter<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<double,double>,Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Container<Key,NativeBitmapImage> tbContainer;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal CenterMarginSetter(CrossPlatformUI.Container<Key,NativeBitmapImage> tbContainer) {
        {
          this.tbContainer = tbContainer;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<double,double> tupledArg) {
        double width = tupledArg.Item1;
        double height = tupledArg.Item2;
        ((System.Reactive.Subjects.BehaviorSubject<System.Tuple<double,double,double,double>>)tbContainer.margin).OnNext(new System.Tuple<double,double,double,double>(36d,System.Math.Floor((18d-height)/2d),0d,0d));
        return null;
      }
    }
    /// <summary>
    /// Pushes the localized string for the captured (Lang, text) list into the text block. The
    /// getter passed in decides which language's entry is picked, so invoking this again with a new
    /// getter re-translates the same text.
    /// </summary>
    [System.Serializable]
    internal sealed class LocalizedTextSetter : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string>,Microsoft.FSharp.Core.Unit> {
      public Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>> text;
      public CrossPlatformUI.TextBlock textBlock;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal LocalizedTextSetter(Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>> text,CrossPlatformUI.TextBlock textBlock) {
        {
          this.text = text;
          this.textBlock = textBlock;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string> getString) {
        ((System.Reactive.Subjects.BehaviorSubject<string>)textBlock.text).OnNext(getString.Invoke(text));
        return null;
      }
    }
    /// <summary>
    /// Predicate that is true when its argument equals the captured object x under F# generic
    /// equality. That comparison looks at boxed values by content, so two boxed equal integers
    /// match even though they are different objects.
    /// </summary>
    [System.Serializable]
    internal sealed class ObjectEqualityPredicate : Microsoft.FSharp.Core.FSharpFunc<object,bool> {
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public object x;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ObjectEqualityPredicate(object x) {
        {
          this.x = x;
        }
      }
      public override bool Invoke(object y) {
        return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<object>(x,y);
      }
    }
    /// <summary>
    /// Shows or hides the circle container directly from the selected flag.
    /// </summary>
    [System.Serializable]
    internal sealed class RadioStateApplier<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<bool,Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Container<Key,NativeBitmapImage> circle;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal RadioStateApplier(CrossPlatformUI.Container<Key,NativeBitmapImage> circle) {
        {
          this.circle = circle;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(bool selected) {
        ((System.Reactive.Subjects.BehaviorSubject<bool>)circle.visible).OnNext(selected);
        return null;
      }
    }
    /// <summary>
    /// Sets the big circle's background from the button state's union tag. Tag 0, and any tag not
    /// listed, uses one color, while tags 1 and 2 share a second color.
    /// </summary>
    [System.Serializable]
    internal sealed class ButtonBackgroundSetter<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<UIUtils.ButtonState,Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Container<Key,NativeBitmapImage> bigCircle;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ButtonBackgroundSetter(CrossPlatformUI.Container<Key,NativeBitmapImage> bigCircle) {
        {
          this.bigCircle = bigCircle;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(UIUtils.ButtonState state) {
        // Tag is the union case index. Because the default arm shares tag 0's body, a tag outside
        // 0–2 falls back to tag 0's color.
        switch (state.Tag) {
          case 0:
          default:        {
            CrossPlatformUI.Container<Key,NativeBitmapImage> bigCircle = this.bigCircle;
            ((System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)bigCircle.background).OnNext(Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color((byte)0xff,(byte)0xb8,(byte)0xb8,(byte)0xb8)));
            return null;
          }
          case 1:        {
            CrossPlatformUI.Container<Key,NativeBitmapImage> bigCircle = this.bigCircle;
            ((System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)bigCircle.background).OnNext(Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color((byte)0xff,(byte)0xcc,(byte)0xcc,(byte)0xcc)));
            return null;
          }
          case 2:        {
            CrossPlatformUI.Container<Key,NativeBitmapImage> bigCircle = this.bigCircle;
            ((System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)bigCircle.background).OnNext(Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color((byte)0xff,(byte)0xcc,(byte)0xcc,(byte)0xcc)));
            return null;
          }
        }
      }
    }
    /// <summary>
    /// Mouse handler that ignores its arguments and publishes the captured value into valObv on
    /// every event it receives.
    /// </summary>
    [System.Serializable]
    internal sealed class RadioMouseHandler : Microsoft.FSharp.Core.FSharpFunc<CrossPlatformUI.MouseArgs,Microsoft.FSharp.Core.Unit> {
      public object value;
      public System.Reactive.Subjects.BehaviorSubject<object> valObv;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal RadioMouseHandler(object value,System.Reactive.Subjects.BehaviorSubject<object> valObv) {
        {
          this.value = value;
          this.valObv = valObv;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs args) {
        ((System.Reactive.Subjects.BehaviorSubject<object>)valObv).OnNext(value);
        return null;
      }
    }
    /// <summary>
    /// Same margin shape as ComboOffsetSetter, applied to the grid container: (0, top, 0, 7).
    /// </summary>
    [System.Serializable]
    internal sealed class GridMarginSetter<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<double,Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Container<Key,NativeBitmapImage> grid;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal GridMarginSetter(CrossPlatformUI.Container<Key,NativeBitmapImage> grid) {
        {
          this.grid = grid;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(double top) {
        ((System.Reactive.Subjects.BehaviorSubject<System.Tuple<double,double,double,double>>)grid.margin).OnNext(new System.Tuple<double,double,double,double>(0d,top,0d,7d));
        return null;
      }
    }
    /// <summary>
    /// Returns the captured x plus its input; for example, 3 and 4 give 7.
    /// </summary>
    [System.Serializable]
    internal sealed class OffsetAdder2 : Microsoft.FSharp.Core.FSharpFunc<double,double> {
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public double x;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal OffsetAdder2(double x) {
        {
          this.x = x;
        }
      }
      public override double Invoke(double y) {
        return x+y;
      }
    }
    /// <summary>
    /// True when the given SaveScreenShotMode equals the captured one under F# structural equality.
    /// </summary>
    [System.Serializable]
    internal sealed class SaveModeComparer : Microsoft.FSharp.Core.FSharpFunc<ViewModel.SaveScreenShotMode,bool> {
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public ViewModel.SaveScreenShotMode x;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal SaveModeComparer(ViewModel.SaveScreenShotMode x) {
        {
          this.x = x;
        }
      }
      public override bool Invoke(ViewModel.SaveScreenShotMode y) {
        return x.Equals((object)y,Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
      }
    }
    /// <summary>
    /// Styles a button from a (flag, ButtonState) pair by deriving, in turn, the inner grid's
    /// background, the text color and the cursor.
    /// </summary>
    [System.Serializable]
    internal sealed class ButtonStateStyler<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<bool,UIUtils.ButtonState>,Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Container<Key,NativeBitmapImage> gridInner;
      public CrossPlatformUI.TextBlock textBlock;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ButtonStateStyler(CrossPlatformUI.Container<Key,NativeBitmapImage> gridInner,CrossPlatformUI.TextBlock textBlock) {
        {
          this.gridInner = gridInner;
          this.textBlock = textBlock;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<bool,UIUtils.ButtonState> tupledArg) {
        bool item1 = tupledArg.Item1;
        UIUtils.ButtonState item2 = tupledArg.Item2;
        CrossPlatformUI.Container<Key,NativeBitmapImage> gridInner = this.gridInner;
        System.Tuple<bool,UIUtils.ButtonState> tupledArg1 = new System.Tuple<bool,UIUtils.ButtonState>(item1,item2);
        CrossPlatformUI.Color matchValue;
        // With the flag true, the background is picked by tag: tag 0 gives veryLightGray, tag 1
        // cyan, tag 2 darkGray, and any other tag cyan. With the flag false, the background is
        // veryLightGray whatever the state.
        if (tupledArg1.Item1) {
          switch (tupledArg1.Item2.Tag) {
            case 0:              {
              matchValue = UIUtils.UIColors.veryLightGray;
              break;
            }
            case 1:              {
              matchValue = UIUtils.UIColors.cyan;
              break;
            }
            case 2:              {
              matchValue = UIUtils.UIColors.darkGray;
              break;
            }
            default:              {
              matchValue = UIUtils.UIColors.cyan;
              break;
            }
          }
        }
        else
          matchValue = UIUtils.UIColors.veryLightGray;
        CrossPlatformUI.Color bgC1 = matchValue;
        ((System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)gridInner.background).OnNext(Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(bgC1));
        CrossPlatformUI.TextBlock textBlock = this.textBlock;
        System.Tuple<bool,UIUtils.ButtonState> tupledArg2 = new System.Tuple<bool,UIUtils.ButtonState>(item1,item2);
        CrossPlatformUI.Color matchValue1;
        // With the flag true, tag 0 gives cyan text and every other tag white text; with the flag
        // false, the text is darkGray. For example, flag true with tag 1 gives white text on cyan,
        // and with tag 0 it gives cyan text on veryLightGray.
        if (tupledArg2.Item1) {
          switch (tupledArg2.Item2.Tag) {
            case 0:              {
              matchValue1 = UIUtils.UIColors.cyan;
              break;
            }
            case 1:              {
              matchValue1 = UIUtils.UIColors.white;
              break;
            }
            default:              {
              matchValue1 = UIUtils.UIColors.white;
              break;
            }
          }
        }
        else
          matchValue1 = UIUtils.UIColors.darkGray;
        // After the text color is pushed, the cursor follows the flag: true shows the hand cursor,
        // and false pushes None (null) to clear it.
        CrossPlatformUI.Color bgC3 = matchValue1;
        ((System.Reactive.Subjects.BehaviorSubject<CrossPlatformUI.Color>)textBlock.color).OnNext(bgC3);
        ((System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor>>)gridInner.cursor).OnNext(item1 ? Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand) : null);
        return null;
      }
    }
    /// <summary>
    /// Predicate over mouse events that ignores its arguments. It is true only while the current
    /// value of pars.afq.SaveScreenShotMode equals PresetFolder, so anything filtered by it reacts
    /// only in that mode.
    /// </summary>
    [System.Serializable]
    internal sealed class MouseArgsFilter<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<CrossPlatformUI.MouseArgs,bool> {
      public SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal MouseArgsFilter(SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars) {
        {
          this.pars = pars;
        }
      }
      public override bool Invoke(CrossPlatformUI.MouseArgs args) {
        ViewModel.SaveScreenShotMode x = pars.afq.SaveScreenShotMode.Value;
        ViewModel.SaveScreenShotMode y = ViewModel.SaveScreenShotMode.PresetFolder;
        return x.Equals((object)y,Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
      }
    }
    /// <summary>
    /// Continuation for the folder picker. It receives the picker's optional result, writes a
    /// chosen path into pars.afq.SaveScreenFolderPath, and returns an async that does nothing more.
    /// </summary>
    [System.Serializable]
    internal sealed class FolderPathApplier<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<string>,Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      public SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsyncBuilder AsyncBuilder;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal FolderPathApplier(SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars,Microsoft.FSharp.Control.FSharpAsyncBuilder builder) {
        {
          this.pars = pars;
          AsyncBuilder = builder;
        }
      }
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.FSharpOption<string> folder) {
        Microsoft.FSharp.Core.FSharpOption<string> opt = folder;
        // None (null) means no folder came back. The builder's Zero is an async that completes
        // with unit and changes nothing.
        if (opt == null) {
          Microsoft.FSharp.Control.FSharpAsyncBuilder builder = this.AsyncBuilder;
          return builder.Zero();
        }
        else {
          Microsoft.FSharp.Core.FSharpOption<string> someFolder = opt;
          // The setting is updated synchronously while this continuation runs, before the returned
          // Zero async is consumed.
          string x = someFolder.Value;
          ((System.Reactive.Subjects.BehaviorSubject<string>)pars.afq.SaveScreenFolderPath).OnNext(x);
          return AsyncBuilder.Zero();
        }
      }
    }
    /// <summary>
    /// Async body equivalent to binding computation and passing its result on. AsyncPrimitives.Bind
    /// starts computation under the given activation context. When computation yields its option
    /// result, Bind passes it to binder and continues with the async that binder returns.
    /// </summary>
    [System.Serializable]
    internal sealed class AsyncBindActivation : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>,Microsoft.FSharp.Control.AsyncReturn> {
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.FSharpOption<string>> computation;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<string>,Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal AsyncBindActivation(Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.FSharpOption<string>> computation,Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<string>,Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder) {
        {
          this.computation = computation;
          this.binder = binder;
        }
      }
      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
        return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit,Microsoft.FSharp.Core.FSharpOption<string>>(ctxt,computation,binder);
      }
    }
    /// <summary>
    /// Delayed body of the picker async. It asks pars.agc, invoked with unit, for an async that
    /// produces an optional folder, then binds that async to a FolderPathApplier sharing the same
    /// builder.
    /// </summary>
    [System.Serializable]
    internal sealed class FolderPickerAsync<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit,Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      public SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsyncBuilder AsyncBuilder;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal FolderPickerAsync(SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars,Microsoft.FSharp.Control.FSharpAsyncBuilder builder) {
        {
          this.pars = pars;
          AsyncBuilder = builder;
        }
      }
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        // This runs only when the async actually starts, because the builder's Delay wraps this
        // closure, so every run requests a fresh computation from pars.agc.
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.FSharpOption<string>> computation = pars.agc.Invoke(null);
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<string>,Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder = new BindingClosures.FolderPathApplier<NativeBitmapImage,Key>(pars,AsyncBuilder);
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new BindingClosures.AsyncBindActivation(computation,binder));
      }
    }
    /// <summary>
    /// Click handler that builds and starts the folder-picking async on every click it receives,
    /// without waiting for its result.
    /// </summary>
    [System.Serializable]
    internal sealed class FolderPickerClickHandler<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<CrossPlatformUI.MouseArgs,Microsoft.FSharp.Core.Unit> {
      public SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal FolderPickerClickHandler(SideWindows.CreateSettingsSideWindowParam<Key,NativeBitmapImage> pars) {
        {
          this.pars = pars;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs args) {
        Microsoft.FSharp.Control.FSharpAsyncBuilder builder = Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder;
        // Delay defers the body, so pars.agc is not touched until the async is started on the next
        // line.
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation = builder.Delay<Microsoft.FSharp.Core.Unit>((Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit,Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>)new BindingClosures.FolderPickerAsync<NativeBitmapImage,Key>(pars,builder));
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> copyOfStruct = computation;
        // StartImmediate runs the async on the current thread up to its first asynchronous wait
        // and then returns to the caller. Passing null means None for the cancellation token, so
        // the default cancellation token is used.
        Microsoft.FSharp.Control.FSharpAsync.StartImmediate(copyOfStruct,(Microsoft.FSharp.Core.FSharpOption<System.Threading.CancellationToken>)null);
        return null;
      }
    }
    /// <summary>
    /// Shows the save folder in the text block. When the path equals the current user's Desktop
    /// folder, it shows the localized settings_desktop string obtained from getStrPC; otherwise it
    /// shows the path itself.
    /// </summary>
    [System.Serializable]
    internal sealed class DesktopLabelSetter : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string>,string>,Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.TextBlock textBlock;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DesktopLabelSetter(CrossPlatformUI.TextBlock textBlock) {
        {
          this.textBlock = textBlock;
        }
      }
      public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string>,string> tupledArg) {
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang,string>>,string> getStrPC = tupledArg.Item1;
        string savefpath = tupledArg.Item2;
        CrossPlatformUI.TextBlock textBlock = this.textBlock;
        string matchValue;
        // string.Equals is ordinal and case-sensitive, so a path that differs from GetFolderPath's
        // result only in letter case or a trailing separator is shown raw. A null path never
        // equals the Desktop folder, so null is pushed as the text.
        if (string.Equals(savefpath,System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)))
          matchValue = getStrPC.Invoke(UIStrings.Strings.settings_desktop);
        else
          matchValue = savefpath;
        ((System.Reactive.Subjects.BehaviorSubject<string>)textBlock.text).OnNext(matchValue);
        return null;
      }
    }
    [System.Serializable]
    internal sealed partial class GridMarginSetter2<NativeBitmapImage,Key> : Microsoft.FSharp.Core.FSharpFunc<double,Microsoft.FSharp.Core.Unit> {
      public CrossPlatformUI.Container<Key,NativeBitmapImage> grid;
    }
  }
}
