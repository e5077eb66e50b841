/*
 * Exposes the user's saved preferences as typed properties over ApplicationSettingsBase's
 * string-keyed store. Each getter reads the value under its own property name and casts it, so a
 * key string that differs from the name breaks that property. One synchronized instance is reached
 * through Default. A value never saved reads as its DefaultSettingValue, converted from the
 * attribute's string to the property's type.
 */
namespace Free_Snipping_Tool.Properties
{
    /// <summary>
    /// The user's settings, saved per user by the settings provider.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so calls from several threads are serialized; it is
        /// built once, when the type is first used.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool showtips
        {
            // The cast unboxes the stored value, so it must really be a bool or an
            // InvalidCastException is thrown.
            get { return (bool)this["showtips"]; }
            // A setter only changes the value in memory; it reaches the user's settings file when
            // Save is called on Default.
            set { this["showtips"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool watermark
        {
            get { return (bool)this["watermark"]; }
            set { this["watermark"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("")]
        public string watermark_image
        {
            // The default is an empty string, not null.
            get { return (string)this["watermark_image"]; }
            set { this["watermark_image"] = value; }
        }

        /// <summary>
        /// A WatermarkPosition value.
        /// </summary>
        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("3")]
        public int watermark_position
        {
            // Stored as a plain int, so callers convert it to and from the position type
            // themselves.
            get { return (int)this["watermark_position"]; }
            set { this["watermark_position"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("10")]
        public int watermark_offsetX
        {
            // Both offsets default to 10.
            get { return (int)this["watermark_offsetX"]; }
            set { this["watermark_offsetX"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("10")]
        public int watermark_offsetY
        {
            get { return (int)this["watermark_offsetY"]; }
            set { this["watermark_offsetY"] = value; }
        }

        /// <summary>
        /// 0 (invisible) to 100 (opaque).
        /// </summary>
        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("70")]
        public int watermark_opacity
        {
            // The setter stores any int; the 0 to 100 range is kept by whoever writes it.
            get { return (int)this["watermark_opacity"]; }
            set { this["watermark_opacity"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool watermark_round
        {
            get { return (bool)this["watermark_round"]; }
            set { this["watermark_round"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool watermark_background
        {
            get { return (bool)this["watermark_background"]; }
            set { this["watermark_background"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool OpenFileLocation
        {
            get { return (bool)this["OpenFileLocation"]; }
            set { this["OpenFileLocation"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("TIMESTAMP")]
        public string FilenameFormat
        {
            // GlobalHelper.FormatFileName treats an empty value or "TIMESTAMP" as the pattern
            // yyyy-MM-dd-HHmmss, and any other value as a DateTime format string.
            get { return (string)this["FilenameFormat"]; }
            set { this["FilenameFormat"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("PNG")]
        public string SaveAs
        {
            // GlobalHelper.GetFilterIndex upper-cases this and looks it up among PNG, JPG, GIF,
            // TIFF, PDF and WEBP; an unknown value selects the first filter.
            get { return (string)this["SaveAs"]; }
            set { this["SaveAs"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("")]
        public string OutputFolder
        {
            // Empty by default, like SaveAsFolder below.
            get { return (string)this["OutputFolder"]; }
            set { this["OutputFolder"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("")]
        public string SaveAsFolder
        {
            get { return (string)this["SaveAsFolder"]; }
            set { this["SaveAsFolder"] = value; }
        }
    }
}
