/*
 * Turns a scroll capture's strips into one image file, and saves and loads a capture as a project.
 * ExportCapture places each strip with Tops, draws all strips onto one canvas in Stitch, and
 * Export encodes the canvas by extension, raising Progress before each step. ProjectHelper reads
 * and writes the zipped project format. GlobalHelper turns the user's settings into a file name
 * and a save-dialog filter index.
 */
namespace ScrollCapture
{
    using ScrollCapture.Models;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;

    /// <summary>
    /// The steps of an export, in order; the editor's progress bar runs from Starting to Finished.
    /// </summary>
    public enum CaptureProgress
    {
        Starting,
        Measuring,
        CreatingCanvas,
        Stitching,
        Encoding,
        Saving,
        Cleaning,
        Finished
    }

    /// <summary>
    /// Stitches the strips of a scroll capture into one image and writes it. Strips go top to
    /// bottom, each overlapping the one before by the vertical adjustment; a strip the editor
    /// moved (a non-zero VerticalOffset) stays where it was put.
    /// </summary>
    public class ExportCapture
    {
        /// <summary>
        /// Raised synchronously on the thread that runs Export, so each handler finishes before the
        /// next step begins.
        /// </summary>
        public event Action<CaptureProgress> Progress;

        private readonly IList<CapturedBitmap> _captures;
        private readonly StitchAdjustments _adjustments;
        private readonly Activatar.ProductLicense _license;

        public ExportCapture(IList<CapturedBitmap> captures, StitchAdjustments adjustments, Activatar.ProductLicense license)
        {
            _captures = captures;
            _adjustments = adjustments;
            _license = license;
        }

        private void Report(CaptureProgress step)
        {
            Progress?.Invoke(step);
        }

        /// <summary>
        /// The top of each strip in the stitched image.
        /// </summary>
        public int[] Tops()
        {
            // With empty adjustments the overlap is 0, and unmoved strips are laid end to end.
            int overlap = _adjustments.IsEmpty ? 0 : _adjustments.Vertical;
            var tops = new int[_captures.Count];
            int bottom = 0;
            for (int i = 0; i < _captures.Count; i++)
            {
                CapturedBitmap capture = _captures[i];
                bool last = i == _captures.Count - 1;
                // A moved strip's offset is its bottom edge, except on the last strip, where it is
                // the top edge. For example, with 500-tall strips and overlap 40, the tops are 0,
                // 460, 920; if strip 1 has offset 900, its top becomes 400 and strip 2 starts at
                // 860.
                if (capture.VerticalOffset != 0)
                    tops[i] = last ? capture.VerticalOffset : capture.VerticalOffset - capture.Image.Height;
                else
                    tops[i] = i == 0 ? 0 : bottom - overlap;
                // Each unmoved strip is placed relative to the strip before it, so moving one
                // strip shifts every unmoved strip after it.
                bottom = tops[i] + capture.Image.Height;
            }
            return tops;
        }

        public Bitmap Stitch()
        {
            Report(CaptureProgress.Measuring);
            int[] tops = Tops();
            // Tops can be negative; subtracting the smallest one moves the highest strip to row 0.
            // With no captures, Min and Max throw InvalidOperationException.
            int top = tops.Min();
            int width = _captures.Max(c => c.Image.Width);
            // Forced to at least 1, because a Bitmap needs a positive height.
            int height = Math.Max(1, _captures.Select((c, i) => tops[i] + c.Image.Height).Max() - top);
            Report(CaptureProgress.CreatingCanvas);
            // The canvas is 32-bit ARGB, so the area that narrower strips leave uncovered stays
            // transparent.
            var result = new Bitmap(width, height);
            Report(CaptureProgress.Stitching);
            using (Graphics g = Graphics.FromImage(result))
                for (int i = 0; i < _captures.Count; i++)
                    g.DrawImage(_captures[i].Image, 0, tops[i] - top, _captures[i].Image.Width, _captures[i].Image.Height);
            return result;
        }

        /// <summary>
        /// Writes the stitched image to path as ext (png, jpg, gif, tiff, pdf or webp; WebP through
        /// ImageSharp, since GDI+ has no WebP encoder).
        /// </summary>
        public void Export(string ext, string path)
        {
            Report(CaptureProgress.Starting);
            using (Bitmap image = Stitch())
            {
                Report(CaptureProgress.Encoding);
                ImageFormat format;
                switch (ext)
                {
                    case "png": format = ImageFormat.Png; break;
                    case "jpg": format = ImageFormat.Jpeg; break;
                    case "gif": format = ImageFormat.Gif; break;
                    case "tiff": format = ImageFormat.Tiff; break;
                    // WebP is first encoded as PNG in memory, then re-encoded by ImageSharp below.
                    case "webp": format = ImageFormat.Png; break;
                    case Constants.Pdf: format = null; break;
                    // The match is case-sensitive: "PNG" or "JPG" ends here.
                    default: throw new NotSupportedException("Export as " + ext + " is not supported.");
                }
                Report(CaptureProgress.Saving);
                if (format == null)
                    new Free_Snipping_Tool.Classes.ExportImage().AsPDF(image, path);
                else if (ext == "webp")
                    using (var png = new MemoryStream())
                    {
                        image.Save(png, format);
                        // The stream is rewound so ImageSharp reads the PNG from its start.
                        png.Position = 0;
                        using (var webp = SixLabors.ImageSharp.Image.Load(png))
                            SixLabors.ImageSharp.ImageExtensions.SaveAsWebp(webp, path);
                    }
                else
                    image.Save(path, format);
            }
            // Reached only if nothing above threw; on an exception, Finished is never reported.
            Report(CaptureProgress.Cleaning);
            Report(CaptureProgress.Finished);
        }
    }

    /// <summary>
    /// A project file is a zip of the strips (0.png, 1.png, ...) and project.txt: the date, the two
    /// adjustments, then each strip's offset, one a line.
    /// </summary>
    public static class ProjectHelper
    {
        public static CaptureProjectModel LoadProject(string file)
        {
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                string[] lines;
                using (var reader = new StreamReader(zip.GetEntry("project.txt").Open()))
                    lines = reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                var captures = new List<CapturedBitmap>();
                for (int i = 3; i < lines.Length; i++)
                {
                    // A missing entry makes GetEntry return null, and opening it then throws.
                    using (Stream stream = zip.GetEntry((i - 3) + ".png").Open())
                    using (var image = new Bitmap(stream))
                        captures.Add(new CapturedBitmap(new Bitmap(image), int.Parse(lines[i], CultureInfo.InvariantCulture)));
                }
                return new CaptureProjectModel
                {
                    Date = DateTime.Parse(lines[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                    Adjustments = new StitchAdjustments { Vertical = int.Parse(lines[1], CultureInfo.InvariantCulture), LastVertical = int.Parse(lines[2], CultureInfo.InvariantCulture) },
                    Captures = captures
                };
            }
        }

        public static void UpdateProject(string file, CaptureProjectModel model)
        {
            // File.Create truncates any existing file, so the whole archive is rebuilt rather than
            // updated.
            using (var zip = new ZipArchive(File.Create(file), ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("project.txt").Open()))
                {
                    // "\n" is written explicitly, matching the split in LoadProject on any
                    // platform.
                    writer.Write(model.Date.ToString("o", CultureInfo.InvariantCulture) + "\n");
                    writer.Write(model.Adjustments.Vertical.ToString(CultureInfo.InvariantCulture) + "\n");
                    writer.Write(model.Adjustments.LastVertical.ToString(CultureInfo.InvariantCulture) + "\n");
                    foreach (CapturedBitmap capture in model.Captures)
                        writer.Write(capture.VerticalOffset.ToString(CultureInfo.InvariantCulture) + "\n");
                }
                for (int i = 0; i < model.Captures.Count; i++)
                    using (Stream stream = zip.CreateEntry(i + ".png").Open())
                    using (var buffer = new MemoryStream())
                    {
                        // Each strip is encoded into a memory buffer first, then copied into the
                        // zip entry.
                        model.Captures[i].Image.Save(buffer, ImageFormat.Png);
                        buffer.WriteTo(stream);
                    }
            }
        }
    }

    public static class GlobalHelper
    {
        /// <summary>
        /// A file name after the FilenameFormat setting: TIMESTAMP (the default) or a date format.
        /// </summary>
        public static string FormatFileName()
        {
            string format = Free_Snipping_Tool.Properties.Settings.Default.FilenameFormat;
            if (string.IsNullOrEmpty(format) || format == "TIMESTAMP")
                format = "yyyy-MM-dd-HHmmss";
            // The invariant culture keeps the digits and separators the same whatever the user's
            // locale.
            return DateTime.Now.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The save dialog's filter index (1-based) of the SaveAs setting.
        /// </summary>
        public static int GetFilterIndex()
        {
            string[] order = { "PNG", "JPG", "GIF", "TIFF", "PDF", "WEBP" };
            // A null setting is read as empty and falls back to filter 1. For example, "jpg"
            // upper-cases to "JPG", at index 1, which gives filter 2.
            int index = Array.IndexOf(order, (Free_Snipping_Tool.Properties.Settings.Default.SaveAs ?? "").ToUpperInvariant());
            return index < 0 ? 1 : index + 1;
        }
    }

    public static class Constants
    {
        /// <summary>
        /// Used as a case label in Export, so it must stay a compile-time constant.
        /// </summary>
        public const string Pdf = "pdf";
        public const string ProTrialExpiredNotification = "Exporting needs Free Snipping Tool Pro or its trial. Open the pricing page?";
    }
}
