/*
 * Fetches the resource at a fixed URI with an HTTP GET and returns the whole response body as
 * text. A request that fails or times out, or any other exception, gives an empty string instead
 * of an error.
 */
using System.Net;
using System.IO;
using System;
using GoCartMonad;

namespace Common
{
    public class GetRequester
    {
        readonly Uri _uri;

        public GetRequester(Uri uri)
        {
            _uri = uri;
        }

        public GetRequester(string uri)
        {
            _uri = new Uri(uri);
        }

        public string GetResult()
        {
            try
            {
                var webRequest = WebRequest.Create(_uri);
                webRequest.Method = "GET";
                // Timeout is in milliseconds, so the request waits at most one minute for a
                // response.
                webRequest.Timeout = 60000;

                return new Maybe<Stream>(webRequest.GetResponse().GetResponseStream()).CaseOf(
                    stream => {  using (StreamReader reader = new StreamReader(stream)) return  reader.ReadToEnd(); },
                    () => string.Empty);
            }
            catch(Exception)
            {
                return string.Empty;
            }
        } 
    }
}
