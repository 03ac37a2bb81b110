/*
 * Exercises the game-state component kept on DataHolder. Every test calls Boot first, which starts
 * a new game in slot 1 and fills the maps and data fields that the rest of the test reads and
 * writes. Most tests drive the component directly through its methods and step frames between
 * calls, so the clock and completion checks depend on how many steps run after MapStart, PauseTime
 * and MissionComplete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// ScenarioData's rules: the fervor cap, kills, the clock, MissionComplete and the reset when the title loads.
public class ScenarioDataTests
{
	MapList maps;
	ScenarioData data;

	// A new game in slot 1, on the prepare screen.
	void Boot()
	{
		Play.Start(0);
		Play.NewGame(1);
		maps = GameObject.Find("DataHolder").GetComponent<MapList>();
		data = maps.GetComponent<ScenarioData>();
	}

	[Fact]
	public void FervorStopsAtLevelTen()
	{
		Boot();
		maps.SkipFirstRoom();
		Play.Go();
		CharaController chara = GameObject.Find("Character").GetComponent<CharaController>();
		float damage = chara.damage;
		data.GainExp(200, false);
		// The first 200 exp gives one level, so this difference is the damage added per level.
		float step = chara.damage - damage;

		for (int i = 0; i < 12; i++) data.GainExp(200, false);
		Assert.Equal(10, data.fervorLevel);
		Assert.Equal(200f, data.fervorExp);
		// After ten levels in all, damage is the start plus 10 × step, compared to 3 decimal
		// places.
		Assert.Equal(damage + 10 * step, chara.damage, 3);
	}

	[Fact]
	public void KillsCountEvenAtTheCap()
	{
		Boot();
		data.GainExp(10, true);
		data.GainExp(5, false);
		// Only the call flagged as a kill counts.
		Assert.Equal(1, data.enemyDefeted);
		data.fervorLevel = 10;
		data.fervorExp = 200;
		data.GainExp(10, true);
		Assert.Equal(2, data.enemyDefeted);
		// At the cap the extra exp is dropped, but the kill still counts.
		Assert.Equal(200f, data.fervorExp);
	}

	// The pause panel calls PauseTime and sets timeScale to 0; only timeScale 1 resumes the clock.
	[Fact]
	public void ClockRunsOnScaledTimeAndResumesAfterThePause()
	{
		Boot();
		data.MapStart(maps.GetCurrentRoom());
		Host.Step(50);
		// The asserts treat 50 steps as about one second of clock time.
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
		// The time is floored to whole seconds; the 130 steps give at least 2.
		Assert.Equal(Mathf.Floor(time), time);
		Assert.True(time >= 2f);
		Assert.True(data.finalScore > 0);
		Host.Step(100);
		Assert.Equal(time, data.gameTime);

		// The mission's progress is on disk: a later failure does not undo it.
		maps.ResetSlot();
		// ResetSlot reads the slot back, and the completed room survives.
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
		// The same component instance survives the title load and is reset in place.
		Assert.Same(data, GameObject.Find("DataHolder").GetComponent<ScenarioData>());
		Assert.False(data.isChallenge);
		Assert.False(data.isStart);
		// Each counter and the essential count for kind 2 are back to 0, so their sum is 0.
		Assert.Equal(0, data.fervorLevel + data.stepNumber + data.completedMap + data.enemyDefeted + data.GetEssential(2));
		Assert.Equal(0f, data.fervorExp);
		Assert.Equal(0f, data.gameTime);
		Host.Step(10);
		Assert.Equal(0f, data.gameTime);
	}
}
