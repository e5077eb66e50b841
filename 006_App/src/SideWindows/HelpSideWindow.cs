using System;
using Microsoft.FSharp.Core;

namespace SideWindows
{
    /// <summary>
    /// Side panel whose content is the help window; showing and hiding work by pushing a visibility
    /// value rather than by rebuilding the content.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class HelpSideWindow<Key, NativeBitmapImage> : SideWindowBase<Key, NativeBitmapImage>
    {
        /// <summary>
        /// A shared ref cell, read at call time, so width changes made elsewhere show up in the
        /// next GetWidth call.
        /// </summary>
        internal FSharpRef<double> currentWidth;
        internal CrossPlatformUI.Content<Key, NativeBitmapImage> helpWindow;
        internal FSharpFunc<string, CrossPlatformUI.Content<Key, NativeBitmapImage>> getContent;

        public override void Close()
        {
            // Hides the panel but keeps its content for a later Reset.
            CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(helpWindow).visible.OnNext(false);
        }

        public override void Dispose()
        {
        }

        public override CrossPlatformUI.Content<Key, NativeBitmapImage> SideWindow
        {
            get
            {
                return helpWindow;
            }
        }

        /// <summary>
        /// Reports two units more than the stored width, e.g. 300.0 stored gives 302.0 for layout.
        /// </summary>
        public override double GetWidth()
        {
            var arg10 = this;
            return arg10.currentWidth.contents + 2.0;
        }

        /// <summary>
        /// Throws MatchFailureException when the entry for str is anything other than a TextBlock.
        /// </summary>
        internal CrossPlatformUI.TextBlock getTextBlock(string str)
        {
            CrossPlatformUI.Content<Key, NativeBitmapImage> content = getContent.Invoke(str);
            if (content is CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock textBlock)
            {
                return textBlock.Item2;
            }

            throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\Windows\\HelpWindow.fs", 26, 33);
        }

        /// <summary>
        /// The argument is ignored; every reset makes the panel visible again.
        /// </summary>
        public override void Reset(FSharpOption<object> _)
        {
            CrossPlatformUI.getContentContainer<Key, NativeBitmapImage>(helpWindow).visible.OnNext(true);
        }
    }
}
