/*
 * Drives the game through Program.Run by joining scripted commands with newlines and capturing
 * everything written to Console.Out. The captured text is split on the "---\n" separator, so each
 * print command yields one block in order. Helpers pull "prefix (x, y, z) rest" lines from a block
 * with a regex and compare positions within a tenth of a unit. The mouse constants are
 * screen-position commands that the tests follow with "left" or "right" clicks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test runs the start's commands on the example's scene and reads what `print` shows.
/// </summary>
public class GameTests {

	/// <summary>
	/// Each constant is a whole command string, so it can be passed directly among the other
	/// commands to Run.
	/// </summary>
	const string WORKER1 = "mouse 340 210", WORKER2 = "mouse 400 210";
	const string TREE1 = "mouse 160 420", TREE2 = "mouse 220 420", ROCK = "mouse 592 300";
	const string GROUND = "mouse 280 300";

	// The output split after each print: block i holds what was logged before print i, then print i.
	static string[] Run(params string[] commands) {
		var output = new StringWriter();
		TextWriter console = Console.Out;
		// Console.Out is process-wide, so the redirect is undone in the finally block; otherwise
		// an exception from Run would leave later output going into this writer.
		Console.SetOut(output);
		try {
			Program.Run(new StringReader(string.Join("\n", commands)));
		} finally {
			Console.SetOut(console);
		}
		// Text after the last print becomes one extra element, so two prints give three blocks,
		// and p[i] always means the block ending with print i.
		return output.ToString().Split("---\n");
	}

	// The positions, and the words after them, on the lines that start with prefix.
	static (float x, float y, string rest)[] Find(string block, string prefix) {
		// Multiline makes ^ and $ match at each line, and the escaped prefix matches literally.
		// For example, "building Farm (-2.00, -2.00, 0.00) operational True" with prefix "building
		// Farm" gives (-2, -2, "operational True"). The z value is matched but not returned.
		return Regex.Matches(block, "^" + Regex.Escape(prefix) + @" \((\S+), (\S+), \S+\) ?(.*)$", RegexOptions.Multiline)
			.Select(m => (float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), m.Groups[3].Value)).ToArray();
	}

	// Within a tenth of a unit, which a worker's jitter stays inside.
	static void AssertNear(float x, float y, (float x, float y, string rest) found) {
		Assert.InRange(found.x, x - 0.1f, x + 0.1f);
		Assert.InRange(found.y, y - 0.1f, y + 0.1f);
	}

	static void AssertWorker(string block, string name, float x, float y, string status) {
		// Single throws unless exactly one line with this worker's prefix is in the block.
		var worker = Find(block, "worker " + name).Single();
		Assert.Equal(status, worker.rest);
		// A NaN x skips the position check entirely, including y, for workers whose position is
		// still changing.
		if (!float.IsNaN(x)) AssertNear(x, y, worker);
	}

	[Fact]
	public void Build_buttons_show_their_tooltip_and_buy_only_what_the_stock_covers() {
		// "click 2" comes while the stock cannot cover the Obelisk, so the purchase is refused;
		// "click 1" then places a Farm preview.
		string[] p = Run(WORKER1, "left", "enter 1", "print", "leave 1", "enter 2", "print", "click 2", "leave 2", "print", "click 1", "print");
		Assert.Contains("tooltip Farm | Workers farm food here. | 5 Wood | good", p[0]);
		Assert.Contains("tooltip Obelisk | Pulls the gems to it. | 5 Stone, 10 Wood | bad", p[1]);
		Assert.Contains("Not enough resources for Obelisk", p[2]);
		Assert.Contains("tooltip hidden", p[2]);
		Assert.DoesNotContain("building Obelisk", p[2]);
		// Single also proves that only one Farm exists; its rest text carries the operational
		// flag.
		Assert.Contains("operational False", Find(p[3], "building Farm").Single().rest);
	}

	[Fact]
	public void A_worker_gathers_a_full_load_carries_it_slower_to_the_storehouse_and_returns() {
		string[] p = Run(WORKER1, "left", "print", TREE1, "right", "wait 5", "print", "wait 17", "print", "wait 2", "print", "wait 7", "print");
		Assert.Contains("hint shown", p[0]);
		Assert.Contains("hint hidden", p[1]);
		AssertWorker(p[1], "Worker 1", -4.75f, 2f, "Working");
		// At full speed the load would be in by now.
		AssertWorker(p[2], "Worker 1", float.NaN, 0f, "Delivering");
		Assert.Contains("stock food 0 stone 0 wood 5", p[2]);
		Assert.Contains("stock food 0 stone 0 wood 15", p[3]);
		AssertWorker(p[4], "Worker 1", -4.75f, 2f, "Working");
	}

	[Fact]
	public void A_right_click_on_ground_walks_the_selected_worker_there() {
		string[] p = Run(WORKER1, "left", GROUND, "right", "wait 0.5", "print", "wait 2", "dance", "print");
		AssertWorker(p[0], "Worker 1", float.NaN, 0f, "Moving");
		AssertWorker(p[1], "Worker 1", -2f, 0f, "Idle");
		Assert.Contains("unknown command: dance", p[1]);
	}

	[Fact]
	public void A_worker_sent_where_every_spot_is_taken_stays_where_it_is() {
		// The second worker is sent to the same rock after the first has already claimed a spot
		// there.
		string[] p = Run(WORKER1, "left", ROCK, "right", WORKER2, "left", ROCK, "right", "wait 1", "print");
		Assert.Contains("No available workspaces!", p[0]);
		AssertWorker(p[0], "Worker 2", 0f, -1.5f, "Idle");
		Assert.Contains("workspots 3 taken 1", p[0]);
	}

	[Fact]
	public void A_worker_switched_to_another_tree_frees_its_spot_and_gathers_one_tick_per_delay() {
		string[] p = Run(WORKER1, "left", TREE1, "right", "wait 7", TREE2, "right", "wait 3", "print", "wait 8", "print", "wait 3", "print");
		AssertWorker(p[0], "Worker 1", -2.25f, 2f, "Working");
		Assert.Contains("workspots 3 taken 1", p[0]);
		// Two ticks on the first tree and three on the second make the load, then it walks.
		AssertWorker(p[1], "Worker 1", float.NaN, 0f, "Delivering");
		Assert.Contains("wood 5", p[1]);
		Assert.Contains("wood 15", p[2]);
	}

	[Fact]
	public void Workspots_are_generated_at_start_pruned_by_other_colliders_and_cleaned_up() {
		// "invoke Cleanup" is a command given to Run; the second print shows whether the workspots
		// remain afterwards.
		string[] p = Run("print", "invoke Cleanup", "print");
		// Two on each target: one of each tree's falls in the other, the rock's left one in the storehouse.
		Assert.Contains("workspots 3 taken 0", p[0]);
		Assert.Contains("workspots 0 taken 0", p[1]);
	}

	[Fact]
	public void Selecting_a_worker_fills_the_panel_and_frames_it_and_ground_deselects() {
		string[] p = Run(WORKER1, "left", "print", "mouse 340 40", "left", "print", GROUND, "left", "print");
		Assert.Contains("panel Worker 1 | Idle | buttons at 10 76", p[0]);
		Assert.Contains("frame (-1.25, -1.25, 0.00) (-0.75, -1.25, 0.00) (-1.25, -1.75, 0.00) (-0.75, -1.75, 0.00)", p[0]);
		// A click on the panel's strip changes nothing.
		Assert.Equal(p[0], p[1]);
		Assert.Contains("panel hidden", p[2]);
		Assert.Contains("frame (-100.00, -100.00, -100.00)", p[2]);
	}

	[Fact]
	public void A_farm_is_placed_charged_built_by_the_worker_and_farmed() {
		// The second left click, at "mouse 304 156", selects the placed site, so the right clicks
		// that follow have no selected worker to act on them.
		string[] p = Run(WORKER1, "left", "click 1", "mouse 280 180", "left", "print", "mouse 304 156", "left", "right", GROUND, "right", "wait 4", "print",
			"wait 6", "print", "wait 18", "print");
		Assert.Contains("stock food 0 stone 0 wood 0", p[0]);
		Assert.Contains("site Build Site (-2.00, -2.00, 0.00)", p[0]);
		Assert.Contains("panel Build Site", p[1]);
		Assert.Contains("build status Building 2/5", p[1]);
		// The selected site has no one to take a right click, on itself or the ground.
		Assert.DoesNotContain("Error", p[1]);
		Assert.Contains("building Farm (-2.00, -2.00, 0.00) operational True", p[2]);
		Assert.DoesNotContain("site ", p[2]);
		Assert.Contains("panel hidden", p[2]);
		Assert.Contains("stock food 10 stone 0 wood 0", p[3]);
	}

	[Fact]
	public void Placement_outside_the_bounds_or_on_a_collider_is_refused_and_a_right_click_cancels_it() {
		// The first placement attempt is outside the bounds, and the second lands on the
		// storehouse collider; both are refused before "right" cancels the preview.
		string[] p = Run(WORKER1, "left", "click 1", "mouse 20 300", "left", "mouse 490 300", "left", "print", "right", "print");
		Assert.Contains("Cant place building: Storehouse", p[0]);
		Assert.Contains("building Farm (1.50, 0.00, 0.00) operational False", p[0]);
		Assert.DoesNotContain("site ", p[0]);
		Assert.DoesNotContain("building Farm", p[1]);
		Assert.Contains("stock food 0 stone 0 wood 5", p[1]);
		AssertWorker(p[1], "Worker 1", -1f, -1.5f, "Idle");
	}

	[Fact]
	public void An_obelisk_is_silent_as_a_preview_and_pulls_both_gems_once_built() {
		string[] p = Run(WORKER2, "left", ROCK, "right", WORKER1, "left", TREE1, "right", "wait 25",
			"click 2", "mouse 280 180", "wait 1", "print", "left", "wait 16", "print");
		// The trailing newline pins the volume to exactly 0, so a value such as 0.1 would not
		// match.
		Assert.Contains("obelisk volume 0\n", p[0]);
		Assert.Contains("gem (-5.00, -2.50, 0.00)\ngem (5.00, 3.00, 0.00)", p[0]);
		Assert.Contains("building Obelisk (-2.00, -2.00, 0.00) operational True", p[1]);
		Assert.Contains("obelisk volume 0.1", p[1]);
		var gems = Find(p[1], "gem");
		Assert.Equal(2, gems.Length);
		// Both gems must end within a tenth of the obelisk at (-2, -2).
		Assert.All(gems, gem => AssertNear(-2f, -2f, gem));
	}
}
