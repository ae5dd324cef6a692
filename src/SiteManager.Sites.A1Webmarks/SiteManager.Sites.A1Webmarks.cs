/*
 * Drives an Internet Explorer window through WatiN to log in, add a bookmark and fill the sign-up
 * form on one site, with every value taken from the shared SubmitRequest. Login, submission and
 * registration each read the same browser instance from the request.
 */
using WatiN.Core;
using WatiN.Core.Constraints;
using SiteManager.SubmitManager;

namespace SiteManager.Sites {
	public class A1Webmarks : SubmitManagerBase {
		#region Metadata
		protected override string _name {
			get { return "A1-Webmarks"; }
		}
		
		protected override string _version {
			get { return "1.2"; }
		}
		
		protected override string _url {
			get { return "http://a1-webmarks.com"; }
		}
		
		protected override string _registerUrl {
			get { return "http://www.a1-webmarks.com/signup.html"; }
		}
		#endregion Metadata
		
		#region Automation
		protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest) {
			IE ie = submitRequest.ie;
			
			// The login form is filled only when the current page lacks the text "Logged", so an
			// existing session is reused.
			if (!ie.ContainsText("Logged")) {
				ie.GoTo("http://www.a1-webmarks.com/login.html");
				ie.TextField(Find.ByName("username")).TypeText(submitRequest.Username);
				ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
				ie.Button(Find.ByName("submit")).Click();
			}
			
			return new SubmitResponse(true, "OK");
		}

		protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest) {
			IE ie = submitRequest.ie;
			
			ie.GoTo("http://www.a1-webmarks.com/bm_edit.html");
			
			// The first and third text fields are found by position, so if the form's fields are
			// reordered the URL or keywords land in the wrong box.
			ie.TextField(Find.ByIndex(0)).TypeText(submitRequest.Url);
			ie.TextField(Find.ByName("title")).TypeText(submitRequest.Title);
			ie.TextField(Find.ByIndex(2)).TypeText(submitRequest.Keywords);
			ie.TextField(Find.ByName("remarks")).TypeText(submitRequest.Description);
			// The same description goes into both the public and private remarks.
			ie.TextField(Find.ByName("private_remarks")).TypeText(submitRequest.Description);
			
			// Only the first radio button named "evaluation" is matched and checked.
			ie.RadioButton(Find.ByName("evaluation")).Checked = true;
			ie.CheckBox(Find.ByName("favorite")).Checked = true;
			
			ie.Button(Find.ByName("submit")).Click();
			
			return new SubmitResponse(true, "OK");
		}
		
		protected override SubmitResponse RegisterAutomation(SubmitRequest submitRequest) {
			IE ie = submitRequest.ie;
			
			// No navigation happens here, so the sign-up page must already be open in the browser.
			ie.TextField(Find.ByIndex(0)).TypeText(submitRequest.Username);
			ie.TextField(Find.ByName("password")).TypeText(submitRequest.Password);
			ie.TextField(Find.ByName("password2")).TypeText(submitRequest.Password);
			ie.TextField(Find.ByName("email")).TypeText(submitRequest.Email);
			
			ie.CheckBox(Find.ByName("terms")).Checked = true;
			ie.CheckBox(Find.ByName("privacy")).Checked = true;
			
			return base.RegisterAutomation(submitRequest);
		}
		#endregion Automation
	}
}
