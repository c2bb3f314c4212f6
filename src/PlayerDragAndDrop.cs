/*
 * Lets the user drag their own team's players, goalkeepers or position labels onto one another to
 * swap them, polling touch or the Fire1 button on each physics step. While the press lasts,
 * DragObjectByRay picks an object, moves it with the pointer and looks for a swap candidate behind
 * it. On release, ChangeObjectsConfirm either puts the dragged object back or opens a
 * MemberChangeWindow. That window's callback then runs ChangeObjects to perform the swap or
 * CancelChange to undo the drag. The picked object, the candidate and the drag flags live in
 * fields shared across these calls, and every path clears them together at the end.
 */
using UnityEngine;

public class PlayerDragAndDrop : MonoBehaviour
{
    public TeamManager teamManager;

    /// <summary>
    /// Found by name in OnEnable; a drag can only start while teamManager.nowShowing is this team.
    /// </summary>
    private Team userTeam;

    /// <summary>
    /// touchScroll on both lists is turned off while a drag moves an object and turned back on when
    /// the drag ends, so the lists don't scroll under the pointer.
    /// </summary>
    public UIScrollList list;
    public UIScrollList formationlist;

    private Camera guiCamera;

    /// <summary>
    /// Where the dragged object stood when it was picked, used to put it back and passed to the
    /// swap methods; for a label it is the position of the label's player instead.
    /// </summary>
    private Vector3 lastPos = Vector3.zero;

    /// <summary>
    /// Object that was under the pointer when the drag began: a field player, a keeper or a
    /// position label.
    /// </summary>
    private GameObject player = null;
    /// <summary>
    /// Last picked object, kept so that its enlarged scale of 64 can be set back to 48 when another
    /// object is picked, unless it was a label.
    /// </summary>
    private GameObject lastSelected = null;

    // reference to the players that will be changed
    private FieldPlayer thisPlayer = null;
    private FieldPlayer nextPlayer = null;
    private GoalKeeper thisKeeper = null;
    private GoalKeeper nextKeeper = null;
    private PlayerPositionLabel thisLabel = null;
    /// <summary>
    /// Swap candidate behind the dragged object; it stays null while the object there is refused or
    /// is not a player.
    /// </summary>
    private GameObject whoToChange = null;
    /// <summary>
    /// The static flags are shared by every instance and reset in Awake. If any of windowOn,
    /// isMoving or isDragging blocks it, or canDrag is false, FixedUpdate ignores input;
    /// ShowTheWindow sets windowOn while the information window is shown.
    /// </summary>
    public static bool windowOn = false;

    public static bool isMoving = false;

    public LayerMask mask;
    /// <summary>
    /// True from a successful pick until the drag is restored, swapped or cancelled; ShowTheWindow
    /// refuses to open while it is set.
    /// </summary>
    public static bool isDragging = false;

    public static bool canDrag = true;

    /// <summary>
    /// Hit distance minus 100, so the dragged object follows the pointer ray 100 units nearer the
    /// ray's origin than where it was picked. Example: picked at distance 520, it is held at 420
    /// along each later ray.
    /// </summary>
    private float dToP;

    /// <summary>
    /// The kind and positionID of the dragged player are passed to teamManager.ChangeDragIcon and
    /// used for the bench rule. That rule lets a keeper and a field player swap only when neither
    /// positionID is below PlayerPositionLabel.INDEX_START_BENCH.
    /// </summary>
    private bool isDragKeeper = false;

    private int dragPositonID = 0;

    /// <summary>
    /// Its renderer bounds mark the area in which a position label can actually be grabbed.
    /// </summary>
    public GameObject labelTouchArea;

    private Renderer mRenderer;

    public TargetRing targetRing;

    public MemberChangeWindow memberChangeWindowPrefab = null;
    /// <summary>
    /// Non-null while the swap confirmation window is open; ChangeObjectsConfirm does nothing until
    /// the callback clears it.
    /// </summary>
    private MemberChangeWindow memberChangeWindowObject = null;

    public PlayerInformationWindow infoWindowPrefab = null;
    /// <summary>
    /// Set when ShowTheWindow opens the information window; while it is non-null, further requests
    /// are ignored.
    /// </summary>
    private PlayerInformationWindow infoWindowObj = null;

	// Use this for initialization
	void Awake()
    {
        // Static fields persist beyond a single instance, so they are cleared here before any
        // input is read.
        windowOn = false;
        isMoving = false;
        isDragging = false;

        mRenderer = labelTouchArea.GetComponent<Renderer>() ;
    }

    void OnEnable()
    {
        // Both lookups go by object name and run on every enable, so objects named "Player Team"
        // and "GUI Camera" must exist by then.
        userTeam = GameObject.Find("Player Team").GetComponent<Team>();

        guiCamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
    }

    /// <summary>
    /// Polls input once per physics step. A held touch or Fire1 keeps the drag going, while no
    /// touch or a released button goes to ChangeObjectsConfirm, which does nothing when no drag is
    /// active.
    /// </summary>
    void FixedUpdate()
    {
        if (DialogManager.Instance.IsModal)
        {
            return;
        }
        if(!canDrag)
        {
            return;
        }
        if(isMoving)
        {
            return;
        }
        if(windowOn)
        {
            return;
        }
        Ray ray;
        // On iPhone and Android the first touch drives the pointer; on other platforms the mouse
        // does, with the Fire1 button.
        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                ray = guiCamera.ScreenPointToRay(Input.GetTouch(0).position);
                DragObjectByRay(ray);
            }
            else
            {
                ChangeObjectsConfirm();
            }
        }
        else
        {
            if (Input.GetButton("Fire1"))
            {
                ray = guiCamera.ScreenPointToRay(Input.mousePosition);
                DragObjectByRay(ray);
            }
            else
            {
                ChangeObjectsConfirm();
            }
        }
    }

    /// <summary>
    /// Called on every step while the pointer is pressed. The first call picks what lies under the
    /// pointer; once isDragging is set, later calls move the picked object and search for a swap
    /// partner.
    /// </summary>
    void DragObjectByRay(Ray ray)
    {
        if(!isDragging)
        {
            // Only the user's own team can be rearranged.
            if (teamManager.nowShowing != userTeam )
            {
                return;
            }

            RaycastHit hit;
            // check if it hits an objet
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
            {
                // The stadium collider stops the pick; the pointer must land on a player or a
                // label.
                if (hit.collider.tag == "Stadium")
                {
                    return;
                }
                // storage for manipulate it 
                player = hit.collider.gameObject;
                lastPos = player.transform.position;

                dToP = hit.distance- 100.0f;

                // check if the user tries to change a member
                if (hit.collider.tag == "Position Label")
                {
                    // A hit on the label's collider is not enough. The pointer is projected to the
                    // touch area's depth and must fall inside labelTouchArea's renderer bounds, or
                    // no drag starts.
                    Vector3 clickPos = Input.mousePosition;
                    clickPos.z = labelTouchArea.transform.position.z;
                    Vector3 point = guiCamera.ScreenToWorldPoint(clickPos);

                    if (!mRenderer.bounds.Contains(point))
                    {
                        return;
                    }

                    thisLabel = player.GetComponent<PlayerPositionLabel>();
                    lastSelected = player;
                    // For a label, the saved position is that of the player it belongs to, not the
                    // label's own position.
                    lastPos = thisLabel.thisPlayer.gameObject.transform.position;
                    isDragging = true;

                    dragPositonID = thisLabel.thisPlayer.positionID;
                    isDragKeeper = thisLabel.isHeKeeper;
                }
                else
                {
                    // Shrinks the previously picked player back to normal size before the new one
                    // is enlarged.
                    if (lastSelected && lastSelected.tag != "Position Label")
                    {
                        lastSelected.transform.localScale = new Vector3(48.0f, 48.0f, 48.0f);
                    }
                    lastSelected = player;

                    // for the scaling
                    player.transform.localScale = new Vector3(64.0f, 64.0f, 64.0f);

                    thisPlayer = null;
                    thisKeeper = null;

                    // At most one of thisPlayer and thisKeeper is set, chosen by tag; isDragging
                    // is set below even if neither tag matches.
                    if (hit.collider.tag == "Field Player")
                    {
                        thisPlayer = player.GetComponent<FieldPlayer>() as FieldPlayer;
                        thisPlayer.isDragged = true;

                        dragPositonID = thisPlayer.positionID;
                        isDragKeeper = false;
                    }
                    if (hit.collider.tag == "Goal Keeper")
                    {
                        thisKeeper = player.GetComponent<GoalKeeper>() as GoalKeeper;

                        dragPositonID = thisKeeper.positionID;
                        isDragKeeper = true;
                    }

                    isDragging = true;
                }
                targetRing.Catch(player);
            }
            if (isDragging)
            {
                // The drag icon is switched on with the dragged player's kind and position.
                // ChangeObjectsConfirm, ChangeObjects and CancelChange switch it off with the same
                // values.
                teamManager.ChangeDragIcon(true,isDragKeeper,dragPositonID);
            }
        }
        else
        {
            if (teamManager.nowShowing == userTeam)
            {
                // disable the scrolling functionality while we are changing the position
                list.touchScroll = false;
                formationlist.touchScroll = false;

                // A label is held 10 units along the ray at a fixed depth of z = 400. A player
                // stays at dToP along the ray and is lowered by 40 units.
                if (thisLabel)
                {
                    Vector3 pos = ray.GetPoint(10.0f);
                    pos.z = 400.0f;
                    player.transform.position = pos;
                }
                else
                {
                    player.transform.position = ray.GetPoint(dToP) - Vector3.up * 40f;
                }
            }
            // The candidate search casts a second ray along world +Z, starting from the dragged
            // object's depth. What counts is therefore the object behind the dragged one, not the
            // first hit of the pointer ray.
            Vector3 dir = new Vector3(0, 0, 1);
            Vector3 origin = ray.GetPoint(dToP);
            ray = new Ray(origin, dir);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
            {
                if (hit.collider.tag == "Stadium")
                {
                    return;
                }

                // The same candidate as on the last step means nothing has to be redone, so its
                // scaling is not restarted.
                if (whoToChange != null && whoToChange == hit.collider.gameObject)
                {
                    return;
                }
                whoToChange = hit.collider.gameObject;

                // stop the previously selected player if we stay on a player
                if (nextPlayer != null)
                {
                    nextPlayer.StopScaling();
                    nextPlayer = null;
                }
                if (nextKeeper != null)
                {
                    nextKeeper.StopScaling();
                    nextKeeper = null;
                }

                if (whoToChange.tag == "Field Player")
                {
                    nextPlayer = whoToChange.GetComponent<FieldPlayer>() as FieldPlayer;

                    // Here player is the dragged object itself. When it is a keeper and either
                    // positionID is below INDEX_START_BENCH, the target is passed to
                    // targetRing.Hit with false and dropped as a candidate.
                    if (player.tag == "Goal Keeper")
                    {
                        if(dragPositonID < PlayerPositionLabel.INDEX_START_BENCH || nextPlayer.positionID < PlayerPositionLabel.INDEX_START_BENCH)
                        {
                            targetRing.Hit(whoToChange, false);
                            whoToChange = null;
                            nextPlayer = null;
                            return;
                        }
                    }
                    // When a label is dragged, player carries the label's tag. The bench rule is
                    // therefore checked against the label's own player, and dropping a label onto
                    // its own player is refused.
                    if (thisLabel != null)
                    {
                        if (thisLabel.thisPlayer.gameObject == whoToChange)
                        {
                            targetRing.Hit(whoToChange, false);
                            whoToChange = null;
                            nextPlayer = null;

                            return;
                        }
                        if (thisLabel.thisPlayer.gameObject.tag == "Goal Keeper")
                        {
                            if (dragPositonID < PlayerPositionLabel.INDEX_START_BENCH || nextPlayer.positionID < PlayerPositionLabel.INDEX_START_BENCH)
                            {
                                targetRing.Hit(whoToChange, false);
                                whoToChange = null;
                                nextPlayer = null;
                                return;
                            }
                        }
                    }
                    // The accepted candidate starts scaling; any earlier candidate was stopped
                    // above.
                    nextPlayer.StartScaling();
                }
                else if (whoToChange.tag == "Goal Keeper")
                {
                    nextKeeper = whoToChange.GetComponent<GoalKeeper>() as GoalKeeper;

                    // Mirrors the field-player case: a dragged field player may swap with a keeper
                    // only when neither positionID is below INDEX_START_BENCH.
                    if (player.tag == "Field Player")
                    {
                        if (nextKeeper.positionID < PlayerPositionLabel.INDEX_START_BENCH || dragPositonID < PlayerPositionLabel.INDEX_START_BENCH)
                        {
                            targetRing.Hit(whoToChange, false);
                            whoToChange = null;
                            nextKeeper = null;
                            return;
                        }
                    }
                    if (thisLabel != null)
                    {
                        if (thisLabel.thisPlayer.gameObject == whoToChange)
                        {
                            targetRing.Hit(whoToChange, false);
                            whoToChange = null;
                            nextKeeper = null;
                            return;
                        }
                        if (thisLabel.thisPlayer.gameObject.tag == "Field Player")
                        {
                            if (nextKeeper.positionID < PlayerPositionLabel.INDEX_START_BENCH || dragPositonID < PlayerPositionLabel.INDEX_START_BENCH)
                            {
                                targetRing.Hit(whoToChange, false);
                                whoToChange = null;
                                nextKeeper = null;
                                return;
                            }
                        }
                    }
                    nextKeeper.StartScaling();
                }
                else
                {
                    // Anything else behind the dragged object is not a candidate.
                    whoToChange = null;
                }

                if (whoToChange != null)
                {
                    // A valid target is reported to the ring through the dragged object, while
                    // refused targets are passed to Hit themselves with false.
                    targetRing.Hit(player, true);
                }
            }
            else 
            {
                // Nothing lies behind the dragged object, so the ring goes back to it and any
                // candidate stops scaling.
                if (player != null)
                {
                    targetRing.Catch(player);
                }

                whoToChange = null;

                if (nextPlayer)
                {
                    nextPlayer.StopScaling();
                    nextPlayer = null;
                }

                if (nextKeeper)
                {
                    nextKeeper.StopScaling();
                    nextKeeper = null;
                }
            }
        }
    }

    /// <summary>
    /// Runs on every step without input. If the drag has a candidate, it opens the confirmation
    /// window and returns, leaving all drag state for the callback. Without a candidate, it puts
    /// the dragged object back and clears the drag.
    /// </summary>
    void ChangeObjectsConfirm()
    {
        // An open confirmation window means this release was already handled; returning keeps the
        // state until CallbackCloseMemberChangeWindow runs.
        if(memberChangeWindowObject != null)
        {
            return;
        }
        if (isDragging)
        {
            if (whoToChange)
            {
                GameObject thisPlayerObj = null;
                // A label is swapped on behalf of its player; if the candidate is not a field
                // player, it must be a keeper.
                if (thisLabel)
                {
                    thisPlayerObj = thisLabel.thisPlayer.gameObject;
                    if (nextPlayer)
                    {
                        ChangeMember(thisPlayerObj.gameObject, nextPlayer.gameObject);
                    }
                    else
                    {
                        ChangeMember(thisPlayerObj.gameObject, nextKeeper.gameObject);
                    }
                    return;
                }
                else if (thisPlayer)
                {
                    if (nextPlayer)
                    {
                        ChangeMember(thisPlayer.gameObject, nextPlayer.gameObject);
                        return;
                    }
                    else if (nextKeeper)
                    {
                        ChangeMember(thisPlayer.gameObject, nextKeeper.gameObject);
                        return;
                    }
                }
                else if (thisKeeper)
                {
                    if (nextPlayer)
                    {
                        ChangeMember(thisKeeper.gameObject, nextPlayer.gameObject);
                        return;
                    }
                    else if (nextKeeper)
                    {
                        ChangeMember(thisKeeper.gameObject, nextKeeper.gameObject);
                        return;
                    }
                }
            }
            else if(player != null)
            {
                // Released with no candidate: a player goes back to scale 48 and lastPos, and a
                // label goes to its parent's position offset by (-132, 0, -5).
                if (thisLabel == null)
                {
                    player.transform.localScale = new Vector3(48.0f, 48.0f, 48.0f);
                    player.transform.position = lastPos;
                }
                else
                {
                    thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position
                                                                            + new Vector3(-132f, 0, -5f);
                }
            }
            // Reset shared by every end of a drag; ChangeObjects and CancelChange close with the
            // same block.
            teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID);
            list.touchScroll = true;
            formationlist.touchScroll = true;
            player = null;
            thisKeeper = null;
            thisPlayer = null;
            thisLabel = null;
            whoToChange = null;
            nextKeeper = null;
            nextPlayer = null;
            isDragging = false;
            targetRing.End();
        }
    }
    /// <summary>
    /// Performs the confirmed swap. For each pairing of dragged object and candidate, it calls the
    /// matching swap method on the dragged player. It then rewrites the list entries at both
    /// startingListIndex values so that each entry shows the other player.
    /// </summary>
    void ChangeObjects()
    {
        if(isDragging)
        {
            if(whoToChange)
            {
                int positionA = 0;
                int positionB = 0;
                GameObject thisPlayerObj = null;
                if(thisLabel)
                {
                    if(nextPlayer)
                    {
                        positionB = nextPlayer.startingListIndex;
                        thisPlayerObj = thisLabel.thisPlayer.gameObject;
                        positionA = thisLabel.thisPlayer.startingListIndex; 
                    
                        // The entry at the candidate's index now shows the label's player, and the
                        // label's own entry shows the candidate.
                        list.GetItem(positionB).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(thisPlayerObj);
                        thisLabel.listItem.UpdatePlayer(whoToChange);

                        if (isDragKeeper)
                        {
                            GoalKeeper goalKeeper = thisPlayerObj.GetComponent(typeof(GoalKeeper)) as GoalKeeper;
                            thisLabel.ChangeKeeper(goalKeeper, nextPlayer.gameObject.transform.position, userTeam);
                        }
                        else
                        {
                            FieldPlayer fieldPlayer = thisPlayerObj.GetComponent(typeof(FieldPlayer)) as FieldPlayer;
                            thisLabel.ChangeTheFieldPlayer(fieldPlayer, nextPlayer.gameObject.transform.position, userTeam);
                        }
                        nextPlayer.StopScaling();
                    }
                    else if (nextKeeper)
                    {
                        positionB = nextKeeper.startingListIndex;
                        thisPlayerObj = thisLabel.thisPlayer.gameObject;
                        positionA = thisLabel.thisPlayer.startingListIndex;

                        list.GetItem(positionB).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(thisPlayerObj);
                        thisLabel.listItem.UpdatePlayer(whoToChange);

                        if (isDragKeeper)
                        {
                            GoalKeeper goalKeeper = thisPlayerObj.GetComponent(typeof(GoalKeeper)) as GoalKeeper;
                            thisLabel.ChangeKeeper(goalKeeper, nextKeeper.gameObject.transform.position, userTeam);
                        }
                        else
                        {
                            FieldPlayer fieldPlayer = thisPlayerObj.GetComponent(typeof(FieldPlayer)) as FieldPlayer;
                            thisLabel.ChangeTheFieldPlayer(fieldPlayer, nextKeeper.gameObject.transform.position, userTeam);
                        }
                        nextKeeper.StopScaling();
                    }

                    // After the swap, the label returns to its resting offset from its parent.
                    thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position
                                                                                + new Vector3(-132f, 0, -5f);
                }
                else if (thisPlayer)
                {
                    if (nextPlayer)
                    {
                        positionA = thisPlayer.startingListIndex;
                        positionB = nextPlayer.startingListIndex;

                        // lastPos, the dragged player's position before the drag, is passed to the
                        // swap method together with the user's team.
                        thisPlayer.DropIntoThePosition(nextPlayer, lastPos, userTeam);

                        // player is the dragged object and whoToChange the candidate, so the
                        // entries at positionA and positionB trade players.
                        list.GetItem(positionB).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);
                        list.GetItem(positionA).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
                        nextPlayer.StopScaling();
                    }
                    else if (nextKeeper)
                    {
                        positionA = thisPlayer.startingListIndex;
                        positionB = nextKeeper.startingListIndex;

                        thisPlayer.ChangeKeeperOnTheBench(nextKeeper, lastPos, userTeam);

                        list.GetItem(positionB).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);
                        list.GetItem(positionA).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
                        nextKeeper.StopScaling();
                    }
                }
                else if (thisKeeper)
                {
                    if (nextPlayer)
                    {
                        positionA = thisKeeper.startingListIndex;
                        positionB = nextPlayer.startingListIndex;

                        thisKeeper.ChangePositionWithFieldPlayer(nextPlayer, lastPos, userTeam);

                        list.GetItem(positionB).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);
                        list.GetItem(positionA).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
                        nextPlayer.StopScaling();
                    }
                    else if (nextKeeper)
                    {
                        positionA = thisKeeper.startingListIndex;
                        positionB = nextKeeper.startingListIndex;

                        thisKeeper.KeeperChange(nextKeeper, lastPos, userTeam);

                        list.GetItem(positionB).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(player);
                        list.GetItem(positionA).gameObject.GetComponent<PlayerListItem>().UpdatePlayer(whoToChange);
                        nextKeeper.StopScaling();
                    }
                    // A dragged keeper also stops its own scaling after either swap.
                    thisKeeper.StopScaling();
                }


                // This guidance step ends only for a swap across list index 13, with one index
                // below it and the other at 13 or above. Example: positionA 5 with positionB 14
                // ends it; 14 with 16 does not.
                if (GuidanceManager.IsGuidanceStateEasy(GuidanceState.MEMBER_CHANGE_FIRST_DIALOG))
                {
                    if ((positionA >= 13 && positionB < 13) || (positionA < 13 && positionB >= 13))
                    {
                        GuidanceManager.EndGuidanceStateEasy(GuidanceState.MEMBER_CHANGE_FIRST_DIALOG);
                    }
                }

                // reserve drag?
                if (positionA >= 19)
                {
                    // Reached when the dragged player's startingListIndex is 19 or more.
                    // thisPlayerObj is set only in the label branch, so point labels are set up
                    // only when a label was dragged.
                    if (thisPlayerObj != null)
                    {
                        teamManager.SetupPointLabels(thisPlayerObj, true);
                    }
                    teamManager.ResetReserveAvatar();
                    Resources.UnloadUnusedAssets();
                }
            }
            else if(player != null)
            {
                // Without a candidate, the dragged object is restored the same way as in
                // ChangeObjectsConfirm.
                if (thisLabel == null)
                {
                    player.transform.localScale = new Vector3(48.0f, 48.0f, 48.0f);
                    player.transform.position = lastPos;
                }
                else
                {
                    thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position
                                                                            + new Vector3(-132f, 0, -5f);
                }
            }
            teamManager.ChangeDragIcon(false,isDragKeeper,dragPositonID);
            list.touchScroll = true;
            formationlist.touchScroll = true;
            player = null;
            thisKeeper = null;
            thisPlayer = null;
            thisLabel = null;
            whoToChange = null;
            nextKeeper = null;
            nextPlayer = null;
            isDragging = false;
            targetRing.End();
        }
    }

    /// <summary>
    /// Undoes a drag when the confirmation window returns 0. It stops the candidate's scaling, puts
    /// the dragged object back and clears the same state as the end of ChangeObjects, and it does
    /// so even when isDragging is false.
    /// </summary>
    public void CancelChange()
    {
        // to stop scaling
        if (nextPlayer != null)
        {
            nextPlayer.StopScaling();
        }
        if (nextKeeper != null)
        {
            nextKeeper.StopScaling();
        }
        if (player != null)
        {
            if (thisLabel == null)
            {
                player.transform.localScale = new Vector3(48.0f, 48.0f, 48.0f);
                player.transform.position = lastPos;
            }
            else
            {
                thisLabel.gameObject.transform.position = thisLabel.gameObject.transform.parent.position
                                                                        + new Vector3(-132f, 0, -5f);
            }
        }
        teamManager.ChangeDragIcon(false, isDragKeeper, dragPositonID);
        list.touchScroll = true;
        formationlist.touchScroll = true;
        player = null;
        thisKeeper = null;
        thisPlayer = null;
        thisLabel = null;
        whoToChange = null;
        nextKeeper = null;
        nextPlayer = null;
        isDragging = false;
        targetRing.End();
    }

    /// <summary>
    /// Places the object at the given distance along a ray from Camera.main through the mouse, not
    /// from the GUI camera used for dragging.
    /// </summary>
    void MoveFieldPlayer(GameObject player, float distance)
    {
        // creates the ray
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // move the position of the player screen point + distance
        player.transform.position = ray.GetPoint(distance);
    }

    void LeaveFieldPlayer(GameObject player, float distance)
    {
    }

    void ChangeThePlayer(GameObject player)
    {
    }

    public void FormationChanged()
    {
        if (lastSelected)
        {
        }
    }

    /// <summary>
    /// Opens the information window for a player unless a drag is under way or a window is already
    /// open. Setting windowOn stops FixedUpdate from handling drags while the window is shown.
    /// </summary>
    public void ShowTheWindow(GameObject player)
    {
        if (player == null)
        {
            return;
        }
        if(isDragging)
        {
            return;
        }
        if (infoWindowObj != null)
        {
            return;
        }
        // isLook becomes true when the team on show is not teamManager.playerTeam.
        bool isLook = false;
        windowOn = true;
        if (teamManager.nowShowing != teamManager.playerTeam)
        {
            isLook = true;
        }
        infoWindowObj = Instantiate(infoWindowPrefab, new Vector3(0f, 40f, 390f), Quaternion.identity) as PlayerInformationWindow;
        infoWindowObj.UpdateTheInformation(player, isLook, null, false);
    }
    public void SetTargetRing(GameObject _obj, bool _active)
    {
        if(_obj != null)
        {
        }
    }
    /// <summary>
    /// Creates the confirmation window and hands it both players and the close callback. From here
    /// until the callback runs, memberChangeWindowObject blocks ChangeObjectsConfirm.
    /// </summary>
    public void ChangeMember(GameObject _playerA, GameObject _playerB)
    {
        memberChangeWindowObject = Instantiate(memberChangeWindowPrefab) as MemberChangeWindow;
        if (memberChangeWindowObject != null)
        {
            memberChangeWindowObject.OpendWindow(_playerA, _playerB, CallbackCloseMemberChangeWindow);
        }
    }

    /// <summary>
    /// A non-zero result commits the swap and 0 cancels it. The window is destroyed and the field
    /// cleared last, so the next release can be handled again.
    /// </summary>
    public void CallbackCloseMemberChangeWindow(int _result)
    {
        if (_result != 0)
        {
            ChangeObjects();
        }
        else
        {
            CancelChange();
        }
        Destroy(memberChangeWindowObject.gameObject);
        memberChangeWindowObject = null;
    }
}
