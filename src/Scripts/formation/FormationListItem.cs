/*
 * Acts as a single formation button. SetParam stores the index and the TeamManager, routes the
 * button's callback to this component and shows the formation name. OnClickButton then forwards
 * the index and this GameObject to SelectFormation.
 */
using UnityEngine;

//フォーメーション候補ボタンアイテム
public class FormationListItem : MonoBehaviour
{
    //フォーメーションマネージャ
    public TeamManager tm = null;
    //インデックス
    private int index;
    //ターゲットボタン
    public UIButton button = null;
    //フォーメーション名ラベル
    public Label label = null;

    //SetParam
    public void SetParam(int _index, TeamManager _tm)
    {
        tm = _tm;
        index = _index;
        //SelectFormationに情報を送るためのコンポーネントを登録
        button.scriptWithMethodToInvoke = this;
		// Reads data record index + 1, which is the same offset Formation.GetFormationData uses
		// for each FormationType value.
		label.Text = FormationDataManager.Get(index + 1).name;
    }

    //ボタン上で押したときのコールバック
    public void OnClickButton()
    {
        //フォーメーションリストのselectメンバー関数へ
        //this.gameObjectを送る
        if (tm != null)
        {
            tm.SelectFormation(index, this.gameObject);
        }
    }
}
