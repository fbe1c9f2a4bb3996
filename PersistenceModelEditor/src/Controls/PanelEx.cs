/*
 * Panel that does all of its painting in WM_PAINT with double buffering, which reduces flicker.
 */
using System.Windows.Forms;

namespace PersistenceModelEditor.Controls {
	public sealed class PanelEx : Panel {
		public PanelEx() {
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			UpdateStyles();
		}
	}
}
