using System.Collections;
using System.Collections.Generic;

namespace AdvancedDataGridView
{
    /// <summary>
    /// The child nodes of a node (or the top-level nodes of a grid). Adding and removing update
    /// the grid's rows at once when the owner's children are rows.
    /// </summary>
    public class TreeGridNodeCollection : IEnumerable
    {
        #region Fields

        private TreeGridNode _owner;
        private List<TreeGridNode> _list = new List<TreeGridNode>();

        #endregion

        internal TreeGridNodeCollection(TreeGridNode owner)
        {
            _owner = owner;
        }

        #region Properties

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        public TreeGridNode this[int index]
        {
            get
            {
                return _list[index];
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a node with cells for the grid's columns, holding the given values, as the last
        /// child.
        /// </summary>
        public TreeGridNode Add(params object[] values)
        {
            TreeGridView grid = _owner.Grid;
            TreeGridNode node = new TreeGridNode(_owner);
            node.CreateCells(grid);
            for (int i = 0; i < values.Length; i++)
                node.Cells[i].Value = values[i];
            if (_owner.ChildrenAreRows)
            {
                int rowIndex;
                if (_list.Count > 0)
                    rowIndex = RowAfter(_list[_list.Count - 1]);
                else
                    rowIndex = _owner.IsShown ? _owner.Index + 1 : 0;
                grid.ShowNode(node, rowIndex);
            }
            _list.Add(node);
            // A first child gives a shown parent its glyph.
            if (_list.Count == 1 && _owner.IsShown)
                grid.InvalidateRow(_owner.Index);
            return node;
        }

        public void Remove(TreeGridNode node)
        {
            if (node.IsShown)
                _owner.Grid.HideNode(node);
            _list.Remove(node);
            node.Parent = null;
            if (_list.Count == 0 && _owner.IsShown)
                _owner.Grid.InvalidateRow(_owner.Index);
        }

        public void RemoveAt(int index)
        {
            Remove(_list[index]);
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// The row index after the node's row and the rows of its shown descendants.
        /// </summary>
        private static int RowAfter(TreeGridNode node)
        {
            if (node.IsExpanded && node.HasChildren)
                return RowAfter(node.Nodes[node.Nodes.Count - 1]);
            return node.Index + 1;
        }

        #endregion
    }
}
