// Global colours, fonts, sizes and texts of the program.
using System.Drawing;

internal static partial class GCM
{
	/// <summary>
	/// Holds the running main form once Main has stored it, before Application.Run; create_obj_box
	/// and the ExportImage helpers return early while it is null.
	/// </summary>
	public static MELDANO.MainForm mf;
	/// <summary>
	/// This is only the program's name as a string; about_text and privacy_policy_text spell the
	/// name out on their own, so a rename has to change all three.
	/// </summary>
	public static string mainform_name = "Galvovia";
	public static string empty_text_txt = "An empty text is not taken.";

	/// <summary>
	/// Both fonts start out null. AppMessageBox, TabPageButtonsPanel and AppComboBox read
	/// app_font's Height or measure text with it, so it has to be assigned before any of them is
	/// built or sized.
	/// </summary>
	public static Font app_font;
	public static Font mp_font;
	/// <summary>
	/// Also sets a margin: TabPageButtonsPanel keeps twice this value between its buttons and the
	/// form's edge.
	/// </summary>
	public static int box_border_thickness = 2;
	public static int w_box = 160;
	public static int h_box = 80;

	public static Color panel_color = Color.FromArgb(250, 250, 250);
	/// <summary>
	/// panel_color_sel, together with panel_text_color_sel, marks the active tab button and any
	/// hovered or pressed menu item.
	/// </summary>
	public static Color panel_color_sel = Color.FromArgb(0, 120, 215);
	public static Color panel_text_color = Color.FromArgb(20, 20, 20);
	public static Color panel_text_color_sel = Color.White;
	public static Color button_color = Color.FromArgb(232, 232, 236);
	/// <summary>
	/// btn_border_color frames the buttons and tool strips, and it also greys out the text of
	/// disabled menu items.
	/// </summary>
	public static Color btn_border_color = Color.FromArgb(160, 160, 170);
	public static Color box_border_color = Color.FromArgb(90, 90, 100);
	public static Color box_connect_color = Color.FromArgb(70, 70, 80);
	public static Color comment_color = Color.FromArgb(255, 240, 170);
	public static Color title_bar_color_light = Color.FromArgb(225, 228, 235);
	public static Color title_bar_color_dark = Color.FromArgb(40, 42, 48);
	public static Color title_bar_txt_color_light = Color.FromArgb(20, 20, 20);
	public static Color title_bar_txt_color_dark = Color.FromArgb(235, 235, 235);

	/// <summary>
	/// There is one fill per box type. The suffixes prj, usy, man, req, dpr, arg and evd match the
	/// objBox classes that create_obj_box picks per node kind, and the three opt_ fills go with the
	/// OPT suffix.
	/// </summary>
	public static Color box_color_prj = Color.FromArgb(255, 236, 200);
	public static Color box_color_usy = Color.FromArgb(255, 250, 205);
	public static Color box_color_man = Color.FromArgb(230, 215, 250);
	public static Color box_color_req = Color.FromArgb(205, 230, 255);
	public static Color box_color_dpr = Color.FromArgb(255, 210, 210);
	public static Color box_color_opt_opt = Color.FromArgb(210, 245, 215);
	public static Color box_color_opt_inv = Color.FromArgb(225, 225, 225);
	public static Color box_color_opt_val = Color.FromArgb(175, 235, 190);
	public static Color box_color_arg = Color.FromArgb(250, 225, 245);
	public static Color box_color_evd = Color.FromArgb(215, 245, 245);
	public static Color box_color_par = Color.FromArgb(240, 240, 210);
	/// <summary>
	/// Each text colour is matched to a fill by its suffix; every one holds the same dark grey, so
	/// they only differ once changed one by one.
	/// </summary>
	public static Color txt_color_prj = Color.FromArgb(20, 20, 20);
	public static Color txt_color_usy = Color.FromArgb(20, 20, 20);
	public static Color txt_color_man = Color.FromArgb(20, 20, 20);
	public static Color txt_color_req = Color.FromArgb(20, 20, 20);
	public static Color txt_color_dpr = Color.FromArgb(20, 20, 20);
	public static Color txt_color_opt_opt = Color.FromArgb(20, 20, 20);
	public static Color txt_color_opt_inv = Color.FromArgb(20, 20, 20);
	public static Color txt_color_opt_val = Color.FromArgb(20, 20, 20);
	public static Color txt_color_arg = Color.FromArgb(20, 20, 20);
	public static Color txt_color_evd = Color.FromArgb(20, 20, 20);
	public static Color txt_color_par = Color.FromArgb(20, 20, 20);

	public static string about_text = "Galvovia\n\nA tool for design rationale and requirements: user stories, mandates, requirements and goals, design problems, options, arguments and evidence in one project.\n\nwww.galvovia.com";
	public static string privacy_policy_text = "Galvovia keeps your projects in the files you save. It sends no project data anywhere. To renew a licence it contacts the licence server, sending only what the licence check needs.";
	public static string showReferencesToolStripMenuItem_txt = "References";

	/// <summary>
	/// Each box action has a label (_txt) and a tooltip (_ttt), named after the suffix of its box
	/// class.
	/// </summary>
	public static string objBoxPRJChangeName_txt = "Change Name";
	public static string objBoxPRJChangeName_ttt = "Change the name of the project.";
	public static string objBoxPRJChangeDescription_txt = "Change Description";
	public static string objBoxPRJChangeDescription_ttt = "Change the description of the project.";
	public static string objBoxPRJAddUserStory_txt = "Add User Story";
	public static string objBoxPRJAddUserStory_ttt = "Add a user story to the project.";
	public static string objBoxUSYEditDescription_txt = "Edit Description";
	public static string objBoxUSYEditDescription_ttt = "Edit the description of the user story.";
	public static string objBoxUSYAddMandate_txt = "Add Mandate";
	public static string objBoxUSYAddMandate_ttt = "Add a mandate to the user story.";
	public static string objBoxUSYDeriveReq_txt = "Derive Requirement";
	public static string objBoxUSYDeriveReq_ttt = "Derive a requirement from the user story's subject, verb and capability.";
	/// <summary>
	/// These two labels have no _ttt of their own; the two objBoxAddReqBase tooltips below are the
	/// only tooltips for adding a requirement or a goal.
	/// </summary>
	public static string objBoxUSYDefineReq_txt = "Add Requirement";
	public static string objBoxUSYDefineGoal_txt = "Add Goal";
	public static string objBoxAddReqBaseAddReq_ttt = "Add a requirement.";
	public static string objBoxAddReqBaseAddGoal_ttt = "Add a goal: a requirement with a goal weight.";
	public static string objBoxDPRRemoveParentReq_txt = "Remove Parent Requirement";
	public static string objBoxDPRRemoveParentReq_ttt = "Remove a requirement this design problem belongs to.";
	public static string objBoxDPRAddParentReq_txt = "Add Parent Requirement";
	public static string objBoxDPRAddParentReq_ttt = "Add a requirement this design problem belongs to.";
	public static string objBoxDPRAddChildOption_txt = "Add Child Option";
	public static string objBoxDPRAddChildOption_ttt = "Add an option that solves the design problem.";
	public static string objBoxDPRAIpromptOnClipboard_txt = "AI Prompt to Clipboard";
	public static string objBoxDPRAIpromptOnClipboard_ttt = "Put a prompt asking for options on the clipboard.";
	/// <summary>
	/// The promise of one option per line matches objects_from_answer, which makes an option for
	/// each non-empty line after stripping leading -, * and bullet characters.
	/// </summary>
	public static string objBoxDPRAIanswerFromClipboard_txt = "AI Answer from Clipboard";
	public static string objBoxDPRAIanswerFromClipboard_ttt = "Add one option for each line of the clipboard.";
	public static string objBoxEVDChangeReadyLvl_txt = "Change Readiness Level";
	public static string objBoxEVDChangeReadyLvl_ttt = "Change the readiness level the evidence shows.";
	public static string objBoxEVDChangeRef_txt = "Change Reference";
	public static string objBoxEVDChangeRef_ttt = "Change the reference of the evidence.";
}
