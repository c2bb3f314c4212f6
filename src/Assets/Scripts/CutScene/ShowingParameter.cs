/*
 * Floating parameter board that rises at a constant speed, draws a line from just below itself to
 * the player it labels, and destroys itself after timer seconds. Awake drops a new board 20 units
 * below the smallest local z among other boards with the same name, so boards of one name each get
 * their own depth. DrawLine sets the player and the LineRenderer, and Update redraws the line only
 * once that renderer exists.
 */
using UnityEngine;

public class ShowingParameter : MonoBehaviour
{
    public float timer;
    public float speed;

    public Color lineColor;

    public Label uniformNumber;
    public Label playerName;
    public Label paramType;
    public Label param;

    private GameObject player;
    private LineRenderer line;
    private float t;

    /// <summary>
    /// Set when this board was stacked under a board that did not carry the flag itself.
    /// </summary>
    [HideInInspector]
    public bool IsDownMoved;

    void Awake()
    {
        var current = float.MaxValue;
        ShowingParameter target = null;
        var showingParameters = FindObjectsOfType<ShowingParameter>();
        foreach (var showParam in showingParameters)
        {
            // Only other boards with the same GameObject name take part in the depth stacking.
            if (showParam.Equals(this) || !showParam.name.Equals(name))
            {
                continue;
            }

            var oldTarget = showParam.transform.localPosition.z;
            if(current > oldTarget)
            {
                current = oldTarget;
                target = showParam;
            }
        }
        
        if (target != null)
        {
            var localPos = transform.localPosition;
            localPos.z = current - 20;

            if(!target.IsDownMoved)
            {
                IsDownMoved = true;
            }

            transform.localPosition = localPos;
        }
    }

    /// <summary>
    /// Both line ends are pushed 500 units forward in z; the start sits 40 units below the board
    /// and the end on the player's screen spot mapped into GUI space.
    /// </summary>
    public void DrawLine(GameObject target, float duration)
    {
        player = target;
        timer = duration;
        line = gameObject.GetComponent<LineRenderer>();
        line.enabled = true;
        line.materials[0].color = lineColor;
        line.SetColors(lineColor, lineColor);
        line.SetPosition(0, transform.position - Vector3.up * 40 + Vector3.forward * 500f);
        line.SetPosition(1, GetPlayerPosition(player) + Vector3.forward * 500f);
    }

    void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * speed);

        t += Time.deltaTime;
        if (t >= timer)
        {
            DestroyAll();
        }

        if (line)
        {
            line.SetPosition(0, transform.position - Vector3.up * 40 + Vector3.forward * 500f);
            line.SetPosition(1, GetPlayerPosition(player) + Vector3.forward * 500f);
        }
    }

    /// <summary>
    /// Projects a point half a unit above the player through the cut-scene camera to screen space
    /// and back out through the GUI camera, so the line end follows the player on screen.
    /// </summary>
    private Vector3 GetPlayerPosition(GameObject target)
    {
        GameObject guiCamera = GameObject.Find("GUICamera");
        GameObject sceneCamera = GameObject.Find("CutSceneCamera");

        Vector3 pos = target.gameObject.transform.position + Vector3.up * 0.5f;

        pos = sceneCamera.camera.WorldToScreenPoint(pos);
        pos = guiCamera.camera.ScreenToWorldPoint(pos);

        return pos;
    }

    public void DestroyAll()
    {
        Destroy(line);
        Destroy(gameObject);
    }
}
