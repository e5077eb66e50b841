#pragma warning disable 1591

namespace App.Settings {
    internal static partial class BindingClosures {
      internal sealed partial class GridMarginSetter2<NativeBitmapImage, Key> : Microsoft.FSharp.Core.FSharpFunc<double, Microsoft.FSharp.Core.Unit> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal GridMarginSetter2(CrossPlatformUI.Container<Key, NativeBitmapImage> grid) {
          this.grid = grid;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(double top) {
          ((System.Reactive.Subjects.SubjectBase<System.Tuple<double, double, double, double>>)grid.margin).OnNext(new System.Tuple<double, double, double, double>(0d, top, 0d, 12d));

          return null;
        }
      }

      [System.Serializable]
      internal sealed class OffsetAdder3 : Microsoft.FSharp.Core.FSharpFunc<double, double> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public double offset;

        [System.Diagnostics.DebuggerNonUserCode]
        internal OffsetAdder3(double offset) {
          this.offset = offset;
        }

        public override double Invoke(double y) {
          return offset + y;
        }
      }

      [System.Serializable]
      internal sealed class HotkeyMouseHandler<NativeBitmapImage, Key> : Microsoft.FSharp.Core.FSharpFunc<CrossPlatformUI.MouseArgs, Microsoft.FSharp.Core.Unit> {
        public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

        public System.Reactive.Subjects.BehaviorSubject<bool> showPressKeyCombo;

        public System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>> hotkey;

        [System.Diagnostics.DebuggerNonUserCode]
        internal HotkeyMouseHandler(SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars, System.Reactive.Subjects.BehaviorSubject<bool> showPressKeyCombo, System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>> hotkey) {
          this.pars = pars;
          this.showPressKeyCombo = showPressKeyCombo;
          this.hotkey = hotkey;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs mouseArgs) {
          if (pars.afq.HotkeysEnabled.Value) {
            System.Tuple<System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>>, System.Reactive.Subjects.BehaviorSubject<bool>> tupledArg = new System.Tuple<System.Reactive.Subjects.BehaviorSubject<System.Tuple<Key, Microsoft.FSharp.Collections.FSharpList<Key>, bool>>, System.Reactive.Subjects.BehaviorSubject<bool>>(hotkey, showPressKeyCombo);

            System.Reactive.Subjects.BehaviorSubject<bool> x = tupledArg.Item2;

            ((System.Reactive.Subjects.SubjectBase<bool>)x).OnNext(true);

            return null;
          }

          return null;
        }
      }

      [System.Serializable]
      internal sealed class HotkeyLabelUpdater : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, Microsoft.FSharp.Core.Unit> {
        public Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>> nameString;

        public CrossPlatformUI.TextBlock nameTextBlock;

        [System.Diagnostics.DebuggerNonUserCode]
        internal HotkeyLabelUpdater(Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>> nameString, CrossPlatformUI.TextBlock nameTextBlock) {
          this.nameString = nameString;
          this.nameTextBlock = nameTextBlock;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> getStr) {
          ((System.Reactive.Subjects.SubjectBase<string>)nameTextBlock.text).OnNext(getStr.Invoke(nameString));

          return null;
        }
      }

      [System.Serializable]
      internal sealed class ContainsSpecializer : Microsoft.FSharp.Core.FSharpTypeFunc {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ContainsSpecializer() {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override object Specialize<T>() {
          return new BindingClosures.ListContainsTest<T>(this);
        }

        internal static readonly BindingClosures.ContainsSpecializer Instance = new BindingClosures.ContainsSpecializer();
      }

      [System.Serializable]
      internal sealed class ListContainsTest<T> : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<T, Microsoft.FSharp.Collections.FSharpList<T>, bool> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public BindingClosures.ContainsSpecializer typeFunc;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ListContainsTest(BindingClosures.ContainsSpecializer typeFunc) {
          this.typeFunc = typeFunc;
        }

        public override bool Invoke(T item, Microsoft.FSharp.Collections.FSharpList<T> xs1) {
          while (true) {
            if (xs1.TailOrNull == null) {
              return false;
            }

            Microsoft.FSharp.Collections.FSharpList<T> current = xs1;
            Microsoft.FSharp.Collections.FSharpList<T> xs2 = current.TailOrNull;
            T head = current.HeadOrDefault;

            if (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<T>(item, head)) {
              return true;
            }

            xs1 = xs2;
          }
        }
      }

      [System.Serializable]
      internal sealed class LangInListTest : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang>, bool> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public ViewModel.Lang value;

        [System.Diagnostics.DebuggerNonUserCode]
        internal LangInListTest(ViewModel.Lang value) {
          this.value = value;
        }

        public override bool Invoke(Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang> source) {
          Microsoft.FSharp.Core.FSharpTypeFunc op = BindingClosures.ContainsSpecializer.Instance;

          ViewModel.Lang x = value;

          Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang> y = source;

          bool contains = Microsoft.FSharp.Core.FSharpFunc<ViewModel.Lang, Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang>>.InvokeFast<bool>((Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<ViewModel.Lang, Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang>, bool>)op.Specialize<ViewModel.Lang>(), x, y);

          return contains;
        }
      }

      [System.Serializable]
      internal sealed class FontSizeUpdater : Microsoft.FSharp.Core.FSharpFunc<ViewModel.Lang, Microsoft.FSharp.Core.Unit> {
        public Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang> smallLangs;

        public CrossPlatformUI.TextBlock nameTextBlock;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FontSizeUpdater(Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang> smallLangs, CrossPlatformUI.TextBlock nameTextBlock) {
          this.smallLangs = smallLangs;
          this.nameTextBlock = nameTextBlock;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(ViewModel.Lang lang) {
          System.Reactive.Subjects.BehaviorSubject<double> fontSize = nameTextBlock.fontSize;

          Microsoft.FSharp.Collections.FSharpList<ViewModel.Lang> langs = smallLangs;

          ViewModel.Lang currentLang = lang;

          double size;

          if (new BindingClosures.LangInListTest(currentLang).Invoke(langs)) {
            size = 10d;
          }
          else {
            size = 14d;
          }

          ((System.Reactive.Subjects.SubjectBase<double>)fontSize).OnNext(size);

          return null;
        }
      }

      [System.Serializable]
      internal sealed class HotKeyStateUpdater<NativeBitmapImage, Key> : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<bool, System.Tuple<UIUtils.ButtonState, System.Tuple<ViewModel.Lang, System.Tuple<bool, string>>>>, Microsoft.FSharp.Core.Unit> {
        public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;

        public CrossPlatformUI.TextBlock hotKeyTextBlock;

        [System.Diagnostics.DebuggerNonUserCode]
        internal HotKeyStateUpdater(CrossPlatformUI.Container<Key, NativeBitmapImage> grid, CrossPlatformUI.TextBlock hotKeyTextBlock) {
          this.grid = grid;
          this.hotKeyTextBlock = hotKeyTextBlock;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<bool, System.Tuple<UIUtils.ButtonState, System.Tuple<ViewModel.Lang, System.Tuple<bool, string>>>> tupledArg) {
          bool visible = tupledArg.Item1;

          System.Tuple<UIUtils.ButtonState, System.Tuple<ViewModel.Lang, System.Tuple<bool, string>>> tuple = tupledArg.Item2;

          System.Tuple<UIUtils.ButtonState, System.Tuple<ViewModel.Lang, System.Tuple<bool, string>>> tuple2 = tuple;

          string text = tuple2.Item2.Item2.Item2;

          UIUtils.ButtonState state = tuple2.Item1;

          bool hotkeyButton = tuple2.Item2.Item2.Item1;

          CrossPlatformUI.TextBlock hotKeyTextBlock = this.hotKeyTextBlock;

          if (visible) {
            if (hotkeyButton) {
              ((System.Reactive.Subjects.SubjectBase<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)grid.background).OnNext(Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(UIUtils.UIColors.cyan));

              ((System.Reactive.Subjects.SubjectBase<CrossPlatformUI.Color>)hotKeyTextBlock.color).OnNext(UIUtils.UIColors.white);
            }
            else {
              System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>> background = grid.background;

              CrossPlatformUI.Color backgroundColor;

              UIUtils.ButtonState buttonState = state;

              switch (buttonState.Tag) {
                case 0:
                  backgroundColor = UIUtils.UIColors.veryLightGray;

                  break;
                case 2:
                  backgroundColor = UIUtils.UIColors.darkGray;

                  break;
                default:
                  backgroundColor = UIUtils.UIColors.cyan;

                  break;
              }

              ((System.Reactive.Subjects.SubjectBase<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)background).OnNext(Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(backgroundColor));

              System.Reactive.Subjects.BehaviorSubject<CrossPlatformUI.Color> textColorSubject = hotKeyTextBlock.color;

              CrossPlatformUI.Color textColor;

              UIUtils.ButtonState buttonState2 = state;

              switch (buttonState2.Tag) {
                case 0:
                  textColor = UIUtils.UIColors.cyan;

                  break;
                case 2:
                  textColor = UIUtils.UIColors.white;

                  break;
                default:
                  textColor = UIUtils.UIColors.white;

                  break;
              }

              ((System.Reactive.Subjects.SubjectBase<CrossPlatformUI.Color>)textColorSubject).OnNext(textColor);
            }
          }
          else {
            ((System.Reactive.Subjects.SubjectBase<CrossPlatformUI.Color>)hotKeyTextBlock.color).OnNext(CrossPlatformUI.Colors.darkGray);

            CrossPlatformUI.Color disabledBackground = UIUtils.UIColors.veryLightGray;

            ((System.Reactive.Subjects.SubjectBase<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>>)grid.background).OnNext(Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Color>.Some(disabledBackground));
          }

          System.Reactive.Subjects.BehaviorSubject<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor>> cursor = grid.cursor;

          Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor> cursorValue;

          if (visible) {
            cursorValue = Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand);
          }
          else {
            cursorValue = null;
          }

          ((System.Reactive.Subjects.SubjectBase<Microsoft.FSharp.Core.FSharpOption<CrossPlatformUI.Cursor>>)cursor).OnNext(cursorValue);

          ((System.Reactive.Subjects.SubjectBase<string>)hotKeyTextBlock.text).OnNext(text);

          return null;
        }
      }

      [System.Serializable]
      internal sealed class HotkeyEnabledSubscriber<NativeBitmapImage, Key> : Microsoft.FSharp.Core.FSharpFunc<bool, Microsoft.FSharp.Core.Unit> {
        public CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid;

        [System.Diagnostics.DebuggerNonUserCode]
        internal HotkeyEnabledSubscriber(CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid) {
          this.parentGrid = parentGrid;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(bool visible) {
          ((System.Reactive.Subjects.SubjectBase<bool>)parentGrid.visible).OnNext(visible);

          return null;
        }
      }

      [System.Serializable]
      internal sealed class HotkeyOffsetSetter<NativeBitmapImage, Key> : Microsoft.FSharp.Core.FSharpFunc<double, Microsoft.FSharp.Core.Unit> {
        public CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid;

        [System.Diagnostics.DebuggerNonUserCode]
        internal HotkeyOffsetSetter(CrossPlatformUI.Container<Key, NativeBitmapImage> parentGrid) {
          this.parentGrid = parentGrid;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(double top) {
          ((System.Reactive.Subjects.SubjectBase<System.Tuple<double, double, double, double>>)parentGrid.margin).OnNext(new System.Tuple<double, double, double, double>(0d, top, 0d, 4d));

          return null;
        }
      }

      [System.Serializable]
      internal sealed class BehaviorSubjectFactory : Microsoft.FSharp.Core.FSharpFunc<bool, System.Reactive.Subjects.BehaviorSubject<bool>> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal BehaviorSubjectFactory() {
        }

        public override System.Reactive.Subjects.BehaviorSubject<bool> Invoke(bool arg00) {
          return new System.Reactive.Subjects.BehaviorSubject<bool>(arg00);
        }

        internal static readonly BindingClosures.BehaviorSubjectFactory Instance = new BindingClosures.BehaviorSubjectFactory();
      }

      [System.Serializable]
      internal sealed class BoolOffsetMapper : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<bool, double>, double> {
        [System.Diagnostics.DebuggerNonUserCode]
        internal BoolOffsetMapper() {
        }

        public override double Invoke(System.Tuple<bool, double> tupledArg) {
          bool flag = tupledArg.Item1;

          double height;

          height = tupledArg.Item2;

          if (flag) {
            return 24d + 4d + height;
          }

          return height;
        }

        internal static readonly BindingClosures.BoolOffsetMapper Instance = new BindingClosures.BoolOffsetMapper();
      }

      [System.Serializable]
      internal sealed partial class RowsToContentFolder<NativeBitmapImage, Key> : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<SideWindows.SettingsWindowRow<Key>>, System.IObservable<double>, Microsoft.FSharp.Collections.FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>, System.Tuple<System.IObservable<double>, Microsoft.FSharp.Collections.FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>>> {
        public SideWindows.CreateSettingsSideWindowParam<Key, NativeBitmapImage> pars;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

        public CrossPlatformUI.Color magenta;

        public CrossPlatformUI.Container<Key, NativeBitmapImage> standardGeneralGridContainer;
      }
    }
}
#pragma warning restore 1591
