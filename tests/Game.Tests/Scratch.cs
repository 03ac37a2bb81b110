using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ScratchTests
{
	readonly ITestOutputHelper output;
	public ScratchTests(ITestOutputHelper o) { output = o; }
	[Fact]
	public void Scratch()
	{
		Play.Start(0);
		Play.NewGame(1);
		World.Press("PrepareUI", "SkipFirstRoom");
		Host.Run(2f);
		World.Press("PrepareUI", "SelectLufa");
		Play.Go();
		Host.Run(2f);
		output.WriteLine("hero " + GameObject.Find("Character").transform.position);
		foreach (OpenGate g in Object.FindObjectsOfType<OpenGate>())
			output.WriteLine(g.name + " " + g.transform.position + " open " + g.passage.activeSelf + " dir " + g.dirx + "," + g.diry);
		MapList maps = GameObject.Find("DataHolder").GetComponent<MapList>();
		Map cur = maps.GetCurrentRoom();
		output.WriteLine("cur " + cur.posX + "," + cur.posY + " id " + cur.MapID);
		foreach (Map m in maps.GetCurrentMapList().Cast<Map>().Where(m => m != null && System.Math.Abs(m.posX - cur.posX) + System.Math.Abs(m.posY - cur.posY) == 1))
			output.WriteLine("next " + m.posX + "," + m.posY + " id " + m.MapID + " size " + (m.MType == null ? -1 : m.MType.Size) + " foe " + (m.REnemys == null ? -1 : m.REnemys.Type) + " tombs " + (m.TStones == null ? -1 : m.TStones.Count) + " traps " + (m.Traps == null ? -1 : m.Traps.Count));
	}
}
