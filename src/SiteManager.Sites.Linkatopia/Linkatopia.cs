/*
 * Drives an Internet Explorer session through WatiN to post a page to Linkatopia. LoginAutomation
 * checks whether the current page already shows "logout" text. If it doesn't, it follows the login
 * link and types in the stored credentials. SubmitAutomation then trims the comma-separated
 * keywords into tags, opens the add page, and fills and sends the form with a five-star rating.
 * Both methods work on the browser held in the request, so the add page is reached in whatever
 * session login left open.
 */
using System;
using SiteManager.SubmitManager;
using WatiN.Core;

namespace SiteManager.Sites
{
    public class Linkatopia : SubmitManagerBase
    {
        protected override string _name
        {
            get { return "Linkatopia"; }
        }

        protected override string _version
        {
            get { return "1.1"; }
        }

        protected override string _url
        {
            get { return "http://www.linkatopia.com"; }
        }

        protected override string _registerUrl
        {
            get { return "http://www.linkatopia.com/signup_part1"; }
        }

        protected override SubmitResponse LoginAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            // Any "logout" text on the current page is taken to mean the user is signed in, so
            // login is skipped.
            if (!ie.ContainsText("logout"))
            {
                if (ie.Link(Find.ByUrl("http://www.linkatopia.com/login?return=n")).Exists)
                {
                    ie.Link(Find.ByUrl("http://www.linkatopia.com/login?return=n")).Click();
                    ie.TextField(Find.ByName("a1")).TypeText(submitRequest.Username);
                    ie.TextField(Find.ByName("a2")).TypeText(submitRequest.Password);
                    ie.Button(Find.ByName("submit")).Click();
                }
                else
                {
                    // Failure is returned only when neither the logout text nor the login link is
                    // found.
                    return new SubmitResponse(false, "Error - Could not locate login link");
                }
            }
            return new SubmitResponse(true, "OK");
        }

        protected override SubmitResponse SubmitAutomation(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            string tags = "";
            char[] splitCharacter = {','};
            // Words are not trimmed, so spaces after commas count toward the 16-character limit.
            // An empty keyword string yields an empty tag list, and "a,,b" keeps its empty entry.
            string[] words = submitRequest.Keywords.Split(splitCharacter);
            foreach (string s in words)
            {
                string word = s;
                // For example, " bravocharliedeltaecho" becomes " bravocharliedel".
                if (word.Length > 16)
                {
                    word = word.Substring(0, 16);
                }
                if (tags.Length > 0)
                {
                    tags += ",";
                }
                tags += word;
            }
            ie.GoTo("http://www.linkatopia.com/add");
            ie.TextField(Find.ByName("xurl")).TypeText(submitRequest.Url);
            ie.TextField(Find.ByName("xtitle")).TypeText(submitRequest.Title);
            ie.TextField(Find.ByName("xnotes")).TypeText(submitRequest.Description);
            ie.TextField(Find.ByName("xtags")).TypeText(tags);
            // The cell is found by its exact inner text, line breaks included, so any change in
            // that wording on the page makes this lookup fail.
            ie.TableCell(Find.By("innertext", "Date (yyyymmdd)\r\n\r\n\r\n\r\nLink Rating\r\n not rated 1 star 2 stars 3 stars 4 stars 5 stars ")).Click();
            ie.SelectList(Find.ByName("zrating")).SelectByValue("5");
            ie.Button(Find.ByName("addlink")).Click();
            // Success is returned as soon as the button is clicked; the resulting page is not
            // read.
            return new SubmitResponse(true, "OK");
        }
    }
}
