using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// サッカー選手及びパッケージの希少度情報
/// </summary>
[Serializable]
public class RarityData:
	DataBase.DataBasis
{
	/// <summary>
	/// Private, so no code outside this class can create an instance that carries no data.
	/// </summary>
	private RarityData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected RarityData(SerializationInfo info, StreamingContext context)
	{
		// generate_rate is the weight that RarityDataManager.GetRandom uses.
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// 希少度
	/// </summary>
	public readonly int id;
	/// <summary>
	/// 生成率
	/// </summary>
	public readonly int generate_rate;
	/// <summary>
	/// パラメータ選定最小値
	/// </summary>
	public readonly int parameter_min_value;
	/// <summary>
	/// パラメータ選定最大値
	/// </summary>
	public readonly int parameter_max_value;
}
