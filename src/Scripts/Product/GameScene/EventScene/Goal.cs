/*
 * A CutScene subclass that sets up the goal scene on Start: it settles who counts as the shooter,
 * fills the attacker list, picks the keeper of the team in team, positions everyone and writes the
 * scores. Three shooter rules run in order, so the later one wins: a cut-in shot goal from pattern
 * 4 or 5 swaps shooter and last passer, a PK shooter replaces it, and a second free kicker
 * replaces it again. SelectMembers then builds six attacker slots around that shooter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Goal : CutScene
{
	public Label playerTeamScore;
	public Label opposingTeamScore;
	public Label shootPlayerName;

	private IEnumerator Start()
	{
		bool isCutInShot = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.CutInShot, theResult.lastPasserUsedSkill);
		if (theResult.FinishPatternID == 4 || theResult.FinishPatternID == 5)
		{
			// 4:早出しクロスからのゴール
			// 5:早出しパスからのゴール

			if (theResult.LevelOfSuccess == FinishPattern.Result.Goaled &&
				isCutInShot == true)
			{
				// カットインシュートのゴール時はシューターが一つ前のパサになる
				shooter = theResult.lastPasser;
				// Both are read from theResult rather than from each other, so the swap needs no
				// temporary.
				lastPasser = theResult.shooter;
			}
		}

		// PKでゴール時はラストパサーとシューターが別になる
		if (shooter_PK != null)
		{
			shooter = shooter_PK;
		}

		if (secondFreeKickersShot)
		{
			shooter = secondFreeKicker;
		}

		yield return StartCoroutine(SelectMembers());

		if (isDebug == false)
		{
			if (team == opposingTeam)
			{
				theKeeper = opposingTeam.goalKeeper;
			}
			else
			{
				theKeeper = playerTeam.goalKeeper;
			}
		}

		// シュートキーパーが同じ場合はキーパーを非表示
		if (shooter != null && shooter.Equals(theKeeper))
		{
			theKeeper = null;
		}

		Positioning(false);


		// スコア
		playerTeamScore.Text = GameResult.playerTeamScoreInCutScenes.ToString();
		opposingTeamScore.Text = GameResult.opposingTeamScoreInCutScenes.ToString();
	}

	// ゴールシーンでフィーチャーされるメンバー ⑪+⑥ 名

	private IEnumerator SelectDefenders()
	{
		if (isDebug == false)
		{
			existingDefenders = new GameObject[5];
			existingDefenders[0] = initiatorOpponent;
			existingDefenders[1] = lastPasserOpponent;
			existingDefenders[2] = shooterOpponent;

			otherDefenderA = SelectDefender(20);
			if (otherDefenderA == null)
			{
				otherDefenderA = SelectRandomDefender();
			}

			existingDefenders[3] = otherDefenderA;

			otherDefenderB = SelectDefender(20);
			if (otherDefenderB == null)
			{
				otherDefenderB = SelectRandomDefender();
			}

			existingDefenders[4] = otherDefenderB;

			otherDefenderC = SelectDefender(20);
			if (otherDefenderC == null)
			{
				otherDefenderC = SelectRandomDefender();
			}
		}

		yield return true;
	}

	private IEnumerator SelectMembers()
	{
		if (isDebug == false)
		{
			existingAttackers = new GameObject[6];
			existingAttackers[0] = shooter;

			shootPlayerName.text = string.Format("{0}", shooter.name);

			// lastPasser and initiator are used only when set and not the shooter, so the shooter
			// is not repeated here; otherwise SelectAttacker chooses, with a random fallback.
			if (lastPasser != null && lastPasser != shooter)
			{
				otherAttackerA = lastPasser;
			}
			else
			{
				otherAttackerA = SelectAttacker(3);
				if (otherAttackerA == null)
				{
					otherAttackerA = SelectRandomAttacker();
				}
			}

			existingAttackers[1] = otherAttackerA;

			if (initiator != null && initiator != shooter)
			{
				otherAttackerB = initiator;
			}
			else
			{
				otherAttackerB = SelectAttacker(20);
				if (otherAttackerB == null)
				{
					otherAttackerB = SelectRandomAttacker();
				}
			}

			existingAttackers[2] = otherAttackerB;

			otherAttackerC = SelectAttacker(20);
			if (otherAttackerC == null)
			{
				otherAttackerC = SelectRandomAttacker();
			}

			existingAttackers[3] = otherAttackerC;

			// Slots 4 and 5 and otherDefenderC are also filled from SelectAttacker, so all six
			// players come from the attacker side.
			otherDefenderA = SelectAttacker(13);
			if (otherDefenderA == null)
			{
				otherDefenderA = SelectRandomAttacker();
			}

			existingAttackers[4] = otherDefenderA;

			otherDefenderB = SelectAttacker(13);
			if (otherDefenderB == null)
			{
				otherDefenderB = SelectRandomAttacker();
			}

			existingAttackers[5] = otherDefenderB;

			otherDefenderC = SelectAttacker(13);
			if (otherDefenderC == null)
			{
				otherDefenderC = SelectRandomAttacker();
			}
		}

		yield return true;
	}
}
