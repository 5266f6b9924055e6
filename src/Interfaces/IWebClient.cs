using System;
using System.Net;

namespace Common.Interfaces
{
    /// <summary>
    /// GETs text and POSTs bytes; the caller closes the response of a POST.
    /// </summary>
    public interface IWebClient
    {
        string GetString(Uri uri);
        WebResponse Post(Uri uri, byte[] data);
    }
}
