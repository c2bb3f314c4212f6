/*
 * Holds one selectable title phrase with its category_id, filled from serialized data by
 * SerializeHelper.Constructor. The parameterless constructor is private.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// レジェンダリーコメントデータ
/// </summary>
[System.Serializable]
public class LegendTitleSelectData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int category_id;
	public readonly string phrase;

	private LegendTitleSelectData() { }

	protected LegendTitleSelectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
