/*
 * Turns a TreeView into an owner-drawn, multi-column list whose nodes each carry a GCPManOBX in
 * Tag, and adds multi-selection, a three-state check mark and text filtering. The selection is the
 * ArrayList m_coll. The BeforeSelect, AfterSelect and NodeMouseClick handlers fill it according to
 * Ctrl, Shift and where the click lands, and DrawNode reads it to paint a highlight band. Check
 * state lives both in TreeNode.Checked and in the tag's checkStatus (0, 1 or 2). A click pushes it
 * down through CheckAllNodes and UncheckAllNodes and up through SetParentStatus, and DrawNode
 * picks the checkbox image by that number. Filtering expects BackupTree first: FilterTree deletes
 * non-matching nodes, and RestoreTree clones the saved nodes back and copies check states over
 * from the filtered results.
 */
using BRAMETRA.X3gPlugin.GCPlugin.Res;

using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System;

using BRAMETRA.Logging;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    public class PELNEZATreeViewOBX : TreeView
    {
        #region Definitions

        private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("OBX project");

        /// <summary>
        /// Updated only by the Resize handler and used by DrawNode as the width of the highlight
        /// band behind selected rows.
        /// </summary>
        private int mWidth { get; set;}
        /// <summary>
        /// These labels and splitters act as column headers. DrawNode reads their widths on every
        /// paint to place the profile and config text, so they must be assigned before the control
        /// first draws a node.
        /// </summary>
        public Label colArticles { get; set; }
        public Splitter splitArticles { get; set; }
        public Label colProfile { get; set; }
        public Splitter splitProfile { get; set; }
        public Label colConfig { get; set; }
        /// <summary>
        /// DrawNode uses image 1 of the plus/minus list for a collapsed node and image 0 for an
        /// expanded one. It indexes the checkbox list directly by checkStatus, so that list needs
        /// an image at positions 0, 1 and 2.
        /// </summary>
        public ImageList mImgList_PlusMinus { get; set; }
        public ImageList mImgList_CheckBox { get; set; }

        /// <summary>
        /// Written by BackupTree and by FilterTree. RestoreTree reads FilteredObjects to carry
        /// check marks made while filtered back into the restored tree.
        /// </summary>
        public List<GCPManOBX> BackupObjects { get { return mBackupObjects; } set { mBackupObjects = value; } }
        public List<GCPManOBX> FilteredObjects { get { return mFilteredObjects; } set { mFilteredObjects = value; } }
        public List<TreeNode> FilteredNodes { get { return mFilteredNodes; } set { mFilteredNodes = value; } }

        /// <summary>
        /// Returns the live selection list itself, not a copy.
        /// </summary>
        public ArrayList SelectedNodes
        {
            get { return m_coll; }
            // Unpaints the old selection before the list is replaced, so those nodes lose their
            // highlight colours, then paints the new list.
            set 
            {	
                // removed colored nodes
                removePaintFromNodes();
            
                // clear current selected nodes array list
                m_coll.Clear();
            
                // new selected nodes
                m_coll = value;
	        
      	        // Paint current selected nodes
	            paintSelectedNodes();
            }
        }
        /// <summary>
        /// Walks every node under Roots, expanded or not, and returns those whose tag has
        /// checkStatus 2; nodes with the partial status 1 are not included.
        /// </summary>
        public ArrayList CheckedNodes
        {
            get
            {
                //get the status off all nodes, include node not visible
                ArrayList selection = m_coll;
                // GetCheckedNodes appends to m_coll, so the selection is parked in a local and
                // m_coll gets an empty list; without this swap the checked nodes would be mixed
                // into the selection.
                m_coll = new ArrayList();
                foreach (TreeNode node in m_rootNodes)
                    GetCheckedNodes(node);

                ArrayList checkedNodes = m_coll;
                // Puts the parked selection back, leaving the caller's selection exactly as it
                // was.
                m_coll = selection;
                return checkedNodes;
            }
        }

        public List<TreeNode> Roots { get { return m_rootNodes; } set { m_rootNodes = value; } }
        /// <summary>
        /// These getters are recomputed from the current nodes on every read. Objects, for example,
        /// flattens every node's tag in depth-first order.
        /// </summary>
        public IList Objects { get { return GetAllObjects(Nodes).ToList(); } set { mObjects = value; } }
        public IList SelectedObjects { get { return GetSelectedObjects(); } set { mSelectedObjects = value; } }
        public IList ExpandedObjects { get { return GetExpandedObjects(); } set { mExpandedObjects = value; } }
        public GCPManOBX SelectedItem { get { return GetSelectedItem(); } set { mSelectedItem = value; } }
        public bool Filtered { get { return isFiltered; } set { isFiltered = value; } }
        public string FilterText { get { return mFilterText; } set { mFilterText = value; } }

        /// <summary>
        /// Scratch buffer refilled by GetExpandedObjects. The read-only wrapper it returns is a
        /// view over this same list, so an earlier result changes when ExpandedObjects is read
        /// again.
        /// </summary>
        private List<TreeNode> mTmpObjects = new List<TreeNode>();
        private IList mSelectedObjects;
        private IList mExpandedObjects;
        private GCPManOBX mSelectedItem;
        private List<TreeNode> m_rootNodes = new List<TreeNode>();
        /// <summary>
        /// Holds TreeNode objects in the order they were selected. The mouse, select and draw
        /// handlers all read it, and it starts as an empty list in the constructor.
        /// </summary>
        private ArrayList m_coll;       // for selection
        private TreeNode m_lastNode;    // for selectio
        private TreeNode m_firstNode;   // for selection
        /// <summary>
        /// Rebuilt by SelectAll and by Shift-selection to collect nodes before they are copied into
        /// m_coll.
        /// </summary>
        private Queue myQueue;          // for selection

        // OBX filters
        private TreeView mBackupTree;
        private IList mObjects;
        private List<GCPManOBX> mBackupObjects;
        private List<GCPManOBX> mFilteredObjects;
        private List<TreeNode> mFilteredNodes;
        private string mFilterText;
        /// <summary>
        /// Set by FilterTree once at least one node survives, and cleared by RestoreTree. While it
        /// is set, check clicks skip folders and parent refresh is skipped.
        /// </summary>
        private bool isFiltered { get; set; }

        #endregion

        /// <summary>
        /// Wires the selection, drawing, mouse, resize and keyboard handlers that carry all of the
        /// control's custom behaviour.
        /// </summary>
        public PELNEZATreeViewOBX()
        {          
            m_coll = new ArrayList();

            this.BeforeSelect += new TreeViewCancelEventHandler(PELNEZATreeViewOBX_BeforeSelect);
            this.AfterSelect += new TreeViewEventHandler(PELNEZATreeViewOBX_AfterSelect);
            this.DrawNode += new DrawTreeNodeEventHandler(PELNEZATreeViewOBX_DrawNode);
            this.NodeMouseClick += new TreeNodeMouseClickEventHandler(PELNEZATreeViewOBX_NodeMouseClick);

            this.Resize += new EventHandler(PELNEZATreeViewOBX_Resize);
            this.KeyDown += new KeyEventHandler(PELNEZATreeViewOBX_KeyDown);

            this.DoubleBuffered = true;
            this.BorderStyle = BorderStyle.None;

            this.CheckBoxes = false;
            // Native lines and plus/minus glyphs are switched off, and DrawNode draws its own
            // expand images, branch lines, checkboxes and column text.
            this.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.FullRowSelect = true;
            this.ShowLines = false;
            this.ShowPlusMinus = false;
            this.ShowRootLines = true; 

            // A newly built TreeView has no nodes, so this leaves Roots empty. Callers must assign
            // Roots after filling the tree; otherwise CheckRoots, CheckedNodes and the parent
            // refresh in RestoreTree have nothing to walk.
            Roots.Clear();
            foreach (TreeNode node in this.Nodes)
                Roots.Add(node);            
        }

        #region Methods

        private void PELNEZATreeViewOBX_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A
            if (e.Control && e.KeyCode == Keys.A)
            { 
                // SelectAll also takes collapsed descendants, unlike a Shift range, which only
                // takes visible nodes.
                SelectAll();
            }
        }

        private void PELNEZATreeViewOBX_Resize(object sender, EventArgs e)
        {
            // Cached so DrawNode can size the highlight band without reading Width during
            // painting.
            mWidth = this.Width;
        }
        
        /// <summary>
        /// Decides what a click did purely from its X position. Each level shifts both hit zones
        /// right by size + 7 = 19 px. At level 0 the checkbox zone is X 26 to 38 and the expand
        /// zone is X 3 to 15; at level 1 they are 45 to 57 and 22 to 34. Any other click makes the
        /// node the only selected one.
        /// </summary>
        private void PELNEZATreeViewOBX_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            int panelX = 26;    // substract the Level Offset from your X
            int imageX = 3;     // checkboxs offset 

            int size = 12;      // image size

            // CheckNode
            if (e.X >= panelX + (size + 7) * e.Node.Level && e.X <= panelX + size + (size + 7) * e.Node.Level)
            {
                // The new state is the inverse of the clicked node's isChecked, worked out once so
                // every node in a multi-selection gets the same state.
                bool bIsChecked = !((GCPManOBX)e.Node.Tag).isChecked;
                GCPManOBX currentObject;

                // A node outside the current selection toggles on its own; a click on a selected
                // node toggles the whole selection below.
                if (!m_coll.Contains(e.Node))
                {
                    currentObject = (GCPManOBX)e.Node.Tag;

                    // While filtered, folder checkboxes do not respond.
                    if (!isFiltered || (isFiltered && !currentObject.isFolder))
                    {
                        e.Node.Checked = bIsChecked;
                        // checkStatus 2 means checked and 0 means unchecked; SetParentStatus is
                        // the only place that produces 1.
                        currentObject.checkStatus = bIsChecked ? 2 : 0;
                        currentObject.isChecked = bIsChecked;

                        // Repaints only a 12 px square next to the click point, to show the new
                        // checkbox image.
                        Rectangle bounds = new Rectangle(new Point(e.X + imageX + size, e.Y + 1), new Size(size, size));
                        this.Invalidate(bounds);

                        if (currentObject.checkStatus == 2)
                        {
                            e.Node.Checked = true;
                            currentObject.checkStatus = 2;
                            currentObject.isChecked = true;

                            // The cascade to the subtree must run before SetParentStatus, because
                            // the parent's status is computed from the children's flags.
                            CheckAllNodes(e.Node.Nodes);
                        }
                        else if (currentObject.checkStatus == 0)
                        {
                            e.Node.Checked = false;
                            currentObject.checkStatus = 0;
                            currentObject.isChecked = false;

                            UncheckAllNodes(e.Node.Nodes);
                        }

                        // Recomputes every ancestor up to the top, so a partial or full state
                        // shows on the folders above.
                        SetParentStatus(e.Node);
                    }       
                }                   
                            
                // A click on a selected node applies bIsChecked to every selected node, including
                // the clicked one.
                if (m_coll.Contains(e.Node))
                {
                    foreach (TreeNode node in m_coll)
                    {
                        currentObject = (GCPManOBX)node.Tag;

                        if (!isFiltered || (isFiltered && !currentObject.isFolder))
                        {
                            node.Checked = bIsChecked;
                            currentObject.checkStatus = bIsChecked ? 2 : 0;
                            currentObject.isChecked = bIsChecked;

                            Rectangle bounds = new Rectangle(new Point(e.X + imageX + size, e.Y + 1), new Size(size, size));
                            this.Invalidate(bounds);

                            if (currentObject.checkStatus == 2)
                            {
                                node.Checked = true;
                                currentObject.checkStatus = 2;
                                currentObject.isChecked = true;

                                CheckAllNodes(node.Nodes);
                            }
                            else if (currentObject.checkStatus == 0)
                            {
                                node.Checked = false;
                                currentObject.checkStatus = 0;
                                currentObject.isChecked = false;

                                UncheckAllNodes(node.Nodes);
                            }
                        }
                    }

                    // While filtered, ancestors keep their old status, because the hidden siblings
                    // are no longer in the tree to be counted.
                    if (!isFiltered)
                    {
                        // update parents nodes status, only for non-filtered lists
                        foreach (TreeNode node in m_coll)
                            SetParentStatus(node);
                    }            
                }
            }

            // _End check

            // Expand/Colapsate the Node
            else if (e.X >= imageX + (size + 7) * e.Node.Level && e.X <= imageX + size + (size + 7) * e.Node.Level && e.Node.Nodes.Count > 0)
            {                
                // Collapse(true) leaves the descendants' own expanded state as it is, so expanding
                // again restores the inner layout.
                if (e.Node.IsExpanded)
                    e.Node.Collapse(true);
                else
                    e.Node.Expand();

                // The whole control is invalidated because expanding or collapsing moves every row
                // below this node.
                this.Invalidate();

                // Clicking the expand glyph also makes that node the sole selection.
                m_coll.Clear();
                m_coll.Add(e.Node);    
            }            
            else
            {
                // clear current selected nodes array list
                m_coll.Clear();

                // new selected nodes
                m_coll.Add(e.Node);
            }
        }

        /// <summary>
        /// Draws the whole row by hand: the highlight band, the expand glyph, guide lines, the
        /// checkbox image and three text columns. The columns are placed at absolute X positions
        /// taken from the header label widths.
        /// </summary>
        private void PELNEZATreeViewOBX_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Nodes with no area, such as those not yet laid out, are skipped.
            if (e.Bounds.Height < 1 || e.Bounds.Width < 1)
                return;

            int profileX;
            int offsetX;
            int configX = 20;
            int imageX;
            int padX; 
            int size = 16;   // image size

            TreeView tView = (TreeView)sender;

            Font font = tView.Font;
            Pen pen = Pens.Green;
            Image image = null;
            Rectangle bounds;

            GCPManOBX currentObject = (GCPManOBX)e.Node.Tag;

            string name = string.Empty;
            string config = string.Empty;
            string profile = string.Empty;

            // donwcast node
            currentObject = (GCPManOBX)e.Node.Tag;
            name = string.Empty;
            config = string.Empty;

            // Articles show GetName() and folders show folderName. If both flags are set the
            // folder name wins, and if neither is set the name column stays empty.
            if(currentObject.isArticle)
                name = currentObject.GetName();

            if (currentObject.isFolder)
                name = currentObject.folderName;

            // GetProfile may also rewrite the tag's Profile field as a side effect of painting.
            profile = GetProfile(e.Node);            
            config = currentObject.Config;

            // The name starts 36 px right of the node's own bounds (20 px plus the 16 px image
            // size), leaving room for the glyph and the checkbox.
            offsetX = e.Bounds.X + 20 + size;

            // Column X positions are absolute within the control, not relative to the node. For
            // example, colArticles 200 and splitArticles 3 give profileX 203; colProfile 120 and
            // splitProfile 3 then give configX 326.
            profileX = colArticles.Width + splitArticles.Width;
            configX = profileX + colProfile.Width + splitProfile.Width;

            if (!string.IsNullOrEmpty(name))
                name = Utils.TrimStringToTextLength(name, font, colArticles.Width - 50 - 20 * e.Node.Level);

            if (!string.IsNullOrEmpty(profile))
                profile = Utils.TrimStringToTextLength(profile, font, colProfile.Width + splitProfile.Width);

            if (!string.IsNullOrEmpty(config))
                config = Utils.TrimStringToTextLength(config, font, colConfig.Width);

            // draw background for selected node
            imageX = size;
            padX = 3;

            // Anchor square 19 px (padX + imageX) right of the node's bounds; the glyph,
            // guide-line and checkbox positions below are derived from it.
            bounds = new Rectangle(new Point(e.Bounds.X + padX + imageX, e.Bounds.Y + 1), new Size(size, size));

            if (m_coll.Contains(e.Node))
            {
                // The band is drawn from X 0 across mWidth and 18 px high, so it covers every
                // column, not just the node text.
                Rectangle rect = new Rectangle(new Point(0, e.Bounds.Y), new Size(mWidth, 18));
                e.Graphics.FillRectangle(Brushes.LightBlue, rect);
            }

            // draw unfolding handle (plus sign)
            if (e.Node.Nodes.Count > 0)
            {
                Image imgPM = null;
                Rectangle boundsPM;

                // bounds.X + 5 - padX - imageX works out to e.Bounds.X + 5, so the 9×9 glyph sits
                // 5 px into the node's own bounds.
                boundsPM = new Rectangle(new Point(bounds.X + 5 - padX - imageX, e.Bounds.Y + 3), new Size(9, 9));                

                imgPM = mImgList_PlusMinus.Images[1];
                if (e.Node.IsExpanded)
                    imgPM = mImgList_PlusMinus.Images[0];

                // If drawing the image throws, the glyph is left out and the rest of the row still
                // paints.
                try
                {
                    e.Graphics.DrawImage(imgPM, boundsPM);
                }
                catch
                {
                }
            }

            // draw vertical lines (it's hard)
            if (Roots.Count > 0 && e.Node.Parent != null && e.Node.Parent.Nodes.Count > 0 && e.Node.Level > 1)
            {
                // Nodes inside the subtree of the last root's last child get no vertical guide.
                // For the others, the line's X is e.Bounds.X + 6 - 16 - 19 × (Level - 2); that is
                // e.Bounds.X - 10 at level 2 and e.Bounds.X - 29 at level 3.
                TreeNode lastRootNode = Roots[Roots.Count - 1].LastNode;

                if (lastRootNode != null && !NodeContainsChild(lastRootNode, e.Node))
                {
                    Rectangle xRect = new Rectangle(new Point(bounds.X + padX - imageX, e.Bounds.Y + 1), new Size(14, 14));
                    e.Graphics.DrawLine(pen, new Point(xRect.X - size - (padX + size) * (e.Node.Level - 2), xRect.Y - 1), new Point(xRect.X - size - (padX + size) * (e.Node.Level - 2), xRect.Y + 16));
                }
            }

            // draw left branch lines
            if (e.Node.Nodes.Count == 0 && e.Node.Parent != null)
            {
                // Leaves get an elbow: a horizontal stub at mid-row and a stub up to the row
                // above. The downward stub is added only when a sibling follows, so the last child
                // ends in an L shape.
                Rectangle xRect = new Rectangle(new Point(bounds.X + padX - imageX, e.Bounds.Y + 1), new Size(14, 14));
                e.Graphics.DrawLine(pen, new Point(xRect.X + 3, xRect.Y + 7), new Point(xRect.X + 12, xRect.Y + 7));
                e.Graphics.DrawLine(pen, new Point(xRect.X + 3, xRect.Y + 7), new Point(xRect.X + 3, xRect.Y - 2));

                if (e.Node != e.Node.Parent.LastNode)
                    e.Graphics.DrawLine(pen, new Point(xRect.X + 3, xRect.Y + 7), new Point(xRect.X + 3, xRect.Y + 15));
            }

            // draw checkbox status
            image = null;
            // The 13×13 checkbox sits at e.Bounds.X + 21, which is bounds.X + 2.
            Rectangle imageRect = new Rectangle(new Point(bounds.X + 2, e.Bounds.Y + 1), new Size(13, 13));
            image = mImgList_CheckBox.Images[currentObject.checkStatus];            

            try
            {
                e.Graphics.DrawImage(image, imageRect);
            }
            catch
            {
            }

            // Keeps TreeNode.Checked in step with checkStatus on every paint; the partial status 1
            // leaves Checked untouched.
            switch (currentObject.checkStatus)
            {
                case 0:
                    e.Node.Checked = false;
                    break;
                case 2:
                    e.Node.Checked = true;
                    break;
                default:
                    break;
            }    

            // draw description text, profile and configs
            e.Graphics.DrawString(name, font, Brushes.Black, offsetX, e.Bounds.Y);
            e.Graphics.DrawString(profile, font, Brushes.Black, profileX, e.Bounds.Y);
            e.Graphics.DrawString(config, font, Brushes.Black, configX, e.Bounds.Y);
        }

        /// <summary>
        /// Plain Ctrl toggles a node in or out of the selection, and plain Shift adds a range; any
        /// other modifier state, including Ctrl+Shift, replaces the selection with this node.
        /// </summary>
        private void PELNEZATreeViewOBX_AfterSelect(object sender, TreeViewEventArgs e)
        {
            bool control = false;
            bool shift = false;

            control = (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control);
            shift = (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift);

            if (control)
            {
                if (!m_coll.Contains(e.Node))
                {
                    m_coll.Add(e.Node);
                }
                else
                {
                    removePaintFromNodes();
                    m_coll.Remove(e.Node);
                }

                paintSelectedNodes();
            }
            else if (shift)
            {
                // The range runs from the anchor m_firstNode to this node. GetIndex orders the two
                // so the range can be picked in either direction, and the range is added to the
                // existing selection rather than replacing it.
                myQueue = new Queue();

                TreeNode firstNode = m_firstNode ?? e.Node;
                TreeNode secondNode = e.Node;

                int firstIndex = GetIndex(firstNode);
                int secondIndex = GetIndex(secondNode);

                if (firstIndex > secondIndex)
                {
                    TreeNode temp = firstNode;
                    firstNode = secondNode;
                    secondNode = temp;

                    firstIndex = GetIndex(firstNode);
                    secondIndex = GetIndex(secondNode);
                }

                // Only nodes visible at the moment are collected, so children of collapsed nodes
                // inside the range are left out.
                foreach (TreeNode node in Nodes)
                    GetNode(node, firstIndex, secondIndex);

                foreach (TreeNode node in myQueue)
                    if (!m_coll.Contains(node))
                        m_coll.Add(node);

                paintSelectedNodes();

                // The anchor moves to the node just clicked, so the next Shift-click measures its
                // range from here.
                m_firstNode = e.Node;
            }
            else
            {
                // removed colored nodes
                removePaintFromNodes();

                // clear current selected nodes array list
                if (m_coll != null && m_coll.Count > 0)
                    m_coll.Clear();

                // new selected nodes
                m_coll.Add(e.Node);
            }
        }

        /// <summary>
        /// Ctrl-clicking an already selected node cancels the native selection and just removes the
        /// node from m_coll, so it is deselected rather than reselected.
        /// </summary>
        private void PELNEZATreeViewOBX_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            bool control = false;
            bool shift = false;

            control = (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control);
            shift = (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift);

            //remove selected node in control key mode and currently selected node is selected again
            if (control && m_coll.Contains(e.Node))
            {
                e.Cancel = true;
                removePaintFromNodes();
                m_coll.Remove(e.Node);
                paintSelectedNodes();
                return;
            }

            //set private class-level fields here (for example in PELNEZATreeViewOBX_AfterSelect)
            m_lastNode = e.Node;           // you can use this for further operation
            // Every selection made without Shift resets the anchor for later Shift ranges.
            if (!shift) 
                m_firstNode = e.Node;
        }

        /// <summary>
        /// For each source object, finds the first node whose tag has the same manufacturerId,
        /// program and article, and copies checkStatus into it. Checked is set only for statuses 0
        /// and 2. The search is linear per object, so the cost is source size times destination
        /// size.
        /// </summary>
        private void SyncObjects(List<GCPManOBX> source, List<TreeNode> destination)
        {
            foreach (GCPManOBX obj in source)
            {
                TreeNode tn = destination.Find(e => ((GCPManOBX)e.Tag).manufacturerId == obj.manufacturerId &&
                                                    ((GCPManOBX)e.Tag).program == obj.program &&
                                                    ((GCPManOBX)e.Tag).article == obj.article);
                if (tn != null)
                {
                    ((GCPManOBX)tn.Tag).checkStatus = obj.checkStatus;
                    switch (obj.checkStatus)
                    {
                        case 0:
                            tn.Checked = false;
                            break;
                        case 2:
                            tn.Checked = true;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Works from the tag's Childrens data list, not from tree nodes, so children removed by
        /// filtering still count. With children whose Profile values are "A","A" it stores and
        /// returns "A"; with "A","B" it stores and returns the resource text sMsg_ProfileVaries.
        /// Without children it returns the tag's own Profile unchanged.
        /// </summary>
        private string GetProfile(TreeNode node)
        {
            bool bFlag = false;
            GCPManOBX parentNode = (GCPManOBX)node.Tag;
            
            string firstProfile = parentNode.Profile;

            // has children?
            if (parentNode.Childrens.Count > 0)
            {
                firstProfile = parentNode.Childrens[0].Profile;

                foreach (GCPManOBX child in parentNode.Childrens)
                {
                    if (child.Profile != firstProfile)
                    {
                        bFlag = true;
                        break;
                    }
                }

                parentNode.Profile = (bFlag == true) ? X3gPlugin.GCPlugin.Res.Res.sMsg_ProfileVaries : firstProfile;
            }

            if (!bFlag)
                return firstProfile;

            return X3gPlugin.GCPlugin.Res.Res.sMsg_ProfileVaries;
        }

        /// <summary>
        /// True when child is node itself or any descendant of it; the whole subtree is visited
        /// even after a match.
        /// </summary>
        public bool NodeContainsChild(TreeNode node, TreeNode child)
        {
            bool contains = false;
            
            if (node == child)
                contains = true;

            foreach (TreeNode childNode in node.Nodes)
                if (NodeContainsChild(childNode, child))
                    contains = true;

            return contains;
        }

        /// <summary>
        /// Marks every node under Roots as checked (status 2). SetParentStatus returns at once for
        /// a root with no parent.
        /// </summary>
        public void CheckRoots()
        {
            foreach (TreeNode root in Roots)
            {
                GCPManOBX gcpNode = (GCPManOBX)root.Tag;

                root.Checked = true;
                gcpNode.checkStatus = 2;
                
                CheckAllNodes(root.Nodes);
                SetParentStatus(root);
            }
        }

        /// <summary>
        /// A new read-only list of the selected nodes' tags, in selection order.
        /// </summary>
        private IList GetSelectedObjects()
        {
            List<GCPManOBX> list = new List<GCPManOBX>();

            foreach (TreeNode node in SelectedNodes)
            {
                list.Add((GCPManOBX)node.Tag);
            }

            return list.AsReadOnly();
        }

        /// <summary>
        /// Despite the name, the list holds the expanded TreeNode objects in pre-order, not their
        /// tags.
        /// </summary>
        private IList GetExpandedObjects()
        {
            // Clear the list
            mTmpObjects.Clear();

            foreach (TreeNode root in Nodes)
            {
                // Add to the list
                if (root.IsExpanded)
                    mTmpObjects.Add(root);

                // Recursivity to childrens nodes
                GetExpandedObjects(root);
            }

            return mTmpObjects.AsReadOnly();
        }

        private void GetExpandedObjects(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                // Add to the list
                if (child.IsExpanded)
                    mTmpObjects.Add(child);
                
                // Recursivity to childrens nodes
                GetExpandedObjects(child);
            }
        }

        /// <summary>
        /// When zero or several nodes are selected, returns a newly constructed GCPManOBX instead
        /// of null.
        /// </summary>
        private GCPManOBX GetSelectedItem()
        {
            GCPManOBX item = new GCPManOBX();

            if (m_coll.Count == 1)
                item = (GCPManOBX)((TreeNode)m_coll[0]).Tag;

            return item;
        }

        public void SelectAll()
        {
            // Collected nodes go through myQueue and then replace m_coll in one step before
            // painting.
            myQueue = new Queue();

            foreach (TreeNode rootNode in this.Nodes)
            {
                myQueue.Enqueue(rootNode);
                SelectChildren(rootNode);
            }

            m_coll.Clear();
            m_coll.AddRange(myQueue);

            paintSelectedNodes();
        }  

        private void SelectChildren(TreeNode child)
        {
            myQueue.Enqueue(child);

            foreach (TreeNode childnodes in child.Nodes)
                SelectChildren(childnodes);
        }
        
        /// <summary>
        /// Sets each given node and its whole subtree to checked. It does not refresh the given
        /// nodes' own ancestors; callers follow it with SetParentStatus.
        /// </summary>
        public void CheckAllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            { 
                GCPManOBX currentObject = (GCPManOBX)node.Tag;

                node.Checked = true;

                currentObject.checkStatus = 2;
                currentObject.isChecked = true;

                CheckChildren(node, true);
            }
        }   
     
        /// <summary>
        /// Mirror of CheckAllNodes that sets status 0 and clears Checked throughout the subtree.
        /// </summary>
        public void UncheckAllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                GCPManOBX currentObject = (GCPManOBX)node.Tag;

                node.Checked = false;

                currentObject.checkStatus = 0;
                currentObject.isChecked = false;

                CheckChildren(node, false);
            }
        }

        /// <summary>
        /// Depth-first. SetParentStatus runs after each descendant and climbs to the top, so a
        /// subtree of n nodes at depth d costs roughly n × d parent recomputations.
        /// </summary>
        private void CheckChildren(TreeNode rootNode, bool isChecked)
        {
            foreach (TreeNode node in rootNode.Nodes)
            {
                GCPManOBX currentObject = (GCPManOBX)node.Tag;

                node.Checked = isChecked;

                currentObject.checkStatus = (isChecked ? 2 : 0);
                currentObject.isChecked = isChecked;

                if (node.Nodes.Count > 0)
                    CheckChildren(node, isChecked);

                SetParentStatus(node);
            }
        }

        /// <summary>
        /// Sets a node and its subtree to one state, then refreshes its ancestors; a null node is
        /// ignored.
        /// </summary>
        private void SetNodeStatus(TreeNode node, bool bIsChecked)
        {
            if(node == null)
                return;

            GCPManOBX gcpNode = (GCPManOBX)node.Tag;
            node.Checked = bIsChecked;
            gcpNode.checkStatus = (bIsChecked ? 2 : 0);

            if (bIsChecked)
                CheckAllNodes(node.Nodes);
            else
                UncheckAllNodes(node.Nodes);

            SetParentStatus(node);
        }

        /// <summary>
        /// Recomputes the parent's status from its children, then recurses up to the top. Leaf
        /// children are judged by Checked and inner children by their tag's checkStatus, so both
        /// must agree for each node. Example: three leaf children checked, checked, unchecked give
        /// a seed of 2; the third child's status 0 differs from it, so the parent becomes 1 with
        /// Checked false. Three unchecked children give status 0.
        /// </summary>
        private void SetParentStatus(TreeNode node)
        {
            if (node == null) 
                return;

            TreeNode parentNode = node.Parent;
            if(parentNode == null) 
                return; 

            GCPManOBX gcpNode = (GCPManOBX)parentNode.Tag;
            
            int iFstStatus = 0;
            int iTotalChildren = parentNode.Nodes.Count;
            int iTotalStatus = 0;

            if (iTotalChildren > 0)
            {
                // The first child seeds the comparison: a leaf gives 2 or 0 from Checked, and a
                // child with children gives its own status, possibly 1.
                iTotalStatus = (parentNode.Nodes[0].Checked) ? 2 : 0;
                
                if (parentNode.Nodes[0].Nodes.Count > 0)    // check childrens as well
                    iTotalStatus = ((GCPManOBX)parentNode.Nodes[0].Tag).checkStatus;

                iFstStatus = iTotalStatus;
                gcpNode.checkStatus = iTotalStatus;
            }

            // A partial first child makes the parent partial at once, with no need to scan the
            // siblings.
            if(iTotalStatus == 1)
            {
                gcpNode.checkStatus = 1;
                SetParentStatus(parentNode);
                return;
            }

            bool checkedParent = true;      // checked parent
            bool uncheckedParent = true;    // unchecked parent
            bool isGns = false;             // general status
            GCPManOBX child;

            // checkedParent survives only if every child is Checked, and uncheckedParent only if
            // none is. A status differing from the seed marks the parent mixed and stops the scan.
            foreach (TreeNode currentNode in parentNode.Nodes)
            {    
                child = (GCPManOBX)currentNode.Tag;   
                           
                if (currentNode.Checked)  // if root node is checked, all childs are checked...
                    uncheckedParent = false;
                else
                    checkedParent = false;

                if (iFstStatus != child.checkStatus)
                {
                    iFstStatus = 1;
                    gcpNode.checkStatus = 1;
                    isGns = true;
                    break;
                }
            }

            // The parent defaults to unchecked; full state needs all children Checked, and partial
            // state (1) also leaves Checked false.
            parentNode.Checked = false;
            gcpNode.checkStatus = 0;

            if (checkedParent == true)       // set as stronger option
            {
                parentNode.Checked = true;
                gcpNode.checkStatus = 2;
            }

            // Mixed Checked flags across more than one child, or any status mismatch, override the
            // result with partial (1).
            if (((checkedParent == false && uncheckedParent == false) && parentNode.Nodes.Count > 1) | isGns)
                gcpNode.checkStatus = 1;

            // Only the parent's row is repainted so its checkbox image follows the new status.
            Rectangle bounds = new Rectangle(new Point(parentNode.Bounds.X, parentNode.Bounds.Y), new Size(parentNode.Bounds.Width, parentNode.Bounds.Height));
            this.Invalidate(bounds);

            SetParentStatus(parentNode);
        }

        // Method to return a collection of checked nodes
        public void GetCheckedNodes(TreeNode node)
        {
            // Appends to m_coll, not to a separate list. CheckedNodes swaps m_coll around this
            // walk, so calling this directly would add nodes to the live selection.
            if (node == null)
                return;

            if (((GCPManOBX)(node.Tag)).checkStatus == 2)
                m_coll.Add(node);

            foreach (TreeNode childNode in node.Nodes)
                GetCheckedNodes(childNode);
        }

        /// <summary>
        /// Collects visible nodes whose pre-order index lies between min and max. It still descends
        /// through hidden nodes, and it recomputes GetIndex for each node.
        /// </summary>
        protected void GetNode(TreeNode treeNode, int min, int max)
        {
            if (treeNode.IsVisible)
            {
                int index = GetIndex(treeNode);
                if (min <= index && index <= max)
                    myQueue.Enqueue(treeNode);
            }
            
            foreach (TreeNode childNode in treeNode.Nodes)
                GetNode(childNode, min, max);
        }

        /// <summary>
        /// Returns the node's position in a pre-order count over all nodes, collapsed ones
        /// included. With roots A (children A1, A2) and B: A is 0; A1 is 1 + GetIndex(A) = 1; A2 is
        /// 1 + 1 (A1's count) = 2; B is 1 + GetDecendantCount(A) = 1 + 2 = 3.
        /// </summary>
        protected int GetIndex(TreeNode node)
        {
            // count node before one
            int count = 0;
            if (node.Index == 0 && node.Parent == null)
                return count; // root node
            else
                count = 1;
            if (node.Index > 0)
            {
                TreeNode tn = node.PrevNode;
                while (tn != null)
                {
                    count += this.GetDecendantCount(tn);
                    tn = tn.PrevNode;
                }
            }
            if (node.Parent == null)
                return count; //level = 1

            return count + GetIndex(node.Parent);
        }

        /// <summary>
        /// Subtree size including the node itself, except that the very first root does not count
        /// itself, which matches GetIndex giving that root 0.
        /// </summary>
        protected int GetDecendantCount(TreeNode node)
        {
            int count = 0;
            if (node.Index != 0 || node.Parent != null)
                count = 1;
            if (node.Nodes.Count == 0)
                return count;
            
            foreach (TreeNode childNode in node.Nodes)
                count += GetDecendantCount(childNode);
            
            return count;
        }

        /// <summary>
        /// True when parentNode is childNode or one of its ancestors.
        /// </summary>
        protected bool isParent(TreeNode parentNode, TreeNode childNode)
        {
            if (parentNode == childNode) return true;
            TreeNode tnLoop = childNode;
            bool isParent = false;
            while (!isParent && tnLoop != null)
            {
                if (tnLoop == parentNode)
                    isParent = true;
                tnLoop = tnLoop.Parent;
            }
            
            return isParent;
        }
        
        /// <summary>
        /// Sets system highlight colours on each selected node's BackColor and ForeColor.
        /// </summary>
        protected void paintSelectedNodes()
        {
            // paint the new nodes.
            foreach (TreeNode tn in m_coll)
            {
                tn.BackColor = SystemColors.Highlight;
                tn.ForeColor = SystemColors.HighlightText;
            }
        }
        
        /// <summary>
        /// Resets colours to the tree's own colours, taken from the first selected node. If that
        /// node is no longer in a tree, none of the nodes are reset.
        /// </summary>
        protected void removePaintFromNodes()
        {
            // remove colors from formerly selected nodes
            if (m_coll.Count == 0) return;
            TreeNode tn = (TreeNode)m_coll[0];
            if (tn.TreeView != null)
            {
                Color colBack = tn.TreeView.BackColor;
                Color colFore = tn.TreeView.ForeColor;
                foreach (TreeNode node in m_coll)
                {
                    node.BackColor = colBack;
                    node.ForeColor = colFore;
                }
            }
        }      

        /// <summary>
        /// Lazy recursive pre-order walk; each yield passes through every enclosing iterator, so
        /// deep trees cost more per node.
        /// </summary>
        private IEnumerable<TreeNode> GetAllNodes(TreeNodeCollection Nodes)
        {
            foreach (TreeNode tn in Nodes)
            {
                yield return tn;
                foreach (TreeNode n in GetAllNodes(tn.Nodes))
                    yield return n;
            }
        }

        /// <summary>
        /// Yields each top-level node's tag followed by every descendant's tag, in pre-order.
        /// </summary>
        private IEnumerable<GCPManOBX> GetAllObjects(TreeNodeCollection Nodes)
        {
            foreach (TreeNode tn in Nodes)
            {
                GCPManOBX n = (GCPManOBX)tn.Tag;
                yield return n;

                foreach (TreeNode t in GetAllNodes(tn.Nodes))
                {
                    GCPManOBX o = (GCPManOBX)t.Tag;
                    yield return o;
                }
            }
        }

        /// <summary>
        /// Does nothing while filtered, so the backup always holds the unfiltered tree. Objects and
        /// cloned nodes are refreshed together from the live tree.
        /// </summary>
        public void BackupTree()
        {
            // Is filtered, do not backup
            if (isFiltered)
                return;

            if (mBackupObjects == null)
                mBackupObjects = new List<GCPManOBX>();

            List<GCPManOBX> list = GetAllObjects(Nodes).ToList();

            mBackupObjects.Clear();
            mBackupObjects.AddRange(list);

            if (mBackupTree == null)
                mBackupTree = new TreeView();

            mBackupTree.BeginUpdate();
            mBackupTree.Nodes.Clear();

            TreeNode[] nodes = new TreeNode[Nodes.Count];
            Nodes.CopyTo(nodes, 0);

            foreach (TreeNode node in nodes)
                mBackupTree.Nodes.Add((TreeNode)node.Clone());            

            mBackupTree.EndUpdate();            
        }

        /// <summary>
        /// Replaces the nodes with fresh clones of the backup, so repeated restores work. It then
        /// copies check states made while filtered onto matching restored nodes and refreshes
        /// parent states, so those marks survive the swap.
        /// </summary>
        public void RestoreTree(bool expandManufacturer = true)
        {
            if (mBackupTree == null || mBackupObjects == null)
                return;

            // Clear filter text
            this.FilterText = string.Empty;

            this.BeginUpdate();

            this.Nodes.Clear();

            TreeNode[] nodes = new TreeNode[mBackupTree.Nodes.Count];
            mBackupTree.Nodes.CopyTo(nodes, 0);

            foreach (TreeNode node in nodes)
                this.Nodes.Add((TreeNode)node.Clone()); 

            IList<TreeNode> allObj = GetAllNodes(Nodes).ToList();

            List<TreeNode> newlist = new List<TreeNode>();
            newlist.AddRange(allObj);
            allObj = null;    // free array

            if (FilteredObjects != null)
                SyncObjects(FilteredObjects, newlist);
            newlist = null;   // free list

            // ... and update parents states too...
            foreach (TreeNode root in Roots)
            {
                // Recomputing from each root's first child walks SetParentStatus up to that root.
                if (root.Nodes.Count > 0)
                    SetParentStatus(root.Nodes[0]);
            }

            // Expand all manufacturers when no filter
            if (expandManufacturer)
                this.ExpandAll();

            // Cleared here, so BackupTree works again and the check handlers treat folders
            // normally.
            this.Filtered = false;
            this.EndUpdate();
        }

        /// <summary>
        /// Case-insensitive match on name or varCode, applied to articles only. If nothing matches,
        /// or the text is empty, the tree is left untouched and 0 is returned, though FilterText is
        /// still updated.
        /// </summary>
        public int FilterTree(string text)
        {
            int totalResults = 0;
            this.FilterText = text.ToUpper();

            // Exit if text is empty
            if (string.IsNullOrEmpty(text))
                return totalResults;

            // Reversed pre-order puts descendants before their ancestors. With folder F holding
            // only folder G holding a non-matching article: the article is removed, then G, now
            // empty, is removed before F is examined, so F goes too.
            IList<TreeNode> allObj = GetAllNodes(Nodes).Reverse().ToList();
            
            foreach (TreeNode node in allObj)
            {
                // Downcast tag
                GCPManOBX n = (GCPManOBX)node.Tag;

                // It is an article, search the text
                if(n.isArticle)
                    if (n.name.ToUpper().Contains(text.ToUpper()) || n.varCode.ToUpper().Contains(text.ToUpper()))                        
                        totalResults++;
            }

            // Nothing to filter, exit...
            if (totalResults == 0)
                return totalResults;

            // From here nodes are actually removed; they stay gone until RestoreTree rebuilds from
            // the backup.
            this.BeginUpdate();

            foreach (TreeNode node in allObj)
            {
                GCPManOBX n = (GCPManOBX)node.Tag;
                
                // It is an article and doesn't contain the text, remove node
                if (n.isArticle)
                    if (!n.name.ToUpper().Contains(text.ToUpper()) && !n.varCode.ToUpper().Contains(text.ToUpper()))
                        node.Remove();
            }

            foreach (TreeNode node in allObj)
            {
                GCPManOBX n = (GCPManOBX)node.Tag;

                // It is a folder and has no childrens, remove node
                if (n.isFolder && node.Nodes.Count == 0)
                    node.Remove();
            }

            // Create backup lists
            if (FilteredObjects == null)
                FilteredObjects = new List<GCPManOBX>();
            // The result lists hold the surviving folders as well as the matching articles, in
            // reversed pre-order.
            FilteredObjects.Clear();

            if (FilteredNodes == null)
                FilteredNodes = new List<TreeNode>();
            FilteredNodes.Clear();

            // Backup result nodes
            foreach (TreeNode node in allObj)
            {
                // Because .Remove() dispose the node, look for disposed nodes
                if (node.TreeView != null)
                {
                    // Downcast tag
                    GCPManOBX n = (GCPManOBX)node.Tag;

                    FilteredObjects.Add(n);
                    FilteredNodes.Add(node);

                    // Filtered is set only when at least one node survived.
                    this.Filtered = true;
                }
            }

            this.EndUpdate();

            return totalResults;
        }

        public string SaveState()
        {
            // Stores the three column widths as "articles;profile;config", for example
            // "200;120;150".
            return colArticles.Width.ToString() + ";" + 
                colProfile.Width.ToString() + ";" + 
                colConfig.Width.ToString();
        }

        public void RestoreState(string state)
        {
            if (string.IsNullOrEmpty(state))
                return;

            try
            {
                // Input that is empty or does not split into exactly three parts is ignored. A
                // parse failure stops at the failing part: "200;x;150" sets the articles width to
                // 200 and leaves the other two unchanged.
                string[] parts = state.Split(new char[] { ';' });

                if (parts.Count() != 3)
                    return;

                // Apply the loaded state
                colArticles.Width = int.Parse(parts[0]);
                colProfile.Width = int.Parse(parts[1]);
                colConfig.Width = int.Parse(parts[2]);
            }
            catch 
            {
            }

            return;
        }
        #endregion
    }
}
