/*
 * Shows one XMLFeed in a WinForms PropertyGrid. FeedSettingsHost wraps the feed in a
 * FeedProperties object whose properties read and write the feed's fields directly, so grid edits
 * land on the feed with no separate apply step. Attributes on each property set its label, help
 * text, category, default and order. The nested converters supply drop-down lists: template names
 * mapped to indexes, a fixed extension list, and locales and search categories read from the
 * ServiceCatalog resource. The search category list depends on the feed's current Locale, so it is
 * rebuilt each time the grid asks for it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RSSWinApp;

public sealed class FeedSettingsHost
{
	private FeedProperties m_Properties = new FeedProperties();

	public FeedSettingsHost(XMLFeed feed)
	{
		m_Properties.SetFeed(feed);
	}

	public void BindToGrid(PropertyGrid grid)
	{
		grid.SelectedObject = m_Properties;
	}

	[TypeConverterAttribute(typeof(PropertyOrderConverter))]
	public sealed class FeedProperties
	{
		/// <summary>
		/// Static, so every FeedProperties instance and the nested converters share one feed:
		/// SetFeed from any host replaces it for all, and the converters read Locale from whichever
		/// feed was set last.
		/// </summary>
		private static XMLFeed m_XMLFeed = new XMLFeed();

		/// <summary>
		/// The leading tab characters are invisible in the grid but sort before letters, so
		/// categories with more tabs appear higher: General (four), then the three-tab and two-tab
		/// groups, then Task (none).
		/// </summary>
		[DescriptionAttribute("Title or the name of RSS.")]
		[DisplayNameAttribute("Title")]
		[CategoryAttribute("\t\t\t\tGeneral")]
		[PropertyOrder(0)]
		[DefaultValueAttribute("New Feed")]
		public string Name 
		{
			get { return m_XMLFeed.Title; }
			set { m_XMLFeed.Title = value; }
		}

		[CategoryAttribute("\t\t\t\tGeneral")]
		[DescriptionAttribute("Text that describes the RSS.")]
		[DisplayNameAttribute("Description")]
		[PropertyOrder(1)]
		public string Description 
		{
			get { return m_XMLFeed.Description; }
			set { m_XMLFeed.Description = value; }
		}

		[CategoryAttribute("\t\t\t\tGeneral")]
		[DescriptionAttribute("Filename of RSS use when upload to and call from the server.")]
		[DisplayNameAttribute("Filename")]
		[PropertyOrder(2)]
		public string FileName
		{
			get { return m_XMLFeed.FileName; }
			set { m_XMLFeed.FileName = value; }
		}

		[DescriptionAttribute("Default file extension added to filename while uploading or exporting.")]
		[DisplayNameAttribute("Default extension")]
		[DefaultValueAttribute("XML")]
		[CategoryAttribute("\t\t\t\tGeneral")]
		[TypeConverterAttribute(typeof(DefaultExtensionConverter))]
		[PropertyOrder(3)]
		public string DefaultExtension
		{
			get { return m_XMLFeed.DefaultExtension; }
			set { m_XMLFeed.DefaultExtension = value; }
		}

		/// <summary>
		/// The stored value is an index into TemplateConverter's names; the default 2 is shown as
		/// Excerpt.
		/// </summary>
		[TypeConverterAttribute(typeof(TemplateConverter))]
		[DefaultValueAttribute(2)]
		[DescriptionAttribute("A Standard layout that determines how RSS appear.")]
		[DisplayNameAttribute("Template")]
		[CategoryAttribute("\t\t\t\tGeneral")]
		[PropertyOrder(4)]
		public int Template
		{
			get { return m_XMLFeed.Template; }
			set { m_XMLFeed.Template = value; }
		}

		[TypeConverterAttribute(typeof(LocaleConverter))]
		[CategoryAttribute("\t\t\tAmazon Associates")]
		[DescriptionAttribute("The associated locale.")]
		[DisplayNameAttribute("Locale")]
		[DefaultValueAttribute("Amazon US")]
		[PropertyOrder(5)]
		public string Locale 
		{
			get { return m_XMLFeed.Locale; }
			set { m_XMLFeed.Locale = value; }
		}

		[CategoryAttribute("\t\t\tAmazon Associates")]
		[DescriptionAttribute("As known as Associate Id.")]
		[DisplayNameAttribute("Tracking Id")]
		[PropertyOrder(6)]
		public string TrackingId 
		{
			get { return m_XMLFeed.TrackingId; }
			set { m_XMLFeed.TrackingId = value; }
		}

		/// <summary>
		/// Its choices come from the catalog entry matching the current Locale, so changing Locale
		/// changes which values this list offers.
		/// </summary>
		[TypeConverterAttribute(typeof(SearchIndexConverter))]
		[DescriptionAttribute("A category of product to search.")]
		[DisplayNameAttribute("Category")]
		[DefaultValueAttribute("Apparel")]
		[CategoryAttribute("\t\tItem Lookup")]
		[PropertyOrder(7)]
		public string SearchIndex
		{
			get { return m_XMLFeed.SearchIndex; }
			set { m_XMLFeed.SearchIndex = value; }
		}

		[DescriptionAttribute("A word or phrase associated with a lookup product.")]
		[DisplayNameAttribute("Keywords")]
		[CategoryAttribute("\t\tItem Lookup")]
		[PropertyOrder(8)]
		public string Keywords
		{
			get { return m_XMLFeed.Keywords; }
			set { m_XMLFeed.Keywords = value; }
		}

		[DisplayNameAttribute("Last update")]
		[DescriptionAttribute("Latest date/time of update.")]
		[CategoryAttribute("Task")]
		[PropertyOrder(98)]
		public string LastUpdate
		{
			// Having no setter, the grid shows this read-only. The timestamp is seconds after the
			// origin built below, and ToLocalTime treats that unspecified-kind origin as UTC;
			// 3600, for example, is one hour after it, then shifted to the machine's offset and
			// printed with the offset hours after 'UTC', such as UTC+2. Zero or negative values
			// return null, leaving the cell empty.
			get 
			{
				double time = m_XMLFeed.LastUpdateTimeStamp;
				if (time > 0)
				{
					DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0);
					DateTime utcTime = origin.AddSeconds(time);
					DateTime localTime = utcTime.ToLocalTime();
					return localTime.ToString("yyyy MMMM dd HH:mm 'UTC'z");
				}
				else
				{
					return null;
				}
			}
		}

		[DisplayNameAttribute("Last upload")]
		[DescriptionAttribute("Latest date/time of upload.")]
		[CategoryAttribute("Task")]
		[PropertyOrder(99)]
		public string LastUpload
		{
			get 
			{
				// Same conversion as LastUpdate, applied to the upload timestamp.
				double time = m_XMLFeed.LastUploadTimeStamp;
				if (time > 0)
				{
					DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0);
					DateTime utcTime = origin.AddSeconds(time);
					DateTime localTime = utcTime.ToLocalTime();
					return localTime.ToString("yyyy MMMM dd HH:mm 'UTC'z");
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Called from the host constructor; because the field is static, the most recent call
		/// decides which feed every FeedProperties instance edits.
		/// </summary>
		public void SetFeed(XMLFeed feed)
		{
			m_XMLFeed = feed;
		}

		/// <summary>
		/// Maps the integer Template value to one of five names for display and back; the array
		/// order defines the stored numbers, so reordering or inserting names changes what existing
		/// saved indexes mean.
		/// </summary>
		internal sealed class TemplateConverter : TypeConverter
		{
			private string[] stringValues = {"Horizontal",
											   "Vertical",
											   "Excerpt",
											   "Navigation",
											   "Drop-down"};

			public TemplateConverter()
			{
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
			{
				if (sourceType == typeof(string)) 
				{
					return true;
				}
				else
				{
					return base.CanConvertFrom(context, sourceType);
				}
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
			{
				if (destinationType == typeof(string)) 
				{
					return true;
				}
				else
				{
					return base.CanConvertTo(context, destinationType);
				}
			}

			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) 
			{
				if (value.GetType() == typeof(string)) 
				{
					int index = 0;
					foreach (string item in this.stringValues)
					{
						// Matching is case-insensitive and returns the position, so typing
						// 'vertical' yields 1; text matching no name throws.
						if (((string)value).ToLower().CompareTo(item.ToLower()) == 0)
						{
							return index;
						}
						index++;
					}
					throw new Exception("Cannot convert '" + (string)value + "'.");
				}
				return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
			{
				if (destinationType == typeof(string)) 
				{
					// Casts the value straight to an index, so only 0 to 4 have names; 2 returns
					// Excerpt.
					return this.stringValues[(int)value];
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
			{
				return true;
			}
		
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
			{
				// Offers the five indexes as the drop-down; each is shown through ConvertTo as its
				// name.
				int[] values = new int[] {0,1,2,3,4};
				return new StandardValuesCollection(values);
			}
		}

		internal sealed class SearchIndexConverter : StringConverter
		{
			public SearchIndexConverter()
			{
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
				return true;
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
			{
				return true;
			}

			/// <summary>
			/// Builds a fresh catalog on each call, so the embedded resource is read again every
			/// time the grid asks for standard values.
			/// </summary>
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				ServiceCatalog catalog = new ServiceCatalog();
				System.Collections.ArrayList searchIndexCollection = new System.Collections.ArrayList();

				for (int i = 0; i < catalog.GetServices().Services.Length; i++)
				{
					Service service = catalog.GetServices().Services[i];
					// Takes the first service whose Locale equals the feed's Locale and stops; if
					// none matches, the list is empty, and since the list is exclusive no category
					// can then be picked from it.
					if (service.Locale.CompareTo(m_XMLFeed.Locale) == 0)
					{
						foreach (string searchIndex in service.SearchIndexes)
						{
							searchIndexCollection.Add(searchIndex);
						}
						break;
					}
				}
				return new StandardValuesCollection(searchIndexCollection.ToArray());
			}
		}

		internal sealed class LocaleConverter : StringConverter
		{
			public LocaleConverter()
			{
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
				return true;
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
			{
				return true;
			}

			/// <summary>
			/// Lists each service's Locale in resource order, with duplicates kept as they appear.
			/// </summary>
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				ServiceCatalog catalog = new ServiceCatalog();
				System.Collections.ArrayList localeCollection = new System.Collections.ArrayList();
				for (int i = 0; i < catalog.GetServices().Services.Length; i++)
				{
					Service service = catalog.GetServices().Services[i];
					localeCollection.Add(service.Locale);
				}
				return new StandardValuesCollection(localeCollection.ToArray());
			}
		}

		internal sealed class DefaultExtensionConverter : StringConverter
		{
			public DefaultExtensionConverter()
			{
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
				return true;
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
			{
				return true;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				ServiceCatalog catalog = new ServiceCatalog();
				System.Collections.ArrayList searchIndexCollection = new System.Collections.ArrayList();

				for (int i = 0; i < catalog.GetServices().Services.Length; i++)
				{
					Service service = catalog.GetServices().Services[i];
					if (service.Locale.CompareTo(m_XMLFeed.Locale) == 0)
					{
						foreach (string searchIndex in service.SearchIndexes)
						{
							searchIndexCollection.Add(searchIndex);
						}
						break;
					}
				}
				// The drop-down offers exactly these three extensions, and exclusivity makes the
				// grid show it as a list-only choice.
				string[] values = new string[] {"PDF", "XLS", "XML"};
				return new StandardValuesCollection(values);
			}
		}
	}
}
