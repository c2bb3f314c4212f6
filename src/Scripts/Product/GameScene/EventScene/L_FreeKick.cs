/*
 * A CutScene subclass that, on Start, fills six defender slots and four attacker slots, sets three
 * commentary lines and the success label from degreesOfSuccess[4], then calls Positioning(false).
 * Extra players come from SelectDefender(20) or SelectAttacker(20) with a random fallback, and
 * selection is skipped while isDebug is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class L_FreeKick : CutScene
{
	private IEnumerator Start()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());

		// 成功度
		this.degreesOfSuccess.label.text = theResult.degreesOfSuccess[4].ToString();
		Positioning(false);
	}

	private IEnumerator SelectDefenders()
	{
		if (isDebug == false	)
		{
			existingDefenders = new GameObject[6];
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
			existingDefenders[5] = otherDefenderC;

			// otherAttackerB is filled by SelectDefender and SelectRandomDefender rather than the
			// attacker helpers, and is not added to either array.
			otherAttackerB = SelectDefender(20);

			if (otherAttackerB == null)
			{
				otherAttackerB = SelectRandomDefender();
			}
		}

		yield return true;
	}

	private IEnumerator SelectAttackers()
	{
		if (isDebug == false)
		{
			existingAttackers = new GameObject[4];

			// initiator, lastPasser and shooter take slots 0 to 2, ahead of the extra attacker in
			// slot 3.
			existingAttackers[0] = initiator;
			existingAttackers[1] = lastPasser;
			existingAttackers[2] = shooter;

			otherAttackerA = SelectAttacker(20);
			if (otherAttackerA == null)
			{
				otherAttackerA = SelectRandomAttacker();
			}

			existingAttackers[3] = otherAttackerA;

			// otherAttackerC stays only in its field; existingAttackers has four slots.
			otherAttackerC = SelectAttacker(20);
			if (otherAttackerC == null)
			{
				otherAttackerC = SelectRandomAttacker();
			}
		}

		yield return true;
	}

	private IEnumerator SetDialogues()
	{
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_FREEKICK_1");
		// Sets commentary indices 0, 6 and 9; Foul sets 0 and 8.
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_FREEKICK_2");
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_FREEKICK_3");

		yield return true;
	}
}
