/*
 * Describes one footballer owned by a user: the identity, level, experience and stat fields sent
 * by the server, plus non-serialized data looked up after loading. The three public Setup methods
 * all lead into SetupCommon. SetupCommon clears the derived fields and resolves the master record,
 * either a PC footballer by id or a barcode footballer from the local user's cache or a supplied
 * array. When a record is found, it attaches level data, the level cap for its rarity and a
 * DynamicFootballerData built from this object. GetTotal reads that dynamic data, so it returns 0
 * until a setup finds a record; GetParamTotal sums the raw serialized fields.
 */
using System;
using UMH;
using JsonFormatterPlus;
using Network;

[JsonSerializable]
public class OwnedFootballerData : IDataAfterSetup
{
	/// <summary>ユーザー所有サッカー選手ID</summary>
	public readonly long id;
	/// <summary>ユーザーID</summary>
	public readonly int user_id;
	/// <summary>所有選手種類</summary>
	public readonly OwnedFootballerType footballer_type;
	/// <summary>マスター選手ID</summary>
	public readonly int footballer_id;
	/// <summary>レベル</summary>
	public int level;
	/// <summary>保持経験値</summary>
	public long experience;
	/// <summary>次レベルまでの経験値</summary>
	public int level_experience;
	/// <summary>ボーナスポイント</summary>
	public int bonus_point;
	/// <summary>キック</summary>
	public int kick;
	/// <summary>ヘディング</summary>
	public int heading;
	/// <summary>スピード</summary>
	public int speed;
	/// <summary>タフネス</summary>
	public int toughness;
	/// <summary>フィニッシュ</summary>
	public int finish;
	/// <summary>アシスト</summary>
	public int assist;
	/// <summary>コントロール</summary>
	public int control;
	/// <summary>ディフェンス</summary>
	public int defense;
	/// <summary>ストラテジー</summary>
	public int strategy;
	/// <summary>スタミナ</summary>
	public int stamina;
	/// <summary>ジャンプ</summary>
	public int jump;
	/// <summary>セービング</summary>
	public int saving;
	public int trade;
	public int is_cup_helper;
	public int is_legend_helper;
	public int can_gift;
	/// <summary>スキル1一覧テーブルID</summary>
	public int skill_id1;
	public int skill_id2;
	public int skill_id3;
	/// <summary>選択したスキルスロット番号</summary>
	public int skill_slot_number;
	
	/// <summary>
	/// These are filled only by SetupCommon; they are null until then, and again after a setup that
	/// finds no master record.
	/// </summary>
	[JsonNonSerialized]
	public PcFootballerData pcData;
	[JsonNonSerialized]
	public BarcodeFootballerData barcodeData;
	[JsonNonSerialized]
	public CommonFootballerData commonData;
	
	[JsonNonSerialized]
	public DynamicFootballerData dynamicData;
	
	[JsonNonSerialized]
	public FootballerLevelData levelData;
	
	/// <summary>階級ごとの最大レベル</summary>
	[JsonNonSerialized]
	public int levelMax;
	
	public OwnedFootballerData() {}
	
	public OwnedFootballerData(long _id, int _user_id, OwnedFootballerType _type, int _footballer_id)
	{
		id = _id;
		user_id = _user_id;
		footballer_type = _type;
		footballer_id = _footballer_id;
	}
	
	/// <summary>
	/// This always takes the own-team path, so a barcode footballer belonging to another user ends
	/// with no master record when set up this way.
	/// </summary>
	public void AfterSetup()
	{
		// 基本的にこちらはマイチーム
		SetupMyTeam();
	}
	
	public void SetupMyTeam()
	{
		SetupCommon(true, null);
	}
	
	/// <summary>
	/// Use this for an opponent's footballers: a barcode footballer of another user must appear in
	/// barcodeFootballers, or SetupCommon throws.
	/// </summary>
	public void SetupOtherTeam(BarcodeFootballerData[] barcodeFootballers)
	{
		SetupCommon(false, barcodeFootballers);
	}
	
	/// <summary>
	/// Uses the same lookup as SetupOtherTeam, with the single given record as the only candidate.
	/// </summary>
	public void SetupHelper(BarcodeFootballerData barcodeFootballer)
	{
		SetupCommon(false, new BarcodeFootballerData[]{barcodeFootballer});
	}
	
	/// <summary>
	/// isIgnoreSearch only matters for barcode footballers of other users: true leaves them
	/// unresolved, and false requires a match in barcodeFootballers.
	/// </summary>
	private void SetupCommon(bool isIgnoreSearch, BarcodeFootballerData[] barcodeFootballers)
	{
		// Every derived field is cleared first, so a repeated setup never keeps data from an
		// earlier one.
		pcData = null;
		barcodeData = null;
		commonData = null;
		dynamicData = null;
		levelData = null;
		levelMax = 0;
		
		switch(footballer_type)
		{
		case OwnedFootballerType.Pc:
			pcData = PcFootballerDataManager.Get(footballer_id);
            commonData = pcData;
			break;
		case OwnedFootballerType.Barcode:
			// The local user's barcode footballers come from the GameStateManager cache; a missing
			// cache or a missing id just leaves barcodeData null.
			if (user_id == GameStateManager.UserId)
			{
				System.Collections.Generic.Dictionary<int, BarcodeFootballerData> tmp = GameStateManager.BarcodeFootballerData.Value;
				if (tmp != null && tmp.ContainsKey(footballer_id))
				{
					barcodeData = tmp[footballer_id];
				}
				else
				{
					barcodeData = null;
				}
			}	
			else if (!isIgnoreSearch)
			{
				// Matches the record's id against footballer_id, and the first match in the array
				// wins.
				barcodeData = Array.Find(barcodeFootballers, delegate(BarcodeFootballerData data) {
					return (data.id == footballer_id);
				});
				
				if (barcodeData == null)
				{
					throw new Exception("OwnedFootballerData#SetupCommon nothing barcode-footballer idnt=" + footballer_id + " user_id=" + user_id);
				}
			}
			commonData = barcodeData;
			break;
		default:
			throw new Exception("OwnedFootballerData#SetupCommon wrong footballer_type=" + footballer_type);
		}
		
		// Level data, the level cap and dynamic data are attached only when a master record was
		// found, with dynamicData built last from this object.
		if (commonData != null)
		{
			levelData = FootballerLevelDataManager.Get((int)(commonData.rarity_id), level);
			// LevelMax is indexed by the rarity id cast to int.
			levelMax = FootballerLevelDataManager.Instance.LevelMax[(int)commonData.rarity_id];
			
			dynamicData = new DynamicFootballerData(this);
		}
	}
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);	
	}
	
	/// <summary>
	/// Copies level, experience, level_experience, bonus points, the twelve stats and can_gift.
	/// Identity, trade, the helper flags and the skill fields stay as they are. It then reruns
	/// AfterSetup, which is the own-team path, to refresh the derived data.
	/// </summary>
	public void ParamCopyFrom(OwnedFootballerData src)
	{
		level = src.level;
		experience = src.experience;
		level_experience = src.level_experience;
		bonus_point = src.bonus_point;
		kick = src.kick;
		heading = src.heading;
		speed = src.speed;
		toughness = src.toughness;
		finish = src.finish;
		assist = src.assist;
		control = src.control;
		defense = src.defense;
		strategy = src.strategy;
		stamina = src.stamina;
		jump = src.jump;
		saving = src.saving;
		can_gift = src.can_gift;
		AfterSetup();
	}
	
	/// <summary>
	/// Goalkeepers sum five dynamic stats: jump, saving, defense, toughness and stamina. Everyone
	/// else sums nine, leaving out strategy, jump and saving. For example, a GK with 10, 12, 8, 9
	/// and 11 totals 50. Returns 0 when commonData or dynamicData is null.
	/// </summary>
	public int GetTotal()
	{
		int total = 0;
        if (commonData != null && dynamicData != null)
        {
            if (commonData.position_id == FootballerPositionType.GK)
            {
                total = dynamicData.jump + dynamicData.saving + dynamicData.defense + dynamicData.toughness + dynamicData.stamina;
            }
            else
            {
                total = dynamicData.kick + dynamicData.heading + dynamicData.finish + dynamicData.assist
                        + dynamicData.control + dynamicData.defense + dynamicData.speed + dynamicData.toughness
                        + dynamicData.stamina;
            }
        }
		return total;
	}
	
	/// <summary>
	/// Adds all twelve raw serialized stats and needs no setup first.
	/// </summary>
	public int GetParamTotal()
	{
		return kick +
				heading +
				speed +
				toughness +
				finish +
				assist +
				control +
				defense +
				strategy +
				stamina +
				jump +
				saving;
	}
}
