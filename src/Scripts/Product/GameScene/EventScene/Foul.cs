/*
 * A CutScene subclass that, on Start, fills the defender and attacker arrays with two players
 * each, sets two commentary lines and the success label, then calls Positioning(false). With
 * isDebug set the arrays are left as they were.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class Foul : CutScene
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
			existingDefenders = new GameObject[2];
			existingDefenders[0] = lastPasserOpponent;
			existingDefenders[1] = shooterOpponent;
		}

		yield return true;
	}

	private IEnumerator SelectAttackers()
	{
		if (isDebug == false)
		{
			existingAttackers = new GameObject[2];
			existingAttackers[0] = lastPasser;
			existingAttackers[1] = shooter;
		}

		yield return true;
	}

	private IEnumerator SetDialogues()
	{
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_FOUL_1");
		commentaryTexts[8] = TextDataManager.Change("C_GAME_DIALOGUE_FOUL_2");

		yield return true;
	}
}
