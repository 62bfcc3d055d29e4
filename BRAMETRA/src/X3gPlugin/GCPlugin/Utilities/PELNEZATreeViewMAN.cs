/*
 * An owner-drawn TreeView that shows each node's GCPMan tag as a row of six text columns, lined up
 * under external header labels and splitters. It draws its own expander images, connector lines
 * and three-state checkbox images. Selection is a list of TreeNodes kept in m_coll and maintained
 * by the BeforeSelect, AfterSelect and NodeMouseClick handlers, with Ctrl toggling a node and
 * Shift selecting a range. A checkbox click pushes the new state down through CheckAllNodes and
 * CheckChildren and then up through SetParentStatus, using checkStatus 0, 1 and 2. Filtering
 * removes rows from the live tree, so BackupTree must run before FilterTree for RestoreTree to
 * rebuild the full tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRAMETRA.Logging;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    public class PELNEZATreeViewMAN : TreeView
    {
        #region Code de prévention du scintillement (Anti-Flickering code)

        /// <summary>
        /// Win32 scroll message ids, and the scroll codes carried in the low word of WParam.
        /// </summary>
        private const Int32 WM_VSCROLL = 0x115;
        private const Int32 WM_HSCROLL = 0x114;
        private const Int32 SB_THUMBTRACK = 5;
        private const Int32 SB_ENDSCROLL = 8;

        // Do not update on every scroll message
        private const int skipMsgCount = 5;
        /// <summary>
        /// Number of thumb-track messages seen since the last end-scroll. Only WndProc uses it.
        /// </summary>
        private int currentMsgCount = 0;

        /// <summary>
        /// While the scroll thumb is dragged, only every fifth thumb-track message reaches the base
        /// control, so the 5th, 10th, 15th and so on repaint and the rest are dropped. An
        /// end-scroll message resets the count and is always forwarded, so the final position is
        /// applied even when the last track message was dropped.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_VSCROLL || m.Msg == WM_HSCROLL)
            {
                // The low 16 bits of WParam hold the scroll code. The high word holds the thumb
                // position, which must be masked off before comparing.
                var code = m.WParam.ToInt32() & 65535;

                if (code == SB_THUMBTRACK)
                {
                    ++currentMsgCount;

                    if (currentMsgCount%skipMsgCount == 0)
                        base.WndProc(ref m);
                }
                else if (code == SB_ENDSCROLL)
                {
                    currentMsgCount = 0;
                    base.WndProc(ref m);
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        #endregion

        // onglets catalogs
        public Label colCatalogs { get; set; }
        /// <summary>
        /// Column headers and their splitters. DrawNode adds each label's Width to its splitter's
        /// Width to find where the next column starts. All of these must be assigned before the
        /// first node is painted, because DrawNode reads them without null checks.
        /// </summary>
        public Splitter splitCatalogs { get; set; }

        // onglets cat. Type
        public Label colCatType { get; set; }
        public Splitter splitCatType { get; set; }

        // onglets Count
        public Label colCount { get; set; }
        public Splitter splitCount { get; set; }

        // onglets profile
        public Label colProfile { get; set; }
        public Splitter splitProfile { get; set; }

        // onglets config
        public Label colConfig { get; set; }
        public Splitter splitConfig { get; set; }

        // onglets distribution
        public Label colDistrib { get; set; }

        // imageList
        public ImageList mImgList_PlusMinus { get; set; }

        // imageList
        public ImageList mImgList_CheckBox { get; set; }

        private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("MAN project");

        /// <summary>
        /// Set from Width on every Resize. DrawNode uses it as the width of the light-blue band
        /// drawn behind selected rows.
        /// </summary>
        private int mWidth { get; set; }
        private IList mSelectedObjects;
        private IList mExpandedObjects;

        /// <summary>
        /// Stored by the SelectedItem setter. The getter computes its result from m_coll instead of
        /// returning this field.
        /// </summary>
        private GCPMan mSelectedItem;
        /// <summary>
        /// The current multi-selection as TreeNodes, in the order they were added. The CheckedNodes
        /// getter swaps it out for a moment, so code that reads m_coll must not run during that
        /// swap.
        /// </summary>
        private ArrayList m_coll;
        /// <summary>
        /// m_firstNode is the anchor for Shift range selection. BeforeSelect sets it on every
        /// selection made without Shift, and AfterSelect moves it to the clicked node after each
        /// Shift range.
        /// </summary>
        private TreeNode m_lastNode;
        private TreeNode m_firstNode;
        /// <summary>
        /// Backing field for Root. It is not kept in step with Nodes on its own, so whoever
        /// rebuilds Nodes must reassign it, as RestoreTree does.
        /// </summary>
        private TreeNode m_rootNode;

        /// <summary>
        /// Scratch queue that GetNode and SelectChildren fill. Callers create a new queue before
        /// each traversal.
        /// </summary>
        private Queue myQueue;
        /// <summary>
        /// Hidden TreeView holding clones of the unfiltered top-level nodes. BackupTree fills it
        /// and RestoreTree copies from it.
        /// </summary>
        private TreeView mBackupTree = null;
        private IList mObjects;
        private List<GCPMan> mBackupObjects;
        /// <summary>
        /// Tags and nodes still attached after the last successful FilterTree, in reverse
        /// pre-order. RestoreTree copies check states back from FilteredObjects.
        /// </summary>
        private List<GCPMan> mFilteredObjects;
        private List<TreeNode> mFilteredNodes;
        private bool isFiltered { get; set; }
        private string mFilterText;

        public List<GCPMan> BackupObjects
        {
            get { return mBackupObjects; }
            set { mBackupObjects = value; }
        }

        public List<GCPMan> FilteredObjects
        {
            get { return mFilteredObjects; }
            set { mFilteredObjects = value; }
        }

        public List<TreeNode> FilteredNodes
        {
            get { return mFilteredNodes; }
            set { mFilteredNodes = value; }
        }

        /// <summary>
        /// Setting first restores the default colors on the old selection and empties it. It then
        /// adopts the given list and paints it with the highlight colors.
        /// </summary>
        public ArrayList SelectedNodes
        {
            set
            {
                removePaintFromNodes();
                m_coll.Clear();
                m_coll = value;
                paintSelectedNodes();
            }
            get { return m_coll; }
        }

        /// <summary>
        /// GetCheckedNodes appends to m_coll, so the selection is parked in a local, a fresh list
        /// collects every node under Root whose checkStatus is 2, and the selection is then put
        /// back. If Root is null the result is empty.
        /// </summary>
        public ArrayList CheckedNodes
        {
            get
            {
                ArrayList selection = m_coll;
                m_coll = new ArrayList();
                GetCheckedNodes(m_rootNode);
                ArrayList checkedNodes = m_coll;
                m_coll = selection;
                return checkedNodes;
            }
        }

        /// <summary>
        /// Must point at the first top-level node. The click handler, the check helpers, DrawNode
        /// and ExpandManufacturer all read it.
        /// </summary>
        public TreeNode Root
        {
            set { m_rootNode = value; }
            get { return m_rootNode; }
        }

        /// <summary>
        /// The getter walks the current tree, filtered or not, in pre-order and returns each node's
        /// tag. The setter's field plays no part in the getter.
        /// </summary>
        public IList Objects
        {
            get { return GetAllObjects(Nodes).ToList(); }
            set { mObjects = value; }
        }

        /// <summary>
        /// The getter returns read-only tags of the selected nodes. ExpandedObjects, by contrast,
        /// returns TreeNodes, not tags.
        /// </summary>
        public IList SelectedObjects
        {
            get { return GetSelectedObjects(); }
            set { mSelectedObjects = value; }
        }

        /// <summary>
        /// Yields the tag of the only selected node. With zero or several nodes selected it yields
        /// a new, empty GCPMan rather than null.
        /// </summary>
        public GCPMan SelectedItem
        {
            get { return GetSelectedItem(); }
            set { mSelectedItem = value; }
        }

        public IList ExpandedObjects
        {
            get { return GetExpandedObjects(); }
            set { mExpandedObjects = value; }
        }

        public bool Filtered
        {
            get { return isFiltered; }
            set { isFiltered = value; }
        }

        public string FilterText
        {
            get { return mFilterText; }
            set { mFilterText = value; }
        }

        private List<TreeNode> mTmpObjects = new List<TreeNode>();

        /// <summary>
        /// OwnerDrawText with ShowPlusMinus, ShowLines and CheckBoxes turned off means DrawNode
        /// supplies every expander, connector and checkbox glyph. NodeMouseClick hit-tests those
        /// glyphs by pixel position.
        /// </summary>
        public PELNEZATreeViewMAN()
        {
            m_coll = new ArrayList();
            isFiltered = false;

            BeforeSelect += PELNEZATreeViewMAN_BeforeSelect;
            AfterSelect += PELNEZATreeViewMAN_AfterSelect;
            DrawNode += PELNEZATreeViewMAN_DrawNode;
            NodeMouseClick += PELNEZATreeViewMAN_NodeMouseClick;
            Resize += PELNEZATreeViewMAN_Resize;
            KeyDown += PELNEZATreeViewMAN_KeyDown;
            DoubleBuffered = true;
            BorderStyle = BorderStyle.None;
            CheckBoxes = false;
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            FullRowSelect = true;
            ShowLines = false;
            ShowPlusMinus = false;
            ShowRootLines = true;

            // A freshly constructed control has no nodes, so Root normally stays null here and
            // must be set before nodes are clicked or checked.
            if (Nodes.Count > 0)
                Root = Nodes[0];
        }

        private void PELNEZATreeViewMAN_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A) //是CTRL+A键
            {
                SelectAll();
            }
        }

        private void PELNEZATreeViewMAN_Resize(object sender, EventArgs e)
        {
            // Keeps the selection highlight as wide as the control.
            mWidth = Width;
        }

        /// <summary>
        /// Hit zones depend on depth, and each level shifts them by 7 + 12 = 19 px. The checkbox
        /// zone runs from 26 + 19·level to 38 + 19·level, so 45–57 at level 1. The expander zone
        /// runs from 3 + 19·level to 15 + 19·level, so 22–34 at level 1, and only counts for nodes
        /// with children. A left click anywhere else without modifiers makes the node the only
        /// selection.
        /// </summary>
        private void PELNEZATreeViewMAN_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Get the offset of the plus/minus buttons
            int plusXMin = 26; // les boutons plus commence apres le rectangle
            int plusXPad = 3; // une place est reserve sur la gauche, meme si il n'y a pas les boutons plus. Pour avoir tous l'arbre de la meme taille.
            int plusSize = 12;

            ArrayList mySelectionList = null;

            // Only perform logic if was a valid node click
            if (e.X >= plusXMin + (7 + plusSize)*e.Node.Level &&
                e.X <= plusXMin + plusSize + (7 + plusSize)*e.Node.Level)
            {
                // Check if was checkbox node click to toggle the checkbox
                // Invert the current check value
                bool isChecked = !((GCPMan) e.Node.Tag).isChecked;

                // The new state is the opposite of the clicked tag's isChecked. An unselected node
                // gets this state on its own, with its descendants. Clicking Root instead makes
                // Root the only selection, so the multi-selection branch below handles it.
                if (!m_coll.Contains(e.Node))
                {
                    if (e.Node == Root)
                    {
                        m_coll.Clear();
                        m_coll.Add(Root);
                    }
                    else
                    {
                        var obj = (GCPMan) e.Node.Tag;

                        // While filtered, manufacturer and program rows keep their state, because
                        // their visible children are only a subset of the real ones.
                        if (!isFiltered || (!obj.isManufacturer && !obj.isProgram)) // in case filtered, skip root item
                        {
                            // Assign the checked state
                            e.Node.Checked = isChecked;
                            obj.checkStatus = isChecked ? 2 : 0;
                            obj.isChecked = isChecked;

                            // Update checkbox area
                            var rect = new Rectangle(new Point(e.X + plusXPad + plusSize, e.Y + 1),
                                                     new Size(plusSize, plusSize));
                            // The invalidated 12x12 area is placed relative to the click point,
                            // not the node bounds. SetParentStatus invalidates the parents' rows.
                            Invalidate(rect);

                            // The node is checked
                            if (obj.checkStatus == 2)
                            {
                                e.Node.Checked = true;
                                obj.checkStatus = 2;
                                obj.isChecked = true;

                                CheckAllNodes(e.Node.Nodes);
                            }
                            // The node is unchecked
                            else if (obj.checkStatus == 0)
                            {
                                e.Node.Checked = false;
                                obj.checkStatus = 0;
                                obj.isChecked = false;

                                UncheckAllNodes(e.Node.Nodes);
                            }
                            // update parent status
                            SetParentStatus(e.Node);
                        }
                    }
                }

                // When the clicked node belongs to the selection, every selected node gets the
                // same new state. So Ctrl-selecting three articles and clicking one box checks all
                // three.
                if (m_coll.Contains(e.Node)) // in this part, update parent and children status
                {
                    // if Root item is selected
                    if (m_coll.Contains(Root))
                    {
                        // The real selection is saved here and restored at the end. Meanwhile
                        // m_coll holds Root's children, or its grandchildren when filtered, so the
                        // loop below applies the state to the whole tree.
                        mySelectionList = new ArrayList(m_coll);

                        m_coll.Clear();
                        if (isFiltered) // skip Root item if filtered
                        {
                            foreach (TreeNode node in Root.Nodes)
                            {
                                m_coll.AddRange(node.Nodes);
                            }
                        }
                        else // add the Root item
                        {
                            m_coll.AddRange(Root.Nodes);
                        }
                    }

                    // update checked 
                    foreach (TreeNode node in m_coll)
                    {
                        var obj = (GCPMan) node.Tag;
                        if (!isFiltered || (!obj.isManufacturer && !obj.isProgram)) // in case the tree is filtered, skip Manufacturer and program items
                        {
                            // Assign the checked state
                            node.Checked = isChecked;
                            obj.checkStatus = isChecked ? 2 : 0;
                            obj.isChecked = isChecked;

                            // Update checkbox area
                            var rect = new Rectangle(new Point(e.X + plusXPad + plusSize, e.Y + 1),
                                                     new Size(plusSize, plusSize));
                            Invalidate(rect);

                            // The node is checked
                            if (obj.checkStatus == 2)
                            {
                                node.Checked = true;
                                obj.checkStatus = 2;
                                obj.isChecked = true;

                                CheckAllNodes(node.Nodes);
                            }
                            // The node is unchecked
                            else if (obj.checkStatus == 0)
                            {
                                node.Checked = false;
                                obj.checkStatus = 0;
                                obj.isChecked = false;

                                UncheckAllNodes(node.Nodes);
                            }
                        }
                    }

                    // update parent status
                    if (!isFiltered)
                    {
                        // Parents are recomputed only when not filtered, because a filtered parent
                        // sees only some of its children.
                        foreach (TreeNode node in m_coll)
                        {
                            SetParentStatus(node);
                        }
                    }

                    if (mySelectionList != null)
                    {
                        m_coll.Clear();
                        m_coll.AddRange(mySelectionList);
                        mySelectionList = null;
                    }
                }
            }
            else
            {
                // Expander click. Collapsing also collapses every descendant, and the clicked node
                // becomes the only selection.
                if (e.X >= plusXPad + (7 + plusSize)*e.Node.Level && e.X <= plusXPad + plusSize + (7 + plusSize)*e.Node.Level &&
                    e.Node.Nodes.Count > 0)
                {
                    // Check if was an expand node click to expand/collapse node
                    if (e.Node.IsExpanded)
                        e.Node.Collapse(true);
                    else
                        e.Node.Expand();

                    var rect = new Rectangle(new Point(e.X + plusXPad + plusSize, e.Y + 1), new Size(plusSize, plusSize));
                    Invalidate(rect);

                    m_coll.Clear();
                    m_coll.Add(e.Node);
                }
                else
                {
                    // The comparison is exact, so Ctrl+Shift counts as neither key and the click
                    // leaves the selection alone.
                    var isControlPressed = (ModifierKeys == Keys.Control);
                    var isShiftPressed = (ModifierKeys == Keys.Shift);

                    if (!isControlPressed && !isShiftPressed)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            m_coll.Clear();
                            m_coll.Add(e.Node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one row. It fills the selection band, draws the expander or the tree connectors,
        /// draws the checkbox image chosen by checkStatus, and then draws six text columns. The
        /// text values come from the tag according to whether it is a manufacturer, a program or an
        /// article.
        /// </summary>
        private void PELNEZATreeViewMAN_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Nodes that are off-screen or not yet laid out get empty bounds and are skipped.
            if (e.Bounds.Height < 1 || e.Bounds.Width < 1)
                return;

            //////////////////////////////////////
            Pen myPen = Pens.Green;

            GCPMan node = ((GCPMan) e.Node.Tag);
            var font = ((TreeView) sender).Font;
            string cat = string.Empty;
            string catType = string.Empty;
            string tot = string.Empty;
            string profile = string.Empty;
            string config = string.Empty;
            string distrib = string.Empty;

            // A node without a GCPMan tag gets only its plain Text, 20 px in, with no glyphs.
            if (node == null)
            {
                e.Graphics.DrawString(e.Node.Text, font, Brushes.Black, e.Bounds.X + 20, e.Bounds.Y, new StringFormat());
                return;
            }

            if (node.isManufacturer)
            {
                cat = Utils.GetManufacturerName(node.manufacturer);
                tot = node.GetChildrens.Count.ToString();
            }

            if (node.isProgram)
            {
                cat = node.name + " (" + node.programName + ")";
                tot = node.GetChildrens.Count.ToString();
            }

            if (node.isArticle)
            {
                cat = node.name;
                if (!string.IsNullOrEmpty(node.varCode))
                {
                    cat = node.name + " (" + node.varCode + ")";
                }
            }

            if (node.isProgram)
            {
                // catType values 0 to 4 map to resource strings. Any other value leaves the column
                // blank.
                if (node.catType == 0)
                    catType = Res.Res.sMsg_CatTypeUnknown;
                else if (node.catType == 1)
                    catType = Res.Res.sMsg_CatTypeFound;
                else if (node.catType == 2)
                    catType = Res.Res.sMsg_CatTypeProduct;
                else if (node.catType == 3)
                    catType = Res.Res.sMsg_CatTypeProductWithCatalog;
                else if (node.catType == 4)
                    catType = Res.Res.sMsg_CatTypeCatalog;
            }

            // GetProfile and GetConfig also write the combined value back into manufacturer and
            // program tags, so painting changes those tags.
            profile = GetProfile(e.Node);
            config = GetConfig(e.Node);
            distrib = node.distribution;

            // Only the first column moves with the node's indent, at bounds X + 36. The others are
            // absolute and build up from the header widths. For example, with catalog 200,
            // splitter 4, type 100 and splitter 4, the type column starts at 204 and the count
            // column at 308.
            var subItemX1 = e.Bounds.X + 20 + 16;
            var subItemX2 = colCatalogs.Width + splitCatalogs.Width;
            var subItemX3 = subItemX2 + colCatType.Width + splitCatType.Width;
            var subItemX4 = subItemX3 + colCount.Width + splitCount.Width;
            var subItemX5 = subItemX4 + colProfile.Width + splitProfile.Width;
            var subItemX6 = subItemX5 + colConfig.Width + splitConfig.Width;

            if (!string.IsNullOrEmpty(cat))
            {
                // The name column is given its header width minus 50 px, less 20 px per level. So
                // a 300 px header at level 2 leaves 210 px before the text is trimmed.
                cat = Utils.TrimStringToTextLength(cat, font, colCatalogs.Width - 50 - 20*e.Node.Level);
            }

            if (!string.IsNullOrEmpty(catType))
            {
                catType = Utils.TrimStringToTextLength(catType, font, colCatType.Width + splitCatType.Width);
            }

            if (!string.IsNullOrEmpty(tot))
            {
                tot = Utils.TrimStringToTextLength(tot, font, colCount.Width + splitCount.Width);
            }

            if (!string.IsNullOrEmpty(profile))
            {
                profile = Utils.TrimStringToTextLength(profile, font, colProfile.Width + splitProfile.Width);
            }

            if (!string.IsNullOrEmpty(config))
            {
                config = Utils.TrimStringToTextLength(config, font, colConfig.Width + splitConfig.Width);
            }

            if (!string.IsNullOrEmpty(distrib))
            {
                distrib = Utils.TrimStringToTextLength(distrib, font, colDistrib.Width);
            }

            //////////////////////////////////////

            int plusXMin = 16;
            // Here plusXMin is 16, which is not the 26 used for hit-testing in NodeMouseClick. The
            // two sets of offsets must be kept in step by hand.
            int plusXPad = 3;

            //////////////////////////////////////

            // cell rectangle
            var rectPlus = new Rectangle(new Point(e.Bounds.X + plusXPad + plusXMin, e.Bounds.Y + 1),
                                         new Size(plusXMin, plusXMin));

            // The band starts at x = 0 and is a fixed 18 px high, whatever the row height.
            if (m_coll.Contains(e.Node))
            {
                // in case of multiple treenodes selection
                var blueRect = new Rectangle(new Point(0, e.Bounds.Y), new Size(mWidth, 18));
                e.Graphics.FillRectangle(Brushes.LightBlue, blueRect);
            }

            // Draw the Plus Minus button
            if (e.Node.Nodes.Count > 0)
            {
                Image plusMinus = null;
                // The image sits at rectPlus.X + 5 − 3 − 16, which is bounds X + 5. Index 1 is
                // shown while collapsed and index 0 while expanded. Errors while drawing are
                // swallowed.
                var rectImage = new Rectangle(new Point(rectPlus.X + 5 - plusXPad - plusXMin, e.Bounds.Y + 3),
                                              new Size(9, 9));
                plusMinus = mImgList_PlusMinus.Images[1];
                if (e.Node.IsExpanded)
                {
                    plusMinus = mImgList_PlusMinus.Images[0];
                }

                try
                {
                    e.Graphics.DrawImage(plusMinus, rectImage);
                }
                catch
                {
                }
            }
            else if (e.Node.Nodes.Count == 0 && e.Node.Parent != null)
            {
                // Leaf rows draw green connectors. A stub goes from the middle of the row up to
                // the row above, and a line goes on down when the node is not the last child. The
                // parent's vertical line is drawn 16 px to the left, except under Root's last
                // child.
                var rectArrow = new Rectangle(new Point(rectPlus.X + plusXPad - plusXMin, e.Bounds.Y + 1),
                                              new Size(14, 14));

                if (Root != null && Root.Nodes.Count > 0)
                {
                    if (e.Node.Parent != Root.LastNode)
                    {
                        e.Graphics.DrawLine(myPen, new Point(rectArrow.X - plusXMin, rectArrow.Y - 2),
                                            new Point(rectArrow.X - plusXMin, rectArrow.Y + 15));
                    }
                }

                e.Graphics.DrawLine(myPen, new Point(rectArrow.X + 3, rectArrow.Y + 7),
                                    new Point(rectArrow.X + 12, rectArrow.Y + 7));
                e.Graphics.DrawLine(myPen, new Point(rectArrow.X + 3, rectArrow.Y + 7),
                                    new Point(rectArrow.X + 3, rectArrow.Y - 2));

                if (e.Node != e.Node.Parent.LastNode)
                {
                    e.Graphics.DrawLine(myPen, new Point(rectArrow.X + 3, rectArrow.Y + 7),
                                        new Point(rectArrow.X + 3, rectArrow.Y + 15));
                }
            }

            // Draw the Check each parent node + it childrens
            Image innerImage = null;
            // Drawn at bounds X + 21. The image index is checkStatus, so the list needs images at
            // indexes 0, 1 and 2.
            var rectCheckBox = new Rectangle(new Point(rectPlus.X + 2, e.Bounds.Y + 1), new Size(13, 13));
            innerImage = mImgList_CheckBox.Images[node.checkStatus];
            try
            {
                e.Graphics.DrawImage(innerImage, rectCheckBox);
            }
            catch
            {
            }

            // draw each node's text
            e.Graphics.DrawString(cat, font, Brushes.Black, subItemX1, e.Bounds.Y,
                                  new StringFormat());
            // Empty strings leave a column blank without shifting the columns after it.
            e.Graphics.DrawString(catType, font, Brushes.Black, subItemX2, e.Bounds.Y,
                                  new StringFormat());
            e.Graphics.DrawString(tot, font, Brushes.Black, subItemX3, e.Bounds.Y, new StringFormat());
            e.Graphics.DrawString(profile, font, Brushes.Black, subItemX4, e.Bounds.Y,
                                  new StringFormat());
            e.Graphics.DrawString(config, font, Brushes.Black, subItemX5, e.Bounds.Y,
                                  new StringFormat());
            e.Graphics.DrawString(distrib, font, Brushes.Black, subItemX6, e.Bounds.Y,
                                  new StringFormat());
        }

        /// <summary>
        /// Runs after the native selection changes. Ctrl adds or removes the node, Shift adds the
        /// range of rows between the anchor and the clicked node, and a plain selection replaces
        /// the list with this node.
        /// </summary>
        private void PELNEZATreeViewMAN_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var isControlPressed = (ModifierKeys == Keys.Control);
            var isShiftPressed = (ModifierKeys == Keys.Shift);

            // CTRL + selection
            if (isControlPressed)
            {
                if (!m_coll.Contains(e.Node)) // not contains, add node
                {
                    m_coll.Add(e.Node);
                }
                else // contains, remove node
                {
                    removePaintFromNodes();
                    m_coll.Remove(e.Node);
                }
                paintSelectedNodes();
            }
            // SHIFT + selection
            else if (isShiftPressed)
            {
                // The range is measured by flat pre-order indices from GetIndex, and the ends are
                // swapped so min ≤ max. Nodes already selected are not added twice.
                myQueue = new Queue();

                TreeNode first = m_firstNode ?? e.Node;
                TreeNode second = e.Node;

                int iFirst = GetIndex(first);
                int iSecond = GetIndex(second);

                if (iFirst > iSecond)
                {
                    TreeNode tmp = first;
                    first = second;
                    second = tmp;

                    iFirst = GetIndex(first);
                    iSecond = GetIndex(second);
                }

                GetNode(Root, iFirst, iSecond);

                foreach (TreeNode node in myQueue)
                    if (!m_coll.Contains(node))
                        m_coll.Add(node);
                paintSelectedNodes();
                m_firstNode = e.Node;
            }
            // single selection
            else
            {
                // A plain selection clears the highlight colors before emptying the list. The new
                // node is not painted here, because DrawNode draws the band for it.
                if (m_coll != null && m_coll.Count > 0)
                {
                    removePaintFromNodes();
                    m_coll.Clear();
                }
                m_coll.Add(e.Node);
            }
        }

        /// <summary>
        /// A Ctrl-click on a node that is already selected cancels the native selection and takes
        /// the node out of m_coll, so AfterSelect never sees that click.
        /// </summary>
        private void PELNEZATreeViewMAN_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            bool isControlPressed = (ModifierKeys == Keys.Control);
            bool isShiftPressed = (ModifierKeys == Keys.Shift);

            // if already treeview nodes exist in selection collection, cancel selection
            if (isControlPressed && m_coll.Contains(e.Node))
            {
                e.Cancel = true;
                removePaintFromNodes();
                m_coll.Remove(e.Node);

                paintSelectedNodes();
                return;
            }

            // for SHIFT selection
            m_lastNode = e.Node;
            // A plain or Ctrl selection moves the Shift anchor to this node. A Shift selection
            // keeps it.
            if (!isShiftPressed)
                m_firstNode = e.Node;
        }

        /// <summary>
        /// Each source tag is matched to the first destination node with the same manufacturerId,
        /// program and article. checkStatus is copied, and Checked is set only for 0 or 2, so a
        /// partial status 1 leaves Checked unchanged. isChecked is not copied.
        /// </summary>
        private void SyncObjects(List<GCPMan> source, List<TreeNode> destination)
        {
            foreach (var obj in source)
            {
                var treeResult = destination.Find(e => ((GCPMan) e.Tag).manufacturerId == obj.manufacturerId
                                                       && ((GCPMan) e.Tag).program == obj.program
                                                       && ((GCPMan) e.Tag).article == obj.article);

                if (treeResult == null) continue;

                ((GCPMan) treeResult.Tag).checkStatus = obj.checkStatus;

                switch (obj.checkStatus)
                {
                    case 0:
                        treeResult.Checked = false;
                        break;
                    case 2:
                        treeResult.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Articles return their own Profile. Programs compare each article with the first article.
        /// Manufacturers compare every article of every program with the first program's stored
        /// Profile. If any differ, the result is the "varies" text, which is also stored on the
        /// tag.
        /// </summary>
        private string GetProfile(TreeNode node)
        {
            bool varies = false;
            var obj = (GCPMan) node.Tag;
            var current = obj.Profile;

            if (obj.isManufacturer && obj.Childrens.Count > 0)
            {
                current = obj.Childrens[0].Profile;
                foreach (var program in obj.Childrens)
                {
                    foreach (var article in program.Childrens)
                    {
                        if (article.Profile != current)
                        {
                            varies = true;
                            // This break leaves only the inner loop. The outer loop goes on, but
                            // varies stays true.
                            break;
                        }
                    }
                }

                obj.Profile = varies ? Res.Res.sMsg_ProfileVaries : current;
            }

            if (obj.isProgram && obj.Childrens.Count > 0)
            {
                current = obj.Childrens[0].Profile;

                foreach (var article in obj.Childrens)
                {
                    if (article.Profile != current)
                    {
                        varies = true;
                        break;
                    }
                }

                obj.Profile = varies ? Res.Res.sMsg_ProfileVaries : current;
            }

            return varies ? Res.Res.sMsg_ProfileVaries : current;
        }

        /// <summary>
        /// Returns the tags in selection order inside a read-only wrapper.
        /// </summary>
        private IList GetSelectedObjects()
        {
            var list = new List<GCPMan>();
            foreach (var obj in SelectedNodes)
            {
                var node = (GCPMan) ((TreeNode) obj).Tag;
                list.Add(node);
            }

            return list.AsReadOnly();
        }

        /// <summary>
        /// Works the same way as GetProfile, but on Config.
        /// </summary>
        private string GetConfig(TreeNode node)
        {
            bool varies = false;
            var obj = (GCPMan) node.Tag;
            var current = obj.Config;

            if (obj.isManufacturer && obj.Childrens.Count > 0)
            {
                current = obj.Childrens[0].Config;
                foreach (var program in obj.Childrens)
                {
                    foreach (var article in program.Childrens)
                    {
                        if (article.Config != current)
                        {
                            varies = true;
                            break;
                        }
                    }
                }


                obj.Config = varies ? Res.Res.sMsg_ConfigVaries : current;
            }

            if (obj.isProgram && obj.Childrens.Count > 0)
            {
                current = obj.Childrens[0].Config;
                foreach (var article in obj.Childrens)
                {
                    if (article.Config != current)
                    {
                        varies = true;
                        break;
                    }
                }

                obj.Config = varies ? Res.Res.sMsg_ConfigVaries : current;
            }

            return varies ? Res.Res.sMsg_ConfigVaries : current;
        }

        /// <summary>
        /// Collects expanded nodes in pre-order, collapsed branches included, into the shared
        /// mTmpObjects. The read-only wrapper looks through to that list, so the next call changes
        /// a result returned earlier.
        /// </summary>
        private IList GetExpandedObjects()
        {
            mTmpObjects.Clear();
            foreach (TreeNode node in Nodes)
            {
                if (node.IsExpanded)
                    mTmpObjects.Add(node);

                GetExpandedObjects(node);
            }

            return mTmpObjects.AsReadOnly();
        }

        private void GetExpandedObjects(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                if (child.IsExpanded)
                    mTmpObjects.Add(child);

                GetExpandedObjects(child);
            }
        }

        private GCPMan GetSelectedItem()
        {
            var item = new GCPMan();
            if (m_coll.Count == 1)
                item = (GCPMan) ((TreeNode) m_coll[0]).Tag;

            return item;
        }

        // selection
        private void SelectChildren(TreeNode child)
        {
            myQueue.Enqueue(child);
            foreach (TreeNode node in child.Nodes)
            {
                SelectChildren(node);
            }
        }

        // check all child nodes in a node
        private void CheckChildren(TreeNode rootNode, bool isChecked)
        {
            foreach (TreeNode node in rootNode.Nodes)
            {
                var obj = (GCPMan) node.Tag;

                if (node.IsVisible)
                {
                    node.Checked = isChecked;
                }
                obj.checkStatus = isChecked ? 2 : 0;
                obj.isChecked = isChecked;

                if (node.Nodes.Count > 0)
                {
                    CheckChildren(node, isChecked);
                }
                SetParentStatus(node);
            }
        }

        /// <summary>
        /// Sets one node and its subtree to the given state and then recomputes its ancestors. It
        /// does nothing for null.
        /// </summary>
        private void SetNodeStatus(TreeNode node, bool bIsChecked)
        {
            if (node == null)
                return;

            var obj = (GCPMan) node.Tag;
            node.Checked = bIsChecked;
            obj.checkStatus = bIsChecked ? 2 : 0;

            if (bIsChecked)
            {
                CheckAllNodes(node.Nodes);
            }
            else
            {
                UncheckAllNodes(node.Nodes);
            }
            SetParentStatus(node);
        }

        /// <summary>
        /// Queues each visible node whose flat index lies in [min, max]. It still walks hidden
        /// children, because a visible node can sit under one that is not being counted.
        /// </summary>
        protected void GetNode(TreeNode treeNode, int min, int max) // to be able to SHIFT selection
        {
            if (treeNode.IsVisible)
            {
                int iCurrent = GetIndex(treeNode);
                if (min <= iCurrent && iCurrent <= max)
                {
                    myQueue.Enqueue(treeNode);
                }
            }

            // Traverse child node
            foreach (TreeNode tn in treeNode.Nodes)
            {
                GetNode(tn, min, max);
            }
        }

        /// <summary>
        /// Flat pre-order index of a node across the whole tree, collapsed nodes included. With
        /// top-level R0 holding children a and b, followed by R1, the indices are R0 = 0, a = 1, b
        /// = 2 and R1 = 1 + 2 = 3. R1's 2 comes from GetDecendantCount(R0).
        /// </summary>
        protected int GetIndex(TreeNode node) // to be able to SHIFT selection
        {
            int i = 0;
            if ((node.Index == 0) && (node.Parent == null))
            {
                return i;
            }

            i = 1;

            if (node.Index > 0)
            {
                for (TreeNode tn = node.PrevNode; tn != null; tn = tn.PrevNode)
                {
                    i = i + GetDecendantCount(tn);
                }
            }

            if (node.Parent == null)
            {
                return i;
            }
            return i + GetIndex(node.Parent);
        }

        /// <summary>
        /// Counts the node and everything under it. The first top-level node does not count itself,
        /// so R0 with two children counts 2, which matches the indices in GetIndex.
        /// </summary>
        protected int GetDecendantCount(TreeNode node) // to be able to SHIFT selection
        {
            int iCount = 0;
            if ((node.Index > 0) || (node.Parent != null))
                iCount = 1;

            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode tn in node.Nodes)
                {
                    iCount = iCount + GetDecendantCount(tn);
                }
            }
            else
            {
                return iCount;
            }
            return iCount;
        }

        /// <summary>
        /// True when parentNode is childNode itself or any of its ancestors, found by walking up
        /// the Parent chain.
        /// </summary>
        protected bool isParent(TreeNode parentNode, TreeNode childNode) // to check if parent
        {
            if (parentNode == childNode)
                return true;

            TreeNode p = childNode;
            bool found = false;

            while (!found && p != null)
            {
                p = p.Parent;
                found = (p == parentNode);
            }

            return found;
        }

        protected void paintSelectedNodes() // for selection
        {
            foreach (TreeNode item in m_coll)
            {
                item.BackColor = SystemColors.Highlight;
                item.ForeColor = SystemColors.HighlightText;
            }
        }

        /// <summary>
        /// Restores the control's default colors on every selected node. It reads those colors
        /// through the first node's TreeView, so nothing is reset when that node has been removed
        /// from the tree.
        /// </summary>
        protected void removePaintFromNodes() // for selection
        {
            if (m_coll.Count == 0)
                return;

            var tr = (TreeNode) m_coll[0];

            if (tr.TreeView != null)
            {
                Color bgCol = tr.TreeView.BackColor;
                Color forCol = tr.TreeView.ForeColor;

                foreach (TreeNode item in m_coll)
                {
                    item.BackColor = bgCol;
                    item.ForeColor = forCol;
                }
            }
        }

        // get all nodes in a tree view
        private IEnumerable<TreeNode> GetAllNodes(TreeNodeCollection Nodes)
        {
            foreach (TreeNode tn in Nodes)
            {
                yield return tn;
                foreach (TreeNode node in GetAllNodes(tn.Nodes))
                    yield return node;
            }
        }

        /// <summary>
        /// Yields tags in the same order as GetAllNodes. Nodes without a tag yield null.
        /// </summary>
        private IEnumerable<GCPMan> GetAllObjects(TreeNodeCollection Nodes)
        {
            foreach (TreeNode tn in Nodes)
            {
                var obj = (GCPMan) tn.Tag;
                yield return obj;
                foreach (TreeNode node in GetAllNodes(tn.Nodes))
                {
                    var nd = (GCPMan) node.Tag;
                    yield return nd;
                }
            }
        }

        /// <summary>
        /// Recomputes a parent's tag from its children and then repeats upward until a node with no
        /// parent. The parent becomes checked (2) only if every child's isChecked is true. It
        /// becomes partial (1) if the children's isChecked values differ or any child's checkStatus
        /// differs from the first child's. Otherwise it becomes unchecked (0). So children with
        /// statuses 2, 2, 0 make the parent 1, with Checked and isChecked false.
        /// </summary>
        public void SetParentStatus(TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            TreeNode pt = node.Parent;
            if (pt == null)
            {
                return;
            }

            var ptObj = (GCPMan) pt.Tag;
            int iStatus = 0;
            int nodeCount = pt.Nodes.Count;
            int firstStatus = 0;

            if (nodeCount > 0)
            {
                // A leaf's status is taken from isChecked, but a child with children of its own
                // uses its stored checkStatus, since only that can be 1.
                firstStatus = ((GCPMan) pt.Nodes[0].Tag).isChecked ? 2 : 0; // test ok
                if (pt.Nodes[0].Nodes.Count > 0)
                {
                    firstStatus = ((GCPMan) pt.Nodes[0].Tag).checkStatus;
                }
                iStatus = firstStatus;
                ptObj.checkStatus = firstStatus;
            }

            // If the first child is partial, the parent is partial too, without scanning the rest.
            // The parent's isChecked is left as it was.
            if (firstStatus == 1)
            {
                ptObj.checkStatus = 1;
                SetParentStatus(pt);
                return;
            }

            bool allChecked = true;
            bool allUnchecked = true;
            bool mixed = false;

            foreach (TreeNode nd in pt.Nodes)
            {
                var nodeObj = (GCPMan) nd.Tag;

                if (nodeObj.isChecked)
                    allUnchecked = false;
                else
                    allChecked = false;


                if (iStatus != nodeObj.checkStatus)
                {
                    iStatus = 1;
                    ptObj.checkStatus = 1;
                    mixed = true;
                    break;
                }
            }

            pt.Checked = false;
            ptObj.checkStatus = 0;
            ptObj.isChecked = false;
            if (allChecked)
            {
                pt.Checked = true;
                ptObj.checkStatus = 2;
                ptObj.isChecked = true;
            }

            if (((!allChecked && !allUnchecked)) || mixed)
            {
                ptObj.checkStatus = 1;
            }

            // Only the parent's row is repainted, so its checkbox image reflects the new status.
            var rect = new Rectangle(new Point(pt.Bounds.X, pt.Bounds.Y), new Size(pt.Bounds.Width, pt.Bounds.Height));
            Invalidate(rect);

            SetParentStatus(pt);
        }

        public void BackupTree()
        {
            // While filtered it does nothing, so the backup always holds the unfiltered tree.
            if (isFiltered)
                return;
            if (mBackupObjects == null)
                mBackupObjects = new List<GCPMan>();
            List<GCPMan> backupObjects = GetAllObjects(Nodes).ToList();
            mBackupObjects.Clear();
            mBackupObjects.AddRange(backupObjects);

            if (mBackupTree == null)
                mBackupTree = new TreeView();

            mBackupTree.BeginUpdate();
            mBackupTree.Nodes.Clear();

            var tmpNodes = new TreeNode[Nodes.Count];
            // The nodes are copied to an array first, and cloned from that array into the hidden
            // TreeView.
            Nodes.CopyTo(tmpNodes, 0);
            foreach (TreeNode node in tmpNodes)
            {
                mBackupTree.Nodes.Add((TreeNode) node.Clone());
            }

            mBackupTree.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the tree from clones of the backup and leaves the backup in place for later
        /// restores. It resets Root, copies check states from the last filter result onto matching
        /// nodes, and recomputes the status of each of Root's children. It can also expand a
        /// manufacturer Root, and then clears the filtered flag.
        /// </summary>
        public void RestoreTree(bool expandManufacturer = true)
        {
            if (mBackupTree == null || mBackupObjects == null)
                return;

            FilterText = string.Empty;
            BeginUpdate();
            Nodes.Clear();

            var tmpNodes = new TreeNode[mBackupTree.Nodes.Count];
            mBackupTree.Nodes.CopyTo(tmpNodes, 0);
            foreach (TreeNode node in tmpNodes)
            {
                Nodes.Add((TreeNode) node.Clone());
            }

            Root = Nodes[0]; // set new Root

            IList<TreeNode> nodes = GetAllNodes(Nodes).ToList();
            List<TreeNode> destinationObjects = new List<TreeNode>();
            destinationObjects.AddRange(nodes);
            nodes = null;
            if (FilteredObjects != null)
                SyncObjects(FilteredObjects, destinationObjects);
            destinationObjects = null;
            // HACK ¯\_(ツ)_/¯ Children strict count hack ¯\_(ツ)_/¯
            foreach (TreeNode child in Root.Nodes)
            {
                if (child.Nodes.Count > 0)
                {
                    SetParentStatus(child.Nodes[0]);
                }
            }

            if (expandManufacturer)
                ExpandManufacturer();

            Filtered = false;
            EndUpdate();
        }

        /// <summary>
        /// Returns the number of article rows whose name or varCode contains the text, ignoring
        /// case. An empty text, or no matches at all, leaves the tree as it is and returns 0.
        /// FilterText is stored in upper case even when empty.
        /// </summary>
        public int FilterTree(string text)
        {
            int totalResults = 0;
            FilterText = text.ToUpper();
            if (string.IsNullOrEmpty(text))
                return totalResults;

            // Reverse pre-order puts children before their parents. A program emptied by removing
            // its articles is therefore seen, and removed, before its manufacturer is checked.
            IList<TreeNode> taggedNodes = GetAllNodes(Nodes).Reverse().ToList();
            foreach (TreeNode tgNode in taggedNodes)
            {
                var node = (GCPMan) tgNode.Tag;
                if (node.isArticle)
                {
                    if (node.name.ToUpper().Contains(text.ToUpper()) ||
                        (!string.IsNullOrEmpty(node.varCode) && node.varCode.ToUpper().Contains(text.ToUpper())))
                        totalResults++;
                }
            }

            if (totalResults == 0)
                return totalResults;

            BeginUpdate(); // test ok
            // For example, with M holding P1 (articles AB, CD) and P2 (EF), filtering on "c" keeps
            // CD. It removes AB and EF, then P2 because it is now empty, and keeps P1 and M.
            foreach (TreeNode tgNode in taggedNodes)
            {
                var node = (GCPMan) tgNode.Tag;
                if (node.isArticle && (!node.name.ToUpper().Contains(text.ToUpper())) &&
                    (string.IsNullOrEmpty(node.varCode) || !node.varCode.ToUpper().Contains(text.ToUpper())))
                {
                    tgNode.Remove();
                }
            }

            foreach (TreeNode tgNode in taggedNodes)
            {
                var node = (GCPMan) tgNode.Tag;
                if (node.isProgram || node.isManufacturer)
                {
                    if (tgNode.Nodes.Count == 0)
                        tgNode.Remove();
                }
            }

            if (FilteredObjects == null)
                FilteredObjects = new List<GCPMan>();
            FilteredObjects.Clear();

            if (FilteredNodes == null)
                FilteredNodes = new List<TreeNode>();
            FilteredNodes.Clear();

            foreach (TreeNode tgNode in taggedNodes)
            {
                // Removed nodes have no TreeView, so only the rows that remain are recorded and
                // set Filtered.
                if (tgNode.TreeView != null)
                {
                    var node = (GCPMan) tgNode.Tag;
                    FilteredObjects.Add(node);
                    FilteredNodes.Add(tgNode);
                    Filtered = true;
                }
            }

            EndUpdate();
            return totalResults;
        }

        /// <summary>
        /// Checks Root and each child of Root together with its subtree. When filtered, it skips
        /// manufacturer and program children and leaves parents alone. The nodes argument is not
        /// read, and Root must be set.
        /// </summary>
        public void CheckMainNodes(TreeNodeCollection nodes)
        {
            Root.Checked = true;
            var obj = (GCPMan) Root.Tag;
            obj.checkStatus = 2;
            obj.isChecked = true;

            foreach (TreeNode node in Root.Nodes)
            {
                var nodeObj = (GCPMan) node.Tag;
                if (!isFiltered || (!nodeObj.isManufacturer && !nodeObj.isProgram))
                {
                    node.Checked = true;
                    nodeObj.checkStatus = 2;
                    nodeObj.isChecked = true;
                    CheckAllNodes(node.Nodes);
                }
            }

            if (!isFiltered)
            {
                foreach (TreeNode node in Root.Nodes)
                {
                    SetParentStatus(node);
                }
            }
        }

        /// <summary>
        /// The mirror of CheckMainNodes: it sets Root and the eligible subtrees to unchecked (0).
        /// </summary>
        public void UncheckMainNodes(TreeNodeCollection nodes)
        {
            Root.Checked = false;
            var obj = (GCPMan) Root.Tag;

            obj.checkStatus = 0;
            obj.isChecked = false;

            foreach (TreeNode node in Root.Nodes)
            {
                var nodeObj = (GCPMan) node.Tag;
                if (!isFiltered || (!nodeObj.isManufacturer && !nodeObj.isProgram))
                {
                    node.Checked = false;
                    nodeObj.checkStatus = 0;
                    nodeObj.isChecked = false;
                    UncheckAllNodes(node.Nodes);
                }
            }

            if (!isFiltered)
            {
                foreach (TreeNode node in Root.Nodes)
                {
                    SetParentStatus(node);
                }
            }
        }

        // Fonctionne avec la sélection des nodes
        // check all child nodes in a node
        public void CheckAllNodes(TreeNodeCollection nodes)
        {
            // Each node in the collection becomes 2 and so does its whole subtree. Only nodes
            // visible at that moment get Checked set. Calling this alone does not update
            // ancestors.
            foreach (TreeNode node in nodes)
            {
                var obj = (GCPMan) node.Tag;

                if (node.IsVisible)
                {
                    node.Checked = true;
                }

                obj.checkStatus = 2;
                obj.isChecked = true;
                CheckChildren(node, true);
            }
        }

        // uncheck all child nodes in a node
        public void UncheckAllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                var obj = (GCPMan) node.Tag;

                if (node.IsVisible)
                {
                    node.Checked = false;
                }

                obj.checkStatus = 0;
                obj.isChecked = false;
                CheckChildren(node, false);
            }
        }

        /// <summary>
        /// Adds every node under the given node whose status is 2 to m_coll, in pre-order. Callers
        /// must swap m_coll out first, as CheckedNodes does, or checked nodes get mixed into the
        /// selection.
        /// </summary>
        public void GetCheckedNodes(TreeNode node)
        {
            if (node == null)
                return;

            if (((GCPMan) node.Tag).checkStatus == 2)
            {
                m_coll.Add(node);
            }

            foreach (TreeNode tn in node.Nodes)
            {
                GetCheckedNodes(tn);
            }
        }

        public void SelectAll()
        {
            // Queues each top-level node and its subtree, replaces the selection with the queue
            // and highlights it.
            myQueue = new Queue();
            foreach (TreeNode nd in Nodes)
            {
                myQueue.Enqueue(nd);
                SelectChildren(nd);
            }

            m_coll.Clear();
            m_coll.AddRange(myQueue);
            paintSelectedNodes();
        }

        /// <summary>
        /// Builds the same text as DrawNode's first column, without trimming. A tag that is none of
        /// the three kinds gives an empty string.
        /// </summary>
        public string FormatTextItem(GCPMan node)
        {
            string text = string.Empty;
            if (node.isManufacturer)
            {
                text = Utils.GetManufacturerName(node.manufacturer);
            }
            else if (node.isProgram)
            {
                text = node.name + " (" + node.programName + ")";
            }
            else if (node.isArticle)
            {
                text = node.name;
                if (!string.IsNullOrEmpty(node.varCode))
                {
                    text = node.name + " (" + node.varCode + ")";
                }
            }

            return text;
        }

        /// <summary>
        /// Expand a Manufacturer item, if Root item is a Manufacturer
        /// </summary>
        public void ExpandManufacturer()
        {
            var obj = (GCPMan) Root.Tag;

            if (obj.isManufacturer)
            {
                Root.Expand();
            }
        }

        /// <summary>
        /// Forces Root and every node under it to checked (2). SetParentStatus(Root) then updates
        /// anything above Root, and returns at once when Root is top-level.
        /// </summary>
        public void CheckManufacturer()
        {
            /// Force checked statuse on the main Manufacturer item
            var obj = (GCPMan) Root.Tag;

            Root.Checked = true;
            obj.checkStatus = 2;
            obj.isChecked = true;
            CheckAllNodes(Root.Nodes);
            SetParentStatus(Root);
        }

        /// <summary>
        /// Saves the six header widths as semicolon-separated values in column order, for example
        /// "200;100;60;120;120;150". Splitter widths are not saved.
        /// </summary>
        public string SaveState()
        {
            string state = colCatalogs.Width + ";" + colCatType.Width + ";" + colCount.Width + ";" +
                           colProfile.Width + ";" + colConfig.Width + ";" + colDistrib.Width;
            return state;
        }

        /// <summary>
        /// Any string that does not split into exactly six parts is ignored. A parse failure stops
        /// at that part, and widths applied before it stay applied, so "200;x;..." sets only the
        /// catalog width.
        /// </summary>
        public void RestoreState(string state)
        {
            if (string.IsNullOrEmpty(state))
                return;
            try
            {
                string[] widths = state.Split(';');

                if (widths.Count() != 6)
                    return;

                colCatalogs.Width = int.Parse(widths[0]);
                colCatType.Width = int.Parse(widths[1]);
                colCount.Width = int.Parse(widths[2]);
                colProfile.Width = int.Parse(widths[3]);
                colConfig.Width = int.Parse(widths[4]);
                colDistrib.Width = int.Parse(widths[5]);
            }
            catch
            {
            }
        }
    }
}
