using UnityEngine;

// 配置テスト画面の控え選手選択
public class SelectReserveMember : MonoBehaviour {
}
