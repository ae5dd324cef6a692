/*
 * Runs the installed executable through Install and checks what it writes for the Name and list
 * commands against a fixed set of 18 plug-in names, comparing sorted so that order does not count.
 * Output is split into CRLF lines. One test deletes the install's Sites folder before starting the
 * process, then checks the message on standard error and exit code 1. The last test calls the
 * loader in the test's own folder and expects the same message as an exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SiteManager.SubmitManager;
using Xunit;

namespace SiteManager.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Both listing tests sort this array before comparing, so its order is free, but any
        /// extra, missing or duplicated name fails them.
        /// </summary>
        private static readonly string[] Sites = { "Linkatopia", "Propeller", "Connotea", "Delirious", "A1-Webmarks", "BlinkList",
            "Delicious", "Faves", "Google Bookmarks", "Lilisto", "My Jeeves Ask", "TagTooga", "Twitter", "WireFan",
            "Yahoo Bookmarks", "Bibsonomy", "Connectedy", "Diigo" };

        [Fact]
        public void Name_WritesEveryPluginName()
        {
            using (Install install = new Install(""))
            {
                // RemoveEmptyEntries drops the empty piece after the final "\r\n", so the line
                // count equals the number of names.
                string[] lines = install.Run("Name").Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(Sites.OrderBy(s => s), lines.OrderBy(s => s));
            }
        }

        [Fact]
        public void List_WritesNameVersionAndUrl()
        {
            using (Install install = new Install(""))
            {
                string[] lines = install.Run("list").Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                // Matches the 18 entries of Sites.
                Assert.Equal(18, lines.Length);
                Assert.Contains("Linkatopia/1.1/http://www.linkatopia.com", lines);
                Assert.Contains("A1-Webmarks/1.2/http://a1-webmarks.com", lines);
                Assert.Equal(Sites.OrderBy(s => s), lines.Select(l => l.Split('/')[0]).OrderBy(s => s));
            }
        }

        [Fact]
        public void Name_WithoutSitesFolder_PrintsTheErrorAndFails()
        {
            using (Install install = new Install(""))
            {
                Directory.Delete(Path.Combine(install.Folder, "Sites"), true);
                Process process = install.Start("Name");
                // Standard error is read to the end before WaitForExit, so a full pipe cannot
                // stall the child while the test waits on it.
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // This stream ends in a bare "\n", unlike the "\r\n" lines of normal output.
                Assert.Equal("Error, please verify a \"Sites\" folder exists in the same folder as the executable.\n", error);
                Assert.Equal(1, process.ExitCode);
            }
        }

        [Fact]
        public void Loader_WithoutSitesFolder_SaysSo()
        {
            // The test's own folder, which holds SiteManager.SubmitManager.dll, has no Sites folder.
            Exception error = Assert.Throws<Exception>(() => SubmitManagerLoader.GetSubmitManagerImplementations());
            Assert.Equal("Error, please verify a \"Sites\" folder exists in the same folder as the executable.", error.Message);
        }
    }
}
