/*
 * Automates a social news site through a shared IE browser for the base submit manager.
 * LoginAutomation signs in only when no session is detected, SubmitAutomation then posts a URL
 * with tags and description through the site's preview and approve steps, and RegisterAutomation
 * fills the sign-up form. All three read and drive the same browser held in the request.
 */
using System.Threading;
using SiteManager.SubmitManager;
using WatiN.Core;

namespace SiteManager.Sites
{
	public class Propeller : SubmitManagerBase
	{
		/// <summary>
		/// These overrides supply the site's name, version and addresses to the base class.
		/// </summary>
		protected override string _name
		{
			get { return "Propeller"; }
		}

		protected override string _version
		{
			get { return "1.1"; }
		}

        protected override string _url
        {
            get { return "http://www.propeller.com"; }
        }

        protected override string _registerUrl
        {
            get { return "http://www.propeller.com/signup/"; }
        }


		protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
		{
			IE ie = submitRequest.ie;

			// Visible "Sign Out" text is taken to mean a session already exists, so sign-in is
			// skipped.
			if (!ie.ContainsText("Sign Out"))
			{
				ie.GoTo("http://www.propeller.com/signin/?next=/story/submit/");

				ie.TextField(Find.ByName("member_name")).TypeText(submitRequest.Username);
				ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
				ie.Button(Find.ByName("submit")).Click();
				// A fixed six-second pause gives sign-in time to finish before the next
				// navigation.
				Thread.Sleep(6000);
			}
			return new SubmitResponse(true, "OK");
		}

		protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
		{
			IE ie = submitRequest.ie;

			ie.GoTo("http://www.propeller.com/story/submit/");

			ie.TextField(Find.ByName("url")).TypeText(submitRequest.Url);
			// Submitting the URL first is what brings up the tags and description fields.
			ie.Button(Find.ByValue("Submit URL »")).Click();

			ie.TextField(Find.ByName("user_tags")).TypeText(submitRequest.Keywords);
			ie.TextField(Find.ByName("description")).TypeText(submitRequest.Description);
			
			//Preview
			ie.Button(Find.ByValue("Preview Story »")).Click();

			//submit
			ie.Button(Find.ByValue("Approve and Submit »")).Click();

			return new SubmitResponse(true, "OK");
		}

		protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
		{
			IE ie = submitRequest.ie;

			// The browser is not navigated here, so the sign-up form must already be showing.
			ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);
			ie.TextField(Find.ByName("email_address")).TypeText(submitRequest.Email);
			ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
			ie.TextField(Find.ByName("confirm_password")).TypeText(submitRequest.Password);
			ie.Button(Find.ByName("submit_local")).Click();

			return base.RegisterAutomation(submitRequest);
		}
	}
}
