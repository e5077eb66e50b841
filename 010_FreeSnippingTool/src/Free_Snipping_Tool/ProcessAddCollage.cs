/*
 * Exposes a collage-add event and an image-handling entry point whose members do no work
 * themselves: each fetches a delegate from Module.Invoke by a fixed integer key, casts it to the
 * matching private delegate type below and calls it with its argument. The bare rethrow keeps each
 * exception's stack trace.
 */
using System.Windows.Forms;

namespace Free_Snipping_Tool
{
    public static class ProcessAddCollage
    {
        public static frmCreateCollage frm;
        private static frmCreateCollage.AddCollage aan;

        /// <summary>
        /// The custom add and remove accessors mean no backing field is generated, so subscribing
        /// and unsubscribing run only through keys 825 and 826.
        /// </summary>
        public static event frmCreateCollage.AddCollage OnNewCollage
        {
            add
            {
                try
                {
                    ((AddHandlerInvoker)Module.Invoke.Invoke(825)).Invoke(value);
                }
                catch
                {
                    throw;
                }
            }
            remove
            {
                try
                {
                    ((RemoveHandlerInvoker)Module.Invoke.Invoke(826)).Invoke(value);
                }
                catch
                {
                    throw;
                }
            }
        }

        public static void HandleAction(string image)
        {
            try
            {
                ((HandleActionInvoker)Module.Invoke.Invoke(827)).Invoke(image);
            }
            catch
            {
                throw;
            }
        }

        private static void ThreadSafe(string image)
        {
            try
            {
                ((ThreadSafeInvoker)Module.Invoke.Invoke(828)).Invoke(image);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Each cast above throws InvalidCastException if the fetched delegate's type differs from
        /// these signatures.
        /// </summary>
        private delegate void AddHandlerInvoker(frmCreateCollage.AddCollage value);
        private delegate void RemoveHandlerInvoker(frmCreateCollage.AddCollage value);
        private delegate void HandleActionInvoker(string image);
        private delegate void ThreadSafeInvoker(string image);
    }
}
