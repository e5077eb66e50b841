/*
 * Defines pixel-level helpers for scroll capture. PixelsRow pairs a row's Y position with its list
 * of ColorBgra values. StitchAdjustments holds two vertical offsets that are clamped at -1.
 * UnsafeBitmap locks a Bitmap as 32bpp ARGB and reads or writes pixels through a raw pointer. Lock
 * must be called before any pixel access, and Unlock or Dispose releases the lock.
 */
using ScrollCapture.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace ScrollCapture.Models
{
    public class PixelsRow
    {
        private readonly int _y;

        private readonly List<ColorBgra> _pixels;

        /// <summary>
        /// Rejects a null list but stores the given list itself, so later changes made through
        /// Pixels are shared with the caller.
        /// </summary>
        public PixelsRow(int y, List<ColorBgra> pixels)
        {
            if (pixels == null)
            {
                throw new ArgumentNullException("pixels");
            }

            _y = y;
            _pixels = pixels;
        }

        public int Y { get { return _y; } }

        public List<ColorBgra> Pixels { get { return _pixels; } }

        /// <summary>
        /// Equality is reference identity only: two rows with the same Y and identical pixels are
        /// still unequal, and comparing with null or with a non-PixelsRow gives false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return (this == (obj as PixelsRow));
        }

        public static bool operator ==(PixelsRow lhs, PixelsRow rhs)
        {
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator !=(PixelsRow lhs, PixelsRow rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// The base hash is kept so that hashing stays consistent with the reference-only equality
        /// above.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// A default instance has both offsets at 0, so it is not empty; -1 is the lowest stored value
    /// and marks emptiness.
    /// </summary>
    public struct StitchAdjustments
    {
        private int _vertical;

        private int _lastVertical;

        public int Vertical
        {
            get
            {
                return _vertical;
            }

            // Any value below -1 is stored as -1. For example, setting -5 stores -1, and IsEmpty
            // then becomes true.
            set
            {
                if (value < -1)
                {
                    _vertical = -1;
                }
                else
                {
                    _vertical = value;
                }
            }
        }

        public int LastVertical
        {
            get
            {
                return _lastVertical;
            }

            // Uses the same clamp as Vertical, so LastVertical also never holds a value below -1.
            set
            {
                if (value < -1)
                {
                    _lastVertical = -1;
                }
                else
                {
                    _lastVertical = value;
                }
            }
        }

        public bool IsEmpty => (Vertical < 0);
    }

    public unsafe class UnsafeBitmap : IDisposable
    {
        /// <summary>
        /// Points at the first pixel of the locked buffer while locked and is null otherwise; every
        /// pixel accessor dereferences it without checking.
        /// </summary>
        unsafe ColorBgra* _pointer = null;
        bool _isLocked = false;

        readonly int _width;
        readonly int _height;
        readonly int _pixelCount;
        readonly Bitmap _bitmap;
        BitmapData _bitmapData;

        /// <summary>
        /// Returns a pointer to the actual unsafe bitmap data.
        /// </summary>
        public unsafe ColorBgra* Pointer
        {
            get { return _pointer; }
            private set { _pointer = value; }
        }

        /// <summary>
        /// Returns a boolean indicating whether this instance is locked.
        /// </summary>
		public bool IsLocked
        {
            get { return _isLocked; }
            private set { _isLocked = value; }
        }

        /// <summary>
        /// Returns the width.
        /// </summary>
        public int Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Returns the height.
        /// </summary>
		public int Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Returns the pixel count.
        /// </summary>
		public int PixelCount
        {
            get { return _pixelCount; }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="lockBitmap"></param>
        public UnsafeBitmap(Bitmap bitmap, bool lockBitmap = false, ImageLockMode imageLockMode = ImageLockMode.ReadWrite)
        {
            this._bitmap = bitmap;
            this._width = bitmap.Width;
            this._height = bitmap.Height;
            this._pixelCount = this.Width * this.Height;

            if (lockBitmap) Lock(imageLockMode);
        }

        /// <summary>
        /// Locks the bitmap.
        /// </summary>
        public void Lock(ImageLockMode imageLockMode = ImageLockMode.ReadWrite)
        {
            // The whole bitmap is locked as 32bpp ARGB whatever its stored format, which is why
            // the buffer can be walked as one pixel per ColorBgra element.
            _bitmapData = _bitmap.LockBits(new Rectangle(0, 0, this.Width, this.Height), imageLockMode,
                PixelFormat.Format32bppArgb);

            unsafe
            {
                this.Pointer = (ColorBgra*)_bitmapData.Scan0;
            }
            this.IsLocked = true;
        }

        /// <summary>
        /// Unlocks the bitmap.
        /// </summary>
        public void Unlock()
        {
            // Clearing the pointer afterwards is what lets Dispose tell whether a lock is still
            // held.
            _bitmap.UnlockBits(_bitmapData);
            unsafe
            {
                this.Pointer = null;
            }
            this.IsLocked = false;
        }

        public static bool operator ==(UnsafeBitmap bmp1, UnsafeBitmap bmp2)
        {
            return ReferenceEquals(bmp1, bmp2);
        }

        public static bool operator !=(UnsafeBitmap bmp1, UnsafeBitmap bmp2)
        {
            return !(bmp1 == bmp2);
        }

        public override bool Equals(Object obj)
        {
            return this == (obj as UnsafeBitmap);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Walks only as many pixels as the smaller bitmap has. IsTransparent is evaluated for each
        /// index, so if either bitmap has every alpha at zero, every index is skipped and the
        /// result is true. Both bitmaps must be locked.
        /// </summary>
        public static bool Compare(UnsafeBitmap bmp1, UnsafeBitmap bmp2)
        {
            for (int i = 0; (i < bmp1.PixelCount) && (i < bmp2.PixelCount); ++i)
            {
                if (bmp1.IsTransparent() == true || bmp2.IsTransparent() == true)
                {
                    continue;
                }
                if (bmp1.GetPixel(i) != bmp2.GetPixel(i))
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsTransparent()
        {
            // Returns at the first pixel with non-zero alpha, so only a bitmap whose every pixel
            // has alpha 0 counts as transparent.
            for (int i = 0; i < this.PixelCount; ++i)
            {
                var clr = GetPixel(i);
                if (clr.A != 0)
                {
                    return false;
                }
            }
            return true;
        }

        public ColorBgra GetPixel(int i)
        {
            return Pointer[i];
        }

        public ColorBgra GetPixel(int x, int y)
        {
            ColorBgra clr = new ColorBgra();
            // Rows are treated as contiguous runs of Width pixels, so x = 3, y = 2 with Width 10
            // gives index 23. No bounds check is made here or in the other accessors.
            long index = x + (y * this.Width);
            clr = Pointer[index];

            return clr;
        }

        public void SetPixel(int i, ColorBgra color)
        {
            Pointer[i] = color;
        }

        public void SetPixel(int i, uint color)
        {
            Pointer[i] = ColorBgra.FromUInt32(color);
        }

        public void SetPixel(int x, int y, ColorBgra color)
        {
            long index = x + (y * this.Width);
            Pointer[index] = color;
        }

        public void SetPixel(int x, int y, uint color)
        {
            long index = x + (y * this.Width);
            Pointer[index] = ColorBgra.FromUInt32(color);
        }

        /// <summary>
        /// Writes the colour built from 0, overwriting whatever was at that index.
        /// </summary>
        public void ClearPixel(int i)
        {
            Pointer[i] = ColorBgra.FromUInt32(0);
        }

        public void ClearPixel(int x, int y)
        {
            long index = x + (y * this.Width);
            Pointer[index] = ColorBgra.FromUInt32(0);
        }

        public void Dispose()
        {
            // Only releases the lock. The wrapped Bitmap is not disposed here.
            if (this.Pointer != null)
                this.Unlock();
        }
    }
}
