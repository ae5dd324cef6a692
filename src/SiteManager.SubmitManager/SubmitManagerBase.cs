using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Configuration;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using WatiN.Core;
using WatiN.Core.DialogHandlers;

namespace SiteManager.SubmitManager
{
    /// <summary>
    /// Base class for all the Submitters
    /// 
    /// Instead of implementing the Interface, all the software
    /// implements this Abstract class in order to have default functions in case
    /// a Site does not have a Register function.
    /// </summary>
    public abstract class SubmitManagerBase : ISubmitManager
    {
        /// <summary>
        /// Abstract property that all the classes implementing this class must set        
        /// </summary>
        protected abstract string _name { get; }
        /// <summary>
        /// Each site class supplies these values. _name also names the registry subkey for per-site
        /// credentials, so changing it detaches logins already stored.
        /// </summary>
        protected abstract string _version { get; }
        protected abstract string _url { get; }
        protected abstract string _registerUrl { get; }

        /// <summary>
        /// Abstract function required in all sites in order to login
        /// </summary>
        /// <param name="submitRequest">Object containing all the properties needed to login</param>
        /// <returns>Result and message indicating the result of the operation</returns>
        protected abstract SubmitResponse LoginAutomation(SubmitRequest submitRequest);

        /// <summary>
        /// Abstract function required in all sites in order to submit
        /// </summary>
        /// <param name="submitRequest">Object containing all the properties needed to submit</param>
        /// <returns>Result and message indicating the result of the operation</returns>
        protected abstract SubmitResponse SubmitAutomation(SubmitRequest submitRequest);

        /// <summary>
        /// Function that returns the name of the site. This name is used to look into the registry for
        /// different usernames and passwords for different sites.
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return _name;
        }

        /// <summary>
        /// Abstract function that should return the version of the site. This is here in case 
        /// new options per site will be added in the future.
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            return _version;
        }

        /// <summary>
        /// Abstract function that should return the URL of the site. This is needed in order to 
        /// provide different options for different versions of the website (.com, .ca, etc.)
        /// </summary>
        /// <returns></returns>
        public string GetURL()
        {
            return _url;
        }

        /// <summary>
        /// Abstract function that should return the register URL of the site. This is needed in order to 
        /// provide different options for different versions of the website (.com, .ca, etc.)
        /// </summary>
        /// <returns></returns>
        public string GetRegisterURL()
        {
            return _registerUrl;
        }


        /// <summary>
        /// Function that will dump the html of a website. This function exists to help in the development of new plugins
        /// by dumping the HTML of the current webpage.
        /// </summary>
        /// <param name="ie">Internet Explorer Object</param>
        /// <param name="filePath">Full path to the file that will hold the webpage's html</param>
        /// <returns></returns>
        public string DumpHtml(IE ie, string filePath)
        {            
            // WriteAllText overwrites any existing file at filePath.
            File.WriteAllText(filePath, ie.Html);
            return ie.Html;
        }

        /// <summary>
        /// Function that will run each sites registraion process
        /// </summary>
        /// <param name="submitRequest">Object containing all the properties needed to register</param>
        /// <returns>Registration Result</returns>
        public SubmitResponse Register(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;
            SubmitResponse submitResponse;

            // Get the login information for the site (if it exists in the registry)
            submitRequest = GetSpecificLogin(submitRequest);

            // Ensure site is not closed after both Login and Registration
            ie.AutoClose = false;

            // Catch/Update any errors that may have occured during registration            
            try
            {
                // Navigation happens first so RegisterAutomation starts on the register page. A
                // navigation error is reported as a registration failure.
                ie.GoTo(_registerUrl);
                
                // Site specific registration process
                submitResponse = RegisterAutomation(submitRequest);
            }
            catch (Exception ex)
            {
                // Only errors inside the try become a failed response. A registry error in
                // GetSpecificLogin still propagates to the caller.
                submitResponse = new SubmitResponse(false, "Error registering to " + GetName() + ". " + ex.Message);
            }
            

            return submitResponse;
        } 

        /// <summary>
        /// Function that will run each site's submition process
        /// </summary>
        /// <param name="submitRequest">Object containing all the properties needed to submit</param>
        /// <returns>Submition Result</returns>
        public SubmitResponse Submit(SubmitRequest submitRequest)
        {
            IE ie = submitRequest.ie;            
            SubmitResponse submitResponse;

            // Get the login information for the site (if it exists in the registry)
            submitRequest = GetSpecificLogin(submitRequest);

            // Catch/Update any errors that may have occured during specific site login
            AlertAndConfirmDialogHandler okDialog;
            // While it is attached, alert and confirm dialogs raised during login or submission
            // are handled by this handler and do not block the browser.
            okDialog = new AlertAndConfirmDialogHandler();
            ie.AddDialogHandler(okDialog);

            try
            {
                // Login attempt
                UpdateStatus("Opening " + GetName() + "..");

                // Attempt to go to Submission Page. If it fails, a login is required.
                try { ie.GoTo(_url); }
                catch { }

                // A failed navigation to the site URL is ignored and login is always attempted.
                // LoginAutomation must cope with whatever page is loaded.
                UpdateStatus("Logging into " + GetName() + "..");
                submitResponse = LoginAutomation(submitRequest);
            }
            catch (Exception ex)
            {
                // UpdateStatus writes to the registry inside this try, so a registry error here is
                // also reported as a login failure.
                submitResponse = new SubmitResponse(false, "Error logging into " + GetName() + ". " + ex.Message);
            }

            // If the login was successfull, then proceed to the submit page.
            if (submitResponse.Result)
            {
                // Submission only runs after a successful login; a failed login response is
                // returned unchanged. This status write sits outside any try, so a registry error
                // here propagates.
                UpdateStatus("Submitting to " + GetName() + "..");
                try
                {
                    // Catch/Update any errors that may have occured during specific site submission
                    submitResponse = SubmitAutomation(submitRequest);
                }
                catch (Exception ex)
                {
                    submitResponse = new SubmitResponse(false, "Error submitting to " + GetName() + ". " + ex.Message);
                }


                // Wait for the IE object to be ready before we move to the next site
                UpdateStatus("Completing submission to " + GetName() + "..");
                try
                {
                    // Waiting errors are ignored so they never replace the submission result.
                    ie.WaitForComplete();
                }
                catch { }
               
            }

            // Remove the OK dialog click handler to ensure we don't get multiple handlers assigned to the same app
            try
            {
                // This runs whether or not login succeeded, so every Submit call removes the
                // handler it added. Removal errors are ignored.
                ie.RemoveDialogHandler(okDialog);
            }
            catch { }
            return submitResponse;
        }

        /// <summary>
        /// Base class for site specific regisration
        /// </summary>
        /// <param name="submitRequest">Object containing all the properties needed to submit</param>
        /// <returns>Registration Result</returns>
        protected virtual SubmitResponse RegisterAutomation(SubmitRequest submitRequest)
        {
            // Provide option to skip the registration process by not overriding function.
            // The function will return with no errors
            return new SubmitResponse(true, "OK");
        }

        /// <summary>
        /// Function that will update the main interface on the current submit site's status
        /// </summary>
        /// <param name="message">Message to update the user.</param>
        protected void UpdateStatus(string message)
        {
            RegistryKey sKey = Registry.CurrentUser;            
            RegistryKey aKey = Registry.CurrentUser;            
            
            try
            {
                // CreateSubKey creates the program key if it is missing. ProgramName comes from
                // the app settings, and the same key is read by IsCancelled.
                sKey = sKey.CreateSubKey("Software\\" + ConfigurationManager.AppSettings["ProgramName"], RegistryKeyPermissionCheck.ReadWriteSubTree);
                sKey.SetValue("Status", message);

                aKey = aKey.CreateSubKey("Software\\" + ConfigurationManager.AppSettings["ProgramName"], RegistryKeyPermissionCheck.ReadWriteSubTree);
                // ActiveSite is rewritten with every status update, so it always names the site
                // that last reported.
                aKey.SetValue("ActiveSite", GetName());
            }
            finally
            {
                sKey.Close();
                aKey.Close();
            }
        }

        /// <summary>
        /// Function that will get the site's specific login information from the Windows registry (if it exists)
        /// </summary>
        /// <param name="submitRequest"></param>
        /// <returns>
        /// New SubmitRequest object that contains the modified Login
        /// </returns>
        private SubmitRequest GetSpecificLogin(SubmitRequest submitRequest)
        {
            RegistryKey rSite = Registry.CurrentUser;            
            
            try
            {
                // The path is Software\<ProgramName>\<site name>. If the key is missing, the
                // request is returned unchanged.
                rSite = rSite.OpenSubKey("Software\\" + ConfigurationManager.AppSettings["ProgramName"] + "\\" + GetName());                
                if (rSite != null)
                {
                    String username = (rSite.GetValue("m_Username") == null) ? null : rSite.GetValue("m_Username").ToString();
                    String password = (rSite.GetValue("m_Password") == null) ? null : rSite.GetValue("m_Password").ToString();
                    
                    // Missing or empty registry values keep the caller's credentials; only
                    // non-empty values override them.
                    if (username != null && username.Length > 0)
                    {
                        submitRequest.Username = username;
                    }
                    if (password != null && password.Length > 0)
                    {
                        submitRequest.Password = password;
                    }
                }
            }

            finally
            {
                if (rSite != null)
                {
                    rSite.Close();
                }
            }
            return submitRequest;
        }

        /// <summary>
        /// Function that inspects the registry and determines if the submission process has been cancelled
        /// </summary>
        /// <returns>
        /// false = The user has not cancelled the process
        /// true  = The user has cancelled the process
        /// </returns>
        public static bool IsCancelled()
        {
            RegistryKey rMain = Registry.CurrentUser;         
            bool result = false;

            try
            {
                rMain = rMain.OpenSubKey("Software\\" + ConfigurationManager.AppSettings["ProgramName"]);

                if (rMain != null)
                {
                    // bCancel is read as an integer, so any nonzero value means cancelled: 1 gives
                    // true and 0 gives false. A missing value means not cancelled. A value that
                    // cannot convert to an integer throws.
                    result = (rMain.GetValue("bCancel") != null && Convert.ToBoolean(Convert.ToInt32(rMain.GetValue("bCancel"))));
                }
            }
            finally
            {
                if (rMain != null)
                {
                    rMain.Close();
                }     
            }
           
            return result;
        }

        /// <summary>
        /// Function that removes the cancel value in the registry
        /// </summary>
        public static void ResetCancel()
        {
            RegistryKey rMain = Registry.CurrentUser;               

            try
            {
                // The key is opened writable because DeleteValue needs write access. Passing false
                // makes a missing bCancel value no error, and a missing program key does nothing.
                rMain = rMain.OpenSubKey("Software\\" + ConfigurationManager.AppSettings["ProgramName"], true);

                if (rMain != null)
                {
                    rMain.DeleteValue("bCancel", false);
                }
            }
            finally
            {
                if (rMain != null)
                {
                    rMain.Close();
                }
            }           

        }
    }
}
