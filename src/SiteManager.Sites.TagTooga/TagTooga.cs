/*
 * Drives a shared browser to log in to one web directory, register an account there and submit a
 * site to its general category. Each override takes the browser from the request, finds fields by
 * name, id or value, and types in the request's data.
 */
using WatiN.Core;
using SiteManager.SubmitManager;

namespace SiteManager.Sites
{
    public class TagTooga : SubmitManagerBase
    {

        protected override string _name
        {
            get { return "TagTooga"; }
        }

        protected override string _version
        {
            get { return "1.1"; }
        }

        protected override string _url
        {
            get { return "http://www.tagtooga.com"; }
        }

        protected override string _registerUrl
        {
            get { return "http://www.tagtooga.com/tapp/db.exe?c=regForm"; }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;

            // Loads the logout address first. The credential form is filled only when the
            // resulting page lacks the text "Logout".
            ie.GoTo("http://www.tagtooga.com/tapp/db.exe?c=logout");

            if (!ie.ContainsText("Logout")) {
                ie.TextField(Find.ByName("l")).TypeText(submitRequest.Username);
                ie.TextField(Find.ByName("p")).TypeText(submitRequest.Password);

                ie.Button(Find.ByValue("Login")).Click();
            }

            // Reports success without checking what the page shows after the login click.
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            ie.GoTo("http://www.tagtooga.com/general/general");

            // This link runs page script to show the add-URL form for the general category. The
            // url field must be present before typing.
            ie.Link(Find.ByUrl("javascript:shAddUrlForm1('general','general')")).Click();
            ie.TextField(Find.ByName("url")).TypeText(submitRequest.Url);
            ie.Button(Find.ByName("submit")).Click();

            // The title and description fields are expected only after the first submit click, so
            // these two steps must keep this order.
            ie.TextField(Find.ByName("et")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("etx")).TypeText(submitRequest.Description);
            ie.Button(Find.ByName("submit")).Click();

            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            
            ie.TextField(Find.ById("reg_l")).TypeText(submitRequest.Username);
            ie.TextField(Find.ById("reg_p")).TypeText(submitRequest.Password);
            // The password goes into both password fields, the second acting as confirmation.
            ie.TextField(Find.ById("reg_p2")).TypeText(submitRequest.Password);
            ie.TextField(Find.ById("reg_e")).TypeText(submitRequest.Email);

            ie.Button(Find.ByValue("Register")).Click();

            // The final result comes from the base implementation rather than from this page.
            return base.RegisterAutomation(submitRequest);
        }
    }
}
