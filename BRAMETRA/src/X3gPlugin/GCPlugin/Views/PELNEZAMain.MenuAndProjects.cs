using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using static BRAMETRA.X3gPlugin.GCPlugin.Planner;
using MessageBox = System.Windows.Forms.MessageBox;
using BRAMETRA.X3gPlugin.GCPlugin.Properties;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

// Logging
using BRAMETRA.Logging;

using BRAMETRA.X3gPlugin.GCPlugin.Views;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    public partial class PELNEZAMain : Form
	{
		#region Window Position

		private void SaveWindowPosition()
		{
			// Holding Ctrl while closing keeps the previously stored position.
			if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
			{
				var Position = this.Location;
				var Size = this.Size;

				// When maximized or minimized, Location and Size report the current state, so
				// RestoreBounds is used to store the normal window bounds instead.
				if (this.WindowState != FormWindowState.Normal)
				{
					Position = this.RestoreBounds.Location;
					Size = this.RestoreBounds.Size;
				}

				// Stored as "X;Y;Width;Height", for example "120;80;870;570";
				// RestoreWindowPosition reads the fields back in this order.
				string winParams = string.Join(";", Position.X, Position.Y, Size.Width, Size.Height);
				PluginMain.AppSettings.MainFormPosition = winParams;
				PluginMain.AppSettings.SaveGlobalSettings();
			}
		}

		private void RestoreWindowPosition()
		{
			// Holding Ctrl while opening skips restoring and leaves the form's own location and
			// size.
			if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
			{
				var winParamsStr = PluginMain.AppSettings.MainFormPosition;

				// Defaults used when nothing is stored: origin and 870 x 570.
				Point p = new Point(0, 0);
				Size size = new System.Drawing.Size(870, 570);

				if (!string.IsNullOrWhiteSpace(winParamsStr))
				{
					string[] winParams = winParamsStr.Split(';');
					// Two fields are enough to set the location; the size is only taken when
					// exactly four fields are present.
					if (winParams.Length >= 2)
					{
						// Each field must be an integer string; int.Parse throws otherwise and
						// nothing in this method catches it.
						p = new Point(int.Parse(winParams[0]), int.Parse(winParams[1]));
						// With a single monitor, an X beyond the primary screen's width (e.g. X =
						// 2500 on a 1920 wide screen) is moved to 600, 200 so the window opens on
						// screen; only X is checked.
						if (Screen.AllScreens.Length == 1)
						{
							if (Screen.PrimaryScreen.Bounds.Width < p.X)
							{
								p.X = 600;
								p.Y = 200;
							}
						}
						if (winParams.Length == 4)
							size = new Size(int.Parse(winParams[2]), int.Parse(winParams[3]));
					}
				}
				this.Location = p;
				this.Size = size;
			}
		}

		#endregion

		#region Progress event timer handler

		/// <summary>
		/// Returns 0 when the tree for the current project type does not exist or the type is
		/// neither MAN nor OBX.
		/// </summary>
		private int GetItemCountFromTree()
		{
			int count = 0;

			if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
			{
				if (pelnezaTVMAN != null)
					count = pelnezaTVMAN.GetNodeCount(true);
			}
			else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
			{
				if (pelnezaTVOBX != null)
					count = pelnezaTVOBX.GetNodeCount(true);
			}
			return count;
		}

		#endregion

		#region Show Dialogs

		private async Task ShowSettingsDialog()
		{
			SettingsForm settings = new SettingsForm();
			settings.ShowDialog();
			settings.Dispose();
		}

		private async Task ShowExportDialog()
		{
			// Reset first so that a cancelled or closed dialog leaves the export disabled;
			// ExportStart_Click reads this flag right after the call.
			bExportCanStart = false;
			ExportOptions options = new ExportOptions();
			if (options.ShowDialog() == DialogResult.OK)
			{
				bExportCanStart = true;
			}
			options.Dispose();
		}

		private async Task ShowSaveInfoDialog()
		{
			// Resets the same flag, so cancelling this dialog also cancels an export that was
			// already confirmed in the export dialog.
			bExportCanStart = false;
			InfoDialog info = new InfoDialog();
			if (info.ShowDialog() == DialogResult.OK)
			{
				bExportCanStart = true;
			}
			info.Dispose();
		}

		private async Task ShowRenderDialog()
		{
			// clear window
			Utils.ClearImage(PluginMain.pelnezaDlg.pictureBox_Preview, PluginMain.pelnezaDlg.lbl_Resolution);

			// Stop flags and the step counter are cleared before every run, otherwise the stop
			// state left by a previous render would end this one immediately.
			PluginMain.AppSettings.Render.StopExportRequested = false;
			PluginMain.AppSettings.Render.StopExportRequestGranted = false;
			PluginMain.AppSettings.Render.RenderStopped = false;
			PluginMain.AppSettings.Render.StepsActual = 0;
			PrepareCatalogForSave();

			supressLog = true;
			startTime = DateTime.Now;
			timer.Elapsed += Timer_Elapsed;  // has to be set before render dialog will be displayed
			// The export lists are filled here, before the dialog that consumes them is shown.
			PrepareExport(out listExportMAN, out listExportOBX, null, false);

			ProgressRender render = new ProgressRender(false);
			// ShowDialog blocks until the render dialog closes; it is disposed only after that.
			render.ShowDialog(App.GetMainWindow());
			render.Dispose();
		}

		private async Task ShowRenderAllDialog()
		{
			timer.Elapsed += Timer_Elapsed;  // has to be set before render dialog will be displayed

			RenderAll render = new RenderAll();
			render.ShowDialog(App.GetMainWindow());
			render.Dispose();
		}

		#endregion

		#region Menu

		// ###########
		// Menu Events
		// ###########
		#region Open Project History Event
		/// <summary>
		/// Event to open another project using the menu entry
		/// </summary>
		/// <param name="sender">menu entry</param>
		/// <param name="e">arguments</param>
		private void OpenProjectHistoryClickHandler(object sender, EventArgs e)
		{
			// The item's Text holds the full project path set in BuildMenu, so it can be passed
			// straight to OpenProject.
			ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;

			OpenProject(clickedItem.Text);
		}
		#endregion

		#region Open Help Event
		/// <summary>
		/// Event to open the help sheet
		/// </summary>
		/// <param name="sender">menu entry</param>
		/// <param name="e">arguments</param>
		private void OpenHelp_Click(object sender, EventArgs e)
		{
			OpenHelp();
		}
		#endregion

		#region Close Project Event
		/// <summary>
		/// Event to close an open project using the menu entry close project
		/// </summary>
		/// <param name="sender">menu entry</param>
		/// <param name="e">arguments</param>
		private void CloseProject_Click(object sender, EventArgs e)
		{
			if (PluginMain.AppSettings.IsProjectOpened())
			{
				// A false answer means the user cancelled, so the project stays open.
				if (AskForSave() == false)
					return;

				CloseProject();
			}
		}
		#endregion

		#region Settings dialog
		/// <summary>
		/// Event to open the settings dialog using the menu entry
		/// </summary>
		/// <param name="sender">menu entry</param>
		/// <param name="e">arguments</param>
		private void OpenSettings_Click(object sender, EventArgs e)
		{
			ShowSettingsDialog();
		}
		#endregion

		#region Export dialog
		/// <summary>
		/// Event to open the export dialog using the menu entry
		/// </summary>
		/// <param name="sender">menu entry</param>
		/// <param name="e">arguments</param>
		private void ExportStart_Click(object sender, EventArgs e)
		{
			// None of the Show* methods awaits anything, so each one runs to completion on this
			// thread before the next line, and bExportCanStart is already set when it is checked
			// below.
			ShowExportDialog();

			if (bExportCanStart && PluginMain.AppSettings.ShowSaveInfo)
			{
				ShowSaveInfoDialog();
			}

			if (bExportCanStart)
			{
				// probably resources have been changed from catalog to library, so the Filter for the catalog has to be resetted
				ResetFiltering(true);

				// note: don't execute the task, it will run asynchronously (inside of the ProgessRender) and close this tool
				ShowRenderDialog();
			}
		}
		#endregion

		#region Save project dialog
		/// <summary>
		/// Event to open the save project dialog using the menu entry
		/// </summary>
		/// <param name="sender">menu entry</param>
		/// <param name="e">arguments</param>
		private void SaveasProject_Click(object sender, EventArgs e)
		{
			SaveProject(true);
		}
		#endregion

		#region Save project
		/// <summary>
		/// Event to save the current project using the menu entry
		/// </summary>
		/// <param name="sender">menu entry</param>
		/// <param name="e">arguments</param>
		private void SaveProject_Click(object sender, EventArgs e)
		{
			SaveProject(false);
		}
		#endregion

		#region Open project dialog
		private void OpenProject_Click(object sender, EventArgs e)
		{
			OpenProject(string.Empty);
		}
		#endregion

		#region New Project
		private void NewProject_Click(object sender, EventArgs e)
		{
			if (PluginMain.AppSettings.IsProjectOpened())
			{
				if (AskForSave() == false)
					return;

				CloseProject();
			}

			// The UI is put into the creating state before the settings are asked to create the
			// project.
			UpdateUI_CreatingProject();

            if (PluginMain.AppSettings.CreateNewProject())
			{
                if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
                {
                    ProcessTree_MAN();
                }
                else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
                {
                    ProcessTree_OBX();
                }
			}
            // Refreshes the UI whether or not the creation succeeded.
            UpdateUI();
			UpdateUI_SetProjectName();
		}
		#endregion

		#region Build menu
		/// <summary>
		/// Builds the menu
		/// </summary>
		/// <param name="menuStripGC">menustrip, that get build</param>
		private void BuildMenu(MenuStrip menuStripGC)
		{
			System.Windows.Forms.ToolStripMenuItem mnu_file_new = new ToolStripMenuItem();
			mnu_file_new.Text = Res.Res.sMsg_Menu_NewProject;
			mnu_file_new.Image = Resources.acFileNew_16;
			mnu_file_new.Click += new System.EventHandler(this.NewProject_Click);

			System.Windows.Forms.ToolStripMenuItem mnu_file_open = new ToolStripMenuItem();
			mnu_file_open.Text = Res.Res.sMsg_Menu_OpenProject;
			mnu_file_open.Image = Resources.acFileOpen_16;
			mnu_file_open.Click += new System.EventHandler(this.OpenProject_Click);

			// build working dir menu entry
			// get recently used entries (max. 10)
			string[] recent = LoadProjectList();
			// Recent projects become a submenu of Open, one item per path.
			if (recent.Count() > 0)
			{
				ToolStripMenuItem[] ProjectEntries = new ToolStripMenuItem[recent.Count()];
				for (int i = 0; i < ProjectEntries.Length; i++)
				{
					ProjectEntries[i] = new ToolStripMenuItem();
					ProjectEntries[i].Text = recent[i].ToString();
					ProjectEntries[i].Image = Resources.acFileOpen_16;
					ProjectEntries[i].Click += new System.EventHandler(this.OpenProjectHistoryClickHandler);
				}
				mnu_file_open.DropDownItems.AddRange(ProjectEntries);
			}

			System.Windows.Forms.ToolStripMenuItem mnu_file_save = new ToolStripMenuItem();
			mnu_file_save.Text = Res.Res.sMsg_Menu_SaveProject;
			mnu_file_save.Image = Resources.acFileSave_16;
			mnu_file_save.Click += new System.EventHandler(this.SaveProject_Click);

			System.Windows.Forms.ToolStripMenuItem mnu_file_saveas = new ToolStripMenuItem();
			mnu_file_saveas.Text = Res.Res.sMsg_Menu_SaveAsProject;
			mnu_file_saveas.Image = Resources.acFileSaveAs_16;
			mnu_file_saveas.Click += new System.EventHandler(this.SaveasProject_Click);

			System.Windows.Forms.ToolStripMenuItem mnu_file_close = new ToolStripMenuItem();
			mnu_file_close.Text = Res.Res.sMsg_Menu_CloseProject;
			mnu_file_close.Image = Resources.acFileClose_16;
			mnu_file_close.Click += new System.EventHandler(this.CloseProject_Click);

			System.Windows.Forms.ToolStripMenuItem mnu_file_export = new ToolStripMenuItem();
			mnu_file_export.Text = Res.Res.sMsg_Menu_Export;
			mnu_file_export.Image = Resources.acStartPlay_16;
			mnu_file_export.Click += new System.EventHandler(this.ExportStart_Click);

			System.Windows.Forms.ToolStripMenuItem mnu_file_settings = new ToolStripMenuItem();
			mnu_file_settings.Text = Res.Res.sMsg_Menu_Settings;
			mnu_file_settings.Image = Resources.acSettings_16;
			mnu_file_settings.Click += new System.EventHandler(this.OpenSettings_Click);

			System.Windows.Forms.ToolStripMenuItem mnu_file_help = new ToolStripMenuItem();
			mnu_file_help.Text = Res.Res.sMsg_Menu_Help;
			mnu_file_help.Image = Resources.acOpenHelp_16;
			mnu_file_help.Click += new System.EventHandler(this.OpenHelp_Click);

            ToolStripMenuItem mnu_file_exportAll = new ToolStripMenuItem();
		        mnu_file_exportAll.Text = Res.Res.sMsg_Export_FullExport;
		        mnu_file_exportAll.Image = Resources.acStartPlay_16;
		        mnu_file_exportAll.Click += new System.EventHandler(this.ExportAll_Click);

            menuStripGC.ShowItemToolTips = true;
			menuStripGC.ImageScalingSize = new System.Drawing.Size(16, 16);
			// Cleared first so that building the menu again does not duplicate entries.
			menuStripGC.Items.Clear();
			// Keep this order: SetMenuItemNew through SetMenuItemExportStart address items by
			// position (New 0, Open 1, Save 2, SaveAs 3, Close 4, separator 5, Export 6), so
			// inserting or moving anything before Export shifts those indices.
			menuStripGC.Items.Add(mnu_file_new);
			menuStripGC.Items.Add(mnu_file_open);
			menuStripGC.Items.Add(mnu_file_save);
			menuStripGC.Items.Add(mnu_file_saveas);
			menuStripGC.Items.Add(mnu_file_close);
			menuStripGC.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			menuStripGC.Items.Add(mnu_file_export);
			menuStripGC.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			menuStripGC.Items.Add(mnu_file_settings);
			menuStripGC.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			menuStripGC.Items.Add(mnu_file_help);

		    // Export-all is appended last so the positional indices of the earlier items stay
		    // unchanged.
		    if (PluginMain.FDlm.RenderAll)
		    {
                menuStripGC.Items.Add(new System.Windows.Forms.ToolStripSeparator());
                menuStripGC.Items.Add(mnu_file_exportAll);
		    }
		}

		private void ExportAll_Click(object sender, EventArgs e)
		{
            ShowRenderAllDialog();
		}
		#endregion

		#region Configure menuitems
		/// <summary>
		/// Allows disabling menu entry NEW
		/// </summary>
		/// <param name="enabled">enable or disable menuitem</param>
		private void SetMenuItemNew(bool enabled)
		{
			menuStripGC.Items[0].Enabled = enabled;
		}

		/// <summary>
		/// Allows disabling menu entry OPEN
		/// </summary>
		/// <param name="enabled">enable or disable menuitem</param>
		private void SetMenuItemOpen(bool enabled)
		{
			menuStripGC.Items[1].Enabled = enabled;
		}

		/// <summary>
		/// Allows disabling menu entry SAVE
		/// </summary>
		/// <param name="enabled">enable or disable menuitem</param>
		private void SetMenuItemSave(bool enabled)
		{
			menuStripGC.Items[2].Enabled = enabled;
		}

		/// <summary>
		/// Allows disabling menu entry SAVE AS
		/// </summary>
		/// <param name="enabled">enable or disable menuitem</param>
		private void SetMenuItemSaveAs(bool enabled)
		{
			menuStripGC.Items[3].Enabled = enabled;
		}

		/// <summary>
		/// Allows disabling menu entry Close
		/// </summary>
		/// <param name="enabled">enable or disable menuitem</param>
		private void SetMenuItemClose(bool enabled)
		{
			menuStripGC.Items[4].Enabled = enabled;
		}

		private void SetMenuItemExportStart(bool enabled)
		{
			// Index 6 rather than 5 because the separator added after Close occupies position 5.
			menuStripGC.Items[6].Enabled = enabled;
		}
		#endregion

		/// <summary>
		/// Configures the application to load an existing project and display all files
		/// </summary>
		/// <param name="prjName">project file to open, empty to let the user choose one</param>
		private void OpenProject(string prjName)
		{
			if (PluginMain.AppSettings.IsProjectOpened())
			{
				if (AskForSave() == false)
					return;

				CloseProject();
			}

			UpdateUI_LoadingProject();

			if (PluginMain.AppSettings.OpenProject(prjName))
			{
                if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
                {
                    ProcessTree_MAN();
                }
                else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
                {
                    ProcessTree_OBX();
                }

                // Runs after the tree is built, because the stored layout is applied to that tree.
                RestoreCatalogWindowState();
                // Only projects that opened successfully enter the recent-project list.
                SaveProjectList(PluginMain.AppSettings.ProjectFile);
            }
			else
			{
				// loading failed
				CloseProject();
			}

			// Runs on both the success and the failure path, so the UI always reflects the current
			// state.
			InitializeConfigs();
			UpdateUI();
			UpdateUI_SetProjectName();


		}

		/// <summary>
		/// Configures the application to save a project and all assets.
		/// </summary>
		/// <param name="saveAs">Defines if the project should be saved in a new file</param>
		private void SaveProject(bool saveAs)
		{
			// probably resources have been changed from library to catalog, so the Filter for the catalog has to be resetted
			ResetFiltering(true);

			// save profile settings

			// CreateProject = true if project is unnamed
			bool CreateProject = !PluginMain.AppSettings.IsProjectOpened();
			// CreateProject is true when no project is open yet; the profile values are collected
			// before the catalog and the profiles are written below.
			GCPProfile profile = PluginMain.FProfileManager.LoadProfile(comboBox_Profile.Text, CreateProject);
			GetProfile(profile);
			SetAllProfileValues(profile);

			PrepareCatalogForSave();

			// Save cat tre window setting
			SaveCatalogWindowState();

			// save catalog
			Utils.SaveCatalog();

			// save profiles
			Utils.SaveProfiles();

			// save project
			if (Path.GetFileNameWithoutExtension(PluginMain.AppSettings.ProjectFile) == Res.Res.sMsg_Project_NewProject)
			{
				// Save project under new filename
				PluginMain.AppSettings.SaveProject(string.Empty);
			}
			else
			{
				// Reached only when the project file has a real name; an unnamed project always
				// goes through the save-as path, whatever saveAs says.
				if (saveAs == true)
				{
					// Save project under new filename
					PluginMain.AppSettings.SaveProject(string.Empty);
				}
				else
				{
					// Save project under the same filename
					PluginMain.AppSettings.SaveProject(PluginMain.AppSettings.ProjectFile);
				}
			}
			UpdateUI_SetProjectName();
			// Save stays disabled until the next change marks the project unsaved.
			SetMenuItemSave(false);

			// Records the name the file has after saving, which may be a new one chosen in
			// save-as.
			SaveProjectList(PluginMain.AppSettings.ProjectFile);
		}

		/// <summary>
		/// Closes a currently open project, causing all assets from it to be removed from the catalog
		/// </summary>
		// after closing the session is looking as if the tool had never executed
		private void CloseProject()
		{
			ResetFiltering(true);

			// delete user catalog
			DeletePelnezaTvMAN();
			// Both trees are removed regardless of the project type.
			DeletePelnezaTvOBX();

			// blank out the properties grid
			UpdateUI_ClearConfig();

			// save Planner cameras
			string savedCameras = Utils.SavePlannerCameras();
			// delete current planning
			Planner.Document.NewPlanning();
			// reload some Planner cameras
			Utils.LoadPlannerCameras(savedCameras);

			// Success! The project is closed
			Directory.SetCurrentDirectory(Utils.GetDesktopDir());
			// Replacing the settings object makes IsProjectOpened and the project file reflect no
			// open project; Initialize runs afterwards so it sees this empty state.
			PluginMain.AppSettings = new GCPSettings();

			// call initialize() for button enable
			Initialize();

		}
		#region Open Help URL
		private void OpenHelp()
		{
			// The culture name is the full lowercase name, e.g. "de-de", so the localized file
			// must carry that full name. A HEAD request checks only that it exists; any
			// WebException, such as a missing file or no network, falls back to the English file.
			bool onlineFileExists;
			// check for culture
			string culture = CultureInfo.CurrentUICulture.ToString().ToLower();
			// look first for the help sheet in the appropriate language
			string helpfile = @"http://docs.example/plannerPlugins/CatalogImageGenerator/CatalogImageGenerator_Manual_" + culture + ".pdf";
			// give English as an backup version
			string helpfileEN = @"http://docs.example/plannerPlugins/CatalogImageGenerator/CatalogImageGenerator_Manual_en.pdf";

			// check if the localized help sheet is available online
			ServicePointManager.Expect100Continue = true;
			// ServicePointManager settings are process-wide and also apply to every later web
			// request in this process.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			HttpWebResponse response = null;
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(helpfile);
			request.Method = "HEAD";
			try
			{
				response = (HttpWebResponse)request.GetResponse();
				onlineFileExists = true;
			}
			catch (WebException)
			{
				onlineFileExists = false;
			}
			finally
			{
				// Closing the response releases the connection used by the HEAD request.
				if (response != null)
					response.Close();
			}

			if (onlineFileExists)
			{
				try
				{
					// Failures to launch the default handler are swallowed, so the help click
					// never throws.
					System.Diagnostics.Process.Start(helpfile);
				}
				catch { }
			}
			else
			{
				// something went wrong so give an EN version a try
				try
				{
					System.Diagnostics.Process.Start(helpfileEN);
				}
				catch { }
			}
		}
		#endregion 
		#endregion

		#region Last used Projects

		/// <summary>
		/// read a list of recently used files
		/// </summary>
		/// <returns>array of recent project files</returns>
		private static string[] LoadProjectList()
		{
			// Two passes: the first removes duplicates keeping the first occurrence, the second
			// drops files that no longer exist. Lines [a, b, a, c] with c deleted give [a, b]. The
			// result is never null, and is empty when there is no history file.
			List<string> prjList = new List<string>(); ;
			List<string> history = new List<string>();
			// create filename
			string prjHistory = Path.Combine(PluginMain.mVarFolder, PluginMain.mPrjHistory);

			// recently used project history file exists ?
			if (File.Exists(prjHistory))
			{
				try
				{
					// read from history file
					history = File.ReadAllLines(prjHistory).ToList();
					// remove double entries
					foreach (string project in history)
					{
						if (!prjList.Contains(project)) prjList.Add(project);
					}
					// remove all entries
					history.Clear();
					// put everything back into history
					history.AddRange(prjList);
					// bye
					prjList.Clear();
					// read them into prjList if they are available
					foreach (string project in history)
					{
						if (File.Exists(project) && !prjList.Contains(project))
							prjList.Add(project);
					}
				}
				catch
				{
					// On a read error, whatever was collected so far is returned, possibly an
					// empty array.
					return prjList.ToArray();
				}
			}
			return prjList.ToArray();
		}

		/// <summary>
		/// save projectfile name in history
		/// </summary>
		/// <param name="pProject">current project file</param>
		private void SaveProjectList(string pProject)
		{
			// The given project goes first, followed by at most 9 other distinct entries, for 10
			// lines at most. History [b, a, c] saved with a gives [a, b, c]. Without a history
			// file only the given project is written.
			List<string> history = new List<string>();
			List<string> projects = new List<string>();
			// create filename
			string prjHistory = Path.Combine(PluginMain.mVarFolder, PluginMain.mPrjHistory);

			// recently used project history file exists ?
			if (File.Exists(prjHistory))
			{
				// read from history file
				try
				{
					// An unreadable history file is treated as an empty history, so only the
					// current project is kept.
					history = File.ReadAllLines(prjHistory).ToList();
				}
				catch { }
				// pProject as very first entry
				projects.Insert(0, pProject);
				// copy the rest
				foreach (var project in history)
				{
					// don't add something that is already in the list or
					// if the max entries are already reached
					if ((projects.Contains(project) == false) && (projects.Count() < 10)) projects.Add(project);
				}
				// if the max count is reached with the first entry
				// remove all old entries
				if (projects.Count() > 11)
				{
					history.Clear();
					history.AddRange(projects);        // copy list
					int i = 0;
					do
					{
						projects.Add(history[i]);       // re-add first (max) entries
						i++;
					} while (i < 10);
				}
			}
			else projects.Add(pProject);

			// write new history
			try
			{
				// create path if necessary
				if (!Directory.Exists(PluginMain.mVarFolder)) Directory.CreateDirectory(PluginMain.mVarFolder);
				// overwrite history
				File.WriteAllLines(prjHistory, projects);
			}
			catch { }
		}

		/// <summary>
		/// delete a project file entry from project history
		/// </summary>
		/// <param name="pProject">project file that has to be deleted</param>
		private void DeleteProjectFromList(string pProject)
		{
			// Removes only the first exact, case-sensitive match; nothing happens when the history
			// file does not exist.
			List<string> history = new List<string>();
			string prjHistory = Path.Combine(PluginMain.mVarFolder, PluginMain.mPrjHistory);

			if (File.Exists(prjHistory))
			{
				// read from history file
				try
				{
					history = File.ReadAllLines(prjHistory).ToList();
				}
				catch { }
				// find the corresponding entry in the list
				int projectIdx = history.IndexOf(pProject);
				// remove it if available
				if (projectIdx >= 0) history.RemoveAt(projectIdx);
				// save list without selected entry
				try
				{
					File.WriteAllLines(prjHistory, history);
				}
				catch { }
			}
		}
		#endregion

		/// <summary>
		/// Saves the current window layout in the currently open catalog
		/// </summary>
		/// <returns>Returns true if successful</returns>
		private bool SaveCatalogWindowState()
		{
		    var success = true;

            // Same path RestoreCatalogWindowState reads, inside the project's temp directory.
            var layoutFilePath = Path.Combine(PluginMain.AppSettings.getTempDir(), PluginMain.catalogLayoutFile);

		    // For any other project type catLayout keeps its previous value, and that value is
		    // what gets written.
		    if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
		        catLayout = pelnezaTVMAN.SaveState();
		    else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
		        catLayout = pelnezaTVOBX.SaveState();

            try
            {
                File.WriteAllText(layoutFilePath, catLayout);
            }
            catch (Exception ex)
            {
                GlobalLog.LogWarning("Save Catalog Window State: " + ex.Message);
                // A write failure is logged and reported through the return value instead of being
                // thrown.
                success = false;
            }

		    return success;
		}

		/// <summary>
		/// Restores the window state of the currently open catalog
		/// </summary>
		private void RestoreCatalogWindowState()
		{
			string layoutFilePath = Path.Combine(PluginMain.AppSettings.getTempDir(), PluginMain.catalogLayoutFile);
			// Without a stored layout the tree keeps its freshly built state.
			if (!File.Exists(layoutFilePath)) return;

			try
			{
				string layout = File.ReadAllText(layoutFilePath);

			    if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
			        pelnezaTVMAN.RestoreState(layout);
			    else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
			        pelnezaTVOBX.RestoreState(layout);
			}
			catch (Exception ex)
			{
				GlobalLog.LogWarning("Save Catalog Window State: " + ex.Message);
			}
		}

		#region MyRegion

		// ##########################
		// Profile Events and Actions
		// ##########################
		#region add new profile / config
		/// <summary>
		/// add new profile / config
		/// </summary>
		/// <param name="sender">button that triggered the event</param>
		/// <param name="e">arguments</param>
		private void btn_NewProfile_Click(object sender, EventArgs e)
		{
			// starndard profile
			if (pnl_StandardProfile.Visible)
				NewProfile();
			// article specific config
			else if (pnl_Props.Visible)
				NewConfig();
		}
		#endregion

		#region Rename profile / config
		/// <summary>
		/// Rename config
		/// </summary>
		/// <param name="sender">button that triggered the event</param>
		/// <param name="e">arguments</param>
		private void btn_RenameProfile_Click(object sender, EventArgs e)
		{
			// starndard profile
			if (pnl_StandardProfile.Visible)
				RenameProfile();
			// article specific config
			else if (pnl_Props.Visible)
				RenameConfig();
		}
		#endregion

		#region Import profile / config
		/// <summary>
		/// Import profile / config
		/// </summary>
		/// <param name="sender">button that triggered the event</param>
		/// <param name="e">arguments</param>
		private void btn_ImportProfile_Click(object sender, EventArgs e)
		{
			// starndard profile
			if (pnl_StandardProfile.Visible)
				ImportProfile();
			// article specific config
			else if (pnl_Props.Visible)
				ImportConfig();
		}
		#endregion

		#region Export profile / config
		/// <summary>
		/// Export profile / config
		/// </summary>
		/// <param name="sender">button that triggered the event</param>
		/// <param name="e">arguments</param>
		private void btn_ExportProfile_Click(object sender, EventArgs e)
		{
			// starndard profile
			if (pnl_StandardProfile.Visible)
				ExportProfile();
			// article specific config
			else if (pnl_Props.Visible)
				ExportConfig();
		}
		#endregion

		#region delete profile (for now, configs are always "visible")
		/// <summary>
		/// Deletes profile / configuration
		/// </summary>
		/// <param name="sender">button that triggered the event</param>
		/// <param name="e">arguments</param>
		private void btn_DeleteProfile_Click(object sender, EventArgs e)
		{
			// starndard profile
			if (pnl_StandardProfile.Visible)
				DeleteProfile();
			// article specific config
			else if (pnl_Props.Visible)
				DeleteConfig();
		}
		#endregion

		private void btn_EditProps_Click(object sender, EventArgs e)
		{
		    SwitchProfiles(string.Empty);
		}

		private void btn_GetCameraProfile_Click(object sender, EventArgs e)
		{
			IList<X3g.Plugin.DbEntity> entities = null;

			// get selection
			GCPMan man = new GCPMan();
			// With nothing selected, man stays a new empty GCPMan; an OBX selection is wrapped in
			// a GCPMan.
			if (PluginMain.AppSettings.ProjectType == BRAMETRA.X3gPlugin.GCPlugin.Utilities.PRJType.MAN)
			{
				var selection = pelnezaTVMAN.SelectedItem;
				// when a component is selected
				if (selection != null)
				{
					man = selection;
				}
			}
			else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
			{
				var selection = pelnezaTVOBX.SelectedItem;
				// when a component is selected
				if (selection != null)
				{
					man = new GCPMan(selection);
				}
			}

			if (man == null) return;

			// is a component selected ??
			if (man != null)
			{
				X3g.Plugin.IArticleEntity article = null;
				X3g.Plugin.Articles.ArticleEntity packageArticle = null;

				// check if articel should be inserted from a file (=Picture) or via Catalog
				if (!String.IsNullOrEmpty(man.articleFileName))
				{
					// try inserting the element
					var testarticle = PluginMain.AppSettings.InsertGraphicArticle(man);
					if (testarticle != null)
					{
						// make block from single insertayed entities
						Guid guid = Guid.NewGuid();
						// The inserted entities are grouped into one block under a new GUID, so
						// every insert gets a distinct block name.
						X3g.Plugin.DbBlockReference b = Blocks.Group(testarticle, guid.ToString());
						// make user article from block
						article = Articles.CreateUserArticle(b);
						testarticle = null;
					}
				}
				else
				{
					// try to insert main article
					article = Articles.InsertArticle(man.manufacturerId, man.progId, man.article, man.varCode, false, PluginMain.artGeoMode);
					// it wasn't available, but the user wants to find out if it might be inside the current package
					if ((article == null) && (PluginMain.AppSettings.InsertArticleByPackage == true))
					{
						// The package lookup runs only when the direct insert returned nothing and
						// insertion by package is enabled.
						string manName = PluginMain.FDlm.GetMan(man.manufacturerId);
						string catalogPackageName = PluginMain.FDlm.GetCatalogPackageName(manName, man.article);
						string articlePackageName = PluginMain.FDlm.GetArticlePackageName(manName, man.article);
						packageArticle = Articles.InsertArticleByPackage(catalogPackageName, articlePackageName, man.article, man.varCode, false, PluginMain.artGeoMode);
					}
				}

				// move element to offset
				X3g.Plugin.DbEntity entity = null;
				if (article != null || packageArticle != null)
				{
					if (article != null)
						entity = X3g.Plugin.DbEntity.FromId(article.Id);
					else if (packageArticle != null)
						entity = packageArticle.Entity;
					// Only an entity that was actually inserted is moved to the preview position.
					Utils.MoveEntityToPosition(entity);
				}
			}

			// If nothing relevant remains in model space after filtering, a message is shown and
			// the camera and preview are left unchanged.
			entities = Document.ModelSpace.GetEntities();
			entities = Utils.FilterEntities(entities);
			if (entities == null || entities.Count <= 0)
			{
				MessageBox.Show(Res.Res.sMsg_Camera_ViewCamSettings);
				return;
			}

			// set active camera
			X3g.Plugin.CameraEntity cam = Document.Cameras.GetCameraByName(selectedProfile.CameraName);
			// The camera is switched only when the profile's camera name exists in the document.
			if (cam != null)
			{
				Viewer.SelectedView.AssignedCameraEntity = cam;
			}

			// render update
			LoadPreview(false, selectedProfile);
		}

		private void btn_OspRayUseCurrent_Click(object sender, EventArgs e)
		{
			string templateFilePath = string.Empty;

			bool exists = PluginMain.FProfileManager.TemplateIsAvailable(selectedProfile, out templateFilePath);
			string sputs = Res.Res.sMsg_Profile_SaveCurrentPlanningAsTemplateForOSPRay;
			string sext = Res.Res.sMsg_Profile_TemplateAlreadyExist;
			string sok = Res.Res.sMsg_Profile_TemplateSaved;
			string serr = Res.Res.sMsg_Profile_TemplateNotSaved;

			// do we really want to ovwerwrite
			if (MessageBox.Show(sputs, Res.Res.sMsg_Profile_Profile, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
				return;

			// The second confirmation appears only when a template file is already present at that
			// path.
			if (File.Exists(templateFilePath) && MessageBox.Show(sext, Res.Res.sMsg_Profile_Profile, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
				return;

			if (SaveCurrentPlanningAsTemplateForOSPRay(templateFilePath))
			{
				// The project is marked unsaved only when one is open; an unnamed session has
				// nothing to mark.
				if (PluginMain.AppSettings.IsProjectOpened())
				{
					PluginMain.AppSettings.SetSaved(false);
					UpdateUI();
					UpdateUI_SetProjectName();
				}

				MessageBox.Show(sok, Res.Res.sMsg_Profile_Profile, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(serr, Res.Res.sMsg_Profile_Profile, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btn_OspRayRemove_Click(object sender, EventArgs e)
		{
			string templateFilePath = string.Empty;

			bool exists = PluginMain.FProfileManager.TemplateIsAvailable(selectedProfile, out templateFilePath);
			string sputs = Res.Res.sMsg_Profile_DeleteTemplate;
			string sext = Res.Res.sMsg_Profile_DeleteTemplateNotExist;
			string sok = Res.Res.sMsg_Profile_DeleteTemplateOk;
			string serr = Res.Res.sMsg_Profile_DeleteTemplateError;

			if (exists)
			{
				// do we really want to ovwerwrite
				if (MessageBox.Show(sputs, Res.Res.sMsg_Profile_Profile, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
					return;

				try
				{
					// Any exception from the delete shows the error message instead of
					// propagating.
					File.Delete(templateFilePath);

					if (PluginMain.AppSettings.IsProjectOpened())
					{
						PluginMain.AppSettings.SetSaved(false);
						UpdateUI();
						UpdateUI_SetProjectName();
					}

					MessageBox.Show(sok, Res.Res.sMsg_Profile_Profile, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch
				{
					MessageBox.Show(serr, Res.Res.sMsg_Profile_Profile, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else
			{
				MessageBox.Show(sext, Res.Res.sMsg_Profile_Profile, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void comboBox_Profile_SelectedIndexChanged(object sender, EventArgs e)
		{
			// read a standard profile and return it to selectedProfile
			bool CreateProject = !PluginMain.AppSettings.IsProjectOpened();

			// selectedProfile is replaced before it is applied, and only the currently selected
			// nodes of the active tree receive it.
			selectedProfile = PluginMain.FProfileManager.LoadProfile(comboBox_Profile.Text, CreateProject);
			GetProfile(selectedProfile);

			// set all already known config. to standard settings 
			if (PluginMain.AppSettings.ProjectType == PRJType.MAN && pelnezaTVMAN != null)
			{
				SetProfile(pelnezaTVMAN.SelectedNodes, selectedProfile);
				// Repaints the tree so nodes show their new profile.
				pelnezaTVMAN.Invalidate();
			}
			else if (PluginMain.AppSettings.ProjectType == PRJType.OBX && pelnezaTVOBX != null)
			{
				SetProfile(pelnezaTVOBX.SelectedNodes, selectedProfile);
				pelnezaTVOBX.Invalidate();
			}

			if (PluginMain.AppSettings.IsProjectOpened())
			{
				// Changing the profile marks an open project unsaved.
				PluginMain.AppSettings.SetSaved(false);
				UpdateUI();
				UpdateUI_SetProjectName();
			}
		}
		#endregion

		#region allow / disallow reload of default values
		/// <summary>
		/// insures that the default profile only applies to unkonwn tree entries / configs when configuring a new project
		/// </summary>
		/// <param name="sender">dropdown menu</param>
		/// <param name="e">arguments</param>
		private void comboBox_Renderer_Click(object sender, EventArgs e)
		{
			// stop the loading of default values for single configs on the dialog
			PluginMain.FProfileManager.editMode = true;
		}
		#endregion
	}
}
