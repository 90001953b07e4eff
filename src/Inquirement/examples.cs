// The two example projects of the Help menu.
internal unsafe partial class Module1
{
	/// <summary>
	/// Adds a node and stores text where each kind keeps its main text: in remark for mandates,
	/// arguments and evidence, in name for options, and in description for every other kind.
	/// </summary>
	private static ModelNode example_node(ModelProject prj, NodeKind kind, ModelNode parent, string text)
	{
		ModelNode n = add_node(prj, kind, parent);
		switch (kind)
		{
			case NodeKind.Mandate:
			case NodeKind.Argument:
			case NodeKind.Evidence:
				n.remark = text;
				break;
			case NodeKind.Option:
				n.name = text;
				break;
			default:
				n.description = text;
				break;
		}
		return n;
	}

	/// <summary>
	/// Requirements hold their text as four parts instead; parameter may be empty.
	/// </summary>
	private static ModelNode example_requirement(ModelProject prj, ModelNode parent, string subject, string verb, string capability, string parameter)
	{
		ModelNode r = add_node(prj, NodeKind.Requirement, parent);
		r.subject = subject;
		r.verb = verb;
		r.capability = capability;
		r.parameter = parameter;
		return r;
	}

	// one object of every kind, each saying what it is
	internal static void create_explain_obj_example(Project* rp)
	{
		// Fills the project rp already points to, overwriting its name and description;
		// init_new_file is called only after every node, reference and parameter type is in place.
		ModelProject prj = get_project(rp);
		prj.name = "Explain Objects";
		prj.description = "A project holds user stories.";
		ModelNode usy = example_node(prj, NodeKind.UserStory, prj, "A user story says who needs what and why.");
		usy.subject = "The user";
		usy.verb = "needs";
		usy.capability = "a capability";
		// The resulting tree runs project, user story, mandate, then requirement and goal, with
		// the design problem under the requirement, options under it, and argument and evidence
		// under the option.
		ModelNode man = example_node(prj, NodeKind.Mandate, usy, "A mandate is the go-ahead for a user story, with the readiness level it asks for.");
		man.readiness_level = 3;
		ModelNode req = example_requirement(prj, man, "The system", "shall", "provide the capability", "");
		req.derived = true;
		req.tooltip = "A requirement: subject, verb, capability and parameter.";
		ModelNode goal = example_requirement(prj, man, "The system", "should", "be cheap", "100 EUR");
		goal.is_goal = true;
		goal.goal_weight = 2.0;
		ModelNode dpr = example_node(prj, NodeKind.DesignProblem, req, "A design problem asks how to fulfil its requirements.");
		ModelNode opt = example_node(prj, NodeKind.Option, dpr, "An option is one answer to a design problem.");
		ModelNode sub = example_node(prj, NodeKind.Option, opt, "A sub-option refines an option.");
		ModelNode ir = example_requirement(prj, opt, "The sub-options", "shall", "fit together", "");
		ir.int_req_kind = 1;
		ModelNode arg = example_node(prj, NodeKind.Argument, opt, "An argument says why an option fulfils a requirement.");
		// validates holds the uid of the requirement the argument is about, so that requirement
		// has to exist first.
		arg.validates = req.uid;
		ModelNode evd = example_node(prj, NodeKind.Evidence, arg, "Evidence backs an argument, with a readiness level and a reference.");
		evd.readiness_level = 2;
		prj.references.Add(new ReferenceData { id = 1, text = "Test report", link = "www.galvovia.com" });
		// reference_id 1 refers to the id of the ReferenceData added just above.
		evd.reference_id = 1;
		ModelNode c = usy;
		c.comments.Add(new CommentData { author = "Galvovia", text = "Every object can carry comments." });
		// The goal in this example sets no param_type, unlike the gate example's goal, which names
		// this "cost" type.
		prj.param_types.Add(new PossParData { type = "cost", unit_symbol = "EUR", factor = 1.0, delta = 0.0, target = "min" });
		init_new_file((FileNode*)rp);
	}

	// a gate: from the user story down to evidence with readiness levels
	internal static void create_gate_example(Project* rp)
	{
		ModelProject prj = get_project(rp);
		prj.name = "Gate";
		prj.description = "A garden gate that keeps the dog in and lets visitors through.";
		ModelNode usy = example_node(prj, NodeKind.UserStory, prj, "As a dog owner I want a gate so that the dog stays in the garden.");
		usy.subject = "The gate";
		usy.verb = "shall";
		usy.capability = "keep the dog in";
		ModelNode man = example_node(prj, NodeKind.Mandate, usy, "Build the gate before summer.");
		man.readiness_level = 6;
		ModelNode r1 = example_requirement(prj, man, "The gate", "shall", "keep the dog in", "");
		r1.derived = true;
		ModelNode r2 = example_requirement(prj, man, "The gate", "shall", "open with one hand", "");
		ModelNode g1 = example_requirement(prj, man, "The gate", "should", "cost little", "150 EUR");
		g1.is_goal = true;
		// "cost" matches the PossParData type added near the end, whose unit EUR fits the goal's
		// parameter "150 EUR".
		g1.param_type = "cost";
		g1.goal_weight = 1.5;
		ModelNode d1 = example_node(prj, NodeKind.DesignProblem, r1, "How does the gate stay closed?");
		// link ties d1 to r2 as well, so the design problem made under r1 also serves r2.
		link(r2, d1);
		ModelNode o1 = example_node(prj, NodeKind.Option, d1, "Spring hinge with latch");
		ModelNode o2 = example_node(prj, NodeKind.Option, d1, "Gravity latch");
		ModelNode o11 = example_node(prj, NodeKind.Option, o1, "Steel spring");
		ModelNode ir = example_requirement(prj, o1, "The latch", "shall", "catch when the spring closes the gate", "");
		ir.int_req_kind = 1;
		ModelNode ir2 = example_requirement(prj, o2, "The post", "shall", "hold the latch level", "");
		ir2.int_req_kind = 2;
		ModelNode a1 = example_node(prj, NodeKind.Argument, o1, "The spring closes the gate every time.");
		a1.validates = r1.uid;
		ModelNode a2 = example_node(prj, NodeKind.Argument, o2, "A gravity latch is opened with a thumb.");
		a2.validates = r2.uid;
		// A requirement can also hang under an argument, here a1.
		ModelNode r3 = example_requirement(prj, a1, "The spring", "shall", "last", "10000 cycles");
		ModelNode e1 = example_node(prj, NodeKind.Evidence, a1, "Cycle test of the spring");
		e1.readiness_level = 6;
		// The reference with id 1 is added only further down; the link is by number, so the order
		// only has to be complete before init_new_file runs.
		e1.reference_id = 1;
		ModelNode e2 = example_node(prj, NodeKind.Evidence, a2, "Prototype tried by hand");
		e2.readiness_level = 4;
		prj.references.Add(new ReferenceData { id = 1, text = "Spring cycle test report", link = "www.galvovia.com" });
		prj.param_types.Add(new PossParData { type = "cost", unit_symbol = "EUR", factor = 1.0, delta = 10.0, target = "min" });
		r3.comments.Add(new CommentData { author = "Tester", text = "Test with the heaviest gate." });
		init_new_file((FileNode*)rp);
	}
}
