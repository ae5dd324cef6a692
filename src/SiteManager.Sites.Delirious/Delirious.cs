/*
 * Drives the Internet Explorer session carried by the request to sign in, create an account and
 * post a bookmark on one bookmarking site, filling form fields found by their name attributes.
 * Login types credentials only when the page shows "log in", and registration fills its form then
 * defers to the base implementation.
 */
using WatiN.Core;
using SiteManager.SubmitManager;



namespace SiteManager.Sites
{
    public class Delirious : SubmitManagerBase
    {
        protected override string _name
        {
            get { return "Delirious"; }
        }
        protected override string _version
        {
            get { return "1.0"; }
        }
        protected override string _url 

        {
            get { return "http://de.lirio.us/login.php/?action=add"; }
        }
        protected override string _registerUrl 
        {
            get { return "http://de.lirio.us/register.php"; }
        }
        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
             IE ie = submitRequest.ie;

 

             // When that text is absent, login is skipped, and success is returned either way, so
             // a failed sign-in only shows up later during submission.
             if (ie.ContainsText("log in"))
             {
                 ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);

                 ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);

                 ie.Button(Find.ByName("submitted")).Click();
              }


           return new SubmitResponse(true,"OK");

        }
        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
           IE ie = submitRequest.ie;

 

   

            // The browser must already be on a page with this link; otherwise finding it fails.
            ie.Link(Find.ByText("add a bookmark")).Click();

            ie.TextField(Find.ByName("address")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("title")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("description")).TypeText(submitRequest.Description);
            // Keywords go into the single tags field exactly as given, unsplit.
            ie.TextField(Find.ByName("tags")).TypeText(submitRequest.Keywords);
            ie.Button(Find.ByName("submitted")).Click();

 

 

        return new SubmitResponse(true, "OK");
        }
        protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
               IE ie = submitRequest.ie;
            // This navigates to a literal address rather than reading _registerUrl, so changing
            // that property does not change this page.
            ie.GoTo("http://de.lirio.us/register.php");
            ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);

 

            ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);

 

            ie.TextField(Find.ByName("email")).TypeText(submitRequest.Email);



            // No button is clicked here; completing the form is left to the base method.
            return base.RegisterAutomation(submitRequest);
        }
        
       


    }
}
