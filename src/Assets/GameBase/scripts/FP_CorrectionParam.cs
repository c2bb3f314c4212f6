/// <summary>
/// レジェンド戦のフィールドプレイヤー能力補正(LegendInfo.FP_Param の要素)
/// </summary>
public class FP_CorrectionParam
{
}
