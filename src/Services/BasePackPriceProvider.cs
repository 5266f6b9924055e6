/*
 * Loads one price object of type T per country from remote settings JSON, once. The first
 * top-level key whose comma-separated list contains the configured country wins; otherwise the
 * "all_others" entry is used.
 */
using System;
using System.Linq;
using Common.Tools;
using Common.Tools.AutonomousRemoteSettings;
using Newtonsoft.Json.Linq;

namespace Common.Services {
	public abstract class BasePackPriceProvider<T> where T : class
	{
		protected T LocalPacksPrices;
		private readonly IAutonomousRemoteSettings _pricesJsonSettings;
		private readonly string _country;
		private readonly object _lock = new object();

		protected BasePackPriceProvider(IAutonomousRemoteSettings pricesJsonSettings, string country)
		{
			_pricesJsonSettings = pricesJsonSettings;
			_country = country;
		}

		/// <summary>
		/// Subclasses call this before reading LocalPacksPrices. The lock and null check turn later
		/// or concurrent calls into no-ops after the first success, and a failed extraction throws.
		/// </summary>
		protected void InitCountryPacksPrices()
		{
			lock (_lock)
			{
				if (LocalPacksPrices != null)
				{
					return;
				}

				if (!TryExtractCountryPrices(_pricesJsonSettings.Settings, out LocalPacksPrices))
				{
					throw new Exception("Cann't find valid pack prices JSON");
				}
			}
		}

		private bool TryExtractCountryPrices(string json, out T countryPacksPrices)
		{
			try
			{
				var root = JObject.Parse(json);

				foreach (var property in root.Properties())
				{
					// A key such as "US,CA" matches country "ca" because the list is compared
					// case-insensitively. Property order decides between overlapping keys.
					if (property.Name.Split(new [] {","}, StringSplitOptions.RemoveEmptyEntries).Contains(_country, StringComparer.InvariantCultureIgnoreCase))
					{
						countryPacksPrices = property.Value.ToObject<T>();
						return true;
					}
				}

				// If "all_others" is missing, the indexer gives null and ToObject throws; the
				// catch then turns this into a false result.
				countryPacksPrices = root["all_others"].ToObject<T>();

				return true;
			}
			catch (Exception)
			{
				countryPacksPrices = default(T);
				return false;
			}
		}
	}
}
