/*
 * A partial Windows Forms window that hosts one of two swappable tree views, each with its own
 * column-header panel, and reacts to clicks on those trees. The MAN variant wires six header
 * columns and the OBX variant wires three; each is created into the same two panels. When the user
 * clicks a selected node, the window loads the profile and configuration named by that selection
 * through the plugin's profile manager. A right click also builds a fresh context menu whose items
 * depend on the selection count, whether the node is an article, and whether the tree is filtered.
 * Checking a node marks the application settings as unsaved and refreshes the project name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BRAMETRA.X3gPlugin.GCPlugin.Properties;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
  public partial class PELNEZAMain : Form
  {
    /// <summary>
    /// Profile last loaded for the tree; the double-click handler reassigns it, and the right-click
    /// menu reads it to decide on the open-template item.
    /// </summary>
    private GCPProfile selectedProfile;
    private GCPConfigs selectedConfig;

    private string catLayout;

    private IContainer components;
    private Panel panel1;
    private Panel panel_Project;
    private Button btn_Reset;
    private TextBox txt_Search;
    private Panel panelGC;
    private Panel pnl_SettingsBack;
    private Panel pnl_Settings;
    private Panel pnl_PreviewProfile;
    private Panel pnl_StandardProfile;
    private ComboBox comboBox_Renderer;
    private Button btn_OspRayRemove;
    private Button btn_OspRayUseCurrent;
    private Label lbl_Profile_Renderer;
    private Label lbl_Profile_View;
    private Button btn_GetCameraProfile;
    private ComboBox comboBox_ViewFrom;
    private ComboBox comboBox_RenderStyle;
    private Button btn_SetCameraProfile;
    private Label lbl_Profile_RenderStyle;
    private Button btn_ExportProfile;
    private Panel pnl_EditProfile;
    private Label lbl_PixelsResolution;
    public CheckBox checkBox_ZoomToExtents;
    private Label label2;
    private Label lbl_Profile_Resolution;
    private TextBox textBox_Height;
    private Label lbl_Profile_ImageFormat;
    private TextBox textBox_Width;
    private ComboBox comboBox_ImageFormat;
    public CheckBox checkBox_ShadowPlane;
    private CheckBox checkBox_Orthographic;
    private Button btn_NewProfile;
    private Button btn_ImportProfile;
    private Label lbl_Profile_Profile;
    private ComboBox comboBox_Profile;
    private Button btn_PreviewProfile;
    private Button btn_DeleteProfile;
    private Button btn_RenameProfile;
    private Label lbl_Search;
    private MenuStrip menuStripGC;
    private Label label_Project;
    public PictureBox pictureBox_Preview;
    private Label labelStop;
    private Button btn_Search;
    private CheckBox checkBox_Transparent;
    private Panel pnl_FixedRes;
    private Panel pnl_FreeRes;
    private Label lbl_Profile_MaxRes;
    private TextBox textBox_MaxRes;
    private Label label1;
    private CheckBox checkBox_FixedRes;
    private ProgressBar progressBar_Render;
    private ProgressBar progressBar_RenderAll;
    public Label lbl_Resolution;
    public Label labelArticle;
    public ProgressBar progressBar1;
    public Label labelManufact;
    private Panel pnl_Props;
    public Label lbl_PropList;
    private Button btn_EditProps;
    public Label lbl_PropConfiguration;
    private ComboBox comboBox_Config;
    private GroupBox groupBox_Option;
    private RadioButton radioButton_Included;
    private RadioButton radioButton_Excluded;
    private Panel panel_Props;
    private Panel pnl_NameProfile;
    private Label lbl_Profile_Config;
    private Panel panel_PropTraversal;
    private Panel pnl_TreeViewHeader;
    private Panel pnl_Filter;
    private Panel panel2;
    private ImageList imageList_CheckBox;
    private ImageList imageList_PlusMinus;
    private ListView objectList_PropTraversal;
    private ListView objectList_Prop;
    private ColumnHeader ColHeader_Prop;
    private ColumnHeader ColumnHeader_Prop;
    private Panel panel5;
    private Panel panel4;
    private Panel panel3;
    private Panel panel6;
    private Panel panel7;
    private Panel pnl_PELNEZATreeView;
    private ColumnHeader ColHeader_PropValue;
    private ColumnHeader ColumnHeader_PropValue;
    private Panel pnl_Profile;

    /// <summary>
    /// Starts true and is raised to true again by the click handlers while they load a profile and
    /// configuration, then lowered to false once loading ends.
    /// </summary>
    private bool noPreview = true;

    /// <summary>
    /// InitializeComponent must run before Initialize so the designer-created controls exist when
    /// the form's own setup uses them.
    /// </summary>
    public PELNEZAMain()
    {
      InitializeComponent();
      Initialize();
    }

    #region EVENTS
    /// <summary>
    /// Turns on the control's DoubleBuffered property through reflection, since that property is
    /// protected and cannot be set from outside the control's class.
    /// </summary>
    public static void SetDoubleBuffered(Control c)
    {
      // In a Remote Desktop session the method returns at once, leaving the control's buffering as
      // it was.
      if (SystemInformation.TerminalServerSession) return;

      typeof(Control).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, true, null);
    }

    #endregion

    #region TreeView Model & Article

    /// <summary>
    /// Builds the MAN tree and its header panel, hands the header's labels and splitters to the
    /// tree, and attaches the tree's mouse and check handlers.
    /// </summary>
    private void CreatePelnezaTvMAN()
    {
      ucpcMAN = new ucPanelColumnsMAN();
      ucpcMAN.Parent = pnl_TreeViewHeader;
      ucpcMAN.Dock = DockStyle.Fill;
      
      pelnezaTVMAN = new PELNEZATreeViewMAN();
      pelnezaTVMAN.Parent = pnl_PELNEZATreeView;
      pelnezaTVMAN.Location = new Point(10, pnl_TreeViewHeader.Top + pnl_TreeViewHeader.Height);
      pelnezaTVMAN.Size = new Size(100, 100);
      // Dock Fill lays the tree out over the panel's free area, overriding the location and size
      // set above. BringToFront puts it first in the z-order, so it is docked last and fills
      // whatever other docked children leave.
      pelnezaTVMAN.Dock = DockStyle.Fill;
      pelnezaTVMAN.BringToFront();
      
      // The tree gets references to the header's own label and splitter controls, so both sides
      // share the same instances rather than copies.
      pelnezaTVMAN.colCatalogs = ucpcMAN.lbl_Catalogs;
      pelnezaTVMAN.splitCatalogs = ucpcMAN.splitter_Catalogs;
      pelnezaTVMAN.colCatType = ucpcMAN.lbl_CatType;
      pelnezaTVMAN.splitCatType = ucpcMAN.splitter_CatType;
      pelnezaTVMAN.colCount = ucpcMAN.lbl_Count;
      pelnezaTVMAN.splitCount = ucpcMAN.splitter_Count;
      pelnezaTVMAN.colProfile = ucpcMAN.lbl_Profile;
      pelnezaTVMAN.splitProfile = ucpcMAN.splitter_Profile;
      pelnezaTVMAN.colConfig = ucpcMAN.lbl_Config;
      pelnezaTVMAN.splitConfig = ucpcMAN.splitter_Config;
      pelnezaTVMAN.colDistrib = ucpcMAN.lbl_Distrib;

      pelnezaTVMAN.colCatalogs.Text = Res.Res.sMsg_TreeList_Column_Name;
      pelnezaTVMAN.colCatType.Text = Res.Res.sMsg_TreeList_Column_CatalogType;
      pelnezaTVMAN.colCount.Text = Res.Res.sMsg_TreeList_Column_CatalogCount;
      pelnezaTVMAN.colProfile.Text = Res.Res.sMsg_TreeList_Column_Profile;
      pelnezaTVMAN.colConfig.Text = Res.Res.sMsg_TreeList_Column_Config;
      pelnezaTVMAN.colDistrib.Text = Res.Res.sMsg_TreeList_Column_Distribution;

      // Each tree gets its own ImageList, filled in source order, so index 0 to 2 for check states
      // and 0 to 1 for plus/minus match the form's lists.
      pelnezaTVMAN.mImgList_CheckBox = new ImageList();
      pelnezaTVMAN.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[0]);
      pelnezaTVMAN.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[1]);
      pelnezaTVMAN.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[2]);
      pelnezaTVMAN.mImgList_PlusMinus = new ImageList();
      pelnezaTVMAN.mImgList_PlusMinus.Images.Add(imageList_PlusMinus.Images[0]);
      pelnezaTVMAN.mImgList_PlusMinus.Images.Add(imageList_PlusMinus.Images[1]);
      
      pelnezaTVMAN.MouseClick += PelnezaTVMAN_MouseClick;
      pelnezaTVMAN.DoubleClick += PelnezaTVMAN_DoubleClick;
      pelnezaTVMAN.AfterCheck += PelnezaTVMAN_AfterCheck;
    }

    /// <summary>
    /// Any check change marks the settings unsaved before the project name is redrawn from that
    /// state.
    /// </summary>
    private void PelnezaTVMAN_AfterCheck(object sender, TreeViewEventArgs e)
    {
      PluginMain.AppSettings.SetSaved(false);
      UpdateUI_SetProjectName();
    }

    private void PelnezaTVMAN_MouseClick(object sender, MouseEventArgs e)
    {
      // Right click: discard the previous menu, load the selection's profile and configuration,
      // then build a new menu to match the selection.
      if (e.Button == MouseButtons.Right)
      {
        // The old menu is disposed before it is replaced, so menus from earlier right clicks do
        // not pile up undisposed.
        pelnezaTVMAN.ContextMenuStrip?.Dispose();
        pelnezaTVMAN.ContextMenuStrip = null;
        IList nodes = pelnezaTVMAN.SelectedNodes;
        // With nothing selected no menu is built, and the tree keeps no context menu because it
        // was cleared above.
        if (nodes.Count == 0)
        {
          return;
        }

        Utils.ClearImage(pictureBox_Preview, lbl_Resolution);

        // isArticle stays false unless exactly one node is selected. With several nodes selected,
        // the article-only items are left out.
        bool isArticle = false;
        if (nodes.Count == 1)
        {
          foreach (TreeNode node in nodes)
          {
            isArticle = ((GCPMan)node.Tag).isArticle;
          }
        }

        ToolStripMenuItem tls_GetProperties = new ToolStripMenuItem();
        tls_GetProperties.Text = Res.Res.sMsg_MenuItem_GetProperties;
        tls_GetProperties.ToolTipText = Res.Res.sMsg_MenuItem_ToolTip_GetProperties;
        tls_GetProperties.Image = Resources.acPropEdit;
        tls_GetProperties.Click += TStripMenuItemGetProperties_Click;

        ToolStripMenuItem tls_ClearConfigProfile = new ToolStripMenuItem();
        tls_ClearConfigProfile.Text = Res.Res.sMsg_MenuItem_ClearConfigProfile;
        tls_ClearConfigProfile.ToolTipText = Res.Res.sMsg_MenuItem_ToolTip_ClearConfigProfile;
        tls_ClearConfigProfile.Image = Resources.acClearConfigurationProfile;
        tls_ClearConfigProfile.Click += TStripMenuItemClearConfigProfile_Click;

        ToolStripMenuItem tls_InsertArticle = new ToolStripMenuItem();
        tls_InsertArticle.Text = Res.Res.sMsg_MenuItem_InsertArticle;
        tls_InsertArticle.ToolTipText = Res.Res.sMsg_MenuItem_ToolTip_InsertArticle;
        tls_InsertArticle.Image = Resources.acProfileImport_16;
        tls_InsertArticle.Click += TStripMenuItemInsertArticle_Click;

        ToolStripMenuItem tls_OpenTemplate = new ToolStripMenuItem();
        tls_OpenTemplate.Text = Res.Res.sMsg_MenuItem_OpenTemplate;
        tls_OpenTemplate.ToolTipText = Res.Res.sMsg_MenuItem_ToolTip_OpenTemplate;
        tls_OpenTemplate.Image = Resources.acFileOpen_16;
        tls_OpenTemplate.Click += TStripMenuItemOpenTemplate_Click;

        ToolStripMenuItem tls_CheckAll = new ToolStripMenuItem();
        // The check and uncheck captions switch to their filtered wording when the tree is
        // filtered, so the user can tell they act on the filtered set.
        if (IsTreeFiltered())
        {
          tls_CheckAll.Text = Res.Res.sMsg_MenuItem_CheckAllFiltered;
        }
        else
        {
          tls_CheckAll.Text = Res.Res.sMsg_MenuItem_CheckAll;
        }
        tls_CheckAll.Image = Resources.acCheckAll;
        tls_CheckAll.Click += TStripMenuItemCheckAll_Click;

        ToolStripMenuItem tls_UncheckAll = new ToolStripMenuItem();
        if (IsTreeFiltered())
        {
          tls_UncheckAll.Text = Res.Res.sMsg_MenuItem_UncheckAllFiltered;
        }
        else
        {
          tls_UncheckAll.Text = Res.Res.sMsg_MenuItem_UncheckAll;
        }
        tls_UncheckAll.Image = Resources.acUnCheckAll;
        tls_UncheckAll.Click += TStripMenuItemUnCheckAll_Click;

        ToolStripMenuItem tls_CollapseAll = new ToolStripMenuItem();
        tls_CollapseAll.Text = Res.Res.sMsg_MenuItem_CollapseAll;
        tls_CollapseAll.Image = Resources.acCollapseAll;
        tls_CollapseAll.Click += TStripMenuItemCollapseAll_Click;

        ToolStripMenuItem tls_ExpandAll = new ToolStripMenuItem();
        tls_ExpandAll.Text = Res.Res.sMsg_MenuItem_ExpandAll;
        tls_ExpandAll.Image = Resources.acExpandAll;
        tls_ExpandAll.Click += TStripMenuItemExpandAll_Click;

        ContextMenuStrip renderMenuStrip = new ContextMenuStrip();

        // The profile and configuration are loaded only for a single selection; for several nodes
        // the fields keep whatever was loaded before.
        noPreview = true;
        if (nodes.Count == 1)
        {
          // With no project open, the profile is looked up as a global profile.
          bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();
          string profileState = GetProfileState(nodes);
          GCPProfile profileResult = PluginMain.FProfileManager.LoadProfile(profileState, isGlobalProfile);
          if (profileResult != null)
          {
            GetProfile(profileResult);
          }

          string configState = GetConfigState(nodes);
          GCPConfigs configsResult = PluginMain.FProfileManager.LoadConfig(configState);
          GetConfig(configsResult);
        }
        noPreview = false;

        if (nodes.Count == 1 & isArticle)
        {
          renderMenuStrip.Items.Add(tls_InsertArticle);

          // The open-template item needs three things: a loaded profile, a Renderer value equal to
          // 1, and a license that reports OSPRay as licensed.
          if (selectedProfile != null && selectedProfile.Renderer == 1)
          {
            if (PluginMain.FCIGLicense.IsOSPRayLicensed)
            {
              renderMenuStrip.Items.Add(tls_OpenTemplate);
            }
          }
        }

        // Unfiltered trees also offer collapse-all and expand-all; the filtered branch has the
        // same items without those two.
        if (!pelnezaTVMAN.Filtered)
        {
          if (nodes.Count == 1 & isArticle)
          {
            renderMenuStrip.Items.Add(tls_GetProperties);
            renderMenuStrip.Items.Add(new ToolStripSeparator());
          }
          renderMenuStrip.Items.Add(tls_ClearConfigProfile);
          renderMenuStrip.Items.Add(new ToolStripSeparator());
          renderMenuStrip.Items.Add(tls_CollapseAll);
          renderMenuStrip.Items.Add(tls_ExpandAll);
          renderMenuStrip.Items.Add(new ToolStripSeparator());
          renderMenuStrip.Items.Add(tls_CheckAll);
          renderMenuStrip.Items.Add(tls_UncheckAll);
        }
        else
        {
          if (nodes.Count == 1 & isArticle)
          {
            renderMenuStrip.Items.Add(tls_GetProperties);
            renderMenuStrip.Items.Add(new ToolStripSeparator());
          }
          renderMenuStrip.Items.Add(tls_ClearConfigProfile);
          renderMenuStrip.Items.Add(new ToolStripSeparator());
          renderMenuStrip.Items.Add(tls_CheckAll);
          renderMenuStrip.Items.Add(tls_UncheckAll);
        }

        pelnezaTVMAN.ContextMenuStrip = renderMenuStrip;
      }

      // Left click runs the same load as the right-click path, for any selection count, and builds
      // no menu. It also skips GetConfig when the configuration comes back null.
      if (e.Button == MouseButtons.Left)
      {
        IList nodes = pelnezaTVMAN.SelectedNodes;
        if (nodes.Count == 0)
        {
          return;
        }

        Utils.ClearImage(pictureBox_Preview, lbl_Resolution);

        noPreview = true;
        bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();
        string profileState = GetProfileState(nodes);
        GCPProfile profileResult = PluginMain.FProfileManager.LoadProfile(profileState, isGlobalProfile);
        if (profileResult != null)
        {
          GetProfile(profileResult);
        }

        string configState = GetConfigState(nodes);
        GCPConfigs configsResult = PluginMain.FProfileManager.LoadConfig(configState);
        if (configsResult != null)
        {
          GetConfig(configsResult);
        }
        noPreview = false;
      }
    }

    /// <summary>
    /// Double click reloads the profile named in the profile combo box and then asks for a preview
    /// with it. The tree stays disabled during loading so no further clicks arrive mid-load.
    /// </summary>
    private void PelnezaTVMAN_DoubleClick(object sender, EventArgs e)
    {
      pelnezaTVMAN.Enabled = false;

      bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();

      selectedProfile = PluginMain.FProfileManager.LoadProfile(comboBox_Profile.Text, isGlobalProfile);
      GetProfile(selectedProfile);

      pelnezaTVMAN.Enabled = true;

      // The preview starts only after the tree is re-enabled, using the profile just assigned to
      // selectedProfile.
      LoadPreview(true, selectedProfile);
    }

    /// <summary>
    /// Hides, disposes and nulls the MAN header and tree. The null checks make a second call, or a
    /// call before creation, do nothing beyond the null assignments.
    /// </summary>
    private void DeletePelnezaTvMAN()
    {
      if (ucpcMAN != null)
      {
        ucpcMAN.Visible = false;
        ucpcMAN.Dispose();
      }
      ucpcMAN = null;

      if (pelnezaTVMAN != null)
      {
        pelnezaTVMAN.Visible = false;
        pelnezaTVMAN.Dispose();
      }
      pelnezaTVMAN = null;
    }

    #endregion

    #region TreeView Model & Articles

    /// <summary>
    /// OBX counterpart of the MAN builder, with the same panel placement, docking order and
    /// image-list copying. It wires three header columns (articles, profile, configuration) and
    /// their two splitters.
    /// </summary>
    private void CreatePelnezaTvOBX()
    {
      ucpcOBX = new ucPanelColumnsOBX();
      ucpcOBX.Parent = pnl_TreeViewHeader;
      ucpcOBX.Dock = DockStyle.Fill;

      pelnezaTVOBX = new PELNEZATreeViewOBX();
      pelnezaTVOBX.Parent = pnl_PELNEZATreeView;
      pelnezaTVOBX.Location = new Point(10, pnl_TreeViewHeader.Top + pnl_TreeViewHeader.Height);
      pelnezaTVOBX.Size = new Size(100, 100);
      pelnezaTVOBX.Dock = DockStyle.Fill;
      pelnezaTVOBX.BringToFront();

      pelnezaTVOBX.colArticles = ucpcOBX.lbl_Articles;
      pelnezaTVOBX.splitArticles = ucpcOBX.splitter_Articles;
      pelnezaTVOBX.colProfile = ucpcOBX.lbl_Profile;
      pelnezaTVOBX.splitProfile = ucpcOBX.splitter_Profile;
      pelnezaTVOBX.colConfig = ucpcOBX.lbl_Config;

      pelnezaTVOBX.mImgList_CheckBox = new ImageList();
      pelnezaTVOBX.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[0]);
      pelnezaTVOBX.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[1]);
      pelnezaTVOBX.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[2]);
      pelnezaTVOBX.mImgList_PlusMinus = new ImageList();
      pelnezaTVOBX.mImgList_PlusMinus.Images.Add(imageList_PlusMinus.Images[0]);
      pelnezaTVOBX.mImgList_PlusMinus.Images.Add(imageList_PlusMinus.Images[1]);

      pelnezaTVOBX.MouseClick += PelnezaTVOBX_MouseClick;
      pelnezaTVOBX.DoubleClick += PelnezaTVOBX_DoubleClick;
      pelnezaTVOBX.AfterCheck += PelnezaTVOBX_AfterCheck;
    }

    /// <summary>
    /// Same effect as the MAN check handler: settings are marked unsaved and the project name is
    /// refreshed.
    /// </summary>
    private void PelnezaTVOBX_AfterCheck(object sender, TreeViewEventArgs e)
    {
      PluginMain.AppSettings.SetSaved(false);
      UpdateUI_SetProjectName();
    }

    #endregion
  }
}
