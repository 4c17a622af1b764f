using System;
using System.Collections;
using System.Globalization;

namespace Jalteren.VisiHelpers.MSVisio
{
	/// <summary>
	/// Compares two drawing objects using each shape's BeginX cell. This comparer is intended to be used by ArrayList.Sort().
	/// </summary>
	internal class BeginXShapeComparer : IComparer
	{
		/// <summary>
		/// The comparer holds no state, so one instance can be reused across sorts.
		/// </summary>
		public BeginXShapeComparer()
		{
		}
		int IComparer.Compare(Object x1, Object x2)
		{
			/// Cast the two given objects to Shapes
			Microsoft.Office.Interop.Visio.Shape shape1 = (Microsoft.Office.Interop.Visio.Shape)(x1);
			Microsoft.Office.Interop.Visio.Shape shape2 = (Microsoft.Office.Interop.Visio.Shape)(x2);

			/// Create a compare object to compare the BeginX values of the two objects
			return new CaseInsensitiveComparer(CultureInfo.CurrentUICulture).Compare(shape1.get_CellsU("BeginX").get_Result((short)0), shape2.get_CellsU("BeginX").get_Result((short)0));
		}
	}

}
