using System;
using System.Collections;
using System.Globalization;

namespace Jalteren.VisiHelpers.MSVisio
{
	/// <summary>
	/// /// Compares two Cells using each Cells's LocalName. This comparer is intended to be used by ArrayList.Sort().
	/// </summary>
	internal class CellNameComparer : IComparer
	{
		public CellNameComparer()
		{
		}
		int IComparer.Compare(Object x1, Object x2)
		{
			/// Cast the two given objects to Cell types.
			Microsoft.Office.Interop.Visio.Cell cell1 = (Microsoft.Office.Interop.Visio.Cell)(x1);
			Microsoft.Office.Interop.Visio.Cell cell2 = (Microsoft.Office.Interop.Visio.Cell)(x2);

			/// Create a compare object to compare the local names of the two objects
			return new CaseInsensitiveComparer(CultureInfo.CurrentUICulture).Compare(cell1.LocalName, cell2.LocalName);
		}
	}  /// End class CellNameComparer
}
