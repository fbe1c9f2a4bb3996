/*
 * Menu and toolbar renderer that builds on the professional renderer with IDEColorTable and square
 * corners and overrides two areas. The image margin gets a gradient derived from the color table's
 * pressed color, and every tool strip background a fixed blue-grey vertical gradient.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using PersistenceModelEditor.Presentation;

namespace PersistenceModelEditor.Rendering
{
  internal class ToolStripIDERenderer : ToolStripProfessionalRenderer
  {
    internal ToolStripIDERenderer()
      : base(new IDEColorTable())
    {
      RoundedEdges = false;
    }

    protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
    {
      Color color1 = ColorTable.MenuItemPressedGradientBegin;
      // Lightens each channel by 20 for the bottom of the margin gradient, e.g. (150, 160, 170)
      // becomes (170, 180, 190).
      Color color2 = Color.FromArgb(color1.R + 20, color1.G + 20, color1.B + 20);
      PaintHelper.PaintGradientBox(e.Graphics, e.AffectedBounds, color1, color2, LinearGradientMode.Vertical);
    }

    protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
    {
      // Uses the fixed colors below rather than the color table, so strips drawn by this renderer
      // share one background whatever the table's values.
      PaintHelper.PaintGradientBox(e.Graphics, e.AffectedBounds, menuGradientBegin, menuGradientEnd, LinearGradientMode.Vertical);
    }

    private static readonly Color menuGradientBegin = Color.FromArgb(202, 211, 226);
    private static readonly Color menuGradientEnd = Color.FromArgb(174, 185, 205);
  }
}
