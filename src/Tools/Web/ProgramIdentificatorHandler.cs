using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Tools.Web
{
    /// <summary>
    /// Names this program and its version in the User-Agent of each request it passes on.
    /// </summary>
    public class ProgramIdentificatorHandler : DelegatingHandler
    {
        private static readonly AssemblyName Program = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName();

        public ProgramIdentificatorHandler()
            : base(new HttpClientHandler())
        {
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue(Program.Name, Program.Version.ToString()));
            return base.SendAsync(request, cancellationToken);
        }
    }
}
