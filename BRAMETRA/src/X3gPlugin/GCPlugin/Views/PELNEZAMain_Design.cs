/*
 * Builds the form's control tree, with a search filter and a bordered list panel on the left and
 * profile and property settings docked right; layout stays suspended until every control is set.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Collections.Generic;
using System.ComponentModel;

using BRAMETRA.X3gPlugin.GCPlugin.Properties;

#endregion

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
  public partial class PELNEZAMain : Form
  {
    #region Windows Form Designer generated code
    /// <summary>
    /// pnl_FreeRes and pnl_FixedRes sit at the same spot, as do btn_GetCameraProfile and the hidden
    /// btn_SetCameraProfile.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PELNEZAMain));
      this.panel1 = new System.Windows.Forms.Panel();
      this.panelGC = new System.Windows.Forms.Panel();
      this.pnl_PELNEZATreeView = new System.Windows.Forms.Panel();
      this.panel7 = new System.Windows.Forms.Panel();
      this.labelStop = new System.Windows.Forms.Label();
      this.labelManufact = new System.Windows.Forms.Label();
      this.labelArticle = new System.Windows.Forms.Label();
      this.progressBar1 = new System.Windows.Forms.ProgressBar();
      this.pnl_TreeViewHeader = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.pnl_Filter = new System.Windows.Forms.Panel();
      this.lbl_Search = new System.Windows.Forms.Label();
      this.txt_Search = new System.Windows.Forms.TextBox();
      this.btn_Search = new System.Windows.Forms.Button();
      this.btn_Reset = new System.Windows.Forms.Button();
      this.panel6 = new System.Windows.Forms.Panel();
      this.panel5 = new System.Windows.Forms.Panel();
      this.panel4 = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.pnl_SettingsBack = new System.Windows.Forms.Panel();
      this.pnl_Settings = new System.Windows.Forms.Panel();
      this.pnl_Props = new System.Windows.Forms.Panel();
      this.panel_PropTraversal = new System.Windows.Forms.Panel();
      this.objectList_Prop = new System.Windows.Forms.ListView();
      this.ColHeader_Prop = new System.Windows.Forms.ColumnHeader();
      this.ColHeader_PropValue = new System.Windows.Forms.ColumnHeader();
      this.lbl_Profile_Config = new System.Windows.Forms.Label();
      this.panel_Props = new System.Windows.Forms.Panel();
      this.objectList_PropTraversal = new System.Windows.Forms.ListView();
      this.ColumnHeader_Prop = new System.Windows.Forms.ColumnHeader();
      this.ColumnHeader_PropValue = new System.Windows.Forms.ColumnHeader();
      this.comboBox_Config = new System.Windows.Forms.ComboBox();
      this.groupBox_Option = new System.Windows.Forms.GroupBox();
      this.radioButton_Included = new System.Windows.Forms.RadioButton();
      this.radioButton_Excluded = new System.Windows.Forms.RadioButton();
      this.lbl_PropConfiguration = new System.Windows.Forms.Label();
      this.lbl_PropList = new System.Windows.Forms.Label();
      this.pnl_Profile = new System.Windows.Forms.Panel();
      this.pnl_NameProfile = new System.Windows.Forms.Panel();
      this.lbl_Profile_Profile = new System.Windows.Forms.Label();
      this.comboBox_Profile = new System.Windows.Forms.ComboBox();
      this.pnl_EditProfile = new System.Windows.Forms.Panel();
      this.checkBox_FixedRes = new System.Windows.Forms.CheckBox();
      this.pnl_FreeRes = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.lbl_Profile_MaxRes = new System.Windows.Forms.Label();
      this.textBox_MaxRes = new System.Windows.Forms.TextBox();
      this.pnl_FixedRes = new System.Windows.Forms.Panel();
      this.textBox_Width = new System.Windows.Forms.TextBox();
      this.textBox_Height = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.lbl_PixelsResolution = new System.Windows.Forms.Label();
      this.checkBox_Transparent = new System.Windows.Forms.CheckBox();
      this.checkBox_ZoomToExtents = new System.Windows.Forms.CheckBox();
      this.lbl_Profile_Resolution = new System.Windows.Forms.Label();
      this.lbl_Profile_ImageFormat = new System.Windows.Forms.Label();
      this.comboBox_ImageFormat = new System.Windows.Forms.ComboBox();
      this.checkBox_ShadowPlane = new System.Windows.Forms.CheckBox();
      this.checkBox_Orthographic = new System.Windows.Forms.CheckBox();
      this.pnl_StandardProfile = new System.Windows.Forms.Panel();
      this.comboBox_Renderer = new System.Windows.Forms.ComboBox();
      this.btn_OspRayRemove = new System.Windows.Forms.Button();
      this.btn_OspRayUseCurrent = new System.Windows.Forms.Button();
      this.lbl_Profile_Renderer = new System.Windows.Forms.Label();
      this.lbl_Profile_View = new System.Windows.Forms.Label();
      this.btn_GetCameraProfile = new System.Windows.Forms.Button();
      this.comboBox_ViewFrom = new System.Windows.Forms.ComboBox();
      this.comboBox_RenderStyle = new System.Windows.Forms.ComboBox();
      this.btn_SetCameraProfile = new System.Windows.Forms.Button();
      this.lbl_Profile_RenderStyle = new System.Windows.Forms.Label();
      this.pnl_PreviewProfile = new System.Windows.Forms.Panel();
      this.progressBar_RenderAll = new System.Windows.Forms.ProgressBar();
      this.progressBar_Render = new System.Windows.Forms.ProgressBar();
      this.pictureBox_Preview = new System.Windows.Forms.PictureBox();
      this.lbl_Resolution = new System.Windows.Forms.Label();
      this.btn_EditProps = new System.Windows.Forms.Button();
      this.btn_ExportProfile = new System.Windows.Forms.Button();
      this.btn_NewProfile = new System.Windows.Forms.Button();
      this.btn_ImportProfile = new System.Windows.Forms.Button();
      this.btn_PreviewProfile = new System.Windows.Forms.Button();
      this.btn_DeleteProfile = new System.Windows.Forms.Button();
      this.btn_RenameProfile = new System.Windows.Forms.Button();
      this.panel_Project = new System.Windows.Forms.Panel();
      this.menuStripGC = new System.Windows.Forms.MenuStrip();
      this.label_Project = new System.Windows.Forms.Label();
      this.imageList_CheckBox = new System.Windows.Forms.ImageList(this.components);
      this.imageList_PlusMinus = new System.Windows.Forms.ImageList(this.components);
      this.panel1.SuspendLayout();
      this.panelGC.SuspendLayout();
      this.pnl_PELNEZATreeView.SuspendLayout();
      this.panel7.SuspendLayout();
      this.pnl_TreeViewHeader.SuspendLayout();
      this.pnl_Filter.SuspendLayout();
      this.pnl_SettingsBack.SuspendLayout();
      this.pnl_Settings.SuspendLayout();
      this.pnl_Props.SuspendLayout();
      this.panel_PropTraversal.SuspendLayout();
      this.panel_Props.SuspendLayout();
      this.groupBox_Option.SuspendLayout();
      this.pnl_Profile.SuspendLayout();
      this.pnl_NameProfile.SuspendLayout();
      this.pnl_EditProfile.SuspendLayout();
      this.pnl_FreeRes.SuspendLayout();
      this.pnl_FixedRes.SuspendLayout();
      this.pnl_StandardProfile.SuspendLayout();
      this.pnl_PreviewProfile.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Preview)).BeginInit();
      this.panel_Project.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.panelGC);
      this.panel1.Controls.Add(this.panel_Project);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(953, 786);
      this.panel1.TabIndex = 40;
      // 
      // panelGC
      // 
      this.panelGC.Controls.Add(this.pnl_PELNEZATreeView);
      this.panelGC.Controls.Add(this.pnl_Filter);
      this.panelGC.Controls.Add(this.panel6);
      this.panelGC.Controls.Add(this.panel5);
      this.panelGC.Controls.Add(this.panel4);
      this.panelGC.Controls.Add(this.panel3);
      this.panelGC.Controls.Add(this.pnl_SettingsBack);
      this.panelGC.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelGC.Location = new System.Drawing.Point(0, 59);
      this.panelGC.Name = "panelGC";
      this.panelGC.Size = new System.Drawing.Size(953, 727);
      this.panelGC.TabIndex = 41;
      this.panelGC.Paint += new System.Windows.Forms.PaintEventHandler(this.panelGC_Paint);
      // 
      // pnl_PELNEZATreeView
      // 
      this.pnl_PELNEZATreeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pnl_PELNEZATreeView.Controls.Add(this.panel7);
      this.pnl_PELNEZATreeView.Controls.Add(this.pnl_TreeViewHeader);
      this.pnl_PELNEZATreeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnl_PELNEZATreeView.Location = new System.Drawing.Point(5, 41);
      this.pnl_PELNEZATreeView.Name = "pnl_PELNEZATreeView";
      this.pnl_PELNEZATreeView.Size = new System.Drawing.Size(659, 681);
      this.pnl_PELNEZATreeView.TabIndex = 41;
      this.pnl_PELNEZATreeView.Paint += new System.Windows.Forms.PaintEventHandler(this.pnl_PELNEZATreeView_Paint);
      this.pnl_PELNEZATreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnl_PELNEZATreeView_MouseMove);
      // 
      // panel7
      // 
      this.panel7.Controls.Add(this.labelStop);
      this.panel7.Controls.Add(this.labelManufact);
      this.panel7.Controls.Add(this.labelArticle);
      this.panel7.Controls.Add(this.progressBar1);
      this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel7.Location = new System.Drawing.Point(0, 638);
      this.panel7.Name = "panel7";
      this.panel7.Size = new System.Drawing.Size(657, 41);
      this.panel7.TabIndex = 56;
      // 
      // labelStop
      // 
      this.labelStop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
      this.labelStop.AutoSize = true;
      this.labelStop.Location = new System.Drawing.Point(308, 17);
      this.labelStop.Name = "labelStop";
      this.labelStop.Size = new System.Drawing.Size(51, 13);
      this.labelStop.TabIndex = 53;
      this.labelStop.Text = "labelStop";
      // 
      // labelManufact
      // 
      this.labelManufact.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
      this.labelManufact.AutoSize = true;
      this.labelManufact.Location = new System.Drawing.Point(5, 17);
      this.labelManufact.Name = "labelManufact";
      this.labelManufact.Size = new System.Drawing.Size(74, 13);
      this.labelManufact.TabIndex = 39;
      this.labelManufact.Text = "labelManufact";
      // 
      // labelArticle
      // 
      this.labelArticle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
      this.labelArticle.Location = new System.Drawing.Point(574, 15);
      this.labelArticle.Name = "labelArticle";
      this.labelArticle.Size = new System.Drawing.Size(76, 13);
      this.labelArticle.TabIndex = 40;
      this.labelArticle.Text = "labelArticle";
      this.labelArticle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // progressBar1
      // 
      this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.progressBar1.Location = new System.Drawing.Point(8, 7);
      this.progressBar1.Name = "progressBar1";
      this.progressBar1.Size = new System.Drawing.Size(640, 5);
      this.progressBar1.TabIndex = 38;
      // 
      // pnl_TreeViewHeader
      // 
      this.pnl_TreeViewHeader.Controls.Add(this.panel2);
      this.pnl_TreeViewHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnl_TreeViewHeader.Location = new System.Drawing.Point(0, 0);
      this.pnl_TreeViewHeader.Name = "pnl_TreeViewHeader";
      this.pnl_TreeViewHeader.Size = new System.Drawing.Size(657, 25);
      this.pnl_TreeViewHeader.TabIndex = 2;
      // 
      // panel2
      // 
      this.panel2.Location = new System.Drawing.Point(0, 27);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(659, 10);
      this.panel2.TabIndex = 11;
      // 
      // pnl_Filter
      // 
      this.pnl_Filter.Controls.Add(this.lbl_Search);
      this.pnl_Filter.Controls.Add(this.txt_Search);
      this.pnl_Filter.Controls.Add(this.btn_Search);
      this.pnl_Filter.Controls.Add(this.btn_Reset);
      this.pnl_Filter.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnl_Filter.Location = new System.Drawing.Point(5, 5);
      this.pnl_Filter.Name = "pnl_Filter";
      this.pnl_Filter.Size = new System.Drawing.Size(659, 36);
      this.pnl_Filter.TabIndex = 55;
      this.pnl_Filter.Paint += new System.Windows.Forms.PaintEventHandler(this.pnl_Filter_Paint);
      // 
      // lbl_Search
      // 
      this.lbl_Search.AutoSize = true;
      this.lbl_Search.Location = new System.Drawing.Point(5, 12);
      this.lbl_Search.Name = "lbl_Search";
      this.lbl_Search.Size = new System.Drawing.Size(44, 13);
      this.lbl_Search.TabIndex = 52;
      this.lbl_Search.Text = "Search:";
      // 
      // txt_Search
      // 
      this.txt_Search.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txt_Search.Location = new System.Drawing.Point(90, 9);
      this.txt_Search.Name = "txt_Search";
      this.txt_Search.Size = new System.Drawing.Size(351, 20);
      this.txt_Search.TabIndex = 8;
      this.txt_Search.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Search_KeyDown);
      this.txt_Search.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txt_Search_KeyUp);
      // 
      // btn_Search
      // 
      this.btn_Search.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btn_Search.Location = new System.Drawing.Point(447, 7);
      this.btn_Search.Name = "btn_Search";
      this.btn_Search.Size = new System.Drawing.Size(100, 23);
      this.btn_Search.TabIndex = 54;
      this.btn_Search.Text = "Filter";
      this.btn_Search.UseVisualStyleBackColor = true;
      this.btn_Search.Click += new System.EventHandler(this.btn_Search_Click);
      // 
      // btn_Reset
      // 
      this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btn_Reset.Location = new System.Drawing.Point(553, 7);
      this.btn_Reset.Name = "btn_Reset";
      this.btn_Reset.Size = new System.Drawing.Size(100, 23);
      this.btn_Reset.TabIndex = 7;
      this.btn_Reset.Text = "Clear filter";
      this.btn_Reset.UseVisualStyleBackColor = true;
      this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
      // 
      // panel6
      // 
      this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel6.Location = new System.Drawing.Point(5, 722);
      this.panel6.Name = "panel6";
      this.panel6.Size = new System.Drawing.Size(659, 5);
      this.panel6.TabIndex = 45;
      // 
      // panel5
      // 
      this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel5.Location = new System.Drawing.Point(5, 0);
      this.panel5.Name = "panel5";
      this.panel5.Size = new System.Drawing.Size(659, 5);
      this.panel5.TabIndex = 44;
      // 
      // panel4
      // 
      this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel4.Location = new System.Drawing.Point(664, 0);
      this.panel4.Name = "panel4";
      this.panel4.Size = new System.Drawing.Size(5, 727);
      this.panel4.TabIndex = 43;
      // 
      // panel3
      // 
      this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
      this.panel3.Location = new System.Drawing.Point(0, 0);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(5, 727);
      this.panel3.TabIndex = 42;
      // 
      // pnl_SettingsBack
      // 
      this.pnl_SettingsBack.Controls.Add(this.pnl_Settings);
      this.pnl_SettingsBack.Dock = System.Windows.Forms.DockStyle.Right;
      this.pnl_SettingsBack.Location = new System.Drawing.Point(669, 0);
      this.pnl_SettingsBack.Name = "pnl_SettingsBack";
      this.pnl_SettingsBack.Size = new System.Drawing.Size(284, 727);
      this.pnl_SettingsBack.TabIndex = 39;
      // 
      // pnl_Settings
      // 
      this.pnl_Settings.Controls.Add(this.pnl_Props);
      this.pnl_Settings.Controls.Add(this.pnl_Profile);
      this.pnl_Settings.Controls.Add(this.btn_EditProps);
      this.pnl_Settings.Controls.Add(this.btn_ExportProfile);
      this.pnl_Settings.Controls.Add(this.btn_NewProfile);
      this.pnl_Settings.Controls.Add(this.btn_ImportProfile);
      this.pnl_Settings.Controls.Add(this.btn_PreviewProfile);
      this.pnl_Settings.Controls.Add(this.btn_DeleteProfile);
      this.pnl_Settings.Controls.Add(this.btn_RenameProfile);
      this.pnl_Settings.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnl_Settings.Location = new System.Drawing.Point(0, 0);
      this.pnl_Settings.Name = "pnl_Settings";
      this.pnl_Settings.Size = new System.Drawing.Size(284, 698);
      this.pnl_Settings.TabIndex = 39;
      // 
      // pnl_Props
      // 
      this.pnl_Props.Controls.Add(this.panel_PropTraversal);
      this.pnl_Props.Controls.Add(this.lbl_Profile_Config);
      this.pnl_Props.Controls.Add(this.panel_Props);
      this.pnl_Props.Controls.Add(this.comboBox_Config);
      this.pnl_Props.Controls.Add(this.groupBox_Option);
      this.pnl_Props.Controls.Add(this.lbl_PropConfiguration);
      this.pnl_Props.Controls.Add(this.lbl_PropList);
      this.pnl_Props.Location = new System.Drawing.Point(92, 15);
      this.pnl_Props.Name = "pnl_Props";
      this.pnl_Props.Size = new System.Drawing.Size(272, 628);
      this.pnl_Props.TabIndex = 301;
      // 
      // panel_PropTraversal
      // 
      this.panel_PropTraversal.Controls.Add(this.objectList_Prop);
      this.panel_PropTraversal.Location = new System.Drawing.Point(11, 75);
      this.panel_PropTraversal.Name = "panel_PropTraversal";
      this.panel_PropTraversal.Size = new System.Drawing.Size(251, 222);
      this.panel_PropTraversal.TabIndex = 307;
      this.panel_PropTraversal.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_PropTraversal_Paint);
      // 
      // objectList_Prop
      // 
      this.objectList_Prop.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.objectList_Prop.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColHeader_Prop,
            this.ColHeader_PropValue});
      this.objectList_Prop.FullRowSelect = true;
      this.objectList_Prop.HideSelection = false;
      this.objectList_Prop.Location = new System.Drawing.Point(2, 2);
      this.objectList_Prop.Name = "objectList_Prop";
      this.objectList_Prop.Size = new System.Drawing.Size(247, 218);
      this.objectList_Prop.TabIndex = 79;
      this.objectList_Prop.UseCompatibleStateImageBehavior = false;
      this.objectList_Prop.View = System.Windows.Forms.View.Details;
      this.objectList_Prop.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.objectList_Prop_ItemDrag);
      // 
      // ColHeader_Prop
      // 
      this.ColHeader_Prop.Tag = "";
      this.ColHeader_Prop.Text = "Property";
      this.ColHeader_Prop.Width = 120;
      // 
      // ColHeader_PropValue
      // 
      this.ColHeader_PropValue.Tag = "";
      this.ColHeader_PropValue.Text = "Value";
      this.ColHeader_PropValue.Width = 120;
      // 
      // lbl_Profile_Config
      // 
      this.lbl_Profile_Config.AutoSize = true;
      this.lbl_Profile_Config.Location = new System.Drawing.Point(8, 10);
      this.lbl_Profile_Config.Name = "lbl_Profile_Config";
      this.lbl_Profile_Config.Size = new System.Drawing.Size(100, 13);
      this.lbl_Profile_Config.TabIndex = 306;
      this.lbl_Profile_Config.Text = "Configuration profile";
      // 
      // panel_Props
      // 
      this.panel_Props.Controls.Add(this.objectList_PropTraversal);
      this.panel_Props.Location = new System.Drawing.Point(11, 400);
      this.panel_Props.Name = "panel_Props";
      this.panel_Props.Size = new System.Drawing.Size(247, 217);
      this.panel_Props.TabIndex = 305;
      this.panel_Props.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Props_Paint);
      // 
      // objectList_PropTraversal
      // 
      this.objectList_PropTraversal.AllowDrop = true;
      this.objectList_PropTraversal.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.objectList_PropTraversal.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeader_Prop,
            this.ColumnHeader_PropValue});
      this.objectList_PropTraversal.FullRowSelect = true;
      this.objectList_PropTraversal.HideSelection = false;
      this.objectList_PropTraversal.Location = new System.Drawing.Point(2, 2);
      this.objectList_PropTraversal.Name = "objectList_PropTraversal";
      this.objectList_PropTraversal.Size = new System.Drawing.Size(243, 213);
      this.objectList_PropTraversal.TabIndex = 308;
      this.objectList_PropTraversal.UseCompatibleStateImageBehavior = false;
      this.objectList_PropTraversal.View = System.Windows.Forms.View.Details;
      this.objectList_PropTraversal.DragDrop += new System.Windows.Forms.DragEventHandler(this.objectList_PropTraversal_DragDrop);
      this.objectList_PropTraversal.DragOver += new System.Windows.Forms.DragEventHandler(this.objectList_PropTraversal_DragOver);
      this.objectList_PropTraversal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.objectList_PropTraversal_KeyDown);
      // 
      // ColumnHeader_Prop
      // 
      this.ColumnHeader_Prop.Tag = "";
      this.ColumnHeader_Prop.Text = "Property";
      this.ColumnHeader_Prop.Width = 120;
      // 
      // ColumnHeader_PropValue
      // 
      this.ColumnHeader_PropValue.Tag = "";
      this.ColumnHeader_PropValue.Text = "Value";
      this.ColumnHeader_PropValue.Width = 120;
      // 
      // comboBox_Config
      // 
      this.comboBox_Config.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox_Config.FormattingEnabled = true;
      this.comboBox_Config.Location = new System.Drawing.Point(11, 29);
      this.comboBox_Config.Name = "comboBox_Config";
      this.comboBox_Config.Size = new System.Drawing.Size(251, 21);
      this.comboBox_Config.TabIndex = 82;
      this.comboBox_Config.SelectedIndexChanged += new System.EventHandler(this.comboBox_Config_SelectedIndexChanged);
      // 
      // groupBox_Option
      // 
      this.groupBox_Option.Controls.Add(this.radioButton_Included);
      this.groupBox_Option.Controls.Add(this.radioButton_Excluded);
      this.groupBox_Option.Location = new System.Drawing.Point(11, 303);
      this.groupBox_Option.Name = "groupBox_Option";
      this.groupBox_Option.Size = new System.Drawing.Size(248, 74);
      this.groupBox_Option.TabIndex = 81;
      this.groupBox_Option.TabStop = false;
      this.groupBox_Option.Text = "These properties will be";
      // 
      // radioButton_Included
      // 
      this.radioButton_Included.AutoSize = true;
      this.radioButton_Included.Checked = true;
      this.radioButton_Included.Location = new System.Drawing.Point(25, 20);
      this.radioButton_Included.Name = "radioButton_Included";
      this.radioButton_Included.Size = new System.Drawing.Size(141, 17);
      this.radioButton_Included.TabIndex = 79;
      this.radioButton_Included.TabStop = true;
      this.radioButton_Included.Text = "Included in configuration";
      this.radioButton_Included.UseVisualStyleBackColor = true;
      this.radioButton_Included.CheckedChanged += new System.EventHandler(this.radioButton_Included_CheckedChanged);
      // 
      // radioButton_Excluded
      // 
      this.radioButton_Excluded.AutoSize = true;
      this.radioButton_Excluded.Location = new System.Drawing.Point(25, 43);
      this.radioButton_Excluded.Name = "radioButton_Excluded";
      this.radioButton_Excluded.Size = new System.Drawing.Size(156, 17);
      this.radioButton_Excluded.TabIndex = 80;
      this.radioButton_Excluded.Text = "Excluded from configuration";
      this.radioButton_Excluded.UseVisualStyleBackColor = true;
      this.radioButton_Excluded.CheckedChanged += new System.EventHandler(this.radioButton_Excluded_CheckedChanged);
      // 
      // lbl_PropConfiguration
      // 
      this.lbl_PropConfiguration.AutoSize = true;
      this.lbl_PropConfiguration.BackColor = System.Drawing.Color.Transparent;
      this.lbl_PropConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbl_PropConfiguration.Location = new System.Drawing.Point(8, 59);
      this.lbl_PropConfiguration.Name = "lbl_PropConfiguration";
      this.lbl_PropConfiguration.Size = new System.Drawing.Size(85, 13);
      this.lbl_PropConfiguration.TabIndex = 76;
      this.lbl_PropConfiguration.Text = "Article properties";
      // 
      // lbl_PropList
      // 
      this.lbl_PropList.AutoSize = true;
      this.lbl_PropList.BackColor = System.Drawing.Color.Transparent;
      this.lbl_PropList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbl_PropList.Location = new System.Drawing.Point(8, 384);
      this.lbl_PropList.Name = "lbl_PropList";
      this.lbl_PropList.Size = new System.Drawing.Size(114, 13);
      this.lbl_PropList.TabIndex = 73;
      this.lbl_PropList.Text = "Properties for selection";
      // 
      // pnl_Profile
      // 
      this.pnl_Profile.Controls.Add(this.pnl_NameProfile);
      this.pnl_Profile.Controls.Add(this.pnl_EditProfile);
      this.pnl_Profile.Controls.Add(this.pnl_StandardProfile);
      this.pnl_Profile.Controls.Add(this.pnl_PreviewProfile);
      this.pnl_Profile.Location = new System.Drawing.Point(5, 39);
      this.pnl_Profile.Name = "pnl_Profile";
      this.pnl_Profile.Size = new System.Drawing.Size(272, 676);
      this.pnl_Profile.TabIndex = 305;
      // 
      // pnl_NameProfile
      // 
      this.pnl_NameProfile.Controls.Add(this.lbl_Profile_Profile);
      this.pnl_NameProfile.Controls.Add(this.comboBox_Profile);
      this.pnl_NameProfile.Location = new System.Drawing.Point(3, 3);
      this.pnl_NameProfile.Name = "pnl_NameProfile";
      this.pnl_NameProfile.Size = new System.Drawing.Size(272, 54);
      this.pnl_NameProfile.TabIndex = 303;
      // 
      // lbl_Profile_Profile
      // 
      this.lbl_Profile_Profile.AutoSize = true;
      this.lbl_Profile_Profile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lbl_Profile_Profile.Location = new System.Drawing.Point(5, 7);
      this.lbl_Profile_Profile.Name = "lbl_Profile_Profile";
      this.lbl_Profile_Profile.Size = new System.Drawing.Size(36, 13);
      this.lbl_Profile_Profile.TabIndex = 64;
      this.lbl_Profile_Profile.Text = "Profile";
      // 
      // comboBox_Profile
      // 
      this.comboBox_Profile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox_Profile.FormattingEnabled = true;
      this.comboBox_Profile.Location = new System.Drawing.Point(8, 26);
      this.comboBox_Profile.Name = "comboBox_Profile";
      this.comboBox_Profile.Size = new System.Drawing.Size(251, 21);
      this.comboBox_Profile.TabIndex = 65;
      this.comboBox_Profile.TabStop = false;
      this.comboBox_Profile.SelectedIndexChanged += new System.EventHandler(this.comboBox_Profile_SelectedIndexChanged);
      // 
      // pnl_EditProfile
      // 
      this.pnl_EditProfile.Controls.Add(this.checkBox_FixedRes);
      this.pnl_EditProfile.Controls.Add(this.pnl_FreeRes);
      this.pnl_EditProfile.Controls.Add(this.pnl_FixedRes);
      this.pnl_EditProfile.Controls.Add(this.checkBox_Transparent);
      this.pnl_EditProfile.Controls.Add(this.checkBox_ZoomToExtents);
      this.pnl_EditProfile.Controls.Add(this.lbl_Profile_Resolution);
      this.pnl_EditProfile.Controls.Add(this.lbl_Profile_ImageFormat);
      this.pnl_EditProfile.Controls.Add(this.comboBox_ImageFormat);
      this.pnl_EditProfile.Controls.Add(this.checkBox_ShadowPlane);
      this.pnl_EditProfile.Controls.Add(this.checkBox_Orthographic);
      this.pnl_EditProfile.Location = new System.Drawing.Point(3, 157);
      this.pnl_EditProfile.Name = "pnl_EditProfile";
      this.pnl_EditProfile.Size = new System.Drawing.Size(272, 161);
      this.pnl_EditProfile.TabIndex = 200;
      this.pnl_EditProfile.TabStop = true;
      // 
      // checkBox_FixedRes
      // 
      this.checkBox_FixedRes.AutoSize = true;
      this.checkBox_FixedRes.Location = new System.Drawing.Point(244, 40);
      this.checkBox_FixedRes.Name = "checkBox_FixedRes";
      this.checkBox_FixedRes.Size = new System.Drawing.Size(15, 14);
      this.checkBox_FixedRes.TabIndex = 235;
      this.checkBox_FixedRes.UseVisualStyleBackColor = true;
      this.checkBox_FixedRes.CheckedChanged += new System.EventHandler(this.checkBox_FixedRes_CheckedChanged);
      this.checkBox_FixedRes.Click += new System.EventHandler(this.checkBox_FixedRes_Click);
      // 
      // pnl_FreeRes
      // 
      this.pnl_FreeRes.BackColor = System.Drawing.Color.Transparent;
      this.pnl_FreeRes.Controls.Add(this.label1);
      this.pnl_FreeRes.Controls.Add(this.lbl_Profile_MaxRes);
      this.pnl_FreeRes.Controls.Add(this.textBox_MaxRes);
      this.pnl_FreeRes.Location = new System.Drawing.Point(81, 32);
      this.pnl_FreeRes.Name = "pnl_FreeRes";
      this.pnl_FreeRes.Size = new System.Drawing.Size(160, 29);
      this.pnl_FreeRes.TabIndex = 234;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(138, 8);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(18, 13);
      this.label1.TabIndex = 226;
      this.label1.Text = "px";
      // 
      // lbl_Profile_MaxRes
      // 
      this.lbl_Profile_MaxRes.AutoSize = true;
      this.lbl_Profile_MaxRes.Location = new System.Drawing.Point(4, 8);
      this.lbl_Profile_MaxRes.Name = "lbl_Profile_MaxRes";
      this.lbl_Profile_MaxRes.Size = new System.Drawing.Size(91, 13);
      this.lbl_Profile_MaxRes.TabIndex = 225;
      this.lbl_Profile_MaxRes.Text = "The longest Edge";
      // 
      // textBox_MaxRes
      // 
      this.textBox_MaxRes.Location = new System.Drawing.Point(102, 5);
      this.textBox_MaxRes.Name = "textBox_MaxRes";
      this.textBox_MaxRes.Size = new System.Drawing.Size(34, 20);
      this.textBox_MaxRes.TabIndex = 223;
      this.textBox_MaxRes.Text = "2000";
      this.textBox_MaxRes.Enter += new System.EventHandler(this.textBox_MaxRes_Enter);
      this.textBox_MaxRes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_MaxRes_KeyDown);
      this.textBox_MaxRes.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_MaxRes_KeyUp);
      this.textBox_MaxRes.Leave += new System.EventHandler(this.textBox_MaxRes_Leave);
      // 
      // pnl_FixedRes
      // 
      this.pnl_FixedRes.BackColor = System.Drawing.Color.Transparent;
      this.pnl_FixedRes.Controls.Add(this.textBox_Width);
      this.pnl_FixedRes.Controls.Add(this.textBox_Height);
      this.pnl_FixedRes.Controls.Add(this.label2);
      this.pnl_FixedRes.Controls.Add(this.lbl_PixelsResolution);
      this.pnl_FixedRes.Location = new System.Drawing.Point(81, 32);
      this.pnl_FixedRes.Name = "pnl_FixedRes";
      this.pnl_FixedRes.Size = new System.Drawing.Size(153, 29);
      this.pnl_FixedRes.TabIndex = 233;
      // 
      // textBox_Width
      // 
      this.textBox_Width.Location = new System.Drawing.Point(7, 5);
      this.textBox_Width.Name = "textBox_Width";
      this.textBox_Width.Size = new System.Drawing.Size(40, 20);
      this.textBox_Width.TabIndex = 222;
      this.textBox_Width.Enter += new System.EventHandler(this.textBox_Width_Enter);
      this.textBox_Width.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_Width_KeyDown);
      this.textBox_Width.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_Width_KeyUp);
      this.textBox_Width.Leave += new System.EventHandler(this.textBox_Width_Leave);
      // 
      // textBox_Height
      // 
      this.textBox_Height.Location = new System.Drawing.Point(65, 5);
      this.textBox_Height.Name = "textBox_Height";
      this.textBox_Height.Size = new System.Drawing.Size(40, 20);
      this.textBox_Height.TabIndex = 223;
      this.textBox_Height.Enter += new System.EventHandler(this.textBox_Height_Enter);
      this.textBox_Height.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_Height_KeyDown);
      this.textBox_Height.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_Height_KeyUp);
      this.textBox_Height.Leave += new System.EventHandler(this.textBox_Height_Leave);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(50, 8);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(12, 13);
      this.label2.TabIndex = 63;
      this.label2.Text = "x";
      // 
      // lbl_PixelsResolution
      // 
      this.lbl_PixelsResolution.AutoSize = true;
      this.lbl_PixelsResolution.Location = new System.Drawing.Point(111, 8);
      this.lbl_PixelsResolution.Name = "lbl_PixelsResolution";
      this.lbl_PixelsResolution.Size = new System.Drawing.Size(34, 13);
      this.lbl_PixelsResolution.TabIndex = 70;
      this.lbl_PixelsResolution.Text = "Pixels";
      // 
      // checkBox_Transparent
      // 
      this.checkBox_Transparent.AutoSize = true;
      this.checkBox_Transparent.Location = new System.Drawing.Point(8, 71);
      this.checkBox_Transparent.Name = "checkBox_Transparent";
      this.checkBox_Transparent.Size = new System.Drawing.Size(194, 17);
      this.checkBox_Transparent.TabIndex = 230;
      this.checkBox_Transparent.Text = "Export with transparent background";
      this.checkBox_Transparent.UseVisualStyleBackColor = true;
      this.checkBox_Transparent.CheckedChanged += new System.EventHandler(this.checkBox_Transparent_CheckedChanged);
      this.checkBox_Transparent.Click += new System.EventHandler(this.checkBox_Transparent_Click);
      // 
      // checkBox_ZoomToExtents
      // 
      this.checkBox_ZoomToExtents.AutoSize = true;
      this.checkBox_ZoomToExtents.Location = new System.Drawing.Point(8, 94);
      this.checkBox_ZoomToExtents.Name = "checkBox_ZoomToExtents";
      this.checkBox_ZoomToExtents.Size = new System.Drawing.Size(118, 17);
      this.checkBox_ZoomToExtents.TabIndex = 224;
      this.checkBox_ZoomToExtents.TabStop = false;
      this.checkBox_ZoomToExtents.Text = "Zoom / Fit to article";
      this.checkBox_ZoomToExtents.UseVisualStyleBackColor = true;
      this.checkBox_ZoomToExtents.Click += new System.EventHandler(this.checkBox_ZoomToExtents_Click);
      // 
      // lbl_Profile_Resolution
      // 
      this.lbl_Profile_Resolution.AutoSize = true;
      this.lbl_Profile_Resolution.Location = new System.Drawing.Point(5, 42);
      this.lbl_Profile_Resolution.Name = "lbl_Profile_Resolution";
      this.lbl_Profile_Resolution.Size = new System.Drawing.Size(57, 13);
      this.lbl_Profile_Resolution.TabIndex = 60;
      this.lbl_Profile_Resolution.Text = "Resolution";
      // 
      // lbl_Profile_ImageFormat
      // 
      this.lbl_Profile_ImageFormat.AutoSize = true;
      this.lbl_Profile_ImageFormat.Location = new System.Drawing.Point(5, 10);
      this.lbl_Profile_ImageFormat.Name = "lbl_Profile_ImageFormat";
      this.lbl_Profile_ImageFormat.Size = new System.Drawing.Size(68, 13);
      this.lbl_Profile_ImageFormat.TabIndex = 51;
      this.lbl_Profile_ImageFormat.Text = "Image format";
      // 
      // comboBox_ImageFormat
      // 
      this.comboBox_ImageFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox_ImageFormat.FormattingEnabled = true;
      this.comboBox_ImageFormat.Items.AddRange(new object[] {
            "JPEG (*.jpg)",
            "PNG (*.png)"});
      this.comboBox_ImageFormat.Location = new System.Drawing.Point(146, 7);
      this.comboBox_ImageFormat.Name = "comboBox_ImageFormat";
      this.comboBox_ImageFormat.Size = new System.Drawing.Size(113, 21);
      this.comboBox_ImageFormat.TabIndex = 52;
      this.comboBox_ImageFormat.TabStop = false;
      this.comboBox_ImageFormat.SelectedIndexChanged += new System.EventHandler(this.comboBox_ImageFormat_SelectedIndexChanged);
      this.comboBox_ImageFormat.Click += new System.EventHandler(this.comboBox_ImageFormat_Click);
      // 
      // checkBox_ShadowPlane
      // 
      this.checkBox_ShadowPlane.AutoSize = true;
      this.checkBox_ShadowPlane.Location = new System.Drawing.Point(8, 117);
      this.checkBox_ShadowPlane.Name = "checkBox_ShadowPlane";
      this.checkBox_ShadowPlane.Size = new System.Drawing.Size(125, 17);
      this.checkBox_ShadowPlane.TabIndex = 225;
      this.checkBox_ShadowPlane.TabStop = false;
      this.checkBox_ShadowPlane.Text = "Show Shadow Plane";
      this.checkBox_ShadowPlane.UseVisualStyleBackColor = true;
      this.checkBox_ShadowPlane.Click += new System.EventHandler(this.checkBox_ShadowPlane_Click);
      // 
      // checkBox_Orthographic
      // 
      this.checkBox_Orthographic.AutoSize = true;
      this.checkBox_Orthographic.Location = new System.Drawing.Point(8, 140);
      this.checkBox_Orthographic.Name = "checkBox_Orthographic";
      this.checkBox_Orthographic.Size = new System.Drawing.Size(138, 17);
      this.checkBox_Orthographic.TabIndex = 226;
      this.checkBox_Orthographic.TabStop = false;
      this.checkBox_Orthographic.Text = "Use Orthographic mode";
      this.checkBox_Orthographic.UseVisualStyleBackColor = true;
      this.checkBox_Orthographic.Click += new System.EventHandler(this.checkBox_Orthographic_Click);
      // 
      // pnl_StandardProfile
      // 
      this.pnl_StandardProfile.Controls.Add(this.comboBox_Renderer);
      this.pnl_StandardProfile.Controls.Add(this.btn_OspRayRemove);
      this.pnl_StandardProfile.Controls.Add(this.btn_OspRayUseCurrent);
      this.pnl_StandardProfile.Controls.Add(this.lbl_Profile_Renderer);
      this.pnl_StandardProfile.Controls.Add(this.lbl_Profile_View);
      this.pnl_StandardProfile.Controls.Add(this.btn_GetCameraProfile);
      this.pnl_StandardProfile.Controls.Add(this.comboBox_ViewFrom);
      this.pnl_StandardProfile.Controls.Add(this.comboBox_RenderStyle);
      this.pnl_StandardProfile.Controls.Add(this.btn_SetCameraProfile);
      this.pnl_StandardProfile.Controls.Add(this.lbl_Profile_RenderStyle);
      this.pnl_StandardProfile.Location = new System.Drawing.Point(3, 60);
      this.pnl_StandardProfile.Name = "pnl_StandardProfile";
      this.pnl_StandardProfile.Size = new System.Drawing.Size(272, 91);
      this.pnl_StandardProfile.TabIndex = 100;
      // 
      // comboBox_Renderer
      // 
      this.comboBox_Renderer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox_Renderer.FormattingEnabled = true;
      this.comboBox_Renderer.Location = new System.Drawing.Point(87, 3);
      this.comboBox_Renderer.Name = "comboBox_Renderer";
      this.comboBox_Renderer.Size = new System.Drawing.Size(120, 21);
      this.comboBox_Renderer.TabIndex = 77;
      this.comboBox_Renderer.TabStop = false;
      this.comboBox_Renderer.SelectedIndexChanged += new System.EventHandler(this.comboBox_Renderer_SelectedIndexChanged);
      this.comboBox_Renderer.Click += new System.EventHandler(this.comboBox_Renderer_Click);
      // 
      // btn_OspRayRemove
      // 
      this.btn_OspRayRemove.FlatAppearance.BorderSize = 0;
      this.btn_OspRayRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_OspRayRemove.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acDelete_16;
      this.btn_OspRayRemove.Location = new System.Drawing.Point(237, 3);
      this.btn_OspRayRemove.Name = "btn_OspRayRemove";
      this.btn_OspRayRemove.Size = new System.Drawing.Size(22, 22);
      this.btn_OspRayRemove.TabIndex = 79;
      this.btn_OspRayRemove.TabStop = false;
      this.btn_OspRayRemove.UseVisualStyleBackColor = true;
      this.btn_OspRayRemove.Click += new System.EventHandler(this.btn_OspRayRemove_Click);
      // 
      // btn_OspRayUseCurrent
      // 
      this.btn_OspRayUseCurrent.FlatAppearance.BorderSize = 0;
      this.btn_OspRayUseCurrent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_OspRayUseCurrent.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acTemplateAdd_16;
      this.btn_OspRayUseCurrent.Location = new System.Drawing.Point(213, 3);
      this.btn_OspRayUseCurrent.Name = "btn_OspRayUseCurrent";
      this.btn_OspRayUseCurrent.Size = new System.Drawing.Size(22, 22);
      this.btn_OspRayUseCurrent.TabIndex = 78;
      this.btn_OspRayUseCurrent.TabStop = false;
      this.btn_OspRayUseCurrent.UseVisualStyleBackColor = true;
      this.btn_OspRayUseCurrent.Click += new System.EventHandler(this.btn_OspRayUseCurrent_Click);
      // 
      // lbl_Profile_Renderer
      // 
      this.lbl_Profile_Renderer.AutoSize = true;
      this.lbl_Profile_Renderer.Location = new System.Drawing.Point(6, 6);
      this.lbl_Profile_Renderer.Name = "lbl_Profile_Renderer";
      this.lbl_Profile_Renderer.Size = new System.Drawing.Size(51, 13);
      this.lbl_Profile_Renderer.TabIndex = 76;
      this.lbl_Profile_Renderer.Text = "Renderer";
      // 
      // lbl_Profile_View
      // 
      this.lbl_Profile_View.AutoSize = true;
      this.lbl_Profile_View.Location = new System.Drawing.Point(5, 37);
      this.lbl_Profile_View.Name = "lbl_Profile_View";
      this.lbl_Profile_View.Size = new System.Drawing.Size(30, 13);
      this.lbl_Profile_View.TabIndex = 49;
      this.lbl_Profile_View.Text = "View";
      // 
      // btn_GetCameraProfile
      // 
      this.btn_GetCameraProfile.FlatAppearance.BorderSize = 0;
      this.btn_GetCameraProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_GetCameraProfile.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acCameraCreateView_16;
      this.btn_GetCameraProfile.Location = new System.Drawing.Point(237, 33);
      this.btn_GetCameraProfile.Name = "btn_GetCameraProfile";
      this.btn_GetCameraProfile.Size = new System.Drawing.Size(22, 22);
      this.btn_GetCameraProfile.TabIndex = 74;
      this.btn_GetCameraProfile.TabStop = false;
      this.btn_GetCameraProfile.UseVisualStyleBackColor = true;
      this.btn_GetCameraProfile.Click += new System.EventHandler(this.btn_GetCameraProfile_Click);
      // 
      // comboBox_ViewFrom
      // 
      this.comboBox_ViewFrom.BackColor = System.Drawing.Color.White;
      this.comboBox_ViewFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox_ViewFrom.FormattingEnabled = true;
      this.comboBox_ViewFrom.Items.AddRange(new object[] {
            "Front",
            "Left",
            "Right",
            "Above",
            "Top Left",
            "TopRight"});
      this.comboBox_ViewFrom.Location = new System.Drawing.Point(87, 34);
      this.comboBox_ViewFrom.Name = "comboBox_ViewFrom";
      this.comboBox_ViewFrom.Size = new System.Drawing.Size(120, 21);
      this.comboBox_ViewFrom.TabIndex = 50;
      this.comboBox_ViewFrom.TabStop = false;
      this.comboBox_ViewFrom.SelectedIndexChanged += new System.EventHandler(this.comboBox_ViewFrom_SelectedIndexChanged);
      this.comboBox_ViewFrom.Click += new System.EventHandler(this.comboBox_ViewFrom_Click);
      this.comboBox_ViewFrom.MouseEnter += new System.EventHandler(this.comboBox_ViewFrom_MouseEnter);
      // 
      // comboBox_RenderStyle
      // 
      this.comboBox_RenderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox_RenderStyle.FormattingEnabled = true;
      this.comboBox_RenderStyle.Items.AddRange(new object[] {
            "Wireframe",
            "Hidden Line",
            "Colored",
            "Concept",
            "Shaded",
            "Realistic",
            "Textured"});
      this.comboBox_RenderStyle.Location = new System.Drawing.Point(87, 65);
      this.comboBox_RenderStyle.Name = "comboBox_RenderStyle";
      this.comboBox_RenderStyle.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.comboBox_RenderStyle.Size = new System.Drawing.Size(172, 21);
      this.comboBox_RenderStyle.TabIndex = 54;
      this.comboBox_RenderStyle.TabStop = false;
      this.comboBox_RenderStyle.SelectedIndexChanged += new System.EventHandler(this.comboBox_RenderStyle_SelectedIndexChanged);
      this.comboBox_RenderStyle.Click += new System.EventHandler(this.comboBox_RenderStyle_Click);
      this.comboBox_RenderStyle.MouseEnter += new System.EventHandler(this.comboBox_RenderStyle_MouseEnter);
      // 
      // btn_SetCameraProfile
      // 
      this.btn_SetCameraProfile.FlatAppearance.BorderSize = 0;
      this.btn_SetCameraProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_SetCameraProfile.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acCamera_16;
      this.btn_SetCameraProfile.Location = new System.Drawing.Point(237, 33);
      this.btn_SetCameraProfile.Name = "btn_SetCameraProfile";
      this.btn_SetCameraProfile.Size = new System.Drawing.Size(22, 22);
      this.btn_SetCameraProfile.TabIndex = 71;
      this.btn_SetCameraProfile.TabStop = false;
      this.btn_SetCameraProfile.UseVisualStyleBackColor = true;
      this.btn_SetCameraProfile.Visible = false;
      // 
      // lbl_Profile_RenderStyle
      // 
      this.lbl_Profile_RenderStyle.AutoSize = true;
      this.lbl_Profile_RenderStyle.Location = new System.Drawing.Point(5, 68);
      this.lbl_Profile_RenderStyle.Name = "lbl_Profile_RenderStyle";
      this.lbl_Profile_RenderStyle.Size = new System.Drawing.Size(68, 13);
      this.lbl_Profile_RenderStyle.TabIndex = 53;
      this.lbl_Profile_RenderStyle.Text = "Render Style";
      // 
      // pnl_PreviewProfile
      // 
      this.pnl_PreviewProfile.Controls.Add(this.progressBar_RenderAll);
      this.pnl_PreviewProfile.Controls.Add(this.progressBar_Render);
      this.pnl_PreviewProfile.Controls.Add(this.pictureBox_Preview);
      this.pnl_PreviewProfile.Controls.Add(this.lbl_Resolution);
      this.pnl_PreviewProfile.Location = new System.Drawing.Point(3, 324);
      this.pnl_PreviewProfile.Name = "pnl_PreviewProfile";
      this.pnl_PreviewProfile.Size = new System.Drawing.Size(272, 283);
      this.pnl_PreviewProfile.TabIndex = 300;
      // 
      // progressBar_RenderAll
      // 
      this.progressBar_RenderAll.Location = new System.Drawing.Point(10, 272);
      this.progressBar_RenderAll.Name = "progressBar_RenderAll";
      this.progressBar_RenderAll.Size = new System.Drawing.Size(250, 3);
      this.progressBar_RenderAll.TabIndex = 40;
      // 
      // progressBar_Render
      // 
      this.progressBar_Render.Location = new System.Drawing.Point(10, 269);
      this.progressBar_Render.Name = "progressBar_Render";
      this.progressBar_Render.Size = new System.Drawing.Size(250, 3);
      this.progressBar_Render.TabIndex = 77;
      // 
      // pictureBox_Preview
      // 
      this.pictureBox_Preview.Location = new System.Drawing.Point(8, 19);
      this.pictureBox_Preview.Name = "pictureBox_Preview";
      this.pictureBox_Preview.Size = new System.Drawing.Size(250, 250);
      this.pictureBox_Preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox_Preview.TabIndex = 57;
      this.pictureBox_Preview.TabStop = false;
      this.pictureBox_Preview.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Preview_Paint);
      // 
      // lbl_Resolution
      // 
      this.lbl_Resolution.AutoSize = true;
      this.lbl_Resolution.BackColor = System.Drawing.Color.Transparent;
      this.lbl_Resolution.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbl_Resolution.Location = new System.Drawing.Point(5, 3);
      this.lbl_Resolution.Name = "lbl_Resolution";
      this.lbl_Resolution.Size = new System.Drawing.Size(56, 13);
      this.lbl_Resolution.TabIndex = 72;
      this.lbl_Resolution.Text = "Resolution";
      // 
      // btn_EditProps
      // 
      this.btn_EditProps.BackColor = System.Drawing.Color.Transparent;
      this.btn_EditProps.FlatAppearance.BorderSize = 0;
      this.btn_EditProps.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_EditProps.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acExpandAll;
      this.btn_EditProps.Location = new System.Drawing.Point(254, 6);
      this.btn_EditProps.Name = "btn_EditProps";
      this.btn_EditProps.Size = new System.Drawing.Size(24, 24);
      this.btn_EditProps.TabIndex = 302;
      this.btn_EditProps.UseVisualStyleBackColor = false;
      this.btn_EditProps.Click += new System.EventHandler(this.btn_EditProps_Click);
      // 
      // btn_ExportProfile
      // 
      this.btn_ExportProfile.BackColor = System.Drawing.Color.Transparent;
      this.btn_ExportProfile.FlatAppearance.BorderSize = 0;
      this.btn_ExportProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_ExportProfile.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acProfileExport_16;
      this.btn_ExportProfile.Location = new System.Drawing.Point(106, 6);
      this.btn_ExportProfile.Name = "btn_ExportProfile";
      this.btn_ExportProfile.Size = new System.Drawing.Size(24, 24);
      this.btn_ExportProfile.TabIndex = 75;
      this.btn_ExportProfile.UseVisualStyleBackColor = false;
      this.btn_ExportProfile.Click += new System.EventHandler(this.btn_ExportProfile_Click);
      // 
      // btn_NewProfile
      // 
      this.btn_NewProfile.BackColor = System.Drawing.SystemColors.Window;
      this.btn_NewProfile.FlatAppearance.BorderSize = 0;
      this.btn_NewProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_NewProfile.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acProfileNew_16;
      this.btn_NewProfile.Location = new System.Drawing.Point(16, 6);
      this.btn_NewProfile.Name = "btn_NewProfile";
      this.btn_NewProfile.Size = new System.Drawing.Size(24, 24);
      this.btn_NewProfile.TabIndex = 71;
      this.btn_NewProfile.UseVisualStyleBackColor = false;
      this.btn_NewProfile.Click += new System.EventHandler(this.btn_NewProfile_Click);
      // 
      // btn_ImportProfile
      // 
      this.btn_ImportProfile.BackColor = System.Drawing.Color.Transparent;
      this.btn_ImportProfile.FlatAppearance.BorderSize = 0;
      this.btn_ImportProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_ImportProfile.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acProfileImport_16;
      this.btn_ImportProfile.Location = new System.Drawing.Point(76, 6);
      this.btn_ImportProfile.Name = "btn_ImportProfile";
      this.btn_ImportProfile.Size = new System.Drawing.Size(24, 24);
      this.btn_ImportProfile.TabIndex = 74;
      this.btn_ImportProfile.UseVisualStyleBackColor = false;
      this.btn_ImportProfile.Click += new System.EventHandler(this.btn_ImportProfile_Click);
      // 
      // btn_PreviewProfile
      // 
      this.btn_PreviewProfile.FlatAppearance.BorderSize = 0;
      this.btn_PreviewProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_PreviewProfile.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acProfilePreview_16;
      this.btn_PreviewProfile.Location = new System.Drawing.Point(166, 6);
      this.btn_PreviewProfile.Name = "btn_PreviewProfile";
      this.btn_PreviewProfile.Size = new System.Drawing.Size(24, 24);
      this.btn_PreviewProfile.TabIndex = 70;
      this.btn_PreviewProfile.UseVisualStyleBackColor = true;
      this.btn_PreviewProfile.Click += new System.EventHandler(this.btn_PreviewProfile_Click);
      // 
      // btn_DeleteProfile
      // 
      this.btn_DeleteProfile.BackColor = System.Drawing.Color.Transparent;
      this.btn_DeleteProfile.FlatAppearance.BorderSize = 0;
      this.btn_DeleteProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_DeleteProfile.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acProfileDelete_16;
      this.btn_DeleteProfile.Location = new System.Drawing.Point(136, 6);
      this.btn_DeleteProfile.Name = "btn_DeleteProfile";
      this.btn_DeleteProfile.Size = new System.Drawing.Size(24, 24);
      this.btn_DeleteProfile.TabIndex = 72;
      this.btn_DeleteProfile.UseVisualStyleBackColor = false;
      this.btn_DeleteProfile.Click += new System.EventHandler(this.btn_DeleteProfile_Click);
      // 
      // btn_RenameProfile
      // 
      this.btn_RenameProfile.BackColor = System.Drawing.Color.Transparent;
      this.btn_RenameProfile.FlatAppearance.BorderSize = 0;
      this.btn_RenameProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btn_RenameProfile.Image = global::BRAMETRA.X3gPlugin.GCPlugin.Properties.Resources.acProfileRename_16;
      this.btn_RenameProfile.Location = new System.Drawing.Point(46, 6);
      this.btn_RenameProfile.Name = "btn_RenameProfile";
      this.btn_RenameProfile.Size = new System.Drawing.Size(24, 24);
      this.btn_RenameProfile.TabIndex = 73;
      this.btn_RenameProfile.UseVisualStyleBackColor = false;
      this.btn_RenameProfile.Click += new System.EventHandler(this.btn_RenameProfile_Click);
      // 
      // panel_Project
      // 
      this.panel_Project.Controls.Add(this.menuStripGC);
      this.panel_Project.Controls.Add(this.label_Project);
      this.panel_Project.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel_Project.Location = new System.Drawing.Point(0, 0);
      this.panel_Project.Name = "panel_Project";
      this.panel_Project.Size = new System.Drawing.Size(953, 59);
      this.panel_Project.TabIndex = 40;
      // 
      // menuStripGC
      // 
      this.menuStripGC.BackColor = System.Drawing.SystemColors.Window;
      this.menuStripGC.Location = new System.Drawing.Point(0, 0);
      this.menuStripGC.Name = "menuStripGC";
      this.menuStripGC.Size = new System.Drawing.Size(953, 24);
      this.menuStripGC.TabIndex = 48;
      this.menuStripGC.Text = "menuStrip1";
      // 
      // label_Project
      // 
      this.label_Project.AutoSize = true;
      this.label_Project.Location = new System.Drawing.Point(7, 33);
      this.label_Project.Name = "label_Project";
      this.label_Project.Size = new System.Drawing.Size(69, 13);
      this.label_Project.TabIndex = 47;
      this.label_Project.Text = "Project name";
      this.label_Project.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // imageList_CheckBox
      // 
      this.imageList_CheckBox.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_CheckBox.ImageStream")));
      this.imageList_CheckBox.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList_CheckBox.Images.SetKeyName(0, "unchecked.png");
      this.imageList_CheckBox.Images.SetKeyName(1, "mixed.png");
      this.imageList_CheckBox.Images.SetKeyName(2, "checked.png");
      // 
      // imageList_PlusMinus
      // 
      this.imageList_PlusMinus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_PlusMinus.ImageStream")));
      this.imageList_PlusMinus.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList_PlusMinus.Images.SetKeyName(0, "cb_plus-minus_down.png");
      this.imageList_PlusMinus.Images.SetKeyName(1, "cb_plus-minus_right.png");
      // 
      // PELNEZAMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(953, 786);
      this.Controls.Add(this.panel1);
      this.MinimumSize = new System.Drawing.Size(600, 500);
      this.Name = "PELNEZAMain";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "Catalog Image Generator";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PELNEZAMain_FormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PELNEZAMain_FormClosed);
      this.Load += new System.EventHandler(this.PELNEZAMain_Load);
      this.panel1.ResumeLayout(false);
      this.panelGC.ResumeLayout(false);
      this.pnl_PELNEZATreeView.ResumeLayout(false);
      this.panel7.ResumeLayout(false);
      this.panel7.PerformLayout();
      this.pnl_TreeViewHeader.ResumeLayout(false);
      this.pnl_Filter.ResumeLayout(false);
      this.pnl_Filter.PerformLayout();
      this.pnl_SettingsBack.ResumeLayout(false);
      this.pnl_Settings.ResumeLayout(false);
      this.pnl_Props.ResumeLayout(false);
      this.pnl_Props.PerformLayout();
      this.panel_PropTraversal.ResumeLayout(false);
      this.panel_Props.ResumeLayout(false);
      this.groupBox_Option.ResumeLayout(false);
      this.groupBox_Option.PerformLayout();
      this.pnl_Profile.ResumeLayout(false);
      this.pnl_NameProfile.ResumeLayout(false);
      this.pnl_NameProfile.PerformLayout();
      this.pnl_EditProfile.ResumeLayout(false);
      this.pnl_EditProfile.PerformLayout();
      this.pnl_FreeRes.ResumeLayout(false);
      this.pnl_FreeRes.PerformLayout();
      this.pnl_FixedRes.ResumeLayout(false);
      this.pnl_FixedRes.PerformLayout();
      this.pnl_StandardProfile.ResumeLayout(false);
      this.pnl_StandardProfile.PerformLayout();
      this.pnl_PreviewProfile.ResumeLayout(false);
      this.pnl_PreviewProfile.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Preview)).EndInit();
      this.panel_Project.ResumeLayout(false);
      this.panel_Project.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

  }

}
