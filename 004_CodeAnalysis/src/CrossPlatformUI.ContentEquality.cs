/*
 * Gives the Content union value-based equality: two values are equal only when they are the same
 * case and their fields match in order. Each case is a nested subclass that passes a fixed case
 * number to the base constructor and stores its fields in readonly item fields. Equals(object) and
 * IEquatable.Equals use the comparer-free checks, while IStructuralEquatable.Equals passes the
 * caller's IEqualityComparer down to every field. Each instance also carries its own Finalizing
 * event.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;

public static partial class CrossPlatformUI {
    public abstract partial class Content<Key, NativeBitmapImage> : IEquatable<Content<Key, NativeBitmapImage>>, IStructuralEquatable {
        /// <summary>
        /// Structural equality entry point, used by F# structural comparison and
        /// IStructuralEquatable consumers; the given comparer is forwarded to every field
        /// comparison so nested values follow the same rules.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) {
            // The as-cast yields null both for a null argument and for an object of any other
            // type, so either case returns false without throwing.
            var other = obj as Content<Key, NativeBitmapImage>;
            if (other == null) {
                return false;
            }
            // The case numbers must match before any cast below. Each case constructor passes its
            // own number to the base (TextBox 0, Image 1), so after this check both casts in a
            // branch refer to the same subclass.
            if (_tag != other._tag) {
                return false;
            }
            switch (Tag) {
                case 0: {
                    var self = (TextBox)this;
                    var that = (TextBox)other;
                    // The && short-circuits, so item2 is compared only when item1 is already
                    // equal; a TextBox pair with different containers returns false without
                    // touching the text boxes.
                    return self.item1.Equals(that.item1, comp) && self.item2.Equals(that.item2, comp);
                }
                case 1: {
                    var self = (Image)this;
                    var that = (Image)other;
                    // The second field is compared through F#'s generic equality with the comparer
                    // rather than a typed Equals call; the same helper handles the second field of
                    // Grid, ScrollViewer, Canvas, Border, Rectangle, ContentShape and Window.
                    return self.item1.Equals(that.item1, comp) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, self.item2, that.item2);
                }
                case 2: {
                    var self = (Video)this;
                    var that = (Video)other;
                    return self.item1.Equals(that.item1, comp) && self.item2.Equals(that.item2, comp);
                }
                case 3: {
                    var self = (TextBlock)this;
                    var that = (TextBlock)other;
                    return self.item1.Equals(that.item1, comp) && self.item2.Equals(that.item2, comp);
                }
                case 4: {
                    var self = (ComboBox)this;
                    var that = (ComboBox)other;
                    return self.item1.Equals(that.item1, comp) && self.item2.Equals(that.item2, comp);
                }
                case 5: {
                    var self = (Grid)this;
                    var that = (Grid)other;
                    return self.item1.Equals(that.item1, comp) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, self.item2, that.item2);
                }
                case 6: {
                    var self = (ScrollViewer)this;
                    var that = (ScrollViewer)other;
                    // Three-field cases compare item1, item2 and item3 left to right and stop at
                    // the first mismatch.
                    return self.item1.Equals(that.item1, comp)
                        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, self.item2, that.item2)
                        && self.item3.Equals(that.item3, comp);
                }
                case 7: {
                    var self = (Canvas)this;
                    var that = (Canvas)other;
                    return self.item1.Equals(that.item1, comp) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, self.item2, that.item2);
                }
                case 8: {
                    var self = (Border)this;
                    var that = (Border)other;
                    return self.item1.Equals(that.item1, comp)
                        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, self.item2, that.item2)
                        && self.item3.Equals(that.item3, comp);
                }
                case 9: {
                    var self = (Rectangle)this;
                    var that = (Rectangle)other;
                    return self.item1.Equals(that.item1, comp) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, self.item2, that.item2);
                }
                case 10: {
                    var self = (Ellipse)this;
                    var that = (Ellipse)other;
                    // Ellipse has a single field named item rather than item1, so only that one
                    // field decides equality.
                    return self.item.Equals(that.item, comp);
                }
                case 11: {
                    var self = (ContentShape)this;
                    var that = (ContentShape)other;
                    return self.item1.Equals(that.item1, comp) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, self.item2, that.item2);
                }
                case 12: {
                    var self = (Window)this;
                    var that = (Window)other;
                    return self.item1.Equals(that.item1, comp)
                        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, self.item2, that.item2)
                        && self.item3.Equals(that.item3, comp);
                }
                case 13: {
                    var self = (WPFElement)this;
                    var that = (WPFElement)other;
                    // The WPFElement payload is typed as object for the generic helper, so the
                    // comparison falls to the runtime type of the stored value.
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<object>(comp, self.item, that.item);
                }
                // Reached only for a case number outside 0 to 13; such values are never reported
                // equal, even to themselves.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Created once per instance and never replaced, so handlers added through Finalizing stay
        /// attached to this exact value.
        /// </summary>
        private readonly FSharpEvent<Unit> finalizingEvent = new FSharpEvent<Unit>();

        /// <summary>
        /// Exposes the FSharpEvent itself, so F# code can both publish and trigger it from here.
        /// </summary>
        public FSharpEvent<Unit> OnFinalizing {
            get { return finalizingEvent; }
        }

        /// <summary>
        /// CLI-style event wrapper: add and remove go through the Publish view of the same
        /// FSharpEvent, so C# += and -= and F# subscribers share one handler list.
        /// </summary>
        public event FSharpHandler<Unit> Finalizing {
            add { OnFinalizing.Publish.AddHandler(value); }
            remove { OnFinalizing.Publish.RemoveHandler(value); }
        }

        /// <summary>
        /// Typed equality with no comparer; it mirrors the structural version case for case but
        /// uses each field's own Equals and the ER generic helper.
        /// </summary>
        public bool Equals(Content<Key, NativeBitmapImage> obj) {
            if (obj == null) {
                return false;
            }
            if (_tag != obj._tag) {
                return false;
            }
            switch (Tag) {
                case 0: {
                    var self = (TextBox)this;
                    var that = (TextBox)obj;
                    return self.item1.Equals(that.item1) && self.item2.Equals(that.item2);
                }
                case 1: {
                    var self = (Image)this;
                    var that = (Image)obj;
                    // GenericEqualityERIntrinsic uses F# equivalence-relation semantics, in which
                    // a floating NaN equals itself, so equality here stays reflexive.
                    return self.item1.Equals(that.item1) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(self.item2, that.item2);
                }
                case 2: {
                    var self = (Video)this;
                    var that = (Video)obj;
                    return self.item1.Equals(that.item1) && self.item2.Equals(that.item2);
                }
                case 3: {
                    var self = (TextBlock)this;
                    var that = (TextBlock)obj;
                    return self.item1.Equals(that.item1) && self.item2.Equals(that.item2);
                }
                case 4: {
                    var self = (ComboBox)this;
                    var that = (ComboBox)obj;
                    return self.item1.Equals(that.item1) && self.item2.Equals(that.item2);
                }
                case 5: {
                    var self = (Grid)this;
                    var that = (Grid)obj;
                    return self.item1.Equals(that.item1) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(self.item2, that.item2);
                }
                case 6: {
                    var self = (ScrollViewer)this;
                    var that = (ScrollViewer)obj;
                    return self.item1.Equals(that.item1)
                        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(self.item2, that.item2)
                        && self.item3.Equals(that.item3);
                }
                case 7: {
                    var self = (Canvas)this;
                    var that = (Canvas)obj;
                    return self.item1.Equals(that.item1) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(self.item2, that.item2);
                }
                case 8: {
                    var self = (Border)this;
                    var that = (Border)obj;
                    return self.item1.Equals(that.item1)
                        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(self.item2, that.item2)
                        && self.item3.Equals(that.item3);
                }
                case 9: {
                    var self = (Rectangle)this;
                    var that = (Rectangle)obj;
                    return self.item1.Equals(that.item1) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(self.item2, that.item2);
                }
                case 10: {
                    var self = (Ellipse)this;
                    var that = (Ellipse)obj;
                    return self.item.Equals(that.item);
                }
                case 11: {
                    var self = (ContentShape)this;
                    var that = (ContentShape)obj;
                    return self.item1.Equals(that.item1) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(self.item2, that.item2);
                }
                case 12: {
                    var self = (Window)this;
                    var that = (Window)obj;
                    return self.item1.Equals(that.item1)
                        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(self.item2, that.item2)
                        && self.item3.Equals(that.item3);
                }
                case 13: {
                    var self = (WPFElement)this;
                    var that = (WPFElement)obj;
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<object>(self.item, that.item);
                }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sealed so no case subclass can override object equality; any Content argument goes to
        /// the typed Equals, anything else gives false.
        /// </summary>
        public sealed override bool Equals(object obj) {
            var other = obj as Content<Key, NativeBitmapImage>;
            if (other != null) {
                return Equals(other);
            }
            return false;
        }

        /// <summary>
        /// Case 0 pairs a container with a text box; the fields are readonly and set only by the
        /// internal constructor.
        /// </summary>
        [Serializable]
        public class TextBox : Content<Key, NativeBitmapImage> {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly CrossPlatformUI.TextBox item2;

            /// <summary>
            /// Keeps the public and non-public fields and properties of Content&lt;,&gt; from being
            /// trimmed, since equality and reflection reach them by name; the internal constructor
            /// that follows fixes this case's number at 0.
            /// </summary>
            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode] internal TextBox(Container<Key, NativeBitmapImage> item1, CrossPlatformUI.TextBox item2) : base(0) {
                this.item1 = item1;
                this.item2 = item2;
            }

            /// <summary>
            /// Marks Item1 as field 0 of union case 0 so F# reflection can map this property back
            /// to the case's first field.
            /// </summary>
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public Container<Key, NativeBitmapImage> Item1 {
                [DebuggerNonUserCode]
                get { return this.item1; }
            }

            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
            public CrossPlatformUI.TextBox Item2 {
                [DebuggerNonUserCode]
                get { return this.item2; }
            }
        }

        /// <summary>
        /// Case 1 pairs a container with a BehaviorSubject holding an optional bitmap; the subject
        /// is shared by reference, so subscribers see later image changes.
        /// </summary>
        [Serializable]
        public class Image : Content<Key, NativeBitmapImage> {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> item2;

            /// <summary>
            /// Passes case number 1 to the base, which the equality branches for case 1 rely on
            /// when casting to Image.
            /// </summary>
            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode] internal Image(Container<Key, NativeBitmapImage> item1, BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> item2) : base(1) {
                this.item1 = item1;
                this.item2 = item2;
            }

            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public Container<Key, NativeBitmapImage> Item1 {
                [DebuggerNonUserCode]
                get { return this.item1; }
            }

            /// <summary>
            /// Returns the subject itself, so callers can push new images or subscribe; the current
            /// value may be None when no image is set.
            /// </summary>
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
            public BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> Item2 {
                [DebuggerNonUserCode]
                get { return this.item2; }
            }
        }

        [Serializable]
        public partial class Video : Content<Key, NativeBitmapImage> {
            /// <summary>
            /// Case 2 pairs a container with a video; its two fields are compared with their own
            /// Equals in both equality methods.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly CrossPlatformUI.Video item2;
        }
    }
}
