/*
 * Splits a marker string into named parameters and looks up the document, page and shape they name
 * in the running host. The single entry method parses first and resolves after, calling the
 * finders in the order document, page, shape. Each finder only runs when the step before it found
 * something. The parsed out values are set even when no application is given.
 */
using System;
using System.Collections.Generic;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiHelpers.MSVisio
{
    internal static class VisioEvent
    {
        /// <summary>
        /// Parses a marker string such as "/app=quotepix /action=Jump /doc=1 /page=2 /shape=Sheet.3 /shapeu=Sheet.3":
        /// /app and /action give the application id and action; /doc, /page and /shape (added by the host for a marker
        /// that a shape queues) name the objects, looked up as document index or name, page index or name, and shape
        /// name, NameU or ID; every other parameter is returned as it is.
        /// </summary>
        internal static bool GetVisioObjectsFromAddonString(string addonString, Visio.Application visioApplication, out Visio.Document visioDocument, out Visio.Page visioPage, out Visio.Shape visioShape, out string applicationID, out string action, out string[] parameters)
        {
            visioDocument = null;
            visioPage = null;
            visioShape = null;
            applicationID = null;
            action = null;
            string documentName = null, pageName = null, shapeName = null;
            List<string> others = new List<string>();

            // The leading space lets the first parameter split on " /" like the rest: "/app=a
            // /action=B" becomes " /app=a /action=B", which gives "app=a" and "action=B". A value
            // that itself contains " /" is cut there.
            foreach (string part in (" " + addonString).Split(new string[] { " /" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string parameter = part.Trim();
                int equals = parameter.IndexOf('=');
                // Names are matched case-insensitively. A part without '=' uses its whole text as
                // the name, with an empty value.
                string name = (equals < 0 ? parameter : parameter.Substring(0, equals)).TrimStart('/').ToLowerInvariant();
                // Only surrounding quotes are trimmed, so /page="Page 2" gives Page 2. Inner
                // spaces survive because the split is on " /", not on spaces.
                string value = equals < 0 ? string.Empty : parameter.Substring(equals + 1).Trim().Trim('"');
                switch (name)
                {
                    case "app": applicationID = value; break;
                    case "action": action = value; break;
                    case "doc": documentName = value; break;
                    case "page": pageName = value; break;
                    case "shape": shapeName = value; break;
                    // /shape wins over /shapeu in either order. An earlier /shape is kept by ??,
                    // and a later /shape overwrites.
                    case "shapeu": shapeName = shapeName ?? value; break;
                    // Unknown parameters keep their case and get exactly one leading slash back.
                    default: others.Add("/" + parameter.TrimStart('/')); break;
                }
            }
            parameters = others.ToArray();

            // Without an application the parsed parts are still returned, but the result is false
            // even when app and action were given.
            if (visioApplication == null) { return false; }
            visioDocument = documentName == null ? visioApplication.ActiveDocument : FindDocument(visioApplication, documentName);
            if (visioDocument != null && pageName != null) { visioPage = FindPage(visioDocument, pageName); }
            // Falls back to the active page only for the active document. A marker that names
            // another document without a page that can be found yields no page and therefore no
            // shape.
            if (visioPage == null && visioDocument != null && visioDocument == visioApplication.ActiveDocument) { visioPage = visioApplication.ActivePage; }
            if (visioPage != null && shapeName != null) { visioShape = FindShape(visioPage, shapeName); }
            // The result depends only on app and action being present, not on whether any object
            // was found.
            return applicationID != null && action != null;
        }

        private static Visio.Document FindDocument(Visio.Application visioApplication, string name)
        {
            int index;
            foreach (Visio.Document document in visioApplication.Documents)
            {
                if (string.Equals(document.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(document.FullName, name, StringComparison.OrdinalIgnoreCase)) { return document; }
            }
            // Names are tried before indexes across all documents, so a document named "2" wins
            // over the second document. Documents is 1-based.
            return int.TryParse(name, out index) && index >= 1 && index <= visioApplication.Documents.Count ? visioApplication.Documents[index] : null;
        }

        private static Visio.Page FindPage(Visio.Document visioDocument, string name)
        {
            int index;
            foreach (Visio.Page page in visioDocument.Pages)
            {
                // The number and the name are both tested on each page in turn, so the first page
                // to match either one wins. With pages named "3", "X", "Y", the name "3" returns
                // page 1, not the page with index 3.
                if ((int.TryParse(name, out index) && page.Index == index) || string.Equals(page.Name, name, StringComparison.OrdinalIgnoreCase)) { return page; }
            }
            return null;
        }

        private static Visio.Shape FindShape(Visio.Page visioPage, string name)
        {
            int id;
            foreach (Visio.Shape shape in visioPage.Shapes)
            {
                // Name and NameU compare case-sensitively, unlike documents and pages. A numeric
                // name also matches a shape ID.
                if (shape.Name == name || shape.NameU == name || (int.TryParse(name, out id) && shape.ID == id)) { return shape; }
            }
            return null;
        }
    }
}
