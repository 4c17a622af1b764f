using System;
using System.IO;
using Jalteren.JalveTia.COM;

namespace Jalteren.JalveTia.MSExcel
{
    /// <summary>
    /// Controls access to Custom Document Properties on an Excel Office Document.
    /// </summary>
    internal class OfficeDocument
    {
        #region Public Methods

        /// <summary>
        /// Gets the custom property value.
        /// </summary>
        /// <param name="officeDocument">An initialized ISpreadSheet object or a target that provides an equivalent 
        /// custom document properties accessor. This object is automation controlled by DSOFILE.dll COM component.</param>
        /// <param name="propName">The property name.</param>
        /// <param name="propValue">The value of the property requested.</param>
        /// <returns>
        /// <c>true</c> if the property was found; otherwise <c>false</c>.
        /// </returns>
        public static bool GetCustomPropertyValue(object officeDocument, string propName, out string propValue)
        {
            if (officeDocument == null)
            {
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("bwBmAGYAaQBjAGUARABvAGMAdQBtAGUAbgB0AA=="));
            }
            if (propName == null || propName.Length == 0)
            {
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("cAByAG8AcABOAGEAbQBlAA=="));
            }
            propValue = string.Empty;
            bool foundit = true;
            // The document property read here is converted with ToString() and used as a file
            // name. A null result throws before any lookup happens.
            string documentFileName = COMObject.GetProperty(
                officeDocument, TextHelpers.DecodeBase64Unicode("RgB1AGwAbABOAGEAbQBlAA==")).ToString();
            // The file-based lookup runs first with ignoreMissingDSOFile true, so a missing
            // component returns false and falls through to the automation path. It runs only when
            // the file exists and the document has no unsaved changes; a document never saved, or
            // changed since, is read through the automation path.
            if (!File.Exists(documentFileName) || !(bool)COMObject.GetProperty(officeDocument, "Saved") ||
                OfficeDocument.GetCustomPropertyValue(documentFileName, propName, out propValue, true) == false)
            {
                object customProps = null;
                try
                {
                    // Any failure to get the collection becomes ArgumentOutOfRangeException, with
                    // the original kept as the inner exception.
                    customProps = COMObject.GetProperty(
                        officeDocument, TextHelpers.DecodeBase64Unicode("QwB1AHMAdABvAG0ARABvAGMAdQBtAGUAbgB0AFAAcgBvAHAAZQByAHQAaQBlAHMA"));
                }
                catch (Exception ex)
                {
                    throw new ArgumentOutOfRangeException(
                        TextHelpers.DecodeBase64Unicode("VABoAGUAIABPAGYAZgBpAGMAZQAgAGQAbwBjAHUAbQBlAG4AdAAgAGQAbwBlAHMAIABuAG8AdAAgAHMAdQBwAHAAbwByAHQAIABDAHUAcwB0AG8AbQBEAG8AYwB1AG0AZQBuAHQAUAByAG8AcABlAHIAdABpAGUAcwA="),
                        ex);
                }
                // A failed item lookup or value read is reported as not found instead of being
                // thrown.
                try
                {
                    object prop = COMObject.GetProperty(
                        customProps, TextHelpers.DecodeBase64Unicode("SQB0AGUAbQA="),
                        new object[1] { propName });
                    propValue = COMObject.GetProperty(prop, TextHelpers.DecodeBase64Unicode("VgBhAGwAdQBlAA==")).ToString();
                }
                catch (Exception)
                {
                    foundit = false;
                }
            }
            // foundit starts true, so it is false only when the automation lookup failed.
            return foundit
                ;
        }

        /// <summary>
        /// Gets the custom property value.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="propValue">The prop value.</param>
        /// <returns></returns>
        public static bool GetCustomPropertyValue(string fileName, string propName, out string propValue)
        {
            // Passing false means a missing component throws instead of returning false.
            return OfficeDocument.GetCustomPropertyValue(
                fileName, propName, out propValue, false);
        }

        /// <summary>
        /// Gets the custom property value.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="propValue">The prop value.</param>
        /// <param name="ignoreMissingDSOFile">if set to <c>true</c> ignore missing DSOFile.dll.</param>
        /// <returns></returns>
        public static bool GetCustomPropertyValue(string fileName, string propName, out string propValue, bool ignoreMissingDSOFile)
        {
            // parameter validation...first fileName...
            if (fileName == null || fileName.Length == 0)
            {
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("ZgBpAGwAZQBOAGEAbQBlAA=="));
            }

            // propName checking...
            if (propName == null || propName.Length == 0)
            {
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("cAByAG8AcABOAGEAbQBlAA=="));
            }

            // make sure the file exists...
            if (System.IO.File.Exists(fileName) == false)
            {
                throw new FileNotFoundException(
                    TextHelpers.DecodeBase64Unicode("RgBpAGwAZQAgAG4AbwB0ACAAZgBvAHUAbgBkAC4A"),
                    fileName);
            }

            // initialize the property value...
            propValue = string.Empty;
            // foundit turns false in two cases: the component is missing and that is ignored, or
            // the item lookup fails. In both cases propValue stays empty.
            bool foundit = true;
            bool isCreator;

            object dsoFile = COMObject.GetCOMObject(
                TextHelpers.DecodeBase64Unicode("RABTAE8ARgBpAGwAZQAuAE8AbABlAEQAbwBjAHUAbQBlAG4AdABQAHIAbwBwAGUAcgB0AGkAZQBzAA=="), out isCreator, true);
            // When the component cannot be created, this throws unless ignoreMissingDSOFile is
            // true. In that case the method returns false.
            if (dsoFile == null)
            {
                foundit = false;
                if (ignoreMissingDSOFile == false)
                {
                    throw new Exception(
                        TextHelpers.DecodeBase64Unicode("VABoAGUAIABEAFMATwBGAGkAbABlAC4AZABsAGwAIABjAG8AbQBwAG8AbgBlAG4AdAAgAHcAYQBzACAAbgBvAHQAIABmAG8AdQBuAGQALgAgACAASQB0ACAAYwBhAG4AIABiAGUAIABpAG4AcwB0AGEAbABsAGUAZAAgAGYAcgBvAG0AIAB0AGgAZQAgAGYAbwBsAGwAbwB3AGkAbgBnACAAbABvAGMAYQB0AGkAbwBuADoADQAKAGgAdAB0AHAAOgAvAC8AdwB3AHcALgBtAGkAYwByAG8AcwBvAGYAdAAuAGMAbwBtAC8AZABvAHcAbgBsAG8AYQBkAHMALwBkAGUAdABhAGkAbABzAC4AYQBzAHAAeAA/AEYAYQBtAGkAbAB5AEkARAA9ADkAYgBhADYAZgBhAGMANgAtADUAMgAwAGIALQA0AGEAMABhAC0AOAA3ADgAYQAtADUAMwBlAGMAOAAzADAAMABjADQAYwAyACYARABpAHMAcABsAGEAeQBMAGEAbgBnAD0AZQBuAA=="));
                }
            }
            if (dsoFile != null)
            {
                // The open call gets a second argument, true, here; the file-based setter passes
                // only the file name.
                COMObject.InvokeMethod(dsoFile, TextHelpers.DecodeBase64Unicode("TwBwAGUAbgA="),
                    new object[2] { fileName, true });
                object docProps = COMObject.GetProperty(dsoFile, TextHelpers.DecodeBase64Unicode("QwB1AHMAdABvAG0AUAByAG8AcABlAHIAdABpAGUAcwA="));
                // A missing item or an unreadable value gives false, not an exception, so the
                // close call below still runs.
                try
                {
                    object prop = COMObject.GetProperty(
                        docProps, TextHelpers.DecodeBase64Unicode("SQB0AGUAbQA="), new object[1] { propName });
                    propValue = COMObject.GetProperty(prop, TextHelpers.DecodeBase64Unicode("VgBhAGwAdQBlAA==")).ToString();
                }
                catch (Exception)
                {
                    foundit = false;
                }
                // The close call gets false here, while the file-based setter passes true.
                COMObject.InvokeMethod(dsoFile, TextHelpers.DecodeBase64Unicode("QwBsAG8AcwBlAA=="),
                    new object[1] { false });
            }
            return foundit;
        }

        /// <summary>
        /// Sets the custom property value.
        /// </summary>
        /// <param name="officeDocument">An initialized ISpreadSheet object or a target that provides an equivalent 
        /// custom document properties accessor. This object is automation controlled by DSOFILE.dll COM component.</param>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="propValue">The prop value.</param>
        public static void SetCustomPropertyValue(object officeDocument, string propName, string propValue)
        {
            // parameter validation...
            if (officeDocument == null)
            {
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("bwBmAGYAaQBjAGUARABvAGMAdQBtAGUAbgB0AA=="));
            }

            // propName checking...
            if (propName == null || propName.Length == 0)
            {
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("cAByAG8AcABOAGEAbQBlAA=="));
            }

            // fetch the list of custom properties from workbook...
            object customProps = null;
            // ourProp stays null when the lookup fails, which sends control into the add branch
            // below.
            object ourProp = null;
            try
            {
                customProps = COMObject.GetProperty(officeDocument, TextHelpers.DecodeBase64Unicode("QwB1AHMAdABvAG0ARABvAGMAdQBtAGUAbgB0AFAAcgBvAHAAZQByAHQAaQBlAHMA"));
            }
            catch (Exception ex)
            {
                throw new ArgumentOutOfRangeException(
                    TextHelpers.DecodeBase64Unicode("VABoAGUAIABPAGYAZgBpAGMAZQAgAGQAbwBjAHUAbQBlAG4AdAAgAGQAbwBlAHMAIABuAG8AdAAgAHMAdQBwAHAAbwByAHQAIABDAHUAcwB0AG8AbQBEAG8AYwB1AG0AZQBuAHQAUAByAG8AcABlAHIAdABpAGUAcwA="),
                    ex);
            }
            // An exception here only means the item was not found; it is swallowed, and the item
            // is added below.
            try // to retrieve it from the prop list...
            {
                ourProp = COMObject.GetProperty(
                    customProps, TextHelpers.DecodeBase64Unicode("SQB0AGUAbQA="), new object[1] { propName });
            }
            catch (Exception)
            {
                // otherwise, we'll add a new one...
            }
            // filling in the properties...
            if (ourProp == null)
            {
                // The item is created with five arguments; false, 4 and null are passed as given.
                // The value is then set again below in any case.
                ourProp = COMObject.InvokeMethod(
                    customProps, TextHelpers.DecodeBase64Unicode("QQBkAGQA"),
                    new object[] { propName, false, 4, propValue, null }
                    );
            }
            // This runs for both found and newly added items, so an existing item's value is
            // overwritten.
            COMObject.SetProperty(ourProp, TextHelpers.DecodeBase64Unicode("VgBhAGwAdQBlAA=="), propValue);

            return;
        }

        /// <summary>
        /// Sets custom worksheet document property value.
        /// </summary>
        /// <param name="fileName">The workbook filename.</param>
        /// <param name="propName">Name of the target property in the workbook.</param>
        /// <param name="propValue">The value of the property to set.</param>
        public static void SetCustomPropertyValue(string fileName, string propName, string propValue)
        {
            if (fileName == null || fileName.Length == 0)
            {
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("ZgBpAGwAZQBOAGEAbQBlAA=="));
            }
            if (propName == null || propName.Length == 0)
            {
                throw new ArgumentNullException(TextHelpers.DecodeBase64Unicode("cAByAG8AcABOAGEAbQBlAA=="));
            }
            if (System.IO.File.Exists(fileName) == false)
            {
                throw new FileNotFoundException(TextHelpers.DecodeBase64Unicode("RgBpAGwAZQAgAG4AbwB0ACAAZgBvAHUAbgBkAC4A"), fileName);
            }

            bool isCreator;
            // Unlike the getter, there is no option to ignore a missing component; this always
            // throws when the component cannot be created.
            object dsoFile = COMObject.GetCOMObject(TextHelpers.DecodeBase64Unicode("RABTAE8ARgBpAGwAZQAuAE8AbABlAEQAbwBjAHUAbQBlAG4AdABQAHIAbwBwAGUAcgB0AGkAZQBzAA=="),
                out isCreator, true);
            if (dsoFile == null)
            {
                throw new Exception(
                    TextHelpers.DecodeBase64Unicode("VABoAGUAIABEAFMATwBGAGkAbABlAC4AZABsAGwAIABjAG8AbQBwAG8AbgBlAG4AdAAgAHcAYQBzACAAbgBvAHQAIABmAG8AdQBuAGQALgAgACAASQB0ACAAYwBhAG4AIABiAGUAIABpAG4AcwB0AGEAbABsAGUAZAAgAGYAcgBvAG0AIAB0AGgAZQAgAGYAbwBsAGwAbwB3AGkAbgBnACAAbABvAGMAYQB0AGkAbwBuADoADQAKAGgAdAB0AHAAOgAvAC8AdwB3AHcALgBtAGkAYwByAG8AcwBvAGYAdAAuAGMAbwBtAC8AZABvAHcAbgBsAG8AYQBkAHMALwBkAGUAdABhAGkAbABzAC4AYQBzAHAAeAA/AEYAYQBtAGkAbAB5AEkARAA9ADkAYgBhADYAZgBhAGMANgAtADUAMgAwAGIALQA0AGEAMABhAC0AOAA3ADgAYQAtADUAMwBlAGMAOAAzADAAMABjADQAYwAyACYARABpAHMAcABsAGEAeQBMAGEAbgBnAD0AZQBuAA=="));
            }

            COMObject.InvokeMethod(dsoFile, TextHelpers.DecodeBase64Unicode("TwBwAGUAbgA="),
                new object[1] { fileName });
            object customProps = COMObject.GetProperty(dsoFile, TextHelpers.DecodeBase64Unicode("QwB1AHMAdABvAG0AUAByAG8AcABlAHIAdABpAGUAcwA="));
            object ourProp = null;
            // A failed lookup is ignored. The finally block then adds the item when needed, sets
            // the value and closes, for found and missing items alike.
            try
            {
                ourProp = COMObject.GetProperty(customProps,
                    TextHelpers.DecodeBase64Unicode("SQB0AGUAbQA="), new object[1] { propName });
            }
            catch (Exception)
            {
                // ignore this...
            }
            finally
            {
                try
                {
                    if (ourProp == null)
                    {
                        // The file-based add takes two arguments, unlike the five passed on the
                        // automation path.
                        ourProp = COMObject.InvokeMethod(customProps, TextHelpers.DecodeBase64Unicode("QQBkAGQA"),
                            new object[2] { propName, propValue });
                    }
                    COMObject.SetProperty(ourProp, TextHelpers.DecodeBase64Unicode("VgBhAGwAdQBlAA=="), propValue);
                }
                finally
                {
                    // The close call gets true here, unlike the getter's false. It runs even when
                    // adding or setting the value throws.
                    COMObject.InvokeMethod(dsoFile, TextHelpers.DecodeBase64Unicode("QwBsAG8AcwBlAA=="),
                        new object[1] { true });
                }
            }
        }
        #endregion
    }
}
