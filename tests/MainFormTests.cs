/*
 * Runs MainForm through toolbar commands and grid edits, then closes it and builds new forms to
 * check that channels, feeds and removals survive a restart through History.xml in the project
 * folder. The helpers find controls by type and toolbar items by text, so each must be unique on
 * the form.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RSSWinApp;
using Xunit;

public class MainFormTests
{
	private static string History = UtilMethods.GetProjectFolder() + @"\History.xml";

	private static void Click(Form form, string text)
	{
		form.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
	}

	private static TreeView Tree(Form form)
	{
		return form.Controls.OfType<TreeView>().Single();
	}

	/// <summary>
	/// An edit in the grid, as PropertyGrid makes it.
	/// </summary>
	private static void Edit(Form form, string property, object value)
	{
		PropertyGrid grid = form.Controls.OfType<PropertyGrid>().Single();
		TypeDescriptor.GetProperties(grid.SelectedObject)[property].SetValue(grid.SelectedObject, value);
		// Setting the value through its descriptor does not raise the grid's event, so the form's
		// private handler is invoked by reflection with null event arguments.
		typeof(MainForm).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { grid, null });
	}

	[Fact]
	public void CommandsAndEditsAreThereAfterARestart()
	{
		new ChannelStore();
		File.Delete(History);
		MainForm form = new MainForm();
		form.Show();
		Click(form, "New channel");
		Edit(form, "Name", "Shop");
		Click(form, "New feed");
		Click(form, "New feed");
		Edit(form, "Name", "Shoes");
		Assert.Equal("Shoes", Tree(form).SelectedNode.Text);
		// The second feed was renamed Shoes, so selecting and removing the first feed leaves Shoes
		// as the only feed.
		Tree(form).SelectedNode = Tree(form).Nodes[0].Nodes[0];
		Click(form, "Remove");
		form.Close();
		Assert.Contains("<Title>Shoes</Title>", File.ReadAllText(History));

		// a template beside the saved channels keeps them, and the start still works
		string template = UtilMethods.GetProjectFolder() + @"\History.template.xml";
		File.WriteAllText(template, "<Channels />");
		// The template is deleted in finally, so a failing constructor leaves no file behind for
		// later runs.
		try { form = new MainForm(); } finally { File.Delete(template); }
		form.Show();
		TreeNode channel = Tree(form).Nodes.Cast<TreeNode>().Single();
		Assert.Equal("Shop", channel.Text);
		Assert.Equal("Shoes", channel.Nodes.Cast<TreeNode>().Single().Text);
		string generated = Dialogs.FeedFile((XMLFeed)channel.Nodes[0].Tag);
		File.WriteAllText(generated, "<rss />");
		Tree(form).SelectedNode = channel.Nodes[0];
		Click(form, "Remove all feeds");
		Assert.Empty(channel.Nodes);
		// Remove all feeds also deletes each feed's generated file.
		Assert.False(File.Exists(generated));
		Click(form, "Remove");
		Assert.Empty(Tree(form).Nodes);
		form.Close();

		form = new MainForm();
		Assert.Empty(Tree(form).Nodes);
		Assert.DoesNotContain("<Channel>", File.ReadAllText(History));
		form.Dispose();
	}
}
