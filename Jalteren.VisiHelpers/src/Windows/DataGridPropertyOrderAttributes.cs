/*
 * Orders the properties that an ExpandableObjectConverter exposes, such as in a property grid.
 * Properties marked with the order attribute get its number and unmarked ones get 0. The sorter
 * sorts the name-and-order pairs and hands the resulting name order to
 * PropertyDescriptorCollection.Sort.
 */
#region Using Directives
using System;
using System.Collections;
using System.ComponentModel;
#endregion

namespace Jalteren.VisiHelpers.Windows
{
	[AttributeUsage(AttributeTargets.Property)]
	internal class DataGridPropertyOrderAttribute : Attribute
	{
		private int orderValue;

		public DataGridPropertyOrderAttribute( int order )
		{
			orderValue = order;
		}

		public int Order
		{
			get
			{
				return orderValue;
			}
		}
	}

	internal class DataGridPropertyOrderPair : IComparable
	{
		private int orderValue;
		private string nameValue;
		
		public DataGridPropertyOrderPair(string name, int order) {
			orderValue = order;
			nameValue = name;
		}

		public string Name
		{
			get
			{
				return nameValue;
			}
		}

		/// <summary>
		/// Sorts by order ascending, then by name using culture-aware string.Compare. The argument
		/// must be another pair, or the cast throws.
		/// </summary>
		public int CompareTo(Object obj)
		{
			int otherOrder = ((DataGridPropertyOrderPair)obj).orderValue;

			if (otherOrder == orderValue)
			{
				return string.Compare(nameValue, ((DataGridPropertyOrderPair)obj).nameValue);
			}
			
			if (otherOrder > orderValue)
				return -1;
			
			return 1;
		}
	}

	internal class DataGridPropertySorter : ExpandableObjectConverter
	{
		public DataGridPropertySorter()
		{
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
			ArrayList orderedProperties = new ArrayList();
			
			foreach (PropertyDescriptor pd in pdc)
			{
				Attribute attribute = pd.Attributes[typeof(DataGridPropertyOrderAttribute)];
				if(attribute != null)
				{
					DataGridPropertyOrderAttribute desiredOrderAttribute = (DataGridPropertyOrderAttribute) attribute;
					orderedProperties.Add( new DataGridPropertyOrderPair(pd.Name, desiredOrderAttribute.Order) );
				}
				else
				{
					// Unmarked properties share order 0, so with A at 2, B unmarked and C at 1,
					// the result is B, C, A.
					orderedProperties.Add( new DataGridPropertyOrderPair(pd.Name, 0) );
				}
			}

			orderedProperties.Sort();

			ArrayList propertyNames = new ArrayList();

			foreach (DataGridPropertyOrderPair pair in orderedProperties)
			{
				propertyNames.Add( pair.Name );
			}

			// The array holds every property's name, so the returned collection follows the sorted
			// order exactly.
			return pdc.Sort( (string[])propertyNames.ToArray(typeof(string)) );
		}
	}
}
