/*
 * Fills the shared _mapLevelSettings table with the endless PvE levels, one entry per key of the
 * form "MapNN_ePvE", and gives each a MapName, a PrefabName and a Default GeneratorSettings. A
 * GeneratorSettings pairs a SettingsPool of TopologySetting entries, each a name and three numeric
 * arguments, with a SpawnGeneratorSettings that sets MaxAnomaliesCount and MaxTotemsCount.
 * Map04_ePvE and Map14_ePvE take the fields map04_ePvE_Default and map14_ePvE_Default as they
 * stand when the method runs, so those fields must already be assigned at that point. Keys and
 * maps are not one-to-one: Map07_ePvE and Map08_ePvE both use Map08 with different pools, and
 * Map10_ePvE reuses Map06 and its prefab with a pool that matches Map06_ePvE entry for entry.
 */
namespace PWD
{
	public static partial class SettingsStorage
	{
		// -----------------------------------
		// endless pve
		// -----------------------------------
		private static void InitializeEndlessPVESettings()
		{
			// | 1 2 3 | 
			// | X 4 5 |      
			// | X X 6 | 
			_mapLevelSettings["Map01_ePvE"] = new MapLevelSettings
			{
				MapName = "Map01",
				PrefabName = "Level01_pwd2",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_126_nobuild", 100, 1,2.01f), // mid 
						new TopologySetting("endless_143_nobuild", 100, 1,2.01f), // top 
						new TopologySetting("endless_451_nobuild", 100, 1,2.01f), // center
						new TopologySetting("endless_465_nobuild", 100, 1,2.01f), // bottom
						new TopologySetting("endless_562_nobuild", 100, 1,2.01f), // bottom-right

						new TopologySetting("endless_126_build", 150, 2,2.01f), // mid 
						new TopologySetting("endless_143_build", 150, 2,2.01f), // top 
						new TopologySetting("endless_451_build", 150, 2,2.01f), // center
						new TopologySetting("endless_465_build", 150, 2,2.01f), // bottom
						new TopologySetting("endless_562_build", 150, 2,2.01f), // bottom-right

						new TopologySetting("endless_freebuild",   300, 3,2.01f), // any lvl 3
						new TopologySetting("endless_freebuild_2", 200, 3,2.01f), // any lvl 3
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 3,
						MaxTotemsCount = 4
					}
				}
			};

			// |   1   2   3 |
			// |   4   5   6 |      
			// | C 7   8   9 | 
			_mapLevelSettings["Map02_ePvE"] = new MapLevelSettings
			{
				MapName = "Map02",
				PrefabName = "Level02_pwd2",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_562_freebuild", 100,1,1.01f),
						new TopologySetting("endless_562_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_562_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_563_freebuild", 100,1,1.01f),
						new TopologySetting("endless_563_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_563_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_564_freebuild", 100,1,1.01f),
						new TopologySetting("endless_564_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_564_nocontrol", 100,1,1.01f),

						new TopologySetting("endless_572_freebuild", 100,1,1.01f),
						new TopologySetting("endless_572_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_572_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_573_freebuild", 100,1,1.01f),
						new TopologySetting("endless_573_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_573_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_574_freebuild", 100,1,1.01f),
						new TopologySetting("endless_574_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_574_nocontrol", 100,1,1.01f),

						new TopologySetting("endless_582_freebuild", 100,1,1.01f),
						new TopologySetting("endless_582_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_582_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_583_freebuild", 100,1,1.01f),
						new TopologySetting("endless_583_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_583_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_584_freebuild", 100,1,1.01f),
						new TopologySetting("endless_584_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_584_nocontrol", 100,1,1.01f),

						new TopologySetting("endless_672_freebuild", 100,1,1.01f),
						new TopologySetting("endless_672_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_672_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_673_freebuild", 100,1,1.01f),
						new TopologySetting("endless_673_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_673_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_674_freebuild", 100,1,1.01f),
						new TopologySetting("endless_674_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_674_nocontrol", 100,1,1.01f),

						new TopologySetting("endless_682_freebuild", 100,1,1.01f),
						new TopologySetting("endless_682_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_682_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_683_freebuild", 100,1,1.01f),
						new TopologySetting("endless_683_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_683_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_684_freebuild", 100,1,1.01f),
						new TopologySetting("endless_684_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_684_nocontrol", 100,1,1.01f), 

						new TopologySetting("endless_782_freebuild", 100,1,1.01f),
						new TopologySetting("endless_782_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_782_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_783_freebuild", 100,1,1.01f),
						new TopologySetting("endless_783_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_783_nocontrol", 100,1,1.01f),
						new TopologySetting("endless_784_freebuild", 100,1,1.01f),
						new TopologySetting("endless_784_fullcontrol", 100,1,1.01f),
						new TopologySetting("endless_784_nocontrol", 100,1,1.01f),
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 4,
						MaxTotemsCount = 6
					}
				}
			};

			// | X T 9 | 
			// | 1 X T |      
			// | 3 4 2 | 
			_mapLevelSettings["Map03_ePvE"] = new MapLevelSettings
			{
				MapName = "Map03",
				PrefabName = "Level03_pwd2",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_123_build", 100,2,1.01f), // mid
						new TopologySetting("endless_123_nobuild", 100,1,1.01f), // mid

						new TopologySetting("endless_124_build", 100,2,1.01f), // top 
						new TopologySetting("endless_124_nobuild", 100,1,1.01f), // top 

						new TopologySetting("endless_134_build", 100,2,1.01f), // left
						new TopologySetting("endless_134_nobuild", 100,1,1.01f), // left 

						new TopologySetting("endless_234_build", 100,2,1.01f), // right
						new TopologySetting("endless_234_nobuild", 100,1,1.01f), // right

						new TopologySetting("endless_563_build", 100,2,1.01f), // bot
						new TopologySetting("endless_563_nobuild", 100,1,1.01f), // bot

						new TopologySetting("endless_564_build", 100,2,1.01f), // bot
						new TopologySetting("endless_564_nobuild", 100,1,1.01f), // bot
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 4,
						MaxTotemsCount = 6
					}
				}
			};

			// | T T X | 
			// | T C T |      
			// | X T T | 
			_mapLevelSettings["Map04_ePvE"] = new MapLevelSettings
			{
				MapName = "Map04",
				PrefabName = "Level04_pwd2",
				Default = map04_ePvE_Default
			};

			// | X 1 4 T |    
			// | X 2 5 T | 
			_mapLevelSettings["Map05_ePvE"] = new MapLevelSettings
			{
				MapName = "Map05",
				PrefabName = "Level05_pwd2",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_132_nobuild_L7-",100,1,1.01f),
						new TopologySetting("endless_132_nobuild_L8+",100,1,1.01f),
						new TopologySetting("endless_134_nobuild_L7-",100,1,1.01f),
						new TopologySetting("endless_134_nobuild_L8+",100,1,1.01f),
						new TopologySetting("endless_142_nobuild_L7-",100,1,1.01f),
						new TopologySetting("endless_142_nobuild_L8+",100,1,1.01f),
						new TopologySetting("endless_234_nobuild_L7-",100,1,1.01f),
						new TopologySetting("endless_234_nobuild_L8+",100,1,1.01f),

						new TopologySetting("endless_132_build_LR7-",65,2,1.01f),
						new TopologySetting("endless_132_build_LR8+",65,2,1.01f),
						new TopologySetting("endless_132_build_R8+",65,2,1.01f),
						new TopologySetting("endless_134_build_LR7-",65,2,1.01f),
						new TopologySetting("endless_134_build_LR8+",65,2,1.01f),
						new TopologySetting("endless_134_build_R8+",65,2,1.01f),
						new TopologySetting("endless_142_build_LR7-",65,2,1.01f),
						new TopologySetting("endless_142_build_LR8+",65,2,1.01f),
						new TopologySetting("endless_142_build_R8+",65,2,1.01f),
						new TopologySetting("endless_234_build_LR7-",65,2,1.01f),
						new TopologySetting("endless_234_build_LR8+",65,2,1.01f),
						new TopologySetting("endless_234_build_R8+",65,2,1.01f),
						new TopologySetting("endless_341_build_8+",200,2,1.01f),
						new TopologySetting("endless_342_build_8+",200,2,1.01f),

						new TopologySetting("endless_132_freebuild_R7-",135,3,1.01f),
						new TopologySetting("endless_134_freebuild_R7-",135,3,1.01f),
						new TopologySetting("endless_142_freebuild_R7-",135,3,1.01f),
						new TopologySetting("endless_234_freebuild_R7-",135,3,1.01f),

						new TopologySetting("endless_341_freebuild_7-",135,3,1.01f),
						new TopologySetting("endless_342_freebuild_7-",135,3,1.01f),
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 4,
						MaxTotemsCount = 6
					}
				}
			};

			// | X T 9 |    
			// | 1 X 2 | 
			_mapLevelSettings["Map06_ePvE"] = new MapLevelSettings
			{
				MapName = "Map06",
				PrefabName = "Level06_pwd2_mdl",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_124_nobuild_1",65,1,1.01f),
						new TopologySetting("endless_124_nobuild_2",65,1,1.01f),
						new TopologySetting("endless_124_nobuild_3",65,1,1.01f),

						new TopologySetting("endless_135_nobuild_1",65,1,1.01f),
						new TopologySetting("endless_135_nobuild_2",65,1,1.01f),
						new TopologySetting("endless_135_nobuild_3",65,1,1.01f),

						new TopologySetting("endless_235_nobuild_1",40,1,1.01f),
						new TopologySetting("endless_235_nobuild_2",40,1,1.01f),
						new TopologySetting("endless_235_nobuild_3",40,1,1.01f),
						new TopologySetting("endless_235_nobuild_4",40,1,1.01f),
						new TopologySetting("endless_235_nobuild_5",40,1,1.01f),


						new TopologySetting("endless_253_nobuild_1",50,1,2.01f),
						new TopologySetting("endless_253_nobuild_2",50,1,2.01f),
						new TopologySetting("endless_253_nobuild_3",50,1,2.01f),
						new TopologySetting("endless_253_nobuild_4",50,1,2.01f),

						new TopologySetting("endless_451_nobuild_1",40,1,1.01f),
						new TopologySetting("endless_451_nobuild_2",40,1,1.01f),
						new TopologySetting("endless_451_nobuild_3",40,1,1.01f),
						new TopologySetting("endless_451_nobuild_4",40,1,1.01f),
						new TopologySetting("endless_451_nobuild_5",40,1,1.01f),

						new TopologySetting("endless_452_nobuild_1",40,1,1.01f),
						new TopologySetting("endless_452_nobuild_2",40,1,1.01f),
						new TopologySetting("endless_452_nobuild_3",40,1,1.01f),
						new TopologySetting("endless_452_nobuild_4",40,1,1.01f),
						new TopologySetting("endless_452_nobuild_5",40,1,1.01f),

						new TopologySetting("endless_124_build_1",100,2,1.01f),
						new TopologySetting("endless_124_build_2",100,2,1.01f),
						new TopologySetting("endless_124_build_3",100,2,1.01f),

						new TopologySetting("endless_135_build_1",100,2,1.01f),
						new TopologySetting("endless_135_build_2",100,2,1.01f),
						new TopologySetting("endless_135_build_3",100,2,1.01f),

						new TopologySetting("endless_235_build_1",75,2,1.01f),
						new TopologySetting("endless_235_build_2",75,2,1.01f),
						new TopologySetting("endless_235_build_3",75,2,1.01f),
						new TopologySetting("endless_235_build_4",75,2,1.01f),

						new TopologySetting("endless_253_build_1",150,2,2.01f),
						new TopologySetting("endless_253_build_3",75,2,2.01f),
						new TopologySetting("endless_253_build_4",75,2,2.01f),

						new TopologySetting("endless_451_452_build_1",240,2,1.01f),
						new TopologySetting("endless_451_452_build_2",240,2,1.01f),
						new TopologySetting("endless_451_build_5",60,2,1.01f),
						new TopologySetting("endless_451_build_5",60,2,1.01f),

						new TopologySetting("endless_freebuild",1200,3,1.01f),
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 3,
						MaxTotemsCount = 4
					}
				}
			};


			//                  |  SIDE  |   FORWARD |   BACK  |                          
			//                  |------------------------------|
			// |SIDE|      SL   |   1_1  |    1_0    |   0_1   |
			// |----|      Sm   |   1_2  |    1_3    |   0_2   |
			// |FORW|      Fl   |   2_1  |    2_2    |   0_3   |
			// |----|      Fr   |        |    2_3    |         |
			// |BACK|      S    |   3_1  |    3_2    |   3_3   |
			_mapLevelSettings["Map07_ePvE"] = new MapLevelSettings
			{
				MapName = "Map08",
				PrefabName = "Level08_pwd2",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_1_SS_0_F",100,1,1.01f),
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 4,
						MaxTotemsCount = 6
					}
				}
			};

			//                  |  SIDE  |   FORWARD |   BACK  |                          
			//                  |------------------------------|
			// |SIDE|      SL   |   1_1  |    1_0    |   0_1   |
			// |----|      Sm   |   1_2  |    1_3    |   0_2   |
			// |FORW|      Fl   |   2_1  |    2_2    |   0_3   |
			// |----|      Fr   |        |    2_3    |         |
			// |BACK|      S    |   3_1  |    3_2    |   3_3   |
			_mapLevelSettings["Map08_ePvE"] = new MapLevelSettings
			{
				MapName = "Map08",
				PrefabName = "Level08_pwd2",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_1_SS_0_F",265,1,1.01f),
						new TopologySetting("endless_2_SS_F_0",100,2,1.01f),
						new TopologySetting("endless_2_0_SS_F",100,2,1.01f),
						new TopologySetting("endless_2_Fr_Sl_Slm",100,2,1.01f),
						new TopologySetting("endless_2_S_Smr_Fl",100,2,1.01f),
						new TopologySetting("endless_3_0_0_SSF",90,3,3.01f),
						new TopologySetting("endless_3_Slm_Fr_Sl",90,3,3.01f),
						new TopologySetting("endless_3_Smr_Fl_Sl",90,3,3.01f),
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 6,
						MaxTotemsCount = 12
					}
				}
			};

			// Map09 has an eleven-entry pool with the same second argument, 100, on every entry,
			// so the names and third arguments are all that set its entries apart. The third
			// argument follows the name: 1 for the four "nobuild" entries, 2 for the four "build"
			// entries and 3 for the three "freebuild" entries. Map02 shows this does not hold
			// across the file, because its "freebuild" entries use 1. The spawn caps of 3
			// anomalies and 4 totems match those of Map01, Map06 and Map10.
			_mapLevelSettings["Map09_ePvE"] = new MapLevelSettings
			{
				MapName = "Map09",
				PrefabName = "Level09_pwd2",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_132_nobuild_a",100,1,1.01f), 
						new TopologySetting("endless_134_nobuild_a",100,1,1.01f), 

						new TopologySetting("endless_134_build_a",100,2,1.01f), 

						new TopologySetting("endless_freebuild",100,3,1.01f), 
						new TopologySetting("endless_freebuild_nocenter",100,3,1.01f), 

						new TopologySetting("endless_342_nobuild_a",100,1,1.01f), 
						new TopologySetting("endless_342_nobuild_b",100,1,1.01f), 
						new TopologySetting("endless_342_nobuild_c",100,1,1.01f),
						
						new TopologySetting("endless_342_build_a", 100, 2,1.01f), 
						new TopologySetting("endless_342_build_b", 100, 2,1.01f), 
						new TopologySetting("endless_342_build_c", 100, 2,1.01f)
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 3,
						MaxTotemsCount = 4
					}
				}
			};

			// | X T C |   
			// | X T 9 |    
			// | 1 X 2 | 
			_mapLevelSettings["Map10_ePvE"] = new MapLevelSettings
			{
				MapName = "Map06",
				PrefabName = "Level06_pwd2_mdl",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_124_nobuild_1",65,1,1.01f),
						new TopologySetting("endless_124_nobuild_2",65,1,1.01f),
						new TopologySetting("endless_124_nobuild_3",65,1,1.01f),

						new TopologySetting("endless_135_nobuild_1",65,1,1.01f),
						new TopologySetting("endless_135_nobuild_2",65,1,1.01f),
						new TopologySetting("endless_135_nobuild_3",65,1,1.01f),

						new TopologySetting("endless_235_nobuild_1",40,1,1.01f),
						new TopologySetting("endless_235_nobuild_2",40,1,1.01f),
						new TopologySetting("endless_235_nobuild_3",40,1,1.01f),
						new TopologySetting("endless_235_nobuild_4",40,1,1.01f),
						new TopologySetting("endless_235_nobuild_5",40,1,1.01f),


						new TopologySetting("endless_253_nobuild_1",50,1,2.01f),
						new TopologySetting("endless_253_nobuild_2",50,1,2.01f),
						new TopologySetting("endless_253_nobuild_3",50,1,2.01f),
						new TopologySetting("endless_253_nobuild_4",50,1,2.01f),

						new TopologySetting("endless_451_nobuild_1",40,1,1.01f),
						new TopologySetting("endless_451_nobuild_2",40,1,1.01f),
						new TopologySetting("endless_451_nobuild_3",40,1,1.01f),
						new TopologySetting("endless_451_nobuild_4",40,1,1.01f),
						new TopologySetting("endless_451_nobuild_5",40,1,1.01f),

						new TopologySetting("endless_452_nobuild_1",40,1,1.01f),
						new TopologySetting("endless_452_nobuild_2",40,1,1.01f),
						new TopologySetting("endless_452_nobuild_3",40,1,1.01f),
						new TopologySetting("endless_452_nobuild_4",40,1,1.01f),
						new TopologySetting("endless_452_nobuild_5",40,1,1.01f),

						new TopologySetting("endless_124_build_1",100,2,1.01f),
						new TopologySetting("endless_124_build_2",100,2,1.01f),
						new TopologySetting("endless_124_build_3",100,2,1.01f),

						new TopologySetting("endless_135_build_1",100,2,1.01f),
						new TopologySetting("endless_135_build_2",100,2,1.01f),
						new TopologySetting("endless_135_build_3",100,2,1.01f),

						new TopologySetting("endless_235_build_1",75,2,1.01f),
						new TopologySetting("endless_235_build_2",75,2,1.01f),
						new TopologySetting("endless_235_build_3",75,2,1.01f),
						new TopologySetting("endless_235_build_4",75,2,1.01f),

						new TopologySetting("endless_253_build_1",150,2,2.01f),
						new TopologySetting("endless_253_build_3",75,2,2.01f),
						new TopologySetting("endless_253_build_4",75,2,2.01f),

						new TopologySetting("endless_451_452_build_1",240,2,1.01f),
						new TopologySetting("endless_451_452_build_2",240,2,1.01f),
						new TopologySetting("endless_451_build_5",60,2,1.01f),
						new TopologySetting("endless_451_build_5",60,2,1.01f),

						new TopologySetting("endless_freebuild",1200,3,1.01f),
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 3,
						MaxTotemsCount = 4
					}
				}
			};

			// | X X X X |
			// | X 1 4 T |    
			// | X X 2 T | 
			_mapLevelSettings["Map11_ePvE"] = new MapLevelSettings
			{
				MapName = "Map11New",
				PrefabName = "Level11_pwd2",
				Default = new GeneratorSettings
				{
					SettingsPool = new[]
					{
						new TopologySetting("endless_123_nobuild_r143",150,1,1.01f),
						new TopologySetting("endless_123_nobuild_l14",50,1,1.01f),
						new TopologySetting("endless_123_nobuild_l34",50,1,1.01f),
						new TopologySetting("endless_123_nobuild_c",50,1,1.01f),

						new TopologySetting("endless_123_build_r143",250,2,1.01f),
						new TopologySetting("endless_123_build_l14",100,2,1.01f),
						new TopologySetting("endless_123_build_l34",100,2,1.01f),

						new TopologySetting("endless_123_freebuild_r143",50,3,1.01f),
						new TopologySetting("endless_123_freebuild_ll14",50,3,1.01f),
						new TopologySetting("endless_123_freebuild_r234",50,3,1.01f),
						new TopologySetting("endless_123_freebuild_l23",50,3,1.01f),
						new TopologySetting("endless_123_freebuild_n12",200,3,1.01f),

						new TopologySetting("endless_124_nobuild_r234",150,1,1.01f),
						new TopologySetting("endless_124_nobuild_l32",50,1,1.01f),
						new TopologySetting("endless_124_nobuild_l34",50,1,1.01f),
						new TopologySetting("endless_124_nobuild_c",50,1,1.01f),

						new TopologySetting("endless_124_build_r234",250,2,1.01f),
						new TopologySetting("endless_124_build_l23",100,2,1.01f),
						new TopologySetting("endless_124_build_l34",100,2,1.01f),

						new TopologySetting("endless_124_freebuild_r234",50,3,1.01f),
						new TopologySetting("endless_124_freebuild_ll14",50,3,1.01f),
						new TopologySetting("endless_124_freebuild_r143",50,3,1.01f),
						new TopologySetting("endless_124_freebuild_l14",50,3,1.01f),
						new TopologySetting("endless_124_freebuild_n12",200,3,1.01f),

						new TopologySetting("endless_142_nobuild_r234",150,1,1.01f),
						new TopologySetting("endless_142_nobuild_l23",50,1,1.01f),
						new TopologySetting("endless_142_nobuild_l34",50,1,1.01f),
						new TopologySetting("endless_142_nobuild_c",50,1,1.01f),

						new TopologySetting("endless_142_build_r234",250,2,1.01f),
						new TopologySetting("endless_142_build_l23",100,2,1.01f),
						new TopologySetting("endless_142_build_l34",100,2,1.01f),

						new TopologySetting("endless_142_freebuild_r234",50,3,1.01f),
						new TopologySetting("endless_142_freebuild_ll12",50,3,1.01f),
						new TopologySetting("endless_142_freebuild_r123",50,3,1.01f),
						new TopologySetting("endless_142_freebuild_l12",50,3,1.01f),
						new TopologySetting("endless_142_freebuild_n14",200,3,1.01f),

						new TopologySetting("endless_143_nobuild_r123",150,1,1.01f),
						new TopologySetting("endless_143_nobuild_l12",50,1,1.01f),
						new TopologySetting("endless_143_nobuild_l23",50,1,1.01f),
						new TopologySetting("endless_143_nobuild_c",50,1,1.01f),

						new TopologySetting("endless_143_build_r123",250,2,1.01f),
						new TopologySetting("endless_143_build_l12",100,2,1.01f),
						new TopologySetting("endless_143_build_l23",100,2,1.01f),

						new TopologySetting("endless_143_freebuild_r123",50,3,1.01f),
						new TopologySetting("endless_143_freebuild_ll12",50,3,1.01f),
						new TopologySetting("endless_143_freebuild_r234",50,3,1.01f),
						new TopologySetting("endless_143_freebuild_l34",50,3,1.01f),
						new TopologySetting("endless_143_freebuild_n14",200,3,1.01f),

						new TopologySetting("endless_132_nobuild_r143",150,1,1.01f),
						new TopologySetting("endless_132_nobuild_l14",75,1,1.01f),
						new TopologySetting("endless_132_nobuild_l34",75,1,1.01f),

						new TopologySetting("endless_132_build_r143",300,2,1.01f),
						new TopologySetting("endless_132_build_l14",75,2,1.01f),
						new TopologySetting("endless_132_build_l34",75,2,1.01f),

						new TopologySetting("endless_132_freebuild_r143",200,3,1.01f),
						new TopologySetting("endless_132_freebuild_l14",50,3,1.01f),
						new TopologySetting("endless_132_freebuild_l34",50,3,1.01f),

						new TopologySetting("endless_243_nobuild_r214",150,1,1.01f),
						new TopologySetting("endless_243_nobuild_l12",75,1,1.01f),
						new TopologySetting("endless_243_nobuild_l14",75,1,1.01f),

						new TopologySetting("endless_243_build_r214",300,2,1.01f),
						new TopologySetting("endless_243_build_l12",75,2,1.01f),
						new TopologySetting("endless_243_build_l14",75,2,1.01f),

						new TopologySetting("endless_243_freebuild_r214",200,3,1.01f),
						new TopologySetting("endless_243_freebuild_l12",50,3,1.01f),
						new TopologySetting("endless_243_freebuild_l14",50,3,1.01f),
					},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 5,
						MaxTotemsCount = 8
					}
				}
			};


			// | T X X |
			// | T X C |    
			// | T T T | 
			_mapLevelSettings["Map14_ePvE"] = new MapLevelSettings
			{
				MapName = "Map14",
				PrefabName = "Level14_pwd2",
				Default = map14_ePvE_Default
			};
		}
	}
}
