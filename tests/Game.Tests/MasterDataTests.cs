/*
 * Checks the master-data managers: reading tables from data/ while DataDefine.IsUseLocal is on,
 * parsing CSV rows by their first-column mark, refusing a repeated id, the save/reset/load round
 * trip, and that every text key the code in src/ reads exists as a row. The managers are static
 * singletons, so each test sets up the rows it asserts on.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DataBase;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class MasterDataTests
    {
        /// <summary>
        /// The first column marks each row. Here only the first "9" row is the header, rows "1" and
        /// "3" become data, and rows "2" and "0" are dropped, so the ids come out as "1","3". Row
        /// 3's empty speed cell reads as 0.
        /// </summary>
        const string PositionBonus =
            "0,comment row\n" +
            "9,position_id,description,kick,speed\n" +
            "9,not,a,second,header\n" +
            "1,1,forward,1.5,0.25\n" +
            "2,2,iphone only,9,9\n" +
            "3,3,android,2.75,\n" +
            "0,4,commented out,9,9\n";

        // The game's start: tables load from data/ through LocalSetup, rows cross-reference once all exist.
        [Fact]
        public void TablesLoadFromDataAndAnswerTheGamesLookups()
        {
            // The flag is cleared in finally so that a failed assert does not leave later tests
            // reading local files.
            DataDefine.IsUseLocal = true;
            try
            {
                Assert.Equal("3", GameConstantDataManager.GetConstantData("MAX_TRADE_RATE").value);
                Assert.Equal(4, HometownDataManager.Count);
                Assert.Equal(2, BlockDataManager.Count);
                Assert.Equal(new[] { 38, 39 }, HometownDataManager.MakeList(13).Select(h => h.id).ToArray());
                Assert.Equal("アップデート", TextDataManager.Change("C_NETWORK_BUTTON_UPDATE_VERSION"));
                Assert.Equal("NO_SUCH_KEY", TextDataManager.Change("NO_SUCH_KEY"));
                // Turned off before SetupAll so that the areas table comes from the CSV text
                // passed in, with version 2 from the dictionary.
                DataDefine.IsUseLocal = false;

                GameTotalDataManager.Instance.SetupAll(
                    new System.Collections.Generic.Dictionary<string, int> { { "areas", 2 } },
                    new System.Collections.Generic.Dictionary<string, string> { { "areas", "9,id,region_id,block_id,name\n1,13,1,2,東京都\n" } });
                Assert.Equal(2, AreaDataManager.Instance.MasterVersion);
                // Hometown 38 still resolves its block after SetupAll, which links rows across
                // tables once all of them exist.
                Assert.Equal("近畿", HometownDataManager.Get(38).blockData.name);
                // CheckUpdateAll reports an update only when a given version differs from the
                // stored one: 2 against 2 is false, 3 against 2 is true.
                Assert.False(GameTotalDataManager.Instance.CheckUpdateAll(new System.Collections.Generic.Dictionary<string, int> { { "areas", 2 } }));
                Assert.True(GameTotalDataManager.Instance.CheckUpdateAll(new System.Collections.Generic.Dictionary<string, int> { { "areas", 3 } }));
            }
            finally
            {
                DataDefine.IsUseLocal = false;
            }
        }

        [Fact]
        public void RowMarksHeaderEnumAndFloatColumns()
        {
            var manager = PositionBonusDataManager.Instance;
            Assert.True(manager.Setup(PositionBonus, 7));
            Assert.Equal(new[] { "1", "3" }, PositionBonusDataManager.AllIdnt.ToArray());
            Assert.Equal(1.5f, PositionBonusDataManager.Get(1).kick);
            Assert.Equal(0.25f, PositionBonusDataManager.Get(1).speed);
            Assert.Equal(0f, PositionBonusDataManager.Get(3).speed);
            Assert.Equal(7, manager.MasterVersion);

            // The enum column is parsed from the lowercase text "kind" into Region.Kind.
            Assert.True(BlockDataManager.Instance.Setup("9,id,region_id,name\n1,5,2,kind\n", 1));
            Assert.Equal(Region.Kind, BlockDataManager.Get(5).region_id);
        }

        [Fact]
        public void RepeatedIdIsRefusedAndKeepsTheOldRows()
        {
            var manager = PositionBonusDataManager.Instance;
            Assert.True(manager.Setup(PositionBonus, 1));
            // Id 1 appears twice, so Setup fails; version 1 and the two earlier rows stay.
            Assert.False(manager.Setup("9,position_id,kick\n1,1,1\n1,1,2\n", 2));
            Assert.Equal(1, manager.MasterVersion);
            Assert.Equal(2, PositionBonusDataManager.Count);
        }

        [Fact]
        public void SaveResetLoadGivesTheSameRowsBack()
        {
            var manager = PositionBonusDataManager.Instance;
            Assert.True(manager.Setup(PositionBonus, 5));
            manager.Save();
            manager.Reset();
            Assert.True(manager.Load());
            Assert.Equal(5, manager.MasterVersion);
            Assert.Equal(new[] { "1", "3" }, PositionBonusDataManager.AllIdnt.ToArray());
            Assert.Equal("android", PositionBonusDataManager.Get(3).description);
            Assert.Equal(2.75f, PositionBonusDataManager.Get(3).kick);
            // Once the saved file is deleted, Load has nothing to read and returns false.
            manager.DeleteFile();
            Assert.False(manager.Load());
        }

        // Every key src/ hands TextDataManager.Change is a row of text_resources; a "C_" key kept elsewhere
        // (a constant or variable for it) may be a row of legend_text_resources, which LegendTextDataManager
        // reads; a key ending in "_" is a prefix its caller completes.
        [Fact]
        public void EveryTextKeyTheCodeReadsIsARow()
        {
            // Takes column two (the key) of each row marked "1" in the named master CSV.
            System.Func<string, string[]> keys = t => File.ReadLines(Path.Combine(PlayerRun.DataDirectory, "master", t + ".csv"))
                .Select(l => l.Split(',')).Where(c => c[0] == "1").Select(c => c[1]).ToArray();
            string[] text = keys("text_resources"), all = text.Concat(keys("legend_text_resources")).ToArray();
            // Group 1 is a literal passed to TextDataManager.Change (not LegendTextDataManager)
            // and must be in text_resources. Group 2 is any quoted "C_" key and may be in either
            // table.
            var read = new Regex("(?<!Legend)TextDataManager\\.Change\\(\\s*\"([^\"]+)\"|\"(C_[A-Z0-9_]+)\"");
            var missing = Directory.EnumerateFiles(Path.Combine(PlayerRun.DataDirectory, "..", "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => read.Matches(File.ReadAllText(f)))
                .Select(m => m.Groups[1].Success ? (key: m.Groups[1].Value, rows: text) : (key: m.Groups[2].Value, rows: all))
                .Where(k => !k.rows.Any(row => k.key.EndsWith("_") ? row.StartsWith(k.key) : row == k.key))
                .Select(k => k.key).Distinct().ToList();
            Assert.Empty(missing);
        }
    }
}
