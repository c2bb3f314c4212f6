using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// 言語テキストリソースマスターデータ
/// </summary>
[Serializable]
public class TextData:
	DataBase.DataBasis
{
	/// <param name="idnt"></param>
	/// <param name="labels"></param>
	public TextData(string idnt, string[] labels)
	{
		// Keeps the given array reference, so later changes to that array show up in labels.
		this.idnt = idnt;
		this.labels = labels;
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected TextData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
	
    /// <summary>
    /// 識別名
    /// </summary>
    public readonly string idnt;
    /// <summary>
    /// ローカライズラベル
    /// </summary>
    public readonly string[] labels;
    
	public override string ToString()
	{
		var ret = new System.Text.StringBuilder();
				
		ret.Append( this.GetType().Name );
		
		ret.Append( "<idnt=" + idnt );
		for (int i = 0; i < labels.Length;i++ ){
			// Index 0 is printed as Region 1, matching the region − 1 lookup in
			// TextDataManager.Change.
			ret.Append(","+ (DataBase.Region)(i+1) +"="+ labels[i] );
		}
		ret.Append( ">" );
		return ret.ToString();
	}
}
