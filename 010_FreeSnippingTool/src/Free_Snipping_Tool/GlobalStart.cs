using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Free_Snipping_Tool.Localization;

namespace Free_Snipping_Tool
{
    partial class Global
    {
        /// <summary>
        /// Brings the main window up (made if none is open), unless the user has already exited.
        /// </summary>
        static void showMainForm()
        {
            if (FSTGlobals.appIsShuttingDown)
                return;
            MainForm main = Application.OpenForms.OfType<MainForm>().FirstOrDefault() ?? new MainForm(new string[0]);
            main.Show();
            main.Activate();
        }

        /// <summary>
        /// Takes a snip for the capture target named by slug, in the open main window.
        /// </summary>
        static void runSniping(string slug)
        {
            MyGlobals.Slug = slug;
            MainForm main = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
            if (main != null)
                main.TakeSnip();
        }

        /// <summary>
        /// Uses the language set under [Main] Language in the INI file, else the system's.
        /// </summary>
        static void setupTranslations()
        {
            string language = Program.MyIni.ReadString("Main", "Language", "");
            strings.Culture = language == "" ? CultureInfo.CurrentUICulture : new CultureInfo(language);
        }
    }

    public static class MyGlobals
    {
        public static string Slug;
        public static SerializableFormData SerializableFormData;
    }

    /// <summary>
    /// Where the main window was last, kept between runs.
    /// </summary>
    public class SerializableFormData
    {
        public int Left = -1, Top = -1, Width = 900, Height = 640;
    }

    public static class FormManager
    {
        public static string ConfigFile = Path.Combine(Program.AppFolder, "form.xml");

        /// <summary>
        /// A missing or unreadable file gives the default place and size.
        /// </summary>
        public static SerializableFormData readConfig()
        {
            try
            {
                using (var stream = File.OpenRead(ConfigFile))
                    return (SerializableFormData)new XmlSerializer(typeof(SerializableFormData)).Deserialize(stream);
            }
            catch (Exception)
            {
                return new SerializableFormData();
            }
        }

        public static void writeConfig(SerializableFormData data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            using (var stream = File.Create(ConfigFile))
                new XmlSerializer(typeof(SerializableFormData)).Serialize(stream, data);
        }
    }
}
