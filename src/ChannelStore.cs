/*
 * Keeps the channel list in History.xml inside a subfolder of the executable's directory. The
 * constructor makes sure the folder and file exist, seeding the file from History.template.xml
 * when that template is present, so Load can open it. Load deserializes the file into an
 * XMLChannelCollection held in memory; GetChannels and SetChannels read and replace that object,
 * and Save serializes it back over the file.
 */
using System.IO;
using System.Xml.Serialization;
using RSSWinApp;

public sealed class ChannelStore
{
	private XMLChannelCollection m_settings;
	private string m_RequiredPath;
	private string m_XMLFile;
	private string m_XMLFileTemplate;
	
	public ChannelStore()
	{
		string publicPath = EncodingHelper.GetExecutableDirectory();
		
		m_RequiredPath = publicPath + @"\EvriRa Feed Manager";
		m_XMLFile = publicPath + @"\EvriRa Feed Manager\History.xml";
		m_XMLFileTemplate = publicPath + @"\EvriRa Feed Manager\History.template.xml";
		
		if (!Directory.Exists(m_RequiredPath))
		{
			Directory.CreateDirectory(m_RequiredPath);
		}
		
		if (File.Exists(m_XMLFileTemplate) && !File.Exists(m_XMLFile))
		{
			File.Copy(m_XMLFileTemplate, m_XMLFile);
		}

		// Without a template, a bare Channels root is written, which matches the collection's
		// XmlRoot and loads as an empty list.
		if (!File.Exists(m_XMLFile))
		{
			TextWriter tw = new StreamWriter(m_XMLFile);
			tw.WriteLine("<Channels />");
			tw.Close();
		}
	}

	public void Load()
	{
		XmlSerializer xs = new XmlSerializer(typeof(XMLChannelCollection));
		TextReader tr = new StreamReader(m_XMLFile);
		try
		{
			m_settings = (XMLChannelCollection)xs.Deserialize(tr);
		}
		finally
		{
			tr.Close();
		}
	}

	public void Save()
	{
		XmlSerializer xs = new XmlSerializer(typeof(XMLChannelCollection));
		TextWriter tw = new StreamWriter(m_XMLFile);
		xs.Serialize(tw, m_settings);
		tw.Close();
	}

	public XMLChannelCollection GetChannels()
	{
		return m_settings;
	}

	public void SetChannels(XMLChannelCollection setting)
	{
		m_settings = setting;
	}
}
