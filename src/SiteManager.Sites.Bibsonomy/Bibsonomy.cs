/*
 * Drives a browser through a bookmarking site with WatiN, filling its forms from a SubmitRequest
 * and reporting each outcome as a SubmitResponse. The overridden properties supply the site's
 * name, version, home address and registration address. The login, submit and register steps all
 * work on the browser instance carried in the request. The submit step only looks for its link on
 * the page the browser is showing at that moment.
 */
using System;
using SiteManager.SubmitManager;
using WatiN.Core;

namespace SiteManager.Sites
{
    public class Bibsonomy : SubmitManagerBase
    {
        protected override string _name
        {
            get { return "Bibsonomy"; }
        }

        protected override string _version
        {
            get { return "1.2"; }
        }

        protected override string _url
        {
            get { return "http://www.bibsonomy.org"; }
        }

        protected override string _registerUrl
        {
            get { return "http://www.bibsonomy.org/register"; }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            
            // The logged-in state is detected from visible page text; when the text is found, no
            // login is attempted and success is returned.
            Boolean isLoggedIn = ie.ContainsText("logged in as");

            if (!isLoggedIn)
            {
                if (ie.Link(Find.ByUrl("http://www.bibsonomy.org/login")).Exists)
                {
                    ie.Link(Find.ByUrl("http://www.bibsonomy.org/login")).Click();

                    TextFieldCollection textFields = ie.TextFields;
                    // The username and password boxes are picked by position, as the fourth and
                    // fifth text fields on the page, so a page with fewer than five fields ends in
                    // a failure response.
                    if (textFields.Length < 5)
                    {
                        return new SubmitResponse(false, "Error - could not find username field.");
                    }
                    textFields[3].TypeText(submitRequest.Username);
                    textFields[4].TypeText(submitRequest.Password);

                    ie.Button(Find.ByValue("login")).Click();
                }
                else
                {
                    return new SubmitResponse(false, "Error - Could not locate login link");
                }
            }

            // Success is returned right after the login button is clicked, without checking the
            // page that follows.
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            if (ie.Link(Find.ByUrl("http://www.bibsonomy.org/post_bookmark")).Exists)
            {   

                ie.Link(Find.ByUrl("http://www.bibsonomy.org/post_bookmark")).Click();

                ie.TextField(Find.ByName("url")).TypeText(submitRequest.Url);
                // The title, description and tag fields below are filled on the page this click
                // leads to.
                ie.Button(Find.ByName("submit")).Click();

                ie.TextField(Find.ByName("post.resource.title")).TypeText(submitRequest.Title);
                ie.TextField(Find.ByName("post.description")).TypeText(submitRequest.Description);
                // Commas become spaces, so keywords "seo,news" are entered as "seo news".
                ie.TextField(Find.ByName("tags")).TypeText(submitRequest.Keywords.Replace(",", " "));
                ie.Button(Find.ByValue("save")).Click();

                return new SubmitResponse(true, "OK");
            }
            else return new SubmitResponse(false, "Error - Could not locate post bookmark link");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            ie.TextField(Find.ByName("registerUser.name")).TypeText(submitRequest.Username);
            ie.TextField(Find.ByName("registerUser.email")).TypeText(submitRequest.Email);
            ie.TextField(Find.ByName("registerUser.password")).TypeText(submitRequest.Password);
            ie.TextField(Find.ByName("passwordCheck")).TypeText(submitRequest.Password);
            
            // Only the form fields are filled here; the rest of registration is left to the base
            // implementation.
            return base.RegisterAutomation(submitRequest);
        }
    }
}
