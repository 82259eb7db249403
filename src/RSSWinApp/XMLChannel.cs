/*
 * Describes one channel: its identity, addresses, locale and credentials, an FTP settings object
 * and its feed collection. XmlSerializer writes and reads the public fields under the element
 * names given, while ToXML produces a smaller hand-written fragment.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace RSSWinApp
{
	public class XMLChannel
	{
		/// <summary>
		/// XmlSerializer runs this constructor before reading, so each loaded channel starts with a
		/// new Guid and these defaults, and elements present in the file overwrite them; a missing
		/// element keeps its default.
		/// </summary>
		public XMLChannel()
		{
			Guid = System.Guid.NewGuid().ToString();
			Ftp = new XMLFtp();
			Feeds = new XMLFeedCollection();
			Name = "New Item";
			Url = FeedUrl = String.Empty;
			Locale = "Amazon US";
			AccessId = SecretId = String.Empty;
			TrackingId = "Ralvanor";
		}

		[XmlElement("Guid")]
		public String Guid;
		[XmlElement("Name")]
		public String Name;
		[XmlElement("Url")]
		public String Url;
		[XmlElement("FeedUrl")]
		public String FeedUrl;
		[XmlElement("Locale")]
		public String Locale;
		[XmlElement("AccessId")]
		public String AccessId;
		[XmlElement("SecretId")]
		public String SecretId;
		[XmlElement("TrackingId")]
		public String TrackingId;
		[XmlElement("Ftp")]
		public XMLFtp Ftp;
		[XmlElement("Feeds")]
		public XMLFeedCollection Feeds;

		public string ToXML()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			// Indented output without an XML declaration, wrapped in a Channel element holding
			// only the eight string fields; Ftp and Feeds are not written.
			XmlWriter writer = XmlWriter.Create(sb, settings);
			writer.WriteStartElement("Channel");
			writer.WriteStartElement("Guid"); writer.WriteValue(this.Guid); writer.WriteEndElement();
			writer.WriteStartElement("Name"); writer.WriteValue(this.Name); writer.WriteEndElement();
			writer.WriteStartElement("Url"); writer.WriteValue(this.Url); writer.WriteEndElement();
			writer.WriteStartElement("FeedUrl"); writer.WriteValue(this.FeedUrl); writer.WriteEndElement();
			writer.WriteStartElement("Locale"); writer.WriteValue(this.Locale); writer.WriteEndElement();
			writer.WriteStartElement("AccessId"); writer.WriteValue(this.AccessId); writer.WriteEndElement();
			writer.WriteStartElement("SecretId"); writer.WriteValue(this.SecretId); writer.WriteEndElement();
			writer.WriteStartElement("TrackingId"); writer.WriteValue(this.TrackingId); writer.WriteEndElement();
			writer.WriteEndElement();
			writer.Close();
			return sb.ToString();
		}
	}
}
