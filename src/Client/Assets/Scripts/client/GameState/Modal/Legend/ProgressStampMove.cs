/*
 * Animates a stamp effect frame by frame: a ball flies toward the OK stamp while it shrinks, a
 * light then grows, and at the end the stamp hides and the effect stops. Start raises
 * DialogManager's modal state if it is not already modal, and the last step lowers it again.
 * Callers poll CheckStompEnd, and also CheckStompOK, which turns true once the ball stage finishes
 * and can be reset through SetStompOK.
 */
using UnityEngine;

public class ProgressStampMove : MonoBehaviour
{
    /// <summary>
    /// step starts at BALL, the enum's default value, and only moves forward. Once STAMPEND sets
    /// end_flg, Update does nothing more.
    /// </summary>
    enum STEP
    {
        BALL,
        LIGHT,
        STAMPEND,
    }
    public GameObject pOkStamp;
    public GameObject pBall;
    public GameObject plight;
    public GameObject pStampMove;

    private const float B_SPEED = 0.13f;
    private const float L_SPEED = 0.3f;
    private const float SPEED2 = 300;
    private STEP step;
    private bool end_flg;
    private bool ok_flg;
    /// <summary>
    /// Index 0 holds 0 and indexes 1 to 5 are the slot x positions used by SetStampPosition. Any
    /// num outside 0 to 5 throws IndexOutOfRangeException.
    /// </summary>
    private float[] x_pos = new float[] {0.0f,-365.0f,-230.0f,-92.0f,43.0f,181.0f };

    private void Start()
    {
		DialogManager dialogManager = DialogManager.Instance;
		if (dialogManager != null && !dialogManager.IsModal) {
			dialogManager.AddModal ();
		}
    }

    private void Update()
    {    
        if (!end_flg)
        {
            switch (step)
            {
                case STEP.BALL:
                    MoveTo(pBall, pOkStamp.transform.position.x, pOkStamp.transform.position.y, pOkStamp.transform.position.z);
                    // The ball stage ends as soon as the ball's scale reaches 40 x 40, wherever
                    // the ball is at that moment.
                    if (ChangeScale(pBall, 40.0f, 40.0f, B_SPEED, false))
                    {
                        pBall.SetActive(false);
                        plight.SetActive(true);
                        pOkStamp.SetActive(true);
                        ok_flg = true;
                        step = STEP.LIGHT;
                    }
                    break;
                case STEP.LIGHT:
                    // With fio true, both axes grow by rx / speed = 300 / 0.3 = 1000 units per
                    // second, and each axis is clamped at its target of 300 or 170.
                    if (ChangeScale(plight, SPEED2, 170, L_SPEED, true))
                    {
                        plight.SetActive(false);
                        step = STEP.STAMPEND;
                    }
                    break;
                case STEP.STAMPEND:

					DialogManager dialogManager = DialogManager.Instance;
					if (dialogManager != null && dialogManager.IsModal) {
						dialogManager.SubModal ();
					}

                    pOkStamp.SetActive(false);
                    end_flg = true;
                    break;
            }
        }
    }

    public void SetStampPosition(int num)
    {
        float posy = pStampMove.transform.position.y;
        float posz = pStampMove.transform.position.z;

        pStampMove.transform.position = new Vector3(x_pos[num], posy, posz);
    }

    public bool CheckStompEnd()
    {
        return end_flg;
    }

    public bool CheckStompOK()
    {
        return ok_flg;
    }

    public void SetStompOK(bool _flg)
    {
        ok_flg = _flg;
    }

    public void MoveTo(GameObject pObj, float rx, float ry, float rz)
    {
        float dl_time = Time.deltaTime;
        float now_x = 0.0f;
        float now_y = 0.0f;
        float now_z = 0.0f;

        if (pObj.transform.position.x == rx)
        {
            if (pObj.transform.position.y == ry)
            {
                if (pObj.transform.position.z == rz)
                {
                    return;
                }
            }
        }

        now_x = pObj.transform.position.x;
        now_y = pObj.transform.position.y;
        now_z = pObj.transform.position.z;

        // Atan2 gives the heading to the target, so mx and my form a velocity of length SPEED2,
        // 300 units per second. For a target straight to the right, the angle is 0 and x gains 300
        // × deltaTime each frame. Z is carried over unchanged.
        float dx = rx - now_x;
        float dy = ry - now_y;
        float angle = Mathf.Atan2(dy, dx);
        float mx = Mathf.Cos(angle) * SPEED2;
        float my = Mathf.Sin(angle) * SPEED2;

        now_x += dl_time * mx;
        now_y += dl_time * my;

        pObj.transform.position = new Vector3(now_x, now_y, now_z); ;
    }

    public bool ChangeScale(GameObject pObj, float rx, float ry, float speed, bool fio)
    {
        float dl_time = Time.deltaTime;
        float now_x = 0.0f;
        float now_y = 0.0f;
        float now_z = 0.0f;

        // The method returns true only when both axes already equal the target as it starts. The
        // frame that clamps onto the target returns false, so the caller moves on one frame later.
        // For the ball, the shrink rate is 40 / 0.13, about 308 units per second.
        if (pObj.transform.localScale.x == rx)
        {
            if (pObj.transform.localScale.y == ry)
            {
                return true;
            }
        }

        now_x = pObj.transform.localScale.x;
        now_y = pObj.transform.localScale.y;
        if (fio)
        {
            now_x += dl_time * (rx / speed);
            now_y += dl_time * (rx / speed);

            if (now_x >= rx)
            {
                now_x = rx;
            }
            if (now_y >= ry)
            {
                now_y = ry;
            }
        }
        else
        {
            now_x -= dl_time * (rx / speed);
            now_y -= dl_time * (ry / speed);
            if (now_x <= rx)
            {
                now_x = rx;
            }
            if (now_y <= ry)
            {
                now_y = ry;
            }
        }
        pObj.transform.localScale = new Vector3(now_x, now_y, now_z); ;

        return false;
    }



}
