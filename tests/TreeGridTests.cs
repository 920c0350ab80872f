/*
 * Exercises TreeGridView as the search list uses it: a tree of groups and queries whose grid rows
 * exist only for visible nodes. The tests cover building the tree, expanding, collapsing, adding
 * and removing nodes, cancelling an expand, clicking the glyph, and how the glyph is drawn. Grid
 * builds a fresh fixture for each test. RowIDs reads the first cell of every current row, so a
 * single string shows which nodes are visible and in what order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AdvancedDataGridView;
using Xunit;

namespace RalsaRen.Tests
{
    /// <summary>
    /// The tree grid as the main window's search list uses it: groups (ID, Checked, criteria in
    /// the tree column) with their queries beneath.
    /// </summary>
    public class TreeGridTests
    {
        /// <summary>
        /// Gives the test the grid's mouse-down, as a click on a cell reaches it.
        /// </summary>
        private class ClickGrid : TreeGridView
        {
            /// <summary>
            /// OnMouseDown is protected, so this subclass exposes it. The coordinates are relative
            /// to the grid's client area.
            /// </summary>
            public void Press(int x, int y)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        /// <summary>
        /// Three groups (IDs 1, 2, 3) with 2, 1 and 3 queries (IDs 11, 12, 21, 31, 32, 33).
        /// </summary>
        private static ClickGrid Grid()
        {
            // The column order matters: Nodes.Add takes its values in that order, so the ID lands
            // in column 0, the flag in column 1 and the text in the tree column.
            ClickGrid tgv = new ClickGrid();
            tgv.Columns.Add(new DataGridViewTextBoxColumn());
            tgv.Columns.Add(new DataGridViewCheckBoxColumn());
            tgv.Columns.Add(new TreeGridColumn());
            int[] queries = { 2, 1, 3 };
            for (int i = 0; i < 3; i++)
            {
                // Groups get IDs 1 to 3, and children get (i + 1) * 10 + j + 1. For example, i =
                // 2, j = 2 gives 33.
                TreeGridNode group = tgv.Nodes.Add(i + 1, false, "group " + (i + 1));
                for (int j = 0; j < queries[i]; j++)
                    group.Nodes.Add((i + 1) * 10 + j + 1, true, "query");
            }
            return tgv;
        }

        private static string RowIDs(TreeGridView tgv)
        {
            List<string> ids = new List<string>();
            // Every node is given an ID, so Cells[0].Value is never null for a visible row.
            foreach (DataGridViewRow row in tgv.Rows)
                ids.Add(row.Cells[0].Value.ToString());
            return string.Join(",", ids.ToArray());
        }

        [Fact]
        public void RowsFollowTheTreeAndTheCollapseAllRuleFindsAChild()
        {
            TreeGridView tgv = Grid();
            // New groups start collapsed, so only the three groups have rows.
            Assert.Equal("1,2,3", RowIDs(tgv));
            // Children exist in the tree even while they have no rows.
            Assert.Equal(33, tgv.Nodes[2].Nodes[2].Cells[0].Value);

            tgv.ExpandNode(tgv.Nodes[2]);
            tgv.ExpandNode(tgv.Nodes[0]);
            // Group 3 was expanded before group 1, yet the rows still follow tree order.
            Assert.Equal("1,11,12,2,3,31,32,33", RowIDs(tgv));

            // SetFocusOnQuery: Rows.Count shrinks while every group collapses, then a child's row
            // is i + j + 1.
            for (int i = 0; i < tgv.Rows.Count; i++)
                tgv.CollapseNode(tgv.Nodes[i]);
            // Trace of the loop: 8 rows; i = 0 collapses group 1, leaving 6 rows; i = 1 collapses
            // the already collapsed group 2; i = 2 collapses group 3, leaving 3 rows; at i = 3 the
            // count is 3, so the loop ends before Nodes[3] is read.
            Assert.Equal("1,2,3", RowIDs(tgv));
            tgv.ExpandNode(tgv.Nodes[2]);
            // With only group 3 expanded, row 2 is that group and rows 3 to 5 are its children.
            // Row 2 + 1 + 1 = 4 is therefore child j = 1, the node with ID 32.
            Assert.Same(tgv.Nodes[2].Nodes[1], tgv.GetNodeForRow(2 + 1 + 1));
            Assert.Same(tgv.Nodes[2], tgv.GetNodeForRow(2).Nodes[1].Parent);
            Assert.True(tgv.Nodes[2].HasChildren);
        }

        [Fact]
        public void AddingAndRemovingChangeTheRowsAtOnce()
        {
            TreeGridView tgv = Grid();
            tgv.ExpandNode(tgv.Nodes[0]);
            // Adding to the expanded group 1 inserts row 13 at once. Adding 22 to the collapsed
            // group 2 adds a node but no row.
            TreeGridNode added = tgv.Nodes[0].Nodes.Add(13, false, "query");
            tgv.Nodes[1].Nodes.Add(22, false, "query");
            Assert.Equal("1,11,12,13,2,3", RowIDs(tgv));

            // DeleteQueryFromList removes through the parent, a group through the grid's root.
            added.Parent.Nodes.Remove(added);
            // Removal detaches the node, so its Parent becomes null.
            Assert.Null(added.Parent);
            TreeGridNode group = tgv.Nodes[0];
            group.Parent.Nodes.Remove(group);
            Assert.Equal("2,3", RowIDs(tgv));
            Assert.Same(tgv.Nodes, tgv.Nodes[0].Parent.Nodes);

            // RemoveAt drops group 2 together with its hidden children 21 and 22.
            tgv.Nodes.RemoveAt(0);
            Assert.Equal("3", RowIDs(tgv));
            Assert.Equal(1, tgv.Nodes.Count);
        }

        [Fact]
        public void ACancelledExpandLeavesTheRows()
        {
            TreeGridView tgv = Grid();
            List<string> events = new List<string>();
            // The handler cancels only for ID 1. Group 1 therefore raises NodeExpanding but not
            // NodeExpanded, and its rows stay hidden.
            tgv.NodeExpanding += delegate(object sender, ExpandingEventArgs e) { events.Add("expanding " + e.Node.Cells[0].Value); e.Cancel = (int)e.Node.Cells[0].Value == 1; };
            tgv.NodeExpanded += delegate(object sender, ExpandedEventArgs e) { events.Add("expanded " + e.Node.Cells[0].Value); };

            tgv.ExpandNode(tgv.Nodes[0]);
            tgv.ExpandNode(tgv.Nodes[1]);

            // Only group 2 expands, showing its one child, 21.
            Assert.Equal("1,2,21,3", RowIDs(tgv));
            Assert.Equal(new string[] { "expanding 1", "expanding 2", "expanded 2" }, events.ToArray());
        }

        [Fact]
        public void AClickOnTheGlyphExpandsAndCollapses()
        {
            using (Form form = new Form())
            {
                ClickGrid tgv = Grid();
                tgv.Dock = DockStyle.Fill;
                tgv.RowHeadersVisible = false;
                form.Controls.Add(tgv);
                form.Show();
                // The rectangle of the tree column (index 2) in row 0 is taken after Show, once
                // the grid has been laid out.
                Rectangle cell = tgv.GetCellDisplayRectangle(2, 0, false);
                int middle = cell.Top + cell.Height / 2;

                // A press 40 pixels into the cell misses the glyph and changes nothing. A press 8
                // pixels in hits it, expanding the group to 5 rows; a second press there collapses
                // it again.
                tgv.Press(cell.Left + 40, middle);
                Assert.Equal(3, tgv.Rows.Count);
                tgv.Press(cell.Left + 8, middle);
                Assert.Equal("1,11,12,2,3", RowIDs(tgv));
                tgv.Press(cell.Left + 8, middle);
                Assert.Equal(3, tgv.Rows.Count);
            }
        }

        [Fact]
        public void TheGlyphShowsTheStateAndLeavesHaveNone()
        {
            using (Form form = new Form())
            {
                TreeGridView tgv = Grid();
                tgv.Dock = DockStyle.Fill;
                tgv.RowHeadersVisible = false;
                form.Controls.Add(tgv);
                form.Show();
                tgv.ExpandNode(tgv.Nodes[1]);
                Rectangle group = tgv.GetCellDisplayRectangle(2, 1, false);
                Rectangle query = tgv.GetCellDisplayRectangle(2, 2, false);
                // Both images are drawn from the same layout: group 2 at row 1 and its child at
                // row 2, with that child's rectangle measured while it was still shown.
                Bitmap before = new Bitmap(tgv.Width, tgv.Height);
                tgv.DrawToBitmap(before, new Rectangle(0, 0, tgv.Width, tgv.Height));
                tgv.CollapseNode(tgv.Nodes[1]);
                Bitmap after = new Bitmap(tgv.Width, tgv.Height);
                tgv.DrawToBitmap(after, new Rectangle(0, 0, tgv.Width, tgv.Height));

                // The glyph is centred in the first level; its vertical stroke (the plus) shows
                // only when collapsed.
                int x = group.Left + 8;
                int y = group.Top + group.Height / 2;
                // Four pixels left of the glyph's centre is the box border. Two pixels above the
                // centre is white while the group is expanded (a minus only) and ControlText once
                // it is collapsed (the plus's vertical stroke).
                Assert.Equal(SystemColors.ControlDarkDark.ToArgb(), before.GetPixel(x - 4, y).ToArgb());
                Assert.Equal(Color.White.ToArgb(), before.GetPixel(x, y - 2).ToArgb());
                Assert.Equal(SystemColors.ControlText.ToArgb(), after.GetPixel(x, y - 2).ToArgb());
                // At the same offset in the leaf row there is no border, so a node without
                // children draws no glyph.
                Assert.NotEqual(SystemColors.ControlDarkDark.ToArgb(), before.GetPixel(x - 4, query.Top + query.Height / 2).ToArgb());
            }
        }
    }
}
