using System;
using System.Collections;

namespace Jalteren.VisiHelpers.MSVisio
{
	/// <summary>
	/// Helpers for getting values out of arrays.
	/// </summary>
	internal class ArrayHelpers
	{
		public ArrayHelpers()
		{
		}

		/// <summary>
		/// Append an SRC, Formula ordered pair to the end of the arrays.
		/// </summary>
		/// <param name="sectionIndex"></param>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		/// <param name="formula"></param>
		/// <param name="SRCArray"></param>
		/// <param name="formulaArray"></param>
		public static void AddToSRCAndFormulaArray(short sectionIndex, short rowIndex
			, short columnIndex, string formula, ref Array SRCArray, ref Array formulaArray)
		{
			// Passing -1 selects the three-value SRC layout with no shape ID.
			AddToSRCAndFormulaArray(sectionIndex, rowIndex, columnIndex, formula
				, ref SRCArray, ref formulaArray, -1, true);
		}
		public static void AddToSRCAndFormulaArray(short sectionIndex, short rowIndex
			, short columnIndex, string formula, ref Array SRCArray, ref Array formulaArray, int shapeID)
		{
			AddToSRCAndFormulaArray(sectionIndex, rowIndex, columnIndex, formula
				, ref SRCArray, ref formulaArray, shapeID, true);
		}

		public static void AddToSRCAndFormulaArray(short sectionIndex, short rowIndex
			, short columnIndex, string formula, ref Array SRCArray, ref Array formulaArray
			, int shapeID, bool preserveExistingElements)
		{
			// The SRC entry and the formula are appended in step, so the Nth cell group in
			// SRCArray pairs with the Nth formula. Both calls must receive the same preserve flag,
			// or the arrays fall out of alignment.
			AddToSRCArray(sectionIndex, rowIndex, columnIndex, ref SRCArray, shapeID
				, preserveExistingElements);
			AddToFormulaArray(formula, ref formulaArray, preserveExistingElements);
			return;
		}


		/// <summary>
		/// Add SRC for a shape to SRCArray
		/// </summary>
		/// <param name="sectionIndex"></param>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		/// <param name="SRCArray"></param>
		public static void AddToSRCArray(short sectionIndex, short rowIndex
			, short columnIndex, ref Array SRCArray)
		{
			AddToSRCArray(sectionIndex, rowIndex, columnIndex, ref SRCArray, -1, true);
		}


		/// <summary>
		/// Add SRC for a shape to SRCArray
		/// </summary>
		/// <param name="sectionIndex"></param>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		/// <param name="SRCArray"></param>
		/// <param name="shapeID">Pass -1 to ignore (we want SRC for current shape being processed). </param>
		public static void AddToSRCArray(short sectionIndex, short rowIndex
			, short columnIndex, ref Array SRCArray, int shapeID)
		{
			AddToSRCArray(sectionIndex, rowIndex, columnIndex, ref SRCArray
				, shapeID, true);
		}


		/// <summary>
		/// Add SRC for a shape to SRCArray
		/// </summary>
		/// <param name="sectionIndex"></param>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		/// <param name="SRCArray"></param>
		/// <param name="shapeID">Pass -1 to ignore (we want SRC for current shape being processed). </param>
		/// <param name="preserveExistingElements">Preserve the current elements in the array
		/// (should always be true unless you're initializing a new array).
		/// </param>
		public static void AddToSRCArray(short sectionIndex, short rowIndex
			, short columnIndex, ref Array SRCArray, int shapeID
			, bool preserveExistingElements)
		{
			int nextIndex;

			// The value -1 marks "no shape ID", so an ID of -1 can never be stored in the array.
			if (shapeID == -1)
			{
				// With no shape ID each entry is a section, row, column triple of Int16 values, so
				// the array grows by three. For example, an existing 6-element array receives the
				// new triple at 6, 7 and 8.
				nextIndex = ExpandArray(ref SRCArray, 3, preserveExistingElements, typeof(System.Int16));
				SRCArray.SetValue(sectionIndex, nextIndex);
				SRCArray.SetValue(rowIndex, nextIndex + 1);
				SRCArray.SetValue(columnIndex, nextIndex + 2);
			}
			else
			{
				// With a shape ID each entry becomes a four-value group led by the ID. A caller
				// must not mix the two layouts in one array, because the reader infers the group
				// width from the total length.
				nextIndex = ExpandArray(ref SRCArray, 4, preserveExistingElements, typeof(System.Int16));
				// The ID is stored as Int16 to keep the array uniformly typed with the section,
				// row and column values.
				SRCArray.SetValue((System.Int16)(shapeID), nextIndex);
				SRCArray.SetValue(sectionIndex, nextIndex + 1);
				SRCArray.SetValue(rowIndex, nextIndex + 2);
				SRCArray.SetValue(columnIndex, nextIndex + 3);
			}//end if else shape ID not passed.
		}


		/// <summary>
		/// AddToFormulaArray
		/// </summary>
		/// <param name="formula"></param>
		/// <param name="formulaArray"></param>
		public static void AddToFormulaArray(string formula, ref Array formulaArray)
		{
			AddToFormulaArray(formula, ref formulaArray, true);
		}


		/// <summary>
		/// AddToFormulaArray
		/// </summary>
		/// <param name="formula"></param>
		/// <param name="formulaArray"></param>
		public static void AddToFormulaArray(string formula, ref Array formulaArray, bool preserveExistingElements)
		{
			int nextIndex;

			// Formulas go into an Object array, so a new array is created with Object elements
			// rather than string.
			nextIndex = ExpandArray(ref formulaArray, 1, preserveExistingElements, typeof(Object));
			formulaArray.SetValue(formula, nextIndex);
		}



		/// <summary>
		/// Add the object to the array if it does not already exists
		/// </summary>
		/// <param name="objectToDrop"></param>
		/// <returns>The index of the object in the array</returns>
		public static int AddToDropArray(object objectToDrop, ref Array dropArray)
		{
			return AddToDropArray(objectToDrop, ref dropArray, true);
		}


		/// <summary>
		/// Add the object to the array if it does not already exists
		/// </summary>
		/// <param name="objectToDrop"></param>
		/// <returns>The index of the object in the array</returns>
		public static int AddToDropArray(object objectToDrop, ref Array dropArray
			, bool preserveExistingElements)
		{
			int nextIndex = -1;
			bool addObject;

			// An object already in the kept array is not added again; its index is returned and the
			// array is not grown.
			if (preserveExistingElements && dropArray != null)
				nextIndex = Array.IndexOf(dropArray, objectToDrop);
			if (nextIndex >= 0)
				return nextIndex;

			// The array is grown before the empty-slot check, so the returned index always points
			// to a new slot.
			nextIndex = ExpandArray(ref dropArray, 1, preserveExistingElements);

			//check if the object exists; add the object only it if
			//is the first thing in the array, or it does not exists
			addObject = false;
			// An index at the lower bound means the array was empty or was recreated, so there is
			// nothing to compare against.
			if (nextIndex == dropArray.GetLowerBound(0))
			{
				addObject = true;
			}
			else
			{
				int i = nextIndex;
				//step back until an empty slot is reached
				while (dropArray.GetValue(i) != null)
				{
					i--;
				}
				if (dropArray.GetValue(i) != objectToDrop)
				{
					addObject = true;
				}
			}//end if else something is in the array		

			if (addObject)
			{
				dropArray.SetValue(objectToDrop, nextIndex);
			}
			// The returned index is the newly grown slot, which stays null when the object is null.
			return nextIndex;
		}//end func 



		/// <summary>
		/// Expand an array
		/// <summary>
		/// <remarks>
		/// The newly added elements are initialized to the default value for the
		/// type held by theArray.
		/// <remarks>
		/// <param name="theArray">The array to extend</param>
		/// <param name="numberOfElementsToAdd"></param>
		/// <returns>The index (in theArray) of the first new element
		public static int ExpandArray(ref Array theArray, int numberOfElementsToAdd)
		{
			return ExpandArray(ref theArray, numberOfElementsToAdd, true, null);
		}


		/// <summary>
		/// Expand an array
		/// <summary>
		/// <remarks>
		/// The newly added elements are initialized to the default value for the
		/// type held by theArray.
		/// <remarks>
		/// <param name="theArray">The array to extend</param>
		/// <param name="numberOfElementsToAdd"></param>
		/// <param name="preserveExistingElements">Preserve the elements already in the
		/// array</param>
		/// <returns>The index (in theArray) of the first new element
		public static int ExpandArray(ref Array theArray, int numberOfElementsToAdd
			, bool preserveExistingElements)
		{
			return ExpandArray(ref theArray, numberOfElementsToAdd, preserveExistingElements, null);
		}

		/// <summary>
		/// Expand an array
		/// <summary>
		/// <param name="theArray">The array to extend</param>
		/// <param name="numberOfElementsToAdd"></param>
		/// <param name="preserveExistingElements">Preserve the elements already in theArray
		/// (if false all the new array elements will be set to null)
		/// </param>
		/// <param name="elementType">if theArray is passed null (meaning it's empty, you can
		/// pass a type, and it'll create the appropriately typed array. </param>
		/// <returns>The index (in theArray) of the first new element
		public static int ExpandArray(ref Array theArray, int numberOfElementsToAdd
			, bool preserveExistingElements, Type elementType)
		{
			int nextIndex = 0;
			int ubound = -1;

			if (theArray != null)
				ubound = theArray.GetUpperBound(0);

			// A null or zero-length array has an upper bound below 0, so it is recreated just as
			// when preservation is off. In that case elementType decides the element type, and it
			// defaults to Object when null.
			if (!preserveExistingElements || ubound < 0)
			{
				//create a new array
				if (elementType == null)
					elementType = typeof(System.Object);
				// A new array holds only the added elements, each set to the element type's
				// default value. The first free index is therefore 0.
				theArray = Array.CreateInstance(elementType, numberOfElementsToAdd);
				nextIndex = 0;
			}
			else if (preserveExistingElements && ubound >= 0)
			{
				//recreating the array unfortunately treats the current array data as immutable
				//so we need to do a wasteful copy
				elementType = theArray.GetType().GetElementType();
				// The new length is the old length plus the added count. For example, an upper
				// bound of 5 (6 elements) plus 3 gives 9 elements, and the first new index is 6.
				Array tempArray = Array.CreateInstance(elementType
					, ubound + 1 + numberOfElementsToAdd);
				// CopyTo starts at 0, which assumes a zero-based array. The arrays created here
				// are always zero-based.
				theArray.CopyTo(tempArray, 0);
				theArray = tempArray;
				nextIndex = ubound + 1;
			}
			return nextIndex;
		}//end function ExpandArray



		//To append an array to another array of the type that's derived from System.Object
		/// <summary>
		/// Append one array onto another.  Because we know that the target array is deriived
		/// from a system Object, the application knows how to resize it, so we don't need
		/// to specify the array type.
		/// </summary>
		/// <param name="target">By REFERENCE AND MUTABLE target array</param>
		/// <param name="appendSource">The source array</param>
		public static void AppendArray(ref Array target, Array appendSource, System.Type elementType)
		{
			System.Int32 appendIndex;

			// The whole source length is reserved first, and the source is then copied in starting
			// at the first new index. elementType only matters when target is null or empty.
			appendIndex = ExpandArray(ref target, appendSource.GetUpperBound(0) + 1, true, elementType);
			appendSource.CopyTo(target, appendIndex);
		}//end Function


		/// <summary>
		/// Turn an IEnumeral list like resultCollection into an collections.ArrayList
		/// <summary>
		/// <param name="list"></param>
		/// <returns></returns>
		public static ArrayList ToArrayList(IEnumerable list)
		{
			// A null input returns null, not an empty list, so callers must check for null.
			if (list == null)
				return null;
			ArrayList al = new ArrayList();
			foreach (Object o in list)
				al.Add(o);
			return al;
		}


		/// <summary>
		/// Creates a delimiter-separated string, from an ArrayList
		/// </summary>
		/// <param name="array"></param>
		/// <param name="delimiter"></param>
		/// <returns></returns>
		public static string ArrayListToString(ArrayList array, char delimiter)
		{
			// A null or empty list yields an empty string.
			if (array == null || array.Count == 0)
				return String.Empty;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (Object o in array)
			{
				sb.Append(o.ToString());
				sb.Append(delimiter);
			}//end foreach
			// Every item is followed by a delimiter, so the last character is removed. For
			// example, items a and b give "a,b," which becomes "a,b".
			if (array.Count > 0)//remove the trailing delimiter.
				sb.Remove(sb.Length - 1, 1);
			return sb.ToString();
		}//end func

	}//end class
}//end namespace
