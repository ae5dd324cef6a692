/*
 * Drives one site through the Internet Explorer session carried on the request: sign-in runs only
 * when needed, submission steps through the URL, tag, preview and approval pages in order, and
 * registration fills the sign-up form before deferring to the base class.
 */
using System.Threading;
using WatiN.Core;
using SiteManager.SubmitManager;

namespace SiteManager.Sites
{
	public class Propeller : SubmitManagerBase
	{
		protected override string _name { get { return "Propeller"; } }
		protected override string _version { get { return "1.1"; } }

		protected override string _url { get { return "http://www.propeller.com"; } }
		protected override string _registerUrl { get { return "http://www.propeller.com/signup/"; } }

		protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
		{
			IE ie = submitRequest.ie;

			// Checks whichever page is loaded, so an already signed-in session skips the form.
			if (!ie.ContainsText("Sign Out"))
			{
				ie.GoTo("http://www.propeller.com/signin/?next=/story/submit/");
				ie.TextField(Find.ByName("member_name")).TypeText(submitRequest.Username);
				ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
				ie.Button(Find.ByName("submit")).Click();
				// A fixed six-second wait lets the sign-in redirect finish before the caller
				// continues.
				Thread.Sleep(6000);
			}

			return new SubmitResponse(true, "OK");
		}

		protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
		{
			IE ie = submitRequest.ie;

			ie.GoTo("http://www.propeller.com/story/submit/");
			ie.TextField(Find.ByName("url")).TypeText(submitRequest.Url);
			// Buttons are matched by caption text, and each click must reach the next form before
			// its fields are looked up.
			ie.Button(Find.ByValue("Submit URL »")).Click();
			ie.TextField(Find.ByName("user_tags")).TypeText(submitRequest.Keywords);
			ie.TextField(Find.ByName("description")).TypeText(submitRequest.Description);
			ie.Button(Find.ByValue("Preview Story »")).Click();
			ie.Button(Find.ByValue("Approve and Submit »")).Click();

			return new SubmitResponse(true, "OK");
		}

		protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
		{
			// Types into the open page, so the caller must load the sign-up page first.
			IE ie = submitRequest.ie;
			ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);
			ie.TextField(Find.ByName("email_address")).TypeText(submitRequest.Email);
			ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
			ie.TextField(Find.ByName("confirm_password")).TypeText(submitRequest.Password);
			ie.Button(Find.ByName("submit_local")).Click();			

			return base.RegisterAutomation(submitRequest);
		}
	}
}
