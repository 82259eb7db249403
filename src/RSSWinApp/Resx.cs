namespace RSSWinApp
{
	/// <summary>
	/// Texts of FeedUpdateForm and UploadForm. Log texts end their own line, since SetText adds no
	/// newline.
	/// </summary>
	public sealed class Resx
	{
		public const string Text_CANCEL = "Cancel";
		public const string Text_CLOSE = "Close";
		public const string Text_GENERATING = "Generating \"{0}\"...\n";
		public const string Text_GENERATED = "Generated: {0}\n";
		public const string Text_OK = "OK";
		public const string Text_FAIL = "FAIL";
		public const string Text_CANCELED = "Canceled.\n";
		public const string Text_ERROR = "Error: {0}\n";
		public const string Text_COMPLETE = "Complete.\n";
		public const string Text_BINDING = "Opening the FTP session...\n";
		public const string Text_FAILBINDING = "The FTP session could not be opened.\n";
		public const string Text_CONNECT = "Connecting to the FTP server...\n";
		public const string Text_UPLOAD = "Uploading {0}.{1}...\n";
		public const string Text_UPLOADING = "Upload {0}.\n";
		public const string Text_SUCCEED = "succeeded";
		public const string Text_FAILED = "failed";
		public const string Text_UNBIND = "Disconnected.\n";
		public const string Text_UNBINDINGSERVER = "FTP session closed.\n";
		public const string Text_ERRORCONNECTION = "Connection error: {0}\n";

		// The feed's footer: FormBottom + domain + FormTop + CopyRight + AnchorBottom is the link to
		// the store's search, AmazonTop + domain + AmazonBottom opens the link to the store around
		// the signature of the cross reference, HttpPrefix + domain + DomainToRef + CopyRight.
		// CopyRightFormat takes the tracking id, the keywords, the category, the time stamp and
		// CopyRightTail; SubFindDomain is escaped as SubWithDomain for the HTML.
		public const string CopyRightFormat = "tag={0}&keywords={1}&index={2}&time={3}\">{4}";
		public const string CopyRightTail = "Search the store";
		public const string SubFindDomain = "&";
		public const string SubWithDomain = "&amp;";
		public const string HttpPrefix = "http://www.";
		public const string DomainToRef = "/s?";
		public const string FormBottom = "<a href=\"http://www.";
		public const string FormTop = "/s?";
		public const string AnchorBottom = "</a>";
		public const string AmazonTop = " at <a href=\"http://www.";
		public const string AmazonBottom = "/\">";
		public const string BrBr = "<br /><br />";
		public const string CrossRefAs = "RSSWinApp";
	}
}
