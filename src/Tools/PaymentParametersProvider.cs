/*
 * Holds the user's analytics properties, installation date, culture name and a mutable set of
 * extra parameters, and serializes them to JSON for payment requests. UserGuid reads the analytics
 * user id on each access rather than storing its own copy. Extra parameters added with
 * SetAdditionalParameter build up across calls until CleanAdditionalParameters empties them. They
 * appear in the JSON only when the gold pack flag is true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GAnalytics;
using Newtonsoft.Json;

namespace Common.Tools
{
    public class PaymentParametersProvider : IAdditionalPaymentParameters
    {
        private readonly AmplitudeEventProperties _commonAmplitudeEventProperties;
        /// <summary>
        /// Shared by the setter, the clearer and the JSON builder; the instance is never replaced,
        /// only mutated.
        /// </summary>
        private Dictionary<string, string> AdditionalParameters { get; } 
            = new Dictionary<string, string>();

        public string CultureName { get; }
        public DateTime InstallationDateTime { get; }
        public string UserGuid => _commonAmplitudeEventProperties.UserId;

        public PaymentParametersProvider(
            AmplitudeEventProperties commonAmplitudeEventProperties,
            DateTime installationDate,
            string cultureName)
        {
            _commonAmplitudeEventProperties = commonAmplitudeEventProperties;
            InstallationDateTime = installationDate;
            CultureName = cultureName;
        }
        
        public string GenerateSerializeJson(bool particularGoldPackFeatureIsApplicable)
        {
            // Without the feature, the output leaves out both installation_date and the extra
            // parameters.
            if (!particularGoldPackFeatureIsApplicable)
            {
                return JsonConvert.SerializeObject(new
                {
                    user_id = _commonAmplitudeEventProperties.UserId,
                    app_version = _commonAmplitudeEventProperties.AppVersion,
                    session_id = _commonAmplitudeEventProperties.SessionId,
                    country = _commonAmplitudeEventProperties.Country,
                    region = _commonAmplitudeEventProperties.Region,
                    city = _commonAmplitudeEventProperties.City,
                    os_version = _commonAmplitudeEventProperties.OsVersion,
                    language = _commonAmplitudeEventProperties.Language
                });
            }

            // The anonymous member AdditionalParameters takes its name from the property, so the
            // dictionary appears as a nested JSON object under that key. The date is written as
            // eight invariant digits, year first.
            return JsonConvert.SerializeObject( new
            {
                user_id = _commonAmplitudeEventProperties.UserId,
                installation_date = InstallationDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                app_version = _commonAmplitudeEventProperties.AppVersion,
                session_id = _commonAmplitudeEventProperties.SessionId,
                country = _commonAmplitudeEventProperties.Country,
                region = _commonAmplitudeEventProperties.Region,
                city = _commonAmplitudeEventProperties.City,
                os_version = _commonAmplitudeEventProperties.OsVersion,
                language = _commonAmplitudeEventProperties.Language,
                AdditionalParameters
            });
        }

        public void SetAdditionalParameter(string key, string value)
        {
            // Indexer assignment overwrites an existing key instead of throwing; a null key still
            // throws ArgumentNullException.
            AdditionalParameters[key] = value;
        }

        public void CleanAdditionalParameters()
        {
            AdditionalParameters.Clear();
        }
    }
}
