/// <summary>
/// レジェンド戦のキーパー能力補正(LegendInfo.GK_Param)
/// </summary>
public class GK_CorrectionParam
{
}
