using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

namespace SiteManager.Tests
{
    /// <summary>
    /// A copy of the built program (bin/ at the repository's root) in a folder of its own, with its
    /// own ProgramName registry key and the browser pointed at the given stand-in address.
    /// </summary>
    public sealed class Install : IDisposable
    {
        public static readonly string Root = FindRoot();
        /// <summary>
        /// Each instance takes a new GUID in "N" form (32 hex digits, no hyphens), so installs
        /// running side by side share neither a folder nor a registry key.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "sitemanager-" + Guid.NewGuid().ToString("N"));
        public readonly string ProgramName = "SiteManagerTest" + Guid.NewGuid().ToString("N");

        public Install(string standInAddress)
        {
            string bin = Path.Combine(Root, "bin");
            foreach (string file in Directory.GetFiles(bin, "*", SearchOption.AllDirectories))
            {
                // The part after bin keeps its leading separator, so bin/x64/a.dll becomes
                // Folder/x64/a.dll and the tree's layout is kept.
                string copy = Folder + file.Substring(bin.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            string config = Path.Combine(Folder, "SiteManager.exe.config");
            XDocument settings = XDocument.Load(config);
            // Only existing add elements whose key matches are changed; a config that lacks a
            // setting gets nothing added.
            foreach (XElement setting in settings.Descendants("add"))
            {
                if ((string)setting.Attribute("key") == "ProgramName") setting.SetAttributeValue("value", ProgramName);
                if ((string)setting.Attribute("key") == "WebStandInAddress") setting.SetAttributeValue("value", standInAddress);
            }
            settings.Save(config);
        }

        public string RegistryPath => @"Software\" + ProgramName;

        /// <summary>Starts SiteManager.exe with the given arguments under Mono.</summary>
        public Process Start(params string[] args)
        {
            // Each argument is wrapped in double quotes so that one with spaces still reaches the
            // program as a single argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "SiteManager.exe " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            // Asks Mono to map Windows-style paths, ignoring case and backslashes, when the
            // program opens files.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(start);
        }

        /// <summary>Runs SiteManager.exe to its end and returns its output file.</summary>
        public string Run(params string[] args)
        {
            using (Process process = Start(args))
            {
                // Waits at most 240000 ms, which is four minutes; on a timeout the assertion fails
                // the test.
                Assert.True(process.WaitForExit(240000), "SiteManager.exe did not end");
            }
            return Output;
        }

        public string Output
        {
            get
            {
                string path = Path.Combine(Folder, "output.txt");
                // A run that wrote no output.txt gives an empty string rather than an error.
                return File.Exists(path) ? File.ReadAllText(path) : "";
            }
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
            // Passing false means no exception is thrown when the program never created the key.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryPath, false);
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test's base folder until it reaches the folder holding
            // SiteManager.slnx; TrimEnd drops a trailing separator so that GetDirectoryName
            // returns the parent and not the same folder.
            while (!File.Exists(Path.Combine(dir, "SiteManager.slnx")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }

    /// <summary>
    /// The stand-in for the bookmarking sites (stubs/SiteStandIn), started on a free port with the
    /// given accounts ("host user password email" a line).
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process process;
        public readonly string Address;

        public StandIn(params string[] accounts)
        {
            Address = "http://127.0.0.1:" + FreePort() + "/";
            string accountsFile = Path.GetTempFileName();
            File.WriteAllLines(accountsFile, accounts);
            string exe = Path.Combine(Install.Root, "stubs", "SiteStandIn", "bin", "Debug", "SiteStandIn.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + new Uri(Address).Port + " \"" + accountsFile + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            while (!process.StandardOutput.ReadLine().StartsWith("Listening"))
            {
            }
        }

        /// <summary>What the stand-in has accepted: a line for each account, sign-in and bookmark.</summary>
        public string[] Accepted()
        {
            using (HttpClient client = new HttpClient())
            {
                string page = client.GetStringAsync(Address).Result;
                // Takes the text between the first <pre> and </pre>, where 5 is the length of
                // "<pre>"; for example "<pre>a&amp;b\nc</pre>" gives "a&b" and "c" after decoding
                // and splitting.
                string list = page.Substring(page.IndexOf("<pre>") + 5, page.IndexOf("</pre>") - page.IndexOf("<pre>") - 5);
                return HttpUtility.HtmlDecode(list).Split('\n');
            }
        }

        /// <summary>The bookmark lines the stand-in accepted for a host.</summary>
        public string[] Bookmarks(string host)
        {
            // The trailing space keeps host a.co from also matching lines for a.com.
            return Accepted().Where(l => l.StartsWith("bookmark " + host + " ")).ToArray();
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }
}
