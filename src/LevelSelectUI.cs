/*
 * Button handlers that load the chosen dungeon scene, then send an event string naming that
 * dungeon.
 */
using UnityEngine;

public class LevelSelectUI : MonoBehaviour {
	
	public void Level1()
	{
		Application.LoadLevel("Dungeon 1");
		GA.API.Design.NewEvent("Buttons:Dungeon Start:Dungeon 1");
	}
	public void Level2()
	{
		Application.LoadLevel("Dungeon 2");
		GA.API.Design.NewEvent("Buttons:Dungeon Start:Dungeon 2");
	}
}
