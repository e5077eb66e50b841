/*
 * Adapts a WPF ComboBox, and a MediaElement used for video, to a cross-platform combo box model by
 * using F# function objects (closures). Items arrive as (content, tag) pairs and become
 * ComboBoxItems that keep the tag in Tag. Replacing the items keeps the previously selected tag
 * selected. Values coming from the model set a TextBlock's text and the combo's SelectedItem.
 * SelectionChanged, DropDownOpened and DropDownClosed events push the tag or drop-down state back
 * through cb.value and cb.isDropDownOpen. Adder/remover pairs attach and detach handlers, and
 * factory classes turn curried F# callbacks into .NET delegates for those pairs.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace CrossPlatformUIWin
{
    public static partial class CPtoWPF
    {
        internal sealed partial class VideoPlayer : FSharpFunc<Tuple<double, Tuple<bool, FSharpOption<string>>>, Unit>
        {
            /// <summary>
            /// Holds the MediaElement whose Source is replaced on every invocation.
            /// </summary>
            internal VideoPlayer(MediaElement video)
            {
                this.video = video;
            }

            /// <summary>
            /// Only the optional file name in the innermost tuple is read; the double and the bool
            /// are ignored here.
            /// </summary>
            public override Unit Invoke(Tuple<double, Tuple<bool, FSharpOption<string>>> tupledArg)
            {
                FSharpOption<string> fileName = tupledArg.Item2.Item2;
                Uri source;
                if (fileName != null)
                {
                    // GetDirectoryName on a base directory with a trailing separator drops only
                    // that separator, so "C:\app\" gives "C:\app".
                    string baseDir = System.IO.Path.GetDirectoryName(AppContext.BaseDirectory);
                    // With base "C:\app" and file "clip.mp4" this yields "C:\app\video\clip.mp4",
                    // which the Uri constructor accepts as an absolute file path.
                    string name = System.IO.Path.Combine(baseDir, "video", fileName.Value);
                    source = new Uri(name);
                }
                else
                {
                    // None clears the source, so the MediaElement no longer has media to play.
                    source = null;
                }
                video.Source = source;
                // Null is the runtime value of F# unit, so returning it means "no result".
                return null;
            }
        }

        internal sealed class GreaterThanOnePredicate : FSharpFunc<double, bool>
        {
            internal static readonly GreaterThanOnePredicate Instance = new GreaterThanOnePredicate();

            internal GreaterThanOnePredicate()
            {
            }

            public override bool Invoke(double s)
            {
                // Strictly greater: 1.0 itself returns false.
                return s > 1.0;
            }
        }

        internal sealed class FrameworkElementAdapter : FSharpFunc<MediaElement, Unit>
        {
            /// <summary>
            /// Takes any FrameworkElement, so one action can be shared across element types.
            /// </summary>
            public FSharpFunc<FrameworkElement, Unit> frameworkAction;

            internal FrameworkElementAdapter(FSharpFunc<FrameworkElement, Unit> frameworkAction)
            {
                this.frameworkAction = frameworkAction;
            }

            /// <summary>
            /// Lets a FrameworkElement action be passed where an action on a MediaElement is
            /// expected; the element is forwarded unchanged.
            /// </summary>
            public override Unit Invoke(MediaElement element)
            {
                return frameworkAction.Invoke(element);
            }
        }

        internal sealed partial class TextBlockToggle : FSharpFunc<bool, Unit>
        {
            public TextBlock textBlock;

            internal TextBlockToggle(TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }
        }

        internal sealed partial class BorderPolygonToggle : FSharpFunc<bool, Unit>
        {
            public Border border;
            public Polygon polygon;

            internal BorderPolygonToggle(Border border, Polygon polygon)
            {
                this.border = border;
                this.polygon = polygon;
            }
        }

        internal sealed class ComboItemTagSelector : FSharpFunc<ComboBoxItem, string>
        {
            internal static readonly ComboItemTagSelector Instance = new ComboItemTagSelector();

            internal ComboItemTagSelector()
            {
            }

            public override string Invoke(ComboBoxItem i)
            {
                // Assumes every item's Tag is a string or null; any other Tag type makes this cast
                // throw.
                return (string)i.Tag;
            }
        }

        internal sealed class ComboItemSelectedPredicate : FSharpFunc<ComboBoxItem, bool>
        {
            internal static readonly ComboItemSelectedPredicate Instance = new ComboItemSelectedPredicate();

            internal ComboItemSelectedPredicate()
            {
            }

            public override bool Invoke(ComboBoxItem item)
            {
                // Used with Seq.tryFind, so the first selected item wins if several report
                // IsSelected.
                return item.IsSelected;
            }
        }

        internal sealed class ComboItemFactory : FSharpFunc<Tuple<string, string>, ComboBoxItem>
        {
            /// <summary>
            /// Tag of the item that was selected before a rebuild, or None when nothing was
            /// selected.
            /// </summary>
            public FSharpOption<string> cbSelectedValue;

            internal ComboItemFactory(FSharpOption<string> cbSelectedValue)
            {
                this.cbSelectedValue = cbSelectedValue;
            }

            public override ComboBoxItem Invoke(Tuple<string, string> tupledArg)
            {
                string content = tupledArg.Item1;
                string tag = tupledArg.Item2;
                ComboBoxItem item = new ComboBoxItem();
                item.Content = content;
                item.Tag = tag;
                // Marks the new item selected only when a previous tag exists and matches with
                // ordinal string.Equals. For example, previous "b" and new pairs
                // ("A","a"),("B","b") select only the "B" item. With None, no new item is marked.
                item.IsSelected = cbSelectedValue != null && string.Equals(cbSelectedValue.Value, tag);
                return item;
            }
        }

        internal sealed class ItemAdder : FSharpFunc<object, int>
        {
            public ItemCollection items;

            internal ItemAdder(ItemCollection items)
            {
                this.items = items;
            }

            public override int Invoke(object item)
            {
                // ItemCollection.Add returns the new item's index, which callers here do not use.
                return items.Add(item);
            }
        }

        internal sealed class ItemAddAction : FSharpFunc<object, Unit>
        {
            public FSharpFunc<object, int> addItem;

            internal ItemAddAction(FSharpFunc<object, int> addItem)
            {
                this.addItem = addItem;
            }

            public override Unit Invoke(object x)
            {
                // Discards the index so the call fits Seq.iter, which expects a unit-returning
                // function.
                addItem.Invoke(x);
                return null;
            }
        }

        internal sealed class ComboItemsReplacer : FSharpFunc<FSharpList<Tuple<string, string>>, Unit>
        {
            public ComboBox comboBox;

            internal ComboItemsReplacer(ComboBox comboBox)
            {
                this.comboBox = comboBox;
            }

            public override Unit Invoke(FSharpList<Tuple<string, string>> items)
            {
                // Reads the selected tag before the items are cleared, because Clear discards the
                // items that carry that selection. Every current item must be a ComboBoxItem, or
                // enumerating the cast sequence throws.
                FSharpOption<string> selectedValue = OptionModule.Map<ComboBoxItem, string>(
                    ComboItemTagSelector.Instance,
                    SeqModule.TryFind<ComboBoxItem>(ComboItemSelectedPredicate.Instance, SeqModule.Cast<ComboBoxItem>(comboBox.Items)));
                // The new items are all built before Clear, so the old selection can still be
                // matched by tag.
                FSharpList<ComboBoxItem> newItems = ListModule.Map<Tuple<string, string>, ComboBoxItem>(new ComboItemFactory(selectedValue), items);
                comboBox.Items.Clear();
                // Adds the items in list order, so their index order in the combo follows the
                // input list.
                SeqModule.Iterate<object>(new ItemAddAction(new ItemAdder(comboBox.Items)), SeqModule.Cast<object>(newItems));
                return null;
            }
        }

        internal sealed class ComboEnabledSetter : FSharpFunc<bool, Unit>
        {
            public ComboBox comboBox;

            internal ComboEnabledSetter(ComboBox comboBox)
            {
                this.comboBox = comboBox;
            }

            public override Unit Invoke(bool enabled)
            {
                // Writes straight to IsEnabled, so a disabled combo also stops taking user input.
                comboBox.IsEnabled = enabled;
                return null;
            }
        }

        internal sealed class DropDownStateForwarder : FSharpFunc<EventArgs, Unit>
        {
            public CrossPlatformUI.ComboBox cb;
            public ComboBox comboBox;

            internal DropDownStateForwarder(CrossPlatformUI.ComboBox cb, ComboBox comboBox)
            {
                this.cb = cb;
                this.comboBox = comboBox;
            }

            public override Unit Invoke(EventArgs args)
            {
                // Reads IsDropDownOpen when the event fires rather than assuming open or closed,
                // so one instance can serve both the opened and the closed event.
                cb.isDropDownOpen.OnNext(comboBox.IsDropDownOpen);
                return null;
            }
        }

        internal sealed class DropDownClosedAdder : FSharpFunc<EventHandler, Unit>
        {
            public ComboBox comboBox;

            internal DropDownClosedAdder(ComboBox comboBox)
            {
                this.comboBox = comboBox;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                // Attaching and detaching work by delegate identity: the remover only takes off a
                // handler when it receives the same delegate instance that was added.
                comboBox.DropDownClosed += eventDelegate;
                return null;
            }
        }

        internal sealed class DropDownClosedRemover : FSharpFunc<EventHandler, Unit>
        {
            public ComboBox comboBox;

            internal DropDownClosedRemover(ComboBox comboBox)
            {
                this.comboBox = comboBox;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                // Removing a delegate that was never added does nothing.
                comboBox.DropDownClosed -= eventDelegate;
                return null;
            }
        }

        internal sealed class EventHandlerWrapper
        {
            /// <summary>
            /// Curried F# callback that takes the sender first and then the event args.
            /// </summary>
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

            public EventHandlerWrapper(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, EventArgs e)
            {
                // InvokeFast applies both curried arguments in one call instead of first building
                // a partial function.
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, e);
            }
        }

        internal sealed class EventHandlerWrapperFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            internal static readonly EventHandlerWrapperFactory Instance = new EventHandlerWrapperFactory();

            internal EventHandlerWrapperFactory()
            {
            }

            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                // Each call wraps the callback in a new delegate, so a caller must keep the
                // returned delegate to detach it later.
                return new EventHandler(new EventHandlerWrapper(callback).Invoke);
            }
        }

        internal sealed class DropDownOpenedAdder : FSharpFunc<EventHandler, Unit>
        {
            public ComboBox comboBox;

            internal DropDownOpenedAdder(ComboBox comboBox)
            {
                this.comboBox = comboBox;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                // DropDownOpened counterpart of DropDownClosedAdder, for the same handler shape.
                comboBox.DropDownOpened += eventDelegate;
                return null;
            }
        }

        internal sealed class DropDownOpenedRemover : FSharpFunc<EventHandler, Unit>
        {
            public ComboBox comboBox;

            internal DropDownOpenedRemover(ComboBox comboBox)
            {
                this.comboBox = comboBox;
            }

            public override Unit Invoke(EventHandler eventDelegate)
            {
                comboBox.DropDownOpened -= eventDelegate;
                return null;
            }
        }

        internal sealed class DropDownOpenedWrapper
        {
            public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

            public DropDownOpenedWrapper(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, EventArgs e)
            {
                // Same curried dispatch as EventHandlerWrapper, kept separate for the
                // DropDownOpened event.
                FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, e);
            }
        }

        internal sealed class DropDownOpenedWrapperFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler>
        {
            internal static readonly DropDownOpenedWrapperFactory Instance = new DropDownOpenedWrapperFactory();

            internal DropDownOpenedWrapperFactory()
            {
            }

            public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
            {
                // As in EventHandlerWrapperFactory, every call creates a distinct delegate
                // instance.
                return new EventHandler(new DropDownOpenedWrapper(callback).Invoke);
            }
        }

        internal sealed class TagEqualsPredicate : FSharpFunc<ComboBoxItem, bool>
        {
            public string tag;

            internal TagEqualsPredicate(string tag)
            {
                this.tag = tag;
            }

            public override bool Invoke(ComboBoxItem item)
            {
                // Tags are compared as strings with ordinal equality; a null Tag matches only a
                // null tag.
                return string.Equals((string)item.Tag, tag);
            }
        }

        internal sealed class ContentByTagFinder : FSharpFunc<string, string>
        {
            public ComboBox comboBox;

            internal ContentByTagFinder(ComboBox comboBox)
            {
                this.comboBox = comboBox;
            }

            public override string Invoke(string tag)
            {
                // Seq.find raises an exception when no item has the tag, so the tag must be
                // present among the current items.
                ComboBoxItem item = SeqModule.Find<ComboBoxItem>(new TagEqualsPredicate(tag), SeqModule.Cast<ComboBoxItem>(comboBox.Items));
                // Assumes the item's Content is a string, as set by ComboItemFactory.
                return (string)item.Content;
            }
        }

        internal sealed class TagEqualsMatcher : FSharpFunc<ComboBoxItem, bool>
        {
            public string tag;

            internal TagEqualsMatcher(string tag)
            {
                this.tag = tag;
            }

            public override bool Invoke(ComboBoxItem item)
            {
                // Same test as TagEqualsPredicate; used to find the item to select rather than its
                // text.
                return string.Equals((string)item.Tag, tag);
            }
        }

        internal sealed class SelectedValueBinder : FSharpFunc<FSharpOption<string>, Unit>
        {
            public TextBlock textBlock;
            public ComboBox comboBox;

            internal SelectedValueBinder(TextBlock textBlock, ComboBox comboBox)
            {
                this.textBlock = textBlock;
                this.comboBox = comboBox;
            }

            public override Unit Invoke(FSharpOption<string> value)
            {
                // None becomes an empty string. Some tag shows that item's Content, for example
                // tag "b" shows "B" for the pair ("B","b"). A tag with no matching item throws
                // here, before the selection is touched.
                textBlock.Text = OptionModule.DefaultValue<string>("", OptionModule.Map<string, string>(new ContentByTagFinder(comboBox), value));
                ComboBoxItem selected;
                // The tag is looked up a second time to get the item itself rather than its text.
                if (value != null)
                {
                    selected = SeqModule.Find<ComboBoxItem>(new TagEqualsMatcher(value.Value), SeqModule.Cast<ComboBoxItem>(comboBox.Items));
                }
                else
                {
                    // Null clears the combo's selection for None.
                    selected = null;
                }
                // Setting SelectedItem programmatically raises SelectionChanged on the ComboBox.
                comboBox.SelectedItem = selected;
                return null;
            }
        }

        internal sealed class SelectionChangedAdder : FSharpFunc<SelectionChangedEventHandler, Unit>
        {
            public ComboBox comboBox;

            internal SelectionChangedAdder(ComboBox comboBox)
            {
                this.comboBox = comboBox;
            }

            public override Unit Invoke(SelectionChangedEventHandler eventDelegate)
            {
                comboBox.SelectionChanged += eventDelegate;
                return null;
            }
        }

        internal sealed class SelectionChangedRemover : FSharpFunc<SelectionChangedEventHandler, Unit>
        {
            public ComboBox comboBox;

            internal SelectionChangedRemover(ComboBox comboBox)
            {
                this.comboBox = comboBox;
            }

            public override Unit Invoke(SelectionChangedEventHandler eventDelegate)
            {
                comboBox.SelectionChanged -= eventDelegate;
                return null;
            }
        }

        internal sealed class SelectionChangedWrapper
        {
            public FSharpFunc<object, FSharpFunc<SelectionChangedEventArgs, Unit>> callback;

            public SelectionChangedWrapper(FSharpFunc<object, FSharpFunc<SelectionChangedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, SelectionChangedEventArgs e)
            {
                FSharpFunc<object, SelectionChangedEventArgs>.InvokeFast<Unit>(callback, sender, e);
            }
        }

        internal sealed class SelectionChangedWrapperFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<SelectionChangedEventArgs, Unit>>, SelectionChangedEventHandler>
        {
            internal static readonly SelectionChangedWrapperFactory Instance = new SelectionChangedWrapperFactory();

            internal SelectionChangedWrapperFactory()
            {
            }

            public override SelectionChangedEventHandler Invoke(FSharpFunc<object, FSharpFunc<SelectionChangedEventArgs, Unit>> callback)
            {
                return new SelectionChangedEventHandler(new SelectionChangedWrapper(callback).Invoke);
            }
        }

        internal sealed class SelectionValuePublisher : FSharpFunc<SelectionChangedEventArgs, Unit>
        {
            public CrossPlatformUI.ComboBox cb;
            public ComboBox comboBox;

            internal SelectionValuePublisher(CrossPlatformUI.ComboBox cb, ComboBox comboBox)
            {
                this.cb = cb;
                this.comboBox = comboBox;
            }

            public override Unit Invoke(SelectionChangedEventArgs args)
            {
                // Skips the event when the list is empty or nothing is selected, for example while
                // the items are being cleared. Clearing a selection therefore never publishes None
                // from here; only Some tag values are sent.
                if (comboBox.Items.Count > 0 && comboBox.SelectedItem is ComboBoxItem selected)
                {
                    string tag = (string)selected.Tag;
                    // Pushes the tag, not the displayed content, to the model's value stream.
                    cb.value.OnNext(FSharpOption<string>.Some(tag));
                    return null;
                }
                return null;
            }
        }

        internal sealed class GridFrameworkAdapter : FSharpFunc<Grid, Unit>
        {
            public FSharpFunc<FrameworkElement, Unit> frameworkAction;

            internal GridFrameworkAdapter(FSharpFunc<FrameworkElement, Unit> frameworkAction)
            {
                this.frameworkAction = frameworkAction;
            }

            public override Unit Invoke(Grid grid)
            {
                // Forwards the Grid unchanged, so a FrameworkElement action can be used where a
                // Grid action is expected.
                return frameworkAction.Invoke(grid);
            }
        }

        internal sealed class BorderMouseDownAdder : FSharpFunc<MouseButtonEventHandler, Unit>
        {
            public Border border;

            internal BorderMouseDownAdder(Border border)
            {
                this.border = border;
            }

            public override Unit Invoke(MouseButtonEventHandler eventDelegate)
            {
                // Handlers are added to the Border's MouseDown event, which covers clicks with any
                // mouse button.
                border.MouseDown += eventDelegate;
                return null;
            }
        }

        internal sealed class BorderMouseDownRemover : FSharpFunc<MouseButtonEventHandler, Unit>
        {
            public Border border;

            internal BorderMouseDownRemover(Border border)
            {
                this.border = border;
            }

            public override Unit Invoke(MouseButtonEventHandler eventDelegate)
            {
                // As with the other removers, only the exact delegate instance that was added is
                // removed.
                border.MouseDown -= eventDelegate;
                return null;
            }
        }

        internal sealed partial class BorderMouseCallbackHolder
        {
            /// <summary>
            /// Curried mouse callback that takes the sender first and then MouseButtonEventArgs.
            /// </summary>
            public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;
        }
    }
}
