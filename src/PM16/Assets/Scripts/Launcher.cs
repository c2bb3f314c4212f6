/*
 * Static hooks that take a custom value by slot number or by CustomValueType; the typed overloads
 * turn ints into strings and prefix the type name, as in "DIV_NUMBER:3".
 */
using UnityEngine;

public class FennoDor : MonoBehaviour
{
	#region 常設Custom
	// 画面
	public enum CustomValueType
	{
		SCENE_NAME,	// 画面名
		DIV_NUMBER,	// Div
	}
	
	public static void CaptureCustomValue( int num, string value )
	{
		
	}
	
	public static void CaptureCustomValueTransition( CustomValueType type, int value )
	{
		CaptureCustomValueTransition( type, value.ToString() );
	}
	
	public static void CaptureCustomValueTransition( CustomValueType type, string value )
	{
		switch( type )
		{
		case CustomValueType.SCENE_NAME:
		case CustomValueType.DIV_NUMBER:
			value = type + ":" + value;
			break;
		}
	}
	#endregion
}
