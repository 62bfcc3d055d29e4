/*
 * Holds the plugin's texts as public static string fields. Each field is set once from the value
 * that I18N._ returns for an English source literal. The fields are grouped by area: licensing,
 * profile and render options, tree columns, settings pages, menus, export progress, project
 * handling and search. All of them are static field initializers, so they run during type
 * initialization, and each stored text is whatever I18N._ returned at that moment. Several texts
 * carry composite-format placeholders such as {0}, which need matching arguments when they are
 * formatted.
 */
using System;
using System.Linq;
using BRAMETRA.X3gPlugin.GCPlugin.Res;

namespace BRAMETRA.X3gPlugin.GCPlugin.Res
{
    /// <summary>
    /// The class has no access modifier, so it is internal to its assembly. Every member except the
    /// constructor is static, so the texts are read through the type name and an instance carries
    /// no state of its own.
    /// </summary>
    class Res
    {
        /// <summary>
        /// Does nothing. Every field is static, so all instances share the same texts and none is
        /// needed to read them.
        /// </summary>
        public Res()
        {
        }


        /// <summary>
        /// The fields are public and not readonly, so code that can reach the type may reassign a
        /// text at run time. Every later reader sees that change, and I18N._ is not called again
        /// for it. Initializers run in textual order, but no field reads another, so the order does
        /// not change any result.
        /// </summary>
        public static string sMsg_PluginNotLicensed = I18N._("The Plugin is not licensed.");
        /// <summary>
        /// Each \n\n inside the literal gives an empty line between paragraphs wherever line feeds
        /// are honored. The whole two-paragraph text goes to I18N._ as one argument, so its result
        /// covers both paragraphs together.
        /// </summary>
        public static string sMsg_PluginNotLicensedInfo = I18N._("This Plugin requires a pCon.login license.\n\nPlease sign in with pCon.login using the Login button from pCon.planner to use the BRAMETRA-CatalogImageGenerator license from your account. If you are already signed in in pCon.login but you still see this message, maybe you do not have a license for this Plugin.");
        /// <summary>
        /// {0} is the only placeholder and sits after a blank line. For example, string.Format with
        /// "X" yields the sentence, an empty line, then X. Formatting with no argument throws
        /// FormatException.
        /// </summary>
        public static string sMsg_NoDlmFound = I18N._("No valid license found for manufacturer:\n\n{0}");
        public static string sMsg_ManufacturerNotRegistered = I18N._("The manufacturer is not registered in pCon.planner:\n\n{0}");
        /// <summary>
        /// Takes three placeholders in order: article, manufacturer, then a value shown in
        /// parentheses. For example, string.Format with "A1", "M" and "m1" gives "Article A1 can
        /// not be inserted ... manufacturer M (m1) is not registered ...".
        /// </summary>
        public static string sMsg_ManNotRegisteredForRender = I18N._("Article {0} can not be inserted in planning for rendering because the manufacturer {1} ({2}) is not registered in pCon.planner.");
        /// <summary>
        /// This field and sMsg_ConfigVaries pass the same source text. They are still separate
        /// variables, so reassigning one leaves the other unchanged.
        /// </summary>
        public static string sMsg_ProfileVaries = I18N._("Various");
        public static string sMsg_ConfigVaries = I18N._("Various");
        /// <summary>
        /// The four default profile names carry the suffixes 0 through 3. This type offers no array
        /// or lookup over them, so reaching one by number needs the field name.
        /// </summary>
        public static string sMsg_DefaultProfile0 = I18N._("Realistic - Perspective");
        public static string sMsg_DefaultProfile1 = I18N._("Hidden line - Orthographic");
        public static string sMsg_DefaultProfile2 = I18N._("Photorealistic - Perspective");
        public static string sMsg_DefaultProfile3 = I18N._("Photorealistic - Variable aspect ratio");

        /// <summary>
        /// Five catalog type labels. Nothing here relates them to one another or to any value they
        /// describe.
        /// </summary>
        public static string sMsg_CatTypeUnknown = I18N._("Unknown");
        public static string sMsg_CatTypeFound = I18N._("Found");
        public static string sMsg_CatTypeProduct = I18N._("Product");
        public static string sMsg_CatTypeProductWithCatalog = I18N._("Product with Catalog");
        public static string sMsg_CatTypeCatalog = I18N._("Catalog");

        /// <summary>
        /// Seven view labels. The texts are plain direction words and do not restate the field
        /// names.
        /// </summary>
        public static string sMsg_ImageViewFromFront = I18N._("Front");
        public static string sMsg_ImageViewFromLeft = I18N._("Left");
        public static string sMsg_ImageViewFromRight = I18N._("Right");
        public static string sMsg_ImageViewFromAbove = I18N._("Top");
        public static string sMsg_ImageViewFromTopLeft = I18N._("South East");
        public static string sMsg_ImageViewFromTopRight = I18N._("South West");
        public static string sMsg_ImageViewFromCamera = I18N._("Camera");

        /// <summary>
        /// Seven render style labels, each a single word or short phrase with no placeholder.
        /// </summary>
        public static string sMsg_RenderModeWireframe = I18N._("Wireframe");
        public static string sMsg_RenderModeHiddenLine = I18N._("Hidden Line");
        public static string sMsg_RenderModeColored = I18N._("Colored");
        public static string sMsg_RenderModeConcept = I18N._("Concept");
        public static string sMsg_RenderModeShaded = I18N._("Shaded");
        public static string sMsg_RenderModeRealistic = I18N._("Realistic");
        public static string sMsg_RenderModeTextured = I18N._("Textured");

        /// <summary>
        /// Each image format label includes its extension pattern in parentheses as part of the
        /// display text. Unlike the filter fields below, these have no bar separator.
        /// </summary>
        public static string sMsg_ImageFormatJpg = I18N._("JPG (*.jpg)");
        public static string sMsg_ImageFormatPng = I18N._("PNG (*.png)");

        /// <summary>
        /// This and the next field use the description|pattern form that a Windows Forms or WPF
        /// FileDialog.Filter expects. That property throws when its bar-separated parts are not
        /// paired, so a returned text that loses the bar or the pattern would fail if assigned
        /// there.
        /// </summary>
        public static string sMsg_FilterPelneza = I18N._("Catalog Image Generator Project (*.pelneza)|*.pelneza");
        public static string sMsg_FilterObx = I18N._("OBX File (*.obx)|*.obx");


        /// <summary>
        /// Six column header texts. This one passes the same source text as sMsg_Export_Catalogs,
        /// but it is a separate field.
        /// </summary>
        public static string sMsg_TreeList_Column_Name = I18N._("Catalogs");
        public static string sMsg_TreeList_Column_CatalogType = I18N._("Catalog Type");
        public static string sMsg_TreeList_Column_CatalogCount = I18N._("Count");
        public static string sMsg_TreeList_Column_Profile = I18N._("Profile");
        public static string sMsg_TreeList_Column_Config = I18N._("Config");
        public static string sMsg_TreeList_Column_Distribution = I18N._("Distribution region");


        /// <summary>
        /// The button and title texts for the settings dialog. "Settings" also appears as
        /// sMsg_Menu_Settings, in a separate field.
        /// </summary>
        public static string sMsg_Settings_Ok = I18N._("OK");
        public static string sMsg_Settings_Cancel = I18N._("Cancel");
        public static string sMsg_Settings_Settings = I18N._("Settings");

        /// <summary>
        /// Three page titles. "Image" here and sMsg_Settings_Image share source text.
        /// </summary>
        public static string sMsg_Settings_PageCommon = I18N._("Common");
        public static string sMsg_Settings_PagePosition = I18N._("Position");
        public static string sMsg_Settings_PageImage = I18N._("Image");


        //COMMON
        public static string sMsg_Settings_Catalog = I18N._("Catalog");

        /// <summary>
        /// The note that a reload is needed is part of the literal itself; this type does nothing
        /// to enforce a reload.
        /// </summary>
        public static string sMsg_Settings_ArticlesInCatalogTree = I18N._("Load only articles from catalog tree (the project must be reloaded)");
        public static string sMsg_Settings_ReloadCatalog = I18N._("Reload manufacturers catalog when loading project");

        /// <summary>
        /// Export section labels. The later checkbox texts describe file name and insertion options
        /// in words only; none carries a placeholder.
        /// </summary>
        public static string sMsg_Settings_Export = I18N._("Export");
        public static string sMsg_Settings_EsportPath = I18N._("Export Path");
        public static string sMsg_Settings_ExportShowSaveInfo = I18N._("Show message regarding Autosave dialog before export");
        public static string sMsg_Settings_RemoveVarCode = I18N._("Remove VarCode from file name");
        public static string sMsg_Settings_RemoveProfileName = I18N._("Remove profile name from file name");
        public static string sMsg_Settings_RemoveCameraName = I18N._("Remove camera name from file name");
        public static string sMsg_Settings_InsertArticleByPackage = I18N._("Try to insert Article by Package if does not work by default");
        public static string sMsg_Settings_InsertArticle2D = I18N._("Use Article's 2D representation for export");

        public static string sMsg_Settings_Browse = I18N._("Browse...");

        public static string sMsg_Settings_Profiles = I18N._("Profiles");
        public static string sMsg_Settings_DefaultProfile = I18N._("Default profile");

        /// <summary>
        /// Outcome and prompt texts for resetting settings and for an invalid export path. They are
        /// fixed sentences with no arguments.
        /// </summary>
        public static string sMsg_Settings_Reset = I18N._("The settings have been reset to the default values");
        public static string sMsg_Settings_ResetError = I18N._("An error occurred while resetting settings");
        public static string sMsg_Settings_ResetSettings = I18N._("Reset settings");
        public static string sMsg_Settings_InvalidExportPath = I18N._("Invalid export path!");
        public static string sMsg_Settings_ReloadProject = I18N._("The project must be reloaded to reflect the changes");




        //IMAGE
        public static string sMsg_Settings_Image = I18N._("Image");
        /// <summary>
        /// Option labels for the image page and its export options group. They are plain texts, so
        /// the mutual exclusion or combination of the options is not expressed here.
        /// </summary>
        public static string sMsg_Settings_ReduceImageSize = I18N._("Reduce Image size");
        public static string sMsg_Settings_ImproveImageQuality = I18N._("Improve Image Quality");
        public static string sMsg_Settings_ExportOptions = I18N._("Export Options");
        public static string sMsg_Settings_ExportOptions_Images = I18N._("Images");
        public static string sMsg_Settings_ExportOptions_SelectedView = I18N._("Selected View in Profile");
        public static string sMsg_Settings_ExportOptions_AllCameras = I18N._("All defined Cameras in pCon.planner");
        public static string sMsg_Settings_ExportOptions_CommInfo = I18N._("Commercial Information");
        public static string sMsg_Settings_ExportOptions_ContinueRendering = I18N._("Skip already expoted article/configuration");
        public static string sMsg_Settings_ExportOptions_DonNotRecordArticle = I18N._("Do not save in journal the exported article");

        //POSITION
        public static string sMsg_Settings_PositionInsert = I18N._("Insert point position for Object during export");
        /// <summary>
        /// "(default)" is written into the literal, so the default marking is part of the text and
        /// not worked out from any setting.
        /// </summary>
        public static string sMsg_Settings_PositionLeft = I18N._("Left (default)");
        public static string sMsg_Settings_PositionMiddle = I18N._("Middle");
        public static string sMsg_Settings_PositionRight = I18N._("Right");
        /// <summary>
        /// The text tells users to separate layer names with semicolons. This type only supplies
        /// the instruction and does no splitting.
        /// </summary>
        public static string sMsg_Settings_HideLayers = I18N._("Hide Layers before export (add Layers separated by semicolon)");


        /// <summary>
        /// Menu command texts from New to Help. "Generate" is the text stored under the field named
        /// sMsg_Menu_Export.
        /// </summary>
        public static string sMsg_Menu_NewProject = I18N._("New");
        public static string sMsg_Menu_OpenProject = I18N._("Open...");
        public static string sMsg_Menu_SaveProject = I18N._("Save");
        public static string sMsg_Menu_SaveAsProject = I18N._("Save as...");
        public static string sMsg_Menu_CloseProject = I18N._("Close");
        public static string sMsg_Menu_Export = I18N._("Generate");
        public static string sMsg_Menu_Stop = I18N._("Stop");
        public static string sMsg_Menu_Settings = I18N._("Settings");
        public static string sMsg_Menu_Help = I18N._("Help");

        /// <summary>
        /// From here through sMsg_MenuItem_OpenTemplate, each command comes as a short label
        /// followed by a ToolTip field holding a longer sentence. That makes five label and tooltip
        /// pairs.
        /// </summary>
        public static string sMsg_MenuItem_GetProperties = I18N._("Get Properties");
        public static string sMsg_MenuItem_ToolTip_GetProperties = I18N._("Get Properties for selected Article(s)");

        public static string sMsg_MenuItem_ClearConfigProfile = I18N._("Clear Config Profile");
        public static string sMsg_MenuItem_ToolTip_ClearConfigProfile = I18N._("Clear Config Profile for selected Article(s)");

        public static string sMsg_MenuItem_InsertArticle = I18N._("Insert Article");
        public static string sMsg_MenuItem_ToolTip_InsertArticle = I18N._("Insert selected Article in the planning");

        public static string sMsg_MenuItem_AddSilentExport = I18N._("Prepare Article for silent Export");
        public static string sMsg_MenuItem_ToolTip_AddSilentExport = I18N._("Insert Article to the list for silent Export");

        public static string sMsg_MenuItem_OpenTemplate = I18N._("Open template file");
        public static string sMsg_MenuItem_ToolTip_OpenTemplate = I18N._("Open template file assigned to this profile");

        /// <summary>
        /// Four labels naming which article attribute is shown, each a plain noun phrase.
        /// </summary>
        public static string sMsg_MenuItem_ViewManId = I18N._("Manufacturer ID");
        public static string sMsg_MenuItem_ViewProgId = I18N._("Series ID");
        public static string sMsg_MenuItem_ViewArtNr = I18N._("Article Number");
        public static string sMsg_MenuItem_ViewShortText = I18N._("Short Text");

        public static string sMsg_MenuItem_CollapseAll = I18N._("Collapse All");
        public static string sMsg_MenuItem_ExpandAll = I18N._("Expand All");
        /// <summary>
        /// The check and uncheck commands each come in two forms. The "(only filtered)" wording is
        /// inside the literal, which separates the filtered form from the plain one.
        /// </summary>
        public static string sMsg_MenuItem_CheckAllFiltered = I18N._("Check All (only filtered)");
        public static string sMsg_MenuItem_CheckAll = I18N._("Check All");
        public static string sMsg_MenuItem_UncheckAllFiltered = I18N._("Uncheck All (only filtered)");
        public static string sMsg_MenuItem_UncheckAll = I18N._("Uncheck All");

        public static string sMsg_MenuItem_Search = I18N._("Search");


        public static string sMsg_Menu_SelectManufacturer = I18N._("Manufacturer selection");
        /// <summary>
        /// The \n splits the prompt into a statement and an instruction line placed before the
        /// list.
        /// </summary>
        public static string sMsg_Menu_SelectOneManufacturer = I18N._("You can only work with one manufacturer at the same time.\nPlease select a manufacturer from the list below:");

        /// <summary>
        /// The two renderer labels are generic wording; the field names, not the texts, identify
        /// each engine.
        /// </summary>
        public static string sMsg_Renderer_OpenGL = I18N._("Real time");
        public static string sMsg_Renderer_OSPRay = I18N._("Ray tracer");

        /// <summary>
        /// Labels for the profile editor fields. sMsg_Profile_Profile passes the same source text
        /// as sMsg_TreeList_Column_Profile.
        /// </summary>
        public static string sMsg_Profile_Profile = I18N._("Profile");
        public static string sMsg_Profile_Renderer = I18N._("Renderer");
        public static string sMsg_Profile_View = I18N._("View");
        public static string sMsg_Profile_RenderStyle = I18N._("Render Style");
        public static string sMsg_Profile_ImageFormat = I18N._("Image Format");
        public static string sMsg_Profile_Resolution = I18N._("Resolution");
        /// <summary>
        /// A label for sizing by the longest edge, used as an alternative to
        /// sMsg_Profile_Resolution as described by sMsg_Profile_SwitchResolution.
        /// </summary>
        public static string sMsg_Profile_MaxResolution = I18N._("The longest Edge");
        public static string sMsg_Profile_Transparent = I18N._("Export with transparent background");
        public static string sMsg_Profile_ZoomToExtents = I18N._("Zoom / Fit to article");
        public static string sMsg_Profile_ZoomFactor = I18N._("Zoom factor");
        public static string sMsg_Profile_ShowShadowPlane = I18N._("Show Shadow Plane");
        public static string sMsg_Profile_Orthographic = I18N._("Use Orthographic mode");
        public static string sMsg_Profile_TrueToScale = I18N._("Crop and center");

        /// <summary>
        /// Profile management command texts, from creating and renaming through template assignment
        /// and camera transfer. None takes arguments.
        /// </summary>
        public static string sMsg_Profile_Profiles = I18N._("Profiles");
        public static string sMsg_Profile_NewProfile = I18N._("New profile");
        public static string sMsg_Profile_NewConfigProfile = I18N._("New Config Profile");
        public static string sMsg_Profile_RenameProfile = I18N._("Rename profile");
        public static string sMsg_Profile_ImportProfile = I18N._("Import profile");
        public static string sMsg_Profile_ExportProfile = I18N._("Export profile");
        public static string sMsg_Profile_DeleteProfile = I18N._("Delete profile");
        public static string sMsg_Profile_EditProfile = I18N._("Edit profile");
        public static string sMsg_Profile_PreviewProfile = I18N._("Preview profile");
        public static string sMsg_Profile_AssignTemplateFile = I18N._("Assign current planning as template file to profile");
        public static string sMsg_Profile_RemoveTemplateFile = I18N._("Remove template file from profile");
        public static string sMsg_Profile_GetCameraProfile = I18N._("View camera settings in viewport");
        public static string sMsg_Profile_SetCameraProfile = I18N._("Get camera settings from viewport");
        public static string sMsg_Profile_SwitchResolution = I18N._("Switch between fixed Resolution or define the longest Edge");
        /// <summary>
        /// {0} is the profile name. For example, string.Format with "Studio" gives "Profile Studio
        /// already exist!".
        /// </summary>
        public static string sMsg_Profile_ProfileAlreadyExist = I18N._("Profile {0} already exist!");
        public static string sMsg_Profile_NewProfileName = I18N._("New profile name:");
        public static string sMsg_Profile_ProfileName = I18N._("Profile name:");
        public static string sMsg_Profile_MissingProfiles = I18N._("Missing profiles");
        public static string sMsg_Profile_ModuleNotLicensed = I18N._("Missing licenses");
        public static string sMsg_Profile_ImportProfileInfo = I18N._("Please create a new project or open an existing one to import a profile.");
        public static string sMsg_Profile_ImportProfileError = I18N._("Error importing profile.");
        public static string sMsg_Profile_ExportProfileInfo = I18N._("Please create a new project or open an existing one to export a profile.");
        public static string sMsg_Profile_ExportProfileError = I18N._("Error exporting profile.");
        public static string sMsg_Profile_RenameProfileError = I18N._("Error renaming profile.");
        public static string sMsg_Profile_DeleteProfileError = I18N._("Error deleting profile.");
        /// <summary>
        /// {0} is the profile name, placed before the warning that the deletion can not be undone.
        /// </summary>
        public static string sMsg_Profile_DeleteProfileQuestion = I18N._("Do you want to delete profile {0}? This operation can not be undone.");
        public static string sMsg_Profile_DoNotExportStandardProfile = I18N._("Standard profiles can not be exported.");
        /// <summary>
        /// {0} is placed after a blank line and after the label "Global profiles path:", so a path
        /// argument appears on its own line.
        /// </summary>
        public static string sMsg_Profile_ExportSuccesfully = I18N._("The profile was exported successfully to global profiles and can be imported in a new project.\n\nGlobal profiles path: {0}");
        public static string sMsg_Profile_ImportSuccesfully = I18N._("The profile was imported successfully into project.");
        public static string sMsg_Profile_ComboBoxProfiles = I18N._("Standard profiles can not be modified or deleted.\nTo create a new profile please click Create New Profile button.");
        /// <summary>
        /// {0} sits between two blank lines, so a multi-line list passed as the argument stands
        /// apart from the question that follows.
        /// </summary>
        public static string sMsg_Profile_MissingProfilesQuestion = I18N._("There are some missing profiles assigned to articles!\n\n{0}\n\nDo you want to export the articles with default profile?");
        /// <summary>
        /// Formatted the same way as the previous text, with {0} between blank lines. It adds that
        /// the listed articles are skipped, and asks whether to continue.
        /// </summary>
        public static string sMsg_Profile_MissingProfilesNotExport = I18N._("There are some missing profiles assigned to articles!\n\n{0}\n\nThese articles will not be exported. Please assing an existing profile to these articles and then restart the export.\n\nDo you want to continue?");
        /// <summary>
        /// {0} is again framed by blank lines. This text states that unlicensed profiles block
        /// export, and asks no question.
        /// </summary>
        public static string sMsg_Profile_NotLicensedProfiles = I18N._("Some profiles are not licensed for rendering!\n\n{0}\n\nThese articles will not be exported.");
        

        /// <summary>
        /// A single literal holds the numbered steps and the "or" between them, using \n and \n\n
        /// for layout. Any change to the steps happens inside this one string.
        /// </summary>
        public static string sMsg_Profile_NothingSelected = I18N._("There is nothing selected for preview. You can preview the profile with an article from catalog or from view.\n\n1. Please double click on an article from catalog. It will be previewed with the profile set for that article\nor\n2. Insert an article in pCon.planner in 0,0 and click preview button.\n\nYou can also insert the selected article from catalog in pCon.planner to change the view. Just right click the article and select Insert Article command from content menu. The article will be inserted in pCon.planner in 0,0. To get the new view for current profile just click on the Camera icon.");
        /// <summary>
        /// A fixed explanation with no placeholder about global profiles versus project profiles.
        /// </summary>
        public static string sMsg_Profile_GlobalProfiles = I18N._("You created a global profile because no project is created or opened. By default, global profiles are not available in projects and are not saved into the project. If you want to use a global profile in your project and also to save it into your project, you have to import it in your project.");
        /// <summary>
        /// {0} is the missing profile's name, followed by a new line and the note about rendering
        /// with the previous profile.
        /// </summary>
        public static string sMsg_Profile_MissingProfileInfoRender = I18N._("The profile {0} is missing.\nIf you double click the article, it will be rendered now with the previous assigned profile.");
        /// <summary>
        /// Template messages for the renderer: confirm, overwrite, missing, saved, not saved,
        /// render without template, and remove. None has a placeholder.
        /// </summary>
        public static string sMsg_Profile_SaveCurrentPlanningAsTemplateForOSPRay = I18N._("The current planning will be saved and used as template for OSPRay renderer. Do you want to continue?");
        public static string sMsg_Profile_TemplateAlreadyExist = I18N._("There is already a template file for the current profile. Do you want to overwrite it?");
        public static string sMsg_Profile_TemplateDoesNotExist = I18N._("There is no template defined for the current profile.");
        public static string sMsg_Profile_TemplateSaved = I18N._("The current planning was saved as template for OSPRay renderer.");
        public static string sMsg_Profile_TemplateNotSaved = I18N._("An error occurred. The current planning was NOT saved as template for OSPRay renderer.");
        public static string sMsg_Profile_RenderWithoutTemplate = I18N._("The Preview will be rendered without loading the template file.");
        public static string sMsg_Profile_DeleteTemplate = I18N._("Do you want to remove the template file assigned to this profile?");
        public static string sMsg_Profile_DeleteTemplateNotExist = I18N._("There is no template file assigned to this profile.");
        public static string sMsg_Profile_DeleteTemplateOk = I18N._("The template file was deleted successfully.");
        public static string sMsg_Profile_DeleteTemplateError = I18N._("Error deleting the template file.");
        public static string sMsg_Profile_DoNotChangeProfile = I18N._("Changing Profile is not possible if the tree is filtered.");
        /// <summary>
        /// {0} is the profile name. This is the only placeholder in the text.
        /// </summary>
        public static string sMsg_Profile_ProfileNotYetAssigned = I18N._("The profile {0} is not yet assigned to any article. You have to assing it to at least an article if you want to use it!");
        public static string sMsg_Profile_ProfileAssignToArticle = I18N._("To assign a profile to an article, please select the article in the navigation area and then select the profile from the list.\n\nPlease check in the navigation area if for selected article, in the column Profile is the assigned Profile's name!");
        
        

        /// <summary>
        /// Labels for the configuration profile and article properties views.
        /// sMsg_GettingProperties is the wait text among them.
        /// </summary>
        public static string sMsg_ConfigurationProfile = I18N._("Configuration profile");

        public static string sMsg_ArticleProperties = I18N._("Article properties");
        public static string sMsg_PropertiesForConfiguration = I18N._("Properties for configuration");
        public static string sMsg_GettingProperties = I18N._("Getting properties. Please wait ...");

        public static string sMsg_Property = I18N._("Property");
        public static string sMsg_PropertyValue = I18N._("Value");

        /// <summary>
        /// A lead-in fragment followed by two alternative endings. This type does not join them;
        /// each is a separate field.
        /// </summary>
        public static string sMsg_ThesePropertiesWillBe = I18N._("These properties will be");
        public static string sMsg_IncludedInConfiguration = I18N._("Included in configuration");
        public static string sMsg_ExcludedFromConfiguration = I18N._("Excluded from configuration");

        public static string sMsg_Camera_ViewCamSettings = I18N._("Please select an Article from catalog to preview it in pCon.planner. Or you can insert any article to view it's camera position.");

        /// <summary>
        /// Both export precondition texts end with a hint or instruction after a blank line.
        /// </summary>
        public static string sMsg_Export_NothingSelectedForExport = I18N._("There is no article checked for export.\n\nHint: Please check in the treelist the articles for export.");
        public static string sMsg_Export_SelectMediaTypeToExport = I18N._("No media type selected for export.\n\nPlease select at least one media type!");
        public static string sMsg_Export_LoadingProgram = I18N._("Loading Program...");
        /// <summary>
        /// Three placeholders. For example, string.Format with 2, 10 and "X" gives "Loading Program
        /// 2 of 10 (X)".
        /// </summary>
        public static string sMsg_Export_LoadingProgramProgress = I18N._("Loading Program {0} of {1} ({2})");
        public static string sMsg_Export_CancelQuestion = I18N._("Do you want to cancel the process?");
        public static string sMsg_Export_AnErrorAppeared = I18N._("An Error appeared during the process");
        public static string sMsg_Export_ProcessCanceledByUser = I18N._("The process was cancelled by User");
        public static string sMsg_Export_ExportFinished = I18N._("Export finished.");
        public static string sMsg_Export_ExportWithErrors = I18N._("There were errors during the rendering process.");
        public static string sMsg_Export_OpenFolderQuestion = I18N._("Do you want to open exported folder?");
        public static string sMsg_Export_OpenLogFolderQuestion = I18N._("Do you want to open the logs folder?");
        /// <summary>
        /// The custom format 00 pads each number to at least two digits. For example, 1, 5 and 9
        /// give "Finished in 01:05:09", while 125 still prints as 125 because the pattern does not
        /// truncate.
        /// </summary>
        public static string sMsg_Export_FinishTime = I18N._("Finished in {0:00}:{1:00}:{2:00}");
        public static string sMsg_Export_ElapsedTime = I18N._("Elapsed time");
        public static string sMsg_Export_ArticlesProcesed = I18N._("Articles procesed: {0}");
        /// <summary>
        /// The percentage is its own argument and is not worked out here. For example, 3, 12 and 25
        /// give "Articles procesed: 3 of 12 (25 %)".
        /// </summary>
        public static string sMsg_Export_ArticlesProcesed2 = I18N._("Articles procesed: {0} of {1} ({2} %)");
        public static string sMsg_Export_SaveReminderInfoText = I18N._("If Show save reminder option is checked in pCon.planner, the save dialog can appear during image generation process and pause it.\n\nTo avoid this please uncheck Show save reminder option in pCon.planner settings.");
        public static string sMsg_Export_DoNotShowMessageAgain = I18N._("Do not show this message again");
        public static string sMsg_Export_StopMessageReceived = I18N._("The export will stop. Please wait ...");
        /// <summary>
        /// {0} takes an option's name, placed in front of "option will be ignored.".
        /// </summary>
        public static string sMsg_Export_OptionIgnored = I18N._("{0} option will be ignored.");
        public static string sMsg_Export_FullExport = I18N._("Full export");
        public static string sMsg_Export_StatusRendering = I18N._("Rendering");
        public static string sMsg_Export_StatusSkip = I18N._("Skipping");
        /// <summary>
        /// The naming pattern is described in words inside the literal; this type builds no file
        /// name.
        /// </summary>
        public static string sMsg_Export_SpecialFileName = I18N._("File name as manufacturerId_articlenumber");
        /// <summary>
        /// Each of these count texts takes a single {0}. sMsg_ExportSeeLogFile has none and can be
        /// appended to another message.
        /// </summary>
        public static string sMsg_ExportTotalArticles = I18N._("Total articles to export: {0}");
        public static string sMsg_ExportArticlesOk = I18N._("Articles exported ok: {0}");
        public static string sMsg_ExportArticlesError = I18N._("Errors: {0}");
        public static string sMsg_ExportSeeLogFile = I18N._("see log file for details");

        /// <summary>
        /// Two placeholders. For example, 40 and 3 give "Manufacturers: 40 (Checked:  3)", with the
        /// two spaces after the colon exactly as written in the literal.
        /// </summary>
        public static string sMsg_Export_CheckedManufacturers = I18N._("Manufacturers: {0} (Checked:  {1})");
        public static string sMsg_Export_LoadingManufacturers = I18N._("Loading Manufacturers list. Please wait...");
        public static string sMsg_Export_Manufacturers = I18N._("Manufacturers");
        public static string sMsg_Export_Catalogs = I18N._("Catalogs");
        public static string sMsg_Export_Articles = I18N._("Articles");


        /// <summary>
        /// General error captions with no placeholders.
        /// </summary>
        public static string sMsg_ErrorMessage = I18N._("Error message");
        public static string sMsg_ErrorRender = I18N._("Error rendering image");
        public static string sMsg_ErrorInsertingArticle = I18N._("Error inserting Article in plan for rendering");

        /// <summary>
        /// Project texts. The project type choice has two options, each with a heading and an
        /// explanation.
        /// </summary>
        public static string sMsg_Beta = I18N._("Beta");
        public static string sMsg_Project = I18N._("Project:");
        public static string sMsg_Project_NewProject = I18N._("new_project");
        public static string sMsg_Project_SelectProjectType = I18N._("Select Project Type");
        public static string sMsg_Project_Manufacturer = I18N._("Select an OFML Manufacturer");
        public static string sMsg_Project_Dealer = I18N._("Load an OBX File");
        public static string sMsg_Project_ManufacturerText = I18N._("This project type offer the possibility to select a manufacturer. You can work with only a manufacturer at a time.");
        public static string sMsg_Project_DealerText = I18N._("This project type offer the possibility to import an OBX File");
        /// <summary>
        /// The angle brackets are part of the literal, so they are shown as written.
        /// </summary>
        public static string sMsg_Project_NoProject = I18N._("<no project>");
        public static string sMsg_Project_SaveProjectQuestion = I18N._("Save project?");
        /// <summary>
        /// {0} is the loaded article count. For example, 7 gives "Loaded articles: 7".
        /// </summary>
        public static string sMsg_Project_LoadedArticles = I18N._("Loaded articles: {0}");
        public static string sMsg_Project_ErrorOpeningProject = I18N._("Error opening project");
        public static string sMsg_Project_LoadingProject = I18N._("Loading project. Please wait ...");
        public static string sMsg_Project_CreatingProject = I18N._("Creating project. Please wait ...");
        /// <summary>
        /// A fixed sentence stating that saving is blocked while the tree is filtered. This type
        /// does not enforce that rule.
        /// </summary>
        public static string sMsg_Project_ProjectFiltered = I18N._("The Project is not saved and you can not save it as long as the tree structure is filterd.");






        /// <summary>
        /// Search and filter labels. sMsg_MenuItem_Search elsewhere passes a different source text,
        /// "Search", without the colon.
        /// </summary>
        public static string sMsg_Search = I18N._("Search:");
        public static string sMsg_Search_Filter = I18N._("Filter");
        public static string sMsg_Search_ClearFilter = I18N._("Clear filter");
        public static string sMsg_Search_SearchItem = I18N._("Search Item");
        public static string sMsg_Search_EnterTextForSearch = I18N._("Enter search text");
        public static string sMsg_Search_NoItemFound = I18N._("No matching item found!");
        /// <summary>
        /// "(s)" is written into the literal, so one text covers both singular and plural. For
        /// example, 3 gives "3 Item(s) found!".
        /// </summary>
        public static string sMsg_Search_ItemsFound = I18N._("{0} Item(s) found!");
    }
}
