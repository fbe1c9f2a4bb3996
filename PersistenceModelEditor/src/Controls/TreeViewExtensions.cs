/*
 * Flattens a TreeView into a list of every node, depth-first. Each node comes before its children,
 * and siblings keep their collection order.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PersistenceModelEditor.Controls {
	internal static class TreeViewExtensions {
		private static void CollectNodes(IList<TreeNode> list, TreeNodeCollection nodes) {
			foreach (TreeNode node in nodes) {
				list.Add(node);
				CollectNodes(list, node.Nodes);
			}
		}
		internal static IList<TreeNode> GetAllNodes(this TreeView treeView) {
			var nodeList = new List<TreeNode>();
			CollectNodes(nodeList, treeView.Nodes);
			return nodeList;
		}
	}
}
