/*
 * Reads timeouts and an output file name from the app settings, deletes any earlier output file,
 * then hands the command-line arguments to NConsoler, which calls one of the [Action] methods.
 * Name and List write each loaded submit manager's details to the output file. Register and Submit
 * open one Internet Explorer window and build a single SubmitRequest that every manager shares.
 * They then run each manager whose name matches an entry in the comma-separated site list, and
 * append its name, result message (or the error that stopped it) and a "---" line. A cancel flag on SubmitManagerBase is reset at
 * start and checked before each site.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NConsoler;
using System.Configuration;
using WatiN.Core;
using SiteManager.SubmitManager;
using System.Reflection;
using WatiN.Core.Native.Windows;

namespace SiteManager.Main
{
    class Program
    {
        /// <summary>
        /// Holds the relative name from settings until Main prefixes it with the executable's
        /// folder; every action appends to that resolved path.
        /// </summary>
        private static string outputPath = ConfigurationManager.AppSettings["OutputPath"];
        private static string baseDir = "";
        /// <summary>
        /// A site list entry equal to this word selects every manager.
        /// </summary>
        private const string _submitAllCommand = "all";
        [STAThread]
        static void Main(string[] args)
        {
            try
            {

                // The one TimeoutInSeconds setting drives both the page-load wait and the
                // element-exists wait.
                WatiN.Core.Settings.WaitForCompleteTimeOut = Convert.ToInt32(ConfigurationManager.AppSettings["TimeoutInSeconds"]);
                WatiN.Core.Settings.WaitUntilExistsTimeOut = Convert.ToInt32(ConfigurationManager.AppSettings["TimeoutInSeconds"]);
                WatiN.Core.Settings.AutoMoveMousePointerToTopLeft = false;
                // Clears the cancel flag so a cancellation left over from before does not end this
                // run at its first check.
                SubmitManagerBase.ResetCancel();
                baseDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                outputPath = baseDir + "\\" + outputPath;
                // Each run starts with an empty output file, because every action only appends.
                File.Delete(outputPath);
                NConsoler.Consolery.ShowUsage = false;
                Consolery.Run(typeof(Program), args);
            }
            catch (Exception ex)
            {
                // An action's error comes wrapped by the reflection call that ran it.
                Console.Error.WriteLine((ex is TargetInvocationException ? ex.InnerException : ex).Message);
                Environment.ExitCode = 1;
            }
        }

        [Action]
        public static void Name()
        {
            // Writes one manager name per line, in the order the loader returns them.
            foreach (ISubmitManager submitManager in SubmitManagerLoader.GetSubmitManagerImplementations())
            {
                File.AppendAllText(outputPath, submitManager.GetName() + "\r\n");
            }
        }
        [Action]
        public static void List()
        {
            foreach (ISubmitManager submitManager in SubmitManagerLoader.GetSubmitManagerImplementations())
            {
                // Each line has the form name/version/URL, with slashes as separators.
                File.AppendAllText(outputPath, submitManager.GetName() + "/" + submitManager.GetVersion() + "/" + submitManager.GetURL() + "\r\n");
            }
        }

        [Action]
        public static void Register([Required]string siteList, [Required]string url, [Required]string keywords, [Required]string title,
                [Required]string description, [Required]string email, [Required]string username, [Required]string password)
        {
            // Entries are lowercased to match the lowercased manager names; spaces are not
            // trimmed, so " b" from "a, b" matches no manager.
            string[] sites = siteList.ToLower().Split(',');
            using (IE ie = new IE())
            {
                SubmitRequest submitRequest = new SubmitRequest(ie, url, keywords, title, description, email, username, password);
                ie.BringToFront();
                foreach (ISubmitManager submitManager in SubmitManagerLoader.GetSubmitManagerImplementations())
                {
                    // The break after a match means a manager runs at most once, even if it is
                    // listed twice or matched by both "all" and its name.
                    foreach (String siteToSubmit in sites)
                    {
                        try
                        {
                            // Returning inside the using block still disposes the browser, so a
                            // cancel closes IE.
                            if(SubmitManagerBase.IsCancelled())
                            {
                                return;
                            }
                            // Register keeps the browser visible and brought to front, unlike
                            // Submit, which hides it unless debug is set.
                            if (siteToSubmit == _submitAllCommand || siteToSubmit == submitManager.GetName().ToLower())
                            {
                                File.AppendAllText(outputPath, submitManager.GetName() + "\r\n");
                                string result = submitManager.Register(submitRequest).Message;
                                File.AppendAllText(outputPath, result + "\r\n");
                                File.AppendAllText(outputPath, "---\r\n");
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error closes this manager's block, and the manager is not run
                            // again for another matching entry.
                            File.AppendAllText(outputPath, ex.Message + "\r\n---\r\n");
                            break;
                        }
                    }
                }
            }
        }

        [Action]
        public static void Submit([Required]string siteList, [Required]string url, [Required]string keywords, [Required]string title,
            [Required]string description, [Required]string email, [Required]string username, [Required]string password, [Optional(false)]bool debug, [Optional(false)]bool logresult)
        {
            string[] sites = siteList.ToLower().Split(',');
            using (IE ie = new IE())
            {
                SubmitRequest submitRequest = new SubmitRequest(ie, url, keywords, title, description, email, username, password);
                // Without debug the window is hidden; in debug it stays visible for the screenshot
                // below.
                if (!debug)
                {
                    ie.ShowWindow(NativeMethods.WindowShowStyle.Hide);
                }
                foreach (ISubmitManager submitManager in SubmitManagerLoader.GetSubmitManagerImplementations())
                {
                    foreach (String siteToSubmit in sites)
                    {
                        try
                        {
                            if (SubmitManagerBase.IsCancelled())
                            {
                                return;
                            }
                            if (siteToSubmit == _submitAllCommand || siteToSubmit == submitManager.GetName().ToLower())
                            {
                                string fileName = submitManager.GetName().ToLower().Replace(' ','_');
                                string subAddress = url;
                                subAddress = subAddress.Replace("https://", "");
                                subAddress = subAddress.Replace("http://", "");
                                subAddress = subAddress.Replace(".", "");
                                subAddress = subAddress.Replace("/", "");
                                subAddress = subAddress.Replace("\\", "");
                                subAddress = subAddress.Replace("html", "");
                                fileName = fileName + "_" + subAddress;
                                File.AppendAllText(outputPath, submitManager.GetName() + "\r\n");
                                string result = submitManager.Submit(submitRequest).Message;
                                File.AppendAllText(outputPath, result + "\r\n");
                                if (debug)
                                {
                                    // Screenshots go to a logs folder beside the executable;
                                    // CreateDirectory does nothing if it already exists.
                                    Directory.CreateDirectory(baseDir + @"\logs");
                                    ie.CaptureWebPageToFile(baseDir + @"\logs\" + fileName + ".jpg");
                                }
                                if (logresult)
                                {
                                    // Opening and closing script tags become comment markers, so
                                    // the saved page copy shows the markup without running its
                                    // scripts.
                                    string html = ie.Html.Replace("<SCRIPT", "<!--");
                                    html = html.Replace("</SCRIPT>", "-->");
                                    html = html.Replace("<script", "<!--");
                                    html = html.Replace("</script>", "-->");
                                    Directory.CreateDirectory(baseDir + @"\logs");
                                    File.WriteAllText(baseDir + @"\logs\" + fileName + ".html", html);
                                }
                                // The separator comes after any screenshot or page copy, closing
                                // this manager's block in the output file.
                                File.AppendAllText(outputPath, "---\r\n");
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error closes this manager's block, and the manager is not run
                            // again for another matching entry.
                            File.AppendAllText(outputPath, ex.Message + "\r\n---\r\n");
                            break;
                        }
                    }
                }
            }
        }
    }
}
