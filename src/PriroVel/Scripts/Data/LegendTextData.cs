/*
 * Holds one localized text entry: a key and an array jp with one text per region. It is built by
 * LegendTextDataManager or by deserialization.
 */
using UnityEngine;

[System.Serializable]
public class LegendTextData : DataBase.DataBasis
{
	public readonly string key;
	public readonly string[] jp;

	public LegendTextData( string key, string[] jp  )
	{
		this.key = key;
		this.jp = jp;
	}

	protected LegendTextData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}

	/// <summary>
	/// Lists each text labelled with the Region value one above its index, matching
	/// LegendTextDataManager.Change, which reads jp[(int)region - 1].
	/// </summary>
	public override string ToString()
	{
		var sb = new System.Text.StringBuilder();
		sb.Append( base.GetType().Name );
		sb.Append("<key=" + key );

		for( int i = 0; i < jp.Length; i ++ )
		{
			sb.Append( "," + (DataBase.Region)(i+1) + "=" + jp[i] );
		}

		sb.Append(">");

		return sb.ToString();
	}
}
