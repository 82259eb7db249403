/*
 * XML-serializable description of each service entry: a locale, a domain and a list of search
 * categories, with ServiceCollection as the Services root holding one Service element per entry.
 * Both classes keep their items in an ArrayList and expose them as arrays, which XmlSerializer
 * fills through the setters when reading.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;

namespace RSSWinApp
{
	public class Service
	{
		private string m_Locale;
		private string m_Domain;
		private ArrayList m_SearchIndexCollection;

		public Service()
		{
			m_SearchIndexCollection = new ArrayList();
		}

		[XmlElement("Locale")]
		public string Locale
		{
			get { return m_Locale; }
			set { m_Locale = value; }
		}

		[XmlElement("Domain")]
		public string Domain
		{
			get { return m_Domain; }
			set { m_Domain = value; }
		}

		[XmlElement("SearchIndex")]
		public string[] SearchIndexes
		{
			// Returns a new array each call, so changing it does not alter the service; assigning
			// null is ignored and leaves the list as it was.
			get
			{
				string[] array = new string[m_SearchIndexCollection.Count];
				m_SearchIndexCollection.CopyTo(array);
				return array;
			}
			set
			{
				if (value == null) return;
				this.m_SearchIndexCollection.Clear();
				foreach (string searchIndex in value)
					this.m_SearchIndexCollection.Add(searchIndex);
			}
		}
	}

	[XmlRoot("Services")]
	public class ServiceCollection
	{
		private ArrayList m_ServiceCollection;

		public ServiceCollection()
		{
			m_ServiceCollection = new ArrayList();
		}
   
		[XmlElement("Service")]
		public Service[] Services
		{
			get
			{
				Service[] array = new Service[m_ServiceCollection.Count];
				m_ServiceCollection.CopyTo(array);
				return array;
			}
			set
			{
				if (value == null) return;
				this.m_ServiceCollection.Clear();
				foreach (Service service in value)
					this.m_ServiceCollection.Add(service);
			}
		}
	}
}
