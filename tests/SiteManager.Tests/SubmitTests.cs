using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using SiteManager.Sites;
using WatiN.Core;
using Xunit;

namespace SiteManager.Tests
{
    /// <summary>
    /// Register and Submit run through SiteManager.exe against the stand-in for the sites.
    /// </summary>
    public class SubmitTests
    {
        /// <summary>
        /// Arguments after the command and site list, in order: URL, keywords, title, description,
        /// email, username, password. Each call returns a new array, so a test can replace one
        /// entry without touching the others.
        /// </summary>
        private static string[] Details()
        {
            return new[] { "http://example.com/page", "seo,web", "Example page", "A page about examples", "alice@example.com", "alice", "secret" };
        }

        /// <summary>
        /// Gives each host the same username, password and email as Details, so the command-line
        /// login succeeds on every listed host.
        /// </summary>
        private static string[] Accounts(params string[] hosts)
        {
            return hosts.Select(h => h + " alice secret alice@example.com").ToArray();
        }

        [Fact]
        public void Register_All_FillsEverySignUpPageAndPostedFormsCreateAccounts()
        {
            using (StandIn standIn = new StandIn())
            using (Install install = new Install(standIn.Address))
            {
                string output = install.Run(new[] { "Register", "all" }.Concat(Details()).ToArray());
                // Splitting on the success block gives one more piece than there are blocks. For
                // example, "A\r\nOK\r\n---\r\nB\r\nOK\r\n---\r\n" gives 3 pieces, that is 2
                // successes. 18 therefore means every plug-in succeeded.
                Assert.Equal(18, output.Split(new[] { "\r\nOK\r\n---\r\n" }, StringSplitOptions.None).Length - 1);
                string[] accepted = standIn.Accepted();
                Assert.Contains("account www.propeller.com alice alice@example.com", accepted);
                Assert.Contains("account mystuff.ask.com alice alice@example.com", accepted);
                Assert.Contains("account www.tagtooga.com alice alice@example.com", accepted);
            }
        }

        [Fact]
        public void Submit_All_EachBookmarkArrivesWithItsFields()
        {
            // Delicious and Yahoo Bookmarks sign in with the Yahoo account.
            using (StandIn standIn = new StandIn(Accounts("www.linkatopia.com", "www.propeller.com", "www.connotea.org", "de.lirio.us",
                "www.a1-webmarks.com", "www.blinklist.com", "edit.yahoo.com", "faves.com", "www.google.com", "www.lilisto.com",
                "mystuff.ask.com", "www.tagtooga.com", "www.twitter.com", "www.wirefan.com", "www.bibsonomy.org", "www.connectedy.com", "www.diigo.com")))
            using (Install install = new Install(standIn.Address))
            {
                string output = install.Run(new[] { "Submit", "all" }.Concat(Details()).ToArray());
                Assert.Equal(18, output.Split(new[] { "\r\nOK\r\n---\r\n" }, StringSplitOptions.None).Length - 1);
                Assert.Equal(18, standIn.Accepted().Count(l => l.StartsWith("bookmark ")));
                string[] expected = {
                    "bookmark www.linkatopia.com alice: xurl=\"http://example.com/page\" xtitle=\"Example page\" xnotes=\"A page about examples\" xtags=\"seo,web\" zrating=\"5\"",
                    "bookmark www.propeller.com alice: user_tags=\"seo,web\" description=\"A page about examples\" url=\"http://example.com/page\"",
                    "bookmark www.connotea.org alice: uri=\"http://example.com/page\" usertitle=\"Example page\" tags=\"seo,web\" description=\"A page about examples\"",
                    "bookmark de.lirio.us alice: address=\"http://example.com/page\" title=\"Example page\" description=\"A page about examples\" tags=\"seo,web\"",
                    "bookmark www.a1-webmarks.com alice: link=\"http://example.com/page\" title=\"Example page\" tag=\"seo,web\" remarks=\"A page about examples\" private_remarks=\"A page about examples\" evaluation=\"5\" favorite=\"1\"",
                    "bookmark www.blinklist.com alice: url=\"http://example.com/page\" title=\"Example page\" description=\"A page about examples\" tags=\"seo,web\"",
                    "bookmark delicious.com alice: title=\"Example page\" notes=\"A page about examples\" tags=\"seo,web\" submit=\"Save\" url=\"http://example.com/page\"",
                    "bookmark faves.com alice: noteText=\"A page about examples\" rateSelect=\"5\" urlText=\"http://example.com/page\" subjectText=\"Example page\" tagsText=\"seo,web\"",
                    "bookmark www.google.com alice: title=\"Example page\" bkmk=\"http://example.com/page\" labels=\"seo,web\" annotation=\"A page about examples\"",
                    "bookmark lilisto.lilisto.com alice: userlinkTitle=\"Example page\" linkUrl=\"http://example.com/page\" userlinkTags=\"seo,web\" userlinkNotes=\"A page about examples\" userlinkShare=\"1\"",
                    "bookmark mystuff.ask.com alice: title=\"Example page\" url=\"http://example.com/page\" abstext=\"A page about examples\" tags=\"seo,web\"",
                    "bookmark www.tagtooga.com alice: et=\"Example page\" etx=\"A page about examples\"",
                    "bookmark www.twitter.com alice: status=\"Example page http://example.com/page\"",
                    "bookmark www.wirefan.com alice: fld_title=\"Example page\" fld_url=\"http://example.com/page\" fld_tags=\"seo,web\" fld_summary=\"A page about examples\"",
                    "bookmark myweb2.search.yahoo.com alice: u=\"http://example.com/page\" t=\"Example page\" d=\"A page about examples\" tag=\"seo,web\"",
                    "bookmark www.bibsonomy.org alice: post.resource.title=\"Example page\" post.description=\"A page about examples\" tags=\"seo web\" url=\"http://example.com/page\"",
                    "bookmark www.connectedy.com alice: title=\"Example page\" url=\"http://example.com/page\"",
                    "bookmark www.diigo.com alice: url=\"http://example.com/page\" title=\"Example page\" description=\"A page about examples\" tags=\"seo web\"",
                };
                foreach (string bookmark in expected)
                {
                    // A prefix match requires these fields in exactly this order and ignores
                    // anything the line carries after them.
                    Assert.Contains(standIn.Accepted(), l => l.StartsWith(bookmark));
                }
                // The expected prefix for this host stops after etx, so its url field is checked
                // here anywhere in its single bookmark.
                Assert.Contains("url=\"http://example.com/page\"", standIn.Bookmarks("www.tagtooga.com").Single());
            }
        }

        [Fact]
        public void Submit_LoginInRegistry_ReplacesTheCommandLineLoginForThatSiteOnly()
        {
            using (StandIn standIn = new StandIn("www.linkatopia.com bob bobs-secret", "www.connotea.org alice secret"))
            using (Install install = new Install(standIn.Address))
            using (RegistryKey site = Registry.CurrentUser.CreateSubKey(install.RegistryPath + @"\Linkatopia"))
            {
                // These values under the site's own subkey are meant to replace the command-line
                // username and password for that site.
                site.SetValue("m_Username", "bob");
                site.SetValue("m_Password", "bobs-secret");
                // The key is closed before the run, so the values are written when the executable
                // reads them.
                site.Close();
                install.Run(new[] { "Submit", "linkatopia,connotea" }.Concat(Details()).ToArray());
                // Only this host saw the registry login; the next assertion shows the other site
                // kept the command-line one.
                Assert.StartsWith("bookmark www.linkatopia.com bob: ", standIn.Bookmarks("www.linkatopia.com").Single());
                Assert.StartsWith("bookmark www.connotea.org alice: ", standIn.Bookmarks("www.connotea.org").Single());
            }
        }

        [Fact]
        public void Submit_Cancel_ClearsOneLeftFromBeforeAndStopsBeforeTheNextSite()
        {
            using (StandIn standIn = new StandIn(Accounts("www.propeller.com", "www.blinklist.com")))
            using (Install install = new Install(standIn.Address))
            {
                // Under Mono a key is read afresh only when it is opened again, so each read and
                // write opens and closes it, as SubmitManagerBase does.
                SetValue(install.RegistryPath, "bCancel", 1);
                // Start returns at once, so the loop below can poll the registry while the run is
                // under way.
                using (System.Diagnostics.Process run = install.Start(new[] { "Submit", "propeller,blinklist" }.Concat(Details()).ToArray()))
                {
                    string activeSite = null;
                    // Polls every 100 ms. If the process exits before writing ActiveSite,
                    // activeSite stays null and the next assertion fails.
                    while (activeSite == null && !run.HasExited)
                    {
                        Thread.Sleep(100);
                        activeSite = (string)GetValue(install.RegistryPath, "ActiveSite");
                    }
                    // Either site can be the one caught, depending on when polling sees the value.
                    Assert.Contains(activeSite, new[] { "Propeller", "BlinkList" });
                    Assert.Contains(activeSite, (string)GetValue(install.RegistryPath, "Status"));
                    // This flag is set while a site is running. The exact output checked below
                    // (one OK block for that site) requires the run to finish it and start no
                    // later site. It also requires that the flag set before the start did not stop
                    // the run early.
                    SetValue(install.RegistryPath, "bCancel", 1);
                    // WaitForExit returns false after 60 seconds, which fails the test instead of
                    // hanging it.
                    Assert.True(run.WaitForExit(60000));
                    Assert.Equal(activeSite + "\r\nOK\r\n---\r\n", install.Output);
                }
            }
        }

        private static object GetValue(string path, string name)
        {
            // Opened read-only and anew on each call, following the note above. A missing key,
            // before the process has written it, yields null.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        private static void SetValue(string path, string name, object value)
        {
            // CreateSubKey opens the key for writing, creating it if it does not exist.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
            {
                key.SetValue(name, value);
            }
        }

        [Fact]
        public void Submit_DebugAndLogResult_WriteThePictureAndThePageOfTheSite()
        {
            using (StandIn standIn = new StandIn(Accounts("www.connotea.org")))
            using (Install install = new Install(standIn.Address))
            {
                install.Run(new[] { "Submit", "connotea" }.Concat(Details()).Concat(new[] { "/debug", "/logresult" }).ToArray());
                byte[] picture = File.ReadAllBytes(Path.Combine(install.Folder, "logs", "connotea_examplecompage.jpg"));
                // 0xFF 0xD8 opens every JPEG image, so this checks that the picture is a JPEG
                // without decoding it.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, picture.Take(2));
                // "Logout" shows the copy is of a signed-in page.
                Assert.Contains("Logout", File.ReadAllText(Path.Combine(install.Folder, "logs", "connotea_examplecompage.html")));
                string[] secure = Details();
                secure[0] = "https://example.com/secure";
                install.Run(new[] { "Submit", "connotea" }.Concat(secure).Concat(new[] { "/logresult" }).ToArray());
                Assert.True(File.Exists(Path.Combine(install.Folder, "logs", "connotea_examplecomsecure.html")));
                // A page copy that cannot be written, its name being too long, ends the site's block.
                string[] longUrl = Details();
                // "connotea_" (9) + "examplecom" (10) + 250 + ".html" (5) gives a 274-character
                // name, longer than file systems usually allow.
                longUrl[0] = "http://example.com/" + new string('p', 250);
                string output = install.Run(new[] { "Submit", "connotea" }.Concat(longUrl).Concat(new[] { "/logresult" }).ToArray());
                // Exactly one non-empty line may sit between OK and "---", holding the write
                // failure, and nothing may follow the separator.
                Assert.Matches("^Connotea\r\nOK\r\n[^\r\n]+\r\n---\r\n$", output);
            }
        }

        [Fact]
        public void DumpHtml_WritesThePageTheBrowserShows()
        {
            using (StandIn standIn = new StandIn("www.connotea.org alice secret"))
            using (IE ie = new IE())
            {
                // GetTempFileName creates an empty file, which DumpHtml then overwrites.
                string file = Path.GetTempFileName();
                ie.GoTo(standIn.Address);
                string html = new Linkatopia().DumpHtml(ie, file);
                Assert.Equal(html, File.ReadAllText(file));
                Assert.Contains("account www.connotea.org alice", html);
                File.Delete(file);
            }
        }

        [Fact]
        public void Submit_WrongPassword_FailsThatSiteWhileTheNextGetsItsBookmark()
        {
            // The first host expects a password different from the one in Details, so only its
            // sign-in fails.
            using (StandIn standIn = new StandIn("www.linkatopia.com alice other-secret", "www.connotea.org alice secret"))
            using (Install install = new Install(standIn.Address))
            {
                string output = install.Run(new[] { "Submit", "linkatopia,connotea" }.Concat(Details()).ToArray());
                // A failed sign-in shows up as the missing 'xurl' field of the bookmark form. The
                // next site's OK block proves the run carried on.
                Assert.Contains("Linkatopia\r\nError submitting to Linkatopia. Could not find text field matching name 'xurl'.\r\n---\r\n", output);
                Assert.Contains("Connotea\r\nOK\r\n---\r\n", output);
                Assert.Empty(standIn.Bookmarks("www.linkatopia.com"));
                Assert.Single(standIn.Bookmarks("www.connotea.org"));
            }
        }

        [Fact]
        public void Register_NavigationError_EndsInErrorRegistering()
        {
            // Nothing listens on the free port, so every page the plug-in opens fails to load.
            using (Install install = new Install("http://127.0.0.1:" + StandIn.FreePort() + "/"))
            {
                string output = install.Run(new[] { "Register", "linkatopia" }.Concat(Details()).ToArray());
                // Only the start is compared, since the rest of the message comes from the
                // navigation failure.
                Assert.StartsWith("Linkatopia\r\nError registering to Linkatopia. Could not open http://www.linkatopia.com/signup_part1.", output);
            }
        }

        [Fact]
        public void Submit_Linkatopia_CutsEachKeywordTo16Characters()
        {
            using (StandIn standIn = new StandIn(Accounts("www.linkatopia.com")))
            using (Install install = new Install(standIn.Address))
            {
                string[] details = Details();
                // Each comma-separated keyword is cut to 16 characters, leading space included. "
                // bravocharliedeltaecho" becomes " bravocharliedel" (space plus 15 letters), the
                // empty keyword stays empty, and the 16-letter one is unchanged.
                details[1] = "seo, bravocharliedeltaecho,,abcdefghijklmnop";
                install.Run(new[] { "Submit", "linkatopia" }.Concat(details).ToArray());
                Assert.Contains("xtags=\"seo, bravocharliedel,,abcdefghijklmnop\"", standIn.Bookmarks("www.linkatopia.com").Single());
            }
        }
    }
}
