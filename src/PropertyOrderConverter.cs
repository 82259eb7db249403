/*
 * Orders the properties an expandable object exposes by PropertyOrderAttribute.Order, ties broken
 * by name. GetProperties wraps each descriptor's name and order in an OrderedProperty, sorts those
 * wrappers, and hands the resulting name list to PropertyDescriptorCollection.Sort.
 */
using System;
using System.Collections;
using System.ComponentModel;
using RSSWinApp;

public sealed class PropertyOrderConverter : ExpandableObjectConverter
{
	public PropertyOrderConverter()
	{
	}

	public override bool GetPropertiesSupported(ITypeDescriptorContext context)
	{
		return true;
	}
	public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
	{
		PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
		ArrayList orderedProperties = new ArrayList();
		foreach (PropertyDescriptor pd in properties)
		{
			Attribute attr = pd.Attributes[typeof(PropertyOrderAttribute)];
			if (attr != null)
			{
				PropertyOrderAttribute poa = (PropertyOrderAttribute)attr;
				orderedProperties.Add(new OrderedProperty(pd.Name, poa.Order));
			}
			else
			{
				// Properties without the attribute get order 0. With attributed orders -1 and 1,
				// the -1 property comes first, then the unattributed ones alphabetically, then the
				// 1 property.
				orderedProperties.Add(new OrderedProperty(pd.Name, 0));
			}
		}
		orderedProperties.Sort();
		ArrayList propertyNames = new ArrayList();
		foreach (OrderedProperty pop in orderedProperties)
		{
			propertyNames.Add(pop.GetName());
		}
		// Sort(string[]) places the named properties in exactly this sequence.
		return properties.Sort((string[])propertyNames.ToArray(typeof(string)));
	}
}


public sealed class OrderedProperty : IComparable
{
	private int _order;
	private string _name;
	public OrderedProperty(string name, int order)
	{
		_order = order;
		_name = name;
	}
	public string GetName()
	{
		return _name;
	}
	/// <summary>
	/// A lower order sorts first, and equal orders compare names, so (0,"Z") precedes (1,"B"),
	/// which precedes (1,"C").
	/// </summary>
	public int CompareTo(object obj)
	{
		int otherOrder = ((OrderedProperty)obj)._order;
		if (otherOrder == _order)
		{
			string otherName = ((OrderedProperty)obj)._name;
			return string.Compare(_name, otherName);
		}
		else if (otherOrder > _order)
		{
			return -1;
		}
		return 1;
	}
}
