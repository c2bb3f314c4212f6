using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules the match rests on, through TheGame's own coroutines (DivideChances, CalculateTheResult and the FinishPattern it
    /// runs) on two teams made in place (the master tables read from data/, no server).
    /// </summary>
    public class MatchRuleTests : System.IDisposable
    {
        public MatchRuleTests()
        {
            // The loop and the flag are static, so they are reset here and in Dispose to give each
            // test a clean start.
            EngineLoop.Reset();
            DataBase.DataDefine.IsUseLocal = true;
            // the tables the match reads, each row set up as the game's loading does once all are read (GameTotalDataManager)
            foreach (MatchConstantData data in DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.AllData) data.AfterSetup();
            foreach (TeamTacticsData data in DataBase.ManagerBase<TeamTacticsDataManager, TeamTacticsData>.AllData) data.AfterSetup();
            foreach (FormationData data in DataBase.ManagerBase<FormationDataManager, FormationData>.AllData) data.AfterSetup();
            Formation.GetFormationData();
            // GameResult's scores are static and would add up across halves.
            GameResult.ResetThemAll();
        }

        public void Dispose()
        {
            DataBase.DataDefine.IsUseLocal = false;
            EngineLoop.Reset();
        }

        // Ten field players (with their defensive post, as TeamManager makes them) and a keeper, every parameter at power;
        // the roles as the formation's team tactics give them.
        static Team MakeTeam(string name, int power)
        {
            Team team = new GameObject(name).AddComponent<Team>();
            for (int i = 0; i < 10; i++)
            {
                FieldPlayer p = new GameObject(name + " " + i).AddComponent<FieldPlayer>();
                p.Control = p.Defense = p.Speed = p.Agility = p.Assist = p.Header = p.ShotPower = p.Toughness = p.Stamina = power;
                // The Defender component is the player's defensive post.
                p.gameObject.AddComponent<Defender>();
                team.fieldPlayers[i] = p.gameObject;
            }
            GoalKeeper keeper = new GameObject(name + " keeper").AddComponent<GoalKeeper>();
            // Only the keeper's Defense follows power.
            keeper.Defense = power;
            team.goalKeeper = keeper.gameObject;
            team.SelectedFormationID = 0;
            // Roles come from formation 0's tactics, the same formation whose pattern weights are
            // read below.
            team.DefineTheRole(0);
            return team;
        }

        static TheGame MakeGame(int playerPower, int opponentPower)
        {
            TheGame game = new GameObject("TheGame").AddComponent<TheGame>();
            game.playerTeam = MakeTeam("Player Team", playerPower);
            game.opposingTeam = MakeTeam("Opposing Team", opponentPower);
            NewChances(game);
            return game;
        }

        // Each half's chances are new FinishPattern objects, as StartTheGameCallback instantiates them.
        static void NewChances(TheGame game)
        {
            for (int i = 0; i < game.Chances.Length; i++)
            {
                game.Chances[i] = new GameObject("Chance " + i).AddComponent<FinishPattern>();
                game.Chances[i].playerTeam = game.playerTeam;
                game.Chances[i].opposingTeam = game.opposingTeam;
            }
        }

        // Runs one of TheGame's private coroutines to its end.
        static void Run(TheGame game, string coroutine, params object[] args)
        {
            // GetMethod finds the private coroutine by name, so a renamed one gives null and the
            // Invoke throws. The 30 steps of EngineLoop.Run are all the coroutine gets to finish.
            var routine = (IEnumerator)typeof(TheGame).GetMethod(coroutine, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, args);
            game.StartCoroutine(routine);
            EngineLoop.Run(30);
        }

        // The first half of a match between these teams, decided as StartTheGameCallback does: DivideChances, then each chance.
        static TheGame PlayTheFirstHalf(TheGame game)
        {
            // Scores are reset and chances made new each half, so nothing from the half before is
            // counted.
            GameResult.ResetThemAll();
            NewChances(game);
            Run(game, "DivideChances");
            for (int i = 0; i < game.Chances.Length; i++)
            {
                Run(game, "CalculateTheResult", i);
            }
            return game;
        }

        // DivideChances: a much stronger player team (possession above POSSESSION_LEVEL_7, every duel won) takes all five chances
        // (LEVEL_7_MAX_CHANCES_HALF); a much weaker one keeps its one chance (LEVEL_1's two less one is within MAX_DIFF_IN_CHANCE_TIMES_HALF).
        [Fact]
        public void ChancesGoToTheTeamsByPossessionAndThePhaseDuels()
        {
            TheGame strong = MakeGame(100, 10);
            Run(strong, "DivideChances");
            Assert.All(strong.Chances, c => Assert.Same(strong.playerTeam, c.team));
            Assert.All(strong.Chances, c => Assert.Same(strong.opposingTeam.goalKeeper, c.TheGoalKeeper));

            TheGame weak = MakeGame(10, 100);
            Run(weak, "DivideChances");
            // 1 + 4 accounts for all five chances.
            Assert.Equal(1, weak.Chances.Count(c => c.team == weak.playerTeam));
            Assert.Equal(4, weak.Chances.Count(c => c.team == weak.opposingTeam && c.TheGoalKeeper == weak.playerTeam.goalKeeper));
        }

        // CalculateTheResult over forty halves: chance i happens at Random.Range(9i, 9i + 9), so every minute of its slice and no
        // other (Unity's int Range takes min, never max); the pattern is one weighted pick from the formation's finishPattarnPriority
        // (Random.Range(0, total)), so never a pattern the formation weighs 0, and the first pattern can come.
        [Fact]
        public void EachChanceHappensInItsSliceWithAPatternTheFormationWeighs()
        {
            TheGame game = MakeGame(50, 50);
            var offsets = new System.Collections.Generic.HashSet<int>();
            var patterns = new System.Collections.Generic.HashSet<int>();
            for (int half = 0; half < 40; half++)
            {
                PlayTheFirstHalf(game);
                for (int i = 0; i < game.Chances.Length; i++)
                {
                    // whenItHappend − 9i is the minute within chance i's slice, from 0 to 8. For
                    // example, chance 2 at minute 21 gives 3.
                    offsets.Add(game.Chances[i].whenItHappend - 9 * i);
                    patterns.Add(game.Chances[i].FinishPatternID);
                }
            }
            // All nine offsets, 0 through 8, must come up over the forty halves, and none outside
            // them.
            Assert.Equal(Enumerable.Range(0, 9), offsets.OrderBy(o => o));
            int[] weights = Formation.finishPattarnPriority[0];
            // (ids past the table are the set pieces and cut-ins a pattern turns into: fouls' free kicks, CutInDribble)
            Assert.All(patterns.Where(id => id < weights.Length), id => Assert.True(weights[id] > 0, "pattern " + id + " weighs 0"));
            // The first pattern must come up at least once, so the weighted draw reaches index 0.
            Assert.Contains(0, patterns);
        }

        // Each goal of the simulation is counted once: the score GameResult keeps (Goal()) and its scorer list equal the chances whose
        // result is a goal (a foul's penalty kick scored included), the goals the cut scenes count one by one.
        [Fact]
        public void EachGoalIsCountedOnce()
        {
            TheGame game = MakeGame(55, 50);
            int goals = 0;
            for (int half = 0; half < 10; half++)
            {
                PlayTheFirstHalf(game);
                System.Func<Team, int> scored = team => game.Chances.Count(c => c.team == team
                    && (c.LevelOfSuccess == FinishPattern.Result.Goaled || (c.LevelOfSuccess == FinishPattern.Result.Fauled && c.result_PK == FinishPattern.Result.Goaled)));
                Assert.Equal(scored(game.playerTeam), GameResult.playerTeamScore);
                Assert.Equal(scored(game.opposingTeam), GameResult.opposingTeamScore);
                Assert.Equal(GameResult.playerTeamScore, GameResult.playerTeamsScoreresList.Count);
                Assert.Equal(GameResult.opposingTeamScore, GameResult.opposingTeamsScoreresList.Count);
                goals += GameResult.playerTeamScore + GameResult.opposingTeamScore;
            }
            // At least one goal must be scored, so the equalities above are not all 0 against 0.
            Assert.True(goals > 0);
        }
    }
}
