namespace RSSWinApp
{
	public sealed class UtilMethods
	{
		/// <summary>
		/// The data folder that ChannelStore creates beside the executable; it holds History.xml
		/// and each feed's "&lt;Guid&gt;.xml".
		/// </summary>
		public static string GetProjectFolder()
		{
			return EncodingHelper.GetExecutableDirectory() + @"\EvriRa Feed Manager";
		}
	}
}
