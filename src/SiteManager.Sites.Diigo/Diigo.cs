/*
 * Drives a browser through one bookmarking site: signing in, posting a bookmark with tags, and
 * filling in the sign-up form. Each override takes the browser and the user's details from the
 * SubmitRequest, works the page by element id, name, value or class, and returns a SubmitResponse.
 */
using System;

using WatiN.Core;
using WatiN.Core.Constraints;
using WatiN.Core.Interfaces;

using SiteManager.SubmitManager;

namespace SiteManager.Sites
{
    public class Diigo : SubmitManagerBase
    {
        #region overrides

        protected override string _name { get { return "Diigo"; } }

        protected override string _version { get { return "1.2"; } }

        protected override string _url { get { return "http://www.diigo.com/"; } }

        protected override string _registerUrl { get { return "http://www.diigo.com/sign-up/"; } }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            // Sign-in runs only when the current page shows "Sign In"; otherwise the session is
            // treated as already signed in.
            if (ie.ContainsText("Sign In"))
            {
                // Goto Sign In page
                ie.GoTo("https://secure.diigo.com/sign-in");

                // Type Username
                ie.TextField(Find.ById("username")).TypeText(submitRequest.Username);

                // Type Password
                ie.TextField(Find.ById("password")).TypeText(submitRequest.Password);

                // Submit
                ie.Button(Find.ByValue("Sign In")).Click();

            }

            // Success is returned whether or not the sign-in worked, because the resulting page is
            // never checked.
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Spaces inside a keyword become hyphens, so "seo,web design" becomes
            // "seo,web-design".
            string tags = submitRequest.Keywords.Replace(" ", "-");
            // Commas then become spaces, so the example ends as "seo web-design".
            tags = tags.Replace(",", " ");

            // Goto Submit page
            ie.GoTo("http://www.diigo.com/post?b_mode=0&c_mode=0&url=&title=&comments=&tag=,");

            // Click More options
            ie.Link(Find.ById("more_options_eoc")).Click();

            // Type Url
            ie.TextField(Find.ById("url")).TypeText(submitRequest.Url);

            // Type Title
            ie.TextField(Find.ById("title")).TypeText(submitRequest.Title);

            // Type Description
            ie.TextField(Find.ByName("description")).TypeText(submitRequest.Description);

            // Type Tags
            ie.TextField(Find.ByName("tags")).TypeText(tags);

            // Click Submit
            ie.Link(Find.ByClass("promptButton")).Click();

            // The response is always true, because nothing checks that the bookmark was saved.
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            // No navigation happens here, so the browser must already show the sign-up form.
            IE ie = submitRequest.ie;

            // Type user name
            ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);

            // Type e-mail
            ie.TextField(Find.ByName("email")).TypeText(submitRequest.Email);

            // Type password
            ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);

            // Type password again
            ie.TextField(Find.ByName("rPassword")).TypeText(submitRequest.Password);

            // Uncheck e-mail notification box
            ie.CheckBox(Find.ByName("email_notification")).Click();
            // Setting Checked after the click leaves the box unchecked whatever its starting state
            // was.
            ie.CheckBox(Find.ByName("email_notification")).Checked = false;

            // The base implementation finishes registration and supplies the response.
            return base.RegisterAutomation(submitRequest);
        }

        #endregion overrides
    }
}
