/*
 * Loads one fixed set of eleven panel images from an image library when constructed and exposes
 * each through a read-only property. Each property returns the reference stored by the
 * constructor, so the library is asked for each name only once per instance.
 */
using System;
using Microsoft.FSharp.Core;

namespace SideWindows
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class Images<NativeBitmapImage>
    {
        /// <summary>
        /// Each field is set once in the constructor; the properties below only read them.
        /// </summary>
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> logoMaskImage;
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> logo2Image;
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> logoTextImage;
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> twitterImage;
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> facebookImage;
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> epicpenImage;
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> tankImage;
        /// <summary>
        /// The "g" fields pair with the ones above them: gtwitter with twitter, gfacebook with
        /// facebook, gepicpen with epicpen and gtank with tank.
        /// </summary>
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> gtwitterImage;
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> gfacebookImage;
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> gepicpenImage;
        internal CrossPlatformUI.BitmapImage<NativeBitmapImage> gtankImage;

        /// <summary>
        /// The about panel's images, taken from the image library under their field names
        /// ("logo_mask", "logo2", ...; the "g" ones are the grey, not-hovered buttons).
        /// </summary>
        internal Images(global::Images.ImageLibrary<NativeBitmapImage> library)
        {
            // Every name is requested at construction time, in field order, so whatever the
            // library does for an unknown name happens here and not on first use.
            this.logoMaskImage = library.getImageSource("logo_mask");
            this.logo2Image = library.getImageSource("logo2");
            this.logoTextImage = library.getImageSource("logo_text");
            this.twitterImage = library.getImageSource("twitter");
            this.facebookImage = library.getImageSource("facebook");
            this.epicpenImage = library.getImageSource("epicpen");
            this.tankImage = library.getImageSource("tank");
            this.gtwitterImage = library.getImageSource("gtwitter");
            this.gfacebookImage = library.getImageSource("gfacebook");
            this.gepicpenImage = library.getImageSource("gepicpen");
            this.gtankImage = library.getImageSource("gtank");
        }
        /// <summary>
        /// This and the following properties have no setters, so code outside the assembly cannot
        /// replace an image after construction.
        /// </summary>
        public CrossPlatformUI.BitmapImage<NativeBitmapImage> logoMask
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Copying this into a local does not change the result; the field value is
                // returned as it stands.
                Images<NativeBitmapImage> arg00 = this;
                return arg00.logoMaskImage;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> logo2
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.logo2Image;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> logoText
        {
          [System.Diagnostics.DebuggerNonUserCode]
           get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.logoTextImage;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> twitter
        {
            [System.Diagnostics.DebuggerNonUserCode]
             get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.twitterImage;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> facebook
        {
            [System.Diagnostics.DebuggerNonUserCode]
                get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.facebookImage;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> epicpen
        {
            [System.Diagnostics.DebuggerNonUserCode]
             get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.epicpenImage;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> tank
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.tankImage;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> gtwitter
        {
            [System.Diagnostics.DebuggerNonUserCode]
                get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.gtwitterImage;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> gfacebook
        {
            [System.Diagnostics.DebuggerNonUserCode]
                get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.gfacebookImage;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> gepicpen
        {
            [System.Diagnostics.DebuggerNonUserCode]
                get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.gepicpenImage;
            }
        }

        public CrossPlatformUI.BitmapImage<NativeBitmapImage> gtank
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                Images<NativeBitmapImage> arg00 = this;
                return arg00.gtankImage;
            }
        }
    }
}
