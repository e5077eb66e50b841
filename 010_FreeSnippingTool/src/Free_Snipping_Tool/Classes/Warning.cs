/*
 * Runs the tracking routine for licenses other than pro or student. A timer tick handler calls the
 * same routine.
 */
using Activatar;
using Free_Snipping_Tool.Properties;
using System;
using System.Windows.Forms;
namespace Free_Snipping_Tool.Classes
{
   public static class Warning
    {
        private static int hour_window = 2;
        public static void Show(ProductLicense license  )
        {
            // The license string is compared with the pro and student resource strings. Any other
            // value leads to tracking.
            if (license.License != Resources.license_pro && license.License != Resources.license_student)
            {
                track();
              
            }
        }
        private static void trackTimer_Tick(object sender, EventArgs e)
        {
            track();
        }

        private static void track()
        {
        }

       
    }
}
