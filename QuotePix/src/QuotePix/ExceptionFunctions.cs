using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Jalteren.VisiHelpers.ErrorReporting;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// Static functions that handle common exceptions.
    /// </summary>
    internal sealed class ExceptionFunctions
    {
        /// <summary>
        /// Private constructor (never called).
        /// </summary>
        private ExceptionFunctions()
        {
        }

        /// <summary>
        /// Handles exceptions without displaying anything.
        /// </summary>
        /// <param name="ex">The Exception encountered.</param>
        internal static void HandleError(Exception ex)
        {
            //do nothing for a thread abort exception
            if (ex.GetType() == typeof(System.Threading.ThreadAbortException)) return;                
        }

        /// <summary>
        /// Handles exceptions and displays a custom exception form.
        /// </summary>
        /// <param name="caption">The custom caption for the form.</param>
        /// <param name="productName">The product name shown on the form.</param>
        /// <param name="ex">The Exception encountered.</param>
        internal static void HandleError(string caption, string productName, Exception ex)
        {
            //do nothing for a thread abort exception
            if (ex.GetType() == typeof(System.Threading.ThreadAbortException)) return;

            // The report is built in order: build version, full exception text, then one line per
            // component, each section separated by a blank line.
            StringBuilder sb = new StringBuilder();

            //standard info
            sb.Append("Build: ");
            // Version of the executing assembly, which is the one containing this class.
            sb.Append(Assembly.GetExecutingAssembly().GetName().Version.ToString());
            sb.Append("\r\n");
            sb.Append("\r\n");
            // ToString includes the exception type, message, inner exceptions and stack trace.
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            sb.Append("\r\n");

            //get all dlls below the application base
            String[] files = Directory.GetFiles(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "*.dll", SearchOption.AllDirectories);

            //loop through files and append dlls
            foreach (string file in files)
            {
                //add component name
                AssemblyName assemblyName = null;
                // Not every DLL is a managed assembly; GetAssemblyName throws for native or
                // unreadable files, and those files are left out of the list.
                try
                {
                    assemblyName = AssemblyName.GetAssemblyName(file);
                }
                catch
                {
                }
                if (assemblyName != null)
                {
                    string componentName = assemblyName.Name;
                    Version version = assemblyName.Version;
                    DateTime modifiedDate = File.GetLastWriteTime(file);
                    string componentVersion = string.Format("v{0}.{1}.{2} ({3})", version.Major, version.Minor, version.Build, modifiedDate.ToShortDateString());
                    sb.Append(componentName);
                    sb.Append(": ");
                    sb.Append(componentVersion);
                    sb.Append("\r\n");
                }
            }
            sb.Append("\r\n");
            sb.Append("\r\n");

            //show the custom error form here
            using (ErrorReportingForm form = new ErrorReportingForm(caption, productName, sb.ToString()))
            {
                // Modal, so the caller waits until the user closes the report.
                form.ShowDialog(); 
            }
        }
    }
}
