using UnityEngine;

/**
* 称号の設定ページ画面
*/
public class LegendTitleState : MonoBehaviour
{
    /// <summary>
    /// 称号履歴
    /// </summary>
    public CLegendTitleHistory m_legendHistory;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// All lifecycle methods are empty; this component only holds m_legendHistory.
    /// </summary>
    void Awake()
    {
    }
}
