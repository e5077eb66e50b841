/*
 * Writes a bitmap or an image file into a new PDF using iTextSharp. In both cases the image is
 * stretched to fill one A4 page.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Free_Snipping_Tool.Classes
{
   public class ExportImage
    {
        /// <summary>
        /// Opens the PDF document and closes it in a finally block, so the document is closed even
        /// when adding the image throws.
        /// </summary>
        public void AsPDF(Bitmap bitmap, string filePath)
        {
            // step 1: creation of a document-object
            Document document = new Document();
            try
            {
                // FileMode.Create overwrites any existing file at filePath.
                PdfWriter.GetInstance(document, new FileStream(filePath, FileMode.Create));
                document.Open();
                MemoryStream ms = new MemoryStream();
                // The bitmap is encoded as PNG in memory, and iTextSharp then reads those bytes.
                bitmap.Save(ms, ImageFormat.Png);
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(ms.ToArray());
                // Width and height are set on their own, so the page's aspect ratio replaces the
                // image's.
                image.ScaleAbsolute(PageSize.A4.Width, PageSize.A4.Height);
                document.Add(image);
            }
            finally
            {
                // step 5: we close the document
                document.Close();
            }
        }
        /// <summary>
        /// Reads the image from a path, adds a creation date, and draws a 10-point white box border
        /// around the image.
        /// </summary>
        public void AsPDF(string imagePath, string pdffilePath)
        {
            Document doc = new Document();

            PdfWriter.GetInstance(doc, new FileStream(pdffilePath, FileMode.Create));

            doc.Open();

            doc.AddCreationDate();

            iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(imagePath);
            img.ScaleAbsolute(PageSize.A4.Width, PageSize.A4.Height);
            img.Border = iTextSharp.text.Rectangle.BOX;//Border
            img.BorderWidth = 10f;
            img.BorderColor = new BaseColor(System.Drawing.Color.White);//Border color

            doc.Add(img);

            doc.Close();
        }




    }
}
