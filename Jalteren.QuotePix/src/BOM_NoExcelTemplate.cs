/*
 * Declares a sealed class whose only member is a private constructor.
 */
using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    internal sealed class BOM_NoExcelTemplate
    {
        /// <summary>
        /// Being private, this constructor stops code outside the class from creating instances.
        /// </summary>
        private BOM_NoExcelTemplate()
        {
        }
    }
}
