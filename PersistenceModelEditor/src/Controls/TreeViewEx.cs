/*
 * Plain TreeView subclass that adds nothing to the base control.
 */
using System.Windows.Forms;

namespace PersistenceModelEditor.Controls
{
    public class TreeViewEx : TreeView
    {
        public TreeViewEx() { }
    }
}
