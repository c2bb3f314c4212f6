/*
 * Holds the player's account and club state as a JSON-serializable record, plus non-serialized
 * derived fields that AfterSetup rebuilds: club level data looked up from level, and avatar
 * uniform information built from the two uniform item sets. Uniform changes go through copying
 * getters and setters that re-run UpdateWorkUniform, so the derived uniforms follow the item sets.
 * Friend and greeting checks parse comma-separated id lists, help flags are a bitmask, and main
 * and short tutorial progress share one packed int. Clone and CopyFrom copy the fields, cloning
 * the uniform objects rather than sharing them.
 */
using MiniJSON;

[JsonSerializable]
public class UserData : System.ICloneable, IDataAfterSetup {

	// 対戦チュートリアル2の進行状況(tutorial2.progress)
	public enum TROIAL2_PROGRESS { FIRST_INFOMATION = 0, COMPLETED = 2 }

	/// <summary>
	/// Shown by Message in the generic network error text when user data is loaded.
	/// </summary>
	public int id;
	public string application_username;
	public string invitation_id;
	public string facebook_id;
	public string twitter_id;
	public int domain_id;
	/// <summary>
	/// クラブ名
	/// </summary>
	public string club_name = string.Empty;
	/// <summary>
	/// クラブレベル
	/// </summary>
	public int level;
	/// <summary>
	/// サポーター数
	/// </summary>
	public long supporter_cnt;
	/// <summary>
	/// レベルサポーター数
	/// </summary>
	public int level_supporter_cnt;
	/// <summary>
	/// 保持選手数
	/// </summary>
	public int max_footballer_cnt;
	/// <summary>
	/// クラブエンブレムのＩＤ
	/// </summary>
	public int emblem_id;
	/// <summary>
	/// 地方のＩＤ
	/// </summary>
	public int hometown_id;
	/// <summary>
	/// リーグのＩＤ
	/// </summary>
	public int league_id;
	/// <summary>
	/// クラブの扱いのＩＤ１
	/// </summary>
	public int club_phrases_id1;
	/// <summary>
	/// クラブの扱いのＩＤ２
	/// </summary>
	public int club_phrases_id2;
	/// <summary>
	/// クラブの扱いのＩＤ３
	/// </summary>
	public int club_phrases_id3;
	/// <summary>
	/// ゲームマネー
	/// </summary>
	public long game_point;
	/// <summary>
	/// ダイヤモンド
	/// </summary>
	public int money;
	/// <summary>
	/// 招待ポイント
	/// </summary>
	public int invitation_point;
	/// <summary>
	/// 挨拶ポイント
	/// </summary>
	public int greeting_point;
	/// <summary>
	/// タクティカルトレーニングＩＤ
	/// </summary>
	public int tactical_training_id;
	/// <summary>
	/// トレーニングポイント
	/// </summary>
	public int training_point;
	/// <summary>
	/// トレーニングポイント上限
	/// </summary>
	public int max_training_point;
	/// <summary>
	/// トレーニングポイント上限回復時間(秒）
	/// </summary>
	public int seconds_to_recover_training_point;
	/// <summary>
	/// マッチポイント
	/// </summary>
	public int match_point;
	/// <summary>
	/// マッチポイント上限
	/// </summary>
	public int max_match_point;
	/// <summary>
	/// マッチポイント上限回復時間(秒）
	/// </summary>
	public int seconds_to_recover_match_point;
	/// <summary>
	/// レジェンドポイント
	/// </summary>
	public int legend_point;
	/// <summary>
	/// レジェンドポイント上限
	/// </summary>
	public int max_legend_point;
	/// <summary>
	/// レジェンドポイント上限回復時間(秒）
	/// </summary>
	public int seconds_to_recover_legend_point;
	/// <summary>
	/// フィールドユニフォーム
	/// </summary>
	public UniformItemSet field_uniform_items = new UniformItemSet();
	/// <summary>
	/// キーパーユニフォーム
	/// </summary>
	public UniformItemSet keeper_uniform_items = new UniformItemSet();
	/// <summary>
	/// フレンド数
	/// </summary>
	public int friend_count;
	/// <summary>
	/// フレンド申請中数
	/// </summary>
	public int friend_inviting_count;
	/// <summary>
	/// フレンド申請を受けた数
	/// </summary>
	public int friend_invited_count;
	/// <summary>
	/// 招待済みの数
	/// </summary>
	public int invitation_count;
	/// <summary>
	/// 招待された人かどうか
	/// </summary>
	public int was_invited;
	/// <summary>
	/// ユーザボックス数
	/// </summary>
	public int user_box_cnt;
	/// <summary>
	/// チュートリアル進行度
	/// </summary>
	private int tutorial;
	/// <summary>
	/// チュートリアル2進行度
	/// </summary>
	public Tutorial2State tutorial2 = new Tutorial2State();
	/// <summary>
	/// ヘルプ表示状態
	/// </summary>
	public int help;
	/// <summary>
	/// 挨拶済みのＩＤ一覧,区切りのテキスト
	/// </summary>
	public string greeted_list;
	/// <summary>
	/// 友達一覧,区切りのテキスト
	/// </summary>
	public string friend_list;
	/// <summary>
	/// フレンド申請中一覧,区切りのテキスト
	/// </summary>
	public string inviting_list;
	/// <summary>
	/// フレンド申請一覧,区切りのテキスト
	/// </summary>
	public string invited_list;
	/// <summary>
	/// cup_data.idと通知してもらいたいフェーズ番号のセット
	/// </summary>
	public int notified_cup_schedule_id;
	/// <summary>
	/// 表示を通知してもらいたいフェーズ番号
	/// </summary>
	public int notified_cup_schedule_phase_number;
	/// <summary>
	/// プレイした日時 date型
	/// </summary>
	public string played_at;
	/// <summary>
	/// 利用規約同意
	/// </summary>
	public int use_agreement;

	public string nickname = string.Empty;

	public int? user_nickname_id;

	/// <summary>
	/// Marked non-serialized: AfterSetup fills it from level instead of it being read from JSON.
	/// </summary>
	[JsonNonSerialized]
	public ClubLevelData clubLevelData;

	/// <summary>
	/// フィールドプレイヤーのユニフォーム情報
	/// </summary>
	[JsonNonSerialized]
	public UniformAvatarInfomation field_uniform = new UniformAvatarInfomation(PlayerAvatarType.FieldPlayer);

	/// <summary>
	/// ゴールキーパーのユニフォーム情報
	/// </summary>
	[JsonNonSerialized]
	public UniformAvatarInfomation keeper_uniform = new UniformAvatarInfomation(PlayerAvatarType.GoalKeeper);

	public void AfterSetup()
	{
		// Rebuilds the derived fields after the serialized ones are filled; until it runs,
		// clubLevelData and the avatar uniforms do not reflect level or the item sets.
		clubLevelData = ClubLevelDataManager.Get( level );
		UpdateWorkUniform();
	}

	/// <summary>
	/// Updates the work uniform.
	/// </summary>
	public void UpdateWorkUniform()
	{
		// Writes the avatar info from each item set by ref; needed after any change to
		// field_uniform_items or keeper_uniform_items, and SetUniformItemSet already does it.
		this.field_uniform_items.SetupUniform( ref this.field_uniform );
		this.keeper_uniform_items.SetupUniform( ref this.keeper_uniform );
	}

	public override string ToString()
	{
		return Utility.ToDefaultString( this );
	}

	public object Clone()
	{
		UserData ret = new UserData();
		// Builds a fresh instance and delegates to CopyFrom, so the copy's uniform item sets and
		// avatar info are separate objects.
		ret.CopyFrom( this );
		return ret;
	}

	public void CopyFrom( UserData src )
	{
		// コピー
		this.id = src.id;
		this.application_username = src.application_username;
		this.domain_id = src.domain_id;
		this.invitation_id = src.invitation_id;
		this.facebook_id = src.facebook_id;
		this.twitter_id = src.twitter_id;
		this.club_name = src.club_name;
		this.level = src.level;
		this.supporter_cnt = src.supporter_cnt;
		this.level_supporter_cnt = src.level_supporter_cnt;
		this.max_footballer_cnt = src.max_footballer_cnt;
		this.emblem_id = src.emblem_id;
		this.hometown_id = src.hometown_id;
		this.league_id = src.league_id;
		this.club_phrases_id1 = src.club_phrases_id1;
		this.club_phrases_id2 = src.club_phrases_id2;
		this.club_phrases_id3 = src.club_phrases_id3;
		this.game_point = src.game_point;
		this.money = src.money;
		this.invitation_point = src.invitation_point;
		this.greeting_point = src.greeting_point;
		this.tactical_training_id = src.tactical_training_id;
		this.training_point = src.training_point;
		this.max_training_point = src.max_training_point;
		this.seconds_to_recover_training_point = src.seconds_to_recover_training_point;
		this.match_point = src.match_point;
		this.max_match_point = src.max_match_point;
		this.seconds_to_recover_match_point = src.seconds_to_recover_match_point;
		this.legend_point = src.legend_point;
		this.max_legend_point = src.max_legend_point;
		this.seconds_to_recover_legend_point = src.seconds_to_recover_legend_point;
		this.field_uniform_items = (UniformItemSet)src.field_uniform_items.Clone();
		this.keeper_uniform_items = (UniformItemSet)src.keeper_uniform_items.Clone();
		this.friend_count = src.friend_count;
		this.friend_inviting_count = src.friend_inviting_count;
		this.friend_invited_count = src.friend_invited_count;
		this.invitation_count = src.invitation_count;
		this.was_invited = src.was_invited;
		this.user_box_cnt = src.user_box_cnt;
		this.tutorial = src.tutorial;
		// tutorial2 is copied into this instance's existing object instead of being replaced by
		// the source's.
		this.tutorial2.CopyFrom( src.tutorial2 );
		this.help = src.help;
		this.greeted_list = src.greeted_list;
		this.friend_list = src.friend_list;
		this.inviting_list = src.inviting_list;
		this.invited_list = src.invited_list;
		this.notified_cup_schedule_id = src.notified_cup_schedule_id;
		this.notified_cup_schedule_phase_number = src.notified_cup_schedule_phase_number;
		this.played_at = src.played_at;
		this.use_agreement = src.use_agreement;
		this.nickname = src.nickname;
		this.user_nickname_id = src.user_nickname_id;
		// Derived fields are copied too, so the result needs no AfterSetup call.
		this.clubLevelData = src.clubLevelData;
		this.field_uniform = (UniformAvatarInfomation)src.field_uniform.Clone();
		this.keeper_uniform = (UniformAvatarInfomation)src.keeper_uniform.Clone();
	}

	/// <summary>
	/// クラブの扱いの文字列化
	/// </summary>
	/// <returns>クラブの扱いの文字列</returns>
	public string CreateClubPhrase()
	{
		System.Text.StringBuilder buf = new System.Text.StringBuilder();
		// Concatenates the three phrase texts with nothing in between.
		buf.Append( ClubPhraseDataManager.Get( this.club_phrases_id1 ).phrase );
		buf.Append( ClubPhraseDataManager.Get( this.club_phrases_id2 ).phrase );
		buf.Append( ClubPhraseDataManager.Get( this.club_phrases_id3 ).phrase );
		return buf.ToString();
	}

	/// <summary>
	/// ヘルプが表示されているかどうか
	/// </summary>
	/// <param name="flag">ヘルプフラグ</param>
	/// <returns>表示されているかどうか</returns>
	public bool IsHelp( HelpFlag flag )
	{
		// Each HelpFlag selects one bit of help, so flag 3 tests the bit with value 8; C# masks
		// the shift count to its low five bits, so flags above 31 wrap.
		int now = 1 << (int)flag;
		return ((this.help & now) == 0) ? false : true;
	}

	/// <summary>
	/// ヘルプの表示状態を設定
	/// </summary>
	/// <param name="flag">ヘルプフラグ</param>
	/// <param name="on">表示するかどうか</param>
	public void SetHelp( HelpFlag flag, bool on )
	{
		// Sets or clears only that bit and keeps the others: with help = 5 and flag 2 turned off,
		// 5 & ~4 leaves 1.
		int now = 1 << (int)flag;
		if( on == true )
		{
			this.help |= now;
		}
		else
		{
			this.help &= ~now;
		}
	}

	/// <summary>
	/// ユニフォームに現在使用中の装備品があるかどうか
	/// </summary>
	/// <returns><c>true</c>使用中<c>false</c>使用されていない.</returns>
	/// <param name="item">チェックする装備品のidです</param>
	public bool CheckUniformUseItem( int item )
	{
		// An item counts as in use if either the field-player or the keeper set reports it.
		if( this.field_uniform_items.CheckUse( item ) == true )
		{
			return true;
		}

		if( this.keeper_uniform_items.CheckUse( item ) == true )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// ユニフォームに装備品を設定
	/// </summary>
	/// <param name="item">設定する装備品のID</param>
	public void SetUniformItem( int item )
	{
		// Works on copies: the item data changes the two-element array, and writing it back
		// through SetUniformItemSets re-runs UpdateWorkUniform for both sets.
		UniformItemSet[] itemsets = this.GetUniformItemSets();
		var itemData = ItemDataManager.Get( item );
		itemData.SetUniformItem( ref itemsets );
		this.SetUniformItemSets( itemsets );
	}


	/// <summary>
	/// ユニフォーム装備アイテムセット情報を切り替える
	/// </summary>
	/// <returns>選択中のユニフォーム装備アイテムセット情報</returns>
	/// <param name="type">選手の種類</param>
	public UniformItemSet GetUniformItemSet( PlayerAvatarType type )
	{
		// Returns a copy, so changes to the result only take effect through SetUniformItemSet;
		// types other than field player and goalkeeper throw.
		UniformItemSet ret = new UniformItemSet();
		switch( type )
		{
		default:
			throw new System.Exception( "wrong type=" + type );
		case PlayerAvatarType.FieldPlayer:
			ret.CopyFrom( this.field_uniform_items );
			break;
		case PlayerAvatarType.GoalKeeper:
			ret.CopyFrom( this.keeper_uniform_items );
			break;
		}
		
		return ret;
	}
	/// <summary>
	/// ユニフォーム装備アイテム情報を切り替える
	/// </summary>
	/// <param name="type">選手の種類</param>
	/// <param name="itemset">ユニフォーム装備アイテム情報</param>
	public void SetUniformItemSet( PlayerAvatarType type, UniformItemSet itemset )
	{
		switch( type )
		{
		default:
			throw new System.Exception( "wrong type=" + type );
		case PlayerAvatarType.FieldPlayer:
			// Copies into the existing set rather than storing the caller's object, then refreshes
			// the derived avatar info.
			this.field_uniform_items.CopyFrom( itemset );
			break;
		case PlayerAvatarType.GoalKeeper:
			this.keeper_uniform_items.CopyFrom( itemset );
			break;
		}

		this.UpdateWorkUniform();
	}



	/// <summary>
	/// ユニフォームの装備アイテムリストを取得
	/// </summary>
	/// <returns>ユニフォームの装備アイテムリスト</returns>
	public UniformItemSet[] GetUniformItemSets()
	{
		// Two slots indexed by the enum's integer value, filled for each type from FieldPlayer up
		// to Num.
		UniformItemSet[] ret = new UniformItemSet[2];
		for( PlayerAvatarType i = PlayerAvatarType.FieldPlayer; i < PlayerAvatarType.Num; ++i )
		{
			ret[(int)i] = this.GetUniformItemSet( i );
		}
		return ret;
	}

	/// <summary>
	/// ユニフォームを設定
	/// </summary>
	/// <param name="itemsets">設定するユニフォームのセットです</param>
	public void SetUniformItemSets( UniformItemSet[] itemsets )
	{
		for( PlayerAvatarType i = PlayerAvatarType.FieldPlayer; i < PlayerAvatarType.Num; ++i )
		{
			// itemsets needs an entry for each avatar type; each is copied in and the derived
			// uniforms are rebuilt once per type.
			this.SetUniformItemSet( i, itemsets[(int)i] );
		}
	}

	/// <summary>
	/// ユニフォームを取得
	/// </summary>
	/// <returns>ユニフォーム</returns>
	/// <param name="type">選手の種類</param>
	public UniformAvatarInfomation GetUniform( PlayerAvatarType type )
	{
		// Returns a copy of the avatar info, not the stored object.
		UniformAvatarInfomation ret = new UniformAvatarInfomation();
		switch( type )
		{
		default:
			throw new System.Exception( "wrong type=" + type );
		case PlayerAvatarType.FieldPlayer:
			ret.CopyFrom( this.field_uniform );
			break;
		case PlayerAvatarType.GoalKeeper:
			ret.CopyFrom( this.keeper_uniform );
			break;
		}
		

		
		return ret;
	}

	/// <summary>
	/// ユニフォームリストを取得
	/// </summary>
	/// <returns>ユニフォームリスト</returns>
	public UniformAvatarInfomation[] GetUniforms()
	{
		UniformAvatarInfomation[] ret = new UniformAvatarInfomation[2];
		for( PlayerAvatarType i = PlayerAvatarType.FieldPlayer; i < PlayerAvatarType.Num; ++i )
		{
			ret[(int)i] = this.GetUniform( i );
		}
		return ret;
	}

	/// <summary>
	/// 適当なデータを設定する
	/// </summary>
	/// <returns>userdata</returns>
	public UserData SetTest()
	{
		// Fills a minimal club and runs AfterSetup so the derived data matches; returns this for
		// chaining.
		this.club_name = "TEST";
		this.level = 1;
		this.domain_id = 1;
		this.emblem_id = 1;
		this.hometown_id = 1;
		this.league_id = 1;
		this.club_phrases_id1 = 1;
		this.club_phrases_id2 = 16;
		this.club_phrases_id3 = 31;
		this.tactical_training_id = 2;
		this.training_point = 100;
		this.max_training_point = 100;
		this.seconds_to_recover_training_point = 0;

		this.AfterSetup();
		return this;
	}

	/// <summary>
	/// 挨拶済みかどうか
	/// </summary>
	public bool IsGreeting(int _user_id)
	{
		// Splits greeted_list on commas and compares each entry as an int; entries that fail to
		// parse are skipped, so '3,x,7' matches 3 and 7 only.
		if (!string.IsNullOrEmpty(this.greeted_list))
		{
			string[] users = this.greeted_list.Split(',');

			if (users != null)
			{
				foreach (string id in users)
				{
					try
					{
						if (_user_id == int.Parse(id))
						{
							return true;
						}
					}
					catch (System.Exception)
					{

					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 挨拶済みにする
	/// </summary>
	public void SetGreeting(int _user_id)
	{
	}

	/// <summary>
	/// フレンドかどうか
	/// </summary>
	public bool IsFriend(int _user_id)
	{
		// Returns true if the id appears in any of friend_list, inviting_list or invited_list, so
		// pending requests in either direction count here as well.
		if (!string.IsNullOrEmpty(this.friend_list))
		{
			string[] users = this.friend_list.Split(',');

			if(users != null)
			{
				foreach (string id in users)
				{
					try
					{
						if (_user_id == int.Parse(id))
						{
							return true;
						}
					}
					catch (System.Exception)
					{

					}
				}
			}
		}

		if (!string.IsNullOrEmpty(this.inviting_list))
		{
			string[] users = this.inviting_list.Split(',');

			if(users != null)
			{
				foreach (string id in users)
				{
					try
					{
						if (_user_id == int.Parse(id))
						{
							return true;
						}
					}
					catch (System.Exception)
					{

					}
				}
			}
		}

		if (!string.IsNullOrEmpty(this.invited_list))
		{
			string[] users = this.invited_list.Split(',');

			if(users != null)
			{
				foreach (string id in users)
				{
					try
					{
						if (_user_id == int.Parse(id))
						{
							return true;
						}
					}
					catch (System.Exception)
					{

					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// チュートリアルを全て完了済みかどうか
	/// </summary>
	/// <returns>チュートリアルを全て完了済みかどうか</returns>
	public bool IsCompletedTutorial()
	{
		// A negative value, meaning the top bit is set, marks the tutorials as completed;
		// SetShortTutorialCompletion sets that bit.
		return this.tutorial < 0;
	}

	/// <summary>
	/// チュートリアル状況取得
	/// </summary>
	/// <returns>チュートリアル状況</returns>
	public TutorialState GetTutorial()
	{
		if( this.IsCompletedTutorial() == true )
		{
			// When completed, the raw negative value is cast to the state instead of being masked.
			return (TutorialState)this.tutorial;
		}
		// Otherwise the main tutorial state is the low 16 bits: 0x00030005 gives 5. SetTutorial
		// replaces these bits and keeps bits 16 to 30.
		return (TutorialState)(this.tutorial & 0xffff);
	}

	/// <summary>
	/// チュートリアル状況設定
	/// </summary>
	/// <param name="state">チュートリアル状況</param>
	public void SetTutorial( TutorialState state )
	{
		// 上位ビットだけを維持
		this.tutorial = (this.tutorial & 0x7fff0000) | (int)state;
	}

	/// <summary>
	/// ショートチュートリアル状況取得
	/// </summary>
	/// <returns>ショートチュートリアル状況</returns>
	public ShortTutorialState GetShortTutorial()
	{
		if( this.IsCompletedTutorial() == true )
		{
			return (ShortTutorialState)this.tutorial;
		}
		// The short tutorial state sits in bits 16 to 29: 0x00030005 gives 3. SetShortTutorial
		// writes this field while keeping the low 16 bits and bit 30.
		return (ShortTutorialState)((this.tutorial >> 16) & 0x3fff);
	}

	/// <summary>
	/// ショートチュートリアル状況設定
	/// </summary>
	/// <param name="state">チュートリアル状況</param>
	public void SetShortTutorial( ShortTutorialState state )
	{
		// 下位ビットを維持
		this.tutorial = (this.tutorial & 0x4000ffff) | ((int)state << 16);
	}

	/// <summary>
	/// ショートチュートリアルを全て完了済みに設定
	/// </summary>
	public void SetShortTutorialCompletion()
	{
		// 最上位ビットを立てる
		this.tutorial = this.tutorial | unchecked((int)0x80000000);
	}

	/// <summary>
	/// 招待済みかどうか
	/// </summary>
	public bool IsInvited()
	{
		return true;
	}
}
