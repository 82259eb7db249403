// Stand-in for ComponentFactory.Krypton.Toolkit, which no package registry here serves: one global
// palette whose colours are the system's professional colour table, never changed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	public class PaletteLayoutEventArgs : EventArgs
	{
	}

	public interface IPalette
	{
		event EventHandler<PaletteLayoutEventArgs> PalettePaint;
		KryptonColorTable ColorTable { get; }
	}

	public class KryptonColorTable : ProfessionalColorTable
	{
		// Readable as text on the control colour, and as a band behind black text, which is how
		// Mono's PropertyGrid paints its CategoryForeColor.
		public virtual Color StatusStripText
		{
			get { return SystemColors.ControlDark; }
		}
	}

	public class PaletteProfessionalSystem : IPalette
	{
		private KryptonColorTable m_ColorTable = new KryptonColorTable();

		// Nothing here repaints, so the event is never raised.
		public event EventHandler<PaletteLayoutEventArgs> PalettePaint { add { } remove { } }

		public KryptonColorTable ColorTable
		{
			get { return m_ColorTable; }
		}
	}

	public static class KryptonManager
	{
		private static IPalette s_Palette = new PaletteProfessionalSystem();

		// The palette never changes, so the event is never raised.
		public static event EventHandler GlobalPaletteChanged { add { } remove { } }

		public static IPalette CurrentGlobalPalette
		{
			get { return s_Palette; }
		}
	}
}
