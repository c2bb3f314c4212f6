/*
 * Master row for a selectable uniform set. It holds ten item ids, shirt through gloves, once for
 * field players and once for keepers. AfterSetup groups these into two UniformItemSet objects and
 * turns each set into a UniformAvatarInfomation for its player type. The four derived fields exist
 * only after AfterSetup has run.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// ユニフォームセット(クラブ作成時に選べるユニフォーム)
/// </summary>
[Serializable]
public class UniformSetData : DataBasis
{
	public readonly int id;							// ID
	public readonly int field_shirt_item_id;		// フィールドプレイヤー シャツ
	public readonly int field_pants_item_id;		// フィールドプレイヤー パンツ
	public readonly int field_socks_item_id;		// フィールドプレイヤー ソックス
	public readonly int field_shoes_item_id;		// フィールドプレイヤー シューズ
	public readonly int field_gloves_item_id;		// フィールドプレイヤー グローブ
	public readonly int keeper_shirt_item_id;		// キーパー シャツ
	public readonly int keeper_pants_item_id;		// キーパー パンツ
	public readonly int keeper_socks_item_id;		// キーパー ソックス
	public readonly int keeper_shoes_item_id;		// キーパー シューズ
	public readonly int keeper_gloves_item_id;		// キーパー グローブ

	/// <summary>
	/// These four derived values are rebuilt from the item ids every time AfterSetup runs.
	/// </summary>
	[NonSerialized]
	public UniformItemSet field_uniform_items;		// フィールドプレイヤーの装備アイテム
	[NonSerialized]
	public UniformItemSet keeper_uniform_items;		// キーパーの装備アイテム
	[NonSerialized]
	public UniformAvatarInfomation field_uniform;	// フィールドプレイヤーのユニフォーム
	[NonSerialized]
	public UniformAvatarInfomation keeper_uniform;	// キーパーのユニフォーム

	private UniformSetData() { }
	protected UniformSetData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// 装備アイテムからユニフォームを作る
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();

		field_uniform_items = new UniformItemSet();
		field_uniform_items.shirt_item_id = field_shirt_item_id;
		field_uniform_items.pants_item_id = field_pants_item_id;
		field_uniform_items.socks_item_id = field_socks_item_id;
		field_uniform_items.shoes_item_id = field_shoes_item_id;
		field_uniform_items.gloves_item_id = field_gloves_item_id;

		keeper_uniform_items = new UniformItemSet();
		keeper_uniform_items.shirt_item_id = keeper_shirt_item_id;
		keeper_uniform_items.pants_item_id = keeper_pants_item_id;
		keeper_uniform_items.socks_item_id = keeper_socks_item_id;
		keeper_uniform_items.shoes_item_id = keeper_shoes_item_id;
		keeper_uniform_items.gloves_item_id = keeper_gloves_item_id;

		// Each avatar info is created for its player type and then filled from its item set
		// through a ref argument, so SetupUniform may replace the stored value.
		field_uniform = new UniformAvatarInfomation(PlayerAvatarType.FieldPlayer);
		field_uniform_items.SetupUniform(ref field_uniform);
		keeper_uniform = new UniformAvatarInfomation(PlayerAvatarType.GoalKeeper);
		keeper_uniform_items.SetupUniform(ref keeper_uniform);
	}
}
