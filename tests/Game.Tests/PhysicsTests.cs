// The plain 2D physics as the run uses it: the game's RunningCharacterController on a Terrain2D slope.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
	public class TriggerRecorder : MonoBehaviour
	{
		public List<string> m_events = new List<string>();

		private void OnTriggerEnter2D(Collider2D p_other) { m_events.Add("enter " + p_other.name); }

		private void OnTriggerExit2D(Collider2D p_other) { m_events.Add("exit " + p_other.name); }
	}

	private static void setField(object p_target, string p_name, object p_value)
	{
		p_target.GetType().GetField(p_name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(p_target, p_value);
	}

	[Fact]
	public void runnerLandsOnSlopeRunsDownItAndPassesATrigger()
	{
		World.reset();
		int groundLayer = LayerMask.NameToLayer("Ground");

		// A block whose top falls from (-21, 8) to (21, -8), on the ground layer.
		GameObject block = new GameObject("block");
		block.layer = groundLayer;
		block.AddComponent<Terrain2D>();
		block.GetComponent<PolygonCollider2D>().points = new[] {
			new Vector2(-21f, 8f), new Vector2(-7f, 2.7f), new Vector2(7f, -2.7f), new Vector2(21f, -8f),
			new Vector2(21f, -20f), new Vector2(-21f, -20f) };

		// The hero drops from above the top of the slope.
		GameObject hero = new GameObject("hero");
		hero.layer = LayerMask.NameToLayer("Player");
		hero.transform.position = new Vector3(-18f, 12f, 0f);
		BoxCollider2D body = hero.AddComponent<BoxCollider2D>();
		hero.AddComponent<Rigidbody2D>();
		RunningCharacterController runner = hero.AddComponent<RunningCharacterController>();
		setField(runner, "m_groundCollider", body);
		// The ground checker, as on the hero, is a trigger reaching a little below the feet.
		GameObject feet = new GameObject("feet");
		feet.transform.SetParent(hero.transform, false);
		BoxCollider2D checker = feet.AddComponent<BoxCollider2D>();
		checker.isTrigger = true;
		checker.offset = new Vector2(0f, -0.5f);
		checker.size = new Vector2(0.8f, 0.6f);
		setField(runner, "m_groundChecker", checker);
		setField(runner, "m_groundLayer", (LayerMask)(1 << groundLayer));

		// A trigger standing across the slope halfway down.
		GameObject gate = new GameObject("gate");
		gate.transform.position = new Vector3(0f, 2f, 0f);
		BoxCollider2D gateCollider = gate.AddComponent<BoxCollider2D>();
		gateCollider.isTrigger = true;
		gateCollider.size = new Vector2(0.5f, 8f);
		TriggerRecorder recorder = gate.AddComponent<TriggerRecorder>();

		runner.startRunning();
		Engine.run(1.3f);
		Assert.True(runner.isGrounded);
		Vector3 landed = hero.transform.position;

		Engine.run(0.9f);
		Assert.True(runner.isGrounded);
		Assert.True(runner.speed > 10f);
		Assert.True(hero.transform.position.x > landed.x + 10f);
		Assert.True(hero.transform.position.y < landed.y - 4f);
		// The hero's body enters and leaves the gate once (its feet trigger reports too).
		Assert.Equal(new List<string> { "enter hero", "exit hero" }, recorder.m_events.FindAll(e => e.EndsWith(" hero")));
	}
}
