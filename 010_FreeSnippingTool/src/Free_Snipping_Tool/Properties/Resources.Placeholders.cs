namespace Free_Snipping_Tool.Properties;

/// <summary>
/// Resources the program uses that the hidden table does not list. Their art is missing, so each
/// image is a blank placeholder; the licence names are read through the hidden ResourceManager.
/// </summary>
internal partial class Resources
{
    // A plain grey square, so the buttons that show it can still be found.
    private static global::System.Drawing.Bitmap Blank(int width, int height)
    {
        var image = new global::System.Drawing.Bitmap(width, height);
        using (var g = global::System.Drawing.Graphics.FromImage(image))
            g.Clear(global::System.Drawing.Color.Gray);
        return image;
    }

    internal static global::System.Drawing.Bitmap Check => Blank(16, 16);

    internal static global::System.Drawing.Bitmap X1 => Blank(16, 16);

    internal static global::System.Drawing.Bitmap half_rotate => Blank(34, 59);

    /// <summary>
    /// No icon is shipped; callers fall back to the system's application icon.
    /// </summary>
    internal static global::System.Drawing.Icon favicon => null;

    internal static string license_pro => ResourceManager.GetString("license_pro", Culture);

    internal static string license_student => ResourceManager.GetString("license_student", Culture);
}
