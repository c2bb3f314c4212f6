using UnityEngine;

// 配置テスト画面のスタメン選択
public class SelectStartingLinup : MonoBehaviour {
}
