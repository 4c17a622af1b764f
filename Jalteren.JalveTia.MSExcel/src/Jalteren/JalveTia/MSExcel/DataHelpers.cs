using System;
using System.Text;
using System.Data.OleDb;
using Microsoft.Win32;
using System.Data;
using System.IO;

namespace Jalteren.JalveTia.MSExcel
{
    /// <summary>
    /// Provides database type functionality for Excel files and sheets.
    /// </summary>
    internal class DataHelpers
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataHelpers"/> class.
        /// </summary>
        private DataHelpers()
        {
        }

        /// <summary>
        /// Fills a data table from excel file contents similar to a database row retrieval.
        /// </summary>
        /// <param name="dt">The data table to fill.</param>
        /// <param name="fileName">Name of the file from which to retrieve contents.</param>
        /// <param name="pageName">Name of the page or sheet from which to retrieve contents.</param>
        /// <param name="includeHeaders">if set to <c>true</c> [include headers].</param>
        /// <param name="readAsText">if set to <c>true</c> [read as text].</param>
        /// <remarks>The setting for readAsText tells the function to set the column type to Text which will format numbers with exponents into
        /// full numbers with digits. This is very helpful for ID column in excel that could contain long numberic IDs.</remarks>
        public static void FillDataTableFromExcel(
            ref DataTable dt,
            string fileName, string pageName,
            bool includeHeaders, bool readAsText)
        {
            // rk stays null when the file is missing or the key cannot be opened; the finally
            // block only restores values and closes the key when it was opened.
            RegistryKey rk = null;
            // These hold the original registry values so the finally block can put them back. Null
            // means the value was absent, and then nothing is written back, so the value set below
            // stays in the registry.
            object keyIMEXVal = null;
            object keyTypeGuessRowVal = null;
            try
            {
                // A missing file does nothing: no exception, dt is left untouched and the registry
                // is not changed.
                if (File.Exists(fileName))
                {
                    rk = Registry.LocalMachine.OpenSubKey(
                        TextHelpers.DecodeBase64Unicode("UwBvAGYAdAB3AGEAcgBlAFwATQBpAGMAcgBvAHMAbwBmAHQAXABKAGUAdABcADQALgAwAFwARQBuAGcAaQBuAGUAcwBcAEUAeABjAGUAbAA="),
                        true);
                    if (rk != null)
                    {
                        // Both values are read before either is overwritten below; reversing this
                        // order would make the finally block restore the temporary settings
                        // instead of the originals.
                        keyIMEXVal = rk.GetValue(
                            TextHelpers.DecodeBase64Unicode("SQBtAHAAbwByAHQATQBpAHgAZQBkAFQAeQBwAGUAcwA="));
                        keyTypeGuessRowVal = rk.GetValue(
                            TextHelpers.DecodeBase64Unicode("VAB5AHAAZQBHAHUAZQBzAHMAUgBvAHcAcwA="));
                    }
                    if (rk != null)
                    {
                        // readAsText picks one of two encoded settings for the first value, paired
                        // with 1 for the second; the other branch writes 0.
                        if (readAsText)
                        {
                            rk.SetValue(
                                TextHelpers.DecodeBase64Unicode("SQBtAHAAbwByAHQATQBpAHgAZQBkAFQAeQBwAGUAcwA="),
                                TextHelpers.DecodeBase64Unicode("VABlAHgAdAA="));
                            rk.SetValue(
                                TextHelpers.DecodeBase64Unicode("VAB5AHAAZQBHAHUAZQBzAHMAUgBvAHcAcwA="),
                                1);
                        }
                        else
                        {
                            rk.SetValue(
                                TextHelpers.DecodeBase64Unicode("SQBtAHAAbwByAHQATQBpAHgAZQBkAFQAeQBwAGUAcwA="),
                                TextHelpers.DecodeBase64Unicode("TQBhAGoAbwByAGkAdAB5ACAAVAB5AHAAZQA="));
                            rk.SetValue(
                                TextHelpers.DecodeBase64Unicode("VAB5AHAAZQBHAHUAZQBzAHMAUgBvAHcAcwA="),
                                0);
                        }
                    }
                    // fileName is inserted as-is between the encoded fragments, so a name
                    // containing a quote or semicolon changes the connection string.
                    StringBuilder builderConn = new StringBuilder();
                    builderConn.Append(
                        TextHelpers.DecodeBase64Unicode("UAByAG8AdgBpAGQAZQByAD0ATQBpAGMAcgBvAHMAbwBmAHQALgBKAGUAdAAuAE8ATABFAEQAQgAuADQALgAwADsA"));
                    builderConn.Append(
                        TextHelpers.DecodeBase64Unicode("RABhAHQAYQAgAFMAbwB1AHIAYwBlAD0AIgA="));
                    builderConn.Append(fileName);
                    builderConn.Append(
                        TextHelpers.DecodeBase64Unicode("IgA7AA=="));
                    builderConn.Append(
                        TextHelpers.DecodeBase64Unicode("RQB4AHQAZQBuAGQAZQBkACAAUAByAG8AcABlAHIAdABpAGUAcwA9ACIARQB4AGMAZQBsACAAOAAuADAAOwBIAEQAUgA9AA=="));
                    // includeHeaders only chooses which of two encoded fragments is appended here.
                    if( includeHeaders)
                        builderConn.Append(
                            TextHelpers.DecodeBase64Unicode("WQBlAHMA"));
                    else
                        builderConn.Append(
                            TextHelpers.DecodeBase64Unicode("TgBvAA=="));
                    builderConn.Append(
                        TextHelpers.DecodeBase64Unicode("OwA="));
                    builderConn.Append(
                        TextHelpers.DecodeBase64Unicode("SQBNAEUAWAA9ADEA"));
                    builderConn.Append(
                        TextHelpers.DecodeBase64Unicode("IgA="));
                    StringBuilder builderSQL = new StringBuilder();
                    builderSQL.Append(
                        TextHelpers.DecodeBase64Unicode("UwBFAEwARQBDAFQAIAAqACAARgBSAE8ATQAgAFsA"));
                    // Every ']' is removed from pageName. A null pageName appends nothing, because
                    // StringBuilder.Append(null) leaves the builder unchanged.
                    builderSQL.Append( pageName == null ? null : pageName.Replace("]", string.Empty));
                    builderSQL.Append(
                        TextHelpers.DecodeBase64Unicode("JABdAA=="));

                    // Fill opens and closes the connection itself. Rows are added to the dt passed
                    // in, which keeps any rows it already had.
                    OleDbDataAdapter adapter = new OleDbDataAdapter(
                        builderSQL.ToString(), builderConn.ToString());
                    adapter.Fill(dt);
                    dt.TableName = pageName;
                }
            }
            finally
            {
                // This runs even when Fill throws, so the registry values are restored whenever
                // the key was opened.
                if (rk != null)
                {
                    if (keyIMEXVal != null)
                    {
                        rk.SetValue(
                            TextHelpers.DecodeBase64Unicode("SQBtAHAAbwByAHQATQBpAHgAZQBkAFQAeQBwAGUAcwA="),
                            keyIMEXVal);
                    }
                    if (keyTypeGuessRowVal != null)
                    {
                        rk.SetValue(
                            TextHelpers.DecodeBase64Unicode("VAB5AHAAZQBHAHUAZQBzAHMAUgBvAHcAcwA="),
                            keyTypeGuessRowVal);
                    }
                    rk.Close();
                }
            }
        }
    }
}
