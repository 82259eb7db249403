/*
 * Restyles a standard PropertyGrid from the Krypton global palette. The constructor subscribes to
 * the current palette's PalettePaint event and to KryptonManager.GlobalPaletteChanged.
 * UpdateControls copies palette colors into the grid's help, line and category colors. Each
 * palette change moves the PalettePaint subscription to the new palette, then recolors and
 * repaints.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ComponentFactory.Krypton.Toolkit;

[ToolboxBitmap(typeof(PropertyGrid))]
public sealed class KryptonPropertyGrid : PropertyGrid
{
    /// <summary>
    /// Palette whose PalettePaint event is currently subscribed, kept so that the same instance can
    /// be unsubscribed on change or dispose.
    /// </summary>
    private IPalette  m_Palette = null;

    public KryptonPropertyGrid()
    {
        this.SetStyle(ControlStyles.UserPaint, true);
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        this.UpdateStyles();
        m_Palette                             = KryptonManager.CurrentGlobalPalette;
        if (m_Palette != null)
        {
            m_Palette.PalettePaint    += new EventHandler<PaletteLayoutEventArgs>(OnPalettePaint);
        }
        // GlobalPaletteChanged is reached through the type, so it is a static event; Dispose must
        // remove this handler or the manager keeps the control reachable.
        KryptonManager.GlobalPaletteChanged   += new System.EventHandler(OnGlobalPaletteChange);
        UpdateControls();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing == true)
        {
            if (m_Palette != null)
            {
                // Removing with a new delegate works because delegate equality compares target and
                // method.
                m_Palette.PalettePaint  -= new EventHandler<PaletteLayoutEventArgs>(OnPalettePaint);
                m_Palette               = null;
            }
            KryptonManager.GlobalPaletteChanged   -= new System.EventHandler(OnGlobalPaletteChange);
        }
        base.Dispose(disposing);
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
        base.OnPaint(pe);
    }

    private void UpdateControls()
    {
        this.ToolStripRenderer    = ToolStripManager.Renderer;
        HelpBackColor             = ((ProfessionalColorTable)m_Palette.ColorTable).MenuStripGradientBegin;
        HelpForeColor             = m_Palette.ColorTable.StatusStripText;
        LineColor                 = ((ProfessionalColorTable)m_Palette.ColorTable).ToolStripGradientMiddle;
        CategoryForeColor         = m_Palette.ColorTable.StatusStripText;
    }

    private void OnGlobalPaletteChange(object sender, System.EventArgs e)
    {
        // if current palette defined
        if (m_Palette != null)
        {
            // remove handlers
            m_Palette.PalettePaint    -= new EventHandler<PaletteLayoutEventArgs>(this.OnPalettePaint);
        }
        // update to current global palette
        m_Palette   = KryptonManager.CurrentGlobalPalette;
        // if current palette
        if (m_Palette != null)
        {
            // add handler
            m_Palette.PalettePaint    += new EventHandler<PaletteLayoutEventArgs>(this.OnPalettePaint);
            // update controls to new palette
            UpdateControls();
        }
        // force redraw
        Invalidate();
    }
    /// <summary>
    /// Any repaint of the palette also invalidates the grid, so it redraws with the current colors.
    /// </summary>
    private void OnPalettePaint(object sender, PaletteLayoutEventArgs e) { Invalidate(); }
}
