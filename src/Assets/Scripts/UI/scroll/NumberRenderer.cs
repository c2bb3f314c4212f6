/*
 * Writes a number or substitute text into this object's Label, which is found once and skipped
 * when absent.
 */
using UnityEngine;

public class NumberRenderer : MonoBehaviour {

	private Label label;

	//	表示中の数値
	public int number;

	//	数値を表示する
	public void UpdateTheNumber( int _number )
	{
		number = _number;
		SetText( _number.ToString() );
	}

	//	数値の代わりに文字（"-" など）を表示する
	public void SetText( string _text )
	{
		if( label == null )
		{
			label = GetComponent<Label>();
		}
		if( label != null )
		{
			label.Text = _text;
		}
	}
}
