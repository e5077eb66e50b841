using System;
using System.Diagnostics;
using System.IO;

namespace Free_Snipping_Tool.Recorder
{
    /// <summary>
    /// The recorder's settings, from the [Recorder] section of the INI file.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Open the folder after saving.
        /// </summary>
        public static bool recorder_saveFolder => Program.MyIni.ReadBoolean("Recorder", "SaveFolder", false);

        /// <summary>
        /// Save into recorder_saveLocation without asking.
        /// </summary>
        public static bool recorder_autosave => Program.MyIni.ReadBoolean("Recorder", "AutoSave", false);

        public static string recorder_saveLocation => Program.MyIni.ReadString("Recorder", "SaveLocation",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "Free Snipping Tool"));
    }

    /// <summary>
    /// Converts a recording to MP4 with the ffmpeg program found on the PATH; an odd width or
    /// height gets one column or row of padding, as H.264 takes only even sizes.
    /// </summary>
    public class AviToMp4
    {
        public void Show(string source, string target)
        {
            var start = new ProcessStartInfo("ffmpeg", "-y -i \"" + source + "\" -vf \"pad=ceil(iw/2)*2:ceil(ih/2)*2\" \"" + target + "\"")
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true
            };
            using (Process ffmpeg = Process.Start(start))
            {
                string errors = ffmpeg.StandardError.ReadToEnd();
                ffmpeg.WaitForExit();
                if (ffmpeg.ExitCode != 0)
                    throw new IOException("ffmpeg could not convert the recording: " + errors);
            }
        }
    }
}
