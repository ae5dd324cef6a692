/*
 * Supplies the site name, version and addresses for a bookmarking service, and drives the browser
 * carried in each request through sign-in, bookmark saving and account form filling. Each
 * automation method types request values into fields found by name and reports success.
 */
using WatiN.Core;
using SiteManager.SubmitManager;

namespace SiteManager.Sites
{
    public class Yahoo : SubmitManagerBase
    {
        protected override string _name
        {
            get { return "Yahoo Bookmarks"; }
        }
        protected override string _version
        {
            get { return "1.0"; }
        }
        protected override string _url
        {
            get { return "http://myweb2.search.yahoo.com/"; }
        }
        protected override string _registerUrl
        {
            get { return "https://edit.yahoo.com/registration?.intl=us&new=1&.done=http://myweb.yahoo.com/myresults/bookmarklet"; }
        }
        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Signs in only when the current page shows the text "Sign In"; otherwise it assumes a
            // session already exists. Either way it returns success, since nothing checks the
            // login outcome.
            if (ie.ContainsText("Sign In"))
            {
                ie.GoTo("http://login.yahoo.com/config/login");
                ie.TextField(Find.ByName("login")).TypeText(submitRequest.Username);
                ie.TextField(Find.ByName("passwd")).TypeText(submitRequest.Password);
                ie.Button(Find.ByName(".save")).Click();
            }
            return new SubmitResponse(true, "OK");
        }
        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            ie.GoTo(_url + "myresults/bookmarklet");
            ie.TextField(Find.ByName("u")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("t")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("d")).TypeText(submitRequest.Description);
            ie.TextField(Find.ByName("tag")).TypeText(submitRequest.Keywords);
            ie.Button(Find.ByName("save")).Click();
            return new SubmitResponse(true, "OK");
        }
        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Types into whatever page the browser already shows; this method does not navigate,
            // and it never submits the form.
            ie.TextField(Find.ByName("yahooid")).TypeText(submitRequest.Username);
            ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("passwordconfirm")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("altemail")).TypeText(submitRequest.Email);
            ie.CheckBox(Find.ByName("tos_agreed")).Click();
            // The click toggles the box, so setting Checked afterwards leaves it ticked whatever
            // its earlier state.
            ie.CheckBox(Find.ByName("tos_agreed")).Checked = true;
            return new SubmitResponse(true, "OK");
        }
    }
}
