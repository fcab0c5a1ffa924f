/*
 * Runs the account page end to end through one in-memory host from WebApplicationFactory, which
 * every test in the class shares. Each test gets its own HttpClient, signed in by calling
 * /login/{id} so the auth cookie stays on that client. The tests check rendered HTML with these
 * helpers: GetPage and PostAccount return decoded markup, and Section cuts out one module's block.
 * State written by one test can be seen by the others, so the update test and the failure test
 * each sign in as a user that no other test reads.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace GALREVAN.PortalModules.UserAccountInformation.Tests
{
    // Runs the module through the stand-in portal host, as a user of the account page would.
    public class AccountPageTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private const string AnId = "11111111-1111-1111-1111-111111111111";
        /// <summary>
        /// Posted as the avatar upload and later compared byte for byte with the file served from
        /// the URL the page shows.
        /// </summary>
        private static readonly byte[] Avatar = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private readonly WebApplicationFactory<Program> _factory;

        public AccountPageTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// The factory's client keeps cookies and follows redirects, so the success check applies
        /// to the page reached after the login redirect.
        /// </summary>
        private async Task<HttpClient> SignIn(string userId)
        {
            var client = _factory.CreateClient();
            (await client.GetAsync("/login/" + userId)).EnsureSuccessStatusCode();
            return client;
        }

        /// <summary>
        /// Decoding turns Razor's HTML entities, such as escaped accented letters and quotes, back
        /// into plain text, so assertions can use literal strings.
        /// </summary>
        private static async Task<string> GetPage(HttpClient client, string query = "")
        {
            return WebUtility.HtmlDecode(await client.GetStringAsync("/tai-khoan" + query));
        }

        /// <summary>
        /// Fields alternate between name and value: ("Name", "X", "Email", "Y") gives two parts,
        /// and an odd count throws on fields[i + 1]. A null fileName sends no AvatarFile part.
        /// </summary>
        private static async Task<string> PostAccount(HttpClient client, string fileName, params string[] fields)
        {
            var form = new MultipartFormDataContent();
            for (var i = 0; i < fields.Length; i += 2)
            {
                form.Add(new StringContent(fields[i + 1]), fields[i]);
            }
            if (fileName != null)
            {
                form.Add(new ByteArrayContent(Avatar), "AvatarFile", fileName);
            }
            var response = await client.PostAsync("/account", form);
            // The body is read whatever the status, so failure pages can be checked for their
            // message.
            return WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync());
        }

        private static string Section(string page, string moduleName)
        {
            // The match is non-greedy and runs to the first closing section tag, with (?s) letting
            // it span lines. If no section has that id, the result is an empty string, so a
            // DoesNotContain check on it passes.
            return Regex.Match(page, "(?s)id=\"" + moduleName + "\".*?</section>").Value;
        }

        [Fact]
        public async Task SignedInUserSeesStoredAccountInformation()
        {
            var page = await GetPage(await SignIn(AnId));

            Assert.Contains("name=\"Name\" value=\"Nguyễn Văn An\"", page);
            // Dates are rendered day first, as dd/MM/yyyy.
            Assert.Contains("name=\"Birthdate\" value=\"20/05/1990\"", page);
            Assert.Contains("Nhóm: Biên tập viên", page);
        }

        [Fact]
        public async Task VisitorIsAskedToSignInAndSeesNoFormNorArticles()
        {
            var page = await GetPage(_factory.CreateClient());

            Assert.Contains("Vui lòng đăng nhập", page);
            // Checked over the whole page, so no module may render a form or any list item.
            Assert.DoesNotContain("<form", page);
            Assert.DoesNotContain("<li>", page);
        }

        [Fact]
        public async Task UpdateStoresTheValuesAndTheUploadedAvatar()
        {
            var client = await SignIn("33333333-3333-3333-3333-333333333333");

            var page = await PostAccount(client, "new.png", "Name", "Lê Cường",
                "Email", "cuong@example.vn", "PhoneNumber", "0912345678", "Birthdate", "02/03/1995", "Gender", "2", "Address", "Cần Thơ");

            // Each posted value must come back in a value attribute. For Gender, the option with
            // value 2 must be the selected one.
            foreach (var value in new[] { "Lê Cường", "cuong@example.vn", "0912345678", "02/03/1995", "2\" selected", "Cần Thơ" })
            {
                Assert.Contains("value=\"" + value, page);
            }
            // The served path keeps the .png extension of the posted file name.
            var avatarUrl = Regex.Match(page, "<img src=\"(/uploads/[^\"]+\\.png)\"").Groups[1].Value;
            Assert.Equal(Avatar, await client.GetByteArrayAsync(avatarUrl));
            // Posting without a Birthdate field leaves the rendered birthdate empty.
            Assert.Contains("name=\"Birthdate\" value=\"\"", await PostAccount(client, null, "Name", "Lê Cường"));
        }

        [Fact]
        public async Task FailedUpdateReturnsToTheAccountPageWithItsMessage()
        {
            var client = await SignIn("22222222-2222-2222-2222-222222222222");

            // Two inputs should fail: a .txt upload, and a birthdate written as yyyy-MM-dd. After
            // each, the page must show the error and the old stored name, not the posted one, so
            // nothing was saved.
            foreach (var (file, birthdate) in new[] { ("notes.txt", ""), (null, "1995-03-02") })
            {
                var page = await PostAccount(client, file, "Name", "Tên mới", "Birthdate", birthdate);
                Assert.Contains("Lỗi không xác định", page);
                Assert.Contains("name=\"Name\" value=\"Trần Thị Bình\"", page);
            }

            // The client follows the redirect, so RequestMessage holds the final URL, and the
            // failure message is in its URL-encoded query.
            var response = await _factory.CreateClient().PostAsync("/account", null);
            Assert.Contains("Cập nhật thông tin thất bại", WebUtility.UrlDecode(response.RequestMessage.RequestUri.Query));
        }

        [Fact]
        public async Task ListsShowOnlyTheUsersSavedAndReadArticlesNewestFirst()
        {
            var page = await GetPage(await SignIn(AnId));

            // The regex requires the items in descending order inside the saved list's section
            // only.
            Assert.Matches("(?s)>Bài lưu 5<.*>Bài lưu 4<.*>Bài lưu 3<.*>Bài lưu 2<", Section(page, "NewsArticleSave"));
            Assert.Matches("(?s)>Bài đã đọc 2<.*>Bài đã đọc 1<", Section(page, "NewsArticleNearestRead"));
            Assert.DoesNotContain("Bài lưu", Section(page, "NewsArticleNearestRead"));
            // Four items show on page one, so the oldest saved item is absent.
            Assert.DoesNotContain("Bài lưu 1", page);
            // An item owned by another user must not appear at all.
            Assert.DoesNotContain("Tin của Bình", page);
        }

        [Fact]
        public async Task PagingShowsTheRequestedPageOrTheFirst()
        {
            var client = await SignIn(AnId);

            var secondPage = Section(await GetPage(client, "?pageNumber=2"), "NewsArticleSave");
            Assert.Contains(">Bài lưu 1<", secondPage);
            Assert.DoesNotContain("Bài lưu 2", secondPage);
            // The link back keeps the page size of 4.
            Assert.Contains("href=\"?pageNumber=1&pageSize=4\"", secondPage);
            // A non-numeric page number falls back to the first page, which holds the newest item.
            Assert.Contains(">Bài lưu 5<", await GetPage(client, "?pageNumber=abc"));
        }
    }
}
