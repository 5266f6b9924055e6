// Stand-in for the payment-link server of ServerSuppliedPayPalPayment (a billing service, not
// rebuilt here): handed in through its HttpClient, it answers the link query with a PayPal link
// built from that query's price, country, custom, product_name and currency.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PaymentLinkServer
{
    public class PaymentLinkServerHandler : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var query = request.RequestUri.Query.TrimStart('?').Split('&')
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : string.Empty);
            var link = "https://www.paypal.com/cgi-bin/webscr?cmd=_xclick"
                + "&item_name=" + Uri.EscapeDataString(query["product_name"])
                + "&amount=" + query["price"]
                + "&currency_code=" + query["currency"]
                + "&lc=" + query["country"]
                + "&custom=" + Uri.EscapeDataString(query["custom"]);
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(link) });
        }
    }
}
