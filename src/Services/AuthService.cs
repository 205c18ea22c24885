using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace KosherPhoneBurner.Services
{
    public static class AuthService
    {
        /// <summary>
        /// Signs in against the site's JWT route: a token on 200, the site's message on 403, and a
        /// failure message when the site cannot be reached or answers something else.
        /// </summary>
        public static async Task<AuthResult> LoginAsync(string username, string password)
        {
            try
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["username"] = username,
                    ["password"] = password
                });
                var response = await SiteSettings.Client.PostAsync(SiteSettings.BaseUrl + "/wp-json/jwt-auth/v1/token", form);
                var json = JObject.Parse(await response.Content.ReadAsStringAsync());
                if (response.IsSuccessStatusCode)
                    return new AuthResult { Success = true, Token = (string)json["token"] };

                return new AuthResult { Success = false, Message = (string)json["message"] };
            }
            catch (Exception ex)
            {
                return new AuthResult { Success = false, Message = "Sign-in failed: " + ex.Message };
            }
        }
    }
}
