/*
 * Prints one country's pack prices, then a PayPal link and a FastSpring link for its unlimited
 * price, then whether this computer counts as a business one. The prices come from a URL, with a
 * local copy as a fallback. Both payments share one analytics session and the same registry key
 * that the gold pack feature reads.
 */
using System;
using System.Globalization;
using Analytics;
using Common;
using Common.Features;
using Common.Services;
using Common.Tools;
using Common.Tools.AutonomousRemoteSettings;
using GAnalytics;

namespace PackPrices
{
    /// <summary>
    /// The prices of one country, as the prices JSON gives them.
    /// </summary>
    public class PackPrices
    {
        public double Unlimited { get; set; }
        public double OneYear { get; set; }
    }

    /// <summary>
    /// Usage: PackPrices.exe COUNTRY PRICES_URL LOCAL_COPY_PATH
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// args holds the country, the prices URL and the local copy path, in that order; with
        /// fewer than three, indexing throws IndexOutOfRangeException before anything is printed.
        /// </summary>
        public static void Main(string[] args)
        {
            // The empty JSON object is the settings text used when neither the URL nor a local
            // copy can be read.
            var settings = new AutonomousRemoteSettings(args[1], args[2], "{}");
            var prices = new LocalPackPricesProvider<PackPrices>(settings, args[0]).GetLocalPackPrices();
            Console.WriteLine("Prices for '{0}': unlimited {1}, one year {2}", args[0], prices.Unlimited, prices.OneYear);

            var regedit = new Regedit(Hive.HKCU, @"SOFTWARE\Dravoto\DravotoVideoConverter");
            var goldPack = new ParticularGoldPackFeature(regedit);
            var parameters = new PaymentParametersProvider(
                new AmplitudeEventProperties { UserId = Guid.NewGuid().ToString(), Country = args[0] },
                DateTime.Today,
                CultureInfo.CurrentCulture.Name);
            // This example sends no payment analytics, so it hands in no analytics sender.
            var payPal = new PayPalPayment("EXAMPLE-BUTTON", goldPack, parameters, null);
            var fastSpring = FastSpringPaymentWithAnalytics.CreateOneStepPayment("goldpack", goldPack, parameters, null);
            // One session for both payments, so both links name the same analytics session.
            var session = Guid.NewGuid();
            payPal.SetPaymentSessionGuid(session);
            fastSpring.SetPaymentSessionGuid(session);
            // Both links are made for the unlimited price.
            Console.WriteLine("PayPal: " + payPal.GenerateLink(prices.Unlimited));
            Console.WriteLine("FastSpring: " + fastSpring.GenerateLink(prices.Unlimited));

            // The detector stores its answer through the same registry key as the gold pack
            // feature, and its events are only kept in memory.
            var detector = new CachedBusinessUserDetector(new ComputerDomainInformationService(), new UserTypeStorage(regedit), new RecordingAnalytics());
            Console.WriteLine("Business computer: " + detector.IsBusinessUser());
        }
    }
}
