/*
 * Modal dialog that asks for a single name and closes with OK or Cancel as its DialogResult, which
 * Enter and Esc also trigger through AcceptButton and CancelButton. lbl_Profile and
 * textBox_Profile are public, so code outside the form can set them and read the entered text.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Dialog asking for the name of a profile or config (new, rename, import, export)
    /// </summary>
    public class RenameProfile : Form
    {
        public Label lbl_Profile;
        public TextBox textBox_Profile;
        private Button btn_OK;
        private Button btn_Cancel;

        public RenameProfile()
        {
            InitializeComponent();

            // These resource strings replace the designer's English texts, so they must be set
            // after InitializeComponent.
            Text = Res.Res.sMsg_Profile_RenameProfile;
            lbl_Profile.Text = Res.Res.sMsg_Profile_NewProfileName;
            btn_OK.Text = Res.Res.sMsg_Settings_Ok;
            btn_Cancel.Text = Res.Res.sMsg_Settings_Cancel;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lbl_Profile = new System.Windows.Forms.Label();
            this.textBox_Profile = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_Profile
            // 
            this.lbl_Profile.AutoSize = true;
            this.lbl_Profile.Location = new System.Drawing.Point(12, 15);
            this.lbl_Profile.Name = "lbl_Profile";
            this.lbl_Profile.Size = new System.Drawing.Size(97, 13);
            this.lbl_Profile.TabIndex = 0;
            this.lbl_Profile.Text = "New profile name:";
            // 
            // textBox_Profile
            // 
            this.textBox_Profile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Profile.Location = new System.Drawing.Point(15, 35);
            this.textBox_Profile.Name = "textBox_Profile";
            this.textBox_Profile.Size = new System.Drawing.Size(307, 20);
            this.textBox_Profile.TabIndex = 1;
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(166, 70);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(247, 70);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // RenameProfile
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(334, 105);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.textBox_Profile);
            this.Controls.Add(this.lbl_Profile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RenameProfile";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rename profile";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
