/*
 * Shows three column captions in a row; the first two each have a 3-pixel splitter that resizes
 * them, the last fills the remaining width, and the texts come from resources.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Column headers of the OBX tree (PELNEZATreeViewOBX): one label per column, a splitter after each to change its width
    /// </summary>
    public class ucPanelColumnsOBX : UserControl
    {
        public Label lbl_Articles;
        public Splitter splitter_Articles;
        public Label lbl_Profile;
        public Splitter splitter_Profile;
        public Label lbl_Config;

        public ucPanelColumnsOBX()
        {
            InitializeComponent();

            lbl_Articles.Text = Res.Res.sMsg_Export_Articles;
            lbl_Profile.Text = Res.Res.sMsg_TreeList_Column_Profile;
            lbl_Config.Text = Res.Res.sMsg_TreeList_Column_Config;
        }

        #region Component Designer generated code
        /// <summary>
        /// The left-docked parts take 300+3+150+3 = 456 of the 657 pixels, leaving 201 for the last
        /// caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_Articles = new System.Windows.Forms.Label();
            this.splitter_Articles = new System.Windows.Forms.Splitter();
            this.lbl_Profile = new System.Windows.Forms.Label();
            this.splitter_Profile = new System.Windows.Forms.Splitter();
            this.lbl_Config = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_Articles
            // 
            this.lbl_Articles.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_Articles.Location = new System.Drawing.Point(0, 0);
            this.lbl_Articles.Name = "lbl_Articles";
            this.lbl_Articles.Size = new System.Drawing.Size(300, 25);
            this.lbl_Articles.TabIndex = 0;
            this.lbl_Articles.Text = "Articles";
            this.lbl_Articles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitter_Articles
            // 
            this.splitter_Articles.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter_Articles.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitter_Articles.Location = new System.Drawing.Point(300, 0);
            this.splitter_Articles.Name = "splitter_Articles";
            this.splitter_Articles.Size = new System.Drawing.Size(3, 25);
            this.splitter_Articles.TabIndex = 1;
            this.splitter_Articles.TabStop = false;
            // 
            // lbl_Profile
            // 
            this.lbl_Profile.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_Profile.Location = new System.Drawing.Point(303, 0);
            this.lbl_Profile.Name = "lbl_Profile";
            this.lbl_Profile.Size = new System.Drawing.Size(150, 25);
            this.lbl_Profile.TabIndex = 2;
            this.lbl_Profile.Text = "Profile";
            this.lbl_Profile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitter_Profile
            // 
            this.splitter_Profile.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter_Profile.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitter_Profile.Location = new System.Drawing.Point(453, 0);
            this.splitter_Profile.Name = "splitter_Profile";
            this.splitter_Profile.Size = new System.Drawing.Size(3, 25);
            this.splitter_Profile.TabIndex = 3;
            this.splitter_Profile.TabStop = false;
            // 
            // lbl_Config
            // 
            this.lbl_Config.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_Config.Location = new System.Drawing.Point(456, 0);
            this.lbl_Config.Name = "lbl_Config";
            this.lbl_Config.Size = new System.Drawing.Size(201, 25);
            this.lbl_Config.TabIndex = 4;
            this.lbl_Config.Text = "Config";
            this.lbl_Config.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucPanelColumnsOBX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_Config);
            this.Controls.Add(this.splitter_Profile);
            this.Controls.Add(this.lbl_Profile);
            this.Controls.Add(this.splitter_Articles);
            this.Controls.Add(this.lbl_Articles);
            this.Name = "ucPanelColumnsOBX";
            this.Size = new System.Drawing.Size(657, 25);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
