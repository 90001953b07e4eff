// The native object model's types, as the UI sees them: opaque structs whose first 8 bytes
// hold the GCHandle of the managed object (ModelNode and friends) that carries the state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Each struct is only a pointer target. Size 8 leaves room for exactly the handle, and the private
/// field keeps managed code from reading it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct Node { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct FileNode { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct Project { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct UserStory { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct Mandate { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct Requirement { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct DesignProblem { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct Option { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct Argument { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct Evidence { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct VerbCapBase { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct VerbCapParamBase { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct VerbCapability { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ReadinessLevel { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct MementoMixin { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CommentMixin { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct Parameter { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct PossPar { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct TreeEl { private long native_data; }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct HWND__ { private long unused; }

public struct RGB_Color
{
	public int r, g, b;
}

/// <summary>
/// The settings are reached through a ProjectSettings pointer, so this struct and RGB_Color must
/// stay unmanaged. A field of reference type would break that pointer type.
/// </summary>
public struct ProjectSettings
{
	public RGB_Color box_color_prj, box_color_usy, box_color_man, box_color_dpr, box_color_req, box_color_arg,
		box_color_evd, box_color_par, box_color_opt_inv, box_color_opt_val, box_color_opt_opt;
	public RGB_Color txt_color_prj, txt_color_usy, txt_color_man, txt_color_dpr, txt_color_req, txt_color_arg,
		txt_color_evd, txt_color_par, txt_color_opt_inv, txt_color_opt_val, txt_color_opt_opt;
	public RGB_Color panel_color, panel_color_sel, panel_text_color, panel_text_color_sel, btn_border_color,
		button_color, box_connect_color, box_border_color;
	public ushort base_font_size;
	public int zoom_lvl;
}

namespace std
{
	// the GCHandle of a managed string
	[StructLayout(LayoutKind.Sequential, Size = 8)] public struct wstring { private long native_data; }
}

/// <summary>
/// Kinds are compared by value throughout; a kind's number is its position here.
/// </summary>
public enum NodeKind { Project, UserStory, Mandate, Requirement, DesignProblem, Option, Argument, Evidence }

public class CommentData
{
	public string author = "";
	public string text = "";
}

// the state of every node of the model; its native block is `ptr`
public class ModelNode
{
	public IntPtr ptr;
	public NodeKind kind;
	public ModelProject project;
	public string uid = "";
	public string name = "";        // project name, option subject
	public string description = ""; // project / user story description, design problem text
	public string tooltip = "";
	public string remark = "";      // mandate remark, evidence text, argument text
	public string subject = "", verb = "", capability = "";
	public string parameter = "";   // requirement: parameter value
	public string param_type = "";  // requirement: parameter type (a PossParData type)
	public string validates = "";   // argument: what it validates
	public string allocation = "";  // requirement: allocated requirement text
	public bool is_goal;
	public double goal_weight = 1.0;
	public bool functional = true;
	public bool derived;            // requirement derived from the mandate
	public int int_req_kind;        // requirement: 0 plain, 1 sub-option integration, 2 design-problem integration
	public int readiness_level;     // mandate, evidence: 0 .. 9
	/// <summary>
	/// 0 means no reference. New reference ids start at 1.
	/// </summary>
	public ulong reference_id;      // evidence
	public bool hide_children;
	public List<CommentData> comments = new List<CommentData>();
	public List<ModelNode> children = new List<ModelNode>();
	/// <summary>
	/// A node can have several parents. The why-tree walks parents upward, and the evidence search
	/// walks children downward.
	/// </summary>
	public List<ModelNode> parents = new List<ModelNode>();

	/// <summary>
	/// This is null while ptr is zero.
	/// </summary>
	public unsafe Node* node { get { return (Node*)ptr; } }
}

public class PossParData
{
	public string type = "";
	public string unit_symbol = "";
	public double factor = 1.0;
	public double delta = 0.0;
	public string target = "";
}

public class ReferenceData
{
	public ulong id;
	public string text = "";
	public string link = "";
}

/// <summary>
/// A project is also a node of the model, with its own kind.
/// </summary>
public unsafe class ModelProject : ModelNode
{
	public ProjectSettings* settings;
	public ulong last_uid;
	public List<PossParData> param_types = new List<PossParData>();
	public List<ReferenceData> references = new List<ReferenceData>();
	public List<string> mementos = new List<string>();
	/// <summary>
	/// -1 together with an empty list means no memento has been saved yet.
	/// </summary>
	public int memento_pos = -1;
	public string file_path;
	public List<ModelNode> nodes = new List<ModelNode>();
}

// a node pointer handed to managed code (tree nodes' tags, boxes' layered nodes)
public unsafe class ManagedNode : IDisposable
{
	public Node* nd;

	public ManagedNode(Node* nd_in)
	{
		nd = nd_in;
	}

	/// <summary>
	/// Dispose only drops the pointer. It frees nothing.
	/// </summary>
	public void Dispose()
	{
		nd = null;
	}
}

// one parameter type of the project, as the parameter tables list it
public class PossParManaged
{
	public PossParData data;
	public int type_int;

	public PossParManaged(PossParData data_in, int type_int_in)
	{
		data = data_in;
		type_int = type_int_in;
	}

	public int get_type_int()
	{
		return type_int;
	}
}
