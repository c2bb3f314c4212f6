/*
 * Plays a one-shot break effect for four panel pieces. They start hidden, and StartAction arms a
 * step machine that Update advances one frame at a time. In STEP1 the pieces are shown and sent
 * along named iTween paths, and they grow and fade for STEP1_WAIT seconds. Then they are hidden
 * again, and END calls the callback with 0. STEP2 and STEP3 do nothing.
 */
using UnityEngine;

public class T2_PanelBreak : MonoBehaviour {

	private enum STEP{
		NONE = 0,
		STEP1,
		STEP2,
		STEP3,
		END,
	};

	private Callback callback;
	public delegate void Callback(int _result);

	public GameObject objectPartsLU;
	public GameObject objectPartsLB;
	public GameObject objectPartsRU;
	public GameObject objectPartsRB;
	public iTweenPath[] path_Parts;

	/// <summary>
	/// NONE means idle: Update returns at once and StartAction is accepted only in this state.
	/// </summary>
	private STEP actionStep = STEP.NONE;
	/// <summary>
	/// Frames spent in the current step; 0 marks a step's first frame, so entering a step resets
	/// it.
	/// </summary>
	private int action_cnt;
	/// <summary>
	/// Seconds added each Update while not idle; STEP1 resets it on its first frame.
	/// </summary>
	private float wait;
	private float STEP1_WAIT = 0.3f;

	/// <summary>
	/// Pieces are hidden both through DeactivateChildren and SetActiveRecursively, so nothing shows
	/// until STEP1 reveals them.
	/// </summary>
	public void Awake()
	{
		GameStateManager.DeactivateChildren(
			objectPartsLU.gameObject, false);
		GameStateManager.DeactivateChildren(
			objectPartsLB.gameObject, false);
		GameStateManager.DeactivateChildren(
			objectPartsRU.gameObject, false);
		GameStateManager.DeactivateChildren(
			objectPartsRB.gameObject, false);
		objectPartsLU.gameObject.SetActiveRecursively(false);
		objectPartsLB.gameObject.SetActiveRecursively(false);
		objectPartsRU.gameObject.SetActiveRecursively(false);
		objectPartsRB.gameObject.SetActiveRecursively(false);
	}

	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
		if(actionStep == STEP.NONE){
			return;
		}
		float delta = Time.deltaTime;
		wait += delta;

		switch(actionStep){
		case STEP.STEP1:
			// First STEP1 frame: reveal the pieces and start their tweens, each lasting STEP1_WAIT
			// so the motion ends when the fade does.
			if(action_cnt==0){
				GameStateManager.DeactivateChildren(
					objectPartsLU.gameObject, true);
				GameStateManager.DeactivateChildren(
					objectPartsLB.gameObject, true);
				GameStateManager.DeactivateChildren(
					objectPartsRU.gameObject, true);
				GameStateManager.DeactivateChildren(
					objectPartsRB.gameObject, true);
				objectPartsLU.gameObject.SetActiveRecursively(true);
				objectPartsLB.gameObject.SetActiveRecursively(true);
				objectPartsRU.gameObject.SetActiveRecursively(true);
				objectPartsRB.gameObject.SetActiveRecursively(true);
				iTween.MoveTo(objectPartsLU,iTween.Hash(
					"path",iTweenPath.GetPath("Path_PartsLU"),
					"time",STEP1_WAIT,
					"easeType",iTween.EaseType.easeInCubic,
					"movetopath",false,
					"orienttopath",false
					));
				iTween.MoveTo(objectPartsLB,iTween.Hash(
					"path",iTweenPath.GetPath("Path_PartsLB"),
					"time",STEP1_WAIT,
					"easeType",iTween.EaseType.easeInCubic,
					"movetopath",false,
					"orienttopath",false
					));
				iTween.MoveTo(objectPartsRU,iTween.Hash(
					"path",iTweenPath.GetPath("Path_PartsRU"),
					"time",STEP1_WAIT,
					"easeType",iTween.EaseType.easeInCubic,
					"movetopath",false,
					"orienttopath",false
					));
				iTween.MoveTo(objectPartsRB,iTween.Hash(
					"path",iTweenPath.GetPath("Path_PartsRB"),
					"time",STEP1_WAIT,
					"easeType",iTween.EaseType.easeInCubic,
					"movetopath",false,
					"orienttopath",false
					));
				// Timing for the scale and fade counts from the tween launch, not from the
				// StartAction call.
				wait = 0;
			}
			else{
				// Layers are copied from this object once, on the second STEP1 frame.
				if(action_cnt == 1){
					objectPartsLU.gameObject.layer = 
						this.gameObject.layer;
					objectPartsLB.gameObject.layer = 
						this.gameObject.layer;
					objectPartsRU.gameObject.layer = 
						this.gameObject.layer;
					objectPartsRB.gameObject.layer = 
						this.gameObject.layer;
				}
				// Once STEP1_WAIT has passed, the pieces are hidden and control falls into END in
				// the same frame with action_cnt 0, so the callback runs without an extra frame.
				if(wait >= STEP1_WAIT){
					GameStateManager.DeactivateChildren(
						objectPartsLU.gameObject, false);
					GameStateManager.DeactivateChildren(
						objectPartsLB.gameObject, false);
					GameStateManager.DeactivateChildren(
						objectPartsRU.gameObject, false);
					GameStateManager.DeactivateChildren(
						objectPartsRB.gameObject, false);
					objectPartsLU.gameObject.SetActiveRecursively(false);
					objectPartsLB.gameObject.SetActiveRecursively(false);
					objectPartsRU.gameObject.SetActiveRecursively(false);
					objectPartsRB.gameObject.SetActiveRecursively(false);
					actionStep = STEP.END;
					action_cnt = 0;
					goto case STEP.END;
				}
				// With STEP1_WAIT 0.3 and wait 0.15, rate = 0.5*1.5+1 = 1.75 and alpha =
				// (0.3-0.105)/0.3 = 0.65; scale heads toward 2.5 and alpha toward 0.3.
				float rate = wait/STEP1_WAIT * 1.5f + 1;
				float alpha = (STEP1_WAIT - wait*0.7f) / STEP1_WAIT;
				objectPartsLU.transform.localScale = new Vector3(rate,rate,1);
				objectPartsLB.transform.localScale = new Vector3(rate,rate,1);
				objectPartsRU.transform.localScale = new Vector3(rate,rate,1);
				objectPartsRB.transform.localScale = new Vector3(rate,rate,1);
				// Only the alpha is replaced; each piece keeps its own RGB.
				Color color = objectPartsLU.gameObject.renderer.material.color;
				color.a = alpha;
				objectPartsLU.gameObject.renderer.material.color = color;
				color = objectPartsLB.gameObject.renderer.material.color;
				color.a = alpha;
				objectPartsLB.gameObject.renderer.material.color = color;
				color = objectPartsRU.gameObject.renderer.material.color;
				color.a = alpha;
				objectPartsRU.gameObject.renderer.material.color = color;
				color = objectPartsRB.gameObject.renderer.material.color;
				color.a = alpha;
				objectPartsRB.gameObject.renderer.material.color = color;
			}
			action_cnt++;
			break;
			
		case STEP.STEP2:
			break;

		case STEP.STEP3:
			break;

		case STEP.END:
			// The state is set back to NONE before the callback, so the callback can start the
			// action again.
			if(action_cnt==0){
				actionStep = STEP.NONE;
				if(callback != null){
					callback(0);
				}
			}
			else{
			}
			action_cnt++;
			break;
		}
	}
	
	/// <summary>
	/// Returns false while busy. When _obj is given, its position is added to every node of each
	/// non-null path_Parts entry, so the shift builds on the nodes' current values.
	/// </summary>
	public bool StartAction(GameObject _obj,Callback _callback){
		if(actionStep != STEP.NONE){
			return false;
		}
		if(_obj != null){
			if(path_Parts != null){
				Vector3 pos = _obj.transform.position;
				for(int i = 0;i < path_Parts.Length;i++){
					if(path_Parts[i] != null){
						for(int i_n = 0;i_n < path_Parts[i].nodeCount;i_n++){
							path_Parts[i].nodes[i_n] += pos;
						}
					}
				}
			}
		}
		// The effect starts on the next Update.
		actionStep = STEP.STEP1;
		action_cnt = 0;
		wait = 0;
		callback = _callback;
		return true;
	}

}
