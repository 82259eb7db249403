/*
 * Uploads feed files through UploadForm to an FTP server on the loopback address, whose port,
 * user, password and root folder come from environment values. It then checks the log, the files
 * in the server's folder and each feed's upload time stamp. Channel builds the connection
 * settings, Feed writes a local feed file and removes any remote copy, and Remote maps a name to
 * its path on the server's disk.
 */
using System.IO;
using RSSWinApp;
using Xunit;

/// <summary>
/// UploadForm with LicenseInfo against the loopback FTP server.
/// </summary>
public class UploadTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every one.
	/// </summary>
	public UploadTests()
	{
		new ChannelStore();
	}

	private static XMLChannel Channel(string password, string folder, bool passive)
	{
		XMLChannel channel = new XMLChannel();
		channel.Ftp.Address = "127.0.0.1";
		channel.Ftp.Port = int.Parse(Dialogs.Env("FTP_PORT"));
		channel.Ftp.User = Dialogs.Env("FTP_USER");
		// The channel holds the password encoded, so the plain test value is encoded here.
		channel.Ftp.Password = EncodingHelper.EncodeNibbleBase64(password);
		channel.Ftp.Folder = folder;
		channel.Ftp.Passive = passive;
		return channel;
	}

	/// <summary>
	/// A feed whose file FeedUpdate has written; none is on the server yet.
	/// </summary>
	private static XMLFeed Feed(XMLChannel channel, string fileName)
	{
		XMLFeed feed = channel.Feeds.Add();
		feed.FileName = fileName;
		File.WriteAllText(Dialogs.FeedFile(feed), "<rss>" + fileName + "</rss>");
		// Deleting the remote copy keeps a file left by an earlier run from passing the checks.
		File.Delete(Remote(fileName + ".xml"));
		return feed;
	}

	private static string Remote(string name)
	{
		return Path.Combine(Dialogs.Env("FTP_ROOT"), "feeds", name);
	}

	[Fact]
	public void ChannelUploadPutsEachFeedInTheFolder()
	{
		XMLChannel channel = Channel(Dialogs.Env("FTP_PASSWORD"), "feeds", true);
		Feed(channel, "shoes");
		Feed(channel, "toys");

		string log = Dialogs.Run(new UploadForm(new LicenseInfo(), Dialogs.ChannelNode(channel), string.Empty), false);

		Assert.Equal(2, Dialogs.Count(log, string.Format(Resx.Text_UPLOADING, Resx.Text_SUCCEED)));
		// 226 is the FTP reply for a finished transfer, so one is expected per feed.
		Assert.Equal(2, Dialogs.Count(log, "226 "));
		foreach (XMLFeed feed in channel.Feeds.Items)
		{
			Assert.Equal("<rss>" + feed.FileName + "</rss>", File.ReadAllText(Remote(feed.FileName + ".xml")));
			Assert.True(feed.LastUploadTimeStamp > 0);
		}
	}

	[Fact]
	public void ActiveModeUploadsOneFeedWithTheGivenExtension()
	{
		XMLChannel channel = Channel(Dialogs.Env("FTP_PASSWORD"), "feeds", false);
		XMLFeed feed = Feed(channel, "lamps");
		// Feed removes only the .xml copy, and the RSS extension is expected on the server in
		// lower case.
		File.Delete(Remote("lamps.rss"));

		string log = Dialogs.Run(new UploadForm(new LicenseInfo(), Dialogs.ChannelNode(channel).Nodes[0], "RSS"), false);

		Assert.Contains(string.Format(Resx.Text_UPLOAD, "lamps", "rss"), log);
		Assert.True(File.Exists(Remote("lamps.rss")));
		Assert.True(feed.LastUploadTimeStamp > 0);
	}

	[Fact]
	public void RefusedLoginOrMissingFolderUploadsNothing()
	{
		XMLChannel refused = Channel("wrong", "feeds", true);
		XMLFeed feed = Feed(refused, "refused");
		string log = Dialogs.Run(new UploadForm(new LicenseInfo(), Dialogs.ChannelNode(refused), string.Empty), false);
		Assert.Contains("530 ", log);
		// After a 530 login refusal, no upload message may appear and the time stamp must stay
		// zero.
		Assert.DoesNotContain(Resx.Text_UPLOAD.Substring(0, 9), log);
		Assert.Equal(0, feed.LastUploadTimeStamp);

		XMLChannel lost = Channel(Dialogs.Env("FTP_PASSWORD"), "nowhere", true);
		Feed(lost, "lost");
		log = Dialogs.Run(new UploadForm(new LicenseInfo(), Dialogs.ChannelNode(lost), string.Empty), false);
		Assert.Contains("550 ", log);
		Assert.DoesNotContain(Resx.Text_UPLOAD.Substring(0, 9), log);
		Assert.False(File.Exists(Remote("lost.xml")));
	}

	[Fact]
	public void CancelledChannelUploadClosesTheSessionOnce()
	{
		XMLChannel channel = Channel(Dialogs.Env("FTP_PASSWORD"), "feeds", true);
		Feed(channel, "cancelled");
		Feed(channel, "stopped");

		string log = Dialogs.Run(new UploadForm(new LicenseInfo(), Dialogs.ChannelNode(channel), string.Empty), true);

		Assert.Contains(Resx.Text_CANCELED, log);
		Assert.DoesNotContain(Resx.Text_UPLOAD.Substring(0, 9), log);
		// The cancelled run must still close the session, and exactly once.
		Assert.Equal(1, Dialogs.Count(log, Resx.Text_UNBIND));
		Assert.Equal(1, Dialogs.Count(log, Resx.Text_UNBINDINGSERVER));
	}
}
