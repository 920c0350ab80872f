using System.Windows.Forms;

namespace AdvancedDataGridView
{
    /// <summary>
    /// A row of a TreeGridView that has child nodes. While it is not a row (under a collapsed
    /// node) it keeps its cells and their values.
    /// </summary>
    public class TreeGridNode : DataGridViewRow
    {
        #region Fields

        private TreeGridView _grid;
        private TreeGridNode _parent;
        private TreeGridNodeCollection _nodes;
        private bool _isExpanded;

        #endregion

        /// <summary>
        /// The grid's root: never a row, always expanded, so its children are the top-level rows.
        /// </summary>
        internal TreeGridNode(TreeGridView grid)
        {
            _grid = grid;
            _isExpanded = true;
            _nodes = new TreeGridNodeCollection(this);
        }

        internal TreeGridNode(TreeGridNode parent)
        {
            _grid = parent._grid;
            _parent = parent;
            _nodes = new TreeGridNodeCollection(this);
        }

        #region Properties

        public TreeGridNodeCollection Nodes
        {
            get
            {
                return _nodes;
            }
        }

        /// <summary>
        /// The parent node; for a top-level node the grid's root, null for the root and for a
        /// removed node.
        /// </summary>
        public TreeGridNode Parent
        {
            get
            {
                return _parent;
            }
            internal set
            {
                _parent = value;
            }
        }

        public bool HasChildren
        {
            get
            {
                return _nodes.Count > 0;
            }
        }

        internal TreeGridView Grid
        {
            get
            {
                return _grid;
            }
        }

        internal bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
            }
        }

        /// <summary>
        /// Whether the node's children are rows: the root always, another node when it is an
        /// expanded row.
        /// </summary>
        internal bool ChildrenAreRows
        {
            get
            {
                return _parent == null ? _nodes == _grid.Nodes : _isExpanded && IsShown;
            }
        }

        /// <summary>
        /// Whether the node is a row of the grid now.
        /// </summary>
        internal bool IsShown
        {
            get
            {
                return this.DataGridView != null;
            }
        }

        /// <summary>
        /// 1 for a top-level node.
        /// </summary>
        internal int Level
        {
            get
            {
                return _parent == null ? 0 : _parent.Level + 1;
            }
        }

        #endregion
    }
}
