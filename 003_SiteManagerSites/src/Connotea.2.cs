/*
 * Adds one bookmarking site's steps to the shared submit flow: sign in, add a page to the library,
 * and fill in the sign-up form. Each step types into and clicks whatever submitRequest.ie already
 * shows. Only the add step first goes to its own page.
 */
using SiteManager.SubmitManager;
using WatiN.Core;

namespace SiteManager.Sites
{
    public class Connotea : SubmitManagerBase
    {
        #region protected override attributes
        protected override string _name { get { return "Connotea"; } }
        protected override string _version { get { return "1.0"; } }
        protected override string _url { get { return "http://www.connotea.org"; } }
        protected override string _registerUrl { get { return "http://www.connotea.org/register"; } }
        #endregion

        #region automation
        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            var ie = submitRequest.ie;
            // A page showing Logout is taken as already signed in, so the form is skipped. Either
            // way the result is success, since nothing checks whether the login worked.
            if (!ie.ContainsText("Logout"))
            {
                ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);
                ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
                ie.Button(Find.ByValue("Login")).Click();
            }

            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            var ie = submitRequest.ie;
            // Unlike login and register, this step loads its own page before filling the fields.
            ie.GoTo("http://www.connotea.org/add");
            ie.TextField(Find.ById("urlbox")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("usertitle")).TypeText(submitRequest.Title);
            // Keywords are typed into the tags box as one string, exactly as given.
            ie.TextField(Find.ByName("tags")).TypeText(submitRequest.Keywords);
            ie.TextField(Find.ByName("description")).TypeText(submitRequest.Description);
            ie.Button(Find.ByValue("Add to my library")).Click();

            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            var ie = submitRequest.ie;
            ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);
            ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
            // The password and email are each typed twice, to fill both the field and its repeat.
            ie.TextField(Find.ByName("password2")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("email")).TypeText(submitRequest.Email);
            ie.TextField(Find.ByName("email2")).TypeText(submitRequest.Email);

            // No sign-up button is clicked here; the result comes from the base step.
            return base.RegisterAutomation(submitRequest);
        }
        #endregion
    }
}
