/*
 * Shows a two-choice dialog that reads and writes the project type in the shared
 * PluginMain.AppSettings object. The constructor fills the captions from the resource strings and
 * checks the radio button that matches the current type, so a value that is neither MAN nor OBX
 * leaves both unchecked. Clicking OK runs btn_Ok_Click, which stores the choice, and the button's
 * DialogResult then closes the dialog with OK. Cancel closes it without touching the settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Dialog for the selection of the project type: the catalogs of an OFML manufacturer or an OBX file
    /// </summary>
    public partial class SelectPrjType : Form
    {
        public SelectPrjType()
        {
            InitializeComponent();

            this.Text = Res.Res.sMsg_Project_SelectProjectType;
            radioButton_Manufacturer.Text = Res.Res.sMsg_Project_Manufacturer;
            label_Manufacturer.Text = Res.Res.sMsg_Project_ManufacturerText;
            radioButton_Dealer.Text = Res.Res.sMsg_Project_Dealer;
            label_Dealer.Text = Res.Res.sMsg_Project_DealerText;
            btn_Ok.Text = Res.Res.sMsg_Settings_Ok;
            btn_Cancel.Text = Res.Res.sMsg_Settings_Cancel;

            radioButton_Manufacturer.Checked = (PluginMain.AppSettings.ProjectType == PRJType.MAN);
            radioButton_Dealer.Checked = (PluginMain.AppSettings.ProjectType == PRJType.OBX);
        }

        /// <summary>
        /// Keeps the selected project type in the settings
        /// </summary>
        /// <param name="sender">button OK</param>
        /// <param name="e">arguments</param>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // Only the dealer button is tested, so OK stores MAN whenever that button is
            // unchecked, including when neither button is checked.
            if (radioButton_Dealer.Checked)
                PluginMain.AppSettings.ProjectType = PRJType.OBX;
            else
                PluginMain.AppSettings.ProjectType = PRJType.MAN;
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

        /// <summary>
        /// The radio buttons sit directly on the form and so form one group, and OK and Cancel are
        /// also the form's Enter and Esc buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.radioButton_Manufacturer = new System.Windows.Forms.RadioButton();
            this.label_Manufacturer = new System.Windows.Forms.Label();
            this.radioButton_Dealer = new System.Windows.Forms.RadioButton();
            this.label_Dealer = new System.Windows.Forms.Label();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // radioButton_Manufacturer
            // 
            this.radioButton_Manufacturer.AutoSize = true;
            this.radioButton_Manufacturer.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.radioButton_Manufacturer.Location = new System.Drawing.Point(16, 16);
            this.radioButton_Manufacturer.Name = "radioButton_Manufacturer";
            this.radioButton_Manufacturer.TabIndex = 0;
            this.radioButton_Manufacturer.TabStop = true;
            // 
            // label_Manufacturer
            // 
            this.label_Manufacturer.Location = new System.Drawing.Point(34, 40);
            this.label_Manufacturer.Name = "label_Manufacturer";
            this.label_Manufacturer.Size = new System.Drawing.Size(370, 34);
            this.label_Manufacturer.TabIndex = 1;
            // 
            // radioButton_Dealer
            // 
            this.radioButton_Dealer.AutoSize = true;
            this.radioButton_Dealer.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.radioButton_Dealer.Location = new System.Drawing.Point(16, 86);
            this.radioButton_Dealer.Name = "radioButton_Dealer";
            this.radioButton_Dealer.TabIndex = 2;
            this.radioButton_Dealer.TabStop = true;
            // 
            // label_Dealer
            // 
            this.label_Dealer.Location = new System.Drawing.Point(34, 110);
            this.label_Dealer.Name = "label_Dealer";
            this.label_Dealer.Size = new System.Drawing.Size(370, 34);
            this.label_Dealer.TabIndex = 3;
            // 
            // btn_Ok
            // 
            this.btn_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_Ok.Location = new System.Drawing.Point(236, 156);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(80, 26);
            this.btn_Ok.TabIndex = 4;
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(324, 156);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 26);
            this.btn_Cancel.TabIndex = 5;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // SelectPrjType
            // 
            this.AcceptButton = this.btn_Ok;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(420, 196);
            this.Controls.Add(this.radioButton_Manufacturer);
            this.Controls.Add(this.label_Manufacturer);
            this.Controls.Add(this.radioButton_Dealer);
            this.Controls.Add(this.label_Dealer);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectPrjType";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton radioButton_Manufacturer;
        private System.Windows.Forms.Label label_Manufacturer;
        private System.Windows.Forms.RadioButton radioButton_Dealer;
        private System.Windows.Forms.Label label_Dealer;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btn_Cancel;

        #endregion
    }
}
