using Microsoft.AspNetCore.Mvc.Testing;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace GALREVAN.PortalModules.UserAccountInformation.Tests
{
    // Runs the module through the stand-in portal host, as a user of the account page would.
    public class AccountPageTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private const string AnId = "11111111-1111-1111-1111-111111111111";
        private readonly WebApplicationFactory<Program> _factory;

        public AccountPageTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        private async Task<HttpClient> SignIn(string userId)
        {
            var client = _factory.CreateClient();
            (await client.GetAsync("/login/" + userId)).EnsureSuccessStatusCode();
            return client;
        }

        private static async Task<string> GetPage(HttpClient client, string query = "")
        {
            return WebUtility.HtmlDecode(await client.GetStringAsync("/tai-khoan" + query));
        }

        [Fact]
        public async Task SignedInUserSeesStoredAccountInformation()
        {
            var page = await GetPage(await SignIn(AnId));

            Assert.Contains("name=\"UserId\" value=\"" + AnId + "\"", page);
            Assert.Contains("name=\"Name\" value=\"Nguyễn Văn An\"", page);
            Assert.Contains("name=\"Birthdate\" value=\"20/05/1990\"", page);
            Assert.Contains("Nhóm: Biên tập viên", page);
        }

        [Fact]
        public async Task VisitorIsAskedToSignInAndSeesNoFormNorArticles()
        {
            var page = await GetPage(_factory.CreateClient());

            Assert.Contains("Vui lòng đăng nhập", page);
            Assert.DoesNotContain("<form", page);
            Assert.DoesNotContain("<li>", page);
        }
    }
}
