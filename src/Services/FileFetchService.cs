using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace KosherPhoneBurner.Services
{
    public static class FileFetchService
    {
        /// <summary>
        /// The URL of the newest file in the site's media list (which lists newest first) whose URL
        /// ends with the suffix; null when there is none or the site cannot be read.
        /// </summary>
        public static async Task<string> FetchFileFromWordPressSite(string fileSuffix)
        {
            try
            {
                var media = JArray.Parse(await SiteSettings.Client.GetStringAsync(SiteSettings.BaseUrl + "/wp-json/wp/v2/media"));
                return media
                    .Select(item => (string)item["source_url"])
                    .FirstOrDefault(url => url != null && url.EndsWith(fileSuffix, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
