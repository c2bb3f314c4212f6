/*
 * Records where a defender stands when it starts and can put a given defender back there.
 */
using UnityEngine;

// 守備側選手の持ち場。カウンター時に崩れた守備を戻す
public class Defender : MonoBehaviour {

    private Vector3 originalPosition; //試合開始時の位置
    private bool hasOriginalPosition;

    void Start()
    {
        RememberOriginalPos();
    }

    //今の位置を持ち場として覚える
    public void RememberOriginalPos()
    {
        originalPosition = transform.position;
        hasOriginalPosition = true;
    }

    //指定した守備選手を持ち場に戻す
    public void IGoToMyOriginalPos(Defender defender)
    {
        // Does nothing for a null defender or one without a recorded position, such as before its
        // Start has run; only the position is restored, not the rotation.
        if (defender == null || !defender.hasOriginalPosition)
        {
            return;
        }
        defender.transform.position = defender.originalPosition;
    }
}
