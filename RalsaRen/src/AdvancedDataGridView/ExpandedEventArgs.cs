/*
 * Event data naming the tree grid node that has just expanded.
 */
namespace AdvancedDataGridView
{
    public class ExpandedEventArgs : TreeGridNodeEventBase
    {
        public ExpandedEventArgs( TreeGridNode node ): base(node)
        {
        }
    }
}
