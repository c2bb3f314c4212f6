/*
 * Skill-name board spawned by ShowParameterTriggerKai that stacks itself under existing boards,
 * stays hidden until a player is set, then slides sideways and destroys itself after timer
 * seconds. Awake offsets it in depth and height from the board with the smallest local z and hides
 * it. Start waits for DrawBoard; if another live board already shows the same player and skill, it
 * restarts that board's timer and destroys itself. Update samples the trigger's screen position on
 * two frames to fix the slide direction.
 */
using UnityEngine;
using System.Collections;

public class ShowingParameterKai : MonoBehaviour
{
    public float timer;
    public float speed;

    private bool isGoRight;
    private bool isDone;
    private float dx;

    public Color lineColor;
    public Label paramType;
    public Label param;

    private GameObject player;
    private float t;

    private GameObject trigger;
    private Player.SkillID showingSkill;

    private bool isDestroying;

    public GameObject FrameObj;
    public GameObject NameObj;
    public Renderer KiraKiraRanderer;

    [HideInInspector]
    public bool IsDownMoved;

    public void SetTarget(GameObject go)
    {
        trigger = go;
    }

    public void SetShowingSkill(Player.SkillID logicSkillId)
    {
        showingSkill = logicSkillId;
    }

    public bool IsEqual(GameObject newPlayer, Player.SkillID newSkillId)
    {
        // A board that is being destroyed never matches, so a new board cannot hand its lifetime
        // to a board already on its way out.
        if(isDestroying)
        {
            return false;
        }

        return newPlayer.Equals(player) && newSkillId == showingSkill;
    }

    public void DrawBoard(GameObject target, float duration)
    {
        player = target;
        timer = duration;
    }

    IEnumerator
        Start()
    {
        // Waits frame by frame until DrawBoard supplies the player.
        while (player == null)
        {
            yield return 0;
        }

        if (!isDestroying)
        {
            bool reqDestroy = false;
            var currShowings = FindObjectsOfType<ShowingParameterKai>();
            foreach (var showing in currShowings)
            {
                // Any matching older board gets its timer restarted with this board's lifetime,
                // and this board is then destroyed, so only the older one remains.
                if (!showing.Equals(this) && showing.IsEqual(player, showingSkill))
                {
                    showing.ResetTimer(timer);
                    reqDestroy = true;
                }
            }

            if (reqDestroy)
            {
                DestroyAll();
            }
        }

        ShowStartObj(true);
    }

    private void Awake()
    {
        // Unlike ShowingParameter, every other board is considered regardless of name.
        var current = float.MaxValue;
        ShowingParameterKai target = null;
        var count = 0;
        var showingParameters = FindObjectsOfType<ShowingParameterKai>();
        foreach (var showParam in showingParameters)
        {
            if (showParam.Equals(this))
            {
                continue;
            }

            count++;
            var oldTarget = showParam.transform.localPosition.z;
            if (current > oldTarget)
            {
                current = oldTarget;
                target = showParam;
            }
        }

        if (target != null)
        {
            var localPos = transform.localPosition;
            // The new board goes 20 units below the smallest z and drops 38 units below that
            // board's y only when that board was not itself dropped. Example: an undropped board
            // at z 0, y 100 gives z -20, y 62.
            localPos.z = current - 20;

            if(!target.IsDownMoved)
            {
                localPos.y = target.transform.localPosition.y - 38;
                IsDownMoved = true;
            }

            transform.localPosition = localPos;
        }

        ShowStartObj(false);
    }

    private void ShowStartObj(bool isShow)
    {
        if(FrameObj != null)
        {
            FrameObj.SetActive(isShow);
        }
        if (NameObj != null)
        {
            NameObj.SetActive(isShow);
        }
        if (KiraKiraRanderer != null)
        {
            KiraKiraRanderer.enabled = isShow;
        }
    }

    private void ResetTimer(float time)
    {
        timer = time;
        t = 0;
    }

    void Update()
    {
        // The first sample stores the trigger's GUI x; the next one turns dx into the on-screen
        // movement between the two samples.
        if(!isDone)
        {
            isDone = isDoneGetTriggerPosition(trigger);
        }
        else
        {
            if (dx > 0)
            {
                transform.Translate(Vector3.right * Time.deltaTime * speed);
            }
            else
            {
                transform.Translate(Vector3.left * Time.deltaTime * speed);
            }

            // Doubling dx each frame never changes its sign, so the direction chosen at the start
            // holds and speed alone sets the pace.
            dx += dx;
        }
        
        t += Time.deltaTime;
        if (t >= timer)
        {
            DestroyAll();
        }
    }

    private bool isDoneGetTriggerPosition(GameObject target)
    {
        GameObject guiCamera = GameObject.Find("GUICamera");
        GameObject sceneCamera = GameObject.Find("CutSceneCamera");

        Vector3 pos = target.gameObject.transform.position;

        pos = sceneCamera.camera.WorldToScreenPoint(pos);
        pos = guiCamera.camera.ScreenToWorldPoint(pos);

        // An x of exactly 0 is treated as no sample yet, so sampling goes on until a nonzero x is
        // seen.
        if (dx == 0)
        {
            dx = pos.x;
            return false;
        }

        // dx becomes the second x minus the first; x 10 then 14 gives dx 4, so the board slides
        // right.
        dx = (dx - pos.x) * -1;

        return true;
    }

    public void DestroyAll()
    {
        // Raised before Destroy so IsEqual stops matching this board while the destroy is pending.
        isDestroying = true;
        Destroy(gameObject);
    }
}
