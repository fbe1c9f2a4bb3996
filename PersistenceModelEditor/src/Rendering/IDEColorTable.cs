/*
 * Supplies fixed colors to the WinForms ProfessionalColorTable, which
 * ToolStripProfessionalRenderer reads when painting tool strips, menus and status strips. A few
 * shared static fields back several properties each, so buttons and menu items look the same when
 * selected, and pressed menu items match the drop-down background. Some properties return literal
 * colors. Others delegate to sibling properties, so one change can recolor several strips.
 */
using System.Windows.Forms;
using System.Drawing;


namespace PersistenceModelEditor.Rendering
{
    // Summary:
    //     A render style to match Visual Studio 2005.
    internal sealed class IDEColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// Backs the drop-down background and all three pressed-menu gradient stops. Because every
        /// stop is this one color, a pressed top-level item paints flat and blends into its open
        /// drop-down.
        /// </summary>
        private static Color dropDownBackground = Color.FromArgb(208, 215, 226);

        /// <summary>
        /// The selection border, shared by buttons and menu items. itemGradientBegin and
        /// itemGradientEnd below form their shared selection gradient.
        /// </summary>
        private static Color itemBorder = Color.FromArgb(229, 195, 101);
        private static Color itemGradientBegin = Color.FromArgb(255, 252, 242);
        private static Color itemGradientEnd = Color.FromArgb(255, 236, 181);

        private static Color gradientBegin = Color.Silver;
        private static Color gradientMiddle = Color.LightGray;
        private static Color gradientEnd = Color.WhiteSmoke;

        private static Color panelGradientBegin = Color.Silver;
        private static Color panelGradientEnd = Color.LightGray;

        public override Color ButtonSelectedBorder
        {
            get
            {
                return itemBorder;
            }
        }

        public override Color ButtonSelectedGradientBegin
        {
            get
            {
                return itemGradientBegin;
            }
        }

        public override Color ButtonSelectedGradientEnd
        {
            get
            {
                return itemGradientEnd;
            }
        }

        /// <summary>
        /// Returning the end color for the middle stop leaves the second half of a selected
        /// button's gradient flat.
        /// </summary>
        public override Color ButtonSelectedGradientMiddle
        {
            get
            {
                return itemGradientEnd;
            }
        }

        /// <summary>
        /// Reuses the gradient end color as the solid menu selection fill, so a selected item shows
        /// the same final shade either way.
        /// </summary>
        public override Color MenuItemSelected
        {
            get
            {
                return itemGradientEnd;
            }
        }

        public override Color MenuItemBorder
        {
            get
            {
                return itemBorder;
            }
        }

        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                return itemGradientBegin;
            }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                return itemGradientEnd;
            }
        }

        /// <summary>
        /// Begin, middle and end all return dropDownBackground, so the pressed gradient has no
        /// visible blend.
        /// </summary>
        public override Color MenuItemPressedGradientBegin
        {
            get
            {
                return dropDownBackground;
            }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get
            {
                return dropDownBackground;
            }
        }

        public override Color MenuItemPressedGradientMiddle
        {
            get
            {
                return dropDownBackground;
            }
        }

        public override Color MenuStripGradientBegin
        {
            get
            {
                return Color.FromArgb(202, 211, 226);
            }
        }

        public override Color MenuStripGradientEnd
        {
            get
            {
                return Color.FromArgb(174, 185, 205);
            }
        }

        public override Color SeparatorDark
        {
            get
            {
                return Color.FromArgb(133, 145, 162);
            }
        }

        public override Color SeparatorLight
        {
            get
            {
                // A transparent light line leaves separators drawn with SeparatorDark alone.
                return Color.Transparent;
            }
        }

        /// <summary>
        /// Status strip colors come from the menu strip properties, so editing
        /// MenuStripGradientBegin or MenuStripGradientEnd recolors both strips.
        /// </summary>
        public override Color StatusStripGradientBegin
        {
            get
            {
                return MenuStripGradientBegin;
            }
        }

        public override Color StatusStripGradientEnd
        {
            get
            {
                return MenuStripGradientEnd;
            }
        }

        public override Color ToolStripBorder
        {
            get
            {
                return Color.FromArgb(160, 174, 197);
            }
        }

        /// <summary>
        /// Uses the same field as the pressed menu stops above, keeping pressed items and
        /// drop-downs in step.
        /// </summary>
        public override Color ToolStripDropDownBackground
        {
            get
            {
                return dropDownBackground;
            }
        }

        public override Color ToolStripGradientBegin
        {
            get
            {
                return Color.FromArgb(188, 199, 216);
            }
        }

        /// <summary>
        /// End and middle both return ToolStripGradientBegin, so the tool strip background is one
        /// flat color. Changing that literal recolors all three stops.
        /// </summary>
        public override Color ToolStripGradientEnd
        {
            get
            {
                return ToolStripGradientBegin;
            }
        }

        public override Color ToolStripGradientMiddle
        {
            get
            {
                return ToolStripGradientBegin;
            }
        }
    }
}
