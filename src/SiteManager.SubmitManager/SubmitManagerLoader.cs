using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using WatiN.Core;
using WatiN.Core.DialogHandlers;
using WatiN.Core.Exceptions;
using System.Security.Permissions;

namespace SiteManager.SubmitManager
{
    /// <summary>
    /// Class that will hold all the loaded classes
    /// </summary>
    public class SubmitManagerLoader
    {
        /// <summary>
        /// Function that will return a list of all the classes that are Implementing the ISubmitManager Interface
        /// This function will read from the directory path "~PATH_TO_EXECUTABLE/Sites
        /// </summary>
        /// <returns></returns>
        public static List<ISubmitManager> GetSubmitManagerImplementations()
        {
            List<ISubmitManager> output = new List<ISubmitManager>();

            try
            {
                string pathToDLLs = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // Strip the file name so only the folder holding this assembly remains; e.g.
                // "C:\App\SubmitManager.dll" becomes "C:\App". This cuts at the platform's
                // separator, a backslash on Windows and a slash under Mono.
                pathToDLLs = pathToDLLs.Substring(0, pathToDLLs.LastIndexOf(Path.DirectorySeparatorChar));
                // Setting Path to "Sites". So, all the .dll files were placed in the "Sites" directory
                pathToDLLs += @"\Sites";

                // Iterate all the dll files to look for classes that implement the ISubmitManager Interface
                foreach (string file in Directory.GetFiles(pathToDLLs, "*.dll"))
                {
                    // Every dll in the folder is loaded into the process. If loading or GetTypes
                    // fails for one file, the outer catch ends the whole scan.
                    Assembly assembly = Assembly.LoadFrom(file);
                    // Iterate all the classes in the .dll file
                    foreach (Type type in assembly.GetTypes())
                    {
                        // Verify if the class implements the ISubmitManager interface
                        if (type.GetInterface(typeof(ISubmitManager).FullName) != null)
                        {
                            // Types that cannot be constructed, such as abstract classes or
                            // classes without a parameterless constructor, throw here and are
                            // left out; any but an abstract class is named with its error.
                            try
                            {
                                // Creating an instance of the SubmitManager Class
                                ISubmitManager submitManager = (ISubmitManager)Activator.CreateInstance(type);

                                // Make sure the class was successfully created
                                if (submitManager != null)
                                {
                                    output.Add(submitManager);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Most likely the Abstract class, which should not be added to the list anyways
                                if (!type.IsAbstract)
                                {
                                    Console.Error.WriteLine(type.FullName + " was not loaded: " + (ex.InnerException ?? ex).Message);
                                }
                            }
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the scan, not only a missing folder, is reported with this
                // message. The original error is kept as the inner exception.
                throw new Exception("Error, please verify a \"Sites\" folder exists in the same folder as the executable.", ex);
            }

            return output;
        }
    }
}
