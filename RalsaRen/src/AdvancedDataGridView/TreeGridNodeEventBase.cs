/*
 * Shared holder for the tree grid node behind the collapsed and expanded event data; set once and
 * read-only.
 */
namespace AdvancedDataGridView
{
    public class TreeGridNodeEventBase
    {
        private TreeGridNode _node;

        public TreeGridNodeEventBase( TreeGridNode node)
        {
            this._node = node;
        }

        public TreeGridNode Node
        {
            get
            {
                return _node;
            }
        }
    }
}
