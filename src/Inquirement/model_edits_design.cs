// Model operations behind the design problem, option, argument and evidence boxes, the why-tree,
// the evidence review and the comments.
using System;
using System.Collections.Generic;
using System.Text;

// the state of one element of a tree of nodes (the why-tree): its native block is `ptr`
public class TreeElData
{
	public IntPtr ptr;
	public ModelNode node;
	public List<TreeElData> children = new List<TreeElData>();
	public int depth;
	public int x, y;   // laid out by Module1.layout_subtree
}

internal unsafe partial class Module1
{
	// the tail of every change a box makes: memento, unsaved, tree and panel rebuilt
	internal static void record_box_change(ModelNode n)
	{
		if (n == null)
		{
			return;
		}
		// The memento is saved before the unsaved flag and the rebuilds; a null node returns early
		// and records nothing.
		save_memento((MementoMixin*)n.project.ptr, (Node*)n.ptr);
		// Without a main form, only the memento is saved.
		if (GCM.mf != null)
		{
			GCM.mf.set_saved(false);
			GCM.mf.populate_mainTreeView();
			GCM.mf.populate_mainPanel(true);
		}
	}

	// the project's nodes of `kind`, in uid order of creation
	internal static List<ModelNode> nodes_of_kind(ModelProject prj, NodeKind kind)
	{
		// FindAll keeps the order of prj.nodes. A null project gives an empty list.
		return prj == null ? new List<ModelNode>() : prj.nodes.FindAll(n => n.kind == kind);
	}

	// one line of a node for a choice list: uid and text
	internal static string node_choice_text(ModelNode n)
	{
		string t = get_node_text(n).Replace("\n", " ");
		// The text is cut to at most 80 characters: a 100-character text becomes its first 77 plus
		// "...".
		if (t.Length > 80)
		{
			t = t.Substring(0, 77) + "...";
		}
		return n.uid + ": " + t;
	}

	// the non-empty, trimmed lines of a text
	internal static List<string> non_empty_lines(string text)
	{
		List<string> lines = new List<string>();
		// A null text counts as empty. Trim also strips a trailing '\r', so CRLF lines give the
		// same result.
		foreach (string l in (text ?? "").Split('\n'))
		{
			string s = l.Trim();
			if (s.Length > 0)
			{
				lines.Add(s);
			}
		}
		return lines;
	}

	// ---- design problems
	internal static ModelNode new_option(ModelNode parent, string subject)
	{
		ModelNode o = add_node(parent.project, NodeKind.Option, parent);
		o.name = subject;
		return o;
	}

	// the prompt asking an AI for options to a design problem, one per line
	internal static string design_problem_prompt(ModelNode dpr)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("Design problem: ").Append(get_node_text(dpr).Trim()).Append("\n");
		// The requirements a design problem must fulfil are its parents, not its children.
		List<ModelNode> reqs = dpr.parents.FindAll(p => p.kind == NodeKind.Requirement);
		if (reqs.Count > 0)
		{
			sb.Append("It must fulfil these requirements:\n");
			foreach (ModelNode r in reqs)
			{
				sb.Append("- ").Append(get_node_text(r).Trim()).Append("\n");
			}
		}
		List<ModelNode> opts = children_of_kind(dpr, NodeKind.Option);
		if (opts.Count > 0)
		{
			sb.Append("Options already considered:\n");
			foreach (ModelNode o in opts)
			{
				sb.Append("- ").Append(o.name).Append("\n");
			}
		}
		sb.Append("List further options that solve the design problem. Answer with one option per line, ");
		sb.Append("each a short phrase, with no numbering, bullets or other text.");
		return sb.ToString();
	}

	// ---- options
	internal static ModelNode new_integration_requirement(ModelNode opt, int int_req_kind)
	{
		ModelNode r = add_node(opt.project, NodeKind.Requirement, opt);
		r.int_req_kind = int_req_kind;
		r.subject = opt.name;
		r.verb = "shall";
		// Kind 1 gets the sub-option wording; every other value gets the design-problem wording.
		r.capability = int_req_kind == 1 ? "integrate its sub-options" : "integrate with the other solutions of the design problem";
		return r;
	}

	internal static ModelNode new_argument(ModelNode parent, string text)
	{
		ModelNode a = add_node(parent.project, NodeKind.Argument, parent);
		a.remark = text;
		return a;
	}

	// ---- arguments
	internal static ModelNode new_evidence(ModelNode parent)
	{
		ModelNode e = add_node(parent.project, NodeKind.Evidence, parent);
		e.remark = "New evidence";
		return e;
	}

	// ---- evidence
	internal static ReferenceData get_reference_data(ModelNode evd)
	{
		// A reference_id of 0 means no reference. An id with no matching entry also gives null.
		if (evd == null || evd.reference_id == 0)
		{
			return null;
		}
		return evd.project.references.Find(r => r.id == evd.reference_id);
	}

	// the evidence's reference gets `text`; a reference used by no other evidence is changed in place
	internal static void set_evidence_reference(ModelNode evd, string text)
	{
		ModelProject prj = evd.project;
		ReferenceData rd = get_reference_data(evd);
		// Editing a shared reference in place would change the text of every other evidence that
		// points to it, so it gets a new reference instead.
		bool shared = rd != null && prj.nodes.Exists(n => n != evd && n.kind == NodeKind.Evidence && n.reference_id == rd.id);
		if (rd == null || shared)
		{
			// The new id is one more than the highest id, and at least 1, so 0 keeps meaning
			// "none". Ids 3 and 7 give 8; no references give 1.
			ulong id = 1;
			foreach (ReferenceData r in prj.references)
			{
				id = Math.Max(id, r.id + 1);
			}
			rd = new ReferenceData { id = id };
			prj.references.Add(rd);
			evd.reference_id = id;
		}
		string old_text = rd.text;
		rd.text = text;
		// A URL text becomes the link too. A link that only mirrored the old text is cleared, but
		// a link set on its own is kept.
		if (text.StartsWith("http://") || text.StartsWith("https://"))
		{
			rd.link = text;
		}
		else if (rd.link == old_text)
		{
			rd.link = "";
		}
	}

	// every evidence under the mandate's requirements (transitively), each once
	internal static List<ModelNode> evidence_of_mandate(ModelNode man)
	{
		List<ModelNode> found = new List<ModelNode>();
		HashSet<ModelNode> seen = new HashSet<ModelNode>();
		Stack<ModelNode> todo = new Stack<ModelNode>();
		// A node can be reached through several parents, so `seen` lists each evidence once and
		// ends cycles.
		todo.Push(man);
		while (todo.Count > 0)
		{
			ModelNode n = todo.Pop();
			if (!seen.Add(n))
			{
				continue;
			}
			if (n.kind == NodeKind.Evidence)
			{
				found.Add(n);
			}
			// Children are pushed in reverse so they pop in their own order, which gives
			// depth-first preorder.
			for (int i = n.children.Count - 1; i >= 0; i--)
			{
				todo.Push(n.children[i]);
			}
		}
		return found;
	}

	internal static string readiness_verdict(int evd_level, int man_level)
	{
		// An equal level counts as meeting the mandate.
		return evd_level >= man_level ? "meets" : "below";
	}

	// ---- the why-tree: the requirement at the root, its parents (and theirs) as children
	internal static TreeEl* build_why_tree(Requirement* req)
	{
		ModelNode r = get_node(req);
		if (r == null)
		{
			return null;
		}
		return (TreeEl*)why_element(r, 0, new HashSet<ModelNode>()).ptr;
	}

	private static TreeElData why_element(ModelNode n, int depth, HashSet<ModelNode> path)
	{
		TreeElData te = new TreeElData { node = n, depth = depth };
		te.ptr = alloc_native(te);
		// `path` holds only the current branch. A parent is skipped only where it would repeat on
		// its own branch, so a shared ancestor shows up under each branch.
		path.Add(n);
		foreach (ModelNode p in n.parents)
		{
			if (!path.Contains(p))
			{
				te.children.Add(why_element(p, depth + 1, path));
			}
		}
		path.Remove(n);
		return te;
	}

	internal static TreeElData get_tree_el(TreeEl* te)
	{
		return get_managed(te) as TreeElData;
	}

	// frees the native blocks of a tree
	internal static void release_tree_el(TreeEl* te)
	{
		TreeElData d = get_tree_el(te);
		if (d == null)
		{
			return;
		}
		// Children are freed before their parent's block.
		foreach (TreeElData c in d.children)
		{
			release_tree_el((TreeEl*)c.ptr);
		}
		delete(te, 16);
		// Zeroing ptr leaves no pointer to the freed block.
		d.ptr = IntPtr.Zero;
	}

	// lays the tree out: leaves side by side from `x`, parents centred over their children,
	// one row of `box_h + box_dist` per depth; returns the next free x
	internal static int layout_subtree(TreeEl* a, int box_dist, int box_w, int box_h, int x, int depth)
	{
		TreeElData d = get_tree_el(a);
		if (d == null)
		{
			// A missing element takes no width.
			return x;
		}
		d.depth = depth;
		// With box_h 40 and box_dist 20, depth 2 lies at y 120.
		d.y = depth * (box_h + box_dist);
		if (d.children.Count == 0)
		{
			d.x = x;
			// A leaf takes box_w + box_dist: at x 0 with box_w 100 and box_dist 20, the next x is
			// 120.
			return x + box_w + box_dist;
		}
		int next = x;
		foreach (TreeElData c in d.children)
		{
			next = layout_subtree((TreeEl*)c.ptr, box_dist, box_w, box_h, next, depth + 1);
		}
		// The parent is centred between its first and last child's x: children at 0 and 240 put it
		// at 120.
		d.x = (d.children[0].x + d.children[d.children.Count - 1].x) / 2;
		return next;
	}

	internal static void LayoutTree(TreeEl* a, int box_dist, int box_w, int box_h)
	{
		// The tree starts at x 0 and depth 0. The next free x is discarded.
		layout_subtree(a, box_dist, box_w, box_h, 0, 0);
	}
}
