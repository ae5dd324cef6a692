/*
 * Automates one bookmarking site in Internet Explorer through WatiN, supplying the site name,
 * version, home and signup addresses and the three browser steps the base class calls. Each step
 * takes the browser and the account or link data from the SubmitRequest. Login and submit always
 * report success without reading the resulting page.
 */
using SiteManager.SubmitManager;
using WatiN.Core;
using System.Threading;
using SiteManager;

namespace SiteManager.Sites
{
    public class BlinkList : SubmitManagerBase
    {
        protected override string _name
        {
            get { return "BlinkList"; }
        }

        protected override string _version
        {
            get { return "1.2"; }
        }

        protected override string _url
        {
            get
            {
                return "http://www.blinklist.com";
            }
        }

        protected override string _registerUrl
        {
            get
            {
                return "http://www.blinklist.com/user/signup";
            }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Any page containing the text "Logout" counts as already signed in, so the login form
            // is skipped and success is still returned.
            if (!ie.ContainsText("Logout"))
            {
                ie.GoTo("http://www.blinklist.com/user/login");
                ie.TextField(Find.ById("loginusername")).TypeText(submitRequest.Username);
                ie.TextField(Find.ById("loginpassword")).TypeText(submitRequest.Password);
                ie.Button(Find.ByText("Login")).Click();
            }
            
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            ie.GoTo("http://www.blinklist.com/" + submitRequest.Username);
            ie.Link(Find.ByClass("addlink-cp")).Click();
            ie.TextField(Find.ById("f1")).TypeText(submitRequest.Url);
            ie.TextField(Find.ById("f3")).TypeText(submitRequest.Title);
            ie.TextField(Find.ById("f4")).TypeText(submitRequest.Description);
            ie.TextField(Find.ById("f5")).TypeText(submitRequest.Keywords);
            ie.Button(Find.ByText("Blink it!")).Click();

            // Waits a fixed ten seconds after posting, then reports success whether or not the
            // post took.
            Thread.Sleep(10000);

            return new SubmitResponse(true, "OK");
        }
 
        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // There is no navigation here, so the current page must already hold these fields.
            ie.TextField(Find.ById("username")).TypeText(submitRequest.Username);
            ie.TextField(Find.ById("email")).TypeText(submitRequest.Email);
            ie.TextField(Find.ById("password1")).TypeText(submitRequest.Password);
            ie.CheckBox(Find.ById("termCondition")).Click();
            // Setting Checked after the click leaves the box ticked even if it started ticked and
            // the click cleared it.
            ie.CheckBox(Find.ById("termCondition")).Checked = true;
            return base.RegisterAutomation(submitRequest);
        }

    }
}
