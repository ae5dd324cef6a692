/*
 * Fills in a bookmarking site's web forms through the WatiN Internet Explorer instance carried on
 * the request, covering sign-in, link publishing and account registration. Each override reads
 * submitRequest.ie, types request fields into inputs found by name, and clicks the form's button.
 * Login and submit report success with "OK" without inspecting the resulting page, while
 * registration fills its fields and then hands back whatever the base implementation returns.
 */
using SiteManager.SubmitManager;
using WatiN.Core;

namespace SiteManager.Sites
{
    public class Faves : SubmitManagerBase
    {
        protected override string _name
        {
            get { return "Faves"; }
        }

        protected override string _version
        {
            get { return "1.0"; }
        }

        protected override string _url
        {
            get { return "http://faves.com"; }
        }

        protected override string _registerUrl
        {
            get { return "https://secure.faves.com/signIn?show=ur"; }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Sign-in runs only when the current page shows the text "Sign In"; otherwise success
            // is returned without touching the page.
            if (ie.ContainsText("Sign In"))
            {
                ie.GoTo("https://secure.faves.com/signIn");
                ie.TextField(Find.ByName("rUsername")).TypeText(submitRequest.Username);
                ie.TextField(Find.ByName("rPassword")).TypeText(submitRequest.Password);
                ie.Button(Find.ByName("action")).Click();
            }
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            ie.GoTo("http://faves.com/CreateDot.aspx");
            ie.TextField(Find.ByName("noteText")).TypeText(submitRequest.Description);
            // The rating is always the option with value "5", whatever the request holds.
            ie.SelectList(Find.ByName("rateSelect")).SelectByValue("5");
            ie.TextField(Find.ByName("urlText")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("subjectText")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("tagsText")).TypeText(submitRequest.Keywords);
            ie.Button(Find.ByValue("Publish")).Click();
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            // There is no navigation here, so these fields are looked up on whatever page the
            // browser is already showing.
            ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);
            ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("email")).TypeText(submitRequest.Email);

            // Clicking toggles the box, so the following assignment forces it checked even if it
            // started checked.
            ie.CheckBox(Find.ByName("terms")).Click();
            ie.CheckBox(Find.ByName("terms")).Checked = true;
            
            return base.RegisterAutomation(submitRequest);
        }
    }
}
