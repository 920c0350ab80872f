/*
 * Event data naming the tree grid node that has just collapsed.
 */
namespace AdvancedDataGridView
{
    public class CollapsedEventArgs : TreeGridNodeEventBase
    {
        public CollapsedEventArgs( TreeGridNode node ): 
            base(node)
        {
        }
    }
}
