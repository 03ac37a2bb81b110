using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// MapList's rules: the dungeon a new game gets, the current room and the step it was entered by,
// bosses and seals, and the failed-mission reset.
public class MapListTests
{
	// The title scene's DataHolder.
	static MapList Boot()
	{
		Play.Start(0);
		return GameObject.Find("DataHolder").GetComponent<MapList>();
	}

	static bool IsRoom(Map m) { return m.MapID >= 0 && m.MapID <= 2; }

	static void Distinct(IEnumerable<int> positions, int count)
	{
		List<int> p = positions.ToList();
		Assert.Equal(p.Count, p.Distinct().Count());
		Assert.All(p, x => Assert.InRange(x, 0, count - 1));
	}

	[Fact]
	public void NewDungeonMeetsEveryInvariant()
	{
		MapList maps = Boot();
		maps.CreatMapList(1);
		Map[,] map = maps.GetCurrentMapList();
		int w = map.GetLength(0), h = map.GetLength(1);

		// Every cell is a Map at its own indices; rooms keep off the edge; empty cells are no room.
		for (int x = 0; x < w; x++)
			for (int y = 0; y < h; y++)
			{
				Assert.Equal(x, map[x, y].posX);
				Assert.Equal(y, map[x, y].posY);
				if (x == 0 || y == 0 || x == w - 1 || y == h - 1) Assert.False(IsRoom(map[x, y]));
				if (!IsRoom(map[x, y])) Assert.False(map[x, y].Completed);
			}

		// The first room: centre, current, not completed, exactly 4 tombstones.
		Map first = maps.GetCurrentRoom();
		Assert.Same(map[w / 2, h / 2], first);
		Assert.Equal(2, first.MapID);
		Assert.False(first.Completed);
		Assert.Equal(4, first.TStones.Count);
		Assert.NotNull(first.MType);
		Assert.Single(map.Cast<Map>(), m => m.MapID == 2);
		Assert.Equal(Vector2.zero, maps.GetDirection());

		// Five boss rooms, one per type.
		List<Map> bosses = map.Cast<Map>().Where(m => m.MapID == 1).ToList();
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, bosses.Select(b => b.REnemys.Type).OrderBy(t => t));
		Assert.All(bosses, b => Assert.NotNull(b.MType));

		// Regular rooms: values inside the ranges MapCreator's switches take.
		List<Map> rooms = map.Cast<Map>().Where(m => m.MapID == 0).ToList();
		Assert.NotEmpty(rooms);
		foreach (Map r in rooms)
		{
			Assert.False(r.Completed);
			int size = r.MType.Size;
			Assert.InRange(size, 0, 2);
			int spots = new[] { 12, 16, 20 }[size];
			Assert.InRange(r.CStick.Position, 0, new[] { 7, 8, 11 }[size]);
			if (size == 0) { Assert.Single(r.MType.Info); Assert.InRange(r.MType.Info[0], 0, 7); }
			if (size == 1) { Assert.Equal(4, r.MType.Info.Count); Assert.All(r.MType.Info, i => Assert.InRange(i, 0, 1)); }
			if (size == 2)
			{
				Assert.Equal(3, r.MType.Info.Count);
				Assert.InRange(r.MType.Info[0], 0, 3);
				Assert.InRange(r.MType.Info[1], 0, 3);
				Assert.InRange(r.MType.Info[2], 0, 7);
			}
			Assert.NotEmpty(r.TStones);
			Distinct(r.TStones.Select(t => t.Position), spots);
			Assert.All(r.TStones, t => { Assert.InRange(t.FoeType, 0, 4); Assert.InRange(t.Type, 0, 5); });
			Distinct(r.Traps.Select(t => t.Position), spots);
			Assert.All(r.Traps, t => Assert.InRange(t.Type, 0, 2));
			Assert.InRange(r.REnemys.Type, 0, 4);
		}

		// Every room is reached from the first room through neighbouring rooms.
		HashSet<Map> seen = new HashSet<Map> { first };
		Queue<Map> open = new Queue<Map>(seen);
		while (open.Count > 0)
		{
			Map m = open.Dequeue();
			foreach (Map n in new[] { map[m.posX + 1, m.posY], map[m.posX - 1, m.posY], map[m.posX, m.posY + 1], map[m.posX, m.posY - 1] })
				if (IsRoom(n) && seen.Add(n)) open.Enqueue(n);
		}
		Assert.Equal(map.Cast<Map>().Count(IsRoom), seen.Count);
	}

	[Fact]
	public void SetCurrentRoomRecordsTheStepItWasEnteredBy()
	{
		MapList maps = Boot();
		maps.CreatMapList(1);
		Map[,] map = maps.GetCurrentMapList();
		Map first = maps.GetCurrentRoom();
		int[][] steps = { new[] { 0, 1 }, new[] { 1, 0 }, new[] { 0, -1 }, new[] { -1, 0 } };
		int[] s = steps.First(d => IsRoom(map[first.posX + d[0], first.posY + d[1]]));

		maps.SetCurrentRoom(first.posX + s[0], first.posY + s[1]);
		Assert.Same(map[first.posX + s[0], first.posY + s[1]], maps.GetCurrentRoom());
		Assert.Equal(new Vector2(s[0], s[1]), maps.GetDirection());
		// The gate firing again before the reload changes nothing.
		maps.SetCurrentRoom(first.posX + s[0], first.posY + s[1]);
		Assert.Equal(new Vector2(s[0], s[1]), maps.GetDirection());

		// A teleport or a reload of the slot has no entry direction.
		maps.TeleportRoom(first.posX, first.posY);
		Assert.Equal(Vector2.zero, maps.GetDirection());
		maps.SetCurrentRoom(first.posX + s[0], first.posY + s[1]);
		maps.SetSlot(1);
		Assert.Equal(Vector2.zero, maps.GetDirection());
		Assert.Same(maps.GetCurrentMapList()[first.posX, first.posY], maps.GetCurrentRoom());
	}

	[Fact]
	public void KillBossUnlocksItsSealAndCountsOnce()
	{
		MapList maps = Boot();
		maps.CreatMapList(1);
		maps.KillBoss(3);
		maps.KillBoss(3);
		Assert.Equal(new[] { 0, 0, 0, 1, 0 }, maps.GetSeal());
		Assert.Equal(1, maps.GetBossKilled());
		maps.KillBoss(0);
		Assert.Equal(2, maps.GetBossKilled());
	}

	[Fact]
	public void ResetSlotReturnsToTheSavedState()
	{
		MapList maps = Boot();
		maps.CreatMapList(1);
		Map[,] map = maps.GetCurrentMapList();
		Map next = map.Cast<Map>().First(m => m.MapID == 0);
		Map other = map.Cast<Map>().Last(m => m.MapID == 0);

		// Saved: the first room completed and the player in another room.
		maps.GetCurrentRoom().Completed = true;
		maps.TeleportRoom(next.posX, next.posY);
		maps.SaveMapInfo();

		// Unsaved: a room completed, a boss killed, a move.
		other.Completed = true;
		maps.KillBoss(1);
		maps.SetCurrentRoom(other.posX, other.posY);

		maps.ResetSlot();
		map = maps.GetCurrentMapList();
		Assert.True(map[12, 12].Completed);
		Assert.False(map[other.posX, other.posY].Completed);
		Assert.Same(map[next.posX, next.posY], maps.GetCurrentRoom());
		Assert.Equal(0, maps.GetBossKilled());
		Assert.Equal(Vector2.zero, maps.GetDirection());

		// The last-room flag is saved at once, so a death in the final waves keeps it.
		maps.LastRoomEntered();
		maps.ResetSlot();
		Assert.True(maps.IsLastRoomEntered());
	}

	[Fact]
	public void DataHolderOutlivesSceneLoadsAndTheTitlesCopyIsDropped()
	{
		MapList maps = Boot();
		maps.CreatMapList(1);
		SceneManager.LoadScene(0);
		Host.Step();
		// The title's own DataHolder is out of Find's way from the frame it is made.
		Assert.Same(maps, GameObject.Find("DataHolder").GetComponent<MapList>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MapList>(), m => m.gameObject.name == "DataHolder");
		Host.Step();
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MapList>());
		Assert.Equal(2, maps.GetCurrentRoom().MapID);
	}
}
