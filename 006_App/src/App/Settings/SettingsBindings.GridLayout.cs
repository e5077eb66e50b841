/*
 * Nested F# function objects that push values into reactive UI properties for the settings screen.
 * One sets a text block's text from a string lookup. One hides a grid when the pro flag is true.
 * One sizes and positions two grids from a width. One compares values with a stored key. Each
 * Invoke returns null, which F# uses for unit.
 */
using System;
using static CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace App.Settings
{
    internal static partial class SettingsBindings
    {
        internal sealed partial class ProOnlyTextUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
            {
                // The lookup function is given the settings_proonly entry and returns the string
                // for the current language.
                textBlock.text.OnNext(getStr.Invoke(UIStrings.Strings.settings_proonly));
                return null;
            }
        }

        [Serializable]
        internal sealed class GridVisibilityUpdater<TChild, TData> : FSharpFunc<bool, Unit>
        {
            public Container<TChild, TData> grid;

            internal GridVisibilityUpdater(Container<TChild, TData> grid)
            {
                this.grid = grid;
            }

            public override Unit Invoke(bool isPro)
            {
                // The grid is visible only while the user is not pro.
                grid.visible.OnNext(!isPro);
                return null;
            }
        }

        [Serializable]
        internal sealed class GridLayoutUpdater<TChild, TData> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public double topMargin;
            public Container<TChild, TData> grid;
            public Container<TChild, TData> textBlockGrid;

            internal GridLayoutUpdater(double topMargin, Container<TChild, TData> grid, Container<TChild, TData> textBlockGrid)
            {
                this.topMargin = topMargin;
                this.grid = grid;
                this.textBlockGrid = textBlockGrid;
            }

            public override Unit Invoke(Tuple<double, double> t)
            {
                // Only the first tuple item is used; the second is ignored.
                double width = t.Item1;
                grid.width.OnNext(FSharpOption<double>.Some(width + 16));
                textBlockGrid.width.OnNext(FSharpOption<double>.Some(width + 16));
                // Left margin is 453 - width. For example, width 100 gives a left margin of 353
                // and a width of 116 on both grids.
                grid.margin.OnNext(new Tuple<double, double, double, double>(260 - width - 32 + 225, topMargin, 0, 0));
                return null;
            }
        }

        [Serializable]
        internal sealed class KeyEqualityTest<Key> : FSharpFunc<Key, bool>
        {
            public Key key;

            internal KeyEqualityTest(Key key)
            {
                this.key = key;
            }

            public override bool Invoke(Key other)
            {
                // Uses F# generic structural equality rather than reference equality.
                return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(key, other);
            }
        }
    }
}
