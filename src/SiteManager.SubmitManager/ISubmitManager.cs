/*
 * Declares the contract every site plugin meets: name, version and URL getters, a dump of an IE
 * page's HTML, and Submit and Register calls that each return a SubmitResponse.
 */
using WatiN.Core;

namespace SiteManager.SubmitManager
{
    /// <summary>
    /// Main interface used in all sites
    /// </summary>
    public interface ISubmitManager
    {
        string GetName();
        string GetVersion();
        string GetURL();
        string GetRegisterURL();

        string DumpHtml(IE ie, string filePath);
        SubmitResponse Submit(SubmitRequest submitRequest);
        SubmitResponse Register(SubmitRequest submitRequest);
    }
}
