// Stand-in for ComponentFactory.Krypton.Toolkit, which no package registry here serves: plain
// Windows Forms controls with only the members that RSSWinApp calls, and no Krypton drawing.
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	public enum ButtonStyle { Standalone }
	public enum InputControlStyle { Standalone }
	public enum PaletteMode { Global }

	public class KryptonForm : Form
	{
	}

	public class KryptonButton : Button
	{
		private ButtonValues m_Values;

		public KryptonButton()
		{
			m_Values = new ButtonValues(this);
		}

		public ButtonStyle ButtonStyle { get; set; }
		public PaletteMode PaletteMode { get; set; }

		public ButtonValues Values
		{
			get { return m_Values; }
		}
	}

	/// <summary>
	/// Text and Image are the owning button's own, so Values.Text and Text show the same.
	/// </summary>
	public class ButtonValues
	{
		private ButtonBase m_Owner;
		private ButtonImageStates m_ImageStates = new ButtonImageStates();

		public ButtonValues(ButtonBase owner)
		{
			m_Owner = owner;
		}

		public string Text
		{
			get { return m_Owner.Text; }
			set { m_Owner.Text = value; }
		}

		public Image Image
		{
			get { return m_Owner.Image; }
			set { m_Owner.Image = value; }
		}

		public string ExtraText { get; set; }

		public ButtonImageStates ImageStates
		{
			get { return m_ImageStates; }
		}
	}

	public class ButtonImageStates
	{
		public Image ImageCheckedNormal { get; set; }
		public Image ImageCheckedPressed { get; set; }
		public Image ImageCheckedTracking { get; set; }
	}

	public class KryptonTextBox : TextBox
	{
		public InputControlStyle InputControlStyle { get; set; }
		public PaletteMode PaletteMode { get; set; }
	}

	public class KryptonRichTextBox : RichTextBox
	{
		public InputControlStyle InputControlStyle { get; set; }
		public PaletteMode PaletteMode { get; set; }
	}
}
