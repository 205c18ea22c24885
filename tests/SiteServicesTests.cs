using System;
using System.Threading.Tasks;
using KosherPhoneBurner.Services;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace KosherPhoneBurner.Tests
{
    /// <summary>
    /// Starts the vendor site stand-in on a free port of 127.0.0.1 and points the services at it.
    /// </summary>
    public class VendorSiteFixture : IDisposable
    {
        private readonly WebApplicationFactory<Program> factory = new WebApplicationFactory<Program>();

        public VendorSiteFixture()
        {
            // Port 0 lets the system pick a free port; the real address is read back from the
            // client.
            factory.UseKestrel(0);
            factory.StartServer();
            // The trailing slash is trimmed because the services append paths that start with a
            // slash.
            SiteSettings.BaseUrl = factory.CreateClient().BaseAddress.ToString().TrimEnd('/');
        }

        public void Dispose() => factory.Dispose();
    }

    public class SiteServicesTests : IClassFixture<VendorSiteFixture>
    {
        [Fact]
        public async Task SignInWithGoodAndWrongPassword()
        {
            AuthResult good = await AuthService.LoginAsync("demo", "demo-password");
            Assert.True(good.Success);
            Assert.False(string.IsNullOrEmpty(good.Token));

            AuthResult wrong = await AuthService.LoginAsync("demo", "wrong");
            Assert.False(wrong.Success);
            Assert.Null(wrong.Token);
            Assert.Equal("Unknown username or wrong password.", wrong.Message);
        }

        [Fact]
        public async Task AddBurnRaisesTheTotalByOne()
        {
            BurnResult before = await BurnService.GetTotalBurnsAsync();
            BurnResult after = await BurnService.AddBurnAsync();

            Assert.True(before.Success && after.Success);
            // Compares with the total read first, not a fixed value.
            Assert.Equal(before.NewTotal + 1, after.NewTotal);
            Assert.Equal(after.NewTotal, (await BurnService.GetTotalBurnsAsync()).NewTotal);
        }

        [Fact]
        public async Task FetchFileFindsTheNewestBySuffix()
        {
            Assert.EndsWith("/wp-content/uploads/setup-1.1.exe", await FileFetchService.FetchFileFromWordPressSite(".exe"));
            Assert.Null(await FileFetchService.FetchFileFromWordPressSite(".zip"));
        }

        [Fact]
        public async Task UnreachableSiteGivesFailures()
        {
            string address = SiteSettings.BaseUrl;
            // Port 1 on loopback is expected to refuse connections, giving each service's failure
            // path.
            SiteSettings.BaseUrl = "http://127.0.0.1:1";
            try
            {
                AuthResult auth = await AuthService.LoginAsync("demo", "demo-password");
                Assert.False(auth.Success);
                Assert.StartsWith("Sign-in failed", auth.Message);
                Assert.False((await BurnService.GetTotalBurnsAsync()).Success);
                Assert.Null(await FileFetchService.FetchFileFromWordPressSite(".exe"));
            }
            finally
            {
                SiteSettings.BaseUrl = address;
            }
        }
    }
}
