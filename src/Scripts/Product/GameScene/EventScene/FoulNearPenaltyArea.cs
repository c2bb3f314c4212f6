/*
 * A CutScene subclass that, on Start, picks the defenders and attackers shown, sets two commentary
 * lines and the success label, then calls Positioning(false). Each extra player comes from
 * SelectDefender or SelectAttacker with an integer argument, falling back to a random pick when
 * that returns null. Selection is skipped while isDebug is set.
 */
using System.Collections;
using UnityEngine;

class FoulNearPenaltyArea : CutScene
{
	private IEnumerator Start()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());

		// 成功度
		this.degreesOfSuccess.label.text = theResult.degreesOfSuccess[0].ToString();

		Positioning(false);
	}

	private IEnumerator SelectDefenders()
	{
		if (isDebug == false	)
		{
			// initiatorOpponent, lastPasserOpponent and shooterOpponent fill slots 0 to 2; the
			// extra defenders fill slots 3 and 4.
			existingDefenders = new GameObject[5];
			existingDefenders[0] = initiatorOpponent;
			existingDefenders[1] = lastPasserOpponent;
			existingDefenders[2] = shooterOpponent;

			otherDefenderA = SelectDefender(9);
			if (otherDefenderA == null)
			{
				otherDefenderA = SelectRandomDefender();
			}

			existingDefenders[3] = otherDefenderA;

			otherDefenderB = SelectDefender(13);
			if (otherDefenderB == null)
			{
				otherDefenderB = SelectRandomDefender();
			}

			existingDefenders[4] = otherDefenderB;

			// otherDefenderC is set on the base but not stored in existingDefenders, which has
			// five slots.
			otherDefenderC = SelectDefender(13);
			if (otherDefenderC == null)
			{
				otherDefenderC = SelectRandomDefender();
			}
		}

		yield return true;
	}

	private IEnumerator SelectAttackers()
	{
		if (isDebug == false)
		{
			existingAttackers = new GameObject[4];
			existingAttackers[0] = lastPasser;
			existingAttackers[1] = shooter;

			otherAttackerA = SelectAttacker(3);
			if (otherAttackerA == null)
			{
				otherAttackerA = SelectRandomAttacker();
			}

			existingAttackers[2] = otherAttackerA;

			otherAttackerB = SelectAttacker(3);
			if (otherAttackerB == null)
			{
				otherAttackerB = SelectRandomAttacker();
			}

			existingAttackers[3] = otherAttackerB;

			// otherAttackerC is kept only in its field; existingAttackers holds four.
			otherAttackerC = SelectAttacker(0);
			if (otherAttackerC == null)
			{
				otherAttackerC = SelectRandomAttacker();
			}
		}

		yield return true;
	}

	private IEnumerator SetDialogues()
	{
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_FOUL_NEAR_1");
		commentaryTexts[8] = TextDataManager.Change("C_GAME_DIALOGUE_FOUL_NEAR_2");

		yield return true;
	}
}
