/*
 * Fills one history row from a match record: scores, opponent name, scorer, a result band,
 * opponent emblem, region icon and match time. The outcome comes from comparing the two scores. It
 * decides both which scorer is shown and which band prefab is copied under the row.
 */
using Network;
using UnityEngine;

public class ST_RecordHistoryPanel : MonoBehaviour
{
    private LeagueMatchHistory data;
    public Label valueMatchTime;
    public Label valuePoint_My;
    public Label valuePoint_Opponent;
    public Label valueGoalPlayer;
    public GameObject imgWin;
    public GameObject imgDraw;
    public GameObject imgLose;
    private GameObject imgResult;
    public Label valueOpponentTeam;
    public GameObject imgOpponentEmblem;

	public DomainIcon domainIcon;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetupView( LeagueMatchHistory _data )
    {
        if (_data != null)
        {
            // データを格納
            data = _data;

            int recordMy = data.user_score;
            int recordOpponent = data.opponent_score;

            valuePoint_My.Text = recordMy.ToString();
            valueOpponentTeam.Text = data.opponent_name;
            valuePoint_Opponent.Text = recordOpponent.ToString();
            valueGoalPlayer.Text = string.Empty;

            // Worked cases: 2–2 shows the user's scorer and 0–0 shows none, both with the draw
            // band. 3–1 shows the user's scorer with the win band, and 1–3 shows the opponent's
            // scorer with the lose band.
            if (recordMy == recordOpponent)
            {
                // 引き分け（得点しているときのみ得点選手が表記される）
                valueGoalPlayer.Text = ( recordMy > 0 ) ? data.user_scorer_footballer_name : string.Empty;
                imgResult = Instantiate( imgDraw ) as GameObject;
            }
            else if (recordMy > recordOpponent)
            {
                // 勝利
                valueGoalPlayer.Text = data.user_scorer_footballer_name;
                imgResult = Instantiate( imgWin ) as GameObject;
            }
            else
            {
                // 敗北
                valueGoalPlayer.Text = data.opponent_scorer_footballer_name;
                imgResult = Instantiate( imgLose ) as GameObject;
            }

            // 帯を配置
            if (imgResult != null)
            {
                imgResult.gameObject.transform.parent = transform;
                UIListItem listObj = GetComponent("UIListItem") as UIListItem;
                // With a row 400 wide and a band texture 100 wide, posX is 150, so the band sits
                // 150 left of the row's position. posY lifts it by half the row height less 0.3 of
                // the texture height.
                float posX = listObj.width / 2f - imgResult.renderer.material.mainTexture.width / 2f;
                float posY = listObj.height / 2f - imgResult.renderer.material.mainTexture.height * 0.3f;   // 該当グラフィックの切り上げに応じて調整
                imgResult.gameObject.transform.position = transform.position + new Vector3(-posX, posY, -10f);
            }

            // チームエンブレム
            EmblemData emData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(data.opponent_emblem_id);
            imgOpponentEmblem.renderer.material.mainTexture = emData.LoadIcon();

            // オフラインリーグの場合、地域のアイコンを表示する。
            if (data.opponent_type == OpponentType.UserTeam)
            {
                domainIcon.SetIcon(data.domain_id);
            }

            // 試合日時
            valueMatchTime.Text = data.created_at;

        }
    }

}
