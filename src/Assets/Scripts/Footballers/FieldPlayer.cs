/*
 * Holds one field player's ability values and works out how much extra each ability earns from the
 * formation slot the player stands in, scaled by the player's tactics value and by constants
 * loaded from the match constant table. Positioning is the main path. It looks up the slot's bonus
 * category in Formation.positionBonus and, for four categories, picks a sub-role from skill ratios
 * and stat differences. It then runs a coroutine that fills the nine *Bonus fields, sums Total,
 * PlayerPower and bonusTotal, and tells the TeamManager to refresh the team total. The swap
 * methods exchange positionID, startingListIndex and world positions between two players, keep the
 * Team arrays, labels and icons in step, and then call Positioning again. The static methods
 * repeat the same bonus maths from OwnedFootballerData and TeamData, so a lineup can be scored
 * without a FieldPlayer in the scene.
 */
using UnityEngine;
using System.Collections;
using PlayerAvatar;

public class FieldPlayer : Player
{
    
    /// <summary>
    /// Sub-roles a slot can resolve to. In each of these enums MAX is the count of real values and
    /// sizes the typeRatio arrays in the selector methods, so a new role must go before MAX.
    /// </summary>
    public enum SideHalfType
    {
        SideHalf = 0,
        PlaceKicker,
        MAX,
    }
    
    public enum SideAttackingMidFielderType
    {
        SideAttacker = 0,
        ShadowStriker,
        MAX,
    }
    
    public enum CenterAttackingMidFielderType
    {
        PlayMaker = 0,
        ShadowStriker,
        ZeroTop,
        MAX,
    }
   
    public enum OneTopType
    {
        CenterForward = 0,
        Striker,
        MAX,
    }

	//ポジションIDパラメータ
	public int formationID; //フォーメーション設定

	public int[] Parameters = new int[ 14 ];
	
	/// <summary>
	/// Talent is an alias with the same value as Tactics (10), so both names select the same slot.
	/// </summary>
	public enum parameterIDs
	{
		Level,
		Exp,
		
		ShotPower,
		Header,
		Speed,
		Toughness,
		Agility,
		Assist,
		Control,
		Defense,
		Tactics,
		Stamina,
		Talent = Tactics,
	}

	/// <summary>
	/// After an in-range Positioning this equals PlayerPower plus bonusTotal, because all three
	/// sums use the same nine ability values and nine bonuses.
	/// </summary>
	public int Total = 0; //総合力

	public int PlayerPower;//選手の総合力
	public int bonusTotal;//布陣によるボーナス

	/// <summary>
	/// The base ability values are the inputs to the bonus formulas. Each *Bonus field holds the
	/// extra amount added on top. The _FirstHalf copies are written only by
	/// SaveParametersAndTacticalPointsInFirstHalf.
	/// </summary>
	public int ShotPower; //パラメータの数値をボーナスまで含んだ計算結果を代入
	public int ShotPower_FirstHalf; //パラメータの数値をボーナスまで含んだ計算結果を代入

	public int ShotBonus; //ボーナス
	public int ShotBonus_FirstHalf; //ボーナス

	public int Header;
	public int Header_FirstHalf;

	public int HeaderBonus;
	public int HeaderBonus_FirstHalf;

	public int Agility;
	public int Agility_FirstHalf;
	
	public int AgilityBonus;
	public int AgilityBonus_FirstHalf;

	public int Assist;
	public int Assist_FirstHalf;

	public int AssistBonus;
	public int AssistBonus_FirstHalf;

	public int Control;
	public int Control_FirstHalf;
	
	public int ControlBonus;
	public int ControlBonus_FirstHalf;
	
	public int Defense;
	public int Defense_FirstHalf;
	
	public int DefenseBonus;
	public int DefenseBonus_FirstHalf;
	
	public int Speed;
	public int Speed_FirstHalf;
	
	public int SpeedBonus;
	public int SpeedBonus_FirstHalf;
	
	public int Toughness;
	public int Toughness_FirstHalf;
	
	public int ToughnessBonus;
	public int ToughnessBonus_FirstHalf;
	
	public int Stamina;
	public int Stamina_FirstHalf;
	
	public int StaminaBonus;
	public int StaminaBonus_FirstHalf;

	/// <summary>
	/// Tactics is the tactics value that every instance bonus formula uses. It is not part of
	/// Total, PlayerPower or bonusTotal.
	/// </summary>
	public int Tactics;

	/// <summary>
	/// These four constants are static, so every FieldPlayer shares them. Awake sets them, and
	/// GetBonusTotalPoint loads any that are still 0f, so the static bonus helpers also work before
	/// any FieldPlayer has woken.
	/// </summary>
	public static float bonusRate; //戦術値の掛かり具合その１
	public static float threshold; //戦術値の掛かり具合その２
	public static float gkBonusFactor; //戦術値の掛かり具合その３
	public static float tacticalBonusDenomi; //戦術値の掛かり具合その４

	/// <summary>
	/// isDragged is set and read outside the code shown here.
	/// </summary>
	public bool isDragged = false; //ドラッグされてる状態
	
	/// <summary>
	/// When true, CB_Bonus and SB_Bonus skip the scene's keeper object. They take the keeper's
	/// defense from the saved team and owned-footballer data instead.
	/// </summary>
	public bool isNoGame = false;

	/// <summary>
	/// Loads the four tuning constants by key. Because they are static, a later Awake overwrites
	/// them with the same table values.
	/// </summary>
	private void Awake()
	{
		 // マッチ定数読み込み
		bonusRate =
			DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>
			.Get("BASE_TACTICAL_BONUS_FACTOR").floatValue;
		threshold =
			DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>
			.Get("MAX_TACTICAL_BONUS_RATE").floatValue;
		gkBonusFactor =
			DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>
			.Get ("GK_DEFENSE_BONUS_DENOMI").floatValue;
		tacticalBonusDenomi = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>
			.Get ("BASE_TACTICAL_BONUS_DENOMI").floatValue;
	}

	/// <summary>
	/// Puts the texture for this slot's number on the uniform, using the user's chosen number set
	/// (field_uniform.number_id).
	/// </summary>
	public void UpdateUniformNumber(int i)
	{
		UserData userData = GameStateManager.UserData.Value;
        int numberID = userData.field_uniform.number_id;
	
    	// The slot index is shifted to the number shown on the uniform. For example, slot 0 loads
    	// texture variant 2.
    	i += 2;//視覚上のタグに合わせる為

	   	SkinnedMeshRenderer skinnedmeshrenderer =
			gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		
		// マテリアルの数が足りない場合は早期リターン
	    int numMaterial = skinnedmeshrenderer.materials.Length;
		// A mesh with one material or none has no separate number material, so nothing changes.
		if( numMaterial <= 1) return;
		
	   	Material usePlayerNumberMaterial = null;
		int materialIndex =
			(int)PlayerAvatar.BodyPart.Number.
			GetMaterialIndexByMaterialName(
				PlayerAvatar.PlayerType.FieldPlayer,
				skinnedmeshrenderer.materials
			);
		// The named number material is used first. If it is not found, the last material is used
		// when there are six or fewer, otherwise index 6. For example, 4 materials gives index 3
		// and 9 materials gives index 6.
		if (materialIndex >= 0) {
		 	usePlayerNumberMaterial = skinnedmeshrenderer.materials[materialIndex];
		} else if (6 >= numMaterial) {
            		// マテリアル数が足りてない場合は
					//   1個以上あるから 最後尾のマテリアルをセットしておく
	 		usePlayerNumberMaterial = skinnedmeshrenderer.materials[numMaterial - 1];
		} else {
			usePlayerNumberMaterial = skinnedmeshrenderer.materials[6];
		}
		
		// The path is the texture root plus the field-player name format, filled with numberID, a
		// fixed 0 and the shifted slot number.
		string resId = string.Format(
			PlayerAvatar.AvatarDefine.RESOURCE_TEXTURE_PATH +
				PlayerAvatar.BodyPart.Number.GetNameFormat(
					PlayerAvatar.PlayerType.FieldPlayer
				),
			numberID,
			0,
			i
		);
	   	// The as cast gives null when nothing loads or the asset is not a Texture, and that null
	   	// is then assigned as the main texture.
	   	Texture texture = Resources.Load(resId) as Texture;
		usePlayerNumberMaterial.mainTexture = texture;

	}
	
    //要素を入れ替える
	public void ExchangeThePosition(FieldPlayer player)
	{	
		// Swaps lineup slots with another field player. The slot id, the starting list index and
		// the world position all move together, so the scene stays in step with the ids.
		int f = positionID;
		positionID = player.positionID;
		player.positionID = f;
		
		int num = startingListIndex;
		startingListIndex = player.startingListIndex;
		player.startingListIndex = num;

		// The position is captured before overwriting, so the other player gets this player's old
		// spot and not the copied one.
		Vector3 lastPos = this.transform.position;
		transform.position = player.gameObject.transform.position;
		player.gameObject.transform.position = lastPos;
				
		// Both players recompute bonuses for their new slots. This must come after the id swap,
		// because Positioning reads positionID.
		Positioning();
		player.Positioning();
	}

    //控え選手や控えGKとの選手交代
	public void DropIntoThePosition( FieldPlayer player, Vector3 lastPos, Team userTeam)
	{	
		// Fills the slot arrays in Team and the TeamManager labels and icons for a swap between
		// this player and a bench or field player. The TeamManager is optional: when none is
		// found, only the Team arrays change.
		TeamManager tm = FindObjectOfType( typeof(TeamManager) ) as TeamManager;

		// Keeps this player's old slot id, because positionID is overwritten further down.
		int position_id = positionID;
		
		// Slot ids below INDEX_START_BENCH index fieldPlayers directly. Ids from there up to
		// INDEX_START_RESERVER index subPlayers after subtracting INDEX_START_BENCH. Ids at or
		// above INDEX_START_RESERVER change no array here.
		if ( position_id < PlayerPositionLabel.INDEX_START_BENCH )
		{
			userTeam.fieldPlayers[position_id] = player.gameObject;
			if( tm != null )
			{
				tm.fieldPlayersLabel[position_id].text = player.gameObject.name;
				tm.fieldPlayerIcons[position_id].SetIcon( player.positionCategory );
			}
		}
		else if ( position_id < PlayerPositionLabel.INDEX_START_RESERVER )
		{						
			userTeam.subPlayers[position_id - PlayerPositionLabel.INDEX_START_BENCH] = player.gameObject;
			if( tm != null )
			{
				tm.subMembersLabel[position_id - PlayerPositionLabel.INDEX_START_BENCH].text = player.gameObject.name;
				tm.subMembersIcons[position_id - PlayerPositionLabel.INDEX_START_BENCH].SetIcon( player.positionCategory );
			}
		}
		//交代に出る選手を変更			
		if ( player.positionID < PlayerPositionLabel.INDEX_START_BENCH )
		{
			// Mirror step: this player's object goes into the slot the other player held, using
			// the same ranges as above.
			userTeam.fieldPlayers[player.positionID] = gameObject;
			if( tm != null )
			{
				tm.fieldPlayersLabel[player.positionID].text = gameObject.name;
				tm.fieldPlayerIcons[player.positionID].SetIcon( positionCategory );
			}
		}
		else if ( player.positionID < PlayerPositionLabel.INDEX_START_RESERVER )
		{			
			userTeam.subPlayers[player.positionID - PlayerPositionLabel.INDEX_START_BENCH] = gameObject;
			if( tm != null )
			{
				tm.subMembersLabel[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = gameObject.name;
				tm.subMembersIcons[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon( positionCategory );
			}
		}

		//ユーザーチームデータの変更を保存
		userTeam.SaveUserTeamData();
					
		// The save happens before the id swap, so the stored data comes from the arrays just
		// written, not from the positionID fields.
		positionID = player.positionID;
		player.positionID = position_id;
		
		int num = startingListIndex;
		startingListIndex = player.startingListIndex;
		player.startingListIndex = num;
				
		// This player moves to the other's current spot. The other player goes to lastPos, which
		// the caller supplies, for example where this player stood before a drag.
		transform.position = player.gameObject.transform.position;
		player.gameObject.transform.position = lastPos;
			
		Positioning();
		player.Positioning();
		// Both players are repositioned to refresh their bonuses and the team total, and then this
		// player's selection state is cleared.
		NotSelected();
	}

    //控えGKとの選手交代
	public void ChangeKeeperOnTheBench(GoalKeeper keeper, Vector3 lastPos, Team userTeam)
	{	
		// Swaps this field player with a goalkeeper. The keeper's positionID is used as a
		// subPlayers offset from INDEX_START_BENCH.
		TeamManager tm = FindObjectOfType( typeof(TeamManager) ) as TeamManager;
		
		int position_id = positionID;	
		//選手に差し替わるキーパーの処理
		if ( position_id < PlayerPositionLabel.INDEX_START_RESERVER )
		{
			// For slot ids below INDEX_START_RESERVER, the keeper takes this player's subPlayers
			// entry and gets the goalkeeper icon.
			userTeam.subPlayers[position_id - PlayerPositionLabel.INDEX_START_BENCH] = keeper.gameObject;
			if( tm != null )
			{
				tm.subMembersLabel[position_id - PlayerPositionLabel.INDEX_START_BENCH].text = keeper.gameObject.name;
				tm.subMembersIcons[position_id - PlayerPositionLabel.INDEX_START_BENCH].SetIcon( (int)PlayerPositionCategory.GoalKeeper );
			}
		}
		else
		{
			// In the reserves range only the reserves array is set, and the keeper's avatar outfit
			// is cleared when an AvatarController is found in its children.
			userTeam.reserves[position_id - PlayerPositionLabel.INDEX_START_RESERVER] = keeper.gameObject;
			
			// アバターが着ていた服を消す
	       	     PlayerAvatar.AvatarController avatar =
				keeper.gameObject.
					GetComponentInChildren< PlayerAvatar.AvatarController >();
				if( null != avatar)
				{
					avatar.CleanAvatar();
				}
		}
		//交代に出る選手を変更			
		userTeam.subPlayers[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH] = gameObject;
		// This player takes the keeper's bench entry and shows its own category icon.
		if( tm != null )
		{
			tm.subMembersLabel[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = gameObject.name;
			tm.subMembersIcons[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon( positionCategory );
		}

		//ユーザーチームデータの変更を保存
		userTeam.SaveUserTeamData();
		
		// The ids are swapped after saving, as in DropIntoThePosition.
		positionID = keeper.positionID;
		keeper.positionID = position_id;

		int num = startingListIndex;
		startingListIndex = keeper.startingListIndex;
		keeper.startingListIndex = num;
		
		transform.position = keeper.gameObject.transform.position;
		keeper.gameObject.transform.position = lastPos;	
		// Only this player is repositioned. The keeper's bonuses are not recomputed here.
		NotSelected();
		Positioning();
	}
	
	//交代で出場してくる選手に情報を入れ替える
	public void ChangedBySubstitute(FieldPlayer player)
	{
		// Hands this player's slot to the incoming substitute. The ids and list indices are
		// swapped, and the substitute appears where this player stands.
		int f = positionID;
		positionID = player.positionID;
		player.positionID = f;
		
		int num = startingListIndex;
		startingListIndex = player.startingListIndex;
		player.startingListIndex = num;

		player.gameObject.transform.position = gameObject.transform.position;
				
		// Visibility moves by toggling the first MeshRenderer in children: this player is hidden
		// and the substitute is shown. No object is destroyed or deactivated.
		gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
		player.gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
		
		// Only the substitute is repositioned, so this player keeps the bonus values from its old
		// slot.
		player.Positioning();
	}

	public void CopyParameters()
	{
	}

    //パラメータに対する各ポジションの倍率を適用(チームマネージャから呼び出し)
	public void Positioning()
	{
		// Uses the stored slot and passes update=true, so the uniform number is redrawn and the
		// TeamManager total refreshed.
		Positioning(
				 this.positionID//保持されている自分のポジションIDを引数に(controllerから呼び出し時)
				 ,true //処理内でUpdateTheTotalを呼ぶように
				 );
	}

    //パラメータに対する各ポジションの倍率を適用
    //controller or 他スクリプトから呼び出し時
	public void Positioning(int _id, bool _update)
	{
		// Ids above 9 lie outside the ten field slots that Formation.positionBonus is read for.
		// There the bonuses are zeroed, so Total equals PlayerPower and bonusTotal is 0.
		if( _id > 9 )
		{
			Reset_Bonus();

            Total = ShotPower + ShotBonus
                + Header + HeaderBonus
                + Agility + AgilityBonus
                + Assist + AssistBonus
                + Control + ControlBonus
                + Defense + DefenseBonus
                + Speed + SpeedBonus
                + Stamina + StaminaBonus
                + Toughness + ToughnessBonus;

            PlayerPower = ShotPower + Header + Agility + Assist + Control
                + Defense + Speed + Stamina + Toughness;

            // The early return skips the bonus lookup, so the formation row is never indexed with
            // an out-of-range id.
            bonusTotal = 0;
            if (_update)
            {
                TeamManager teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
                if (teamManager != null)
                {
                    teamManager.UpdateTheTotal(hisTeam);
                }
            }
			return;
		}
		
		if( _update )
		{
			// The uniform number is redrawn only for a full update. Callers passing false only
			// want the numbers recomputed.
			UpdateUniformNumber(_id);
		}

		//どのポジションボーナスを使うか
		int position_bonus = Formation.positionBonus[ formationID ][ _id ];

		//どのポジションボーナスを使うか
		switch( position_bonus)
		{			
            // For CB and SB, StartCoroutine runs the coroutine up to its first yield, and all
            // bonus fields are set before that yield. The sums below therefore see the new values
            // in the same call.
            case Formation.POS_BONUS_CB:
			    StartCoroutine(CB_Bonus());
			    break;
		    case Formation.POS_BONUS_SB:
		 	    StartCoroutine(SB_Bonus());
			    break;
		    case Formation.POS_BONUS_CH:
			    StartCoroutine(CH_Bonus());
			    break;
            case Formation.POS_BONUS_DH:
			    StartCoroutine(DH_Bonus());
			    break;
            // SH, SAM, CAM and OT each resolve to one of two bonus rows through the Select*
            // methods. If this is changed, GetPositionBonusID and GetBonusTotalPoint must change
            // the same way.
            case Formation.POS_BONUS_SH://サイドハーフ or プレースキッカー
                SideHalfType subTypeS = SelectSideHalfType();
                if (subTypeS == SideHalfType.SideHalf)
                {
				    StartCoroutine(SH_Bonus());
                }
                else if (subTypeS == SideHalfType.PlaceKicker)
                {
				    StartCoroutine(PlaceKicker_Bonus());
                }
				break;
            case Formation.POS_BONUS_SAM://サイドアタッカー or 2トップ
                SideAttackingMidFielderType subTypeSAM = SelectSideAttackingMidfielderType();
                if (subTypeSAM == SideAttackingMidFielderType.SideAttacker)
                {
				    StartCoroutine(SAM_Bonus());
                }
                else if (subTypeSAM == SideAttackingMidFielderType.ShadowStriker)
                {
				    StartCoroutine(SecondTop_Bonus());
                }
				break;
            case Formation.POS_BONUS_CAM://攻撃的MF or 2トップ
                CenterAttackingMidFielderType subTypeCAM = SelectCenterAttackingMidfielderType();
                if (subTypeCAM == CenterAttackingMidFielderType.PlayMaker)
                {
				    StartCoroutine(CAM_Bonus());
                }
                else if (subTypeCAM == CenterAttackingMidFielderType.ShadowStriker)
                {
				    StartCoroutine(SecondTop_Bonus());
                }
				break;
            case Formation.POS_BONUS_FW://FW
			    StartCoroutine(FW_Bonus());
				break;
            // This label mixes a BonusConstant value into the Formation case labels. The compiler
            // requires case labels to differ, so it cannot equal any other label here.
            case (int)BonusConstant.CFW://CF
			    StartCoroutine(CFW_Bonus());
				break;
            case Formation.POS_BONUS_WG://アタッカー
			    StartCoroutine(Wing_Bonus());
				break;
            case Formation.POS_BONUS_OT://CF or ストライカー
                OneTopType subTypeOT = SelectOneTopType();
                if (subTypeOT == OneTopType.CenterForward)
                {
				    StartCoroutine(CFW_Bonus());
                }
                else if (subTypeOT == OneTopType.Striker)
                {
				    StartCoroutine(OneTop_Bonus());
                }
				break;
            case Formation.POS_BONUS_ST://2トップのユース
			    StartCoroutine(SecondTop_Bonus());
				break;
            case Formation.POS_BONUS_PK://プレースキッカー
			    StartCoroutine(PlaceKicker_Bonus());
				break;		
            // For an unmatched category no coroutine runs, and the *Bonus fields keep whatever
            // values they already held, so those values still enter Total.
            default:
                break;
		}

		// Total adds the nine abilities and their nine bonuses. Tactics is not included.
		Total = ShotPower + ShotBonus
			+ Header + HeaderBonus
			+ Agility + AgilityBonus
			+ Assist + AssistBonus
			+ Control + ControlBonus
			+ Defense + DefenseBonus
			+ Speed + SpeedBonus
			+ Stamina + StaminaBonus
			+ Toughness + ToughnessBonus;
		
		PlayerPower = ShotPower + Header + Agility + Assist + Control
			+ Defense + Speed + Stamina + Toughness;

		// bonusTotal is only the bonus part, so Total minus PlayerPower gives the same number.
		bonusTotal = ShotBonus + HeaderBonus + AgilityBonus + AssistBonus + ControlBonus
					+ DefenseBonus + SpeedBonus + StaminaBonus + ToughnessBonus;

		// The TeamManager is looked up again so the team total is refreshed after this player's
		// numbers change.
		if( _update )
		{
			TeamManager teamManager =
				FindObjectOfType( typeof(TeamManager) ) as TeamManager;
		
			if( teamManager != null )
			{
				teamManager.UpdateTheTotal( hisTeam );
			}
		}
	}

	private IEnumerator CB_Bonus()
	{
		// Unlike most rows, the centre-back row gets defense from the defence-line formula, which
		// adds a share of the keeper's defense.
		int POS_ID = (int)BonusConstant.CB;//センターバック

        HeaderBonus = GetBonusPoint(Header,     DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).heading);
        ShotBonus = GetBonusPoint(ShotPower,    DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).kick);
        SpeedBonus = GetBonusPoint(Speed,       DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).speed);
        ToughnessBonus = GetBonusPoint(Toughness, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).toughness);
        AssistBonus = GetBonusPoint(Assist,     DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).assist);
        ControlBonus = GetBonusPoint(Control,   DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).control);

		// In a match the keeper comes from hisTeam's scene object. With isNoGame set, it comes
		// from saved data, as below.
		if(!isNoGame)
		{
        	DefenseBonus = GetDefenseLineBonus(Defense, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).defense);
		}
		else
		{
			// The keeper is the first owned footballer whose id equals
			// team.user_footballer_id_keeper.
			TeamData team = GameStateManager.TeamData.Value;
			OwnedFootballerData gk = null;
			foreach( OwnedFootballerData i in GameStateManager.OwnedFootballerData.Value.Values )
			{
				if( i.id == team.user_footballer_id_keeper )
				{
					gk = i;
					break;
				}
			}
			// The static overload takes the defender count from the saved formation, not from
			// hisTeam, and uses this player's Tactics.
			DefenseBonus = GetDefenseLineBonus(Tactics, Defense,
				DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).defense,
				team,
				gk.dynamicData.defense
			);
		}

        // The agility bonus uses the row's finish rate, and SetBonusPoints pairs them the same
        // way.
        AgilityBonus = GetBonusPoint(Agility,   DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).finish);
        StaminaBonus = GetBonusPoint(Stamina,   DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).stamina);

        // Name takes the row's description. Here it is set before the first yield, so it changes
        // within the Positioning call.
        Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		yield return true;//終了
	}

	private IEnumerator SB_Bonus()
	{
		// Same steps as CB_Bonus but reads the side-back row: the defense bonus comes from the
		// defence-line formula and the other eight from GetBonusPoint.
		int POS_ID = (int)BonusConstant.SB;
        HeaderBonus = GetBonusPoint(Header, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).heading);
        ShotBonus = GetBonusPoint(ShotPower, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).kick);
        SpeedBonus = GetBonusPoint(Speed, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).speed);
        ToughnessBonus = GetBonusPoint(Toughness, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).toughness);
        AssistBonus = GetBonusPoint(Assist, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).assist);
        ControlBonus = GetBonusPoint(Control, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).control);

		if(!isNoGame)
		{
        	DefenseBonus = GetDefenseLineBonus(Defense, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).defense);
		}
		else
		{
			TeamData team = GameStateManager.TeamData.Value;
			OwnedFootballerData gk = null;
			foreach( OwnedFootballerData i in GameStateManager.OwnedFootballerData.Value.Values )
			{
				if( i.id == team.user_footballer_id_keeper )
				{
					gk = i;
					break;
				}
			}

			DefenseBonus = GetDefenseLineBonus(Tactics, Defense,
				DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).defense,
				team,
				gk.dynamicData.defense
			);
		}
		AgilityBonus = GetBonusPoint(Agility, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).finish);
        StaminaBonus = GetBonusPoint(Stamina, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).stamina);
        
        Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		yield return true;//終了
	}

	private IEnumerator DH_Bonus()
	{
		// StartCoroutine on SetBonusPoints runs all nine assignments before that routine's only
		// yield. The bonuses are therefore in place when Positioning adds up the totals.
		int POS_ID = (int)BonusConstant.DH;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		// This line runs only after the nested coroutine finishes, which is at least one frame
		// later. Name updates after the totals do.
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		
		yield return true;//終了
	}

	private IEnumerator CH_Bonus()
	{
		int POS_ID = (int)BonusConstant.CH;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		
		yield return true;//終了
	}

	private IEnumerator SH_Bonus()
	{
		int POS_ID = (int)BonusConstant.SH;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

		yield return true;//終了
	}

	private IEnumerator SAM_Bonus()
	{
		int POS_ID = (int)BonusConstant.SAM;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

		yield return true;//終了
	}

	private IEnumerator CAM_Bonus()
	{
		int POS_ID = (int)BonusConstant.CAM;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		
		yield return true;//終了
	}

	private IEnumerator FW_Bonus()
	{
		int POS_ID = (int)BonusConstant.FW;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		
		yield return true;//終了
	}

	private IEnumerator Wing_Bonus()
	{
		int POS_ID = (int)BonusConstant.Wing;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		
		yield return true;//終了
	}

	private IEnumerator CFW_Bonus()
	{
		int POS_ID = (int)BonusConstant.CFW;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		
		yield return true;//終了
	}

	private IEnumerator OneTop_Bonus()
	{
		int POS_ID = (int)BonusConstant.OneTop;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		
		yield return true;//終了
	}

	private IEnumerator SecondTop_Bonus()
	{
		int POS_ID = (int)BonusConstant.SecondTop;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;
		
		yield return true;
	}

	private IEnumerator PlaceKicker_Bonus()
	{
		int POS_ID = (int)BonusConstant.PlaceKicker;
		yield return StartCoroutine( SetBonusPoints( POS_ID ) );
		Name = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(POS_ID).description;

		yield return true;
	}

	//ボーナスをリセット
	private void Reset_Bonus()
	{
		// Zeroes all nine bonuses so out-of-field slots carry no bonus over from a previous slot.
		HeaderBonus = 0;
		ShotBonus = 0;
		SpeedBonus = 0;
		ToughnessBonus = 0;
		AssistBonus = 0;
		ControlBonus = 0;
		DefenseBonus = 0;
		AgilityBonus = 0;
		StaminaBonus = 0;
	}

    //布陣で使用するポジション別特殊ボーナスIDの取得
	public int GetPositionBonusID(int _position_id)
	{
        // Returns -1 for slots outside 0..9. Otherwise it returns the slot's bonus category,
        // replaced for SH, SAM, CAM and OT by the BonusConstant row chosen by the same selectors
        // Positioning uses.
        int pos_bonus = -1;
        if (_position_id >= 0
            && _position_id < 10)
        {
            //どのポジションボーナスを使うか
            int position_bonus = Formation.positionBonus[formationID][_position_id];

            pos_bonus = position_bonus;
            // Categories with an empty case keep the raw Formation value from just above.
            switch (position_bonus)
            {
                case Formation.POS_BONUS_CB:
                    break;
                case Formation.POS_BONUS_SB:
                    break;
                case Formation.POS_BONUS_CH:
                    break;
                case Formation.POS_BONUS_DH:
                    break;
                case Formation.POS_BONUS_SH://サイドハーフ or プレースキッカー
                    SideHalfType subTypeS = SelectSideHalfType();
                    if (subTypeS == SideHalfType.SideHalf)
                    {
                        pos_bonus = (int)BonusConstant.SH;
                    }
                    else if (subTypeS == SideHalfType.PlaceKicker)
                    {
                        pos_bonus = (int)BonusConstant.PlaceKicker;
                    }
                    break;
                case Formation.POS_BONUS_SAM://サイドアタッカー or 2トップ
                    SideAttackingMidFielderType subTypeSAM = SelectSideAttackingMidfielderType();
                    if (subTypeSAM == SideAttackingMidFielderType.SideAttacker)
                    {
                        pos_bonus = (int)BonusConstant.SAM;
                    }
                    else if (subTypeSAM == SideAttackingMidFielderType.ShadowStriker)
                    {
                        pos_bonus = (int)BonusConstant.SecondTop;
                    }
                    break;
                case Formation.POS_BONUS_CAM://攻撃的MF or 2トップ
                    CenterAttackingMidFielderType subTypeCAM = SelectCenterAttackingMidfielderType();
                    if (subTypeCAM == CenterAttackingMidFielderType.PlayMaker)
                    {
                        pos_bonus = (int)BonusConstant.CAM;
                    }
                    else if (subTypeCAM == CenterAttackingMidFielderType.ShadowStriker)
                    {
                        pos_bonus = (int)BonusConstant.SecondTop;
                    }
                    break;
                case Formation.POS_BONUS_FW://FW
                    pos_bonus = position_bonus;
                    break;
                case (int)BonusConstant.CFW://CF
                    break;
                case Formation.POS_BONUS_WG://アタッカー
                    break;
                case Formation.POS_BONUS_OT://CF or ストライカー
                    OneTopType subTypeOT = SelectOneTopType();
                    if (subTypeOT == OneTopType.CenterForward)
                    {
                        pos_bonus = (int)BonusConstant.CFW;
                    }
                    else if (subTypeOT == OneTopType.Striker)
                    {
                        pos_bonus = (int)BonusConstant.OneTop;
                    }
                    break;
                case Formation.POS_BONUS_ST://2トップのユース
                    break;
                case Formation.POS_BONUS_PK://プレースキッカー
                    break;
                default:
                    break;
            }
        }

        return pos_bonus;

    }

    //ボーナス計算 任意指定パラメータ版
	private int GetBonusPoint(int parameter, float rate)
	{
		//戦術値　適正値超え判定
		float baseTactical;
		// Both extra factors use the smaller of parameter and Tactics. With, say, bonusRate 0.1,
		// denominator 200 and Tactics 50, a parameter of 80 gives 0.1×1.5×1.5×1.25 = 0.28125,
		// while a parameter of 30 gives 0.1×1.5×1.3×1.15 ≈ 0.224.
		if (parameter >= Tactics)
		{
			baseTactical = bonusRate * (1 + Tactics / 100f) * (1 + Tactics / 100f) * (1 + Tactics / tacticalBonusDenomi);
		}
		else
		{
			baseTactical = bonusRate * (1 + Tactics / 100f) * (1 + parameter / 100f) * (1 + parameter / tacticalBonusDenomi);
		}

		// The raw bonus is parameter × rate × factor, truncated. With rate 1 and the factor
		// 0.28125 above, 80 gives 22.
		int point = (int)(parameter * rate * baseTactical);
		// The bonus is capped at parameter × threshold. With threshold 0.2, the 22 above becomes
		// 16. A parameter of 0 always gives 0.
		return point > parameter * threshold? (int)(parameter * threshold): (int)point;
	}

    //ボーナス計算 任意指定パラメータ版 静的関数
	private static int GetBonusPoint(OwnedFootballerData _data, int parameter, float rate)
	{
		// Same formula as the instance version, but the tactics value is the footballer's stored
		// strategy, not a Tactics field.
		int tactic = _data.dynamicData.strategy;
		//戦術値　適正値超え判定
		float baseTactical;
		if (parameter >= tactic)
		{
			baseTactical = bonusRate * (1 + tactic / 100f) * (1 + tactic / 100f) * (1 + tactic / tacticalBonusDenomi);
		}
		else
		{
			baseTactical = bonusRate * (1 + tactic / 100f) * (1 + parameter / 100f) * (1 + parameter / tacticalBonusDenomi);
		}
		
		int point = (int)(parameter * rate * baseTactical);
		return point > parameter * threshold? (int)(parameter * threshold): (int)point;
	}

	public void SaveParametersAndTacticalPointsInFirstHalf()
	{
		// Copies the nine abilities and their current bonuses. Calling this after Positioning
		// keeps a pair that matches that slot.
		ShotPower_FirstHalf = ShotPower;
		ShotBonus_FirstHalf = ShotBonus;

		Header_FirstHalf = Header;
		HeaderBonus_FirstHalf = HeaderBonus;

		Speed_FirstHalf = Speed;
		SpeedBonus_FirstHalf = SpeedBonus;

		Toughness_FirstHalf = Toughness;
		ToughnessBonus_FirstHalf = ToughnessBonus;

		Agility_FirstHalf = Agility;
		AgilityBonus_FirstHalf = AgilityBonus;

		Assist_FirstHalf = Assist;
		AssistBonus_FirstHalf = AssistBonus;

		Control_FirstHalf = Control;
		ControlBonus_FirstHalf = ControlBonus;

		Defense_FirstHalf = Defense;
		DefenseBonus_FirstHalf = DefenseBonus;

		Stamina_FirstHalf = Stamina;
		StaminaBonus_FirstHalf = StaminaBonus;
	}

    //ボーナス計算 ディフェンスライン
	private int GetDefenseLineBonus(int parameter, float rate)
	{
		// With no team there is no keeper to share from, so the defence-line bonus is 0.
		if( hisTeam == null)
		{
			return 0;
		}

		// ディフェンスラインボーナス計算はここで行う
		GameObject goalKeeper = hisTeam.goalKeeper;
		GoalKeeper gk = goalKeeper.GetComponent<GoalKeeper>();
		float gkDefenceDynamic = gk.Defense;

		// The keeper's defense is split evenly among the defenders in the back line. For example,
		// 90 over a back three gives 30 each.
		int lastLineNum = hisTeam.roleIndex[ (int)PlayerPosCategory.Defence ].Length;
		gkDefenceDynamic /= lastLineNum;

		//戦術値　適正値超え判定
		float baseTactical;
		if (parameter >= Tactics)
		{
		baseTactical = bonusRate
			* (1 + Tactics / 100f)
			* (1 + Tactics / 100f)
			* (1 + Tactics / tacticalBonusDenomi);
		}
		else
		{
		baseTactical = bonusRate
			* (1 + Tactics / 100f)
			* (1 + parameter / 100f)
			* (1 + parameter / tacticalBonusDenomi);
		}

		int point = (int)(parameter * rate * baseTactical);
		// The keeper share is parameter × (share / gkBonusFactor) × factor. For example, 60 ×
		// (30/100) × 0.2 gives 3.
		int gkDefenceBonus = (int)( parameter
			* (gkDefenceDynamic / gkBonusFactor) * baseTactical);

		// GKの守備値/ボーナス値が プレイヤーのDF値を超えていた場合は
		// プレイヤーDF値任せにする。
		if( point < gkDefenceBonus)
		{
			// The keeper share never exceeds the defender's own bonus, so the combined value is at
			// most twice the plain bonus.
			gkDefenceBonus = point;
		}
		// With a plain bonus of 12 and a keeper share of 3 this gives 15, before the threshold cap
		// below.
		point += gkDefenceBonus;

		return point > parameter * threshold? (int)(parameter * threshold): (int)point;
	}

	// ボーナス計算 ディフェンスライン 静的関数
	private static int GetDefenseLineBonus(int tactics, int parameter,
		float rate, TeamData _team, int _gk_defense )
	{
		// Same as the instance defence-line bonus. The keeper defense and tactics come in as
		// arguments, so no scene objects are needed.
		float gkDefenceDynamic = _gk_defense;

		// The back-line size comes from the saved formation. TeamData formation ids start at 1,
		// hence the -1.
		int lastLineNum = Formation.GetLastLineNum( _team.formation_id - 1 );
		gkDefenceDynamic /= lastLineNum;

		//戦術値　適正値超え判定
		float baseTactical;
		if (parameter >= tactics)
		{
		baseTactical = bonusRate
			* (1 + tactics / 100f)
			* (1 + tactics / 100f)
			* (1 + tactics / tacticalBonusDenomi);
		}
		else
		{
		baseTactical = bonusRate
			* (1 + tactics / 100f)
			* (1 + parameter / 100f)
			* (1 + parameter / tacticalBonusDenomi);
		}

		int point = (int)(parameter * rate * baseTactical);
		int gkDefenceBonus = (int)( parameter
			* (gkDefenceDynamic / gkBonusFactor) * baseTactical);

		// GKの守備値/ボーナス値が プレイヤーのDF値を超えていた場合は
		// プレイヤーDF値任せにする。
		if( point < gkDefenceBonus)
		{
			gkDefenceBonus = point;
		}
		point += gkDefenceBonus;

		return point > parameter * threshold? (int)(parameter * threshold): (int)point;
	}

	//一括してボーナス率に反映させるときに
	private IEnumerator SetBonusPoints( int position_id )
	{
		// Every ability reads its rate from the same PositionBonusData row, chosen by position_id.
		HeaderBonus = GetBonusPoint(Header, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).heading);
		ShotBonus = GetBonusPoint(ShotPower, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).kick);
		SpeedBonus = GetBonusPoint(Speed, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).speed);
		ToughnessBonus = GetBonusPoint(Toughness, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).toughness);
		AssistBonus = GetBonusPoint(Assist, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).assist);
		ControlBonus = GetBonusPoint(Control, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).control);
		// In this shared path defense uses the plain formula, with no keeper share. Only CB and SB
		// use the defence-line version.
		DefenseBonus = GetBonusPoint(Defense, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).defense);
		AgilityBonus = GetBonusPoint(Agility, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).finish);
		StaminaBonus = GetBonusPoint(Stamina, DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(position_id).stamina);

		// The only yield comes after all assignments, which lets callers that start this routine
		// read the bonuses straight away.
		yield return true;
	}

    //指定ポジションIDの全ボーナス数値の取得 静的関数 ボーナス込のパラメータ値用
	public static int GetThisPlayersTotalBonus(OwnedFootballerData _data, int bonusIndex)
	{
		// Adds the nine static bonuses for one bonus row, using the footballer's strategy in place
		// of Tactics. The result is one combined number, not per-ability values.
		int bonus = 0;

		bonus += GetBonusPoint( _data, _data.dynamicData.heading,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).heading);

		bonus += GetBonusPoint( _data, _data.dynamicData.kick,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).kick);

		bonus += GetBonusPoint( _data, _data.dynamicData.speed,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).speed);

		bonus += GetBonusPoint( _data, _data.dynamicData.toughness,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).toughness);

		bonus += GetBonusPoint( _data, _data.dynamicData.assist,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).assist);

		bonus += GetBonusPoint( _data, _data.dynamicData.control,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).control);

		bonus += GetBonusPoint( _data, _data.dynamicData.defense,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).defense);

		bonus += GetBonusPoint( _data, _data.dynamicData.finish,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).finish);

		bonus += GetBonusPoint( _data, _data.dynamicData.stamina,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).stamina);

		return bonus;
	}

    //指定ポジションIDの全ボーナス数値の取得 静的関数 ボーナス込のパラメータ値用
	public static int GetThisDefendersTotalBonus(OwnedFootballerData _data, int bonusIndex,
		TeamData _team, int _gk_defense )
	{
		int bonus = 0;

		bonus += GetBonusPoint( _data, _data.dynamicData.heading,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).heading);

		bonus += GetBonusPoint( _data, _data.dynamicData.kick,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).kick);

		bonus += GetBonusPoint( _data, _data.dynamicData.speed,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).speed);

		bonus += GetBonusPoint( _data, _data.dynamicData.toughness,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).toughness);

		bonus += GetBonusPoint( _data, _data.dynamicData.assist,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).assist);

		bonus += GetBonusPoint( _data, _data.dynamicData.control,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).control);

		// Defense here uses the defence-line formula with the given keeper defense. This is the
		// only difference from GetThisPlayersTotalBonus.
		bonus += GetDefenseLineBonus( _data.dynamicData.strategy,
			_data.dynamicData.defense,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).defense,
			_team, _gk_defense);

		bonus += GetBonusPoint( _data, _data.dynamicData.finish,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).finish);

		bonus += GetBonusPoint( _data, _data.dynamicData.stamina,
			DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIndex).stamina);

		return bonus;
	}

    //指定選手の指定ポジションにおけるボーナス数値の取得 静的関数 ボーナス込のパラメータ値用
	public static int GetBonusTotalPoint(
		OwnedFootballerData _data, TeamData _team, int _position_id, int _gk_defense )
	{
		// A missing team or formation_id 0 gives no bonus, before the constants or the formation
		// table are touched.
		if( _team == null )
		{
			return 0;
		}
		if( _team.formation_id == 0 )
		{
			return 0;
		}

		int bonusValue = 0;

		// TeamData's formation_id is shifted down by one to index Formation.positionBonus.
		int formation_id = _team.formation_id - 1;

		// マッチ定数読み込み
		if(  tacticalBonusDenomi == 0f)
		{
			// Each constant is loaded only while it is still 0f, so values already set in Awake
			// are kept.
			tacticalBonusDenomi = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get ("BASE_TACTICAL_BONUS_DENOMI").floatValue;
		}
		if(  bonusRate == 0f)
		{
			bonusRate = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get ("BASE_TACTICAL_BONUS_FACTOR").floatValue;
		}
		if( threshold == 0f)
		{
			threshold = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get ("MAX_TACTICAL_BONUS_RATE").floatValue;
		}
		if( gkBonusFactor == 0f)
		{
			gkBonusFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get ("GK_DEFENSE_BONUS_DENOMI").floatValue;
		}

		// A null footballer skips the lookup and returns 0.
		if( _data != null)
		{
			//どのポジションボーナスを使うか
			int position_bonus = Formation.positionBonus[ formation_id ][ _position_id ];

			// This table matches Positioning's dispatch. CB and SB include the keeper share, the
			// four sub-role categories resolve through the *_Static selectors, and every other
			// category scores with its own id as the bonus row.
			switch( position_bonus)
			{
				// The category value is used directly as the PositionBonusData row id here.
				case Formation.POS_BONUS_CB:
				{
					bonusValue = GetThisDefendersTotalBonus(_data, position_bonus, _team, _gk_defense);
				}
				break;
				case Formation.POS_BONUS_SB:
				{
					bonusValue = GetThisDefendersTotalBonus(_data, position_bonus, _team, _gk_defense);
				}
				break;
				case Formation.POS_BONUS_CH:
				{
					bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				}
				break;
				case Formation.POS_BONUS_DH:
				{
					bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				}
				break;
			// The chosen sub-role replaces position_bonus with its BonusConstant row before
			// scoring.
			case Formation.POS_BONUS_SH://サイドハーフ or プレースキッカー
				SideHalfType subTypeSH = SelectSideHalfType_Static(_data);
				if (subTypeSH == SideHalfType.SideHalf)
				{
					position_bonus = (int)BonusConstant.SH;
				}
				else if (subTypeSH == SideHalfType.PlaceKicker)
				{
					position_bonus = (int)BonusConstant.PlaceKicker;
				}
				bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				break;
			case Formation.POS_BONUS_SAM://サイドアタッカー or 2トップ
				SideAttackingMidFielderType subTypeSAM = SelectSideAttackingMidfielderType_Static(_data);
				if (subTypeSAM == SideAttackingMidFielderType.SideAttacker)
				{
					position_bonus = (int)BonusConstant.SAM;
				}
				else if (subTypeSAM == SideAttackingMidFielderType.ShadowStriker)
				{
					position_bonus = (int)BonusConstant.SecondTop;
				}
				bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				break;
			case Formation.POS_BONUS_CAM://攻撃的MF or 2トップ
				CenterAttackingMidFielderType subTypeCAM = SelectCenterAttackingMidfielderType_Static(_data);
				if (subTypeCAM == CenterAttackingMidFielderType.PlayMaker)
				{
					position_bonus = (int)BonusConstant.CAM;
				}
				else if (subTypeCAM == CenterAttackingMidFielderType.ShadowStriker)
				{
					position_bonus = (int)BonusConstant.SecondTop;
				}
				bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				break;
			case Formation.POS_BONUS_FW://FW
				{
					bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				}
				break;
			case Formation.POS_BONUS_WG://アタッカー
				{
					bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				}
				break;
			case Formation.POS_BONUS_OT://CF or ストライカー
				OneTopType subTypeOT = SelectOneTopType_Static(_data);
				if (subTypeOT == OneTopType.CenterForward)
				{
					position_bonus = (int)BonusConstant.CFW;
				}
				else if (subTypeOT == OneTopType.Striker)
				{
					position_bonus = (int)BonusConstant.OneTop;
				}
				bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				break;
			case Formation.POS_BONUS_ST://2トップのユース
				{
					bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				}
				break;
			case Formation.POS_BONUS_PK://プレースキッカー
				{
					bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
				}
				break;
				// Any category not listed above is still scored, using its own id as the row.
				default:
					bonusValue = GetThisPlayersTotalBonus(_data, position_bonus);
					break;
			}
		}
		return bonusValue;
	}
	/// <summary>
	/// Scores PlayMaker as its skill group ratio plus any lead of Control+Assist over
	/// Agility+Speed. ShadowStriker scores only the reverse lead.
	/// </summary>
	public CenterAttackingMidFielderType SelectCenterAttackingMidfielderType()
	{
		// Index order in this array follows the enum values, which the loop below turns back into
		// a type.
		int[] typeRatio = new int[(int)CenterAttackingMidFielderType.MAX];
		CenterAttackingMidFielderType type = CenterAttackingMidFielderType.PlayMaker;
		typeRatio[(int)CenterAttackingMidFielderType.PlayMaker]    //プレーメーカー
			= FinishPatternUtil.GetTotalRatioInGroup(
				this, SkillGroupCategory.PS_PlayMaker
			);
		typeRatio[(int)CenterAttackingMidFielderType.ShadowStriker] = 0; //シャドウストライカー

		// Only the winning side gets the difference. For example, with ratio 10, Control 60,
		// Assist 50, Agility 70 and Speed 55, 110 loses to 125, so ShadowStriker scores 15 and
		// beats 10.
		if (Control + Assist >= Agility + Speed)
		{
			typeRatio[(int)CenterAttackingMidFielderType.PlayMaker] += Control + Assist - (Agility + Speed);
		}
		else
		{
			typeRatio[(int)CenterAttackingMidFielderType.ShadowStriker] += Agility + Speed - (Control + Assist);
		}

		// Picks the strictly highest score above 0. A tie keeps the earlier index, and if every
		// score is 0 or less the default PlayMaker stays.
		for (int i = 0, level = 0; i < typeRatio.Length; i++)
		{
			if (level < typeRatio[i])
			{
				level = typeRatio[i];
				switch (i)
				{
				    case (int)CenterAttackingMidFielderType.PlayMaker:
					    type = CenterAttackingMidFielderType.PlayMaker;
					    break;
				    case (int)CenterAttackingMidFielderType.ShadowStriker:
					    type = CenterAttackingMidFielderType.ShadowStriker;
					    break;
				    default:
					    break;
				}
			}
		}
		return type;
	}

	/// <summary>
	/// Same scoring as the centre version, but SideAttacker uses the PS_SideAttacker skill group
	/// and is the default.
	/// </summary>
	public SideAttackingMidFielderType SelectSideAttackingMidfielderType()
	{
		int[] typeRatio = new int[(int)SideAttackingMidFielderType.MAX];
		SideAttackingMidFielderType type = SideAttackingMidFielderType.SideAttacker;
		typeRatio[(int)SideAttackingMidFielderType.SideAttacker]    //サイドアタッカー
			= FinishPatternUtil.GetTotalRatioInGroup(
				this, SkillGroupCategory.PS_SideAttacker
			);
		typeRatio[(int)SideAttackingMidFielderType.ShadowStriker] = 0; //シャドウストライカー

		if (Control + Assist >= Agility + Speed)
		{
			typeRatio[(int)SideAttackingMidFielderType.SideAttacker] += Control + Assist - (Agility + Speed);
		}
		else
		{
			typeRatio[(int)SideAttackingMidFielderType.ShadowStriker] += Agility + Speed - (Control + Assist);
		}

		for (int i = 0, level = 0; i < typeRatio.Length; i++)
		{
			if (level < typeRatio[i])
			{
				level = typeRatio[i];
				switch (i)
				{
				    case (int)SideAttackingMidFielderType.SideAttacker:
					    type = SideAttackingMidFielderType.SideAttacker;
					    break;
				    case (int)SideAttackingMidFielderType.ShadowStriker:
					    type = SideAttackingMidFielderType.ShadowStriker;
					    break;
				    default:
					    break;
				}
			}
		}
		return type;
	}

	/// <summary>
	/// Both sides start from their own skill group ratios. The stat lead of Speed+Defense over
	/// Control+ShotPower, or the reverse, is then added to one side.
	/// </summary>
	public SideHalfType SelectSideHalfType()
	{
		SideHalfType type = SideHalfType.SideHalf;
		int[] typeRatio = new int[(int)SideHalfType.MAX];
		typeRatio[(int)SideHalfType.SideHalf]    //サイドハーフ
			= FinishPatternUtil.GetTotalRatioInGroup(
				this, SkillGroupCategory.PS_SideHalf
			);
		typeRatio[(int)SideHalfType.PlaceKicker] //プレースキッカー
			= FinishPatternUtil.GetTotalRatioInGroup(
				this, SkillGroupCategory.PS_PlaceKicker
			);

		// For example, with Speed 70, Defense 40, Control 50 and ShotPower 45, 110 beats 95, so
		// SideHalf gains 15.
		if (Speed + Defense >= Control + ShotPower)
		{
			typeRatio[(int)SideHalfType.SideHalf] += Speed + Defense - (Control + ShotPower);
		}
		else
		{
			typeRatio[(int)SideHalfType.PlaceKicker] += Control + ShotPower - (Speed + Defense);
		}

		// A tie favours SideHalf because it is checked first, and all zeros leave the default
		// SideHalf.
		for (int i = 0, level = 0; i < typeRatio.Length; i++)
		{
			if (level < typeRatio[i])
			{
				level = typeRatio[i];
				switch (i)
				{
				    case (int)SideHalfType.SideHalf:
					    type = SideHalfType.SideHalf;
					    break;
				    case (int)SideHalfType.PlaceKicker:
					    type = SideHalfType.PlaceKicker;
					    break;
				    default:
					    break;
				}
			}
		}
		return type;
	}

	/// <summary>
	/// Decides only from the two skill group ratios. No ability values enter.
	/// </summary>
	public OneTopType SelectOneTopType()
	{
		// Striker is the default, so it wins when both ratios are 0 or less.
		OneTopType type = OneTopType.Striker;
		int[] typeRatio = new int[(int)OneTopType.MAX];
		typeRatio[(int)OneTopType.CenterForward]    //センターフォワード
			= FinishPatternUtil.GetTotalRatioInGroup(
				this, SkillGroupCategory.PS_CenterForward
			);
		typeRatio[(int)OneTopType.Striker] //ストライカー
			= FinishPatternUtil.GetTotalRatioInGroup(
				this, SkillGroupCategory.PS_Striker
			);

		// CenterForward is checked first, so an equal positive score keeps CenterForward. For
		// example, 5 and 5 gives CenterForward.
		for (int i = 0, level = 0; i < typeRatio.Length; i++)
		{
			if (level < typeRatio[i])
			{
				level = typeRatio[i];
				switch (i)
				{
				    case (int)OneTopType.CenterForward:
					    type = OneTopType.CenterForward;
					    break;
				    case (int)OneTopType.Striker:
					    type = OneTopType.Striker;
					    break;
				    default:
					    break;
				}
			}
		}
		return type;
	}

	// CAM用静的関数
	public static CenterAttackingMidFielderType SelectCenterAttackingMidfielderType_Static(OwnedFootballerData _data)
	{
		// The static version gets the same result from saved data. It turns the three skill slots
		// into rows for FinishPatternUtil instead of passing the component.
		int[] typeRatio = new int[(int)CenterAttackingMidFielderType.MAX];
		// Each row holds skill_id, level and logic_skill_id, in that order.
		int[,] skill_params = new int[ 3, 3 ];

		// フィニッシュパターンの計算
		int skill_id;
		SkillData skillData;

		// スキル1を設定
		skill_id = _data.skill_id1;
		// Skill ids of 0 or less leave their row all zero.
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[0, 0] = skillData.skill_id;
			skill_params[0, 1] = skillData.level;
			skill_params[0, 2] = skillData.logic_skill_id;
		}
		// スキル2を設定
		skill_id = _data.skill_id2;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[1, 0] = skillData.skill_id;
			skill_params[1, 1] = skillData.level;
			skill_params[1, 2] = skillData.logic_skill_id;
		}
		// スキル3を設定
		skill_id = _data.skill_id3;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[2, 0] = skillData.skill_id;
			skill_params[2, 1] = skillData.level;
			skill_params[2, 2] = skillData.logic_skill_id;
		}

		CenterAttackingMidFielderType type = CenterAttackingMidFielderType.PlayMaker;
		typeRatio[(int)CenterAttackingMidFielderType.PlayMaker]    //プレーメーカー
			= FinishPatternUtil.GetTotalRatioInGroup(
				skill_params, SkillGroupCategory.PS_PlayMaker
			);
		typeRatio[(int)CenterAttackingMidFielderType.ShadowStriker] = 0; //シャドウストライカー

		int control = _data.dynamicData.control;
		int assist = _data.dynamicData.assist;
		// Agility is read from dynamicData.finish, the same pairing as the bonus rows.
		int agility = _data.dynamicData.finish;
		int speed = _data.dynamicData.speed;

		if (control + assist >= agility + speed)
		{
			typeRatio[(int)CenterAttackingMidFielderType.PlayMaker]
				+= control + assist - (agility + speed);
		}
		else
		{
			typeRatio[(int)CenterAttackingMidFielderType.ShadowStriker]
				+= agility + speed - (control + assist);
		}

		// Same choice rule as the instance method: strictly highest above 0, earlier index on a
		// tie.
		for (int i = 0, level = 0; i < typeRatio.Length; i++)
		{
			if (level < typeRatio[i])
			{
				level = typeRatio[i];
				switch (i)
				{
				    case (int)CenterAttackingMidFielderType.PlayMaker:
					    type = CenterAttackingMidFielderType.PlayMaker;
					    break;
				    case (int)CenterAttackingMidFielderType.ShadowStriker:
					    type = CenterAttackingMidFielderType.ShadowStriker;
					    break;
				    default:
					    break;
				}
			}
		}
		return type;
	}

	//SAM用静的関数
	public static SideAttackingMidFielderType SelectSideAttackingMidfielderType_Static(OwnedFootballerData _data)
	{
		// Builds the skill rows the same way as the centre version, then scores SideAttacker
		// against ShadowStriker.
		int[] typeRatio = new int[(int)SideAttackingMidFielderType.MAX];
		int[,] skill_params = new int[ 3, 3 ];

		// フィニッシュパターンの計算
		int skill_id;
		SkillData skillData;

		// スキル1を設定
		skill_id = _data.skill_id1;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[0, 0] = skillData.skill_id;
			skill_params[0, 1] = skillData.level;
			skill_params[0, 2] = skillData.logic_skill_id;
		}
		// スキル2を設定
		skill_id = _data.skill_id2;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[1, 0] = skillData.skill_id;
			skill_params[1, 1] = skillData.level;
			skill_params[1, 2] = skillData.logic_skill_id;
		}
		// スキル3を設定
		skill_id = _data.skill_id3;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[2, 0] = skillData.skill_id;
			skill_params[2, 1] = skillData.level;
			skill_params[2, 2] = skillData.logic_skill_id;
		}

		SideAttackingMidFielderType type = SideAttackingMidFielderType.SideAttacker;
		typeRatio[(int)SideAttackingMidFielderType.SideAttacker]    //サイドアタッカー
			= FinishPatternUtil.GetTotalRatioInGroup(
				skill_params, SkillGroupCategory.PS_SideAttacker
			);
		typeRatio[(int)SideAttackingMidFielderType.ShadowStriker] = 0; //シャドウストライカー

		// The stat lead between control+assist and finish+speed goes to one side, as in the
		// instance method.
		int control = _data.dynamicData.control;
		int assist = _data.dynamicData.assist;
		int agility = _data.dynamicData.finish;
		int speed = _data.dynamicData.speed;

		if (control + assist >= agility + speed)
		{
			typeRatio[(int)SideAttackingMidFielderType.SideAttacker]
				+= control + assist - (agility + speed);
		}
		else
		{
			typeRatio[(int)SideAttackingMidFielderType.ShadowStriker]
				+= agility + speed - (control + assist);
		}

		for (int i = 0, level = 0; i < typeRatio.Length; i++)
		{
			if (level < typeRatio[i])
			{
				level = typeRatio[i];
				switch (i)
				{
				    case (int)SideAttackingMidFielderType.SideAttacker:
					    type = SideAttackingMidFielderType.SideAttacker;
					    break;
				    case (int)SideAttackingMidFielderType.ShadowStriker:
					    type = SideAttackingMidFielderType.ShadowStriker;
					    break;
				    default:
					    break;
				}
			}
		}
		return type;
	}

	//SH
	public static SideHalfType SelectSideHalfType_Static(OwnedFootballerData _data)
	{
		// Static counterpart of SelectSideHalfType, built from saved skills and dynamicData.
		SideHalfType type = SideHalfType.SideHalf;
		int[] typeRatio = new int[(int)SideHalfType.MAX];
		// The three skill slots become rows of skill_id, level and logic_skill_id. Empty slots
		// stay zero.
		int[,] skill_params = new int[ 3, 3 ];

		// フィニッシュパターンの計算
		int skill_id;
		SkillData skillData;

		// スキル1を設定
		skill_id = _data.skill_id1;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[0, 0] = skillData.skill_id;
			skill_params[0, 1] = skillData.level;
			skill_params[0, 2] = skillData.logic_skill_id;
		}
		// スキル2を設定
		skill_id = _data.skill_id2;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[1, 0] = skillData.skill_id;
			skill_params[1, 1] = skillData.level;
			skill_params[1, 2] = skillData.logic_skill_id;
		}
		// スキル3を設定
		skill_id = _data.skill_id3;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[2, 0] = skillData.skill_id;
			skill_params[2, 1] = skillData.level;
			skill_params[2, 2] = skillData.logic_skill_id;
		}

		typeRatio[(int)SideHalfType.SideHalf]    //サイドハーフ
			= FinishPatternUtil.GetTotalRatioInGroup(
				skill_params, SkillGroupCategory.PS_SideHalf
			);
		typeRatio[(int)SideHalfType.PlaceKicker] //プレースキッカー
			= FinishPatternUtil.GetTotalRatioInGroup(
				skill_params, SkillGroupCategory.PS_PlaceKicker
			);

		// kick takes the place of ShotPower in the comparison with speed+defense.
		int control = _data.dynamicData.control;
		int kick    = _data.dynamicData.kick;
		int defense = _data.dynamicData.defense;
		int speed   = _data.dynamicData.speed;

		if (speed + defense >= control + kick)
		{
			typeRatio[(int)SideHalfType.SideHalf] 
				+= speed + defense - (control + kick);
		}
		else
		{
			typeRatio[(int)SideHalfType.PlaceKicker] 
				+= control + kick - (speed + defense);
		}

		for (int i = 0, level = 0; i < typeRatio.Length; i++)
		{
			if (level < typeRatio[i])
			{
				level = typeRatio[i];
				switch (i)
				{
				    case (int)SideHalfType.SideHalf:
					    type = SideHalfType.SideHalf;
					    break;
				    case (int)SideHalfType.PlaceKicker:
					    type = SideHalfType.PlaceKicker;
					    break;
				    default:
					    break;
				}
			}
		}
		return type;
	}

	public static OneTopType SelectOneTopType_Static(OwnedFootballerData _data)
	{
		// Static counterpart of SelectOneTopType. Only the two skill group ratios count, and
		// Striker stays when both are 0 or less.
		OneTopType type = OneTopType.Striker;
		int[] typeRatio = new int[(int)OneTopType.MAX];
		int[,] skill_params = new int[ 3, 3 ];

		// フィニッシュパターンの計算
		int skill_id;
		SkillData skillData;

		// スキル1を設定
		skill_id = _data.skill_id1;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[0, 0] = skillData.skill_id;
			skill_params[0, 1] = skillData.level;
			skill_params[0, 2] = skillData.logic_skill_id;
		}
		// スキル2を設定
		skill_id = _data.skill_id2;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[1, 0] = skillData.skill_id;
			skill_params[1, 1] = skillData.level;
			skill_params[1, 2] = skillData.logic_skill_id;
		}
		// スキル3を設定
		skill_id = _data.skill_id3;
		if( skill_id > 0)
		{
			skillData = DataBase.ManagerBase<
				SkillDataManager, SkillData>.Get( skill_id );
			skill_params[2, 0] = skillData.skill_id;
			skill_params[2, 1] = skillData.level;
			skill_params[2, 2] = skillData.logic_skill_id;
		}

		typeRatio[(int)OneTopType.CenterForward]    //センターフォワード
			= FinishPatternUtil.GetTotalRatioInGroup(
				skill_params, SkillGroupCategory.PS_CenterForward
			);
		typeRatio[(int)OneTopType.Striker] //ストライカー
			= FinishPatternUtil.GetTotalRatioInGroup(
				skill_params, SkillGroupCategory.PS_Striker
			);

		for (int i = 0, level = 0; i < typeRatio.Length; i++)
		{
			if (level < typeRatio[i])
			{
				level = typeRatio[i];
				switch (i)
				{
				    case (int)OneTopType.CenterForward:
					    type = OneTopType.CenterForward;
					    break;
				    case (int)OneTopType.Striker:
					    type = OneTopType.Striker;
					    break;
				    default:
					    break;
				}
			}
		}
		return type;
	}
}
