/*
 * Sends HTTP GETs and form-encoded POSTs through the framework's web classes. Each POST's response
 * is kept so that Dispose can close it, but only the newest one is held.
 */
using System;
using System.Net;
using Common.Interfaces;

namespace Common.Tools
{
    /// <summary>
    /// IWebClient over the framework's WebRequest. Dispose closes the response of the last POST.
    /// </summary>
    public class WebClient : IWebClient, IDisposable
    {
        private WebResponse _lastResponse;

        public string GetString(Uri uri)
        {
            // A new framework WebClient for each call, disposed once the body has been read as a
            // string.
            using (var client = new System.Net.WebClient())
                return client.DownloadString(uri);
        }

        public WebResponse Post(Uri uri, byte[] data)
        {
            // The interface's POST always asks for keep-alive.
            return Post(uri, data, true);
        }

        public WebResponse Post(Uri uri, byte[] data, bool keepAlive)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "POST";
            request.KeepAlive = keepAlive;
            request.ContentType = "application/x-www-form-urlencoded";
            // The length is set before GetRequestStream, and the whole array is then written as
            // the form body.
            request.ContentLength = data.Length;
            using (var stream = request.GetRequestStream())
                stream.Write(data, 0, data.Length);
            // Kept for Dispose; a later POST replaces it.
            return _lastResponse = request.GetResponse();
        }

        public void Dispose()
        {
            _lastResponse?.Close();
        }
    }
}
