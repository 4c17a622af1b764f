using System;
using System.Collections.Generic;
using Jalteren.Licensing;
using Jalteren.VisiHelpers.MSVisio;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The application logic: one Document per host document, and the actions that make or configure documents. It keeps
    /// the licence state that Application hands it; while that is the expired trial its actions change and report nothing.
    /// </summary>
    internal sealed partial class Engine : IDisposable
    {
        internal delegate void EEngine_BeforeGenerateBOM();

        private static Engine m_singletonObject;
        private readonly IApplication m_application;
        private readonly bool m_followDocumentEvents;
        private readonly Dictionary<Visio.Document, Document> m_documents = new Dictionary<Visio.Document, Document>();
        private bool disposed;

        internal static Engine GetInstance { get { return m_singletonObject; } }

        private Engine(IApplication application, string licenseState, bool followDocumentEvents)
        {
            m_application = application;
            LicenseState = licenseState;
            m_followDocumentEvents = followDocumentEvents;
            m_singletonObject = this;

            if (m_followDocumentEvents)
            {
                VisioApplication.DocumentCreated += VisioApplication_DocumentOpened;
                VisioApplication.DocumentOpened += VisioApplication_DocumentOpened;
                VisioApplication.BeforeDocumentClose += VisioApplication_BeforeDocumentClose;
            }
        }

        /// <summary>
        /// Creates the engine; with followDocumentEvents it shows the status window of a document of ours that the host
        /// opens or creates while its setting is on, and forgets a document when the host closes it.
        /// </summary>
        internal static Engine Create(IApplication application, IAddonWindowProps addonWindowProps, string licenseState, bool followDocumentEvents)
        {
            return new Engine(application, licenseState, followDocumentEvents);
        }

        internal string ApplicationID { get { return m_application.ApplicationID; } }
        internal Visio.Application VisioApplication { get { return m_application.VisioApplication; } }
        internal string LicenseState { get; set; }
        internal bool IsExpired { get { return LicenseState == QLMSupport.LicenseGuid_TrialExpired; } }

        internal event EEngine_BeforeGenerateBOM BeforeGenerateBOM;

        /// <summary>
        /// The Document of a host document, made on first use; null for no document.
        /// </summary>
        internal Document Documents(Visio.Document visioDocument)
        {
            if (visioDocument == null) { return null; }
            Document document;
            if (!m_documents.TryGetValue(visioDocument, out document))
            {
                document = new Document(this, visioDocument);
                m_documents.Add(visioDocument, document);
            }
            return document;
        }

        internal void OnBeforeGenerateBOM()
        {
            if (BeforeGenerateBOM != null) { BeforeGenerateBOM(); }
        }

        private void VisioApplication_DocumentOpened(Visio.Document visioDocument)
        {
            if (VisioDocument.IsOurs(visioDocument, ApplicationID)) { Documents(visioDocument).RefreshBOMStatusWindowState(); }
        }

        private void VisioApplication_BeforeDocumentClose(Visio.Document visioDocument)
        {
            Document document;
            if (m_documents.TryGetValue(visioDocument, out document))
            {
                document.Dispose();
                m_documents.Remove(visioDocument);
            }
        }

        public void Dispose()
        {
            if (disposed) { return; }
            disposed = true;
            if (m_followDocumentEvents && VisioApplication != null)
            {
                VisioApplication.DocumentCreated -= VisioApplication_DocumentOpened;
                VisioApplication.DocumentOpened -= VisioApplication_DocumentOpened;
                VisioApplication.BeforeDocumentClose -= VisioApplication_BeforeDocumentClose;
            }
            foreach (Document document in m_documents.Values) { document.Dispose(); }
            m_documents.Clear();
            if (m_singletonObject == this) { m_singletonObject = null; }
        }
    }
}
