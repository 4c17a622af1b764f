namespace Jalteren.JalveTia.MSExcel
{
    /// <summary>
    /// Defines the filter string (wildcard) used in open Excel file dialogs.
    /// </summary>
    internal sealed class FilterString
    {
        /// <summary>
        /// Filter for workbook files only.
        /// </summary>
        public const string WorkbookFiles = "*.xls";

        /// <summary>
        /// Filter for template files only.
        /// </summary>
        public const string TemplateFiles = "*.xlt";

        /// <summary>
        /// Filter for both workbook and template files.
        /// </summary>
        public const string AllExcelBinaryFiles = "*.xls;*.xlt";

        /// <summary>
        /// Wildcard for all Excel files.
        /// </summary>
        public const string AllFiles = "*.xl*";
    }

    /// <summary>
    /// Constants for Excel File Extensions
    /// </summary>
    internal sealed class FileExtension
    {
        /// <summary>
        /// Describes file extension for workbook files.
        /// </summary>
        public const string XLS = ".xls";

        /// <summary>
        /// Describes file extension for template files.
        /// </summary>
        public const string XLT = ".xlt";
    }
}
