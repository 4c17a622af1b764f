namespace Jalteren.QuotePix
{
    internal sealed class CellValueDelimiters
    {
        // the delimiter contained in multi-lined string values stored in Visio drawings
        internal const string MultiLineDelimiter = "\r\n";

        /// <summary>
        /// Private constructor blocks instances, so the class only holds constants.
        /// </summary>
        private CellValueDelimiters()
        {
        }

        static CellValueDelimiters()
        {
        }
    }
}
