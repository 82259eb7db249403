using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RSSWinApp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds channels and their tree as MainForm does, and runs the log dialogs as a user would.
/// </summary>
static class Dialogs
{
	public static string Env(string name)
	{
		return Environment.GetEnvironmentVariable(name);
	}

	public static string FeedFile(XMLFeed feed)
	{
		return UtilMethods.GetProjectFolder() + @"\" + feed.Guid + ".xml";
	}

	/// <summary>
	/// A channel node (level 0) with a feed node (level 1) per feed.
	/// </summary>
	public static TreeNode ChannelNode(XMLChannel channel)
	{
		TreeView tree = new TreeView();
		TreeNode node = tree.Nodes.Add(channel.Name);
		node.Tag = channel;
		foreach (XMLFeed feed in channel.Feeds.Items)
			node.Nodes.Add(feed.Title).Tag = feed;
		return node;
	}

	/// <summary>
	/// Shows FeedUpdateForm or UploadForm, presses Cancel at once if asked, presses Close when the
	/// work is done, and returns the log.
	/// </summary>
	public static string Run(Form form, bool cancel)
	{
		Button button = form.Controls.OfType<Button>().Single();
		Timer timer = new Timer();
		timer.Interval = 100;
		timer.Tick += delegate
		{
			if (cancel || button.Text == Resx.Text_CLOSE)
				button.PerformClick();
			cancel = false;
		};
		form.Shown += delegate { timer.Start(); };
		form.ShowDialog();
		timer.Stop();
		return form.Controls.OfType<RichTextBox>().Single().Text;
	}

	public static int Count(string text, string part)
	{
		return text.Split(new string[] { part }, StringSplitOptions.None).Length - 1;
	}
}
