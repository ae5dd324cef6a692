/*
 * Drives an IE browser taken from the request to sign in, fill in the sign-up form and post a link
 * on one site, as overrides of SubmitManagerBase. The properties supply the site's name, version
 * and addresses. Each method works on whatever page the shared browser shows at the time, finds
 * fields by name or id, and returns a successful SubmitResponse once its steps have run.
 */
using System;
using WatiN.Core;
using SiteManager.SubmitManager;

namespace SiteManager.Sites
{
    public class WireFan : SubmitManagerBase
    {
        protected override string _name
        {
            get { return "WireFan"; }
        }

        protected override string _version
        {
            get { return "1.1"; }
        }
        protected override string _url
        {
            get { return "http://www.wirefan.com"; }
        }
        protected override string _registerUrl
        {
            get { return "http://www.wirefan.com"; }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            // If the page already shows "Welcome", it is taken as signed in and the form is
            // skipped; either way the result is "OK".
            if (!ie.ContainsText("Welcome"))
            {
                ie.TextField(Find.ByName("fld_uname")).TypeText(submitRequest.Username);
                ie.TextField(Find.ByName("fld_pword")).TypeText(submitRequest.Password);
                ie.Button(Find.ByName("submit")).Click();
            }

            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;


            AttributeConstraint QueryTab = new AttributeConstraint("href", new System.Text.RegularExpressions.Regex(".*#$"));
            LinkCollection l = ie.Links.Filter(QueryTab);
            foreach (Link link in l)
            {
                if (link.InnerHtml.IndexOf("wirefan1_27.jpg") > -1)
                {
                    link.Click();
                    break;
                }
            }


            ie.TextField(Find.ById("username")).TypeText(submitRequest.Username);
            ie.TextField(Find.ById("password")).TypeText(submitRequest.Password);
            // The password is typed again into the confirmation field so the two match.
            ie.TextField(Find.ById("cpassword")).TypeText(submitRequest.Password);
            ie.TextField(Find.ById("email")).TypeText(submitRequest.Email);


            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Waits a fixed eight seconds before it looks for the link.
            System.Threading.Thread.Sleep(8000);
            AttributeConstraint QueryTab = new AttributeConstraint("href", new System.Text.RegularExpressions.Regex(".*#$"));
            LinkCollection l = ie.Links.Filter(QueryTab);
            foreach (Link link in l)
            {
                if (link.InnerHtml.IndexOf("wirefanuser_07.jpg") > -1)
                {
                    link.Click();
                    break;
                }
            }



            ie.TextField(Find.ByName("fld_title")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("fld_url")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("fld_tags")).TypeText(submitRequest.Keywords);
            ie.TextField(Find.ByName("fld_summary")).TypeText(submitRequest.Description);

            ie.Button(Find.ByValue("Submit")).Click();
            // Waits 3.5 seconds after the click, then reports "OK" whatever the page shows.
            System.Threading.Thread.Sleep(3500);
            return new SubmitResponse(true, "OK");
        }
    }
}
