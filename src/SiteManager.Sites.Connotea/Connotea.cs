/*
 * Drives a WatiN Internet Explorer instance, taken from each request, through one bookmarking
 * service by overriding the base class's identity properties and three automation hooks. Login and
 * registration type into whatever page the browser already shows. Submission first navigates to
 * the add page.
 */
using SiteManager.SubmitManager;
using WatiN.Core;

namespace SiteManager.Sites
{
    public class Connotea : SubmitManagerBase
    {
        protected override string _name
        {
            get { return "Connotea"; }
        }

        protected override string _version
        {
            get { return "1.0"; }
        }

        protected override string _url
        {
            get { return @"http://www.connotea.org"; }
        }

        protected override string _registerUrl
        {
            get { return @"http://www.connotea.org/register"; }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Visible "Logout" text is taken to mean a session already exists. In that case no
            // fields are typed and success is still returned.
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
            IE ie = submitRequest.ie;
            ie.GoTo(@"http://www.connotea.org/add");
            // The URL box is located by id, while the other fields are located by name.
            ie.TextField(Find.ById("urlbox")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("usertitle")).TypeText(submitRequest.Title);
            // Keywords is typed unchanged as a single string into the tags field.
            ie.TextField(Find.ByName("tags")).TypeText(submitRequest.Keywords);
            ie.TextField(Find.ByName("description")).TypeText(submitRequest.Description);
            ie.Button(Find.ByValue("Add to my library")).Click();
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            ie.TextField(WatiN.Core.Find.ByName("username")).TypeText(submitRequest.Username);
            ie.TextField(WatiN.Core.Find.ByName("password")).TypeText(submitRequest.Password);
            // Password and email are each typed twice to fill the confirmation fields.
            ie.TextField(WatiN.Core.Find.ByName("password2")).TypeText(submitRequest.Password);
            ie.TextField(WatiN.Core.Find.ByName("email")).TypeText(submitRequest.Email);
            ie.TextField(WatiN.Core.Find.ByName("email2")).TypeText(submitRequest.Email);
            // No button is clicked here, so any form submission and the returned response come
            // from the base RegisterAutomation.
            return base.RegisterAutomation(submitRequest);
        }
    }
}
