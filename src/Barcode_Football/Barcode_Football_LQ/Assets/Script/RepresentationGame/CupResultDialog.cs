/*
 * Shows a cup result: StartCupResult fills the cup number, the next cup number and the rank image,
 * and stores the callback that the OK button later fires with RESULT_OK.
 */
using UnityEngine;

/// カップの結果(フェーズの順位)を表示するダイアログ
public class CupResultDialog : MonoBehaviour
{
	public delegate void Callback(int _result);

	public static readonly int RESULT_OK = 0;

	public Label labelCupNumber = null;			// 大会番号
	public Label labelNextCupNumber = null;		// 次回の大会番号
	public CupResultRankImage rankImage = null;	// 順位の画像

	private int cupNumber = 0;
	private int phaseNumber = 0;
	private int ranking = 0;
	private int nextCupNumber = 0;
	private Callback callback = null;

	/// 結果の表示を始める(OKで _callback が呼ばれる)
	public void StartCupResult(int _cupNumber, int _phaseNumber, int _ranking, int _nextCupNumber, Callback _callback)
	{
		cupNumber = _cupNumber;
		phaseNumber = _phaseNumber;
		ranking = _ranking;
		nextCupNumber = _nextCupNumber;
		callback = _callback;

		if (labelCupNumber != null) {
			labelCupNumber.Text = string.Format(TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER"), cupNumber);
		}
		if (labelNextCupNumber != null) {
			// A next cup number of zero or less blanks the label instead of formatting it.
			labelNextCupNumber.Text = (nextCupNumber > 0) ? string.Format(TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER"), nextCupNumber) : string.Empty;
		}
		if (rankImage != null) {
			rankImage.SetImage(ranking);
		}
	}

	/// OKボタン
	public void OnClickOkButton()
	{
		// The callback is cleared before it is invoked, so repeated OK taps call it at most once
		// per StartCupResult.
		Callback cb = callback;
		callback = null;
		if (cb != null) {
			cb(RESULT_OK);
		}
	}
}
