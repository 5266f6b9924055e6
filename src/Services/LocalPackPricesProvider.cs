/*
 * Picks the pack-price entry for one country out of a JSON settings string and deserializes it
 * into T. Top-level property names are comma-separated country lists, and the first list
 * containing the country wins. Otherwise the 'all_others' entry is used.
 */
using System;
using System.Linq;
using Common.Tools.AutonomousRemoteSettings;
using Newtonsoft.Json.Linq;

namespace Common.Services
{
    public class LocalPackPricesProvider<T> : ILocalPackPricesProvider<T> where T : class
    {
        readonly IAutonomousRemoteSettings _pricesJsonSettings;
        readonly string _country;

        public LocalPackPricesProvider(IAutonomousRemoteSettings pricesJsonSettings, string country)
        {
            _pricesJsonSettings = pricesJsonSettings;
            _country = country;
        }

        public T GetLocalPackPrices()
        {
            T countryPacksPrices;
            if (TryExtractCountryPrices(_pricesJsonSettings.Settings, out countryPacksPrices))
                return countryPacksPrices;

            // Parse, lookup and conversion errors are swallowed by the try method, so any of them
            // surfaces here as this exception.
            throw new Exception("Cann't find valid pack prices JSON");
        }
        
        private bool TryExtractCountryPrices(string json, out T countryPacksPrices)
        {
            try
            {
                JObject obj = JObject.Parse(json);

                foreach (var item in obj.Properties())
                {
                    // For example, the key "US,ca,,FR" yields US, ca and FR, so country "CA"
                    // matches case-insensitively.
                    var definedCountries = item.Name.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (!definedCountries.Contains(_country, StringComparer.InvariantCultureIgnoreCase))
                        continue;

                    countryPacksPrices = item.Value.ToObject<T>();
                    return true;
                }

                countryPacksPrices = obj["all_others"].ToObject<T>();  // json should always conntain 'all_others' item 
                return true;
            }
            catch (Exception)
            {
                // Also reached when 'all_others' is absent, because calling ToObject on the
                // missing entry throws.
                countryPacksPrices = default(T);
                return false;
            }
        }
    }
}
