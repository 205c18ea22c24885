using Newtonsoft.Json;
using System;
using System.IO;

namespace KosherPhoneBurner.Utilities
{
    public class UserSettings
    {
        public bool RememberMe { get; set; } = false;

        public string Username { get; set; }

        [JsonProperty]
        private string EncryptedToken { get; set; }

        [JsonIgnore]
        public string Token
        {
            get
            {
                try { return SecureStorage.UnprotectString(EncryptedToken); }
                catch { return null; }
            }
            set
            {
                try { EncryptedToken = SecureStorage.ProtectString(value); }
                catch { EncryptedToken = null; }
            }
        }

        public int TotalBurns { get; set; } = 0;

        private static string SettingsPath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "KosherPhoneBurner"
        );

        private static string SettingsFile => Path.Combine(SettingsPath, "user-settings.json");

        public void Save()
        {
            try
            {
                if (!Directory.Exists(SettingsPath))
                    Directory.CreateDirectory(SettingsPath);

                File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(this));
            }
            catch { }
        }

        public static UserSettings Load()
        {
            try
            {
                if (!File.Exists(SettingsFile)) return null;

                string json = File.ReadAllText(SettingsFile);
                return JsonConvert.DeserializeObject<UserSettings>(json);
            }
            catch
            {
                return null;
            }
        }
    }
}
