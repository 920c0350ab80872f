/*
 * Event data for a tree grid node about to expand; a handler can set the inherited Cancel flag,
 * and the private constructor means a node must always be supplied.
 */
using System.ComponentModel;

namespace AdvancedDataGridView
{
    public class ExpandingEventArgs : CancelEventArgs
    {
        private TreeGridNode _node;

        private ExpandingEventArgs()
        { 
        }
        
        public ExpandingEventArgs(TreeGridNode node)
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
