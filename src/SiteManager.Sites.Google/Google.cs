/*
 * Automates one bookmarking service through a WatiN browser carried in each SubmitRequest.
 * LoginAutomation fills the sign-in form when one is showing, SubmitAutomation opens the
 * add-bookmark form and fills it from the request, and RegisterAutomation fills the account form
 * before handing over to the base class. Login and registration act on whatever page the shared
 * browser already shows.
 */
using SiteManager.SubmitManager;
using WatiN.Core;

namespace SiteManager.Sites
{
    public class Google : SubmitManagerBase
    {
        protected override string _name
        {
            get { return "Google Bookmarks"; }
        }

        protected override string _version
        {
            get { return "1.0"; }
        }

        protected override string _url
        {
            get { return "http://www.google.com/bookmarks/"; }
        }

        protected override string _registerUrl
        {
            get { return "https://www.google.com/accounts/NewAccount?continue=http%3A%2F%2Fwww.google.com%2Fbookmarks%2F&hl=en&service=bookmarks"; }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            var ie = submitRequest.ie;
            // The form is filled only when the page text contains "Sign in"; otherwise the page is
            // left as is and success is still returned.
            if (ie.ContainsText("Sign in"))
            {
                ie.TextField(Find.ByName("Email")).TypeText(submitRequest.Email);
                ie.TextField(Find.ByName("Passwd")).TypeText(submitRequest.Password);
                // Clicking toggles the box, and the next line then forces it unchecked, so it ends
                // cleared whatever its starting state.
                ie.CheckBox(Find.ByName("PersistentCookie")).Click();
                ie.CheckBox(Find.ByName("PersistentCookie")).Checked = false;
                ie.Button(Find.ByName("signIn")).Click();
            }
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            var ie = submitRequest.ie;
            // Navigating straight to the add form means this step does not depend on which page
            // the browser was left on.
            ie.GoTo("http://www.google.com/bookmarks/mark?op=add&hl=en");
            ie.TextField(Find.ByName("title")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("bkmk")).TypeText(submitRequest.Url);
            // The request's Keywords go into the labels field as one typed string.
            ie.TextField(Find.ByName("labels")).TypeText(submitRequest.Keywords);
            ie.TextField(Find.ByName("annotation")).TypeText(submitRequest.Description);
            ie.Button(Find.ByName("btnA")).Click();
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            var ie = submitRequest.ie;
            ie.TextField(Find.ByName("Email")).TypeText(submitRequest.Email);
            ie.TextField(Find.ByName("Passwd")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("PasswdAgain")).TypeText(submitRequest.Password);
            // Same toggle-then-clear pattern as at sign-in, leaving this box unchecked.
            ie.CheckBox(Find.ByName("smhck")).Click();
            ie.CheckBox(Find.ByName("smhck")).Checked = false;

            return base.RegisterAutomation(submitRequest);
        }
    }
}
