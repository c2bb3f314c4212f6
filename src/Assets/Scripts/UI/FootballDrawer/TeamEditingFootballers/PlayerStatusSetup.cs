/*
 * Lets the user spread a footballer's bonus points over twelve abilities and submit them.
 * UpdateSelectPlayer sets the footballer and clears the counts, and AddPoint and SubPoint keep the
 * total between zero and the bonus. OnClickOKButton sends the counts and, on success, stores the
 * returned user and footballer data in GameStateManager, then either starts the challenge mission
 * clear sequence or ends. End reactivates the caller and sends it methodToInvoke.
 */
using UnityEngine;

/// <summary>
/// 選手の能力編集画面（ボーナスポイントの割り振り）
/// 終了すると scriptWithMethodToInvoke に OnPlayerStatusSetupEnd を送る
/// </summary>
public class PlayerStatusSetup : MonoBehaviour
{
	/// <summary>終了を知らせるスクリプト</summary>
	public MonoBehaviour	scriptWithMethodToInvoke;
	/// <summary>終了時に呼ぶメソッド</summary>
	public string			methodToInvoke = "OnPlayerStatusSetupEnd";

	/// <summary>編集中の選手</summary>
	OwnedFootballerData		playerData;
	/// <summary>割り振り前のボーナスポイント</summary>
	int						bonusPoint;
	/// <summary>割り振ったポイント（MessageSaveSelfTrainingState.SendParameter の並び）</summary>
	int[]					allocated = new int[PARAM_NUM];
	/// <summary>
	/// True from sending until the response arrives; OK and Cancel are ignored in the meantime.
	/// </summary>
	bool					isSending;
	/// <summary>チャレンジミッションのクリア演出</summary>
	Tutorial2Scene			objectT2scene;

	/// <summary>
	/// Index order of allocated runs from 0 kick to 11 saving, as copied field by field in
	/// OnClickOKButton.
	/// </summary>
	const int PARAM_NUM = 12;

	/// <summary>
	/// 編集する選手を設定する
	/// </summary>
	public void UpdateSelectPlayer( OwnedFootballerData _data )
	{
		playerData = _data;
		// A null footballer gives no points, so RestPoint starts at 0 and AddPoint refuses every
		// call.
		bonusPoint = ( _data != null ) ? _data.bonus_point : 0;
		// A fresh array drops the counts left from the previously edited footballer.
		allocated = new int[PARAM_NUM];
	}

	/// <summary>残りのボーナスポイント</summary>
	public int RestPoint
	{
		get
		{
			int sum = 0;
			foreach( int v in allocated ) sum += v;
			// For example, bonus 5 with counts 2 and 1 and the rest zero leaves 2.
			return bonusPoint - sum;
		}
	}

	/// <summary>能力にポイントを1足す</summary>
	public void AddPoint( int _param )
	{
		// Refusing at RestPoint 0 keeps the sum of the counts at or below bonusPoint.
		if( _param < 0 || _param >= PARAM_NUM || RestPoint <= 0 ) return;
		allocated[_param]++;
	}

	/// <summary>能力からポイントを1戻す</summary>
	public void SubPoint( int _param )
	{
		if( _param < 0 || _param >= PARAM_NUM || allocated[_param] <= 0 ) return;
		allocated[_param]--;
	}

	/// <summary>
	/// 決定：割り振りを送信して終了する
	/// </summary>
	public void OnClickOKButton()
	{
		if( isSending || playerData == null ) return;
		// These are equal only when nothing is allocated, so the screen closes without a request.
		if( RestPoint == bonusPoint )
		{
			End();
			return;
		}
		isSending = true;

		MessageSaveSelfTrainingState.SendParameter param = new MessageSaveSelfTrainingState.SendParameter();
		param.user_footballer_id = (int)playerData.id;
		param.kick		= allocated[0];
		param.heading	= allocated[1];
		param.speed		= allocated[2];
		param.toughness	= allocated[3];
		param.finish	= allocated[4];
		param.assist	= allocated[5];
		param.control	= allocated[6];
		param.defense	= allocated[7];
		param.strategy	= allocated[8];
		param.stamina	= allocated[9];
		param.jump		= allocated[10];
		param.saving	= allocated[11];

		new MessageSaveSelfTrainingState( (Network.Message message) => {
			MessageSaveSelfTrainingState res = (MessageSaveSelfTrainingState)message;
			// This is cleared before the success check, so after a failure the screen stays open
			// and OK can be pressed again.
			isSending = false;
			if( !message.IsSuccess ) return false;

			if( res.MyData != null )
			{
				GameStateManager.UpdateUserAndTutorial2Data( res.MyData );
			}
			if( res.OwnedFootballer != null && GameStateManager.OwnedFootballerData.Value != null )
			{
				GameStateManager.OwnedFootballerData.Value[res.OwnedFootballer.id] = res.OwnedFootballer;
				res.OwnedFootballer.SetupMyTeam();
			}
			// When the clear sequence starts, End waits for CallbackTutorial2 instead.
			if( StartT2MissionClear() == false )
			{
				End();
			}
			return true;
		}, param ).Send();
	}

	/// <summary>
	/// チャレンジミッションのクリアがあれば演出を始める（終わると CallbackTutorial2 から終了する）
	/// </summary>
	bool StartT2MissionClear()
	{
		UserData userData = GameStateManager.UserData.Value;
		if( userData == null || userData.tutorial2.progress != 1 || !userData.tutorial2.IsClear() ) return false;

		Instantiate( Resources.Load( Tutorial2Scene.PREFAB_PATH ) );
		objectT2scene = FindObjectOfType( typeof( Tutorial2Scene ) ) as Tutorial2Scene;
		if( objectT2scene == null ) return false;

		objectT2scene.StartClearActionWithClearBits( userData.tutorial2.clear_status, CallbackTutorial2 );
		userData.tutorial2.InitializeClearStatus();
		return true;
	}

	void CallbackTutorial2( int _result )
	{
		Destroy( objectT2scene.gameObject );
		objectT2scene = null;
		End();
	}

	/// <summary>
	/// 戻る：何も変えずに終了する
	/// </summary>
	public void OnClickCancelButton()
	{
		if( isSending ) return;
		End();
	}

	void End()
	{
		if( scriptWithMethodToInvoke != null )
		{
			// 呼び出し元は割り振りの間は非アクティブ（SendMessage は非アクティブには届かない）なので戻してから知らせる
			scriptWithMethodToInvoke.gameObject.SetActive( true );
			scriptWithMethodToInvoke.SendMessage( methodToInvoke, SendMessageOptions.DontRequireReceiver );
		}
	}
}
