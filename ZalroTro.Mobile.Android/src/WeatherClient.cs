using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Reads the forecast for a location from the weather service (api.weather.gov, or the one
    /// ZALROTRO_WEATHER names). MakeRequest looks the point up and
    /// returns its forecast; ForecastHourly then returns the hourly forecast of the same point.
    /// Any failure (no network, a location outside the service, a bad answer) gives null, which
    /// the dashboards show as "no weather".
    /// </summary>
    public class WeatherClient
    {
        /// <summary>
        /// The points address under ZALROTRO_WEATHER (the weather service's base URL, ending in '/'),
        /// or under https://api.weather.gov/ when it is unset or blank.
        /// </summary>
        private static string PointsUrl
        {
            get
            {
                var weather = Environment.GetEnvironmentVariable("ZALROTRO_WEATHER");
                return (string.IsNullOrWhiteSpace(weather) ? "https://api.weather.gov/" : weather.Trim()) + "points/{0},{1}";
            }
        }

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        private string forecastHourlyUrl;

        public async Task<WeatherForecastModel> MakeRequest(string latitude, string longitude)
        {
            try
            {
                if (string.IsNullOrEmpty(latitude) || string.IsNullOrEmpty(longitude))
                    return null;

                var point = JObject.Parse(await GetAsync(string.Format(PointsUrl, latitude, longitude)).ConfigureAwait(false));
                var forecastUrl = (string)point["properties"]?["forecast"];
                forecastHourlyUrl = (string)point["properties"]?["forecastHourly"];
                if (string.IsNullOrEmpty(forecastUrl))
                    return null;

                return JsonConvert.DeserializeObject<WeatherForecastModel>(await GetAsync(forecastUrl).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                DataContext.SaveException("WeatherClient.MakeRequest", e);
                return null;
            }
        }

        public async Task<WeatherForecastHourlyModel> ForecastHourly()
        {
            try
            {
                if (string.IsNullOrEmpty(forecastHourlyUrl))
                    return null;

                return JsonConvert.DeserializeObject<WeatherForecastHourlyModel>(await GetAsync(forecastHourlyUrl).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                DataContext.SaveException("WeatherClient.ForecastHourly", e);
                return null;
            }
        }

        /// <summary>
        /// The service turns away requests without a User-Agent.
        /// </summary>
        private static async Task<string> GetAsync(string url)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, url))
            {
                request.Headers.TryAddWithoutValidation(Constants.UserAgent, string.IsNullOrEmpty(GlobalContext.UserAgent) ? "ZalroTro" : GlobalContext.UserAgent);
                request.Headers.TryAddWithoutValidation("Accept", "application/geo+json");
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
        }
    }
}
