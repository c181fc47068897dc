/*
 * Keeps the nodes and images of the main form's TreeView. Managers and devices call it from their
 * worker threads, so every change to the tree is carried over to the TreeView's thread with Invoke.
 * Images are kept by name in one ImageList; AddNode gives a node the image of the given name.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SelbeVex
{
	public class SelnoviaTreeViewManager
	{
		#region Fields

		/// <summary>
		/// The TreeView of the main form.
		/// </summary>
		public TreeView treeView;

		private ImageList m_ImageList = new ImageList();
		private Hashtable m_NameToImageIndexTable = new Hashtable();

		#endregion

		#region Events

		/// <summary>
		/// Raised after AddImage put a new image into the list.
		/// </summary>
		public event EventHandler ImageAdded;

		#endregion

		public SelnoviaTreeViewManager(TreeView tv)
		{
			treeView = tv;
			m_ImageList.ColorDepth = ColorDepth.Depth32Bit;
			m_ImageList.ImageSize = new Size(16, 16);
			if (treeView != null) {
				treeView.ImageList = m_ImageList;
			}
		}

		#region Images

		/// <summary>
		/// Image name to index in the image list.
		/// </summary>
		public Hashtable NameToImageIndexTable
		{
			get { return m_NameToImageIndexTable; }
		}

		/// <summary>
		/// Adds an image under a name; a name already present keeps its first image.
		/// </summary>
		public void AddImage(string name, Image image)
		{
			if (name == null || image == null) {
				return;
			}
			if (NeedInvoke) {
				treeView.Invoke(new MethodInvoker(delegate { AddImage(name, image); }));
				return;
			}
			lock (m_NameToImageIndexTable) {
				if (m_NameToImageIndexTable.ContainsKey(name)) {
					return;
				}
				m_ImageList.Images.Add(name, image);
				m_NameToImageIndexTable[name] = m_ImageList.Images.Count - 1;
			}
			if (ImageAdded != null) {
				ImageAdded(this, EventArgs.Empty);
			}
		}

		public Image GetImageByIndex(int index)
		{
			if (index < 0 || index >= m_ImageList.Images.Count) {
				return null;
			}
			return m_ImageList.Images[index];
		}

		/// <summary>
		/// Hands the (grown) image list to the TreeView again so that it shows the new images.
		/// </summary>
		public void UpdateImageList()
		{
			if (treeView == null) {
				return;
			}
			if (NeedInvoke) {
				treeView.Invoke(new MethodInvoker(UpdateImageList));
				return;
			}
			treeView.ImageList = null;
			treeView.ImageList = m_ImageList;
		}

		#endregion

		#region Nodes

		/// <summary>
		/// Puts node under parent (under the tree's roots when parent is null), with the image named
		/// imageName. sorted inserts it among its siblings in text order instead of at the end;
		/// expand expands the added node. A node that sits elsewhere is moved.
		/// </summary>
		public void AddNode(TreeNode parent, TreeNode node, string imageName, bool sorted, bool expand)
		{
			if (node == null) {
				return;
			}
			if (NeedInvoke) {
				treeView.Invoke(new MethodInvoker(delegate { AddNode(parent, node, imageName, sorted, expand); }));
				return;
			}

			if (imageName != null && m_NameToImageIndexTable.ContainsKey(imageName)) {
				node.ImageIndex = (int)m_NameToImageIndexTable[imageName];
				node.SelectedImageIndex = node.ImageIndex;
			}

			TreeNodeCollection nodes = (parent != null) ? parent.Nodes : treeView.Nodes;
			if (node.Parent != null || node.TreeView != null) {
				if (node.Parent == parent && nodes.Contains(node)) {
					if (expand) {
						node.Expand();
					}
					return;
				}
				node.Remove();
			}

			if (sorted) {
				int index = 0;
				while (index < nodes.Count && string.Compare(nodes[index].Text, node.Text, StringComparison.CurrentCulture) <= 0) {
					index++;
				}
				nodes.Insert(index, node);
			}
			else {
				nodes.Add(node);
			}

			if (expand) {
				node.Expand();
			}
		}

		/// <summary>
		/// Takes node out of the tree when it lies below parent (anywhere in the tree when parent is null).
		/// </summary>
		public void RemoveNode(TreeNode parent, TreeNode node)
		{
			if (node == null) {
				return;
			}
			if (NeedInvoke) {
				treeView.Invoke(new MethodInvoker(delegate { RemoveNode(parent, node); }));
				return;
			}
			if (parent == null) {
				node.Remove();
				return;
			}
			for (TreeNode p = node.Parent; p != null; p = p.Parent) {
				if (p == parent) {
					node.Remove();
					return;
				}
			}
		}

		public void RemoveNodeSelf(TreeNode node)
		{
			if (node == null) {
				return;
			}
			if (NeedInvoke) {
				treeView.Invoke(new MethodInvoker(delegate { RemoveNodeSelf(node); }));
				return;
			}
			node.Remove();
		}

		/// <summary>
		/// Removes all children of node.
		/// </summary>
		public void ClearNode(TreeNode node)
		{
			if (node == null) {
				return;
			}
			if (NeedInvoke) {
				treeView.Invoke(new MethodInvoker(delegate { ClearNode(node); }));
				return;
			}
			node.Nodes.Clear();
		}

		public void ExpandNode(TreeNode node)
		{
			if (node == null) {
				return;
			}
			if (NeedInvoke) {
				treeView.Invoke(new MethodInvoker(delegate { ExpandNode(node); }));
				return;
			}
			node.Expand();
		}

		public void SetNodeText(TreeNode node, string text)
		{
			if (node == null) {
				return;
			}
			if (NeedInvoke) {
				treeView.Invoke(new MethodInvoker(delegate { SetNodeText(node, text); }));
				return;
			}
			node.Text = text;
		}

		/// <summary>
		/// Number of grandchildren of node: the devices that sit one level below its type nodes.
		/// </summary>
		public int GetChildTotalCount(TreeNode node)
		{
			if (node == null) {
				return 0;
			}
			if (NeedInvoke) {
				return (int)treeView.Invoke(new GetCountHandler(GetChildTotalCount), new object[] { node });
			}
			int count = 0;
			foreach (TreeNode child in node.Nodes) {
				count += child.Nodes.Count;
			}
			return count;
		}

		/// <summary>
		/// First node with the given text below parent (below the roots when parent is null), the
		/// children of a node searched before its next sibling.
		/// </summary>
		public TreeNode FindNodeByText(TreeNode parent, string text)
		{
			if (NeedInvoke) {
				return (TreeNode)treeView.Invoke(new FindNodeHandler(FindNodeByText), new object[] { parent, text });
			}
			TreeNodeCollection nodes = (parent != null) ? parent.Nodes : treeView.Nodes;
			return FindNodeByText(nodes, text);
		}

		private static TreeNode FindNodeByText(TreeNodeCollection nodes, string text)
		{
			foreach (TreeNode node in nodes) {
				if (node.Text == text) {
					return node;
				}
				TreeNode found = FindNodeByText(node.Nodes, text);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Puts the children of node in text order.
		/// </summary>
		public static void SortTreeNode(TreeNode node)
		{
			if (node == null) {
				return;
			}
			if (node.TreeView != null && node.TreeView.IsHandleCreated && node.TreeView.InvokeRequired) {
				node.TreeView.Invoke(new MethodInvoker(delegate { SortTreeNode(node); }));
				return;
			}
			TreeNode[] children = new TreeNode[node.Nodes.Count];
			node.Nodes.CopyTo(children, 0);
			Array.Sort(children, delegate(TreeNode a, TreeNode b) { return string.Compare(a.Text, b.Text, StringComparison.CurrentCulture); });
			node.Nodes.Clear();
			node.Nodes.AddRange(children);
		}

		#endregion

		private delegate int GetCountHandler(TreeNode node);
		private delegate TreeNode FindNodeHandler(TreeNode parent, string text);

		private bool NeedInvoke
		{
			get { return treeView != null && treeView.IsHandleCreated && treeView.InvokeRequired; }
		}
	}
}
