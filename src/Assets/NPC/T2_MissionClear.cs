/*
 * Plays a two-step text animation on request. StartAction arms it. Update then shrinks the text
 * from three times its size to normal over 0.3 s, holds it for STEP2_WAIT seconds, and calls the
 * callback with 0 once. StartAction refuses to start again while the animation is running.
 */
using UnityEngine;

public class T2_MissionClear : MonoBehaviour {

	private enum STEP{
		NONE = 0,
		STEP1,		// 文字が縮みながら現れる
		STEP2,		// 表示したまま待つ
		END,
	};

	private Callback callback;
	public delegate void Callback(int _result);

	public GameObject objectText;		// 「MISSION CLEAR」

	private STEP actionStep = STEP.NONE;
	private int action_cnt;
	private float wait;
	private float STEP1_WAIT = 0.3f;
	protected float STEP2_WAIT = 1.5f;
	private float STEP1_SCALE = 3.0f;

	public void Awake()
	{
		GameStateManager.DeactivateChildren(
			objectText.gameObject, false);
		objectText.gameObject.SetActiveRecursively(false);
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
			if(action_cnt==0){
				GameStateManager.DeactivateChildren(
					objectText.gameObject, true);
				objectText.gameObject.SetActiveRecursively(true);
				// wait restarts on the first shown frame, so the delta added before the text
				// became visible does not count.
				wait = 0;
			}
			if(wait >= STEP1_WAIT){
				objectText.transform.localScale = new Vector3(1,1,1);
				actionStep = STEP.STEP2;
				action_cnt = 0;
				wait = 0;
				break;
			}
			// Linear shrink: at wait 0 the rate is 3.0, at 0.15 s it is 2.0, and it reaches 1.0 at
			// STEP1_WAIT.
			float rate = STEP1_SCALE - (STEP1_SCALE - 1) * wait / STEP1_WAIT;
			objectText.transform.localScale = new Vector3(rate,rate,1);
			action_cnt++;
			break;

		case STEP.STEP2:
			if(wait >= STEP2_WAIT){
				actionStep = STEP.END;
				action_cnt = 0;
				goto case STEP.END;
			}
			action_cnt++;
			break;

		case STEP.END:
			if(action_cnt==0){
				// Returning to NONE before the callback lets the callback start the animation
				// again.
				actionStep = STEP.NONE;
				if(callback != null){
					callback(0);
				}
			}
			action_cnt++;
			break;
		}
	}

	public bool StartAction(Callback _callback){
		if(actionStep != STEP.NONE){
			return false;
		}
		actionStep = STEP.STEP1;
		action_cnt = 0;
		wait = 0;
		callback = _callback;
		return true;
	}

}
