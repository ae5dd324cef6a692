/*
 * Stand-in for the bookmarking sites that SiteManager's plug-ins drive, which are gone. A small web
 * server bound to 127.0.0.1 on the port given first on its command line. The browser stand-in
 * sends it every request with the real host in X-Forwarded-Host; it serves that host's pages from
 * sites/<host>/ (a host without a folder is served by the same host with "www." added or taken
 * away). A request without that header gets the list of what it has accepted.
 *
 * Pages are plain HTML. <!--in-->...<!--/in--> is shown only with a session on the site,
 * <!--out-->...<!--/out--> only without one; a page that starts with <!--members PATH--> sends a
 * visitor without a session to PATH, and one with <!--signout--> ends the session. {q:NAME}
 * stands for the request's query value NAME. A page for an address with a query can have a file
 * of its own, PATH/QUERY.html. A PATH.redirect file hands the session on, with a one-time ticket,
 * to the address in the query value that it names; a request with ?ticket= starts that session on
 * its own site. _default.html serves any address that has no file.
 *
 * Forms post to these actions, whose query names the form's fields:
 *   /_signup?user=F&password=F&email=F&page=P   creates an account
 *   /_signin?user=F&password=F&page=P&next=U    signs in with the user name or e-mail and the
 *                                               right password, else shows page P with an error
 *   /_step?next=P                               shows page P carrying the posted fields
 *   /_bookmark?login=P&next=U                   stores every posted field for the account signed
 *                                               in, else shows the sign-in page P
 * Accounts and sessions belong to a site's domain (its last two host labels). Accounts can also be
 * given in a file, named second on the command line, with lines "host user password email".
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace SiteStandIn
{
    class Account
    {
        public string Domain, User, Password, Email;
    }

    class Program
    {
        static readonly string sitesRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sites");
        static readonly List<Account> accounts = new List<Account>();
        static readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        static readonly Dictionary<string, Account> tickets = new Dictionary<string, Account>();
        static readonly List<string> accepted = new List<string>();

        static void Main(string[] args)
        {
            if (args.Length > 1)
            {
                foreach (string[] f in File.ReadAllLines(args[1]).Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).Where(f => f.Length >= 3))
                {
                    AddAccount(f[0], f[1], f[2], f.Length > 3 ? f[3] : "");
                }
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    new Request(context).Handle();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error " + context.Request.Url + ": " + ex.Message);
                    Respond(context.Response, 500, ex.Message);
                }
            }
        }

        static void Accept(string line)
        {
            accepted.Add(line);
            Console.WriteLine(line);
        }

        static void AddAccount(string host, string user, string password, string email)
        {
            accounts.Add(new Account { Domain = DomainOf(host), User = user, Password = password, Email = email });
            Accept("account " + host + " " + user + " " + email);
        }

        static string DomainOf(string host)
        {
            return string.Join(".", host.Split('.').Reverse().Take(2).Reverse());
        }

        static void Respond(HttpListenerResponse response, int status, string html)
        {
            byte[] body = Encoding.UTF8.GetBytes(html);
            response.StatusCode = status;
            response.ContentType = "text/html; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        class Request
        {
            readonly HttpListenerContext context;
            readonly string host, domain, folder, sessionKey;
            readonly Uri url;
            readonly NameValueCollection query, form;
            Account user;

            public Request(HttpListenerContext context)
            {
                this.context = context;
                HttpListenerRequest request = context.Request;
                host = request.Headers["X-Forwarded-Host"];
                query = HttpUtility.ParseQueryString(request.Url.Query);
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                }
                if (host == null)
                {
                    return;
                }
                url = new Uri((request.Headers["X-Forwarded-Proto"] ?? "http") + "://" + host + request.Url.PathAndQuery);
                domain = DomainOf(url.Host);
                string other = url.Host.StartsWith("www.") ? url.Host.Substring(4) : "www." + url.Host;
                folder = new[] { url.Host, other }.Select(h => Path.Combine(sitesRoot, h)).FirstOrDefault(Directory.Exists);
                Cookie sid = request.Cookies["sid"];
                sessionKey = SessionKey(sid == null ? "" : sid.Value);
                sessions.TryGetValue(sessionKey, out user);
                if (query["ticket"] != null && tickets.ContainsKey(query["ticket"]))
                {
                    StartSession(tickets[query["ticket"]]);
                    tickets.Remove(query["ticket"]);
                }
            }

            public void Handle()
            {
                if (host == null)
                {
                    Respond(context.Response, 200, "<html><body><pre>" + HttpUtility.HtmlEncode(string.Join("\n", accepted)) + "</pre></body></html>");
                    return;
                }
                switch (url.AbsolutePath)
                {
                    case "/_signup":
                        SignUp();
                        break;
                    case "/_signin":
                        SignIn();
                        break;
                    case "/_step":
                        Serve(query["next"], null, form);
                        break;
                    case "/_bookmark":
                        Bookmark();
                        break;
                    default:
                        Serve(url.PathAndQuery, null, null);
                        break;
                }
            }

            string Field(string role)
            {
                return query[role] == null ? "" : form[query[role]] ?? "";
            }

            void SignUp()
            {
                string name = Field("user");
                if (name.Length == 0 || Field("password").Length == 0 || accounts.Any(a => a.Domain == domain && a.User == name))
                {
                    Serve(query["page"], "This user name cannot be taken.", null);
                    return;
                }
                AddAccount(url.Host, name, Field("password"), Field("email"));
                Redirect(query["next"]);
            }

            void SignIn()
            {
                string name = Field("user");
                Account account = accounts.FirstOrDefault(a => a.Domain == domain && (a.User == name || a.Email == name) && a.Password == Field("password"));
                if (account == null)
                {
                    Serve(query["page"], "Invalid username or password.", null);
                    return;
                }
                StartSession(account);
                Accept("sign-in " + url.Host + " " + account.User);
                Redirect(query["next"]);
            }

            void Bookmark()
            {
                if (user == null)
                {
                    Serve(query["login"], null, null);
                    return;
                }
                Accept("bookmark " + url.Host + " " + user.User + ": " + string.Join(" ", form.AllKeys.Select(k => k + "=\"" + form[k] + "\"")));
                Redirect(query["next"]);
            }

            /// <summary>
            /// A session is known by the site's domain and the sid cookie sent to it.
            /// </summary>
            string SessionKey(string sid)
            {
                return domain + " " + sid;
            }

            void StartSession(Account account)
            {
                string sid = Guid.NewGuid().ToString("N");
                sessions[SessionKey(sid)] = user = account;
                context.Response.Headers.Add("Set-Cookie", "sid=" + sid + "; Domain=." + domain + "; Path=/");
            }

            void Redirect(string location)
            {
                context.Response.Redirect(new Uri(url, string.IsNullOrEmpty(location) ? "/" : location).AbsoluteUri);
                context.Response.Close();
            }

            /// <summary>
            /// Serves the page at address (a path with any query), with an error shown at its top
            /// and the carried fields added to each of its forms.
            /// </summary>
            void Serve(string address, string error, NameValueCollection carried)
            {
                string[] parts = (address ?? "/").Split(new[] { '?' }, 2);
                string path = parts[0].Trim('/'), pageQuery = parts.Length > 1 ? parts[1] : "";
                string file = folder == null ? null : new[] {
                    pageQuery.Length > 0 && pageQuery.IndexOfAny(new[] { '/', '\\' }) < 0 ? Path.Combine(path, pageQuery + ".html") : null,
                    path.Length > 0 ? path : null, path + ".html", path + ".redirect", Path.Combine(path, "index.html"), "_default.html"
                }.Where(f => f != null).Select(f => Path.Combine(folder, f)).FirstOrDefault(File.Exists);
                if (file == null)
                {
                    Respond(context.Response, 404, "<html><body><h1>Not Found</h1></body></html>");
                    return;
                }
                string page = File.ReadAllText(file);
                if (file.EndsWith(".redirect"))
                {
                    string target = query[page.Trim()] ?? "/";
                    if (user != null)
                    {
                        string ticket = Guid.NewGuid().ToString("N");
                        tickets[ticket] = user;
                        target += (target.Contains("?") ? (target.EndsWith("&") ? "" : "&") : "?") + "ticket=" + ticket;
                    }
                    Redirect(target);
                    return;
                }
                Match members = Regex.Match(page, "^<!--members (\\S+)-->");
                if (members.Success && user == null)
                {
                    Redirect(members.Groups[1].Value);
                    return;
                }
                if (page.StartsWith("<!--signout-->"))
                {
                    sessions.Remove(sessionKey);
                    user = null;
                }
                page = Regex.Replace(page, "<!--in-->(.*?)<!--/in-->", user != null ? "$1" : "", RegexOptions.Singleline);
                page = Regex.Replace(page, "<!--out-->(.*?)<!--/out-->", user == null ? "$1" : "", RegexOptions.Singleline);
                page = Regex.Replace(page, "\\{q:([^}]+)\\}", m => Uri.EscapeDataString(query[m.Groups[1].Value] ?? ""));
                if (error != null)
                {
                    page = page.Replace("<body>", "<body><p>" + error + "</p>");
                }
                if (carried != null)
                {
                    page = page.Replace("</form>", string.Concat(carried.AllKeys.Select(k =>
                        "<input type=\"hidden\" name=\"" + HttpUtility.HtmlAttributeEncode(k) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(carried[k]) + "\">")) + "</form>");
                }
                Respond(context.Response, 200, page);
            }
        }
    }
}
