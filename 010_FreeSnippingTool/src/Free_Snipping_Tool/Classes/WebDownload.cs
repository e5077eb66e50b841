/*
 * A WebClient whose requests use a configurable timeout, given in milliseconds.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace Free_Snipping_Tool.Classes
{
   public class WebDownload : WebClient
    {

        public int Timeout { get; set; }

        /// <summary>
        /// 60000 milliseconds is a 60-second default.
        /// </summary>
        public WebDownload() : this(60000) { }

        public WebDownload(int timeout)
        {
            this.Timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            // The timeout is set only when the base class returns a request.
            if (request != null)
            {
                request.Timeout = Timeout;
            }
            return request;
        }
    }
}
