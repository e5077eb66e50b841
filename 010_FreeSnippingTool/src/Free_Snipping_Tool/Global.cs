/*
 * Starts the program as a single-instance Windows Forms application. Main sets DPI awareness and
 * text rendering, loads the saved form configuration and translations, then runs App with the
 * command-line arguments. App's OnCreateMainForm picks the first window. With no arguments it
 * shows the main form. With exactly one argument it stores that argument in MyGlobals.Slug and
 * starts a snip. A later launch is handed to the running instance without bringing it forward.
 * Exceptions are logged through NLog.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
namespace Free_Snipping_Tool
{
    partial class Global
    {
        [DllImport("user32.dll")]
        static extern bool SetProcessDPIAware();

        /// <summary>
        /// Shared by Main and the nested App, so both write to the same log.
        /// </summary>
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private class App : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
        {
            public App()
            {
                try
                {
                    // A second launch raises StartupNextInstance in this process and then exits,
                    // instead of opening its own window.
                    IsSingleInstance = true;
                    EnableVisualStyles = true;
                    // The program ends when MainForm closes, so the form assigned at the end of
                    // OnCreateMainForm decides the program's lifetime.
                    ShutdownStyle = Microsoft.VisualBasic.ApplicationServices.ShutdownMode.AfterMainFormCloses;
                    StartupNextInstance += SIApp_StartupNextInstance;
                }
                catch (Exception)
                {
                }
            }

            protected override void OnCreateMainForm()
            {
                // With two or more arguments neither branch below runs, and only the final
                // assignment makes a window.
                if (MyGlobals.Slug is default(string))
                {
                    if (this.CommandLineArgs.Count == 0)
                        showMainForm();
                    else
                    {
                        int argsLength = this.CommandLineArgs.Count;
                        global::System.Collections.ObjectModel.ReadOnlyCollection<string> args = this.CommandLineArgs;

                        if (argsLength == 1)
                        {
                            string logPath = args[0];
                            string slug = logPath;
                            Console.WriteLine("Slug");
                            MyGlobals.Slug = slug;
                            // FirstOrDefault yields null when no MainForm is open.
                            var mainForm = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                            runSniping(slug);
                        }
                    }
                }
                else
                    Console.WriteLine("*** " + MyGlobals.Slug);
                // The first window is this App's main form, so that the single-instance check covers
                // it and closing it ends the program: the window shown above, else one made with the
                // startup arguments (one argument takes a snip once it is shown).
                MainForm = Application.OpenForms.OfType<MainForm>().FirstOrDefault() ?? new Free_Snipping_Tool.MainForm(this.CommandLineArgs.ToArray());
            }

            protected void SIApp_StartupNextInstance(object sender, Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs eventArgs)
            {
                try
                {
                    // The default is true; setting false leaves the running window's focus and
                    // z-order untouched.
                    eventArgs.BringToForeground = false;
                }
                catch (Exception ex)
                {
                    logger.Debug(ex, "TempClassName_System_ApicaFunc" + ex);
                }

            }


        }
        [STAThread]
        private static void Main(string[] args)
        {
            try
            {
                // user32 is Windows only; elsewhere the toolkit scales the windows itself.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    SetProcessDPIAware();
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Runs before App is created, so MyGlobals.SerializableFormData is already set
                // when any form is made.
                MyGlobals.SerializableFormData = FormManager.readConfig();
                setupTranslations();
                var app = new App();
                // Subscribed after App is built, so exceptions caught inside App's constructor are
                // not logged. Every later thrown exception is logged, even one that is caught
                // afterwards.
                AppDomain.CurrentDomain.FirstChanceException += (object sender, FirstChanceExceptionEventArgs eventArgs) =>
                {
                    logger.Debug(eventArgs.Exception, $"Main_{sender}_{eventArgs}");
                };
                app.Run(args);
            }
            catch (Exception ex)
            {
                logger.Debug(ex, $"Main_{args}");
                MessageBox.Show(ex.Message);
                // Rethrows after the message box, so the process still ends with the original
                // exception and stack.
                throw;
            }
        }
    }
}
