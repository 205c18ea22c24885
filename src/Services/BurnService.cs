using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace KosherPhoneBurner.Services
{
    public static class BurnService
    {
        private static string BurnsUrl => SiteSettings.BaseUrl + "/wp-json/kpb/v1/burns";

        public static Task<BurnResult> GetTotalBurnsAsync() => SendAsync(HttpMethod.Get);

        /// <summary>
        /// Counts one finished burn on the site and returns the new total.
        /// </summary>
        public static Task<BurnResult> AddBurnAsync() => SendAsync(HttpMethod.Post);

        private static async Task<BurnResult> SendAsync(HttpMethod method)
        {
            try
            {
                var response = await SiteSettings.Client.SendAsync(new HttpRequestMessage(method, BurnsUrl));
                // A non-success status throws here, so the catch turns it into Success false.
                response.EnsureSuccessStatusCode();
                var json = JObject.Parse(await response.Content.ReadAsStringAsync());
                // A missing field makes the cast throw, which also gives the failure result.
                return new BurnResult { Success = (bool)json["success"], NewTotal = (int)json["new_total"] };
            }
            catch (Exception)
            {
                return new BurnResult { Success = false };
            }
        }
    }
}
