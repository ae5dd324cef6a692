using SiteManager.SubmitManager;
using WatiN.Core;

namespace SiteManager.Sites
{
    public class Connectedy : SubmitManagerBase
    {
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
            // If the request holds anything other than an IE, the cast yields null and the first
            // call throws.
            IE ie = submitRequest.ie as IE;

            // Login runs only when the page shows "Members Login"; otherwise the session is taken
            // as already signed in, and both paths return success.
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
            IE ie = submitRequest.ie as IE;

            ie.GoTo("http://www.connectedy.com/add-link.php?url=&title=");

            ie.TextField(Find.ByName("title")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("url")).TypeText(submitRequest.Url);
            ie.Button(Find.ByValue("Add")).Click();

            return new SubmitResponse(true, "OK");
        }
        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie as IE;
            
            ie.TextField(Find.ByName("user")).TypeText(submitRequest.Username);
            ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
            // The same password goes into the confirmation field so both entries match.
            ie.TextField(Find.ByName("password_confirmation")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("email")).TypeText(submitRequest.Email);

            // No submit button is clicked here; the filled sign-up form is passed on to the base
            // implementation.
            return base.RegisterAutomation(submitRequest);
        }
    }
}
