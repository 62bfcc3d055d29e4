/*
 * Shows a localized save reminder before an export. OK closes with DialogResult.OK and, when the
 * checkbox is ticked, sets ShowSaveInfo to false and saves the global settings. Cancel closes with
 * DialogResult.Cancel and changes nothing.
 */
using System;
using System.Windows.Forms;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Reminder shown before an export: the save dialog of the planner can pause it
    /// </summary>
    public partial class InfoDialog : Form
    {
        public InfoDialog()
        {
            InitializeComponent();

            this.Text = Res.Res.sMsg_Menu_Export;
            label_Info.Text = Res.Res.sMsg_Export_SaveReminderInfoText;
            checkBox_DoNotShowAgain.Text = Res.Res.sMsg_Export_DoNotShowMessageAgain;
            btn_Ok.Text = Res.Res.sMsg_Settings_Ok;
            btn_Cancel.Text = Res.Res.sMsg_Settings_Cancel;
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // Only a ticked box is persisted; leaving it unticked never sets ShowSaveInfo back to
            // true.
            if (checkBox_DoNotShowAgain.Checked)
            {
                PluginMain.AppSettings.ShowSaveInfo = false;
                PluginMain.AppSettings.SaveGlobalSettings();
            }

            // Setting DialogResult on the modal form closes it and makes ShowDialog return OK.
            this.DialogResult = DialogResult.OK;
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
            this.label_Info = new System.Windows.Forms.Label();
            this.checkBox_DoNotShowAgain = new System.Windows.Forms.CheckBox();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Info
            // 
            this.label_Info.Location = new System.Drawing.Point(12, 12);
            this.label_Info.Name = "label_Info";
            this.label_Info.Size = new System.Drawing.Size(396, 96);
            this.label_Info.TabIndex = 0;
            // 
            // checkBox_DoNotShowAgain
            // 
            this.checkBox_DoNotShowAgain.Location = new System.Drawing.Point(12, 116);
            this.checkBox_DoNotShowAgain.Name = "checkBox_DoNotShowAgain";
            this.checkBox_DoNotShowAgain.Size = new System.Drawing.Size(396, 20);
            this.checkBox_DoNotShowAgain.TabIndex = 1;
            this.checkBox_DoNotShowAgain.UseVisualStyleBackColor = true;
            // 
            // btn_Ok
            // 
            this.btn_Ok.Location = new System.Drawing.Point(240, 148);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(80, 26);
            this.btn_Ok.TabIndex = 2;
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(328, 148);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 26);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // InfoDialog
            // 
            this.AcceptButton = this.btn_Ok;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(420, 186);
            this.Controls.Add(this.label_Info);
            this.Controls.Add(this.checkBox_DoNotShowAgain);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfoDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label_Info;
        private System.Windows.Forms.CheckBox checkBox_DoNotShowAgain;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btn_Cancel;

        #endregion
    }
}
