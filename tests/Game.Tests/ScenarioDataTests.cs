using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// ScenarioData's rules: fervor levels and the character's FervorUp, the cap, kills, essences, the
// mission clock, MissionComplete and the reset when the title loads.
public class ScenarioDataTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "scenariodata-" + Guid.NewGuid().ToString("N"));
	MapList maps;
	ScenarioData data;

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}

	// DataHolder as the title makes it, with a new game in slot 1; with the dungeon's character
	// for level-ups when asked (then no frame runs: its scene is not all here).
	void Boot(bool withCharacter = false)
	{
		Host.Reset();
		Host.SaveFolder = folder;
		Host.Seed(1);
		Host.RegisterScene(0, () =>
		{
			GameObject holder = new GameObject("DataHolder");
			holder.AddComponent<CharacterData>();
			holder.AddComponent<MapList>();
			holder.AddComponent<ScenarioData>();
		});
		Host.Start(0);
		maps = GameObject.Find("DataHolder").GetComponent<MapList>();
		data = GameObject.Find("DataHolder").GetComponent<ScenarioData>();
		maps.CreatMapList(1);
		if (withCharacter)
		{
			new GameObject("SoundManager").AddComponent<SoundManager>();
			GameObject sub = new GameObject("SubCharacter");
			sub.SetActive(false);
			SubCharacterController subController = sub.AddComponent<SubCharacterController>();
			GameObject character = new GameObject("Character");
			character.SetActive(false);
			character.AddComponent<CharaController>().subcharacter = subController;
			character.SetActive(true);
		}
		else Host.Step();
	}

	static CharaController Character() { return GameObject.Find("Character").GetComponent<CharaController>(); }

	[Fact]
	public void LevelUpCallsFervorUpOnTheCharacter()
	{
		Boot(true);
		CharaController chara = Character();
		float damage = chara.damage;
		chara.currentHealth = 1;

		data.GainExp(150, false);
		data.GainExp(49, false);
		Assert.Equal(0, data.fervorLevel);
		Assert.Equal(damage, chara.damage);

		data.GainExp(51, false);
		Assert.Equal(1, data.fervorLevel);
		Assert.Equal(50f, data.fervorExp);
		Assert.True(chara.damage > damage);
		Assert.Equal(chara.maxHealth, chara.currentHealth);
	}

	[Fact]
	public void FervorStopsAtLevelTen()
	{
		Boot(true);
		CharaController chara = Character();
		float damage = chara.damage;
		data.GainExp(200, false);
		float step = chara.damage - damage;

		for (int i = 0; i < 12; i++) data.GainExp(200, false);
		Assert.Equal(10, data.fervorLevel);
		Assert.Equal(200f, data.fervorExp);
		Assert.Equal(damage + 10 * step, chara.damage, 3);
	}

	[Fact]
	public void KillsCountEvenAtTheCap()
	{
		Boot();
		data.GainExp(10, true);
		data.GainExp(5, false);
		Assert.Equal(1, data.enemyDefeted);
		data.fervorLevel = 10;
		data.fervorExp = 200;
		data.GainExp(10, true);
		Assert.Equal(2, data.enemyDefeted);
		Assert.Equal(200f, data.fervorExp);
	}

	[Fact]
	public void EssencesAreCountedByType()
	{
		Boot();
		data.GainEssential(3);
		data.GainEssential(3);
		data.GainEssential(5);
		Assert.Equal(new[] { 0, 0, 2, 0, 1 }, new[] { data.GetEssential(1), data.GetEssential(2), data.GetEssential(3), data.GetEssential(4), data.GetEssential(5) });
		data.ResetParameter();
		Assert.Equal(0, data.GetEssential(3));
	}

	[Fact]
	public void ClockStopsWhileTimeScaleIsZero()
	{
		Boot();
		data.MapStart(maps.GetCurrentRoom());
		Host.Step(50);
		Assert.InRange(data.gameTime, 0.9f, 1.1f);

		data.PauseTime();
		Time.timeScale = 0;
		Host.Step(100);
		Assert.InRange(data.gameTime, 0.9f, 1.1f);

		Time.timeScale = 1;
		Host.Step(50);
		Assert.InRange(data.gameTime, 1.9f, 2.1f);
	}

	[Fact]
	public void MissionCompleteMarksTheRoomStopsTheClockScoresAndSaves()
	{
		Boot();
		Map room = maps.GetCurrentRoom();
		data.SelectStepNumber(1);
		data.MapStart(room);
		data.GainExp(20, true);
		Host.Step(130);
		data.MapComplete();
		Assert.True(maps.GetCurrentMapList()[room.posX, room.posY].Completed);
		Assert.Equal(data.stepNumber, data.completedMap);

		data.MissionComplete();
		float time = data.gameTime;
		Assert.Equal(Mathf.Floor(time), time);
		Assert.True(time >= 2f);
		Assert.True(data.finalScore > 0);
		Host.Step(100);
		Assert.Equal(time, data.gameTime);

		// The mission's progress is on disk: a later failure does not undo it.
		maps.ResetSlot();
		Assert.True(maps.GetCurrentRoom().Completed);
	}

	[Fact]
	public void TitleSceneResetsEverythingIncludingTheChallengeFlag()
	{
		Boot();
		data.isChallenge = true;
		data.isStart = true;
		data.SelectStepNumber(3);
		data.MapStart(maps.GetCurrentRoom());
		data.GainExp(150, true);
		data.GainEssential(2);
		data.MapComplete();
		Host.Step(10);

		SceneManager.LoadScene(0);
		Host.Step(2);
		Assert.Same(data, GameObject.Find("DataHolder").GetComponent<ScenarioData>());
		Assert.False(data.isChallenge);
		Assert.False(data.isStart);
		Assert.Equal(0, data.fervorLevel + data.stepNumber + data.completedMap + data.enemyDefeted + data.GetEssential(2));
		Assert.Equal(0f, data.fervorExp);
		Assert.Equal(0f, data.gameTime);
		Host.Step(10);
		Assert.Equal(0f, data.gameTime);
	}
}
