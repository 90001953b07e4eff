// Model operations behind the project, user story, mandate and requirement boxes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal unsafe partial class Module1
{
	internal static ModelNode new_user_story(ModelProject prj)
	{
		ModelNode u = add_node(prj, NodeKind.UserStory, prj);
		u.subject = "A user";
		u.verb = "can";
		u.capability = "do something";
		u.description = "As a user I want to do something, so that I reach my aim.";
		return u;
	}

	// the user story's mandate, made when it has none
	internal static ModelNode new_mandate(ModelNode usy)
	{
		ModelNode m = usy.children.Find(c => c.kind == NodeKind.Mandate);
		if (m != null)
		{
			return m;
		}
		m = add_node(usy.project, NodeKind.Mandate, usy);
		m.remark = "Mandate of " + usy.uid;
		return m;
	}

	// the user story a mandate belongs to, or null
	internal static ModelNode story_of_mandate(ModelNode man)
	{
		return man.parents.Find(p => p.kind == NodeKind.UserStory);
	}

	// a requirement under the mandate made from the user story's subject, verb and capability;
	// null when the story has no mandate or one was derived already
	internal static ModelNode derive_requirement_from_story(ModelNode usy)
	{
		ModelNode m = usy.children.Find(c => c.kind == NodeKind.Mandate);
		if (m == null || m.children.Exists(c => c.kind == NodeKind.Requirement && c.derived))
		{
			return null;
		}
		ModelNode r = add_node(usy.project, NodeKind.Requirement, m);
		r.subject = usy.subject;
		r.verb = usy.verb;
		r.capability = usy.capability;
		r.derived = true;
		return r;
	}

	// a new requirement or goal under the mandate (or argument)
	internal static ModelNode new_mandate_requirement(ModelNode man, bool is_goal)
	{
		ModelNode r = add_node(man.project, NodeKind.Requirement, man);
		r.is_goal = is_goal;
		r.subject = "The system";
		r.verb = "shall";
		r.capability = is_goal ? "reach a goal" : "do something";
		return r;
	}

	internal static ModelNode new_design_problem(ModelNode req, string text)
	{
		ModelNode d = add_node(req.project, NodeKind.DesignProblem, req);
		d.description = text;
		return d;
	}

	// the prompt asking an AI for the design problems of a requirement, one per line
	internal static string requirement_prompt(ModelNode req)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("Requirement: ").Append(get_node_text(req).Trim()).Append("\n");
		if (req.allocation.Length > 0)
		{
			sb.Append("Allocated requirement: ").Append(req.allocation).Append("\n");
		}
		ModelNode p = req.parents.Count > 0 ? req.parents[0] : null;
		while (p != null && p.kind != NodeKind.Project)
		{
			string t = get_node_text(p).Trim().Replace("\n", " ");
			if (t.Length > 0)
			{
				sb.Append("It serves this ").Append(kind_names[(int)p.kind].ToLowerInvariant()).Append(": ").Append(t).Append("\n");
			}
			p = p.parents.Count > 0 ? p.parents[0] : null;
		}
		List<ModelNode> dps = req.children.FindAll(c => c.kind == NodeKind.DesignProblem);
		if (dps.Count > 0)
		{
			sb.Append("Design problems already known:\n");
			foreach (ModelNode d in dps)
			{
				sb.Append("- ").Append(get_node_text(d).Trim()).Append("\n");
			}
		}
		sb.Append("List the design problems that must be solved to fulfil the requirement. Answer with one design problem per line, ");
		sb.Append("each a short question, with no numbering, bullets or other text.");
		return sb.ToString();
	}

	// one design problem under a requirement (option under a design problem) for each non-empty line; the new ones
	internal static List<ModelNode> objects_from_answer(ModelNode parent, string answer)
	{
		List<ModelNode> made = new List<ModelNode>();
		foreach (string l in non_empty_lines(answer))
		{
			string s = l.TrimStart('-', '*', '\u2022').Trim();
			if (s.Length > 0)
			{
				made.Add(parent.kind == NodeKind.Requirement ? new_design_problem(parent, s) : new_option(parent, s));
			}
		}
		return made;
	}

	// a goal weight typed by the user: a number > 0, or NaN
	internal static double parse_goal_weight(string text)
	{
		double w;
		string t = (text ?? "").Trim().Replace(',', '.');
		if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out w) && w > 0 && !double.IsInfinity(w))
		{
			return w;
		}
		return double.NaN;
	}
}
