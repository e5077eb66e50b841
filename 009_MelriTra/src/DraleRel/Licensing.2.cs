using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.FSharp.Core;

namespace MelriTra
{
    public static partial class Licensing
    {
        /// <summary>
        /// The device id sent to the licence server: a SHA-256 of the given text as lower-case
        /// hex, so the machine id itself never leaves the machine.
        /// </summary>
        internal static string ud(string text)
        {
            byte[] hash = SHA256.Create().ComputeHash(new UTF8Encoding().GetBytes(text));
            StringBuilder builder = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                builder.Append(b.ToString("x2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// A GET request to the licence server, through the configured proxy when there is one.
        /// </summary>
        internal static HttpWebRequest ub(FSharpFunc<Unit, FSharpOption<Tuple<string, int>>> getProxy, string url)
        {
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest request = WebRequest.CreateHttp(url);
            FSharpOption<Tuple<string, int>> proxyOption = getProxy.Invoke(null);
            if (proxyOption != null)
            {
                request.Proxy = new WebProxy(proxyOption.Value.Item1, proxyOption.Value.Item2);
            }
            request.Accept = "*/*";
            return request;
        }
    }
}
