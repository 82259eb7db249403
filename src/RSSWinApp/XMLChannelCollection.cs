/*
 * Root Channels object that History.xml maps to, holding channels in an ArrayList exposed as the
 * Items array of Channel elements; Add creates a channel with its default values and returns it.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace RSSWinApp
{
	[XmlRoot("Channels")]
	public class XMLChannelCollection
	{
		private ArrayList m_Collection;

		public XMLChannelCollection()
		{
			m_Collection = new ArrayList();
		}

		public XMLChannel Add()
		{
			XMLChannel channel = new XMLChannel();
			m_Collection.Add(channel);
			return channel;
		}

		/// <summary>
		/// Deletes each feed's Guid-named .xml file from the data folder, then drops the channel;
		/// an out-of-range index throws before any file is touched.
		/// </summary>
		public void RemoveAt(int Index)
		{
			XMLChannel ch = (XMLChannel)m_Collection[Index];
			foreach (XMLFeed feed in ch.Feeds.Items)
			{
				string filePath = EncodingHelper.GetExecutableDirectory() + @"\EvriRa Feed Manager\" + feed.Guid + ".xml";
				if (System.IO.File.Exists(filePath))
				{
					System.IO.File.Delete(filePath);
				}
			}
			m_Collection.RemoveAt(Index);
		}

		[XmlElement("Channel")]
		public XMLChannel[] Items
		{
			get
			{
				XMLChannel[] array = new XMLChannel[m_Collection.Count];
				m_Collection.CopyTo(array);
				return array;
			}
			set
			{
				if (value == null) return;
				this.m_Collection.Clear();
				foreach (XMLChannel rss in value)
					this.m_Collection.Add(rss);
			}
		}
	}
}
