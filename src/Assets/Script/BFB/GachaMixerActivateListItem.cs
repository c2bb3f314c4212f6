/*
 * Setting IsActive never shows the object; only when the object is enabled does a false flag
 * switch it off again.
 */
using UnityEngine;

/// <summary>
/// 有効化しているかどうかの設定値を保持しており
/// 非表示から表示に切り替わるタイミングで反映する
/// </summary>
public class GachaMixerActivateListItem : MonoBehaviour
{
    private bool mIsActive = true;

    void OnEnable ()
    {
        if (!mIsActive) {
            this.gameObject.SetActive(false);
        }
    }

    void OnDisabel ()
    {
    }

    public bool IsActive {
        get { return mIsActive; }
        set { mIsActive = value; }
    }
}
