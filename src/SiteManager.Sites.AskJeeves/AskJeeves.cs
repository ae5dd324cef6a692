/*
 * Drives an Internet Explorer session held in the request to sign in, sign up, or save a site as a
 * bookmark with its title, address, description and tags. Each automation method reads its browser
 * and user details from the same request and works through the service's forms by field name or
 * button text. Login and submit return a success response once their steps finish, without reading
 * the resulting page.
 */
using WatiN.Core;
using SiteManager.SubmitManager;

namespace SiteManager.Sites
{
    public class AskJeeves : SubmitManagerBase
    {

        protected override string _name
        {
            get { return "My Jeeves Ask"; }
        }

        protected override string _version
        {
            get { return "1.0"; }
        }

        protected override string _url
        {
            get { return "http://myjeeves.ask.com"; }
        }

        protected override string _registerUrl
        {
            get { return "http://mystuff.ask.com/user/DisplaySignup?prod="; }
        }


        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Signing in happens only when the current page shows "Sign In"; otherwise the session
            // is treated as already signed in.
            if (ie.ContainsText("Sign In"))
            {
                ie.GoTo("http://mystuff.ask.com/user/DisplaySignin");
                ie.TextField(Find.ByName("email")).TypeText(submitRequest.Email);
                ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
                ie.Button(Find.ByValue("Sign In")).Click();
            }
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            ie.GoTo("http://mystuff.ask.com/mysearch/EditWebPage?t=webpages&a=new&efid=&returl=%2F&returl=%2F");
            ie.TextField(Find.ByName("title")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("url")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("abstext")).TypeText(submitRequest.Description);
            // The tag box is reached through the "Add Tags" link, and the code then types into
            // whatever element holds focus.
            ie.Link(Find.ByText("Add Tags")).Click();
            TextField tags = (TextField)ie.ActiveElement;
            tags.TypeText(submitRequest.Keywords);
            ie.Button(Find.ByValue("Add Tags")).Click();
            // Tags are confirmed first; saving comes only after that.
            ie.Button(Find.ByValue("Save Changes")).Click();
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // No navigation happens here, so the sign-up page must already be open in the browser.
            ie.TextField(Find.ByName("em")).TypeText(submitRequest.Email);
            ie.TextField(Find.ByName("emcon")).TypeText(submitRequest.Email);
            ie.TextField(Find.ByName("pwd")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("pwdcon")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("nn")).TypeText(submitRequest.Username);
            ie.CheckBox(Find.ByName("coppa")).Click();
            // Clicking toggles the box, and setting Checked afterwards leaves it ticked whatever
            // its state was before.
            ie.CheckBox(Find.ByName("coppa")).Checked = true;
            ie.Button(Find.ByValue("Sign Up")).Click();
            return base.RegisterAutomation(submitRequest);
        }


    }
}
