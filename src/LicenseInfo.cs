using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using RSSWinApp;

/// <summary>
/// The program's engine, one for the whole program: generates a feed's RSS file from a product
/// search, uploads it over one FTP session at a time, and keeps the ids that LicenseForm shows.
/// </summary>
public sealed class LicenseInfo
{
	/// <summary>
	/// When set, the product service is asked at this address instead of the locale's own.
	/// </summary>
	public const string ServiceUrlVariable = "RSSWINAPP_SERVICE_URL";

	private const string ServiceNamespace = "http://webservices.amazon.com/AWSECommerceService/2011-08-01";

	// {0} title, {1} link, {2} image, {3} price, {4} review; indexed by the feed's Template.
	private static readonly string[] m_Layouts = {
		"<table><tr><td><img src=\"{2}\" /></td><td><a href=\"{1}\">{0}</a><br />{3}</td></tr></table>",
		"<img src=\"{2}\" /><br /><a href=\"{1}\">{0}</a><br />{3}",
		"<p><a href=\"{1}\">{0}</a>: {4}</p>",
		"<a href=\"{1}\">{0}</a> | <a href=\"{1}\">{3}</a>",
		"<select onchange=\"location=this.value\"><option value=\"{1}\">{0} {3}</option></select>"};

	private TcpClient m_Client;
	private StreamReader m_Reader;
	private bool m_Passive;
	private string m_ResponseMessage = string.Empty;

	/// <summary>
	/// A hash of this machine's name and processor count, the same from run to run.
	/// </summary>
	public string MachineId
	{
		get
		{
			byte[] hash = new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.ProcessorCount));
			return BitConverter.ToString(hash, 0, 8);
		}
	}

	/// <summary>
	/// The id that the user wrote, kept in the data folder; empty until one is written.
	/// </summary>
	public string LicenseId
	{
		get
		{
			string file = UtilMethods.GetProjectFolder() + @"\License.txt";
			return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
		}
		set
		{
			Directory.CreateDirectory(UtilMethods.GetProjectFolder());
			File.WriteAllText(UtilMethods.GetProjectFolder() + @"\License.txt", value);
		}
	}

	/// <summary>
	/// The FTP server's last reply, or the error that stopped the last step, ending its line.
	/// </summary>
	public string FtpResponseMessage
	{
		get { return m_ResponseMessage; }
	}

	/// <summary>
	/// Searches the feed's category for its keywords and writes the items as the feed's RSS file,
	/// each description laid out by the feed's template and followed by Footer. On failure
	/// LastUpdate keeps the feed's value.
	/// </summary>
	public bool FeedUpdate(string ChannelXml, string FeedXml, string Footer, out int LastUpdate)
	{
		XmlElement channel = LoadElement(ChannelXml);
		XmlElement feed = LoadElement(FeedXml);
		LastUpdate = int.Parse(feed["LastUpdateTimeStamp"].InnerText);
		try
		{
			XmlDocument answer = ItemSearch(channel, feed);
			XmlNamespaceManager ns = new XmlNamespaceManager(answer.NameTable);
			ns.AddNamespace("a", ServiceNamespace);
			if (answer.SelectSingleNode("//a:Error", ns) != null)
			{
				return false;
			}
			string file = feed["FileName"].InnerText + "." + feed["DefaultExtension"].InnerText.ToLower();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(UtilMethods.GetProjectFolder() + @"\" + feed["Guid"].InnerText + ".xml", settings))
			{
				writer.WriteStartElement("rss");
				writer.WriteAttributeString("version", "2.0");
				writer.WriteAttributeString("xmlns", "atom", null, "http://www.w3.org/2005/Atom");
				writer.WriteStartElement("channel");
				writer.WriteElementString("title", feed["Title"].InnerText);
				writer.WriteElementString("link", channel["Url"].InnerText);
				writer.WriteElementString("description", feed["Description"].InnerText);
				writer.WriteStartElement("atom", "link", "http://www.w3.org/2005/Atom");
				writer.WriteAttributeString("href", channel["FeedUrl"].InnerText.TrimEnd('/') + "/" + file);
				writer.WriteAttributeString("rel", "self");
				writer.WriteAttributeString("type", "application/rss+xml");
				writer.WriteEndElement();
				foreach (XmlNode item in answer.SelectNodes("//a:Items/a:Item", ns))
				{
					string title = GetText(item, "a:ItemAttributes/a:Title", ns);
					string link = GetText(item, "a:DetailPageURL", ns);
					writer.WriteStartElement("item");
					writer.WriteElementString("title", title);
					writer.WriteElementString("link", link);
					writer.WriteElementString("description", string.Format(m_Layouts[int.Parse(feed["Template"].InnerText)],
						WebUtility.HtmlEncode(title), WebUtility.HtmlEncode(link),
						WebUtility.HtmlEncode(GetText(item, "a:SmallImage/a:URL", ns)),
						WebUtility.HtmlEncode(GetText(item, "a:ItemAttributes/a:ListPrice/a:FormattedPrice", ns)),
						WebUtility.HtmlEncode(GetText(item, "a:EditorialReviews/a:EditorialReview/a:Content", ns))) + Footer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		catch (Exception)
		{
			// An error answer, a refused key or signature, or no connection.
			return false;
		}
		LastUpdate = GetCurrentTime();
		return true;
	}

	/// <summary>
	/// A signed ItemSearch request sent to the domain of the feed's locale, as the Product
	/// Advertising API asks; a refused request throws.
	/// </summary>
	private XmlDocument ItemSearch(XmlElement Channel, XmlElement Feed)
	{
		string domain = string.Empty;
		foreach (Service service in new ServiceCatalog().GetServices().Services)
		{
			if (service.Locale == Feed["Locale"].InnerText)
			{
				domain = service.Domain;
				break;
			}
		}
		string address = Environment.GetEnvironmentVariable(ServiceUrlVariable);
		Uri uri = new Uri(string.IsNullOrEmpty(address) ? "http://webservices." + domain + "/onca/xml" : address);
		SortedList<string, string> parameters = new SortedList<string, string>(StringComparer.Ordinal);
		parameters["Service"] = "AWSECommerceService";
		parameters["Operation"] = "ItemSearch";
		parameters["Version"] = "2011-08-01";
		parameters["AWSAccessKeyId"] = Channel["AccessId"].InnerText;
		parameters["AssociateTag"] = Feed["TrackingId"].InnerText;
		parameters["SearchIndex"] = Feed["SearchIndex"].InnerText;
		parameters["Keywords"] = Feed["Keywords"].InnerText;
		parameters["ResponseGroup"] = "Medium";
		parameters["Timestamp"] = EncodingHelper.GetTimestamp();
		StringBuilder query = new StringBuilder();
		foreach (KeyValuePair<string, string> parameter in parameters)
		{
			query.Append(query.Length == 0 ? "" : "&").Append(parameter.Key).Append('=').Append(EncodingHelper.UrlEncode(parameter.Value));
		}
		string signature = EncodingHelper.ComputeSignature(EncodingHelper.DecodeNibbleBase64(Channel["SecretId"].InnerText),
			"GET\n" + uri.Authority.ToLower() + "\n" + uri.AbsolutePath + "\n" + query);
		XmlDocument answer = new XmlDocument();
		answer.Load(uri.GetLeftPart(UriPartial.Path) + "?" + query + "&Signature=" + EncodingHelper.UrlEncode(signature));
		return answer;
	}

	public bool FtpOpenSession()
	{
		try
		{
			m_Client = new TcpClient();
		}
		catch (SocketException e)
		{
			m_ResponseMessage = e.Message + "\n";
			return false;
		}
		return true;
	}

	/// <summary>
	/// Connects and logs in with the settings that XMLFtp.ToXML writes.
	/// </summary>
	public bool FtpConnect(string FtpXml)
	{
		XmlElement ftp = LoadElement(FtpXml);
		try
		{
			m_Passive = bool.Parse(ftp["Passive"].InnerText);
			m_Client.Connect(ftp["Address"].InnerText, int.Parse(ftp["Port"].InnerText));
			m_Reader = new StreamReader(m_Client.GetStream(), Encoding.UTF8);
			if (Command(null) / 100 != 2)
			{
				return false;
			}
			int reply = Command("USER " + ftp["User"].InnerText);
			if (reply / 100 == 3)
			{
				reply = Command("PASS " + EncodingHelper.DecodeNibbleBase64(ftp["Password"].InnerText));
			}
			return reply / 100 == 2;
		}
		catch (Exception e)
		{
			m_ResponseMessage = e.Message + "\n";
			return false;
		}
	}

	/// <summary>
	/// Goes to the upload folder; with none set, stays where the login put it.
	/// </summary>
	public bool FtpSetPath(string FtpXml)
	{
		string folder = LoadElement(FtpXml)["Folder"].InnerText;
		try
		{
			return Command(folder.Length == 0 ? "PWD" : "CWD " + folder) / 100 == 2;
		}
		catch (Exception e)
		{
			m_ResponseMessage = e.Message + "\n";
			return false;
		}
	}

	/// <summary>
	/// Sends the feed's generated file as FileName + "." + Extension, or the feed's default
	/// extension when Extension is empty, in lower case.
	/// </summary>
	public bool FeedUpload(string ChannelXml, string FeedXml, string Extension, out int LastUpload)
	{
		XmlElement feed = LoadElement(FeedXml);
		LastUpload = int.Parse(feed["LastUploadTimeStamp"].InnerText);
		if (Extension.Length == 0)
		{
			Extension = feed["DefaultExtension"].InnerText;
		}
		TcpListener listener = null;
		TcpClient data = null;
		try
		{
			byte[] content = File.ReadAllBytes(UtilMethods.GetProjectFolder() + @"\" + feed["Guid"].InnerText + ".xml");
			if (Command("TYPE I") / 100 != 2)
			{
				return false;
			}
			if (m_Passive)
			{
				if (Command("PASV") != 227)
				{
					return false;
				}
				string[] address = m_ResponseMessage.Split('(', ')')[1].Split(',');
				data = new TcpClient(string.Join(".", address, 0, 4), int.Parse(address[4]) * 256 + int.Parse(address[5]));
			}
			else
			{
				IPAddress local = ((IPEndPoint)m_Client.Client.LocalEndPoint).Address;
				listener = new TcpListener(local, 0);
				listener.Start();
				int port = ((IPEndPoint)listener.LocalEndpoint).Port;
				if (Command("PORT " + local.ToString().Replace('.', ',') + "," + (port / 256) + "," + (port % 256)) / 100 != 2)
				{
					return false;
				}
			}
			if (Command("STOR " + feed["FileName"].InnerText + "." + Extension.ToLower()) / 100 != 1)
			{
				return false;
			}
			if (listener != null)
			{
				data = listener.AcceptTcpClient();
			}
			data.GetStream().Write(content, 0, content.Length);
			data.Close();
			if (Command(null) / 100 != 2)
			{
				return false;
			}
		}
		catch (Exception e)
		{
			m_ResponseMessage = e.Message + "\n";
			return false;
		}
		finally
		{
			if (data != null) data.Close();
			if (listener != null) listener.Stop();
		}
		LastUpload = GetCurrentTime();
		return true;
	}

	public bool FtpDisconnect()
	{
		try
		{
			return Command("QUIT") / 100 == 2;
		}
		catch (Exception e)
		{
			m_ResponseMessage = e.Message + "\n";
			return false;
		}
	}

	/// <summary>
	/// Fails when no session is open.
	/// </summary>
	public bool FtpCloseSession()
	{
		if (m_Client == null)
		{
			return false;
		}
		m_Client.Close();
		m_Client = null;
		m_Reader = null;
		return true;
	}

	/// <summary>
	/// Sends a command, unless Text is null, and reads the whole reply, multi-line ones too, into
	/// FtpResponseMessage; returns the reply code.
	/// </summary>
	private int Command(string Text)
	{
		if (Text != null)
		{
			byte[] line = Encoding.UTF8.GetBytes(Text + "\r\n");
			m_Client.GetStream().Write(line, 0, line.Length);
		}
		string reply = m_Reader.ReadLine();
		string code = reply.Substring(0, 3);
		m_ResponseMessage = reply + "\n";
		if (reply.Length > 3 && reply[3] == '-')
		{
			do
			{
				reply = m_Reader.ReadLine();
				m_ResponseMessage += reply + "\n";
			}
			while (!reply.StartsWith(code + " "));
		}
		return int.Parse(code);
	}

	private static XmlElement LoadElement(string Xml)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(Xml);
		return document.DocumentElement;
	}

	private static string GetText(XmlNode Node, string Path, XmlNamespaceManager Namespaces)
	{
		XmlNode found = Node.SelectSingleNode(Path, Namespaces);
		return found == null ? string.Empty : found.InnerText;
	}

	/// <summary>
	/// Seconds since 1970 UTC, as the feeds' time stamps hold them.
	/// </summary>
	private static int GetCurrentTime()
	{
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
}
