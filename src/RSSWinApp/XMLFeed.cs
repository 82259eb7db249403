/*
 * Holds one feed's settings as public fields that XmlSerializer maps to child elements by their
 * XmlElement names, and ToXML can also write them out by hand. The constructor gives every field a
 * default, so a new feed can be used before anything is set. A deserialized feed keeps those
 * defaults for any element missing from the input, because XmlSerializer calls the constructor
 * first. ToXML emits a Feed element whose children use the same names as the attributes, and
 * XMLFeedCollection also names each item Feed.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace RSSWinApp {
  public class XMLFeed {
    [XmlElement("Guid")]
    public string Guid;

    [XmlElement("Title")]
    public string Title;

    [XmlElement("Description")]
    public string Description;

    [XmlElement("FileName")]
    public string FileName;

    [XmlElement("DefaultExtension")]
    public string DefaultExtension;

    [XmlElement("Template")]
    public int Template;

    [XmlElement("Locale")]
    public string Locale;

    [XmlElement("TrackingId")]
    public string TrackingId;

    [XmlElement("SearchIndex")]
    public string SearchIndex;

    [XmlElement("Keywords")]
    public string Keywords;

    [XmlElement("LastUpdateTimeStamp")]
    public int LastUpdateTimeStamp;

    [XmlElement("LastUploadTimeStamp")]
    public int LastUploadTimeStamp;

    public XMLFeed() {
      // Each instance gets a fresh Guid, and XMLFeedCollection uses it to name the feed's .xml
      // file in the project folder, so two feeds sharing one would share a file.
      Guid = System.Guid.NewGuid().ToString();
      Title = Constants.DefaultFeedTitle;
      Description = string.Empty;
      FileName = string.Empty;
      DefaultExtension = Constants.DefaultExtension;
      Template = 2;
      Locale = Constants.DefaultLocale;
      TrackingId = Constants.DefaultTrackingId;
      SearchIndex = string.Empty;
      Keywords = string.Empty;
      LastUpdateTimeStamp = 0;
      LastUploadTimeStamp = 0;
    }

    public string ToXML() {
      StringBuilder sb = new StringBuilder();
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.OmitXmlDeclaration = true;

      // Indent puts each element on its own line, and OmitXmlDeclaration drops the <?xml ...?>
      // header, so the result is a bare Feed fragment.
      XmlWriter writer = XmlWriter.Create(sb, settings);
      writer.WriteStartElement("Feed");
      writer.WriteStartElement("Guid");
      writer.WriteValue(Guid);
      writer.WriteEndElement();
      writer.WriteStartElement("Title");
      writer.WriteValue(Title);
      writer.WriteEndElement();
      writer.WriteStartElement("Description");
      writer.WriteValue(Description);
      writer.WriteEndElement();
      writer.WriteStartElement("FileName");
      writer.WriteValue(FileName);
      writer.WriteEndElement();
      writer.WriteStartElement("DefaultExtension");
      writer.WriteValue(DefaultExtension);
      writer.WriteEndElement();
      writer.WriteStartElement("Template");
      // WriteValue(int) writes integers in XML's culture-independent form, so a Template of 2
      // becomes the text 2.
      writer.WriteValue(Template);
      writer.WriteEndElement();
      writer.WriteStartElement("Locale");
      writer.WriteValue(Locale);
      writer.WriteEndElement();
      writer.WriteStartElement("TrackingId");
      writer.WriteValue(TrackingId);
      writer.WriteEndElement();
      writer.WriteStartElement("SearchIndex");
      writer.WriteValue(SearchIndex);
      writer.WriteEndElement();
      writer.WriteStartElement("Keywords");
      writer.WriteValue(Keywords);
      writer.WriteEndElement();
      writer.WriteStartElement("LastUpdateTimeStamp");
      writer.WriteValue(LastUpdateTimeStamp);
      writer.WriteEndElement();
      writer.WriteStartElement("LastUploadTimeStamp");
      writer.WriteValue(LastUploadTimeStamp);
      writer.WriteEndElement();
      writer.WriteEndElement();
      // Close flushes buffered output into sb, so reading sb before this point could return
      // truncated XML.
      writer.Close();
      return sb.ToString();
    }
  }
}
