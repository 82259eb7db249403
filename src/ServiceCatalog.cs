/*
 * Deserializes the service.xml resource embedded in this assembly into a ServiceCollection once,
 * in the constructor; GetServices then returns that same object on each call.
 */
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using RSSWinApp;

public sealed class ServiceCatalog 
{
	private ServiceCollection m_ServiceCollection;

	public ServiceCatalog()
	{
		Assembly asm = Assembly.GetExecutingAssembly();
		XmlSerializer xs = new XmlSerializer(typeof(ServiceCollection));
		Stream s = asm.GetManifestResourceStream(asm.GetName().Name + ".Resource.service.xml");
		TextReader tr = new StreamReader(s);
		m_ServiceCollection = (RSSWinApp.ServiceCollection)xs.Deserialize(tr);
		tr.Close();
	}

	public ServiceCollection GetServices() 
	{
		return m_ServiceCollection;
	}
}
