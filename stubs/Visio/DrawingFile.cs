// Stand-in for the host's type library (Microsoft.Office.Interop.Visio): the stand-in's own drawing file format, read by
// Documents.Add/Open and written by Document.SaveAs. It is plain XML:
//
// <Drawing Title=".." Subject=".." Company=".." Manager=".." Description="..">
//   <DocumentSheet> <Cell N="User.Application" F="&quot;quotepix&quot;" /> ... </DocumentSheet>
//   <Page ID="0" Name="Page-1">
//     <PageSheet> <Cell .../> </PageSheet>
//     <Shape ID="1" NameU="Box.1" Text="..." OneD="0"> <Cell N="PinX" F="2" /> <Cell N="Prop.qp_IsBOMItem" F="TRUE" /> ... </Shape>
//   </Page>
//   <DataRecordset ID="1" Name="Parts" RefreshInterval="0">
//     <Column Name="PartNo" /> ... <Row> <V>A-100</V> ... </Row>
//   </DataRecordset>
// </Drawing>
//
// A Cell element names a cell as the ShapeSheet does (see Shape.cs) and holds its formula in F; the rows of a section are
// created in the order their cells appear.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Microsoft.Office.Interop.Visio
{
    internal static class DrawingFile
    {
        internal static void Load(Document document, string fileName)
        {
            XmlDocument xml = new XmlDocument();
            // Only this plain XML layout can be read, so a Visio .vsdx package, which is a zip
            // file, makes XmlDocument.Load throw an XmlException here, although Visio itself opens
            // such a file.
            xml.Load(fileName);
            XmlElement root = xml.DocumentElement;
            document.Title = root.GetAttribute("Title");
            document.Subject = root.GetAttribute("Subject");
            document.Company = root.GetAttribute("Company");
            document.Manager = root.GetAttribute("Manager");
            document.Description = root.GetAttribute("Description");
            foreach (XmlElement element in root.ChildNodes.OfType())
            {
                switch (element.Name)
                {
                    case "DocumentSheet":
                        LoadCells(document.DocumentSheet, element);
                        break;
                    case "Page":
                        Page page = document.Pages.Add(Int(element, "ID", document.Pages.Count), element.HasAttribute("Name") ? element.GetAttribute("Name") : null);
                        foreach (XmlElement child in element.ChildNodes.OfType())
                        {
                            if (child.Name == "PageSheet") { LoadCells(page.PageSheet, child); }
                            if (child.Name == "Shape")
                            {
                                Shape shape = page.Shapes.Add(Int(child, "ID", page.Shapes.Count + 1));
                                shape.NameU = child.HasAttribute("NameU") ? child.GetAttribute("NameU") : "Sheet." + shape.ID;
                                shape.Text = child.GetAttribute("Text");
                                shape.OneD = (short)Int(child, "OneD", 0);
                                LoadCells(shape, child);
                            }
                        }
                        break;
                    case "DataRecordset":
                        List<string> columns = new List<string>();
                        foreach (XmlElement column in element.GetElementsByTagName("Column")) { columns.Add(column.GetAttribute("Name")); }
                        DataRecordset recordset = document.DataRecordsets.Add(Int(element, "ID", document.DataRecordsets.Count + 1), element.GetAttribute("Name"), columns.ToArray());
                        recordset.RefreshInterval = Int(element, "RefreshInterval", 0);
                        foreach (XmlElement row in element.GetElementsByTagName("Row"))
                        {
                            List<string> values = new List<string>();
                            foreach (XmlElement value in row.GetElementsByTagName("V")) { values.Add(value.InnerText); }
                            while (values.Count < columns.Count) { values.Add(string.Empty); }
                            recordset.AddRow(values.ToArray());
                        }
                        break;
                }
            }
        }

        internal static void Save(Document document, string fileName)
        {
            XmlDocument xml = new XmlDocument();
            XmlElement root = xml.CreateElement("Drawing");
            xml.AppendChild(root);
            root.SetAttribute("Title", document.Title);
            root.SetAttribute("Subject", document.Subject);
            root.SetAttribute("Company", document.Company);
            root.SetAttribute("Manager", document.Manager);
            root.SetAttribute("Description", document.Description);
            root.AppendChild(SaveCells(xml, "DocumentSheet", document.DocumentSheet));
            foreach (Page page in document.Pages)
            {
                XmlElement pageElement = xml.CreateElement("Page");
                pageElement.SetAttribute("ID", page.ID.ToString(CultureInfo.InvariantCulture));
                pageElement.SetAttribute("Name", page.Name);
                pageElement.AppendChild(SaveCells(xml, "PageSheet", page.PageSheet));
                foreach (Shape shape in page.Shapes)
                {
                    XmlElement shapeElement = SaveCells(xml, "Shape", shape);
                    shapeElement.SetAttribute("ID", shape.ID.ToString(CultureInfo.InvariantCulture));
                    shapeElement.SetAttribute("NameU", shape.NameU);
                    shapeElement.SetAttribute("Text", shape.Text);
                    shapeElement.SetAttribute("OneD", shape.OneD != 0 ? "1" : "0");
                    pageElement.AppendChild(shapeElement);
                }
                root.AppendChild(pageElement);
            }
            foreach (DataRecordset recordset in document.DataRecordsets)
            {
                XmlElement recordsetElement = xml.CreateElement("DataRecordset");
                recordsetElement.SetAttribute("ID", recordset.ID.ToString(CultureInfo.InvariantCulture));
                recordsetElement.SetAttribute("Name", recordset.Name);
                recordsetElement.SetAttribute("RefreshInterval", recordset.RefreshInterval.ToString(CultureInfo.InvariantCulture));
                foreach (string column in recordset.ColumnNames)
                {
                    XmlElement columnElement = xml.CreateElement("Column");
                    columnElement.SetAttribute("Name", column);
                    recordsetElement.AppendChild(columnElement);
                }
                foreach (string[] values in recordset.Rows)
                {
                    XmlElement rowElement = xml.CreateElement("Row");
                    foreach (string value in values) { rowElement.AppendChild(xml.CreateElement("V")).InnerText = value; }
                    recordsetElement.AppendChild(rowElement);
                }
                root.AppendChild(recordsetElement);
            }
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            // The output is always this XML layout, whatever the file name's extension, while
            // Visio chooses the saved file format from the extension.
            using (XmlWriter writer = XmlWriter.Create(fileName, settings)) { xml.Save(writer); }
        }

        private static void LoadCells(Shape sheet, XmlElement element)
        {
            foreach (XmlElement cellElement in element.ChildNodes.OfType())
            {
                if (cellElement.Name != "Cell") { continue; }
                string name = cellElement.GetAttribute("N");
                string[] parts = name.Split('.');
                short section;
                if (parts.Length >= 2 && Shape.SectionPrefixes.TryGetValue(parts[0], out section) && sheet.FindRow(section, parts[1]) == null)
                {
                    sheet.AddNamedRow(section, parts[1], 0);
                }
                sheet.get_CellsU(name).SetFormulaSilently(cellElement.GetAttribute("F"));
            }
        }

        private static XmlElement SaveCells(XmlDocument xml, string elementName, Shape sheet)
        {
            XmlElement element = xml.CreateElement(elementName);
            foreach (Cell cell in sheet.AllCells())
            {
                XmlElement cellElement = xml.CreateElement("Cell");
                cellElement.SetAttribute("N", cell.Name);
                cellElement.SetAttribute("F", cell.FormulaU);
                element.AppendChild(cellElement);
            }
            return element;
        }

        private static int Int(XmlElement element, string attribute, int defaultValue)
        {
            int value;
            return int.TryParse(element.GetAttribute(attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static IEnumerable<XmlElement> OfType(this XmlNodeList nodes)
        {
            foreach (XmlNode node in nodes) { if (node is XmlElement) { yield return (XmlElement)node; } }
        }
    }
}
