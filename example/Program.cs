// The start: loads the Level Select, presses Level 1 and plays Dungeon 1 as the engine would,
// rolling the boulder toward the nearest enemy until the round ends.

using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Levels.Register();
		Application.LoadLevel("Level Select");
		Engine.Frame();
		Engine.Frame();
		System.Console.WriteLine("Level Select: Level 1");
		Object.FindObjectOfType<LevelSelectUI>().Level1();
		Engine.Frame();
		Engine.Frame();

		Game game = Object.FindObjectOfType<Game>();
		HUD hud = Object.FindObjectOfType<HUD>();
		Boulder boulder = Object.FindObjectOfType<Boulder>();
		string shown = null;
		for (int frame = 0; frame < 10000 && !game.win && hud.gameOver.text == null; frame++)
		{
			Steer(boulder);
			Engine.Frame();
			Levels.Contacts(boulder);
			string now = string.Format("{0,-4} ghosts {1} orcs {2} dragons {3} zombies {4}   {5,-5}  health {6}",
				hud.countdownTimer.text, hud.ghostScore.text, hud.orcScore.text, hud.dragonScore.text, hud.zombieScore.text,
				hud.timer.enabled ? hud.timer.text : "", game.health);
			if (now != shown)
				System.Console.WriteLine(shown = now);
		}
		System.Console.WriteLine(hud.gameOver.text + " " + hud.gameOverTimer.text + "  next: " + hud.tempNextLevelName.text);
		System.Console.WriteLine("Analytics: " + string.Join(" | ", GA.API.Design.events));
	}

	// The player's input: roll toward the nearest enemy at squashing speed.
	static void Steer (Boulder boulder)
	{
		Vector3 p = boulder.transform.position;
		Enemy target = Object.FindObjectsOfType<Enemy>().Where(e => !e.squashed)
			.OrderBy(e => (e.transform.position - p).sqrMagnitude).FirstOrDefault();
		if (target == null)
			return;
		Vector3 to = target.transform.position - p;
		to.y = 0;
		Vector3 push = to.normalized * 6 - boulder.rigidbody.velocity;
		Input.SetAxis("Horizontal", Mathf.Clamp(push.x, -1, 1));
		Input.SetAxis("Vertical", Mathf.Clamp(push.z, -1, 1));
	}
}
