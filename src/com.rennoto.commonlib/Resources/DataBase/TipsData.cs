using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// Tipsマスターデータ
/// </summary>
[Serializable]
public class TipsData:
	DataBase.DataBasis
{
	/// <summary>
	/// Private, so no code outside this class can create an instance that carries no data.
	/// </summary>
	private TipsData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected TipsData(SerializationInfo info, StreamingContext context)
	{
		// jp holds the body text. no_apple is an int whose values this class does not interpret.
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// アップル以外
	/// </summary>
	public readonly int no_apple;
	/// <summary>
	/// 本文
	/// </summary>
	public readonly string jp;
}
