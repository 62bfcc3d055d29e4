/*
 * Modal dialog that shows a list of manufacturers, from which the caller takes one by position.
 * The caller fills it with LoadManList and, after OK, reads GetSelectedManKey. That value is an
 * index into the list it passed in, because the list box holds only display text. OK is enabled
 * only while an item is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Dialog for the selection of the manufacturer of a new project
    /// </summary>
    public partial class SelectMan : Form
    {
        public SelectMan()
        {
            InitializeComponent();

            this.Text = Res.Res.sMsg_Menu_SelectManufacturer;
            label_SelectMan.Text = Res.Res.sMsg_Menu_SelectOneManufacturer;
            btn_Ok.Text = Res.Res.sMsg_Settings_Ok;
            btn_Cancel.Text = Res.Res.sMsg_Settings_Cancel;
        }

        /// <summary>
        /// Fills the list with the manufacturers
        /// </summary>
        /// <param name="manList">manufacturer and its name</param>
        public void LoadManList(List<KeyValuePair<string, string>> manList)
        {
            listBox_Man.Items.Clear();
            foreach (KeyValuePair<string, string> man in manList)
            {
                // An empty name shows the bare key; otherwise the entry reads "name (key)". Items
                // keep the order of manList, so an index maps back to its pair.
                if (string.IsNullOrEmpty(man.Value))
                    listBox_Man.Items.Add(man.Key);
                else
                    listBox_Man.Items.Add(man.Value + " (" + man.Key + ")");
            }

            // Preselecting the first entry also enables OK through SelectedIndexChanged. With an
            // empty list, OK stays disabled as the designer set it.
            if (listBox_Man.Items.Count > 0)
                listBox_Man.SelectedIndex = 0;
        }

        /// <summary>
        /// Index of the selected manufacturer in the list given to LoadManList
        /// </summary>
        public int GetSelectedManKey()
        {
            // Returns -1 when nothing is selected.
            return listBox_Man.SelectedIndex;
        }

        private void listBox_Man_SelectedIndexChanged(object sender, EventArgs e)
        {
            btn_Ok.Enabled = (listBox_Man.SelectedIndex >= 0);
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
            this.label_SelectMan = new System.Windows.Forms.Label();
            this.listBox_Man = new System.Windows.Forms.ListBox();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_SelectMan
            // 
            this.label_SelectMan.Location = new System.Drawing.Point(12, 12);
            this.label_SelectMan.Name = "label_SelectMan";
            this.label_SelectMan.Size = new System.Drawing.Size(356, 36);
            this.label_SelectMan.TabIndex = 0;
            // 
            // listBox_Man
            // 
            this.listBox_Man.IntegralHeight = false;
            this.listBox_Man.Location = new System.Drawing.Point(12, 54);
            this.listBox_Man.Name = "listBox_Man";
            this.listBox_Man.Size = new System.Drawing.Size(356, 200);
            this.listBox_Man.TabIndex = 1;
            this.listBox_Man.SelectedIndexChanged += new System.EventHandler(this.listBox_Man_SelectedIndexChanged);
            // 
            // btn_Ok
            // 
            this.btn_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_Ok.Enabled = false;
            this.btn_Ok.Location = new System.Drawing.Point(200, 264);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(80, 26);
            this.btn_Ok.TabIndex = 2;
            this.btn_Ok.UseVisualStyleBackColor = true;
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(288, 264);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 26);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // SelectMan
            // 
            this.AcceptButton = this.btn_Ok;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(380, 302);
            this.Controls.Add(this.label_SelectMan);
            this.Controls.Add(this.listBox_Man);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectMan";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label_SelectMan;
        private System.Windows.Forms.ListBox listBox_Man;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btn_Cancel;

        #endregion
    }
}
