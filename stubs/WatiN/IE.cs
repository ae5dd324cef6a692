/*
 * Stand-in for WatiN's IE class and the Internet Explorer it drives, which cannot run here. It is a
 * headless browser handed on to AngleSharp: GoTo loads a page over HTTP, fields keep what is
 * typed, a click on a submit button posts its form and loads the answer, a click on a link follows
 * it (a same-page # link does not reload), cookies are kept. Page scripts run on AngleSharp.Js, and
 * a javascript: link runs its script; when that script posts a form, its answer is loaded. When
 * the app setting WebStandInAddress is set, every request goes to that address carrying the real
 * host, while page addresses and cookies stay those of the real site.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Io;
using AngleSharp.Io.Network;
using AngleSharp.Js;
using WatiN.Core.Constraints;
using WatiN.Core.Interfaces;
using WatiN.Core.Native.Windows;

namespace WatiN.Core
{
    public static class Settings
    {
        public static int WaitForCompleteTimeOut = 30;
        public static int WaitUntilExistsTimeOut = 30;
        public static bool AutoMoveMousePointerToTopLeft = true;
    }

    public class IE : IDisposable
    {
        private readonly StandInHandler handler;
        private readonly IBrowsingContext context;
        private readonly List<IDialogHandler> dialogHandlers = new List<IDialogHandler>();
        private IDocument document;

        public bool AutoClose { get; set; }

        public IE()
        {
            handler = new StandInHandler(ConfigurationManager.AppSettings["WebStandInAddress"]);
            HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(Math.Max(1, Settings.WaitForCompleteTimeOut)) };
            context = BrowsingContext.New(AngleSharp.Configuration.Default.WithRequester(new HttpClientRequester(client))
                .WithDefaultLoader().WithDefaultCookies().WithJs());
            document = context.OpenNewAsync().Result;
            AutoClose = true;
        }

        public string Html
        {
            get { return document.DocumentElement.OuterHtml; }
        }

        public void GoTo(string url)
        {
            Load(url, () => context.OpenAsync(url));
        }

        public bool ContainsText(string text)
        {
            return document.Body != null && document.Body.TextContent.Contains(text);
        }

        public TextField TextField(Constraint constraint) { return new TextField(this, constraint); }
        public Button Button(Constraint constraint) { return new Button(this, constraint); }
        public Link Link(Constraint constraint) { return new Link(this, constraint); }
        public CheckBox CheckBox(Constraint constraint) { return new CheckBox(this, constraint); }
        public RadioButton RadioButton(Constraint constraint) { return new RadioButton(this, constraint); }
        public SelectList SelectList(Constraint constraint) { return new SelectList(this, constraint); }
        public TableCell TableCell(Constraint constraint) { return new TableCell(this, constraint); }

        public TextFieldCollection TextFields
        {
            get { return new TextFieldCollection(All(Core.TextField.Is).Select(e => new TextField(this, e)).ToList()); }
        }

        public LinkCollection Links
        {
            get { return new LinkCollection(All(Core.Link.Is).Select(e => new Link(this, e)).ToList()); }
        }

        public Element ActiveElement
        {
            get
            {
                IElement element = document.ActiveElement ?? document.Body;
                return Core.TextField.Is(element) ? new TextField(this, element) : new Element(this, element);
            }
        }

        /// <summary>
        /// The stand-in's pages open no alert or confirm dialog; handlers are only kept.
        /// </summary>
        public void AddDialogHandler(IDialogHandler dialogHandler) { dialogHandlers.Add(dialogHandler); }
        public void RemoveDialogHandler(IDialogHandler dialogHandler) { dialogHandlers.Remove(dialogHandler); }

        /// <summary>
        /// Every load has finished when GoTo or Click returns, so there is nothing to wait for.
        /// </summary>
        public void WaitForComplete() { }

        /// <summary>
        /// A headless browser has no window to show, hide or raise.
        /// </summary>
        public void ShowWindow(NativeMethods.WindowShowStyle showStyle) { }
        public void BringToFront() { }

        /// <summary>
        /// In place of a renderer, writes a JPEG of the page's text, one line of text a line.
        /// </summary>
        public void CaptureWebPageToFile(string filename)
        {
            string text = document.Body == null ? "" : document.Body.TextContent;
            string[] lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            using (Bitmap bitmap = new Bitmap(1024, 20 + 18 * Math.Max(1, lines.Length)))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10))
            using (FileStream stream = File.Create(filename))
            {
                graphics.Clear(Color.White);
                for (int i = 0; i < lines.Length; i++)
                {
                    graphics.DrawString(lines[i], font, Brushes.Black, 10, 10 + 18 * i);
                }
                bitmap.Save(stream, ImageFormat.Jpeg);
            }
        }

        public void Dispose()
        {
            context.Dispose();
        }

        internal IEnumerable<IElement> All(Func<IElement, bool> kind)
        {
            return document.All.Where(kind);
        }

        internal void Click(IElement element)
        {
            IHtmlAnchorElement link = element as IHtmlAnchorElement;
            IHtmlInputElement input = element as IHtmlInputElement;
            IHtmlButtonElement button = element as IHtmlButtonElement;
            if (link != null)
            {
                Follow(link);
            }
            else if (input != null && input.Type == "checkbox")
            {
                input.IsChecked = !input.IsChecked;
            }
            else if (input != null && input.Type == "radio")
            {
                input.IsChecked = true;
            }
            else if (input != null && (input.Type == "submit" || input.Type == "image") && input.Form != null)
            {
                Load(input.Form.Action, () => input.Form.SubmitAsync(input));
            }
            else if (button != null && button.Type == "submit" && button.Form != null)
            {
                Load(button.Form.Action, () => button.Form.SubmitAsync(button));
            }
        }

        private void Follow(IHtmlAnchorElement link)
        {
            string href = link.Href;
            if (href.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
            {
                Load(href, () => RunScript(Uri.UnescapeDataString(href.Substring("javascript:".Length))));
            }
            // A link to a place on the same page does not reload it.
            else if (!href.Contains("#") || href.Split('#')[0] != document.Url.Split('#')[0])
            {
                GoTo(href);
            }
        }

        /// <summary>
        /// Runs a script on the page. A script that posts a form or changes the address starts a
        /// download; the document it leads to is waited for.
        /// </summary>
        private Task<IDocument> RunScript(string script)
        {
            IDocument before = document;
            document.ExecuteScript(script, null, null);
            IDownload[] downloads = context.GetService<IDocumentLoader>().GetDownloads().ToArray();
            return Task.Run(() =>
            {
                DateTime end = DateTime.Now.AddSeconds(Settings.WaitForCompleteTimeOut);
                while (downloads.Length > 0 && context.Active == before && handler.Error == null && DateTime.Now < end)
                {
                    Thread.Sleep(10);
                }
                return context.Active;
            });
        }

        private void Load(string url, Func<Task<IDocument>> navigate)
        {
            handler.Error = null;
            IDocument loaded = navigate().GetAwaiter().GetResult();
            if (handler.Error != null)
            {
                document = context.OpenNewAsync().Result;
                throw new Exception("Could not open " + url + ". " + handler.Error.Message, handler.Error);
            }
            document = loaded;
        }
    }

    /// <summary>
    /// Sends each request to the stand-in address when one is set, with the real host and scheme in
    /// X-Forwarded-Host and X-Forwarded-Proto, then puts the real address back on the request so
    /// the document keeps it.
    /// </summary>
    internal class StandInHandler : DelegatingHandler
    {
        private readonly Uri standIn;
        internal Exception Error;

        internal StandInHandler(string address)
            : base(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false })
        {
            if (!string.IsNullOrEmpty(address))
            {
                standIn = new Uri(address);
            }
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Uri original = request.RequestUri;
            if (standIn != null)
            {
                request.Headers.Add("X-Forwarded-Host", original.Authority);
                request.Headers.Add("X-Forwarded-Proto", original.Scheme);
                request.RequestUri = new Uri(standIn, original.PathAndQuery);
            }
            try
            {
                HttpResponseMessage response = await base.SendAsync(request, cancellationToken);
                request.RequestUri = original;
                return response;
            }
            catch (Exception ex)
            {
                Error = ex.InnerException ?? ex;
                throw;
            }
        }
    }
}
