/*
 * Holds FTP connection settings as public fields that XmlSerializer maps by their XmlElement
 * names, and ToXML writes the same fields by hand as an indented FtpSettings element with no XML
 * declaration. The constructor sets Port to 21 and all four strings to empty, and Passive keeps
 * bool's default of false.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace RSSWinApp {
  public class XMLFtp {
    [XmlElement("Address")]
    public string Address;

    [XmlElement("Port")]
    public int Port;

    [XmlElement("Passive")]
    public bool Passive;

    [XmlElement("User")]
    public string User;

    [XmlElement("Password")]
    public string Password;

    [XmlElement("Folder")]
    public string Folder;

    public XMLFtp() {
      Port = 21;
      Address = User = Password = Folder = string.Empty;
    }

    public string ToXML() {
      StringBuilder sb = new StringBuilder();
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.OmitXmlDeclaration = true;

      XmlWriter writer = XmlWriter.Create(sb, settings);
      writer.WriteStartElement("FtpSettings");
      writer.WriteStartElement("Address");
      writer.WriteValue(Address);
      writer.WriteEndElement();
      writer.WriteStartElement("Port");
      writer.WriteValue(Port);
      writer.WriteEndElement();
      writer.WriteStartElement("Passive");
      // WriteValue(bool) writes the XML boolean form, lowercase true or false.
      writer.WriteValue(Passive);
      writer.WriteEndElement();
      writer.WriteStartElement("User");
      writer.WriteValue(User);
      writer.WriteEndElement();
      writer.WriteStartElement("Password");
      writer.WriteValue(Password);
      writer.WriteEndElement();
      writer.WriteStartElement("Folder");
      writer.WriteValue(Folder);
      writer.WriteEndElement();
      writer.WriteEndElement();
      // Close flushes buffered output into sb before it is returned.
      writer.Close();
      return sb.ToString();
    }
  }
}
