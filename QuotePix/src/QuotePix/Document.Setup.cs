using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Jalteren.VisiHelpers.MSVisio;
using Jalteren.VisiHelpers.Windows;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    // The actions that set a document up: project properties and the pages included in the BOM.
    internal sealed partial class Document
    {
        /// <summary>
        /// QP_ShowProjectProperties: edits the host document's title, subject, company, manager and description.
        /// </summary>
        internal void ShowProjectProperties(bool editable)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::ShowProjectProperties");
            if (IsExpired) { return; }

            ProjectProperties properties = new ProjectProperties
            {
                Title = m_visioDocument.Title,
                Subject = m_visioDocument.Subject,
                Company = m_visioDocument.Company,
                Manager = m_visioDocument.Manager,
                Description = m_visioDocument.Description,
            };
            using (SettingsForm form = new SettingsForm("Project Properties", properties))
            {
                if (form.ShowDialog(new VisioWindowWrapper(m_visioDocument.Application)) != DialogResult.OK) { return; }
            }

            m_visioDocument.Title = properties.Title;
            m_visioDocument.Subject = properties.Subject;
            m_visioDocument.Company = properties.Company;
            m_visioDocument.Manager = properties.Manager;
            m_visioDocument.Description = properties.Description;
        }

        /// <summary>
        /// QP_ShowIncludePages: a checked list of the document's pages, checked when included in the BOM; the unchecked
        /// ones become BOMPagesToIgnore.
        /// </summary>
        internal void ShowIncludePages()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::ShowIncludePages");
            if (IsExpired) { return; }

            List<string> pageNames = new List<string>();
            foreach (Visio.Page page in m_visioDocument.Pages) { pageNames.Add(page.Name); }
            List<string> ignored = SplitList(BOMPagesToIgnore);
            List<string> included;
            using (PageListForm form = new PageListForm("Include Pages", pageNames, pageNames.FindAll(name => !ignored.Contains(name))))
            {
                if (form.ShowDialog(new VisioWindowWrapper(m_visioDocument.Application)) != DialogResult.OK) { return; }
                included = form.CheckedPageNames;
            }

            BOMPagesToIgnore = JoinList(pageNames.FindAll(name => !included.Contains(name)));
        }
    }

    /// <summary>
    /// The host document's own properties that Project properties edits.
    /// </summary>
    [TypeConverter(typeof(DataGridPropertySorter))]
    internal sealed class ProjectProperties
    {
        [DataGridPropertyOrder(1)]
        public string Title { get; set; }

        [DataGridPropertyOrder(2)]
        public string Subject { get; set; }

        [DataGridPropertyOrder(3)]
        public string Company { get; set; }

        [DataGridPropertyOrder(4)]
        public string Manager { get; set; }

        [DataGridPropertyOrder(5)]
        public string Description { get; set; }
    }
}
