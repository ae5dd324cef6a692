/*
 * Automates an Internet Explorer session, taken from each SubmitRequest, against a bookmarking
 * service. The overrides act on whatever page that browser currently shows. The login override
 * signs in, switching to a fallback login page when the normal form rejects the account. The
 * submit override saves a page with its title, notes and tags. The register override fills in a
 * sign-up form the browser must already be showing, then leaves submission to the base class.
 */
using SiteManager.SubmitManager;
using WatiN.Core;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;


namespace SiteManager.Sites
{
    public class Delicious : SubmitManagerBase
    {
        /// <summary>
        /// The name, version, home URL and sign-up URL are fixed values supplied to the base class
        /// through these overrides.
        /// </summary>
        protected override string _name
        {
            get { return "Delicious"; }
        }



        protected override string _version
        {
            get { return "1.1"; }
        }



        protected override string _url
        {
            get { return @"http://delicious.com/"; }
        }



        protected override string _registerUrl
        {
            get { return @"https://edit.yahoo.com/config/eval_register"; }
        }



        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE my_ie = submitRequest.ie;
            // The "Forgot your password" text marks the current page as the login form, so
            // navigation happens only when the browser is elsewhere.
            if (my_ie.ContainsText("Forgot your password") == false)
            {
                my_ie.GoTo(@"https://secure.delicious.com/login?jump=ub");
            }
            // Credentials are typed only if "Sign In" text is shown; otherwise the method goes
            // straight to the error check below.
            if (my_ie.ContainsText("Sign In") == true)
            {
                my_ie.TextField(Find.ById(@"username")).TypeText(submitRequest.Username);
                my_ie.TextField(Find.ById(@"password")).TypeText(submitRequest.Password);
                my_ie.Button(Find.ByName(@"submit")).Click();
                my_ie.WaitForComplete();
            }

            if ((my_ie.ContainsText("Invalid username") == true) || (my_ie.ContainsText("Please try the Yahoo!") == true))
            {
                //Email address is registered, but Delicious password is outdated e.g. recent change of yahoo password
                my_ie.GoTo(@"https://login.yahoo.com/config/login?.pc=3478&.pd=c%3D50sBCbu42e6g8xyi8XxzvXQ-&.src=delic&.intl=us&.done=https%3A%2F%2Flogin.yahoo.com%2Fconfig%2Fvalidate%3F.pc%3D3478%26.pd%3Dc%253D50sBCbu42e6g8xyi8XxzvXQ-%26.src%3Ddelic%26.intl%3Dus%26.done%3Dhttps%253A%252F%252Fsecure.delicious.com%252Fylogin%253Fjump%253Dub%2526");
                // If this text appears, the page already knows the account and shows only a
                // password field, so the username is not typed.
                bool yahoologinpage = my_ie.ContainsText(@"verify your password");
                if (yahoologinpage == false)
                {

                    my_ie.TextField(Find.ById("username")).TypeText(submitRequest.Username);
                }
                my_ie.TextField(Find.ById("passwd")).TypeText(submitRequest.Password);
                my_ie.Button(Find.ById(".save")).Click();
            }
            
            // Success is returned whatever page the browser ends on; nothing here checks that the
            // login worked.
            return new SubmitResponse(true, @"OK");
        }



        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE my_ie = submitRequest.ie;
            my_ie.GoTo("http://delicious.com/save");
            my_ie.TextField(Find.ByName("url")).TypeText(submitRequest.Url);
            // The title, notes and tags fields are filled only after this click; Keywords goes
            // into tags as one string.
            my_ie.Button(Find.ByName("next")).Click();
            my_ie.TextField(Find.ByName("title")).TypeText(submitRequest.Title);
            my_ie.TextField(Find.ByName("notes")).TypeText(submitRequest.Description);
            my_ie.TextField(Find.ByName("tags")).TypeText(submitRequest.Keywords);
            my_ie.Button(Find.ByName("submit")).Click();
            return new SubmitResponse(true, @"OK");
        }



        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE my_ie = submitRequest.ie;
            //Fill up relevant fields
            my_ie.TextField(Find.ById("yahooid")).TypeText(submitRequest.Username);
            my_ie.TextField(Find.ById("password")).TypeText(submitRequest.Password);
            // The confirmation field gets the same password, so the two entries always match.
            my_ie.TextField(Find.ById("passwordconfirm")).TypeText(submitRequest.Password);
            my_ie.TextField(Find.ById("altemail")).TypeText(submitRequest.Email);

            //Submit registration
            return base.RegisterAutomation(submitRequest);
        }

    }
}
