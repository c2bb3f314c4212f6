/*
 * Fills one static table shared by every renderer from a player object, after which each
 * renderer's ShowTheNumber shows the entry its index picks, so GetPlayerParameters must run before
 * the ShowTheNumber calls. The table is zeroed first, and then only the field player block or the
 * keeper block is written, so the entries of the other block show 0.
 */
using UnityEngine;

public class PlayerParameterRenderer : NumberRenderer {

	public parameterIndex index;

	//	GetPlayerParameters で取得した表示用の数値
	public static int[] numberData = new int[ (int) parameterIndex.COUNT ];

	//	選手のパラメータを取得する（表示は各レンダラーの ShowTheNumber で行う）
	public static void GetPlayerParameters( GameObject player, bool isOpponent )
	{
		for( int i = 0; i < numberData.Length; i++ )
		{
			numberData[ i ] = 0;
		}
		// A null object, or one without a Player, leaves every entry at 0.
		if( player == null )
		{
			return;
		}

		Player p = player.GetComponent<Player>();
		if( p == null )
		{
			return;
		}
		numberData[ (int) parameterIndex.LEVEL ]	= p.CurrentLevel;
		// For example, needed 100 and current 40 give 60, while current 130 is clamped to 0.
		numberData[ (int) parameterIndex.EXP ]		= Mathf.Max( p.NeededEXP - p.CurrentEXP, 0 );		// LvUpに必要な経験値
		numberData[ (int) parameterIndex.PT ]		= ( isOpponent )? 0 : p.AllocatablePt;

		// フィールドプレイヤー（ポジションのボーナスまで含む）
		FieldPlayer fp = p as FieldPlayer;
		if( fp != null )
		{
			// Field values include their bonus, except FP_COMMAND, which is Tactics alone.
			numberData[ (int) parameterIndex.FP_KICK ]		= fp.ShotPower + fp.ShotBonus;
			numberData[ (int) parameterIndex.FP_HEADING ]	= fp.Header + fp.HeaderBonus;
			numberData[ (int) parameterIndex.FP_SPEED ]		= fp.Speed + fp.SpeedBonus;
			numberData[ (int) parameterIndex.FP_TOUGHNESS ]	= fp.Toughness + fp.ToughnessBonus;
			numberData[ (int) parameterIndex.FP_STAMINA ]	= fp.Stamina + fp.StaminaBonus;
			numberData[ (int) parameterIndex.FP_DECISION ]	= fp.Agility + fp.AgilityBonus;
			numberData[ (int) parameterIndex.FP_ASSIST ]	= fp.Assist + fp.AssistBonus;
			numberData[ (int) parameterIndex.FP_CONTROL ]	= fp.Control + fp.ControlBonus;
			numberData[ (int) parameterIndex.FP_DEFENSE ]	= fp.Defense + fp.DefenseBonus;
			numberData[ (int) parameterIndex.FP_COMMAND ]	= fp.Tactics;
			return;
		}

		// ゴールキーパー
		GoalKeeper gk = p as GoalKeeper;
		if( gk != null )
		{
			// Keeper values are written with no bonus added.
			numberData[ (int) parameterIndex.GK_JUMP ]		= gk.Jump;
			numberData[ (int) parameterIndex.GK_TOUGHNESS ]	= gk.Toughness;
			numberData[ (int) parameterIndex.GK_SAVING ]	= gk.Saving;
			numberData[ (int) parameterIndex.GK_STAMINA ]	= gk.Stamina;
			numberData[ (int) parameterIndex.GK_DEFENSE ]	= gk.Defense;
		}
	}

	public void ShowTheNumber()
	{
		UpdateTheNumber( numberData[ (int) index ] );
	}

	//	PlayerInformationText のラベルの並びと同じ
	public enum parameterIndex
	{
		LEVEL = 0,
		EXP,
		PT,

		FP_KICK,
		FP_HEADING,
		FP_SPEED,
		FP_TOUGHNESS,
		FP_STAMINA,
		FP_DECISION,
		FP_ASSIST,
		FP_CONTROL,
		FP_DEFENSE,
		FP_COMMAND,

		GK_JUMP,
		GK_TOUGHNESS,
		GK_SAVING,
		GK_STAMINA,
		GK_DEFENSE,

		/// <summary>
		/// This sizes numberData, so new entries must go before it.
		/// </summary>
		COUNT,
	}
}
