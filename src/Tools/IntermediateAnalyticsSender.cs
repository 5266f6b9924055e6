/*
 * Posts a payment-analytics record to an endpoint chosen by environment. The record is a GUID plus
 * payment parameters serialized as JSON, and the serialization depends on whether the gold-pack
 * feature applies.
 */
using System;
using System.Text;
using Common.Features;
using Common.Models;
using Common.Tools.AutonomousRemoteSettings;

namespace Common.Tools {
	public class IntermediateAnalyticsSender
	{
		readonly IAdditionalPaymentParameters _paymentParametersProvider;
		readonly IBusinessFeature _particularGoldPackFeature;
		readonly string _analyticsUrl;

		public IntermediateAnalyticsSender(IEnvironmentProvider environmentProvider, IAdditionalPaymentParameters paymentParametersProvider, IBusinessFeature particularGoldPackFeature)
		{
			_paymentParametersProvider = paymentParametersProvider;
			_particularGoldPackFeature = particularGoldPackFeature;
			// Production selects the live host and any other environment selects staging; both use
			// the same writer path.
			_analyticsUrl = (environmentProvider.GetEnvironment() == EnvironmentType.Production
				                 ? "http://pay.payments.example/"
				                 : "http://staging-pay.payments.example/") + "analytics/payment_analytic_writer.php";
		}

		public void Send(Guid guid)
		{
			// The feature check runs on every send, so the parameters reflect the feature state at
			// that moment.
			string paymentParameters = _paymentParametersProvider.GenerateSerializeJson(_particularGoldPackFeature.IsApplicable());

			using (WebClient webClient = new WebClient())
			{
				StringBuilder analyticsBuilder = new StringBuilder();

				// Percent-encoding both values leaves only ASCII characters, so the ASCII encoding
				// below loses nothing from the JSON.
				analyticsBuilder.Append(string.Format("id={0}", UrlEncode(guid.ToString())))
				                .Append(string.Format("&param={0}", UrlEncode(paymentParameters)));

				webClient.Post(new Uri(_analyticsUrl), Encoding.ASCII.GetBytes(analyticsBuilder.ToString()), false);
			}
		}

		private string UrlEncode(string param)
		{
			return Uri.EscapeDataString(param);
		}
	}
}
