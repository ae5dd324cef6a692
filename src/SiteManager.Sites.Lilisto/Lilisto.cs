/*
 * Automates one bookmarking site through the WatiN IE browser that each SubmitRequest carries. The
 * sign-in step acts only when the page asks for it. The submit step fills the add-link form from
 * the request's title, address, keywords and description. The register step types the account
 * fields and then hands over to the base class. Each step finds form fields by their names or by
 * button captions.
 */
using WatiN.Core;
using SiteManager.SubmitManager;

namespace SiteManager.Sites
{
    public class Lilisto : SubmitManagerBase
    {
        #region IManager Members

        protected override string _name
        {
            get { return "Lilisto"; }
        }

        protected override string _version
        {
            get { return "1.0"; }
        }

        protected override string _url
        {
            get { return "http://www.lilisto.com"; }
        }

        protected override string _registerUrl
        {
            get { return "http://www.lilisto.com/signup/1/"; }
        }

        #endregion

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Sign-in runs only when the current page shows the sign-in prompt; otherwise the
            // session is taken as already signed in, and either way success is returned without
            // checking the outcome.
            if (ie.ContainsText("Sign in to Lilisto"))
            {
                ie.GoTo("http://lilisto.lilisto.com/signin.php");
                ie.TextField(Find.ByName("loginUsername")).TypeText(submitRequest.Username);
                ie.TextField(Find.ByName("loginPassword")).TypeText(submitRequest.Password);
                ie.Button(Find.ByValue("Go!")).Click();
            }
            return new SubmitResponse(true,"OK");

        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;          
            // Opens the add-link form by clicking a link on the page that is already loaded, so
            // the browser must be on a page that shows that link.
            ie.Link(Find.ByUrl("http://lilisto.lilisto.com/index.php#")).Click();

            ie.TextField(Find.ByName("userlinkTitle")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("linkUrl")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("userlinkTags")).TypeText(submitRequest.Keywords);
            ie.TextField(Find.ByName("userlinkNotes")).TypeText(submitRequest.Description);
            // Clicks the first radio button with this name, which marks the bookmark as shared.
            ie.RadioButton(Find.ByName("userlinkShare")).Click();
            ie.Button(Find.ByValue("Confirm")).Click();
            return new SubmitResponse(true,"OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            ie.TextField(Find.ByName("thisUser_username")).TypeText(submitRequest.Username);
            ie.TextField(Find.ByName("thisUser_password")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("thisUser_emailaddress")).TypeText(submitRequest.Email);
            // The response comes from the base implementation, called after the three account
            // fields are typed.
            return base.RegisterAutomation(submitRequest);
        }
    }
}
