/*
 * Shared GDI+ drawing routines for the editor: vertical gradient fills for selected nodes and task
 * panels, and a zigzag underline that marks items by error level. Every gradient fill goes through
 * the five-argument PaintGradientBox, which creates and disposes its own brush. The pens are
 * static and shared, so callers must not dispose them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor.Presentation
{
  internal static class PaintHelper
  {
    private static readonly Color TaskPanelColor1 = Color.FromArgb(96, 133, 182);
    private static readonly Color TaskPanelColor2 = Color.FromArgb(61, 107, 163);
    
    private static readonly Color SelectedNodeColor1 = Color.White;
    private static readonly Color SelectedNodeColor2 = Color.FromArgb(216, 236, 246);

    private static readonly Pen errorPen = new Pen(Color.Red);
    private static readonly Pen messagePen = new Pen(Color.Green);
    private static readonly Pen warningPen = new Pen(Color.Orchid);

    /// <summary>
    /// Warning maps to the orchid pen; every other level, including any message level, maps to red.
    /// </summary>
    private static Pen GetErrorLevelPen(ErrorLevel errorLevel)
    {
      switch (errorLevel)
      {
        case ErrorLevel.Warning:
          return warningPen;
        default:
          return errorPen;
      }
    }

    internal static void DrawErrorLine(Graphics graphics, int x, int y, int width, ErrorLevel errorLevel)
    {
      DrawErrorLine(graphics, GetErrorLevelPen(errorLevel), x, y, width);
    }

    /// <summary>
    /// Draws width / 3 two-pixel segments that alternately rise and fall by one pixel, each
    /// starting three pixels right of the last; e.g. width 10 gives 3 segments at x..x+2, x+3..x+5
    /// and x+6..x+8, with y going y to y-1, y-1 to y, then y to y-1. Widths under 3 add no
    /// segments.
    /// </summary>
    internal static void DrawErrorLine(Graphics graphics, Pen pen, int x, int y, int width)
    {
      Point[] points = new Point[width / 3];
      using (GraphicsPath path = new GraphicsPath())
      {
        bool goUp = true;
        for (int i = 0; i < points.Length; i++)
        {
          if (goUp)
          {
            path.AddLine(x, y, x + 2, y - 1);
            y--;
          }
          else
          {
            path.AddLine(x, y, x + 2, y + 1);
            y++;
          }
          goUp = !goUp;
          x += 3;
        }
        graphics.DrawPath(pen, path);
      }
    }

    internal static void DrawSelectedNode(Graphics g, Rectangle bounds)
    {
      PaintGradientBox(g, bounds, SelectedNodeColor1, SelectedNodeColor2);
    }

    internal static void PaintGradientBox(Graphics g, Rectangle bounds, Color color1, Color color2)
    {
      PaintGradientBox(g, bounds, color1, color2, LinearGradientMode.Vertical);
    }

    internal static void PaintGradientBox(Graphics g, Rectangle bounds, Color color1, Color color2, LinearGradientMode mode)
    {
      // A LinearGradientBrush cannot be built from a rectangle with zero width or height, so such
      // bounds draw nothing.
      if (bounds.Width == 0 || bounds.Height == 0)
        return;
      using (LinearGradientBrush brush = new LinearGradientBrush(bounds, color1, color2, mode))
      {
        g.FillRectangle(brush, bounds);
      }
    }

    internal static void PaintTaskPanel(Graphics g, Rectangle bounds)
    {
      PaintGradientBox(g, bounds, TaskPanelColor1, TaskPanelColor2);
    }
  }
}
