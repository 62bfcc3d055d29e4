/*
 * Shows the plugin's global settings on three tabs and edits the shared PluginMain.AppSettings
 * object. The constructor sets every caption from the resource strings and copies each setting
 * into its control, and nothing flows back until OK. Load restores the dialog's last location and
 * size from SettingsFormPosition and FormClosed writes them back, and both steps are skipped while
 * Ctrl is held. Reset only refills the controls with defaults and Browse only fills the export
 * path box. OK validates the export path, copies every control into the settings, saves them and
 * closes the dialog, while Cancel closes without copying anything back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Dialog for the global settings of the plugin, kept in the application settings file
    /// </summary>
    public partial class SettingsForm : Form
    {
        /// <summary> Insert point positions kept in the settings: left, middle, right </summary>
        private const string PositionLeft = "7";
        private const string PositionMiddle = "8";
        private const string PositionRight = "9";

        public SettingsForm()
        {
            InitializeComponent();

            this.Text = Res.Res.sMsg_Settings_Settings;
            tabPage_Common.Text = Res.Res.sMsg_Settings_PageCommon;
            tabPage_Position.Text = Res.Res.sMsg_Settings_PagePosition;
            tabPage_Image.Text = Res.Res.sMsg_Settings_PageImage;

            groupBox_Catalog.Text = Res.Res.sMsg_Settings_Catalog;
            checkBox_ArticleInCatalogTree.Text = Res.Res.sMsg_Settings_ArticlesInCatalogTree;
            checkBox_ReloadCatalog.Text = Res.Res.sMsg_Settings_ReloadCatalog;
            groupBox_Export.Text = Res.Res.sMsg_Settings_Export;
            label_ExportPath.Text = Res.Res.sMsg_Settings_EsportPath;
            btn_Browse.Text = Res.Res.sMsg_Settings_Browse;
            checkBox_ShowSaveInfo.Text = Res.Res.sMsg_Settings_ExportShowSaveInfo;
            checkBox_RemoveVarCode.Text = Res.Res.sMsg_Settings_RemoveVarCode;
            checkBox_RemoveProfileName.Text = Res.Res.sMsg_Settings_RemoveProfileName;
            checkBox_RemoveCameraName.Text = Res.Res.sMsg_Settings_RemoveCameraName;
            checkBox_InsertArticleByPackage.Text = Res.Res.sMsg_Settings_InsertArticleByPackage;
            checkBox_InsertArticle2D.Text = Res.Res.sMsg_Settings_InsertArticle2D;

            groupBox_Position.Text = Res.Res.sMsg_Settings_PositionInsert;
            radioButton_Left.Text = Res.Res.sMsg_Settings_PositionLeft;
            radioButton_Middle.Text = Res.Res.sMsg_Settings_PositionMiddle;
            radioButton_Right.Text = Res.Res.sMsg_Settings_PositionRight;
            label_HideLayers.Text = Res.Res.sMsg_Settings_HideLayers;

            groupBox_Image.Text = Res.Res.sMsg_Settings_Image;
            checkBox_ReduceImageSize.Text = Res.Res.sMsg_Settings_ReduceImageSize;
            checkBox_ImproveImageQuality.Text = Res.Res.sMsg_Settings_ImproveImageQuality;

            btn_Reset.Text = Res.Res.sMsg_Settings_ResetSettings;
            btn_Ok.Text = Res.Res.sMsg_Settings_Ok;
            btn_Cancel.Text = Res.Res.sMsg_Settings_Cancel;

            GCPSettings s = PluginMain.AppSettings;
            checkBox_ArticleInCatalogTree.Checked = s.ArticleInCatalogTree;
            checkBox_ReloadCatalog.Checked = s.ReloadCatalog;
            textBox_ExportPath.Text = s.ExportPath;
            checkBox_ShowSaveInfo.Checked = s.ShowSaveInfo;
            checkBox_RemoveVarCode.Checked = s.RemoveVarCode;
            checkBox_RemoveProfileName.Checked = s.RemoveProfileName;
            checkBox_RemoveCameraName.Checked = s.RemoveCameraName;
            checkBox_InsertArticleByPackage.Checked = s.InsertArticleByPackage;
            checkBox_InsertArticle2D.Checked = s.InsertArticle2D;
            // Middle and Right are tested first and Left is the fallback, so an empty or unknown
            // stored value such as "5" shows as Left and is saved as PositionLeft on OK.
            radioButton_Middle.Checked = (s.InsertPosition == PositionMiddle);
            radioButton_Right.Checked = (s.InsertPosition == PositionRight);
            radioButton_Left.Checked = !radioButton_Middle.Checked && !radioButton_Right.Checked;
            textBox_HideLayers.Text = s.HideLayers;
            checkBox_ReduceImageSize.Checked = s.ReduceImageSize;
            checkBox_ImproveImageQuality.Checked = s.ImproveImageQuality;
        }

        #region Window Position

        /// <summary>
        /// Stores the bounds as "X;Y;Width;Height", for example "120;80;560;500", and calls
        /// SaveGlobalSettings on every close, whether the dialog ended with OK or Cancel.
        /// </summary>
        private void SaveWindowPosition()
        {
            // Holding Ctrl while the dialog closes leaves the previously stored position in place.
            if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                string winParams = string.Join(";", this.Location.X, this.Location.Y, this.Size.Width, this.Size.Height);
                PluginMain.AppSettings.SettingsFormPosition = winParams;
                PluginMain.AppSettings.SaveGlobalSettings();
            }
        }

        private void RestoreWindowPosition()
        {
            // The designer's position and size are kept when Ctrl is held while the dialog opens,
            // and also when the stored string does not split into exactly four parts.
            if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                string[] winParams = PluginMain.AppSettings.SettingsFormPosition.Split(';');
                if (winParams.Length == 4)
                {
                    Point p = new Point(int.Parse(winParams[0]), int.Parse(winParams[1]));
                    // With one screen, an X beyond the primary screen's width is replaced by
                    // 600,200 so the dialog does not open off screen, for example X 2500 saved
                    // from a second monitor and restored on a single 1920-pixel screen. Y is not
                    // checked, and no check is made when several screens are present.
                    if (Screen.AllScreens.Length == 1 && Screen.PrimaryScreen.Bounds.Width < p.X)
                    {
                        p = new Point(600, 200);
                    }
                    this.Location = p;
                    // The form raises a stored size below MinimumSize (560 x 500) to that minimum.
                    this.Size = new Size(int.Parse(winParams[2]), int.Parse(winParams[3]));
                }
            }
        }

        /// <summary>
        /// Runs on Load, after the constructor, so the restored bounds replace the designer's.
        /// StartPosition is Manual, so Windows does not move the dialog elsewhere.
        /// </summary>
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            RestoreWindowPosition();
        }

        private void SettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveWindowPosition();
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Chooses the export folder
        /// </summary>
        /// <param name="sender">button Browse</param>
        /// <param name="e">arguments</param>
        private void btn_Browse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // Starts the browser at the typed path and changes the text box only when the user
                // confirms a folder, and the settings themselves change only on OK.
                dlg.SelectedPath = textBox_ExportPath.Text;
                if (dlg.ShowDialog() == DialogResult.OK)
                    textBox_ExportPath.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Puts the default values into the dialog; OK keeps them
        /// </summary>
        /// <param name="sender">button Reset settings</param>
        /// <param name="e">arguments</param>
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            // Only the controls are reset, and the settings object and file stay unchanged until
            // OK, so Cancel still discards the defaults. If GetDefaultExportPath or any other step
            // throws, the controls set before it keep their new values and the error message
            // appears instead of the success message.
            try
            {
                checkBox_ArticleInCatalogTree.Checked = true;
                checkBox_ReloadCatalog.Checked = false;
                textBox_ExportPath.Text = PluginMain.AppSettings.GetDefaultExportPath();
                checkBox_ShowSaveInfo.Checked = true;
                checkBox_RemoveVarCode.Checked = true;
                checkBox_RemoveProfileName.Checked = true;
                checkBox_RemoveCameraName.Checked = true;
                checkBox_InsertArticleByPackage.Checked = true;
                checkBox_InsertArticle2D.Checked = false;
                radioButton_Left.Checked = true;
                textBox_HideLayers.Text = "";
                checkBox_ReduceImageSize.Checked = true;
                checkBox_ImproveImageQuality.Checked = true;
                MessageBox.Show(Res.Res.sMsg_Settings_Reset, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch
            {
                MessageBox.Show(Res.Res.sMsg_Settings_ResetError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps the settings and saves them in the application settings file; refuses an export path that cannot be a folder
        /// </summary>
        /// <param name="sender">button OK</param>
        /// <param name="e">arguments</param>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // The trimmed path is both checked and stored, so surrounding spaces never reach the
            // settings.
            string exportPath = textBox_ExportPath.Text.Trim();
            bool validPath;
            try
            {
                // The && stops a relative path such as "Export" before CreateDirectory runs, so no
                // folder is created under the current directory. For a rooted path,
                // CreateDirectory makes any missing folders and returns an existing folder
                // unchanged. An empty path fails IsPathRooted, and invalid characters, a missing
                // drive or denied access throw and land in the catch.
                validPath = Path.IsPathRooted(exportPath) && Directory.CreateDirectory(exportPath).Exists;
            }
            catch
            {
                validPath = false;
            }
            if (!validPath)
            {
                MessageBox.Show(Res.Res.sMsg_Settings_InvalidExportPath, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // btn_Ok has no DialogResult of its own, so returning here keeps the dialog open
                // with nothing written.
                return;
            }

            GCPSettings s = PluginMain.AppSettings;
            s.ArticleInCatalogTree = checkBox_ArticleInCatalogTree.Checked;
            s.ReloadCatalog = checkBox_ReloadCatalog.Checked;
            s.ExportPath = exportPath;
            s.ShowSaveInfo = checkBox_ShowSaveInfo.Checked;
            s.RemoveVarCode = checkBox_RemoveVarCode.Checked;
            s.RemoveProfileName = checkBox_RemoveProfileName.Checked;
            s.RemoveCameraName = checkBox_RemoveCameraName.Checked;
            s.InsertArticleByPackage = checkBox_InsertArticleByPackage.Checked;
            s.InsertArticle2D = checkBox_InsertArticle2D.Checked;
            // Middle wins over Right, and Left is taken when neither is checked, which matches the
            // fallback used when loading.
            s.InsertPosition = radioButton_Middle.Checked ? PositionMiddle : (radioButton_Right.Checked ? PositionRight : PositionLeft);
            s.HideLayers = textBox_HideLayers.Text;
            s.ReduceImageSize = checkBox_ReduceImageSize.Checked;
            s.ImproveImageQuality = checkBox_ImproveImageQuality.Checked;
            // The file is written before DialogResult is set, and FormClosed then saves again with
            // the window position unless Ctrl is held.
            s.SaveGlobalSettings();

            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        #endregion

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
        /// The tab control is anchored on all four sides and the buttons to the bottom edge, so
        /// resizing the dialog stretches the tabs and keeps the buttons at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl_Settings = new System.Windows.Forms.TabControl();
            this.tabPage_Common = new System.Windows.Forms.TabPage();
            this.tabPage_Position = new System.Windows.Forms.TabPage();
            this.tabPage_Image = new System.Windows.Forms.TabPage();
            this.groupBox_Catalog = new System.Windows.Forms.GroupBox();
            this.checkBox_ArticleInCatalogTree = new System.Windows.Forms.CheckBox();
            this.checkBox_ReloadCatalog = new System.Windows.Forms.CheckBox();
            this.groupBox_Export = new System.Windows.Forms.GroupBox();
            this.label_ExportPath = new System.Windows.Forms.Label();
            this.textBox_ExportPath = new System.Windows.Forms.TextBox();
            this.btn_Browse = new System.Windows.Forms.Button();
            this.checkBox_ShowSaveInfo = new System.Windows.Forms.CheckBox();
            this.checkBox_RemoveVarCode = new System.Windows.Forms.CheckBox();
            this.checkBox_RemoveProfileName = new System.Windows.Forms.CheckBox();
            this.checkBox_RemoveCameraName = new System.Windows.Forms.CheckBox();
            this.checkBox_InsertArticleByPackage = new System.Windows.Forms.CheckBox();
            this.checkBox_InsertArticle2D = new System.Windows.Forms.CheckBox();
            this.groupBox_Position = new System.Windows.Forms.GroupBox();
            this.radioButton_Left = new System.Windows.Forms.RadioButton();
            this.radioButton_Middle = new System.Windows.Forms.RadioButton();
            this.radioButton_Right = new System.Windows.Forms.RadioButton();
            this.label_HideLayers = new System.Windows.Forms.Label();
            this.textBox_HideLayers = new System.Windows.Forms.TextBox();
            this.groupBox_Image = new System.Windows.Forms.GroupBox();
            this.checkBox_ReduceImageSize = new System.Windows.Forms.CheckBox();
            this.checkBox_ImproveImageQuality = new System.Windows.Forms.CheckBox();
            this.btn_Reset = new System.Windows.Forms.Button();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.tabControl_Settings.SuspendLayout();
            this.tabPage_Common.SuspendLayout();
            this.tabPage_Position.SuspendLayout();
            this.tabPage_Image.SuspendLayout();
            this.groupBox_Catalog.SuspendLayout();
            this.groupBox_Export.SuspendLayout();
            this.groupBox_Position.SuspendLayout();
            this.groupBox_Image.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl_Settings
            // 
            this.tabControl_Settings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl_Settings.Controls.Add(this.tabPage_Common);
            this.tabControl_Settings.Controls.Add(this.tabPage_Position);
            this.tabControl_Settings.Controls.Add(this.tabPage_Image);
            this.tabControl_Settings.Location = new System.Drawing.Point(8, 8);
            this.tabControl_Settings.Name = "tabControl_Settings";
            this.tabControl_Settings.SelectedIndex = 0;
            this.tabControl_Settings.Size = new System.Drawing.Size(528, 404);
            this.tabControl_Settings.TabIndex = 0;
            // 
            // tabPage_Common
            // 
            this.tabPage_Common.Controls.Add(this.groupBox_Catalog);
            this.tabPage_Common.Controls.Add(this.groupBox_Export);
            this.tabPage_Common.Name = "tabPage_Common";
            this.tabPage_Common.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Common.TabIndex = 0;
            this.tabPage_Common.UseVisualStyleBackColor = true;
            // 
            // groupBox_Catalog
            // 
            this.groupBox_Catalog.Controls.Add(this.checkBox_ArticleInCatalogTree);
            this.groupBox_Catalog.Controls.Add(this.checkBox_ReloadCatalog);
            this.groupBox_Catalog.Location = new System.Drawing.Point(8, 8);
            this.groupBox_Catalog.Name = "groupBox_Catalog";
            this.groupBox_Catalog.Size = new System.Drawing.Size(504, 76);
            this.groupBox_Catalog.TabIndex = 0;
            this.groupBox_Catalog.TabStop = false;
            // 
            // checkBox_ArticleInCatalogTree
            // 
            this.checkBox_ArticleInCatalogTree.AutoSize = true;
            this.checkBox_ArticleInCatalogTree.Location = new System.Drawing.Point(12, 22);
            this.checkBox_ArticleInCatalogTree.Name = "checkBox_ArticleInCatalogTree";
            this.checkBox_ArticleInCatalogTree.TabIndex = 0;
            // 
            // checkBox_ReloadCatalog
            // 
            this.checkBox_ReloadCatalog.AutoSize = true;
            this.checkBox_ReloadCatalog.Location = new System.Drawing.Point(12, 46);
            this.checkBox_ReloadCatalog.Name = "checkBox_ReloadCatalog";
            this.checkBox_ReloadCatalog.TabIndex = 1;
            // 
            // groupBox_Export
            // 
            this.groupBox_Export.Controls.Add(this.label_ExportPath);
            this.groupBox_Export.Controls.Add(this.textBox_ExportPath);
            this.groupBox_Export.Controls.Add(this.btn_Browse);
            this.groupBox_Export.Controls.Add(this.checkBox_ShowSaveInfo);
            this.groupBox_Export.Controls.Add(this.checkBox_RemoveVarCode);
            this.groupBox_Export.Controls.Add(this.checkBox_RemoveProfileName);
            this.groupBox_Export.Controls.Add(this.checkBox_RemoveCameraName);
            this.groupBox_Export.Controls.Add(this.checkBox_InsertArticleByPackage);
            this.groupBox_Export.Controls.Add(this.checkBox_InsertArticle2D);
            this.groupBox_Export.Location = new System.Drawing.Point(8, 92);
            this.groupBox_Export.Name = "groupBox_Export";
            this.groupBox_Export.Size = new System.Drawing.Size(504, 272);
            this.groupBox_Export.TabIndex = 1;
            this.groupBox_Export.TabStop = false;
            // 
            // label_ExportPath
            // 
            this.label_ExportPath.AutoSize = true;
            this.label_ExportPath.Location = new System.Drawing.Point(12, 24);
            this.label_ExportPath.Name = "label_ExportPath";
            this.label_ExportPath.TabIndex = 0;
            // 
            // textBox_ExportPath
            // 
            this.textBox_ExportPath.Location = new System.Drawing.Point(12, 44);
            this.textBox_ExportPath.Name = "textBox_ExportPath";
            this.textBox_ExportPath.Size = new System.Drawing.Size(388, 22);
            this.textBox_ExportPath.TabIndex = 1;
            // 
            // btn_Browse
            // 
            this.btn_Browse.Location = new System.Drawing.Point(408, 42);
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.Size = new System.Drawing.Size(84, 26);
            this.btn_Browse.TabIndex = 2;
            this.btn_Browse.UseVisualStyleBackColor = true;
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // checkBox_ShowSaveInfo
            // 
            this.checkBox_ShowSaveInfo.AutoSize = true;
            this.checkBox_ShowSaveInfo.Location = new System.Drawing.Point(12, 80);
            this.checkBox_ShowSaveInfo.Name = "checkBox_ShowSaveInfo";
            this.checkBox_ShowSaveInfo.TabIndex = 3;
            // 
            // checkBox_RemoveVarCode
            // 
            this.checkBox_RemoveVarCode.AutoSize = true;
            this.checkBox_RemoveVarCode.Location = new System.Drawing.Point(12, 110);
            this.checkBox_RemoveVarCode.Name = "checkBox_RemoveVarCode";
            this.checkBox_RemoveVarCode.TabIndex = 4;
            // 
            // checkBox_RemoveProfileName
            // 
            this.checkBox_RemoveProfileName.AutoSize = true;
            this.checkBox_RemoveProfileName.Location = new System.Drawing.Point(12, 140);
            this.checkBox_RemoveProfileName.Name = "checkBox_RemoveProfileName";
            this.checkBox_RemoveProfileName.TabIndex = 5;
            // 
            // checkBox_RemoveCameraName
            // 
            this.checkBox_RemoveCameraName.AutoSize = true;
            this.checkBox_RemoveCameraName.Location = new System.Drawing.Point(12, 170);
            this.checkBox_RemoveCameraName.Name = "checkBox_RemoveCameraName";
            this.checkBox_RemoveCameraName.TabIndex = 6;
            // 
            // checkBox_InsertArticleByPackage
            // 
            this.checkBox_InsertArticleByPackage.AutoSize = true;
            this.checkBox_InsertArticleByPackage.Location = new System.Drawing.Point(12, 200);
            this.checkBox_InsertArticleByPackage.Name = "checkBox_InsertArticleByPackage";
            this.checkBox_InsertArticleByPackage.TabIndex = 7;
            // 
            // checkBox_InsertArticle2D
            // 
            this.checkBox_InsertArticle2D.AutoSize = true;
            this.checkBox_InsertArticle2D.Location = new System.Drawing.Point(12, 230);
            this.checkBox_InsertArticle2D.Name = "checkBox_InsertArticle2D";
            this.checkBox_InsertArticle2D.TabIndex = 8;
            // 
            // tabPage_Position
            // 
            this.tabPage_Position.Controls.Add(this.groupBox_Position);
            this.tabPage_Position.Controls.Add(this.label_HideLayers);
            this.tabPage_Position.Controls.Add(this.textBox_HideLayers);
            this.tabPage_Position.Name = "tabPage_Position";
            this.tabPage_Position.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Position.TabIndex = 1;
            this.tabPage_Position.UseVisualStyleBackColor = true;
            // 
            // groupBox_Position
            // 
            this.groupBox_Position.Controls.Add(this.radioButton_Left);
            this.groupBox_Position.Controls.Add(this.radioButton_Middle);
            this.groupBox_Position.Controls.Add(this.radioButton_Right);
            this.groupBox_Position.Location = new System.Drawing.Point(8, 8);
            this.groupBox_Position.Name = "groupBox_Position";
            this.groupBox_Position.Size = new System.Drawing.Size(504, 104);
            this.groupBox_Position.TabIndex = 0;
            this.groupBox_Position.TabStop = false;
            // 
            // radioButton_Left
            // 
            this.radioButton_Left.AutoSize = true;
            this.radioButton_Left.Location = new System.Drawing.Point(12, 22);
            this.radioButton_Left.Name = "radioButton_Left";
            this.radioButton_Left.TabIndex = 0;
            this.radioButton_Left.TabStop = true;
            // 
            // radioButton_Middle
            // 
            this.radioButton_Middle.AutoSize = true;
            this.radioButton_Middle.Location = new System.Drawing.Point(12, 48);
            this.radioButton_Middle.Name = "radioButton_Middle";
            this.radioButton_Middle.TabIndex = 1;
            // 
            // radioButton_Right
            // 
            this.radioButton_Right.AutoSize = true;
            this.radioButton_Right.Location = new System.Drawing.Point(12, 74);
            this.radioButton_Right.Name = "radioButton_Right";
            this.radioButton_Right.TabIndex = 2;
            // 
            // label_HideLayers
            // 
            this.label_HideLayers.AutoSize = true;
            this.label_HideLayers.Location = new System.Drawing.Point(8, 124);
            this.label_HideLayers.Name = "label_HideLayers";
            this.label_HideLayers.TabIndex = 1;
            // 
            // textBox_HideLayers
            // 
            this.textBox_HideLayers.Location = new System.Drawing.Point(8, 144);
            this.textBox_HideLayers.Name = "textBox_HideLayers";
            this.textBox_HideLayers.Size = new System.Drawing.Size(504, 22);
            this.textBox_HideLayers.TabIndex = 2;
            // 
            // tabPage_Image
            // 
            this.tabPage_Image.Controls.Add(this.groupBox_Image);
            this.tabPage_Image.Name = "tabPage_Image";
            this.tabPage_Image.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Image.TabIndex = 2;
            this.tabPage_Image.UseVisualStyleBackColor = true;
            // 
            // groupBox_Image
            // 
            this.groupBox_Image.Controls.Add(this.checkBox_ReduceImageSize);
            this.groupBox_Image.Controls.Add(this.checkBox_ImproveImageQuality);
            this.groupBox_Image.Location = new System.Drawing.Point(8, 8);
            this.groupBox_Image.Name = "groupBox_Image";
            this.groupBox_Image.Size = new System.Drawing.Size(504, 76);
            this.groupBox_Image.TabIndex = 0;
            this.groupBox_Image.TabStop = false;
            // 
            // checkBox_ReduceImageSize
            // 
            this.checkBox_ReduceImageSize.AutoSize = true;
            this.checkBox_ReduceImageSize.Location = new System.Drawing.Point(12, 22);
            this.checkBox_ReduceImageSize.Name = "checkBox_ReduceImageSize";
            this.checkBox_ReduceImageSize.TabIndex = 0;
            // 
            // checkBox_ImproveImageQuality
            // 
            this.checkBox_ImproveImageQuality.AutoSize = true;
            this.checkBox_ImproveImageQuality.Location = new System.Drawing.Point(12, 46);
            this.checkBox_ImproveImageQuality.Name = "checkBox_ImproveImageQuality";
            this.checkBox_ImproveImageQuality.TabIndex = 1;
            // 
            // btn_Reset
            // 
            this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_Reset.AutoSize = true;
            this.btn_Reset.Location = new System.Drawing.Point(8, 424);
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.Size = new System.Drawing.Size(120, 26);
            this.btn_Reset.TabIndex = 1;
            this.btn_Reset.UseVisualStyleBackColor = true;
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
            // 
            // btn_Ok
            // 
            this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Ok.Location = new System.Drawing.Point(368, 424);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(80, 26);
            this.btn_Ok.TabIndex = 2;
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(456, 424);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 26);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btn_Ok;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(544, 461);
            this.Controls.Add(this.tabControl_Settings);
            this.Controls.Add(this.btn_Reset);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_Cancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(560, 500);
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SettingsForm_FormClosed);
            this.tabControl_Settings.ResumeLayout(false);
            this.tabPage_Common.ResumeLayout(false);
            this.tabPage_Position.ResumeLayout(false);
            this.tabPage_Position.PerformLayout();
            this.tabPage_Image.ResumeLayout(false);
            this.groupBox_Catalog.ResumeLayout(false);
            this.groupBox_Catalog.PerformLayout();
            this.groupBox_Export.ResumeLayout(false);
            this.groupBox_Export.PerformLayout();
            this.groupBox_Position.ResumeLayout(false);
            this.groupBox_Position.PerformLayout();
            this.groupBox_Image.ResumeLayout(false);
            this.groupBox_Image.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The constructor and btn_Ok_Click both read these controls, and each setting has its own
        /// control or radio group. A new setting therefore needs a control here, a line in both
        /// methods and a default in btn_Reset_Click.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl_Settings;
        private System.Windows.Forms.TabPage tabPage_Common;
        private System.Windows.Forms.TabPage tabPage_Position;
        private System.Windows.Forms.TabPage tabPage_Image;
        private System.Windows.Forms.GroupBox groupBox_Catalog;
        private System.Windows.Forms.CheckBox checkBox_ArticleInCatalogTree;
        private System.Windows.Forms.CheckBox checkBox_ReloadCatalog;
        private System.Windows.Forms.GroupBox groupBox_Export;
        private System.Windows.Forms.Label label_ExportPath;
        private System.Windows.Forms.TextBox textBox_ExportPath;
        private System.Windows.Forms.Button btn_Browse;
        private System.Windows.Forms.CheckBox checkBox_ShowSaveInfo;
        private System.Windows.Forms.CheckBox checkBox_RemoveVarCode;
        private System.Windows.Forms.CheckBox checkBox_RemoveProfileName;
        private System.Windows.Forms.CheckBox checkBox_RemoveCameraName;
        private System.Windows.Forms.CheckBox checkBox_InsertArticleByPackage;
        private System.Windows.Forms.CheckBox checkBox_InsertArticle2D;
        private System.Windows.Forms.GroupBox groupBox_Position;
        private System.Windows.Forms.RadioButton radioButton_Left;
        private System.Windows.Forms.RadioButton radioButton_Middle;
        private System.Windows.Forms.RadioButton radioButton_Right;
        private System.Windows.Forms.Label label_HideLayers;
        private System.Windows.Forms.TextBox textBox_HideLayers;
        private System.Windows.Forms.GroupBox groupBox_Image;
        private System.Windows.Forms.CheckBox checkBox_ReduceImageSize;
        private System.Windows.Forms.CheckBox checkBox_ImproveImageQuality;
        private System.Windows.Forms.Button btn_Reset;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btn_Cancel;

        #endregion
    }
}
