/*
 * Attribute holding an integer position for a property, set once in the constructor and read back
 * through Order.
 */
using System;

namespace RSSWinApp
{
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyOrderAttribute : System.Attribute
	{
		private int m_Order;
        public PropertyOrderAttribute(int order)
        {
            this.m_Order = order;
        }

        public int Order
        {
            get { return this.m_Order; }
        }
	}
}
