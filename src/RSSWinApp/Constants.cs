namespace RSSWinApp
{
	/// <summary>
	/// Defaults of a new feed, the same as FeedSettingsHost's DefaultValue attributes and
	/// XMLChannel's defaults.
	/// </summary>
	public sealed class Constants
	{
		public const string DefaultFeedTitle = "New Feed";
		public const string DefaultExtension = "XML";
		public const string DefaultLocale = "Amazon US";
		public const string DefaultTrackingId = "Ralvanor";
	}
}
