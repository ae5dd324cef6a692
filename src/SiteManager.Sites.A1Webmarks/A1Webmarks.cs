/*
 * Drives one bookmarking site through the IE browser carried in each request, with the base class
 * running the overall flow and these overrides supplying the site's name, addresses and form
 * steps. Login happens only when the current page lacks the text "Logged", submission fills and
 * sends the bookmark form, and registration fills the signup fields before handing back to the
 * base class. All steps share the same browser, so each one acts on whatever page the previous
 * step left open.
 */
using SiteManager.SubmitManager;

using WatiN.Core;
using WatiN.Core.Constraints;
using WatiN.Core.Interfaces;

namespace SiteManager.Sites
{
    public class A1Webmarks : SubmitManagerBase
    {
        protected override string _name { get { return "A1-Webmarks"; } }
        protected override string _version { get { return "1.0"; } }
        protected override string _url { get { return "http://a1-webmarks.com"; } }
        protected override string _registerUrl
        {
            get
            {
                return "http://www.a1-webmarks.com/signup.html";
            }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // The check reads only the page already loaded, so any page without that text leads to
            // a fresh visit to the login form.
            if (!ie.ContainsText("Logged"))
            {
                ie.GoTo("http://www.a1-webmarks.com/login.html");
                ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);
                ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
                ie.Button(Find.ByName("submit")).Click();
            }

            // Success is returned on both paths; nothing after the click is read.
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            ie.GoTo("http://www.a1-webmarks.com/bm_edit.html");
            ie.TextField(Find.ByName("link")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("title")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("tag")).TypeText(submitRequest.Keywords);
            ie.TextField(Find.ByName("remarks")).TypeText(submitRequest.Description);
            // The same description goes into both the public and private remarks fields.
            ie.TextField(Find.ByName("private_remarks")).TypeText(submitRequest.Description);
            ((RadioCheck)ie.RadioButton(Find.ByName("evaluation"))).Checked = true;
            ((RadioCheck)ie.CheckBox(Find.ByName("favorite"))).Checked = true;
            ie.Button(Find.ByName("submit")).Click();

            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // No navigation happens here, so the browser must already show the signup form when
            // this runs.
            ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);
            ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("password2")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("email")).TypeText(submitRequest.Email);
            ((RadioCheck)ie.CheckBox(Find.ByName("terms"))).Checked = true;
            ((RadioCheck)ie.CheckBox(Find.ByName("privacy"))).Checked = true;

            // The base implementation runs only after every field and box above is set.
            return base.RegisterAutomation(submitRequest);
        }
    }
}
