/*
 * Names document and image file formats as consecutive integer values starting at zero.
 */
namespace GeneralConverter
{
    public enum Type
    {
        PDF = 0,
        DOC,
        XLS,
        XPS,
        JPG,
        SVG,
        TXT,
        XML,
        PNG,
        GIF,
        TIFF,
        CCITT,
        BMP,
        EMF,
        EXIF,
        ICON,
        WMF,
        EPUB,
        PS,
        HTML,
        /// <summary>
        /// UNKNOWN is 20, as each member counts up by one from PDF.
        /// </summary>
        UNKNOWN
    }
}
