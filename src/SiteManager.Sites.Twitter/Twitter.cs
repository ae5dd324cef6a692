/*
 * Automates a microblogging site through the WatiN Internet Explorer instance carried in each
 * SubmitRequest. Login, posting and sign-up each fill named form fields and then report success
 * with "OK", without reading the resulting page.
 */
using WatiN.Core;
using SiteManager.SubmitManager;

namespace SiteManager.Sites
{
    public class Twitter : SubmitManagerBase
    {

        protected override string _name
        {
            get { return "Twitter"; }
        }
        protected override string _version
        {
            get { return "1.0"; }
        }
        protected override string _url
        {
            get { return "http://www.twitter.com"; }
        }
        protected override string _registerUrl
        {
            get { return "http://twitter.com/signup"; }
        }


        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // The credentials are typed only when the page shows "sign in". Otherwise the session
            // is treated as already signed in, and the method still reports success.
            if (ie.ContainsText("sign in"))
            {
                ie.TextField(Find.ByName("session[username_or_email]")).TypeText(submitRequest.Username);
                ie.TextField(Find.ByName("session[password]")).TypeText(submitRequest.Password);
                ie.Button(Find.ByValue("Sign In »")).Click();
            }
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            string status = submitRequest.Title + " " + submitRequest.Url;

            // Example: a 150-character title and a 30-character URL give 181 characters. The title
            // is cut to 140 - 30 - 1 = 109 characters, so 109 + 1 + 30 = 140. A URL of 140 or more
            // characters skips that step, and the hard cut then shortens the URL itself.
            if (status.Length > 140)
            {
                    if (submitRequest.Url.Length < 140)
                    {
                        status = submitRequest.Title.Substring(0, 140 - submitRequest.Url.Length - 1);
                        status = status + " " + submitRequest.Url;
                    }
                    if (status.Length > 140)
                    {
                        status = status.Substring(0, 140);
                    }
            }

            ie.TextField(Find.ByName("status")).TypeText(status);
            ie.Button(Find.ByName("update")).Click();
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            ie.TextField(Find.ByName("user[screen_name]")).TypeText(submitRequest.Username);
            ie.TextField(Find.ByName("user[user_password]")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("user[email]")).TypeText(submitRequest.Email);

            // The three sign-up fields are filled before control passes to the base registration
            // step.
            return base.RegisterAutomation(submitRequest);
        }
    }
}
