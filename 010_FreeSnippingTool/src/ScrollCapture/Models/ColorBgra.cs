/*
 * Represents one 32-bit pixel whose field order matches the BGRA byte layout, so a pixel buffer
 * can be read as these structs. Equality and hashing use the packed value, comparing all four
 * channels, including alpha.
 */
using System.Runtime.InteropServices;

namespace ScrollCapture.Models
{
    /// <summary>
    /// One 32-bit pixel as it lies in memory: blue, green, red, alpha.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ColorBgra
    {
        public byte B;
        public byte G;
        public byte R;
        public byte A;

        /// <summary>
        /// B is the low byte. For example, B=1, G=2, R=3, A=4 packs to 0x04030201.
        /// </summary>
        public uint Bgra => (uint)(B | (G << 8) | (R << 16) | (A << 24));

        public static ColorBgra FromUInt32(uint bgra)
        {
            return new ColorBgra { B = (byte)bgra, G = (byte)(bgra >> 8), R = (byte)(bgra >> 16), A = (byte)(bgra >> 24) };
        }

        public static bool operator ==(ColorBgra a, ColorBgra b) => a.Bgra == b.Bgra;

        public static bool operator !=(ColorBgra a, ColorBgra b) => a.Bgra != b.Bgra;

        public override bool Equals(object obj) => obj is ColorBgra other && this == other;

        public override int GetHashCode() => (int)Bgra;
    }
}
