/*
 * Exposes one inspector-assigned UIScrollList field and has no behavior of its own.
 */
using UnityEngine;

// 配置テスト画面のスタメン選択
public class SelectStartingLinup : MonoBehaviour {
	public UIScrollList list;	// スタメン・控え・リザーブの選手一覧
}
