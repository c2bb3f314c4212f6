using Network;
using UnityEngine;

/**
* 称号選択履歴の項目
*/
public class CLegendTitleListItem : MonoBehaviour
{
    /// <summary>
    /// 称号履歴の名前
    /// </summary>
    public Label m_title;
    /// <summary>
    /// 称号履歴の日付
    /// </summary>
    public Label m_date;

    /// <summary>
    /// リスト項目のチェック状態を取得する
    /// </summary>
    public CheckBoxController m_checkBoxCtrl;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame.
        this.m_checkBoxCtrl.defaultCheckBoxState();
    }

    /// <summary>
    /// 称号履歴項目を設定する
    /// </summary>
    /// <param name="in_cNickName">パラメータ</param>
    public void setupView(Network.CNickNameData in_cNickName)
    {

        this.m_title.textId = in_cNickName.nickname;
        this.m_date.textId = in_cNickName.updated_at;

        // An item already marked DONE keeps that state; any other state is reset to CHECK.
        if (this.m_checkBoxCtrl.ECheckState != ECheckBoxState.DONE)
        {
            this.m_checkBoxCtrl.ECheckState = ECheckBoxState.CHECK;
        }
    }
}
