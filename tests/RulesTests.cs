/*
 * Reads the property grid's metadata through TypeDescriptor to check the order of the feed
 * properties, the locale and search-index lists offered by the channel and feed grids, the name
 * converters, and how secrets are kept encoded in the channel while shown decoded.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RSSWinApp;
using Xunit;

/// <summary>
/// The grid's rules: property order, the catalog's lists, the converters and the secrets.
/// </summary>
public class RulesTests
{
	private static TypeConverter Converter(object settings, string property)
	{
		return TypeDescriptor.GetProperties(settings)[property].Converter;
	}

	[Fact]
	public void FeedPropertiesComeInTheirPropertyOrder()
	{
		XMLFeed feed = new XMLFeed();
		// Constructing the host ties feed to FeedProperties objects created afterwards, so later
		// Locale changes on feed alter the SearchIndex list.
		new FeedSettingsHost(feed);
		object properties = new FeedSettingsHost.FeedProperties();
		// The names come from the type converter, which PropertyGrid uses for its rows, so this is
		// the order the grid shows.
		string[] names = TypeDescriptor.GetConverter(properties).GetProperties(properties).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
		Assert.Equal(new string[] { "Name", "Description", "FileName", "DefaultExtension", "Template", "Locale", "TrackingId",
			"SearchIndex", "Keywords", "LastUpdate", "LastUpload" }, names);
	}

	[Fact]
	public void GridsListTheCatalogsLocalesAndTheCategoriesOfTheChosenOne()
	{
		SettingsEditor.ChannelSettings channel = new SettingsEditor.ChannelSettings();
		object[] locales = Converter(channel, "Locale").GetStandardValues().Cast<object>().ToArray();
		Assert.Equal("Amazon US", locales[0]);
		Assert.Contains("Amazon UK", locales);

		XMLFeed feed = new XMLFeed();
		new FeedSettingsHost(feed);
		FeedSettingsHost.FeedProperties properties = new FeedSettingsHost.FeedProperties();
		Assert.Equal(locales, Converter(properties, "Locale").GetStandardValues().Cast<object>().ToArray());
		Assert.Contains("Apparel", Converter(properties, "SearchIndex").GetStandardValues().Cast<object>());
		feed.Locale = "Amazon FR";
		object[] french = Converter(properties, "SearchIndex").GetStandardValues().Cast<object>().ToArray();
		Assert.DoesNotContain("Apparel", french);
		Assert.Contains("Books", french);
		// An unknown locale gives an empty list rather than an exception.
		feed.Locale = "Nowhere";
		Assert.Empty(Converter(properties, "SearchIndex").GetStandardValues());
	}

	[Fact]
	public void ConvertersTakeKnownNamesInAnyCaseAndRefuseOthers()
	{
		FeedSettingsHost.FeedProperties feed = new FeedSettingsHost.FeedProperties();
		TypeConverter template = Converter(feed, "Template");
		// EXCERPT is matched without regard to case and yields 2, and 4 converts back to
		// Drop-down.
		Assert.Equal(2, template.ConvertFrom("EXCERPT"));
		Assert.Equal("Drop-down", template.ConvertTo(4, typeof(string)));
		// Assert.Throws matches the exact type, so unknown names must raise a plain Exception, not
		// a subclass.
		Assert.Throws<Exception>(() => template.ConvertFrom("Grid"));

		TypeConverter passive = Converter(new SettingsEditor.ChannelSettings(), "Passive");
		Assert.Equal(true, passive.ConvertFrom("enable"));
		Assert.Equal(false, passive.ConvertFrom("DISABLE"));
		Assert.Equal("Enable", passive.ConvertTo(true, typeof(string)));
		Assert.Throws<Exception>(() => passive.ConvertFrom("on"));
	}

	[Fact]
	public void SecretsAreKeptEncodedAndShownDecoded()
	{
		XMLChannel channel = new XMLChannel();
		PropertyGrid grid = new PropertyGrid();
		new SettingsEditor(channel).BindToGrid(grid);
		SettingsEditor.ChannelSettings settings = (SettingsEditor.ChannelSettings)grid.SelectedObject;
		settings.SecretId = "s3cret key/+";
		settings.Password = "";
		// The setter stores an encoded form in the channel while the getter decodes it; an empty
		// password stays empty on both sides.
		Assert.NotEqual("s3cret key/+", channel.SecretId);
		Assert.Equal("s3cret key/+", settings.SecretId);
		Assert.Equal("", channel.Ftp.Password);
		Assert.Equal("", settings.Password);
	}
}
