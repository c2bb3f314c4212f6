/// <summary>
/// レジェンドミッション用のユーザー所有選手の戦力
/// </summary>
public class LegendUserFootBallerPower
{
	public int id;		//選手のひな形ID
	public int power;	//戦力
	public int type;	//選手の種類(1:バーコード選手 0:PC選手)
}
