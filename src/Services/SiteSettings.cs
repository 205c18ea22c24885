using System;
using System.Net.Http;

namespace KosherPhoneBurner.Services
{
    public static class SiteSettings
    {
        /// <summary>
        /// The vendor's site, shared by every service: KPB_SITE_URL when set, else the public site.
        /// </summary>
        public static string BaseUrl { get; set; } =
            Environment.GetEnvironmentVariable("KPB_SITE_URL") ?? "https://www.vendor-site.example";

        public static readonly HttpClient Client = new HttpClient();
    }
}
