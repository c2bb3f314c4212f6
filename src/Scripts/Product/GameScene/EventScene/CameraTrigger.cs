using UnityEngine;

/// <summary>
/// カメラ切り替えのトリガー(付いているオブジェクトだけが反転に合わせて切り替わる)
/// </summary>
public class CameraTrigger : MonoBehaviour
{
}
