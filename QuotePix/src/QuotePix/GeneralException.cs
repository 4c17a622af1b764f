using System;
using System.Windows.Forms;
using Jalteren.VisiHelpers.ErrorReporting;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// Represents a specialized Exception class.
    /// </summary>
    internal sealed class GeneralException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the class with a specified error message.
        /// </summary>
        /// <param name="msg">The error message.</param>
        public GeneralException(string msg) : base(msg)
        {
        }
    }
}
