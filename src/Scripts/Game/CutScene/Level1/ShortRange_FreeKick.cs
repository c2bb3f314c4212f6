/*
 * Sets up the short-range free kick cut scene. Start takes the second kicker from the match result
 * and runs three setup coroutines in order to choose defenders, attackers and commentary lines. It
 * then shows the fifth degrees-of-success value and positions players. Finally it restores the
 * second kicker's visibility, layer, start pose and shadow. Extra defenders and attackers are
 * first sought within 20 units and otherwise picked at random.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class ShortRange_FreeKick : CutScene
{
	public GameObject secondKicker;

	public Transform startPosSecondKicker;

	public enum WhichSide
	{
		NearSide,
		FarSide
	}
	
	public WhichSide side;

	IEnumerator Start()
	{
		secondKicker = theResult.secondFreeKicker;
		yield return StartCoroutine( SelectDefenders() );
		yield return StartCoroutine( SelectAttackers() );
		yield return StartCoroutine( SetDialogues() );

		degreesOfSuccess.label.text = theResult.degreesOfSuccess[ 4 ].ToString();	// FKは得点に寄与しないけど、ネギ仕様という事で表示する

		// Positioning runs before the second kicker is placed, so the position, rotation and layer
		// set below are the ones that stay.
		Positioning(false);
		
		// ずっと表示されていたのを隠していたので、ここで戻しておく
		Player secondKickerPlayerScript = secondKicker.GetComponent<Player>();
		secondKickerPlayerScript.ShowOrHide(true);
		secondKickerPlayerScript.ChangeLayerTo( secondKicker.transform, "(Cut Scene) Shooter" );
		secondKicker.transform.position = startPosSecondKicker.position;
		secondKicker.transform.rotation = Quaternion.identity;	// 回転
		PlaneShadow.setCaster( secondKicker, "Underbody" );	// 影用の影クラスを選手にセット
	}

	IEnumerator SelectDefenders()
	{
		if( ! isDebug )
		{
			// The array holds the three fixed roles plus four of the five picks below.
			// otherAttackerC is chosen but not stored in it.
			existingDefenders = new GameObject[7];	// 2つ多めに登録するので、左右分は多く考えておかなければならん
			existingDefenders[0] = initiatorOpponent;
			existingDefenders[1] = lastPasserOpponent;
			existingDefenders[2] = shooterOpponent;
		
			// 近い相手選手を探してみて
			otherDefenderA = SelectDefender( 20 );	// 20メートル以内にいる相手選手を選ぶ
			if( otherDefenderA == null )
			{
				otherDefenderA = SelectRandomDefender();
			}
			existingDefenders[3] = otherDefenderA;

			otherDefenderB = SelectDefender( 20 );	// 20メートル以内にいる相手選手を選ぶ
			if( otherDefenderB == null )
			{
				otherDefenderB = SelectRandomDefender();
			}
			existingDefenders[4] = otherDefenderB;

			otherDefenderC = SelectDefender( 20 );	// 20メートル以内にいる相手選手を選ぶ
			if( otherDefenderC == null )
			{
				otherDefenderC = SelectRandomDefender();
			}
			existingDefenders[5] = otherDefenderC;

			// The attacker-named fields B and C are filled here from defender picks.
			otherAttackerB = SelectDefender( 20 );	// 20メートル以内にいる相手選手を選ぶ
			if( otherAttackerB == null )
			{
				otherAttackerB = SelectRandomDefender();
			}
			existingDefenders[6] = otherAttackerB;

			otherAttackerC = SelectDefender( 20 );	// 20メートル以内にいる相手選手を選ぶ
			if( otherAttackerC == null )
			{
				otherAttackerC = SelectRandomDefender();
			}
		}
		
		yield return true;
	}

	IEnumerator SelectAttackers()
	{
		if( ! isDebug )
		{
			existingAttackers = new GameObject[3];
			existingAttackers[0] = initiator;
			existingAttackers[1] = lastPasser;
			existingAttackers[2] = shooter;
		
			// 近い選手を探してみて
			otherAttackerA = SelectAttacker( 20 );	// 20メートル以内にいる選手を選ぶ
			if( otherAttackerA == null )
			{
				otherAttackerA = SelectRandomAttacker();
			}
		}
		yield return true;
	}
	
	IEnumerator SetDialogues()
	{
		// Only indices 0, 2, 3, 6, 9 and 10 are written. Other entries of commentaryTexts keep
		// whatever they already held.
		commentaryTexts[0] = TextDataManager.Change( "C_GAME_DIALOGUE_SHORTRANGE_FK_1" );	// 近距離FKのカットシーン：パス出しのキッカー
		commentaryTexts[2] = TextDataManager.Change( "C_GAME_DIALOGUE_SHORTRANGE_FK_2" );	// 近距離FKのカットシーン：相手選手
		commentaryTexts[3] = TextDataManager.Change( "C_GAME_DIALOGUE_SHORTRANGE_FK_3" );	// 近距離FKのカットシーン：ディフェンディングライン
		commentaryTexts[6] = TextDataManager.Change( "C_GAME_DIALOGUE_SHORTRANGE_FK_4" );	// 近距離FKのカットシーン：自軍選手
		commentaryTexts[10] = TextDataManager.Change( "C_GAME_DIALOGUE_SHORTRANGE_FK_5" );	// 近距離FKのカットシーン：シュートコース
		commentaryTexts[9] = TextDataManager.Change( "C_GAME_DIALOGUE_SHORTRANGE_FK_6" );	// 近距離FKのカットシーン：最終的なキッカー
		
		yield return true;
	}
}
