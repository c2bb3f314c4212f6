/// <summary>
/// カップのフェイズ番号
/// </summary>
public enum CupPhase
{
	HOMETOWN = 1,	//ホームタウン
	AREA,			//エリア
	BLOCK,			//ブロック
	FINAL,			//決勝
}
