using System;
using System.Collections;
using System.Globalization;

namespace Jalteren.VisiHelpers.MSVisio
{
	/// <summary>
	/// Compares two cells using the cells value(.Result(0)). This comparer is intended to be used by ArrayList.Sort().
	/// </summary>
	internal class CellValueComparer : IComparer
	{
		public CellValueComparer()
		{
		}
		int IComparer.Compare(Object x1, Object x2)
		{
			/// Cast the two given objects to Cells
			Microsoft.Office.Interop.Visio.Cell cell1 = (Microsoft.Office.Interop.Visio.Cell)(x1);
			Microsoft.Office.Interop.Visio.Cell cell2 = (Microsoft.Office.Interop.Visio.Cell)(x2);

			/// Create a compare object to compare the values of the two objects
			return new CaseInsensitiveComparer(CultureInfo.CurrentUICulture).Compare(cell1.get_Result(0), cell2.get_Result(0));
		}
	}

}
