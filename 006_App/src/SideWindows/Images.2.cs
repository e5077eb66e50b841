/*
 * Holds the image pairs used by the About panel: the logo mask and logo text, plus a plain and a
 * g-prefixed pair for each of four link buttons. Each public property returns its internal field
 * directly, with no loading or copying. A field that was never assigned reads as null.
 */
using System;
using System.Windows.Media.Imaging;
using Microsoft.FSharp.Core;


namespace SideWindows
{
  [Serializable]
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public class Images
  {
    internal Tuple<BitmapImage, BitmapImage> logoMaskImages;

    internal Tuple<BitmapImage, BitmapImage> logoTextImages;

    internal Tuple<BitmapImage, BitmapImage> twitterImages;

    internal Tuple<BitmapImage, BitmapImage> facebookImages;

    internal Tuple<BitmapImage, BitmapImage> epicpenImages;

    internal Tuple<BitmapImage, BitmapImage> tankImages;

    /// <summary>
    /// The g-prefixed pairs are passed to setupLinkButton as the fourth tuple element, beside the
    /// matching plain pair in the third.
    /// </summary>
    internal Tuple<BitmapImage, BitmapImage> gtwitterImages;

    internal Tuple<BitmapImage, BitmapImage> gfacebookImages;

    internal Tuple<BitmapImage, BitmapImage> gepicpenImages;

    internal Tuple<BitmapImage, BitmapImage> gtankImages;

    public Tuple<BitmapImage, BitmapImage> logoMask
    {
      get { return logoMaskImages; }
    }

    public Tuple<BitmapImage, BitmapImage> logoText
    {
      get { return logoTextImages; }
    }

    public Tuple<BitmapImage, BitmapImage> twitter
    {
      get { return twitterImages; }
    }

    public Tuple<BitmapImage, BitmapImage> facebook
    {
      get { return facebookImages; }
    }

    public Tuple<BitmapImage, BitmapImage> epicpen
    {
      get { return epicpenImages; }
    }

    public Tuple<BitmapImage, BitmapImage> tank
    {
      get { return tankImages; }
    }

    public Tuple<BitmapImage, BitmapImage> gtwitter
    {
      get { return gtwitterImages; }
    }

    public Tuple<BitmapImage, BitmapImage> gfacebook
    {
      get { return gfacebookImages; }
    }

    public Tuple<BitmapImage, BitmapImage> gepicpen
    {
      get { return gepicpenImages; }
    }

    public Tuple<BitmapImage, BitmapImage> gtank
    {
      get { return gtankImages; }
    }
  }
}
