/*
 * Drives an Internet Explorer session through WatiN to log in to, submit links to, and fill the
 * sign-up form of one directory site. It subclasses SubmitManagerBase, supplying the site's name,
 * version and URLs and overriding its three automation hooks, each of which reads the browser and
 * account fields from the given SubmitRequest.
 */
using SiteManager.SubmitManager;
using WatiN.Core;


namespace SiteManager.Sites
{
    public class Connectedy : SubmitManagerBase
    {

        #region Implementation of SubmitManagerBase

        protected override string _name
        {
            get { return "Connectedy"; }
        }

        protected override string _version
        {
            get { return "1.0"; }
        }

        protected override string _url
        {
            get { return "http://www.connectedy.com"; }
        }

        protected override string _registerUrl
        {
            get { return "http://www.connectedy.com/signup.php"; }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {

            IE ie = submitRequest.ie;

            // Credentials are typed only when the page shows "Members Login"; otherwise the
            // session is treated as already logged in, and success is returned either way.
            if (ie.ContainsText("Members Login"))
            {
                ie.TextField(Find.ByName("user")).TypeText(submitRequest.Username);
                ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
                ie.Button(Find.ByValue("Login")).Click();
            }

            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            // Opens the add-link page with empty url and title query values, then types both
            // fields and clicks Add.
            ie.GoTo("http://www.connectedy.com/add-link.php?url=&title=");
            ie.TextField(Find.ByName("title")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("url")).TypeText(submitRequest.Url);
            ie.Button(Find.ByValue("Add")).Click();

            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            // Fills the sign-up fields, typing the password twice for confirmation, but clicks
            // nothing itself before deferring to the base implementation.
            ie.TextField(Find.ByName("user")).TypeText(submitRequest.Username);
            ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("password_confirmation")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("email")).TypeText(submitRequest.Email);

            return base.RegisterAutomation(submitRequest);
        }
        #endregion
    }
}
