/*
 * Runs FeedUpdateForm on channels built in memory and checks its log, each feed's RSS file and
 * each feed's time stamp. The service keys come from environment variables. Each feed starts with
 * a known time stamp and no old file, so every check sees only the current run.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RSSWinApp;
using Xunit;

/// <summary>
/// FeedUpdateForm with LicenseInfo against the Product Advertising API stand-in.
/// </summary>
public class FeedUpdateTests
{
	public FeedUpdateTests()
	{
		// Constructing the store creates the data folder that the feed files are written to.
		new ChannelStore();
	}

	private static XMLChannel Channel(string secret)
	{
		XMLChannel channel = new XMLChannel();
		channel.AccessId = Dialogs.Env("PAAPI_ACCESS_KEY");
		// The secret is stored nibble-encoded, since ItemSearch decodes SecretId before signing.
		channel.SecretId = EncodingHelper.EncodeNibbleBase64(secret);
		channel.Url = "http://shop.example";
		channel.FeedUrl = "http://shop.example/feeds/";
		return channel;
	}

	private static XMLFeed Feed(XMLChannel channel, string keywords, string category)
	{
		XMLFeed feed = channel.Feeds.Add();
		feed.Keywords = keywords;
		feed.SearchIndex = category;
		feed.FileName = category.ToLower();
		// A known value: a success must raise it, and a failure must keep it.
		feed.LastUpdateTimeStamp = 12345;
		File.Delete(Dialogs.FeedFile(feed));
		return feed;
	}

	[Fact]
	public void ChannelRunWritesEachFeedFromItsSearchWithTheFooter()
	{
		XMLChannel channel = Channel(Dialogs.Env("PAAPI_SECRET"));
		Feed(channel, "red shoes", "Apparel").Template = 0;
		Feed(channel, "chess & go", "Toys").Template = 4;

		string log = Dialogs.Run(new FeedUpdateForm(new LicenseInfo(), Dialogs.ChannelNode(channel)), false);

		Assert.Equal(2, Dialogs.Count(log, string.Format(Resx.Text_GENERATED, Resx.Text_OK)));
		Assert.Contains(Resx.Text_COMPLETE, log);
		foreach (XMLFeed feed in channel.Feeds.Items)
		{
			Assert.True(feed.LastUpdateTimeStamp > 12345);
			XElement rss = XElement.Load(Dialogs.FeedFile(feed));
			Assert.Equal(feed.Title, rss.Element("channel").Element("title").Value);
			Assert.Equal("http://shop.example", rss.Element("channel").Element("link").Value);
			Assert.Contains("http://shop.example/feeds/" + feed.FileName + ".xml", rss.ToString());
			XElement[] items = rss.Descendants("item").ToArray();
			Assert.Equal(3, items.Length);
			foreach (XElement item in items)
			{
				Assert.StartsWith(feed.Keywords + " (" + feed.SearchIndex + ")", item.Element("title").Value);
				Assert.Contains("tag=Ralvanor", item.Element("link").Value);
				string description = item.Element("description").Value;
				// The footer writes & as &amp; and percent-encodes the keywords, so "chess & go"
				// becomes chess%20%26%20go.
				Assert.Contains("tag=Ralvanor&amp;keywords=" + EncodingHelper.UrlEncode(feed.Keywords) + "&amp;index=" + feed.SearchIndex, description);
				Assert.EndsWith(Resx.AnchorBottom + Resx.BrBr, description);
			}
		}
		Assert.StartsWith("<table>", XElement.Load(Dialogs.FeedFile(channel.Feeds.Items[0])).Descendants("description").Last().Value);
		Assert.StartsWith("<select", XElement.Load(Dialogs.FeedFile(channel.Feeds.Items[1])).Descendants("description").Last().Value);
	}

	[Fact]
	public void WrongSecretFailsAndKeepsTheLastUpdate()
	{
		XMLChannel channel = Channel("not the secret");
		XMLFeed feed = Feed(channel, "lamp", "Electronics");

		string log = Dialogs.Run(new FeedUpdateForm(new LicenseInfo(), Dialogs.ChannelNode(channel).Nodes[0]), false);

		// The refused request throws before the file is created, so FeedUpdate fails and keeps the
		// old time stamp.
		Assert.Contains(string.Format(Resx.Text_GENERATED, Resx.Text_FAIL), log);
		Assert.Equal(12345, feed.LastUpdateTimeStamp);
		Assert.False(File.Exists(Dialogs.FeedFile(feed)));
	}

	[Fact]
	public void CancelStopsAChannelRunBeforeItsNextFeed()
	{
		XMLChannel channel = Channel(Dialogs.Env("PAAPI_SECRET"));
		XMLFeed feed = Feed(channel, "lamp", "Electronics");

		string log = Dialogs.Run(new FeedUpdateForm(new LicenseInfo(), Dialogs.ChannelNode(channel)), true);

		// Cancel is pressed on the first tick, before any feed is generated.
		Assert.Equal(Resx.Text_CANCELED, log);
		Assert.False(File.Exists(Dialogs.FeedFile(feed)));
	}
}
