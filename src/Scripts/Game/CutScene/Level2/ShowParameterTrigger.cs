/*
 * Acts as a trigger volume: when something enters it during a cut scene, it can show a commentary
 * line, pop up a parameter panel for the entering player and animate the degrees-of-success
 * counter. OnTriggerEnter filters by the scene's outcome and shot type, and each test can be
 * ignored or inverted. It also stops if a skip has been pressed, then starts three coroutines that
 * each do nothing unless their own flag is set. The CutScene found in Awake supplies the outcome,
 * shot type, texts, labels, replay and half state, and the result data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**************************************************
	以下のような目的で利用したパラメータトリガー
	
	・カットシーン中に特定のプレイヤーの名前、選手番号、パラメータを表示させたりする
	・カットシーン中のネギをリアルタイムで変動させたりする
**************************************************/
public class ShowParameterTrigger : Triggers
{
	/// <summary>
	/// Color of the editor cube drawn over the box collider.
	/// </summary>
	public Color gizmoColor;
	
	public bool ignoreLevelOfSuccess;				// Levelの判定を必要としないプレイヤーの場合はtrue
	public bool reverseTheFlag;						// 反転処理が必要な処理の場合はtrue、levelOfSuccessの条件判定が反転する
	public FinishPattern.Result levelOfSuccess;

	public bool ignoreShotType;						// shotTypeの判定を必要としない場合はtrue（直線的なシュートの場合はtrue）
	public bool excludeSelectedShotType;			// 択一でshotTypeを除外したい場合はtrue、その際は反転条件
	public FinishPattern.ShotType shotType;
	
	public bool commentary;							// セリフだけ表示したい場合はtrue
	public CutScene.Commentary selectCommentary;	// cutScene内のcommentaryTextsのインデックス
	public float commentaryWait;					// セリフを表示するまでの待ち時間
	
	public bool showParameter;						// パラメータを表示したい場合はtrue
	public parameterType parameter;					// どのパラメータを表示するか選ぶ
	public float parameterWait;						// パラメータを表示するまでの待ち時間
	public GameObject playerParameterPrefab;		// 自軍パラメータ表示を行うプレハブ
	public GameObject opponentParameterPrefab;		// 相手軍パラメータ表示を行うプレハブ
	public float duration = 1.5f;					// 表示している時間
	
	public bool changeDegreesOfSuccess;				// 成功度を変化させる場合はtrue
	/// <summary>
	/// Index into theResult.degreesOfSuccess; the counter animates from the previous entry to this
	/// one.
	/// </summary>
	public FinishPattern.AttackingProcess process;

	private CutScene cutScene = null;
	
	void Awake()
	{
		// Uses the first CutScene found in the scene, and every check below reads it.
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}
	
	/// <summary>
	/// Returns true only when the object has a BoxCollider or a SphereCollider and also a
	/// Rigidbody.
	/// </summary>
	bool CheckColliderAndRigidBody( GameObject target )
	{
		BoxCollider collider = target.GetComponent<BoxCollider>();
		SphereCollider collider2 = target.GetComponent<SphereCollider>();
		Rigidbody rigidbody = target.GetComponent<Rigidbody>();
		
		if( ( collider == null && collider2 == null ) || rigidbody == null )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Unity runs this as a coroutine because it returns IEnumerator. Example: with reverseTheFlag
	/// true and levelOfSuccess set to Goaled, the trigger fires for every outcome except Goaled.
	/// </summary>
	IEnumerator OnTriggerEnter( Collider target )	// Enterで判定したいのでStayじゃない
	{
		GameObject targetObject = target.gameObject;
		
		if ( SceneSkipButton.pushed == true )
        {
            yield break;
        }
		
		if( ignoreLevelOfSuccess == false )
		{
			if( reverseTheFlag == false ) {
				if( cutScene.levelOfSuccess != levelOfSuccess )
				{
					yield break;
				}
			}
			else {
				if( cutScene.levelOfSuccess == levelOfSuccess )
				{
					yield break;
				}
			}
		}
		
		// Shot type follows the same pattern: an exact match is required unless
		// excludeSelectedShotType turns the test into an exclusion.
		if( ignoreShotType == false )
		{
			if( excludeSelectedShotType == false ) {
				if( cutScene.shotType != shotType )
				{
					yield break;
				}
			}
			else {
				if( cutScene.shotType == shotType )
				{
					yield break;
				}
			}
		}

	   if ( SceneSkipButton.pushed == true ) {
            yield break;
        }

		// The three displays start side by side, each with its own wait, so their order on screen
		// depends on commentaryWait and parameterWait.
		if( targetObject != null )
		{
			StartCoroutine( ShowCommentary( targetObject ) );
		}
		
		if( targetObject != null )
		{
			StartCoroutine( ShowParameter( targetObject ) );
		}
		
		if( targetObject != null )
		{
			StartCoroutine( UpdateDegreesOfSuccess( targetObject ) );
		}
		
		yield return true;
	}
	
	void OnDrawGizmos()
	{
		// Draws the box at the trigger position in the editor, which requires a BoxCollider on
		// this object.
		Vector3 size = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube( transform.position, size );
	}
	
	IEnumerator ShowCommentary( GameObject player )
	{
		if( commentary == true )
		{
			yield return new WaitForSeconds( commentaryWait );
			
			Player playerParam = player.GetComponent<FieldPlayer>();
			if( ! playerParam )
			{
				playerParam = player.GetComponent<GoalKeeper>();
			}
						
			// The text shown depends only on selectCommentary, not on which player entered.
			cutScene.commentary.Text = cutScene.commentaryTexts[ (int)selectCommentary ];
		}
		
		yield return true;
	}
	
	IEnumerator ShowParameter( GameObject player )
	{
		// The uniform number is derived: field players get positionID + 2 and keepers get 1.
		// Example: positionID 0 shows 2, and an object with neither component stays at 0.
		int uniformNumber = 0;
		
		if( showParameter == true )
		{
			yield return new WaitForSeconds( parameterWait );

			FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
			GoalKeeper goalKeeper = player.GetComponent<GoalKeeper>();

			// Team side decides both the screen corner and the prefab. An object that is neither a
			// FieldPlayer nor a GoalKeeper counts as the opponent.
			bool isPlayerTeam = false;
			if( fieldPlayer )
			{
				uniformNumber = fieldPlayer.positionID + 2;
				if( fieldPlayer.hisTeam == cutScene.theResult.playerTeam )
				{
					isPlayerTeam = true;
				}
				else {
					isPlayerTeam = false;
				}
			}
			else if( goalKeeper )
			{
				uniformNumber = 1;
				if( goalKeeper.hisTeam == cutScene.theResult.playerTeam )
				{
					isPlayerTeam = true;
				}
				else {
					isPlayerTeam = false;
				}					
			}
			
			GameObject guiCamera = GameObject.Find( "GUICamera" );
			GameObject sceneCamera = GameObject.Find( "CutSceneCamera" );
			// The projected head position is replaced just below by a fixed corner, so only the
			// corner is used. Example: on a 960x640 screen the own-team point is (240, 400) and
			// the opponent point about (820, 400), both at depth 510.
			Vector3 pos = player.transform.position + ( Vector3.up * 2 );
			pos = sceneCamera.camera.WorldToScreenPoint( pos );	// 画面上の位置を避けてScreenToWorldPointで変換するのが良いと思います
			if(isPlayerTeam){
				pos = new Vector3( Screen.width * 0.25f, Screen.height * 0.625f, 510f );	// 自軍の場合は左上									
			}else{
				pos = new Vector3( Screen.width * (1 - 0.1458f), Screen.height * 0.625f, 510f );	// 相手軍の場合は右上
			}
			pos = guiCamera.camera.ScreenToWorldPoint( pos );
			pos.z = 510f;
			
			GameObject showParam;
			
			if(isPlayerTeam){
				showParam = Instantiate( playerParameterPrefab, pos, Quaternion.identity ) as GameObject;
			}else{
				showParam = Instantiate( opponentParameterPrefab, pos, Quaternion.identity ) as GameObject;
			}

			ShowingParameter labelController = showParam.GetComponent<ShowingParameter>();
			// The uniform number label is disabled before its text is written further down.
			labelController.uniformNumber.enabled = false;
			Label paramTypeLabel = labelController.paramType;
			Label paramLabel = labelController.param;
			Label playerName = labelController.playerName;
			
			string paramTypeText = string.Empty;
			string paramText = string.Empty;

			// In a replay the values are hidden when the SHOW_PARAMETER_IN_REPLAY match constant
			// is 0, while debug mode always shows them.
			bool hideParams = false;
			if( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == true ) ) {
				MatchConstantData data;
				data = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "SHOW_PARAMETER_IN_REPLAY" );
				if( data.intValue == 0 ) {
					hideParams = true;
				}
			}

			if( cutScene.isDebug == true ) {
				hideParams = false;
			}
			
			if( hideParams == false ) {

				// Each case builds base plus bonus for the chosen half and takes a paramTypeLabels
				// index from 0 to 9 in case order. Current values are used in the second half, or
				// when gameMaster exists and is not replaying. Otherwise the first-half values are
				// used, which covers a replay from the result screen and also a scene without a
				// gameMaster.
				switch( parameter )
				{
				case parameterType.Kick:
					// For a goalkeeper this case leaves paramText empty but still sets the type
					// label; Header, Speed, Agility, Assist and Control behave the same way.
					if( fieldPlayer )
					{
                        // 結果画面でリプレイすると後半のように見えるので、前半にするようにしています
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
						    paramText = ( fieldPlayer.ShotPower + fieldPlayer.ShotBonus ).ToString();
                        } else {
		                    paramText = ( fieldPlayer.ShotPower_FirstHalf + fieldPlayer.ShotBonus_FirstHalf ).ToString();
                        }
					}
                    paramTypeText = cutScene.paramTypeLabels[ 0 ];
					break;
				case parameterType.Header:
					if( fieldPlayer )
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
 	 					    paramText = ( fieldPlayer.Header + fieldPlayer.HeaderBonus ).ToString();
                        } else {
 	 					    paramText = ( fieldPlayer.Header_FirstHalf + fieldPlayer.HeaderBonus_FirstHalf ).ToString();
                        }
					}
					paramTypeText = cutScene.paramTypeLabels[ 1 ];
					break;
				case parameterType.Speed:
					if( fieldPlayer )
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
						    paramText = ( fieldPlayer.Speed + fieldPlayer.SpeedBonus ).ToString();
                        } else {
							paramText = ( fieldPlayer.Speed_FirstHalf + fieldPlayer.SpeedBonus_FirstHalf ).ToString();
                        }
					}
                    paramTypeText = cutScene.paramTypeLabels[ 2 ];
					break;
				case parameterType.Toughness:
					if( fieldPlayer )
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
	 					    paramText = ( fieldPlayer.Toughness + fieldPlayer.ToughnessBonus ).ToString();
                        } else {
							paramText = ( fieldPlayer.Toughness_FirstHalf + fieldPlayer.ToughnessBonus_FirstHalf ).ToString();
                        }
					}
					else
					{
                        // Toughness and Defense fall back to the keeper's own stat, with no bonus
                        // added.
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
						    paramText = goalKeeper.Toughness.ToString();
                        } else {
	 					    paramText = goalKeeper.Toughness_FirstHalf.ToString();
                        }
					}
                    paramTypeText = cutScene.paramTypeLabels[ 3 ];
					break;
				case parameterType.Agility:
					if( fieldPlayer )
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
 	 					    paramText = ( fieldPlayer.Agility + fieldPlayer.AgilityBonus ).ToString();
                        } else {
	 					    paramText = ( fieldPlayer.Agility_FirstHalf + fieldPlayer.AgilityBonus_FirstHalf ).ToString();
                        }
					}
                    paramTypeText = cutScene.paramTypeLabels[ 4 ];
					break;
				case parameterType.Assist:
					if( fieldPlayer )
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
	 					    paramText = ( fieldPlayer.Assist + fieldPlayer.AssistBonus ).ToString();
                        } else {
	 					    paramText = ( fieldPlayer.Assist_FirstHalf + fieldPlayer.AssistBonus_FirstHalf ).ToString();
                        }
					}
                    paramTypeText = cutScene.paramTypeLabels[ 5 ];
					break;
				case parameterType.Control:
					if( fieldPlayer )
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
	 					    paramText = ( fieldPlayer.Control + fieldPlayer.ControlBonus ).ToString();
                        } else {
	 					    paramText = ( fieldPlayer.Control_FirstHalf + fieldPlayer.ControlBonus_FirstHalf ).ToString();
                        }
					}
                    paramTypeText = cutScene.paramTypeLabels[ 6 ];
					break;
				case parameterType.Defense:
					if( fieldPlayer )
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
						    paramText = ( fieldPlayer.Defense + fieldPlayer.DefenseBonus ).ToString();
                        } else {
							paramText = ( fieldPlayer.Defense_FirstHalf + fieldPlayer.DefenseBonus_FirstHalf ).ToString();
                        }
					}
					else
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
						    paramText = goalKeeper.Defense.ToString();
                        } else {
							paramText = goalKeeper.Defense_FirstHalf.ToString();
                        }
					}
                    paramTypeText = cutScene.paramTypeLabels[ 7 ];
					break;
				case parameterType.Jump:
					// Jump and Saving are keeper-only: for a field player, both the value and the
					// type text stay empty.
					if( goalKeeper )
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
						    paramText = goalKeeper.Jump.ToString();
                        } else {
							paramText = goalKeeper.Jump_FirstHalf.ToString();
                        }
                        paramTypeText = cutScene.paramTypeLabels[ 8 ];
					}
					break;
				case parameterType.Saving:
					if( goalKeeper )
					{
                        if( ( cutScene.is2ndHalf == true ) || ( ( cutScene.gameMaster != null ) && ( cutScene.gameMaster.replay == false ) ) ) {
						    paramText = goalKeeper.Saving.ToString();
                        } else {
	 						paramText = goalKeeper.Saving_FirstHalf.ToString();
                        }
                        paramTypeText = cutScene.paramTypeLabels[ 9 ];
					}
					break;
				}
			}

			// A short delay after instantiation comes before the line and labels are filled.
			yield return new WaitForSeconds(0.05f);
		
			labelController.DrawLine( player, duration );
			
			// When hideParams is true, the value and type texts are written as empty strings, but
			// the name and number are still filled in.
			paramLabel.text = paramText;
			paramTypeLabel.text = paramTypeText;
			labelController.uniformNumber.text = uniformNumber.ToString();
			// The name shown is the GameObject's name.
			labelController.playerName.text = player.name;
		}
		
		yield return true;
	}
	
	IEnumerator UpdateDegreesOfSuccess( GameObject player )
	{
		if( changeDegreesOfSuccess == true )
		{
			// Process 0 has no previous entry, so the counter starts from 0. Example: process 3
			// animates from degreesOfSuccess[2] to degreesOfSuccess[3].
			if( (int)process - 1 < 0 )
			{
				cutScene.degreesOfSuccess.number = 0;
			}
			else
			{
				cutScene.degreesOfSuccess.number = cutScene.theResult.degreesOfSuccess[ (int)process - 1 ];
			}
			// number is set to the start value first, and UpdateTheNumber then receives the target
			// value.
			cutScene.degreesOfSuccess.UpdateTheNumber( cutScene.theResult.degreesOfSuccess[ (int)process ] );
		}
		
		yield return true;
	}
}
