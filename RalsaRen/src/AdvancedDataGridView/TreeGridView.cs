using System.Windows.Forms;

namespace AdvancedDataGridView
{
    public delegate void ExpandingEventHandler(object sender, ExpandingEventArgs e);
    public delegate void ExpandedEventHandler(object sender, ExpandedEventArgs e);
    public delegate void CollapsingEventHandler(object sender, CollapsingEventArgs e);
    public delegate void CollapsedEventHandler(object sender, CollapsedEventArgs e);

    /// <summary>
    /// A grid whose rows follow a tree of TreeGridNodes: top-level nodes are always rows, a
    /// node's children are rows, right below it, only while it is expanded and is a row itself.
    /// </summary>
    public class TreeGridView : DataGridView
    {
        #region Fields

        private TreeGridNode _root;
        private bool _showLines = true;

        #endregion

        #region Events

        public event ExpandingEventHandler NodeExpanding;
        public event ExpandedEventHandler NodeExpanded;
        public event CollapsingEventHandler NodeCollapsing;
        public event CollapsedEventHandler NodeCollapsed;

        #endregion

        public TreeGridView()
        {
            // A row the grid makes by itself would be no node.
            this.AllowUserToAddRows = false;
            _root = new TreeGridNode(this);
        }

        #region Properties

        /// <summary>
        /// The top-level nodes; their Parent is the grid's hidden root node.
        /// </summary>
        public TreeGridNodeCollection Nodes
        {
            get
            {
                return _root.Nodes;
            }
        }

        /// <summary>
        /// Whether the cells draw dotted lines between a node and its siblings and children.
        /// </summary>
        public bool ShowLines
        {
            get
            {
                return _showLines;
            }
            set
            {
                _showLines = value;
                Invalidate();
            }
        }

        #endregion

        #region Methods

        public TreeGridNode GetNodeForRow(int rowIndex)
        {
            return (TreeGridNode)Rows[rowIndex];
        }

        /// <summary>
        /// Expands the node unless a NodeExpanding handler cancels; its children become rows
        /// right after it when the node is a row.
        /// </summary>
        public void ExpandNode(TreeGridNode node)
        {
            if (node.IsExpanded)
                return;
            ExpandingEventArgs e = new ExpandingEventArgs(node);
            if (NodeExpanding != null)
                NodeExpanding(this, e);
            if (e.Cancel)
                return;
            node.IsExpanded = true;
            if (node.IsShown)
            {
                int rowIndex = node.Index + 1;
                foreach (TreeGridNode child in node.Nodes)
                    rowIndex = ShowNode(child, rowIndex);
                InvalidateRow(node.Index);
            }
            if (NodeExpanded != null)
                NodeExpanded(this, new ExpandedEventArgs(node));
        }

        /// <summary>
        /// Collapses the node unless a NodeCollapsing handler cancels; the rows of its
        /// descendants are removed.
        /// </summary>
        public void CollapseNode(TreeGridNode node)
        {
            if (!node.IsExpanded)
                return;
            CollapsingEventArgs e = new CollapsingEventArgs(node);
            if (NodeCollapsing != null)
                NodeCollapsing(this, e);
            if (e.Cancel)
                return;
            if (node.IsShown)
            {
                foreach (TreeGridNode child in node.Nodes)
                    HideNode(child);
                InvalidateRow(node.Index);
            }
            node.IsExpanded = false;
            if (NodeCollapsed != null)
                NodeCollapsed(this, new CollapsedEventArgs(node));
        }

        /// <summary>
        /// Makes the node a row at rowIndex, followed by its shown descendants; returns the row
        /// index after the last of them.
        /// </summary>
        internal int ShowNode(TreeGridNode node, int rowIndex)
        {
            Rows.Insert(rowIndex++, node);
            if (node.IsExpanded)
            {
                foreach (TreeGridNode child in node.Nodes)
                    rowIndex = ShowNode(child, rowIndex);
            }
            return rowIndex;
        }

        /// <summary>
        /// Removes the rows of the node and of its shown descendants.
        /// </summary>
        internal void HideNode(TreeGridNode node)
        {
            foreach (TreeGridNode child in node.Nodes)
            {
                if (child.IsShown)
                    HideNode(child);
            }
            Rows.Remove(node);
        }

        #endregion
    }
}
