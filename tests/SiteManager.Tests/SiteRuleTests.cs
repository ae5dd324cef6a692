using System.Linq;
using Xunit;

namespace SiteManager.Tests
{
    /// <summary>
    /// The rules by which some plug-ins make the values they send.
    /// </summary>
    public class SiteRuleTests
    {
        private static void Submit(string sites, string keywords, string title, string url, StandIn standIn)
        {
            using (Install install = new Install(standIn.Address))
            {
                install.Run("Submit", sites, url, keywords, title, "A page about examples", "alice@example.com", "alice", "secret");
            }
        }

        [Fact]
        public void Twitter_StatusOfTitleAndUrl_IsCutTo140Characters()
        {
            string longTitle = new string('t', 150);
            string url = "http://example.com/" + new string('u', 11);
            string longUrl = "http://example.com/" + new string('u', 121);
            using (StandIn standIn = new StandIn("www.twitter.com alice secret"))
            {
                Submit("twitter", "seo", longTitle, url, standIn);
                Submit("twitter", "seo", "Example page", longUrl, standIn);
                string[] statuses = standIn.Bookmarks("www.twitter.com");
                // A 30-character URL leaves 109 characters of the title and a space.
                Assert.Contains("status=\"" + new string('t', 109) + " " + url + "\"", statuses[0]);
                // A URL of 140 characters or more: the status of title and URL is cut at 140.
                Assert.Contains("status=\"" + ("Example page " + longUrl).Substring(0, 140) + "\"", statuses[1]);
            }
        }

        [Fact]
        public void BibsonomyAndDiigo_SendTheKeywordsAsSpaceSeparatedTags()
        {
            using (StandIn standIn = new StandIn("www.bibsonomy.org alice secret", "www.diigo.com alice secret"))
            {
                Submit("bibsonomy,diigo", "seo,web design", "Example page", "http://example.com/page", standIn);
                Assert.Contains("tags=\"seo web design\"", standIn.Bookmarks("www.bibsonomy.org").Single());
                Assert.Contains("tags=\"seo web-design\"", standIn.Bookmarks("www.diigo.com").Single());
            }
        }

        [Fact]
        public void Bibsonomy_NoSessionAndNoLoginLink_EndsSubmitBeforeTheBookmark()
        {
            // Nothing listens at the stand-in's address, so no page shows either.
            using (Install install = new Install("http://127.0.0.1:" + StandIn.FreePort() + "/"))
            {
                string output = install.Run("Submit", "bibsonomy", "http://example.com/page", "seo", "Example page", "A page", "alice@example.com", "alice", "secret");
                Assert.Equal("Bibsonomy\r\nError - Could not locate login link\r\n---\r\n", output);
            }
        }
    }
}
