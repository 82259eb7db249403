/*
 * Keeps an ordered list of XMLFeed objects and ties each one to a file in the project folder named
 * after its Guid. Removing a feed deletes that file first, and Items is the property XmlSerializer
 * reads and writes, with each element named Feed.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;

namespace RSSWinApp
{
    public class XMLFeedCollection
    {
        private ArrayList m_Collection;

        public XMLFeedCollection()
        {
            m_Collection = new ArrayList();
        }

        public XMLFeed Add()
        {
            XMLFeed o = new XMLFeed();
            m_Collection.Add(o);
            return o;
        }

        public void RemoveAt(int Index)
        {
            // An out-of-range Index throws here, before any file is deleted or the list changes.
            XMLFeed o = (XMLFeed)m_Collection[Index];
            string FileName = UtilMethods.GetProjectFolder() + @"\" + o.Guid + @".xml";
            if (System.IO.File.Exists(FileName)) System.IO.File.Delete(FileName);
            m_Collection.RemoveAt(Index);
        }

        public void RemoveAll()
        {
            foreach (XMLFeed o in m_Collection)
            {
                string FileName = UtilMethods.GetProjectFolder() + @"\" + o.Guid + @".xml";
                if (System.IO.File.Exists(FileName)) System.IO.File.Delete(FileName);
            }
            m_Collection.Clear();
        }

        [XmlElement("Feed")]
        public XMLFeed[] Items
        {
            set
            {
                // A null array leaves the current list unchanged, and any other array replaces the
                // whole contents.
                if (value == null) return;
                m_Collection.Clear();
                foreach (XMLFeed o in value) m_Collection.Add(o);
            }
            get
            {
                // Returns a new array, so changing the array doesn't alter the list, although the
                // XMLFeed objects themselves are shared.
                XMLFeed[] Feeds = new XMLFeed[m_Collection.Count];
                m_Collection.CopyTo(Feeds);
                return Feeds;
            }
        }
    }
}
