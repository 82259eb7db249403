/*
 * Exposes one channel's settings for editing in a Windows Forms PropertyGrid. SettingsEditor
 * builds a ChannelSettings, points it at the given channel and hands it to the grid as the
 * selected object. Every property of ChannelSettings reads and writes the channel or its Ftp part
 * directly. Two secret values are kept in the channel in encoded form and are decoded for display.
 * Two nested converters supply a locale drop-down and an Enable/Disable view of the passive-mode
 * flag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using RSSWinApp;

public sealed class SettingsEditor
{
    /// <summary>
    /// Created once per editor and re-pointed by the constructor, so BindToGrid shows whichever
    /// channel the constructor received.
    /// </summary>
    private ChannelSettings config = new ChannelSettings();

    public SettingsEditor(XMLChannel channel)
    {
        config.LoadChannel(channel);
    }

    /// <summary>
    /// Each grid edit is written through the ChannelSettings setters into the channel right away,
    /// with no separate save step.
    /// </summary>
    public void BindToGrid(PropertyGrid grid)
    {
        grid.SelectedObject = config;
    }


    /// <summary>
    /// Categories are ordered by leading tabs: a tab sorts before letters, so "\t\tGeneral" comes
    /// before "\tAmazon Associates", which comes before "FTP". PropertyOrder numbers run 0 to 12
    /// across the properties.
    /// </summary>
    [TypeConverter(typeof (PropertyOrderConverter))]
    public sealed class ChannelSettings
    {
        /// <summary>
        /// Each ChannelSettings instance reads and writes its own channel, which LoadChannel
        /// replaces. The initial XMLChannel is used only until LoadChannel runs.
        /// </summary>
        private XMLChannel channel = new XMLChannel();

        [PropertyOrder(0)]
        [DefaultValue("New Channel")]
        [DisplayName("Name")]
        [Description("Name of channel.")]
        [Category("\t\tGeneral")]
        public string Name
        {
            get { return channel.Name; }
            set { channel.Name = value; }
        }

        [DisplayName("URL")]
        [PropertyOrder(1)]
        [Description("Website URL, must preceded by http:// or https://" + "\n" + "(e.g. http://www.sample.example).")]
        [Category("\t\tGeneral")]
        public string Url
        {
            get { return channel.Url; }
            set { channel.Url = value; }
        }

        [PropertyOrder(2)]
        [DisplayName("Feed URL")]
        [Description("URL of RSS Feeds, must preceded by http:// or https://" + "\n" + "(e.g. http://www.sample.example/feeds).")]
        [Category("\t\tGeneral")]
        public string FeedUrl
        {
            get { return channel.FeedUrl; }
            set { channel.FeedUrl = value; }
        }

        [DisplayName("Access Key Id")]
        [Description("A unique identifier use when call the Product Advertising API.")]
        [Category("\tAmazon Associates")]
        [PropertyOrder(3)]
        public string AccessId
        {
            get { return channel.AccessId; }
            set { channel.AccessId = value; }
        }

        [DisplayName("Secret Key Id")]
        [PasswordPropertyText(true)]
        [Description("A secret identifier use to authenticate requests to the Product Advertising API.")]
        [PropertyOrder(4)]
        [Category("\tAmazon Associates")]
        public string SecretId
        {
            // The channel holds the encoded form. The getter decodes it so the grid works with
            // plain text, and the setter encodes every edit before storing it.
            // PasswordPropertyText masks the shown value.
            get { return EncodingHelper.DecodeNibbleBase64(channel.SecretId); }
            set { channel.SecretId = EncodingHelper.EncodeNibbleBase64(value); }
        }

        [TypeConverter(typeof (LocaleConverter))]
        [PropertyOrder(5)]
        [DisplayName("Locale")]
        [Description("The associated locale.")]
        [Category("\tAmazon Associates")]
        [DefaultValue("Amazon US")]
        public string Locale
        {
            get { return channel.Locale; }
            set { channel.Locale = value; }
        }

        [DisplayName("Tracking Id")]
        [Description("As known as Associate Id.")]
        [PropertyOrder(6)]
        [Category("\tAmazon Associates")]
        public string TrackingId
        {
            get { return channel.TrackingId; }
            set { channel.TrackingId = value; }
        }

        [DisplayName("Server")]
        [Description("Host name or IP address of FTP Server" + "\n" + "(e.g. ftp.sample.example, 203.0.113.10).")]
        [PropertyOrder(7)]
        [Category("FTP")]
        public string Address
        {
            get { return channel.Ftp.Address; }
            set { channel.Ftp.Address = value; }
        }

        /// <summary>
        /// The grid compares the value against DefaultValue(21): other ports are shown in bold, and
        /// a reset sets the port back to 21.
        /// </summary>
        [PropertyOrder(8)]
        [Category("FTP")]
        [DefaultValue(21)]
        [DisplayName("Port")]
        [Description("Service port number, normally 21.")]
        public int Port
        {
            get { return channel.Ftp.Port; }
            set { channel.Ftp.Port = value; }
        }

        [Description("Some of FTP services were configured to use Passive mode transportation.")]
        [PropertyOrder(9)]
        [TypeConverter(typeof (PassiveModeConverter))]
        [DisplayName("Passive mode")]
        [Category("FTP")]
        public bool Passive
        {
            get { return channel.Ftp.Passive; }
            set { channel.Ftp.Passive = value; }
        }

        [PropertyOrder(10)]
        [Category("FTP")]
        [DisplayName("User")]
        [Description("FTP username.")]
        public string User
        {
            get { return channel.Ftp.User; }
            set { channel.Ftp.User = value; }
        }

        [DisplayName("Password")]
        [PasswordPropertyText(true)]
        [Category("FTP")]
        [PropertyOrder(11)]
        [Description("FTP password.")]
        public string Password
        {
            // Same encode-on-set and decode-on-get scheme as SecretId, applied to the FTP
            // password.
            get { return EncodingHelper.DecodeNibbleBase64(channel.Ftp.Password); }
            set { channel.Ftp.Password = EncodingHelper.EncodeNibbleBase64(value); }
        }

        [PropertyOrder(12)]
        [Category("FTP")]
        [DisplayName("Upload folder")]
        [Description("A directory on FTP server use to store RSS Feeds.")]
        public string Folder
        {
            get { return channel.Ftp.Folder; }
            set { channel.Ftp.Folder = value; }
        }

        #region Local

        /// <summary>
        /// Replaces the channel reference that every property reads and writes. It must run before
        /// the grid is bound, or edits go to the initial channel.
        /// </summary>
        public void LoadChannel(XMLChannel chan)
        {
            channel = chan;
        }

        #endregion

        #region Nested type: LocaleConverter

        /// <summary>
        /// Turns Locale into a drop-down. Because the list is exclusive, only listed locales can be
        /// chosen, and free text is not accepted.
        /// </summary>
        internal sealed class LocaleConverter : StringConverter
        {
            #region "Constructors"

            public LocaleConverter()
            {
            }

            #endregion

            #region "Overrides"

            public override bool GetStandardValuesSupported(ITypeDescriptorContext cont)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext cont)
            {
                return true;
            }

            /// <summary>
            /// A new ServiceCatalog is queried on every call, so the list reflects the current
            /// catalog each time the drop-down opens. If the catalog has no services, the list is
            /// empty.
            /// </summary>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext cont)
            {
                ArrayList names = new ArrayList();
                foreach (Service service in new ServiceCatalog().GetServices().Services)
                    names.Add(service.Locale);
                return new StandardValuesCollection(names.ToArray());
            }

            #endregion
        }

        #endregion

        #region Nested type: PassiveModeConverter

        /// <summary>
        /// Shows the bool Passive as "Enable" or "Disable" and parses those words back.
        /// </summary>
        internal sealed class PassiveModeConverter : TypeConverter
        {
            #region "Constructors"

            public PassiveModeConverter()
            {
            }

            #endregion

            #region "Overrides"

            public override bool CanConvertFrom(ITypeDescriptorContext cont, Type type)
            {
                if (type == typeof (string))
                    return true;

                return base.CanConvertFrom(cont, type);
            }

            public override bool CanConvertTo(ITypeDescriptorContext cont, Type type)
            {
                if (type == typeof (string))
                    return true;

                return base.CanConvertTo(cont, type);
            }

            /// <summary>
            /// Matching ignores case through ToLower, so "ENABLE" gives true and "disable" gives
            /// false. Any other string throws, and the grid reports it as an invalid value.
            /// Non-string input goes to the base converter.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext cont, System.Globalization.CultureInfo culture, object value)
            {
                if (value.GetType() == typeof (string))
                    if (((string) value).ToLower() == "enable")
                        return true;
                    else if (((string) value).ToLower() == "disable")
                        return false;
                    else throw new Exception("Incorrect value");

                return base.ConvertFrom(cont, culture, value);
            }

            /// <summary>
            /// Turns a bool into its label: true gives "Enable" and false gives "Disable". Other
            /// target types are left to the base class.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext cont, System.Globalization.CultureInfo culture, object value, Type type)
            {
                if (type == typeof (string))
                {
                    if ((bool) value) return "Enable";

                    return "Disable";
                }
                return base.ConvertTo(cont, culture, value, type);
            }

            /// <summary>
            /// The exclusive flag is not overridden, so the base class leaves the list
            /// non-exclusive. Typed text is therefore allowed and is parsed by ConvertFrom.
            /// </summary>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext cont)
            {
                return true;
            }

            /// <summary>
            /// The grid shows these two bools through ConvertTo, so the drop-down reads Enable and
            /// Disable.
            /// </summary>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext cont)
            {
                bool[] values = {true, false};
                return new StandardValuesCollection(values);
            }

            #endregion
        }

        #endregion
    }
}
