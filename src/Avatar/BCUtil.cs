/*
 * Static helpers that describe the code calling them: each builds a StackFrame one level up and
 * returns that caller's file path, file name, line number, method name, or all three together.
 */
using UnityEngine;

public class BCUtil : MonoBehaviour {

	/**
	* @brief 今いるファイルパス取得
	* @return ファイルパス
	*/
	static public string getSrcPathFileName()
	{
		// Skip count 1 selects the caller's frame rather than this helper's, and true asks for
		// file and line information.
		var stackFrame = new System.Diagnostics.StackFrame(1, true);
		return stackFrame.GetFileName();
	}
	
	/**
	* @brief 今いるファイル名取得
	* @return 今いるファイル名
	*/
	static public string getSrcFileName()
	{
		var stackFrame = new System.Diagnostics.StackFrame(1, true);
		return System.IO.Path.GetFileName(stackFrame.GetFileName());
	}

	/**
	* @brief 今いる行取得
	* @return 今いる行
	*/
	static public int getSrcLineNum()
	{
		var stackFrame = new System.Diagnostics.StackFrame(1, true);
		return stackFrame.GetFileLineNumber();
	}
	
	/**
	* @brief 今いるメソッド名＆クラス名取得
	* @return 今いるメソッド名
	*/
	static public string getSrcMethodName()
	{
		var stackFrame = new System.Diagnostics.StackFrame(1, true);
		return stackFrame.GetMethod().Name;
	}

	/**
	* @brief 今いるファイル名：行番号：メソッド名＆クラス名取得
	* @return 今いるファイル名：行番号:メソッド名
	*/
	static public string getSrcFNLNMN()
	{
		var stackFrame = new System.Diagnostics.StackFrame(1, true);
		return System.IO.Path.GetFileName(stackFrame.GetFileName()) + "(" + stackFrame.GetFileLineNumber() + "):" + stackFrame.GetMethod().Name;
	}
}
