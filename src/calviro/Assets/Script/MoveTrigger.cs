/*
 * Drives one cut-scene step when a collider enters this trigger volume. OnTriggerEnter first
 * checks the entry against the shared CutScene state: result level, shot type and the skills used.
 * It can then wait until CutScene.progress reaches whenStart and for waitTime, and it may advance
 * progress itself. After that it starts separate effects on the entering object: an iTween path
 * move, an added rotation, an animation cross-fade, a sound, a commentary line, a parameter label
 * and a degrees-of-success counter update. Every step reads and writes the CutScene that Awake
 * finds.
 */
using UnityEngine;
using System;
using System.Collections;

public class MoveTrigger : Triggers
{
	/// <summary>
	/// Found once in Awake by searching the scene. Every filter and effect below reads it, so the
	/// scene needs a CutScene object before anything enters the trigger.
	/// </summary>
	private CutScene cutScene;

    /// <summary>
    /// Colour that OnDrawGizmos uses to show the trigger volume in the editor.
    /// </summary>
    public Color gizmoColor;
	
	public bool orientToPath = true;

	public bool playSE = false;
	/// <summary>
	/// Seconds PlaySE waits before playing the sound, counted from when the effects start, which is
	/// after waitTime.
	/// </summary>
	public float seWait = 0.0f;
    public CutScene.SE se;

	/// <summary>
	/// Name passed to iTweenPath.GetPath. An empty string turns the path move off.
	/// </summary>
	public string pathName;
	private string animationName;
	
	public bool animationPlay = false;
	public bool useReverseAnimation = false;
	public PlayerAvatar.AnimationId animationID;
	public PlayerAvatar.AnimationId revAnimationID;
	/// <summary>
	/// Delay before revAnimationID replaces animationID when the cut scene is mirrored and
	/// useReverseAnimation is on.
	/// </summary>
	public float revAnimWait = 0.0f;
	public float crossFadeTime = 0f;
	/// <summary>
	/// When above zero, the started clip is jumped forward to this many seconds instead of playing
	/// from its start.
	/// </summary>
	public float AnimSkipTime = 0f;
	
	/// <summary>
	/// Passed to the label's DrawLine when a parameter label is shown. It plays no part in the path
	/// move.
	/// </summary>
	public float duration = 1.5f;
	/// <summary>
	/// Seconds waited after every filter and after the progress wait, before any effect starts.
	/// Zero or less skips the wait.
	/// </summary>
	public float waitTime = 1.0f;
	/// <summary>
	/// iTween path speed rather than a time, so the travel time grows with the length of the path.
	/// </summary>
	public float speed = 10.0f;
	public iTween.EaseType easeType;
	public bool moveToPath = false;

	public bool ignoreLevelOfSuccess;
	public bool reverseTheFlag;
    public FinishPattern.Result levelOfSuccess;

	public bool ignoreShotType;
	public bool excludeSelectedShotType;
	public FinishPattern.ShotType shotType;
	
	public bool userSkillFlag;
	public Player.SkillID skillFlag;
	public bool reverseSkillFlag;
	
	public bool commentary = false;
	public CutScene.Commentary selectCommentary;
	public float commentaryWait = 1f;
	
	public bool showParameter = false;
	public parameterType parameter;
	public float parameterWait = 0f;
	public GameObject playerParameterPrefab;
	public GameObject opponentParameterPrefab;
	/// <summary>
	/// Parameter shown instead of parameter when the entering object has a GoalKeeper. With None,
	/// keepers show parameter like everyone else.
	/// </summary>
	public parameterType parameterForKeeper = parameterType.None;
	
	public bool changeDegreesOfSuccess = false;
    public FinishPattern.AttackingProcess process;

	public bool useFlag = false;
    public CutScene.Progress whenStart;
	public bool changeFlag = false;
    public CutScene.Progress changeTo;
	/// <summary>
	/// WaitForGoSign sets this when progress matches whenStart, and OnTriggerEnter clears it right
	/// after, so each later entry has to see the match again.
	/// </summary>
	private bool canStart = false;

	public bool rotationOn = false;
	
	public Vector3 rotateTo;

	public float rotationTime = 0.0f;
	public iTween.EaseType rotationEaseType;
	public iTween.LoopType loop;
	
	// Use this for initialization
	void Awake () 
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}
	
	/// <summary>
	/// Returns false when the object has neither a BoxCollider nor a SphereCollider, or when it has
	/// no Rigidbody. Because &amp;&amp; binds tighter than ||, a missing Rigidbody alone fails the
	/// check. The path move and the rotation only run when this passes.
	/// </summary>
	bool CheckColliderAndRigidBody(GameObject target)
	{
		BoxCollider boxCollider 	= target.GetComponent<BoxCollider>();
		SphereCollider sphereCollider = target.GetComponent<SphereCollider>();
		Rigidbody rigidBody 		= target.GetComponent<Rigidbody>();
	
		//	ƒRƒŠƒWƒ‡ƒ“”»’è‚ð‚Æ‚é‚½‚ßA‚¢‚¸‚ê‚©‚ÌƒRƒŠƒWƒ‡ƒ“‚ÆRigidBody‚ª‚É‚ð•t‚¯‚Ä‚¢‚È‚¢ê‡‚Í
		//	iTween‚·‚é‚Æ–â‘è‚ª”­¶‚·‚é‚½‚ßƒXƒ‹[‚·‚é
		if(boxCollider == null && sphereCollider == null || rigidBody == null)
			return false;
		
		return true;
    }
	
    /// <summary>
    /// Unity runs this message as a coroutine, so each entry gets its own run and several runs can
    /// overlap. A failed filter ends the run with yield break before anything is changed, so only
    /// an entry that passes every filter can change progress or start effects.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider target)
    {
		GameObject targetObject = target.gameObject;
     
 		//	ƒXƒLƒbƒv‚³‚½ê‡A‰½‚à‚¹‚¸Á‚¦‚é
		if(SceneSkipButton.pushed)
			yield break;
		
		
		//	ignoreLevelOfSuccess == false
		//	reverseTheFlag		 == false:	 levelOfSuccess‚Ì’l‚ÆˆÙ‚È‚éê‡‚Íˆ—‚µ‚È‚¢

		//	ignoreLevelOfSuccess == false
		//	reverseTheFlag		 == true:	 levelOfSuccess‚Ì’l‚Æ“¯‚¶ê‡‚Íˆ—‚µ‚È‚¢
		//
		if(!ignoreLevelOfSuccess)
		{
			// With reverseTheFlag off, the step runs only for the chosen levelOfSuccess. With it
			// on, it runs for every result except that one.
			if(!reverseTheFlag)
			{
				if(cutScene.levelOfSuccess != this.levelOfSuccess)
				{
					yield break;
				}
			}
			else if(cutScene.levelOfSuccess == this.levelOfSuccess)
			{
				yield break;
			}
		}
		
		//	ignoreShotType == false
		//	excludeSelectedShotType == false: shotType‚Ì’l‚ÆˆÙ‚È‚éê‡‚Íˆ—‚µ‚È‚¢
		//
		//	ignoreShotType == false
		//	excludeSelectedShotType == true: shotType‚Ì’l‚Æ“¯‚¶ê‡‚Íˆ—‚µ‚È‚¢
		//
		if(!ignoreShotType)
		{
			// Same pattern for the shot type: excludeSelectedShotType turns the match into an
			// exclusion.
			if(!excludeSelectedShotType)
			{
				if(cutScene.shotType != this.shotType)
				{
					yield break;
				}
			}
			else if(cutScene.shotType == this.shotType)
			{
				yield break;
			}
		}
		
		//
		//	#9311ŠÔˆÊ’u‚©‚çƒgƒŠƒKê‚ðŒŸ’m‚·‚éê‡‚Í–ìkƒXƒLƒ‹‚·‚é•K—v‚ª‚ ‚éê‡‚Íã‚Ìg‚¤
		//	ignoreLevelOfSuccess	= true
		//	reverseTheFlag			= true
		//	ignoreShotType			= true
		//	excludeSelectedShotType = false
		//	userSkillFlag			= true
		//	skillFlag				= “K“–
		//	reverseSkillFlag 		= true

		if(userSkillFlag && !CheckSkillFlag())
		{
			yield break;
		}
		
		if(useFlag)
		{
            // Holds this run, checking once per frame, until progress equals whenStart. canStart
            // is then cleared so the next entry waits again.
            yield return StartCoroutine (WaitForGoSign());
			canStart = false;
		}
		
		//	‚±‚Ì“_‚Åwaittime‚ª0‚Ì‚Í‰½‚à‚¹‚¸Á‚¦‚é
        if(waitTime > 0.0f)
            yield return new WaitForSeconds(waitTime);
		
		
		// Writing progress here can release other triggers and text scripts that are polling for
		// this value, which is how one step hands off to the next.
		if(changeFlag)
		{
			canStart = false;
			cutScene.progress = changeTo;
		}

		//	ƒwƒbƒ_[ƒgƒŠƒK[‚É“ü‰ï‚µ‚Ä‚¢‚éƒI[ƒvƒj[ƒ“ƒOƒJƒbƒg‚©‚ç‚Ìed‚Í ƒnƒCƒ‰ƒCƒg§Œä‚ðŽç‚ç‚È‚¢‚æ‚¤‚ÉŠÖ’…“WŠJ•ÏX

		if(SceneSkipButton.pushed) 
			yield break;

		//*********	‰¹Šyê‡ ********************

		if(playSE)
			StartCoroutine(PlaySE(se, seWait));
	
		//	˜H“¹ê‡	
        if(pathName != string.Empty && !SceneSkipButton.pushed && targetObject != null && CheckColliderAndRigidBody(targetObject))	
		{
           iTween.MoveTo (targetObject,
                iTween.Hash (
                    "path", 		iTweenPath.GetPath (pathName),
                    "speed", 		speed,
                    "easetype",		easeType,
                    "movetopath",	moveToPath,
					"orienttopath",	orientToPath
				)
			);
		}
		
		//	‰ñ“]ê‡		
		if(rotationOn && !SceneSkipButton.pushed && targetObject != null && CheckColliderAndRigidBody(targetObject))
		{
			// In a mirrored cut scene the y angle is negated before the rotation. The sign change
			// is written into the rotateTo field itself.
			if(cutScene.reverseFlag)
			{
				rotateTo.y = -rotateTo.y;
			}
			
			iTween.RotateAdd(targetObject, iTween.Hash("amount", rotateTo, "time", rotationTime, "easetype",
				rotationEaseType, "looptype", loop));
		}
		
		//	ƒAƒjƒ[ƒVƒ‡ƒ“ê‡
        if(animationPlay && !SceneSkipButton.pushed  && targetObject != null)
		{
   			StartCoroutine(PlayAnimation(targetObject));
		}

		
		//************ ƒRƒƒ“ƒ^ƒŠ[êŒ¾ ******************
		
		if(targetObject != null)
			StartCoroutine(ShowCommentary(targetObject));
		
		
		//*************** ƒpƒ‰ƒ[ƒ^•\Ž¦ ***************
		
		if(targetObject != null)
			StartCoroutine(ShowParameter(targetObject));

		
		//************* ‰Š‡“““ƒTƒ|[‚X •\Ž¦•ÏX ***********
		
		if(targetObject != null)
			StartCoroutine(UpdateDegreesOfSuccess(targetObject));		
		
		yield return true;
    }//		OnTriggerEnter
	
	
	
	  /// <summary>
	  /// Checks cutScene.progress once per frame. After a match it still yields one more frame, so
	  /// the caller resumes at least one frame after progress changed. A value that is replaced
	  /// before the next check is never seen.
	  /// </summary>
	  IEnumerator WaitForGoSign ()
	  {
	      while (!canStart)
	      {
	          if (cutScene.progress == whenStart)
	          {
	              canStart = true;
	          }
	          yield return null;
	      }
         yield return true;
	  }
	

    protected void OnDrawGizmos()
    {
        // Reads a BoxCollider on this object and draws a cube of its size at the object's
        // position, without the object's rotation or scale or the collider's centre.
        Vector3 size = gameObject.GetComponent<BoxCollider>().size;

        Gizmos.color = gizmoColor;
        Gizmos.DrawCube(transform.position, size);
    }




	/// <summary>
	/// Plays the chosen clip on the entering object, optionally swapping in the mirrored clip and
	/// starting partway through.
	/// </summary>
	IEnumerator PlayAnimation(GameObject target)
	{
		//	‹tÄ¶ŽžƒAƒjƒ[ƒVƒ‡ƒ“•ÏX
			
		if(cutScene.reverseFlag && useReverseAnimation)
		{
			if( revAnimWait > 0.0f)
				yield return new WaitForSeconds(revAnimWait);
			
			// The replacement stays in animationID, so later plays from this trigger also use the
			// mirrored clip.
			animationID = revAnimationID;
		}
		
		if(target == null)
			yield break;
		
		
		// An AvatarController anywhere under the target selects the avatar path. Without one, the
		// target's own Animation component is driven by the clip name that GetLabel returns.
		PlayerAvatar.AvatarController controller = target.GetComponentInChildren<PlayerAvatar.AvatarController>();
	
		//*****	ƒAƒjƒ[ƒVƒ‡ƒ“Ä¶ ********
	
		if(controller == null)	//	ƒL[ƒp[‚Ìê‡
		{
			animationName = animationID.GetLabel();
			target.animation.CrossFade(animationName, crossFadeTime);
			
			//	ƒAƒjƒ[ƒVƒ‡ƒ“‚Ì“r’†‚©‚çÄ¶‚·‚é
			if(AnimSkipTime > 0.0f)
				target.animation[animationName].time = AnimSkipTime;
		}
		else
		{
			controller.CrossFadeAnimation(animationID, crossFadeTime);
			
			//	ƒAƒjƒ[ƒVƒ‡ƒ“‚Ì“r’†‚©‚çÄ¶‚·‚é
			if(AnimSkipTime > 0.0f)
				controller.GetAnimationState(animationID).time = AnimSkipTime;			
		}
		

		yield return true;
	}



    //ƒRƒƒ“ƒ^ƒŠ[•\Ž¦
	IEnumerator ShowCommentary(GameObject player)
	{
		if(commentary){
			
			yield return new WaitForSeconds(commentaryWait);
			Player playerParam = player.GetComponent<FieldPlayer>();
			if(!playerParam){
				playerParam = player.GetComponent<GoalKeeper>();
			}
			

			cutScene.commentary.Text = cutScene.commentaryTexts[(int)selectCommentary];

		}
		yield return true;		
	}
	
	
    //ƒpƒ‰ƒ[ƒ^•\Ž¦
	IEnumerator ShowParameter(GameObject player)
	{
		int uniformNumber = 0;
		
		if(showParameter){

			// Cleared before the wait, so a second entry during parameterWait finds it off and
			// spawns nothing. Each trigger therefore shows its label at most once.
			showParameter = false;
			yield return new WaitForSeconds(parameterWait);

			
			FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
			GoalKeeper goalKeeper = player.GetComponent<GoalKeeper>();
			bool isPlayerTeam = false;
		
			if(fieldPlayer)
			{
				// Field players show positionID + 2, so positionID 0 shows 2, and keepers always
				// show 1. An object with neither component keeps 0 and is placed on the opponents'
				// side.
				uniformNumber = fieldPlayer.positionID + 2;
				
				if(fieldPlayer.hisTeam == cutScene.theResult.playerTeam){
					isPlayerTeam = true;
				}
				else{
					isPlayerTeam = false;
				}
			}
			else if(goalKeeper)
			{
				uniformNumber = 1;
				if(goalKeeper.hisTeam == cutScene.theResult.playerTeam){
					isPlayerTeam = true;
				}
				else{
					isPlayerTeam = false;
				}
			}
			
			GameObject guiCamera = GameObject.Find("GUICamera");
			GameObject sceneCamera = GameObject.Find("CutSceneCamera");
			
			Vector3 pos = player.transform.position + Vector3.up*2f;
			pos = sceneCamera.camera.WorldToScreenPoint(pos);
			// Only the team decides the spot: 25% or 85.42% of the screen width, at 62.5% of the
			// height. On a 1280x720 screen that is (320, 450) for the player's team and about
			// (1093, 450) for the opponents.
			if(isPlayerTeam){
				pos = new Vector3(Screen.width*0.25f, Screen.height*0.625f, 510f);
			}
			else{
				pos = new Vector3(Screen.width*0.8542f, Screen.height*0.625f, 510f);
			}
			// The screen point is turned into a world point through the GUI camera, then z is
			// reset to 510 so the label sits at that depth.
			pos = guiCamera.camera.ScreenToWorldPoint(pos);
			pos.z = 510f;
			
			GameObject showParam;
			if(isPlayerTeam){
				showParam = Instantiate(playerParameterPrefab, pos, Quaternion.identity) as GameObject;
			}
			else{
				showParam = Instantiate(opponentParameterPrefab, pos, Quaternion.identity) as GameObject;
			}
			
	
		    ShowingParameter labelController = showParam.GetComponent<ShowingParameter>();
		    labelController.uniformNumber.enabled = false;
		
		    Label paramTypeLabel = labelController.paramType;
		    Label paramLabel = labelController.param;
		    Label playerName = labelController.playerName;
		
		    string paramTypeText = string.Empty;
		    string paramText = string.Empty;
		
			bool hideParams = false;
			// In a replay, a value of 0 for the match constant SHOW_PARAMETER_IN_REPLAY hides the
			// stat values, but debug mode always shows them. When they are hidden, the label still
			// appears with its number and name and empty stat texts.
			if(cutScene.gameMaster != null && cutScene.gameMaster.replay && DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHOW_PARAMETER_IN_REPLAY").intValue == 0) 	//ƒŠƒvƒŒƒC‚ðŠÝ‚Ýd‚Ë‚½Œ‹‰Ê‹HŽ®‚ð‚Æ‚é‚Æ‚«
				hideParams = true;
			
			if(cutScene.isDebug) 	//ƒfƒoƒbƒOŽžA‘¤’[‚Ìê‡
				hideParams = false;
			
			
			if(!hideParams)
			{
				//*******  keeper‚Æplayer‚Â‚È‚ª‚è ************
				
				parameterType paramType;
				if(goalKeeper != null && parameterForKeeper != parameterType.None)
					paramType = parameterForKeeper;
				else
					paramType = parameter;
	
				// Each case uses the current stats, which for field players means base plus bonus,
				// in the second half or in a live match that is not a replay. Otherwise it uses
				// the _FirstHalf snapshot, and that includes first-half play with no gameMaster.
				// paramTypeLabels indices 0 to 9 follow the case order from Kick to Saving.
				switch(paramType)
				{
				case	parameterType.Kick:

					// For a keeper, Kick, Header, Speed, Agility, Assist and Control leave the
					// value empty but still set the stat name.
					if(fieldPlayer)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = (fieldPlayer.ShotPower + fieldPlayer.ShotBonus).ToString();
						}
 				        else
                        {
							paramText = (fieldPlayer.ShotPower_FirstHalf + fieldPlayer.ShotBonus_FirstHalf).ToString();
   			            }
					}
	   		        paramTypeText = cutScene.paramTypeLabels[0];
					break;
				
				case	parameterType.Header:
					if(fieldPlayer)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = (fieldPlayer.Header + fieldPlayer.HeaderBonus).ToString();
						}
 				        else
                        {
							paramText = (fieldPlayer.Header_FirstHalf + fieldPlayer.HeaderBonus_FirstHalf).ToString();
   			            }
					}
	   		        paramTypeText = cutScene.paramTypeLabels[1];
					break;
	
				case	parameterType.Speed:

					if(fieldPlayer)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = (fieldPlayer.Speed + fieldPlayer.SpeedBonus).ToString();
						}
 				        else
                        {
							paramText = (fieldPlayer.Speed_FirstHalf + fieldPlayer.SpeedBonus_FirstHalf).ToString();
   			            }
					}
	   		        paramTypeText = cutScene.paramTypeLabels[2];
					break;
	
				
				case	parameterType.Toughness:
					if(fieldPlayer)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = (fieldPlayer.Toughness + fieldPlayer.ToughnessBonus).ToString();
						}
 				        else
                        {
							paramText = (fieldPlayer.Toughness_FirstHalf + fieldPlayer.ToughnessBonus_FirstHalf).ToString();
   			            }
					}
					else
					{
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = goalKeeper.Toughness.ToString();
						}
 				        else
                        {
							paramText = goalKeeper.Toughness_FirstHalf.ToString();
   			            }
						
					}
	   		        paramTypeText = cutScene.paramTypeLabels[3];
					break;
				
	
				case	parameterType.Agility:
					if(fieldPlayer)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = (fieldPlayer.Agility + fieldPlayer.AgilityBonus).ToString();
						}
 				        else
                        {
							paramText = (fieldPlayer.Agility_FirstHalf + fieldPlayer.AgilityBonus_FirstHalf).ToString();
   			            }
					}
	   		        paramTypeText =  cutScene.paramTypeLabels[4];
					break;
	
				
				case	parameterType.Assist:

					if(fieldPlayer)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = (fieldPlayer.Assist + fieldPlayer.AssistBonus).ToString();
						}
 				        else
                        {
							paramText = (fieldPlayer.Assist_FirstHalf + fieldPlayer.AssistBonus_FirstHalf).ToString();
   			            }
					}
	   		        paramTypeText = cutScene.paramTypeLabels[5];
					break;
				
	
				case	parameterType.Control:
					if(fieldPlayer)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = (fieldPlayer.Control + fieldPlayer.ControlBonus).ToString();
						}
 				        else
                        {
							paramText = (fieldPlayer.Control_FirstHalf + fieldPlayer.ControlBonus_FirstHalf).ToString();
   			            }
					}
	   		        paramTypeText =  cutScene.paramTypeLabels[6];
					break;
		
	
				
				case	parameterType.Defense:
					if(fieldPlayer)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = (fieldPlayer.Defense + fieldPlayer.DefenseBonus).ToString();
						}
 				        else
                        {
							paramText = (fieldPlayer.Defense_FirstHalf + fieldPlayer.DefenseBonus_FirstHalf).ToString();
   			            }
					}
					else
					{
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = goalKeeper.Defense.ToString();
						}
 				        else
                        {
							paramText = goalKeeper.Defense_FirstHalf.ToString();
   			            }
						
					}
	   		        paramTypeText =  cutScene.paramTypeLabels[7];
					break;
		
				
				case	parameterType.Jump:
					// Jump and Saving fill in the value and the name only for keepers. A field
					// player gets neither.
					if(goalKeeper)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = goalKeeper.Jump.ToString();
						}
 				        else
                        {
							paramText = goalKeeper.Jump_FirstHalf.ToString();
   			            }
	   		        paramTypeText =  cutScene.paramTypeLabels[8];
					}
					break;

					
				case	parameterType.Saving:
					if(goalKeeper)
    		        {
   			            if(cutScene.is2ndHalf || (cutScene.gameMaster != null && !cutScene.gameMaster.replay) )
						{
							paramText = goalKeeper.Saving.ToString();
						}
 				        else
                        {
							paramText = goalKeeper.Saving_FirstHalf.ToString();
   			            }
	   		        paramTypeText =  cutScene.paramTypeLabels[9];
					}
					break;
				
				}
			}
			
			
			yield return new WaitForSeconds(0.05f);

			labelController.DrawLine(player, duration);
			
			
			paramLabel.text = paramText;
			paramTypeLabel.text = paramTypeText;
		
		    labelController.uniformNumber.text = uniformNumber.ToString();
		    labelController.playerName.text = player.name;
	
			showParameter = false;
		}

		yield return true;
	}//	ShowParameter
	
	

	
	
    //‰Š‡“““ƒTƒ|[‚X •\Ž¦•ÏX
	IEnumerator UpdateDegreesOfSuccess(GameObject player)
	{
		if(changeDegreesOfSuccess){
			
			if((int)process-1 < 0 ){
				cutScene.degreesOfSuccess.number = 0;
			}
			else {
				cutScene.degreesOfSuccess.number = cutScene.theResult.degreesOfSuccess[(int)process-1];
			}
			cutScene.degreesOfSuccess.UpdateTheNumber(cutScene.theResult.degreesOfSuccess[(int)process]);

		}
		yield return true;		
	}
	
	
	
    //SEÄ¶
	IEnumerator PlaySE(CutScene.SE se, float waitTime)
	{
		var seFileName = string.Empty;
	
		string cheeringCrowd = string.Empty;
		string booingCrowd = string.Empty;
	
		switch(se)
		{
			case CutScene.SE.BALL_TOUCH:
				seFileName = CutScene.SE_BALL_TOUCH;
				break;
			
			case CutScene.SE.BALL_KICK:
				seFileName = CutScene.SE_BALL_KICK;
				break;
			
			case CutScene.SE.BOOING_OR_CHEERING_FOR_GOAL:
				if(cutScene.isBigStadium)
				{
					cheeringCrowd = "38_goal_L";     
					booingCrowd = "34_clap_L";   
				}
				else
				{
					cheeringCrowd = "37_goal_S";     
					booingCrowd = "33_clap_S";   
				}
				
				// For a goal at home, the player team's goal gets cheering and the other team's
				// goal gets booing. Away from home this is reversed.
				if(cutScene.isHomeGame){
					if(cutScene.team == cutScene.playerTeam){
						seFileName = cheeringCrowd;
					}
					else{
						seFileName = booingCrowd;
					}
				}
				else{
					if(cutScene.team == cutScene.playerTeam){
						seFileName = booingCrowd;
					}
					else{
						seFileName = cheeringCrowd;
					}
				}
				break;
		
			case CutScene.SE.BOOING_OR_CHEERING_FOR_SAVING:
				if(cutScene.isBigStadium)
				{
					cheeringCrowd = "34_clap_L";     
					booingCrowd = "39_kansei_sippai_L"; 
				}
				else
				{
					cheeringCrowd = "33_clap_S";     
					booingCrowd = "20_kansei_sippai"; 
				}
				
				
				// A save uses the opposite mapping: at home, cutScene.team being the player's team
				// gives booing.
				if(cutScene.isHomeGame){
					if(cutScene.team == cutScene.playerTeam){
						seFileName = booingCrowd;
					}
					else{
						seFileName = cheeringCrowd;
					}
				}
				else{
					if(cutScene.team == cutScene.playerTeam){
						seFileName = cheeringCrowd;
					}
					else{
						seFileName = booingCrowd;
					}
				}
				break;
			
			
			case CutScene.SE.CHEERING_FOR_PROMOTION:
				if(cutScene.isBigStadium)
				{
					cheeringCrowd = "38_goal_L";     
				}
				else
				{
					cheeringCrowd = "37_goal_S";     
				}
				seFileName = cheeringCrowd;
				break;		
		}
		
		yield return new WaitForSeconds(waitTime);
		Sound.PlaySe(seFileName);
		yield return true;
	}
	
	/// <summary>
	/// Returns whether any of the nine skills recorded in theResult matches skillFlag, inverted
	/// when reverseSkillFlag is set. Outside debug the match goes through the skill type table, so
	/// any skill listed for that logic id counts. In debug the enum values are compared directly.
	/// </summary>
	bool CheckSkillFlag()
	{
		FinishPattern result = cutScene.theResult;
		
		bool check = false;
		
		if(!cutScene.isDebug){

			SkillTypeData[] skillTypeData = SkillTypeDataManager.GetDataByLogicSkillId((int)skillFlag);
			
			//	logik_id ‚ª–¢“o˜^‚µ‚Ä‚¢‚é‚©
			if(skillTypeData == null)
			{
				// An unregistered logic id fails even when reverseSkillFlag is set, because this
				// returns before the inversion.
				return false;
			}
			
			if(FinishPatternUtil.IsContain(skillTypeData, new int[]{
				(int)result.initiaterUsedSkill,
				(int)result.initiaterOpponentSkill,
				(int)result.lastPasserUsedSkill,
				(int)result.lastPasserSecondSkill,
				(int)result.lastPasserOponentSkill,
				(int)result.shooterUsedSkill,
				(int)result.shooterSecondSkill,
				(int)result.shooterThirdSkill,
				(int)result.shooterOpponentSkill}))
			{
				check = true;
			}
		}
		else{			
			if( result.initiaterUsedSkill      == skillFlag ||
				result.initiaterOpponentSkill  == skillFlag ||
				result.lastPasserUsedSkill     == skillFlag ||
				result.lastPasserSecondSkill   == skillFlag ||
				result.lastPasserOponentSkill  == skillFlag ||
				result.shooterUsedSkill        == skillFlag ||
				result.shooterSecondSkill      == skillFlag ||
				result.shooterThirdSkill       == skillFlag ||
				result.shooterOpponentSkill    == skillFlag)
			{
				check = true;
			}
 			
		}
		
		
		// Same as check != reverseSkillFlag: check true with reverse true gives false, and check
		// false with reverse true gives true.
		if(check) {
			return	reverseSkillFlag ? false : true;
		}
		else {
			return reverseSkillFlag ? true : false;
		}
   	}
	
}
