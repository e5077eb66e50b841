/*
 * Builds an AVI container of Motion-JPEG frames in one forward pass. The constructor reserves a
 * zeroed header area, and AddFrame appends each bitmap as a JPEG "00dc" chunk. Dispose appends the
 * idx1 index, then seeks back and writes the RIFF, hdrl and movi headers with the real counts and
 * sizes. The file is complete only after Dispose, so every frame must be added before it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace Free_Snipping_Tool.Recorder
{
    /// <summary>
    /// Writes a recording as an AVI file of one Motion-JPEG video stream (each frame a JPEG
    /// picture, no sound), the file that SaveUpload_Recording saves, converts and uploads.
    /// The headers, which hold the frame count and the rate (the frames over the time from the
    /// writer's start to Dispose), are written over their placeholder on Dispose.
    /// </summary>
    public class AviWriter : IDisposable
    {
        /// <summary>
        /// 12 (RIFF) + 12 (hdrl LIST) + 64 (avih) + 12 (strl LIST) + 64 (strh) + 48 (strf) + 12
        /// (movi LIST) = 224, exactly what Dispose writes back over the zeros.
        /// </summary>
        private const int HeaderSize = 224;
        private readonly BinaryWriter file;
        private readonly Stopwatch watch = Stopwatch.StartNew();
        private readonly List<int> sizes = new List<int>();
        private Size size;

        public AviWriter(string path)
        {
            file = new BinaryWriter(File.Create(path));
            file.Write(new byte[HeaderSize]);
        }

        public void AddFrame(Bitmap frame)
        {
            // The headers take their size from the last frame added.
            size = frame.Size;
            using (var jpeg = new MemoryStream())
            {
                frame.Save(jpeg, ImageFormat.Jpeg);
                int length = (int)jpeg.Length;
                Chunk("00dc", length);
                // GetBuffer can be longer than the data, so only length bytes are written.
                file.Write(jpeg.GetBuffer(), 0, length);
                // RIFF chunks start on even offsets; the pad byte is not counted in the chunk
                // size, but it is counted when the index offsets are computed below.
                if (length % 2 == 1)
                    file.Write((byte)0);
                sizes.Add(length);
            }
        }

        public void Dispose()
        {
            // This is microseconds per frame. For example, 2000 ms over 50 frames gives 2,000,000
            // / 50 = 40000.
            int perFrame = (int)(watch.Elapsed.TotalMilliseconds * 1000 / sizes.Count);
            // The size of the movi list is the frame data after the reserved header plus 4 for its
            // own "movi" type code.
            int movi = (int)file.BaseStream.Position - HeaderSize + 4;
            Chunk("idx1", sizes.Count * 16);
            // Index offsets count from the "movi" code, so the first chunk is at 4. A 1001-byte
            // first frame puts the next chunk at 4 + 8 + 1001 + 1 = 1014.
            int offset = 4;
            foreach (int length in sizes)
            {
                FourCC("00dc");
                // 0x10 is the AVI keyframe flag, since each JPEG frame stands alone.
                file.Write(0x10);
                file.Write(offset);
                file.Write(length);
                offset += 8 + length + length % 2;
            }
            int largest = sizes.Count == 0 ? 0 : sizes.Max();
            // The RIFF size excludes its own 8-byte code and length.
            int riff = (int)file.BaseStream.Position - 8;
            file.Seek(0, SeekOrigin.Begin);
            List("RIFF", riff, "AVI ");
            List("LIST", 192, "hdrl");
            Chunk("avih", 56);
            // The avih fields in order: microseconds per frame, max bytes per second, padding,
            // flags (0x10 means an index is present), total frames, initial frames, stream count
            // 1, suggested buffer, width, height, and four reserved fields.
            foreach (int value in new[] { perFrame, 0, 0, 0x10, sizes.Count, 0, 1, largest, size.Width, size.Height, 0, 0, 0, 0 })
                file.Write(value);
            List("LIST", 116, "strl");
            Chunk("strh", 56);
            FourCC("vids");
            FourCC("MJPG");
            // Scale = perFrame and Rate = 1000000 give frames per second as Rate/Scale. For
            // example, 1000000 / 40000 = 25 fps. The last int packs the frame rectangle's right
            // and bottom as two shorts.
            foreach (int value in new[] { 0, 0, 0, perFrame, 1000000, 0, sizes.Count, largest, -1, 0, 0, size.Width | size.Height << 16 })
                file.Write(value);
            // The BITMAPINFOHEADER: size 40, width, height, 1 plane, 24 bits, MJPG compression,
            // image size w×h×3, then four zero fields.
            Chunk("strf", 40);
            file.Write(40);
            file.Write(size.Width);
            file.Write(size.Height);
            file.Write((short)1);
            file.Write((short)24);
            FourCC("MJPG");
            foreach (int value in new[] { size.Width * size.Height * 3, 0, 0, 0, 0 })
                file.Write(value);
            // This lands at offset 212, the end of the reserved area, directly before the first
            // frame chunk.
            List("LIST", movi, "movi");
            file.Dispose();
        }

        private void FourCC(string code)
        {
            file.Write(Encoding.ASCII.GetBytes(code));
        }

        private void Chunk(string code, int length)
        {
            FourCC(code);
            file.Write(length);
        }

        private void List(string code, int length, string type)
        {
            Chunk(code, length);
            FourCC(type);
        }
    }
}
