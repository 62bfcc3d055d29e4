/*
 * Shows six column captions in a row, each of the first five followed by a 3-pixel splitter that
 * resizes the caption to its left, while the last caption takes the remaining width; captions are
 * read from resources.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Column headers of the manufacturer tree (PELNEZATreeViewMAN): one label per column, a splitter after each to change its width
    /// </summary>
    public class ucPanelColumnsMAN : UserControl
    {
        public Label lbl_Catalogs;
        public Splitter splitter_Catalogs;
        public Label lbl_CatType;
        public Splitter splitter_CatType;
        public Label lbl_Count;
        public Splitter splitter_Count;
        public Label lbl_Profile;
        public Splitter splitter_Profile;
        public Label lbl_Config;
        public Splitter splitter_Config;
        public Label lbl_Distrib;

        public ucPanelColumnsMAN()
        {
            InitializeComponent();

            // Needs InitializeComponent to have run first, as it creates the labels.
            lbl_Catalogs.Text = Res.Res.sMsg_TreeList_Column_Name;
            lbl_CatType.Text = Res.Res.sMsg_TreeList_Column_CatalogType;
            lbl_Count.Text = Res.Res.sMsg_TreeList_Column_CatalogCount;
            lbl_Profile.Text = Res.Res.sMsg_TreeList_Column_Profile;
            lbl_Config.Text = Res.Res.sMsg_TreeList_Column_Config;
            lbl_Distrib.Text = Res.Res.sMsg_TreeList_Column_Distribution;
        }

        #region Component Designer generated code
        /// <summary>
        /// The left-docked parts take 200+3+80+3+45+3+100+3+80+3 = 520 of the 657 pixels, leaving
        /// 137 for the filling caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_Catalogs = new System.Windows.Forms.Label();
            this.splitter_Catalogs = new System.Windows.Forms.Splitter();
            this.lbl_CatType = new System.Windows.Forms.Label();
            this.splitter_CatType = new System.Windows.Forms.Splitter();
            this.lbl_Count = new System.Windows.Forms.Label();
            this.splitter_Count = new System.Windows.Forms.Splitter();
            this.lbl_Profile = new System.Windows.Forms.Label();
            this.splitter_Profile = new System.Windows.Forms.Splitter();
            this.lbl_Config = new System.Windows.Forms.Label();
            this.splitter_Config = new System.Windows.Forms.Splitter();
            this.lbl_Distrib = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_Catalogs
            // 
            this.lbl_Catalogs.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_Catalogs.Location = new System.Drawing.Point(0, 0);
            this.lbl_Catalogs.Name = "lbl_Catalogs";
            this.lbl_Catalogs.Size = new System.Drawing.Size(200, 25);
            this.lbl_Catalogs.TabIndex = 0;
            this.lbl_Catalogs.Text = "Catalogs";
            this.lbl_Catalogs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitter_Catalogs
            // 
            this.splitter_Catalogs.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter_Catalogs.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitter_Catalogs.Location = new System.Drawing.Point(200, 0);
            this.splitter_Catalogs.Name = "splitter_Catalogs";
            this.splitter_Catalogs.Size = new System.Drawing.Size(3, 25);
            this.splitter_Catalogs.TabIndex = 1;
            this.splitter_Catalogs.TabStop = false;
            // 
            // lbl_CatType
            // 
            this.lbl_CatType.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_CatType.Location = new System.Drawing.Point(203, 0);
            this.lbl_CatType.Name = "lbl_CatType";
            this.lbl_CatType.Size = new System.Drawing.Size(80, 25);
            this.lbl_CatType.TabIndex = 2;
            this.lbl_CatType.Text = "Catalog Type";
            this.lbl_CatType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitter_CatType
            // 
            this.splitter_CatType.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter_CatType.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitter_CatType.Location = new System.Drawing.Point(283, 0);
            this.splitter_CatType.Name = "splitter_CatType";
            this.splitter_CatType.Size = new System.Drawing.Size(3, 25);
            this.splitter_CatType.TabIndex = 3;
            this.splitter_CatType.TabStop = false;
            // 
            // lbl_Count
            // 
            this.lbl_Count.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_Count.Location = new System.Drawing.Point(286, 0);
            this.lbl_Count.Name = "lbl_Count";
            this.lbl_Count.Size = new System.Drawing.Size(45, 25);
            this.lbl_Count.TabIndex = 4;
            this.lbl_Count.Text = "Count";
            this.lbl_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitter_Count
            // 
            this.splitter_Count.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter_Count.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitter_Count.Location = new System.Drawing.Point(331, 0);
            this.splitter_Count.Name = "splitter_Count";
            this.splitter_Count.Size = new System.Drawing.Size(3, 25);
            this.splitter_Count.TabIndex = 5;
            this.splitter_Count.TabStop = false;
            // 
            // lbl_Profile
            // 
            this.lbl_Profile.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_Profile.Location = new System.Drawing.Point(334, 0);
            this.lbl_Profile.Name = "lbl_Profile";
            this.lbl_Profile.Size = new System.Drawing.Size(100, 25);
            this.lbl_Profile.TabIndex = 6;
            this.lbl_Profile.Text = "Profile";
            this.lbl_Profile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitter_Profile
            // 
            this.splitter_Profile.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter_Profile.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitter_Profile.Location = new System.Drawing.Point(434, 0);
            this.splitter_Profile.Name = "splitter_Profile";
            this.splitter_Profile.Size = new System.Drawing.Size(3, 25);
            this.splitter_Profile.TabIndex = 7;
            this.splitter_Profile.TabStop = false;
            // 
            // lbl_Config
            // 
            this.lbl_Config.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_Config.Location = new System.Drawing.Point(437, 0);
            this.lbl_Config.Name = "lbl_Config";
            this.lbl_Config.Size = new System.Drawing.Size(80, 25);
            this.lbl_Config.TabIndex = 8;
            this.lbl_Config.Text = "Config";
            this.lbl_Config.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitter_Config
            // 
            this.splitter_Config.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter_Config.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitter_Config.Location = new System.Drawing.Point(517, 0);
            this.splitter_Config.Name = "splitter_Config";
            this.splitter_Config.Size = new System.Drawing.Size(3, 25);
            this.splitter_Config.TabIndex = 9;
            this.splitter_Config.TabStop = false;
            // 
            // lbl_Distrib
            // 
            this.lbl_Distrib.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_Distrib.Location = new System.Drawing.Point(520, 0);
            this.lbl_Distrib.Name = "lbl_Distrib";
            this.lbl_Distrib.Size = new System.Drawing.Size(137, 25);
            this.lbl_Distrib.TabIndex = 10;
            this.lbl_Distrib.Text = "Distribution region";
            this.lbl_Distrib.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucPanelColumnsMAN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_Distrib);
            this.Controls.Add(this.splitter_Config);
            this.Controls.Add(this.lbl_Config);
            this.Controls.Add(this.splitter_Profile);
            this.Controls.Add(this.lbl_Profile);
            this.Controls.Add(this.splitter_Count);
            this.Controls.Add(this.lbl_Count);
            this.Controls.Add(this.splitter_CatType);
            this.Controls.Add(this.lbl_CatType);
            this.Controls.Add(this.splitter_Catalogs);
            this.Controls.Add(this.lbl_Catalogs);
            this.Name = "ucPanelColumnsMAN";
            this.Size = new System.Drawing.Size(657, 25);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
