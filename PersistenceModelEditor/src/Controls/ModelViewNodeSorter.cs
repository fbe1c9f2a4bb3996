/*
 * Orders TreeNode objects so that field nodes come before property nodes. Any other pair compares
 * by text, and a node with no Tag counts as empty text, so it sorts first.
 */
using System.Collections;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor.Controls {
	internal sealed class ModelViewNodeSorter : IComparer {
		public int Compare(object x, object y) {
			var node1 = x as TreeNode;
			var node2 = y as TreeNode;
			if (node1.Tag is FieldElement && node2.Tag is PropertyElement)
				return -1;
			if (node1.Tag is PropertyElement && node2.Tag is FieldElement)
				return 1;
			var nodeText1 = (node1.Tag != null) ? node1.Text : string.Empty;
			var nodeText2 = (node2.Tag != null) ? node2.Text : string.Empty;
			return string.Compare(nodeText1, nodeText2);
		}
	}
}
