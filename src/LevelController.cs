/*
 * Holds a fixed table of fifteen story levels, built once in the constructor, together with the
 * mode and level the player has picked. CurrentLevel starts at the first entry and CurrentMode at
 * StoryMode until a caller sets them.
 */
using System.Collections.Generic;

namespace RALSALIO
{
	/// <summary>
	/// Holds the level table and what the player chose to play: the mode and the level.
	/// </summary>
	public class LevelController : Singleton<LevelController>
	{
		public ModeType CurrentMode { get; set; }
		public Level CurrentLevel { get; set; }
		public List<Level> LevelList { get; private set; }

		public LevelController()
		{
			// The list has to exist before the next line reads index 0 from it.
			LevelList = CreateLevelList();
			CurrentLevel = LevelList[0];
			CurrentMode = ModeType.StoryMode;
		}

		/// <summary>
		/// levelNo is the index in this list.
		/// </summary>
		private static List<Level> CreateLevelList()
		{
			// Each entry's levelNo equals its index, so LevelList[n] is level n. Time limits never
			// fall from one level to the next, running from 60 to 120 seconds.
			return new List<Level>()
			{
				new Level(0, "Box", 5, TerrainItemType.Box, 60f),
				new Level(1, "Tree", 5, TerrainItemType.Tree, 65f),
				new Level(2, "Trash Can", 6, TerrainItemType.TrashCan, 70f),
				new Level(3, "Hydrant", 4, TerrainItemType.Hydrant, 70f),
				new Level(4, "Mail Box", 6, TerrainItemType.MailBox, 75f),
				new Level(5, "Tire", 8, TerrainItemType.Tire, 80f),
				new Level(6, "Street Light", 5, TerrainItemType.StreetLight, 85f),
				new Level(7, "Sign Board", 6, TerrainItemType.SignBoard, 90f),
				new Level(8, "Billboard", 4, TerrainItemType.BillBoard, 90f),
				new Level(9, "Wood Fence", 8, TerrainItemType.WoodFence, 95f),
				new Level(10, "Garbage Can", 8, TerrainItemType.GarbageCan, 100f),
				new Level(11, "Container", 5, TerrainItemType.Container, 100f),
				new Level(12, "Power Pole", 6, TerrainItemType.PowerPole, 110f),
				new Level(13, "Road Barrier", 10, TerrainItemType.RoadBarrier, 115f),
				new Level(14, "Car", 3, TerrainItemType.Car, 120f),
			};
		}
	}
}
