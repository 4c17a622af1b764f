/*
 * Holds the name prefix for property cells in a class that cannot be instantiated.
 */
namespace Jalteren.QuotePix
{
    internal sealed class CellNamePrefixes
    {
        public const string PropertyCell = "qp_";

        private CellNamePrefixes()
        {
        }

        static CellNamePrefixes()
        {
        }
    }
}
