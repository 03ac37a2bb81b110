// Starts the game for a test as the example does: the example's scene builders, a fresh save folder.
using System.IO;
using UnityEngine;

public static class Play
{
	public static string Start(int scene = 0, int seed = 1)
	{
		Host.Reset();
		World.Register();
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		Host.SaveFolder = folder;
		Host.Seed(seed);
		Host.Start(scene);
		Host.Step();
		World.Changes();
		return folder;
	}

	// New Game as a player, from the title (scene 0) to the prepare scene (scene 2). The genuine
	// check on the New Game button stays in force, so this begins behind it, at the save panel's
	// slot buttons (the panel's mode is New Game until Continue sets it): slot, Confirm, then the
	// loading scene and its fade.
	public static void NewGame(int slot)
	{
		World.Press("UImanager", "SelectSaveSlot" + slot);
		World.Press("UImanager", "Confirm");
		Host.Run(2f);
		World.Changes();
	}

	// The companion's clips stopped, so that only the test's own blows wound the foes.
	public static void CompanionStill()
	{
		foreach (Animator clips in GameObject.Find("Character").GetComponent<CharaController>().subcharacter.collidersensor.GetComponentsInChildren<Animator>(true))
			clips.enabled = false;
	}

	// From the prepare scene (scene 2) to the dungeon (scene 3) as a player: the rooms to advance, Go,
	// then the loading scene; scene 3 is loaded and stepped.
	public static void Go(int rooms = 1)
	{
		for (int i = 1; i < rooms; i++) World.Press("PrepareUI", "IncreseMap");
		World.Press("PrepareUI", "Go");
		Host.Run(3f);
		World.Changes();
	}
}
