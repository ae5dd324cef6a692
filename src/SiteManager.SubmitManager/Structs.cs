using System.Linq;
using WatiN.Core;

namespace SiteManager.SubmitManager
{
    /// <summary>
    /// Holds a response from a submission
    /// Result is the result of the submission, true for success and false for failure
    /// Message contains a specific message about the submission result
    /// </summary>
    public struct SubmitResponse
    {
        public bool Result;        
        public string Message;
        
        /// <summary>
        /// Constructor that creates a new Response object
        /// </summary>
        /// <param name="result">Result of the submission, true for success and false for failure</param>
        /// <param name="message">Reason for the result of the request</param>
        public SubmitResponse(bool result, string message)
        {
            Result = result;
            Message = message;
        }
    }

    /// <summary>
    /// Holds all the different properties that submitted by each site
    /// Some may submit some properties, some may submit all properties
    /// </summary>
    public struct SubmitRequest
    {
        /// <summary>
        /// Because this is a struct, GetSpecificLogin changes a copy. The caller's own request
        /// keeps its original Username and Password.
        /// </summary>
        public string Url;
        public string Keywords;
        public string Title;
        public string Description;
        public string Email;
        /// <summary>
        /// Username and Password may be replaced by non-empty per-site values from the registry
        /// before a site's automation runs.
        /// </summary>
        public string Username;
        public string Password;
        /// <summary>
        /// The browser object is shared, not copied. Register and Submit change its AutoClose
        /// setting and dialog handlers while a request runs.
        /// </summary>
        public IE ie;

        /// <summary>
        /// Constructor that creates the Submit Request object
        /// </summary>
        /// <param name="_ie">Internet Explorer object that will be used for the submission</param>
        /// <param name="url">URL of the website to be Submited</param>
        /// <param name="keywords">Keywords of the website to be Submited</param>
        /// <param name="title">Title of the website to be Submited</param>
        /// <param name="description">Description of the website to be Submited</param>
        /// <param name="email">Email of the website to be Submited</param>
        /// <param name="username">Username of the website to be Submited</param>
        /// <param name="password">Password of the website to be Submited</param>             
        public SubmitRequest(IE _ie, string url, string keywords, string title, string description, string email, string username, string password)
        {
            ie = _ie;
            Url = url;
            Keywords = keywords;
            Title = title;
            Description = description;           
            Email = email;
            Username = username;
            Password = password;
        }
    }
}
