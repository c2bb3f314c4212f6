using UnityEngine;

// 必殺技演出System用のトリガー
public class Triggers : MonoBehaviour
{
	// ステータス用のenum
	public enum parameterType
	{
		Kick,		// キック 0
		Header,		// ヘディング 1
		Speed,		// スピード 2
		Toughness,	// タフネス 3
		Agility,	// アジリティ 4
		Assist,		// アシスト 5
		Control,	// コントロール 6
		Defense,	// ディフェンス 7
		Jump,		// ジャンプ力 8
		Saving,		// セービング 9
		/// <summary>
		/// None is -1 so the other members keep their 0 to 9 values.
		/// </summary>
		None = -1,
	}
}
