/*
 * Shows the export choices, fills them from the static ExportImages flag and
 * PluginMain.AppSettings, and on OK writes them back and saves the global settings. The images
 * checkbox enables or disables the two camera radio buttons through UpdateImageOptions, which runs
 * once at construction and again on every CheckedChanged. OK keeps the dialog open while neither
 * images nor commercial information is chosen. Cancel closes through its designer-set DialogResult
 * and writes nothing back.
 */
using System;
using System.Windows.Forms;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Dialog with the options of an export: which media and how the journal is used
    /// </summary>
    public partial class ExportOptions : Form
    {
        /// <summary>
        /// Images are exported (the choice of the last export)
        /// </summary>
        public static bool ExportImages = true;

        public ExportOptions()
        {
            InitializeComponent();

            this.Text = Res.Res.sMsg_Settings_ExportOptions;
            checkBox_Images.Text = Res.Res.sMsg_Settings_ExportOptions_Images;
            radioButton_SelectedView.Text = Res.Res.sMsg_Settings_ExportOptions_SelectedView;
            radioButton_AllCameras.Text = Res.Res.sMsg_Settings_ExportOptions_AllCameras;
            checkBox_CommInfo.Text = Res.Res.sMsg_Settings_ExportOptions_CommInfo;
            checkBox_ContinueRendering.Text = Res.Res.sMsg_Settings_ExportOptions_ContinueRendering;
            checkBox_DoNotRecordArticle.Text = Res.Res.sMsg_Settings_ExportOptions_DonNotRecordArticle;
            btn_Ok.Text = Res.Res.sMsg_Settings_Ok;
            btn_Cancel.Text = Res.Res.sMsg_Settings_Cancel;

            // These are filled after InitializeComponent has wired CheckedChanged. With
            // ExportImages true, the change from unchecked fires UpdateImageOptions. With false no
            // event fires, so the explicit call at the end is what disables the camera choice.
            checkBox_Images.Checked = ExportImages;
            radioButton_AllCameras.Checked = PluginMain.AppSettings.ExportAllCameras;
            radioButton_SelectedView.Checked = !PluginMain.AppSettings.ExportAllCameras;
            checkBox_CommInfo.Checked = PluginMain.AppSettings.ExportCommInfo;
            checkBox_ContinueRendering.Checked = PluginMain.AppSettings.ContinueRendering;
            checkBox_DoNotRecordArticle.Checked = PluginMain.AppSettings.DoNotRecordArticle;
            UpdateImageOptions();
        }

        private void checkBox_Images_CheckedChanged(object sender, EventArgs e)
        {
            UpdateImageOptions();
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // Returning without setting DialogResult leaves the dialog open. btn_Ok has no
            // DialogResult of its own, so pressing Enter through AcceptButton runs this same
            // check.
            if (!checkBox_Images.Checked && !checkBox_CommInfo.Checked)
            {
                MessageBox.Show(this, Res.Res.sMsg_Export_SelectMediaTypeToExport, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // ExportImages stays in the static field for later dialogs in this process. The other
            // choices go to AppSettings and are saved together.
            ExportImages = checkBox_Images.Checked;
            PluginMain.AppSettings.ExportAllCameras = radioButton_AllCameras.Checked;
            PluginMain.AppSettings.ExportCommInfo = checkBox_CommInfo.Checked;
            PluginMain.AppSettings.ContinueRendering = checkBox_ContinueRendering.Checked;
            PluginMain.AppSettings.DoNotRecordArticle = checkBox_DoNotRecordArticle.Checked;
            PluginMain.AppSettings.SaveGlobalSettings();

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Disabling keeps each radio button's Checked value, so the camera choice is still written
        /// on OK even when images are off.
        /// </summary>
        private void UpdateImageOptions()
        {
            radioButton_SelectedView.Enabled = checkBox_Images.Checked;
            radioButton_AllCameras.Enabled = checkBox_Images.Checked;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkBox_Images = new System.Windows.Forms.CheckBox();
            this.radioButton_SelectedView = new System.Windows.Forms.RadioButton();
            this.radioButton_AllCameras = new System.Windows.Forms.RadioButton();
            this.checkBox_CommInfo = new System.Windows.Forms.CheckBox();
            this.checkBox_ContinueRendering = new System.Windows.Forms.CheckBox();
            this.checkBox_DoNotRecordArticle = new System.Windows.Forms.CheckBox();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBox_Images
            // 
            this.checkBox_Images.Location = new System.Drawing.Point(12, 12);
            this.checkBox_Images.Name = "checkBox_Images";
            this.checkBox_Images.Size = new System.Drawing.Size(356, 20);
            this.checkBox_Images.TabIndex = 0;
            this.checkBox_Images.UseVisualStyleBackColor = true;
            this.checkBox_Images.CheckedChanged += new System.EventHandler(this.checkBox_Images_CheckedChanged);
            // 
            // radioButton_SelectedView
            // 
            this.radioButton_SelectedView.Location = new System.Drawing.Point(32, 36);
            this.radioButton_SelectedView.Name = "radioButton_SelectedView";
            this.radioButton_SelectedView.Size = new System.Drawing.Size(336, 20);
            this.radioButton_SelectedView.TabIndex = 1;
            this.radioButton_SelectedView.UseVisualStyleBackColor = true;
            // 
            // radioButton_AllCameras
            // 
            this.radioButton_AllCameras.Location = new System.Drawing.Point(32, 60);
            this.radioButton_AllCameras.Name = "radioButton_AllCameras";
            this.radioButton_AllCameras.Size = new System.Drawing.Size(336, 20);
            this.radioButton_AllCameras.TabIndex = 2;
            this.radioButton_AllCameras.UseVisualStyleBackColor = true;
            // 
            // checkBox_CommInfo
            // 
            this.checkBox_CommInfo.Location = new System.Drawing.Point(12, 92);
            this.checkBox_CommInfo.Name = "checkBox_CommInfo";
            this.checkBox_CommInfo.Size = new System.Drawing.Size(356, 20);
            this.checkBox_CommInfo.TabIndex = 3;
            this.checkBox_CommInfo.UseVisualStyleBackColor = true;
            // 
            // checkBox_ContinueRendering
            // 
            this.checkBox_ContinueRendering.Location = new System.Drawing.Point(12, 124);
            this.checkBox_ContinueRendering.Name = "checkBox_ContinueRendering";
            this.checkBox_ContinueRendering.Size = new System.Drawing.Size(356, 20);
            this.checkBox_ContinueRendering.TabIndex = 4;
            this.checkBox_ContinueRendering.UseVisualStyleBackColor = true;
            // 
            // checkBox_DoNotRecordArticle
            // 
            this.checkBox_DoNotRecordArticle.Location = new System.Drawing.Point(12, 148);
            this.checkBox_DoNotRecordArticle.Name = "checkBox_DoNotRecordArticle";
            this.checkBox_DoNotRecordArticle.Size = new System.Drawing.Size(356, 20);
            this.checkBox_DoNotRecordArticle.TabIndex = 5;
            this.checkBox_DoNotRecordArticle.UseVisualStyleBackColor = true;
            // 
            // btn_Ok
            // 
            this.btn_Ok.Location = new System.Drawing.Point(200, 184);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(80, 26);
            this.btn_Ok.TabIndex = 6;
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(288, 184);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 26);
            this.btn_Cancel.TabIndex = 7;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // ExportOptions
            // 
            this.AcceptButton = this.btn_Ok;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(380, 222);
            this.Controls.Add(this.checkBox_Images);
            this.Controls.Add(this.radioButton_SelectedView);
            this.Controls.Add(this.radioButton_AllCameras);
            this.Controls.Add(this.checkBox_CommInfo);
            this.Controls.Add(this.checkBox_ContinueRendering);
            this.Controls.Add(this.checkBox_DoNotRecordArticle);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox checkBox_Images;
        private System.Windows.Forms.RadioButton radioButton_SelectedView;
        private System.Windows.Forms.RadioButton radioButton_AllCameras;
        private System.Windows.Forms.CheckBox checkBox_CommInfo;
        private System.Windows.Forms.CheckBox checkBox_ContinueRendering;
        private System.Windows.Forms.CheckBox checkBox_DoNotRecordArticle;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btn_Cancel;

        #endregion
    }
}
