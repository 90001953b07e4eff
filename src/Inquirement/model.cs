// The object model's Module1 functions (the native half of the program, in C#).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

internal unsafe partial class Module1
{
	/// <summary>
	/// The project the UI works on; create_project sets it and release_project clears it only when
	/// releasing this same project.
	/// </summary>
	internal static Project* current_project;

	// ---- native blocks: the first 8 bytes hold the GCHandle of the managed state
	internal static IntPtr alloc_native(object state, int size = 16)
	{
		// The block's first 8 bytes store the GCHandle, which maps a native pointer back to its
		// managed object and keeps that object alive until delete or release_node frees it; any
		// bytes after the first 8 are left as allocated.
		IntPtr p = Marshal.AllocHGlobal(size);
		*(long*)p = (long)GCHandle.ToIntPtr(GCHandle.Alloc(state));
		return p;
	}

	/// <summary>
	/// A null pointer or a zeroed handle slot both give null, which is how callers see a released
	/// node as dead.
	/// </summary>
	internal static object get_managed(void* p)
	{
		if (p == null || *(long*)p == 0)
		{
			return null;
		}
		return GCHandle.FromIntPtr((IntPtr)(*(long*)p)).Target;
	}

	/// <summary>
	/// The as-cast yields null for blocks holding other objects, such as TreeElData or strings.
	/// </summary>
	internal static ModelNode get_node(void* p)
	{
		return get_managed(p) as ModelNode;
	}

	/// <summary>
	/// Any node's pointer resolves to its owning project, so a file or memento pointer works here
	/// as well.
	/// </summary>
	internal static ModelProject get_project(void* p)
	{
		ModelNode n = get_node(p);
		return n == null ? null : n.project;
	}

	/// <summary>
	/// Unlike release_node, this frees the block itself too, so the pointer must not be read
	/// afterwards.
	/// </summary>
	internal static void delete(void* p, ulong size)
	{
		if (p == null)
		{
			return;
		}
		if (*(long*)p != 0)
		{
			GCHandle.FromIntPtr((IntPtr)(*(long*)p)).Free();
			*(long*)p = 0;
		}
		Marshal.FreeHGlobal((IntPtr)p);
	}

	/// <summary>
	/// A null string is stored as "", so the block's handle always points to a string.
	/// </summary>
	internal static std.wstring* make_wstring(string s)
	{
		return (std.wstring*)alloc_native(s ?? "");
	}

	internal static double round(double value, int digits)
	{
		// Math.Round rounds midpoints to even by default: round(2.5) gives 2, round(3.5) gives 4.
		return Math.Round(value, digits);
	}

	internal static double round(double value)
	{
		return Math.Round(value);
	}

	internal static void free_native(void* p)
	{
		if (p != null)
		{
			Marshal.FreeHGlobal((IntPtr)p);
		}
	}

	// ---- projects and nodes
	internal static Project* create_project()
	{
		// The project is its own project and the first entry of its node list, so node-wide loops
		// and serialisation include it.
		ModelProject prj = new ModelProject();
		prj.kind = NodeKind.Project;
		prj.project = prj;
		prj.ptr = alloc_native(prj);
		// Settings live in unmanaged memory so the UI can read them through the pointer;
		// release_project frees them.
		prj.settings = (ProjectSettings*)Marshal.AllocHGlobal(sizeof(ProjectSettings));
		*prj.settings = default_settings();
		// last_uid starts at 0, so a fresh project is "PRJ-1".
		prj.uid = next_uid(prj, NodeKind.Project);
		prj.name = "New Project";
		prj.nodes.Add(prj);
		current_project = (Project*)prj.ptr;
		return current_project;
	}

	internal static void release_project(Project* rp)
	{
		ModelProject prj = get_project(rp);
		if (prj == null)
		{
			return;
		}
		if (current_project == rp)
		{
			current_project = null;
		}
		// Because the project is itself in nodes, the loop below frees its own handle too; later
		// get_project on rp then gives null instead of touching the freed settings.
		Marshal.FreeHGlobal((IntPtr)prj.settings);
		prj.settings = null;
		// the blocks stay (zeroed) so that a window still holding a node of this project finds it dead, not freed memory
		foreach (ModelNode n in prj.nodes)
		{
			release_node(n);
		}
		prj.nodes.Clear();
	}

	internal static string next_uid(ModelProject prj, NodeKind kind)
	{
		// One counter serves every kind: after PRJ-1, a new user story becomes USY-2 and a mandate
		// MAN-3.
		prj.last_uid++;
		return uid_prefix[(int)kind] + "-" + prj.last_uid.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Indexed by (int)NodeKind, so both arrays follow the eight NodeKind members in declaration
	/// order.
	/// </summary>
	internal static readonly string[] uid_prefix = { "PRJ", "USY", "MAN", "REQ", "DPR", "OPT", "ARG", "EVD" };

	internal static readonly string[] kind_names = { "Project", "User Story", "Mandate", "Requirement", "Design Problem", "Option", "Argument", "Evidence" };

	// a new node of `kind`, a child of `parent` (when given)
	internal static ModelNode add_node(ModelProject prj, NodeKind kind, ModelNode parent)
	{
		ModelNode n = new ModelNode();
		n.kind = kind;
		n.project = prj;
		n.uid = next_uid(prj, kind);
		n.ptr = alloc_native(n);
		// Registered in the project before linking, so find_uid and serialisation see it at once.
		prj.nodes.Add(n);
		if (parent != null)
		{
			link(parent, n);
		}
		return n;
	}

	internal static void link(ModelNode parent, ModelNode child)
	{
		// Linking is idempotent: repeating it adds no duplicate, and a node may have several
		// parents.
		if (!parent.children.Contains(child))
		{
			parent.children.Add(child);
		}
		if (!child.parents.Contains(parent))
		{
			child.parents.Add(parent);
		}
	}

	internal static void unlink(ModelNode parent, ModelNode child)
	{
		// List.Remove is a no-op when the link is absent.
		parent.children.Remove(child);
		child.parents.Remove(parent);
	}

	// deletes the node and every descendant left without a parent
	internal static void delete_node(ModelNode n)
	{
		// The project node is never deleted.
		if (n == null || n.kind == NodeKind.Project)
		{
			return;
		}
		// Copies are iterated because unlink changes these lists during the loop.
		foreach (ModelNode p in new List<ModelNode>(n.parents))
		{
			unlink(p, n);
		}
		foreach (ModelNode c in new List<ModelNode>(n.children))
		{
			unlink(n, c);
			// A child that still has another parent survives; only one orphaned by this deletion
			// is deleted recursively.
			if (c.parents.Count == 0)
			{
				delete_node(c);
			}
		}
		n.project.nodes.Remove(n);
		release_node(n);
	}

	// frees the node's GCHandle; its block stays (zeroed) so that a window still holding it finds it dead
	internal static void release_node(ModelNode n)
	{
		// The block stays allocated with a zero handle, so get_managed on a held pointer returns
		// null.
		if (*(long*)n.ptr != 0)
		{
			GCHandle.FromIntPtr((IntPtr)(*(long*)n.ptr)).Free();
			*(long*)n.ptr = 0;
		}
	}

	internal static List<ModelNode> children_of_kind(ModelNode n, NodeKind kind)
	{
		return n.children.FindAll(c => c.kind == kind);
	}

	internal static ModelNode find_uid(ModelProject prj, string uid)
	{
		// Linear search; null for a null project or an unknown uid.
		return prj == null ? null : prj.nodes.Find(n => n.uid == uid);
	}

	// the text a box and the tree show for a node
	internal static string get_node_text(ModelNode n)
	{
		// Requirement example: subject "The system", verb "shall", capability "log", parameter
		// "5", param_type "s" gives "The system shall log 5 s"; Trim drops the spaces left by
		// empty parts. Design problems and evidence fall to the default case.
		switch (n.kind)
		{
			case NodeKind.Project:
				return n.name + (n.description.Length > 0 ? "\n" + n.description : "");
			case NodeKind.UserStory:
				string usv = (n.subject + " " + n.verb + " " + n.capability).Trim();
				return n.description + (usv.Length > 0 ? "\n" + usv : "");
			case NodeKind.Mandate:
				return n.remark;
			case NodeKind.Requirement:
				string s = (n.subject + " " + n.verb + " " + n.capability).Trim();
				if (n.parameter.Length > 0)
				{
					s += " " + n.parameter + (n.param_type.Length > 0 ? " " + n.param_type : "");
				}
				return s;
			case NodeKind.Option:
				return n.name;
			case NodeKind.Argument:
				return n.validates.Length > 0 ? n.remark + "\nvalidates: " + n.validates : n.remark;
			default:
				return n.description + (n.description.Length > 0 && n.remark.Length > 0 ? "\n" : "") + n.remark;
		}
	}

	// the title a box and the tree show for a node
	internal static string get_node_title(ModelNode n)
	{
		string t = kind_names[(int)n.kind];
		if (n.kind == NodeKind.Requirement)
		{
			// A nonzero int_req_kind wins over is_goal, e.g. "Integration Requirement REQ-9".
			t = n.int_req_kind != 0 ? "Integration Requirement" : n.is_goal ? "Goal" : "Requirement";
		}
		return t + " " + n.uid;
	}

	// ---- calls of the UI
	internal static ushort get_base_font_size(Project* rp)
	{
		ModelProject prj = get_project(rp);
		// A null or dead pointer gets the same values default_settings uses: 13 and 100.
		return prj == null ? (ushort)13 : prj.settings->base_font_size;
	}

	internal static int get_zoom(Project* rp)
	{
		ModelProject prj = get_project(rp);
		return prj == null ? 100 : prj.settings->zoom_lvl;
	}

	// the user story's mandate, or null
	internal static Mandate* get_mandate(UserStory* usy)
	{
		ModelNode n = get_node(usy);
		// Only the first mandate child is returned.
		ModelNode m = n == null ? null : n.children.Find(c => c.kind == NodeKind.Mandate);
		return m == null ? null : (Mandate*)m.ptr;
	}

	// has a requirement been derived from the user story's mandate already
	internal static bool has_derived_requirement(UserStory* usy)
	{
		ModelNode m = get_node(get_mandate(usy));
		return m != null && m.children.Exists(c => c.kind == NodeKind.Requirement && c.derived);
	}

	internal static Mandate* find_mandate(Project* rp)
	{
		ModelProject prj = get_project(rp);
		// The first mandate in the project's node order, across all stories.
		ModelNode m = prj == null ? null : prj.nodes.Find(n => n.kind == NodeKind.Mandate);
		return m == null ? null : (Mandate*)m.ptr;
	}

	// adds a new design problem to the requirement, with a memento
	internal static void add_design_problem(Requirement* req)
	{
		ModelNode r = get_node(req);
		if (r == null)
		{
			return;
		}
		ModelNode d = add_node(r.project, NodeKind.DesignProblem, r);
		d.description = "How to fulfil " + r.uid + "?";
		// The memento is taken after the change, so the newest entry already holds the new design
		// problem.
		save_memento((MementoMixin*)r.project.ptr, (Node*)d.ptr);
		if (GCM.mf != null)
		{
			GCM.mf.set_saved(false);
		}
	}

	internal static void set_rgb(RGB_Color* col, int r, int g, int b)
	{
		col->r = r;
		col->g = g;
		col->b = b;
	}

	internal static Color to_color(RGB_Color c)
	{
		return Color.FromArgb(c.r, c.g, c.b);
	}

	/// <summary>
	/// Alpha is dropped; to_color rebuilds a fully opaque colour.
	/// </summary>
	internal static RGB_Color to_rgb(Color c)
	{
		RGB_Color r;
		r.r = c.R;
		r.g = c.G;
		r.b = c.B;
		return r;
	}

	// the colours the program starts with
	private static readonly ProjectSettings start_settings = settings_from_gcm();

	internal static ProjectSettings default_settings()
	{
		// ProjectSettings is a struct, so this copies the colours captured when Module1's statics
		// were initialised; only font size and zoom are set here.
		ProjectSettings s = start_settings;
		s.base_font_size = 13;
		s.zoom_lvl = 100;
		return s;
	}

	// the project settings that hold the colours GCM has now
	internal static ProjectSettings settings_from_gcm()
	{
		// The struct is boxed because FieldInfo.SetValue on an unboxed struct would change a
		// temporary copy.
		object boxed = new ProjectSettings();
		foreach (FieldInfo f in typeof(ProjectSettings).GetFields())
		{
			if (f.FieldType == typeof(RGB_Color))
			{
				// Each RGB_Color field name of ProjectSettings must also name a public static
				// Color field of GCM.
				f.SetValue(boxed, to_rgb((Color)typeof(GCM).GetField(f.Name).GetValue(null)));
			}
		}
		return (ProjectSettings)boxed;
	}

	// GCM's colours set from the project settings
	internal static void settings_to_gcm(ProjectSettings s)
	{
		foreach (FieldInfo f in typeof(ProjectSettings).GetFields())
		{
			if (f.FieldType == typeof(RGB_Color))
			{
				typeof(GCM).GetField(f.Name).SetValue(null, to_color((RGB_Color)f.GetValue(s)));
			}
		}
	}

	// ---- undo / redo: every change saves the whole project as a memento
	internal static void save_memento(MementoMixin* mm, Node* changed)
	{
		// A dead or null pointer saves nothing.
		ModelProject prj = get_project(mm);
		if (prj == null)
		{
			return;
		}
		// A change after undo drops the redo branch: with 5 mementos at position 2, entries 3 and
		// 4 are removed, the new one is appended, and the position becomes 3.
		if (prj.memento_pos < prj.mementos.Count - 1)
		{
			prj.mementos.RemoveRange(prj.memento_pos + 1, prj.mementos.Count - prj.memento_pos - 1);
		}
		prj.mementos.Add(project_to_xml(prj).OuterXml);
		prj.memento_pos = prj.mementos.Count - 1;
	}

	internal static bool undo_project(Project* rp)
	{
		ModelProject prj = get_project(rp);
		// Position 0 is the oldest state kept, so undo stops there.
		if (prj == null || prj.memento_pos <= 0)
		{
			return false;
		}
		prj.memento_pos--;
		restore_memento(prj);
		return true;
	}

	internal static bool redo_project(Project* rp)
	{
		ModelProject prj = get_project(rp);
		if (prj == null || prj.memento_pos >= prj.mementos.Count - 1)
		{
			return false;
		}
		prj.memento_pos++;
		restore_memento(prj);
		return true;
	}

	/// <summary>
	/// Rebuilds the project in place through project_from_xml, so nodes whose uid survives keep the
	/// native blocks the UI holds.
	/// </summary>
	private static void restore_memento(ModelProject prj)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(prj.mementos[prj.memento_pos]);
		project_from_xml(prj, doc);
	}

	internal static void init_new_file(FileNode* fn)
	{
		ModelProject prj = get_project(fn);
		if (prj == null)
		{
			return;
		}
		// With the history cleared and the position at -1, save_memento stores the fresh state as
		// entry 0, the floor for undo.
		prj.file_path = null;
		prj.mementos.Clear();
		prj.memento_pos = -1;
		save_memento((MementoMixin*)fn, (Node*)fn);
	}

	// ---- the project as one XML document (files and mementos)
	private static IEnumerable<FieldInfo> node_fields()
	{
		// Only simple-typed fields are serialised; ptr, project and the lists are skipped, and
		// links and comments are written separately.
		foreach (FieldInfo f in typeof(ModelNode).GetFields())
		{
			Type t = f.FieldType;
			if (t == typeof(string) || t == typeof(bool) || t == typeof(int) || t == typeof(double) || t == typeof(ulong) || t.IsEnum)
			{
				yield return f;
			}
		}
	}

	internal static XmlDocument project_to_xml(ModelProject prj)
	{
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("galvovia_project");
		doc.AppendChild(root);
		// last_uid is saved so uids stay unique after a reload.
		root.SetAttribute("last_uid", prj.last_uid.ToString(CultureInfo.InvariantCulture));
		XmlElement sett = add_el(root, "settings");
		foreach (FieldInfo f in typeof(ProjectSettings).GetFields())
		{
			object v = f.GetValue(*prj.settings);
			if (v is RGB_Color c)
			{
				// Colours are written as "r,g,b", which project_from_xml splits on commas.
				sett.SetAttribute(f.Name, c.r + "," + c.g + "," + c.b);
			}
			else
			{
				sett.SetAttribute(f.Name, Convert.ToString(v, CultureInfo.InvariantCulture));
			}
		}
		XmlElement pts = add_el(root, "param_types");
		foreach (PossParData pp in prj.param_types)
		{
			XmlElement e = add_el(pts, "param_type");
			e.SetAttribute("type", pp.type);
			e.SetAttribute("unit_symbol", pp.unit_symbol);
			// The "R" format keeps doubles exact through a round trip.
			e.SetAttribute("factor", pp.factor.ToString("R", CultureInfo.InvariantCulture));
			e.SetAttribute("delta", pp.delta.ToString("R", CultureInfo.InvariantCulture));
			e.SetAttribute("target", pp.target);
		}
		XmlElement refs = add_el(root, "references");
		foreach (ReferenceData rd in prj.references)
		{
			XmlElement e = add_el(refs, "reference");
			e.SetAttribute("id", rd.id.ToString(CultureInfo.InvariantCulture));
			e.SetAttribute("text", rd.text);
			e.SetAttribute("link", rd.link);
		}
		XmlElement nodes = add_el(root, "nodes");
		foreach (ModelNode n in prj.nodes)
		{
			XmlElement e = add_el(nodes, "node");
			foreach (FieldInfo f in node_fields())
			{
				// Invariant conversion writes bools as True/False and enums by name, which
				// ChangeType and Enum.Parse read back.
				e.SetAttribute(f.Name, Convert.ToString(f.GetValue(n), CultureInfo.InvariantCulture));
			}
			foreach (CommentData cd in n.comments)
			{
				XmlElement ce = add_el(e, "comment");
				ce.SetAttribute("author", cd.author);
				ce.SetAttribute("text", cd.text);
			}
			// Only child uids are written; parents are rebuilt from these links on load.
			foreach (ModelNode c in n.children)
			{
				add_el(e, "child").SetAttribute("uid", c.uid);
			}
		}
		return doc;
	}

	private static XmlElement add_el(XmlElement parent, string name)
	{
		XmlElement e = parent.OwnerDocument.CreateElement(name);
		parent.AppendChild(e);
		return e;
	}

	// reads the document into prj; nodes whose uid stays keep their native block
	internal static void project_from_xml(ModelProject prj, XmlDocument doc)
	{
		XmlElement root = doc.DocumentElement;
		// The document must also contain param_types and references elements, since both are read
		// below without a null check.
		if (root == null || root.Name != "galvovia_project" || root["nodes"] == null)
		{
			throw new FormatException("The file is not a Galvovia project.");
		}
		Dictionary<string, ModelNode> old_nodes = new Dictionary<string, ModelNode>();
		foreach (ModelNode n in prj.nodes)
		{
			old_nodes[n.uid] = n;
		}
		List<ModelNode> new_nodes = new List<ModelNode>();
		Dictionary<string, ModelNode> by_uid = new Dictionary<string, ModelNode>();
		foreach (XmlElement e in root["nodes"].GetElementsByTagName("node"))
		{
			NodeKind kind = (NodeKind)Enum.Parse(typeof(NodeKind), e.GetAttribute("kind"));
			ModelNode n;
			if (kind == NodeKind.Project)
			{
				// The project element reuses prj itself, so its block never changes.
				n = prj;
			}
			else if (!old_nodes.TryGetValue(e.GetAttribute("uid"), out n) || n.kind != kind)
			{
				// A stored node is reused only when its uid exists and its kind matches; otherwise
				// a new object and block are made.
				n = new ModelNode();
				n.ptr = alloc_native(n);
			}
			n.project = prj;
			foreach (FieldInfo f in node_fields())
			{
				// A missing attribute leaves the field as it was: the old value for a reused node,
				// the default for a new one.
				if (e.HasAttribute(f.Name))
				{
					f.SetValue(n, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, e.GetAttribute(f.Name))
						: Convert.ChangeType(e.GetAttribute(f.Name), f.FieldType, CultureInfo.InvariantCulture));
				}
			}
			n.kind = kind;
			// Links are cleared here and rebuilt in the second pass.
			n.children.Clear();
			n.parents.Clear();
			n.comments.Clear();
			foreach (XmlElement ce in e.GetElementsByTagName("comment"))
			{
				n.comments.Add(new CommentData { author = ce.GetAttribute("author"), text = ce.GetAttribute("text") });
			}
			new_nodes.Add(n);
			by_uid[n.uid] = n;
		}
		// Links need a second pass because a child's node element may come after its parent's; an
		// unknown child uid throws.
		foreach (XmlElement e in root["nodes"].GetElementsByTagName("node"))
		{
			ModelNode n = by_uid[e.GetAttribute("uid")];
			foreach (XmlElement ce in e.GetElementsByTagName("child"))
			{
				link(n, by_uid[ce.GetAttribute("uid")]);
			}
		}
		foreach (ModelNode n in prj.nodes)
		{
			// Nodes absent from the document are released, so any pointer still held to them reads
			// as dead.
			if (!new_nodes.Contains(n))
			{
				release_node(n);
			}
		}
		prj.nodes = new_nodes;
		prj.last_uid = ulong.Parse(root.GetAttribute("last_uid"), CultureInfo.InvariantCulture);
		// The current settings are boxed so that missing or empty attributes keep their present
		// values.
		object boxed = *prj.settings;
		XmlElement sett = root["settings"];
		foreach (FieldInfo f in typeof(ProjectSettings).GetFields())
		{
			string v = sett == null ? "" : sett.GetAttribute(f.Name);
			if (v.Length == 0)
			{
				continue;
			}
			if (f.FieldType == typeof(RGB_Color))
			{
				string[] p = v.Split(',');
				RGB_Color c;
				c.r = int.Parse(p[0]);
				c.g = int.Parse(p[1]);
				c.b = int.Parse(p[2]);
				f.SetValue(boxed, c);
			}
			else
			{
				f.SetValue(boxed, Convert.ChangeType(v, f.FieldType, CultureInfo.InvariantCulture));
			}
		}
		*prj.settings = (ProjectSettings)boxed;
		prj.param_types.Clear();
		foreach (XmlElement e in root["param_types"].GetElementsByTagName("param_type"))
		{
			prj.param_types.Add(new PossParData
			{
				type = e.GetAttribute("type"),
				unit_symbol = e.GetAttribute("unit_symbol"),
				factor = double.Parse(e.GetAttribute("factor"), CultureInfo.InvariantCulture),
				delta = double.Parse(e.GetAttribute("delta"), CultureInfo.InvariantCulture),
				target = e.GetAttribute("target")
			});
		}
		prj.references.Clear();
		foreach (XmlElement e in root["references"].GetElementsByTagName("reference"))
		{
			prj.references.Add(new ReferenceData
			{
				id = ulong.Parse(e.GetAttribute("id"), CultureInfo.InvariantCulture),
				text = e.GetAttribute("text"),
				link = e.GetAttribute("link")
			});
		}
	}
}

internal unsafe partial class Module1
{
	// the fonts made anew from the project's base font size (the old ones are disposed by the caller)
	internal static void retain_ui_and_selection(HWND__* hwnd, Project* rp)
	{
		// Only rebuilds the fonts for the project's base size.
		init_fonts(hwnd, rp);
	}
}

internal unsafe partial class Module1
{
	internal static int tolower(int c)
	{
		// For 'A' (65) this returns 97.
		return char.ToLowerInvariant((char)c);
	}
}

internal unsafe partial class Module1
{
	internal static void write_project_file(Project* rp, string path)
	{
		// The whole project, including settings, parameter types and references, is written as one
		// XML file.
		project_to_xml(get_project(rp)).Save(path);
	}

	// reads the file into the project; throws when it is not a project
	internal static void read_project_file(Project* rp, string path)
	{
		XmlDocument doc = new XmlDocument();
		// Malformed XML throws from Load; well-formed XML that is not a project throws
		// FormatException from project_from_xml.
		doc.Load(path);
		project_from_xml(get_project(rp), doc);
	}
}
