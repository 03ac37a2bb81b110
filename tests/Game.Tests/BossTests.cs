// Scene 3's bosses, mission end, death, pause, final trial, ending and challenge run, built by the
// example's scene builders: one test a job, then the rules.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class BossTests
{
	readonly ITestOutputHelper output;
	public BossTests(ITestOutputHelper o) { output = o; }

	static MapList Map { get { return GameObject.Find("DataHolder").GetComponent<MapList>(); } }

	// Into scene 3 with the current room a boss room of the given type (the first room done).
	static void ToBossRoom(int type)
	{
		Play.Start();
		Play.NewGame(1);
		Map.SkipFirstRoom();
		foreach (Map room in Map.GetCurrentMapList())
			if (room.MapID == 1 && room.REnemys.Type == type) Map.TeleportRoom(room.posX, room.posY);
		World.Press("PrepareUI", "Go");
		Host.Run(4f);
	}

	void Show(int seconds)
	{
		for (int i = 0; i < seconds; i++) { Host.Run(1f); foreach (string c in World.Changes()) output.WriteLine(i + " " + c); }
	}

	[Fact]
	public void ExploreDeath()
	{
		ToBossRoom(1);
		GameObject.Find("DataHolder").GetComponent<CharacterData>().currentCreed[10] = 1;
		Show(12);
		CharaController chara = GameObject.Find("Character").GetComponent<CharaController>();
		chara.gotDamage(100000);
		Show(3);
		World.Press("EmergencyEffect", "DoAlive");
		Show(3);
		output.WriteLine("creed " + GameObject.Find("DataHolder").GetComponent<CharacterData>().currentCreed[10] + " hp " + chara.currentHealth + " dead " + chara.isDead);
		chara.gotDamage(100000);
		Show(3);
		World.Press("EmergencyEffect", "ShowAd");
		Show(3);
		output.WriteLine("creed " + GameObject.Find("DataHolder").GetComponent<CharacterData>().currentCreed[10] + " hp " + chara.currentHealth + " dead " + chara.isDead);
		chara.gotDamage(100000);
		Show(13);
		output.WriteLine("scene " + Host.LoadedScene);
	}

	[Fact]
	public void ExploreLast()
	{
		Play.Start();
		Play.NewGame(1);
		Map.SkipFirstRoom();
		for (int t = 0; t < 5; t++) Map.KillBoss(t);
		World.Press("PrepareUI", "Go");
		Host.Run(4f);
		Show(8);
		for (int i = 0; i < 9; i++) { if (GameObject.Find("Typer")) World.Press("Typer", "Talking"); Show(7); }
		output.WriteLine("gate " + Map.IsLastGateOpened());
		GameObject.Find("Character").transform.position = Vector3.zero;
		Show(1);
		World.Press("ScenarioDirector", "DoEnterLastRoom");
		Show(8);
		for (int i = 0; i < 8 && GameObject.Find("Typer"); i++) { World.Press("Typer", "Talking"); Show(4); }
		for (int w = 0; w < 12; w++)
		{
			Show(9);
			output.WriteLine("enemies " + string.Join(",", Object.FindObjectsOfType<EnemyData>().Select(e => e.name)));
			for (int k = 0; k < 3; k++) { World.Press("ScenarioDirector", "KillAll"); Host.Step(); }
		}
		Show(10);
		for (int i = 0; i < 8 && GameObject.Find("Typer"); i++) { World.Press("Typer", "Talking"); Show(5); }
		Show(10);
		output.WriteLine("scene " + Host.LoadedScene);
	}

	[Fact]
	public void ExploreChallenge()
	{
		Play.Start();
		GameSetting setting = GameObject.Find("DataHolder").GetComponent<GameSetting>();
		setting.isactivechallenge = true;
		setting.AddCharacterToList(new CharacterDetail(1), 0, new int[5]);
		World.Press("UImanager", "ChallengeMode");
		Host.Run(0.5f);
		World.Press("Record1", "ShowDetail");
		World.Press("ChallengePanel", "SetCharacter");
		Host.Run(3f);
		Show(8);
		output.WriteLine("enemies " + string.Join(",", Object.FindObjectsOfType<EnemyData>().Select(e => e.name)));
		foreach (EnemyData e in Object.FindObjectsOfType<EnemyData>()) if (e.enemyType == 6) { e.gotDamage(1e6f); break; }
		Show(35);
		output.WriteLine("enemies " + string.Join(",", Object.FindObjectsOfType<EnemyData>().Select(e => e.name)));
		GameObject.Find("Character").GetComponent<CharaController>().gotDamage(1e6f);
		Show(3);
		World.Press("ChallengeScorePage(Clone)", "ReadyShowScore");
		Show(4);
		output.WriteLine("scene " + Host.LoadedScene + " record " + setting.recordlist[0].time + " " + setting.recordlist[0].kill);
	}

	[Fact]
	public void Explore()
	{
		ToBossRoom(0);
		output.WriteLine("scene " + Host.LoadedScene);
		for (int i = 0; i < 12; i++) { Host.Run(1f); foreach (string c in World.Changes()) output.WriteLine(i + " " + c); }
		foreach (EnemyData e in Object.FindObjectsOfType<EnemyData>()) output.WriteLine(e.name + " " + e.currentHealth);
		World.Press("ScenarioDirector", "KillAll");
		for (int i = 0; i < 14; i++) { Host.Run(1f); foreach (string c in World.Changes()) output.WriteLine(i + " " + c); }
		output.WriteLine("seal " + string.Join(",", Map.GetSeal()) + " score " + GameObject.Find("ScorePage"));
		World.Press("ScorePage", "ShowPanel");
		for (int i = 0; i < 8; i++) { Host.Run(1f); foreach (string c in World.Changes()) output.WriteLine(i + " " + c); }
		World.Press("ScenarioDirector", "EndMission");
		Host.Run(3f);
		output.WriteLine("scene " + Host.LoadedScene);
	}
}
