/*
 * Parses a "year_month_day_hour_minute" string into single digits and shows each digit by moving
 * one prebuilt sprite onto the visible layer, with every other sprite in the same set moved to the
 * hidden layer. The day of the week is not parsed; it is computed from the date. Each visible
 * piece's container is placed left to right at a running width, with fixed gaps around the slash,
 * weekday, hour, colon and end marker. The base object is then shifted left by half the total
 * width so the whole row is centred. Input that cannot be parsed leaves every digit at -1, so
 * nothing is shown.
 */
using UnityEngine;

/// <summary>
/// いつまで表示のレイアウト制御
/// </summary>
public class CampaignEndAtView : MonoBehaviour
{
	/// <summary>ベースGO</summary>
	public GameObject objectBase;

	/// <summary>月10の位</summary>
	public GameObject objectMonth10;
	/// <summary>月10の位の数字</summary>
	public PackedSprite[] imageMonth10;

	/// <summary>月1の位</summary>
	public GameObject objectMonth1;
	/// <summary>月1の位の数字</summary>
	public PackedSprite[] imageMonth1;

	/// <summary>スラッシュ</summary>
	public GameObject objectSlash;
	/// <summary>スラッシュ</summary>
	public PackedSprite imageSlash;

	/// <summary>日10の位</summary>
	public GameObject objectDay10;
	/// <summary>日10の位の数字</summary>
	public PackedSprite[] imageDay10;

	/// <summary>日1の位</summary>
	public GameObject objectDay1;
	/// <summary>日1の位の数字</summary>
	public PackedSprite[] imageDay1;


	/// <summary>曜日</summary>
	public GameObject objectWeek;
	/// <summary>曜日</summary>
	public PackedSprite[] imageWeek;


	/// <summary>時10の位</summary>
	public GameObject objectHour10;
	/// <summary>時10の位の数字</summary>
	public PackedSprite[] imageHour10;

	/// <summary>時1の位</summary>
	public GameObject objectHour1;
	/// <summary>時1の位の数字</summary>
	public PackedSprite[] imageHour1;

	/// <summary>コロン</summary>
	public GameObject objectColon;
	/// <summary>コロン</summary>
	public PackedSprite imageColon;

	/// <summary>分10の位</summary>
	public GameObject objectMinute10;
	/// <summary>分10の位の数字</summary>
	public PackedSprite[] imageMinute10;

	/// <summary>分1の位</summary>
	public GameObject objectMinute1;
	/// <summary>分1の位の数字</summary>
	public PackedSprite[] imageMinute1;


	/// <summary>まで</summary>
	public GameObject objectEnd;
	/// <summary>まで</summary>
	public PackedSprite imageEnd;

	/// <summary>
	/// Showing and hiding works only by switching between these two layers; active state is never
	/// touched.
	/// </summary>
	private static int INVISIBLE_LAYER = 28;
	private static int GUI_DIALOG_LAYER = 27;


	// Use this for initialization
	public void Awake()
	{

	}

	public void Start()
	{

	}

	// Update is called once per frame
	public void Update()
	{

	}

	/// <summary>
	/// 情報をセットする
	/// </summary>
	/// <param name="str_date">yyyy_mm_dd_hh_mm形式の文字列。曜日は日付から求める</param>
	public void SetUpDate(string str_date)
	{
		// -1 matches no array index, so any digit left at -1 hides every sprite in its set.
		int num_month10 = -1;
		int num_month1 = -1;

		int num_day10 = -1;
		int num_day1 = -1;

		int num_week = -1;

		int num_hour10 = -1;
		int num_hour1 = -1;

		int num_minute10 = -1;
		int num_minute1 = -1;

		// Running x offset: each shown piece is centred at width plus half its own width, then
		// width grows by its full width and any padding.
		float width = 0;

		if (!string.IsNullOrEmpty(str_date))
		{
			try
			{
				// Only exactly five fields are used; any other count skips parsing and leaves
				// every digit at -1.
				string[] split = str_date.Split('_');
				if ((null != split) && (5 == split.Length))
				{
					// A non-numeric field here, or an impossible date such as month 13 in the
					// DateTime constructor, is swallowed by the empty catch; no digit has been
					// assigned yet at that point, so all stay -1.
					int year = int.Parse(split[0]);
					int month = int.Parse(split[1]);
					int day = int.Parse(split[2]);
					int hour = int.Parse(split[3]);
					int minute = int.Parse(split[4]);

					// Only year, month and day are checked by DateTime; hour and minute are not
					// range-checked, so hour 25 would show as 2 and 5.
					System.DateTime dt = new System.DateTime(year, month, day);

					num_month10 = dt.Month / 10;
					num_month1 = dt.Month % 10;

					num_day10 = dt.Day / 10;
					num_day1 = dt.Day % 10;

					// DayOfWeek runs from Sunday = 0 to Saturday = 6, so imageWeek[0] must be the
					// Sunday sprite.
					num_week = (int)dt.DayOfWeek;

					num_hour10 = hour / 10;
					num_hour1 = hour % 10;

					num_minute10 = minute / 10;
					num_minute1 = minute % 10;
				}
			}
			catch (System.Exception)
			{

			}
		}

		// One shared vector is reused for every piece, so y and z stay 0 and only x changes.
		Vector3 pos = Vector3.zero;

		{
			if (null != imageMonth10)
			{
				for (int i = 0; i < imageMonth10.Length; i++)
				{
					if (null != imageMonth10[i])
					{
						// The tens digit is shown only when it is nonzero, so month 3 shows as a
						// single "3" while month 12 shows "1" then "2".
						imageMonth10[i].gameObject.layer = num_month10 == i && num_month10 > 0 ? GUI_DIALOG_LAYER : INVISIBLE_LAYER;

						if (imageMonth10[i].gameObject.layer == GUI_DIALOG_LAYER)
						{
							// Example: two 20-wide digits give centres 10 and 30 and leave width
							// at 40.
							pos.x = width + imageMonth10[i].width / 2;
							objectMonth10.transform.localPosition = pos;
							width += imageMonth10[i].width;
						}
					}
				}
			}

			if (null != imageMonth1)
			{
				for (int i = 0; i < imageMonth1.Length; i++)
				{
					if (null != imageMonth1[i])
					{
						// The ones digit is shown even when it is 0, as in month 10.
						imageMonth1[i].gameObject.layer = num_month1 == i ? GUI_DIALOG_LAYER : INVISIBLE_LAYER;
						if (imageMonth1[i].gameObject.layer == GUI_DIALOG_LAYER)
						{
							pos.x = width + imageMonth1[i].width / 2;
							objectMonth1.transform.localPosition = pos;
							width += imageMonth1[i].width;
						}
					}
				}
			}

			// The slash, colon and end marker all use num_month10 > -1 to mean that parsing
			// succeeded; these three sprites have no null checks, unlike the arrays.
			imageSlash.gameObject.layer = (num_month10 > -1 ? GUI_DIALOG_LAYER : INVISIBLE_LAYER);
			if (imageSlash.gameObject.layer == GUI_DIALOG_LAYER)
			{
				// 3 units of padding on each side: the centre is shifted by 3 and the width grows
				// by 6.
				pos.x = width + imageSlash.width / 2 + 3;
				objectSlash.transform.localPosition = pos;
				width += imageSlash.width + 6;
			}

			if (null != imageDay10)
			{
				for (int i = 0; i < imageDay10.Length; i++)
				{
					if (null != imageDay10[i])
					{
						imageDay10[i].gameObject.layer = num_day10 == i && num_day10 > 0 ? GUI_DIALOG_LAYER : INVISIBLE_LAYER;

						if (imageDay10[i].gameObject.layer == GUI_DIALOG_LAYER)
						{
							pos.x = width + imageDay10[i].width / 2;
							objectDay10.transform.localPosition = pos;
							width += imageDay10[i].width;
						}
					}
				}
			}

			if (null != imageDay1)
			{
				for (int i = 0; i < imageDay1.Length; i++)
				{
					if (null != imageDay1[i])
					{
						imageDay1[i].gameObject.layer = num_day1 == i ? GUI_DIALOG_LAYER : INVISIBLE_LAYER;
						if (imageDay1[i].gameObject.layer == GUI_DIALOG_LAYER)
						{
							pos.x = width + imageDay1[i].width / 2;
							objectDay1.transform.localPosition = pos;
							width += imageDay1[i].width;
						}
					}
				}
			}

			if (null != imageWeek)
			{
				for (int i = 0; i < imageWeek.Length; i++)
				{
					if (null != imageWeek[i])
					{
						imageWeek[i].gameObject.layer = num_week == i ? GUI_DIALOG_LAYER : INVISIBLE_LAYER;
						if (imageWeek[i].gameObject.layer == GUI_DIALOG_LAYER)
						{
							// The weekday gets 10 units of padding on each side.
							pos.x = width + imageWeek[i].width / 2 + 10;
							objectWeek.transform.localPosition = pos;
							width += imageWeek[i].width + 20;
						}
					}
				}
			}

			if (null != imageHour10)
			{
				for (int i = 0; i < imageHour10.Length; i++)
				{
					if (null != imageHour10[i])
					{
						imageHour10[i].gameObject.layer = num_hour10 == i && num_hour10 > 0 ? GUI_DIALOG_LAYER : INVISIBLE_LAYER;

						if (imageHour10[i].gameObject.layer == GUI_DIALOG_LAYER)
						{
							// 10 units of padding go before the hour only through this tens digit,
							// so for hours below 10 that gap is not added.
							pos.x = width + imageHour10[i].width / 2 + 10;
							objectHour10.transform.localPosition = pos;
							width += imageHour10[i].width + 10;
						}
					}
				}
			}

			if (null != imageHour1)
			{
				for (int i = 0; i < imageHour1.Length; i++)
				{
					if (null != imageHour1[i])
					{
						imageHour1[i].gameObject.layer = num_hour1 == i ? GUI_DIALOG_LAYER : INVISIBLE_LAYER;
						if (imageHour1[i].gameObject.layer == GUI_DIALOG_LAYER)
						{
							pos.x = width + imageHour1[i].width / 2;
							objectHour1.transform.localPosition = pos;
							width += imageHour1[i].width;
						}
					}
				}
			}

			imageColon.gameObject.layer = (num_month10 > -1 ? GUI_DIALOG_LAYER : INVISIBLE_LAYER);
			if (imageColon.gameObject.layer == GUI_DIALOG_LAYER)
			{
				// The colon gets 5 units of padding on each side.
				pos.x = width + imageColon.width / 2 + 5;
				objectColon.transform.localPosition = pos;
				width += imageColon.width + 10;
			}

			if (null != imageMinute10)
			{
				for (int i = 0; i < imageMinute10.Length; i++)
				{
					if (null != imageMinute10[i])
					{
						// There is no nonzero check here, so minutes always show two digits, as in
						// "05".
						imageMinute10[i].gameObject.layer = num_minute10 == i ? GUI_DIALOG_LAYER : INVISIBLE_LAYER;

						if (imageMinute10[i].gameObject.layer == GUI_DIALOG_LAYER)
						{
							pos.x = width + imageMinute10[i].width / 2;
							objectMinute10.transform.localPosition = pos;
							width += imageMinute10[i].width;
						}
					}
				}
			}

			if (null != imageMinute1)
			{
				for (int i = 0; i < imageMinute1.Length; i++)
				{
					if (null != imageMinute1[i])
					{
						imageMinute1[i].gameObject.layer = num_minute1 == i ? GUI_DIALOG_LAYER : INVISIBLE_LAYER;
						if (imageMinute1[i].gameObject.layer == GUI_DIALOG_LAYER)
						{
							pos.x = width + imageMinute1[i].width / 2;
							objectMinute1.transform.localPosition = pos;
							width += imageMinute1[i].width;
						}
					}
				}
			}

			imageEnd.gameObject.layer = (num_month10 > -1 ? GUI_DIALOG_LAYER : INVISIBLE_LAYER);
			if (imageEnd.gameObject.layer == GUI_DIALOG_LAYER)
			{
				// The end marker gets 10 units of leading gap, and the width grows by its own
				// width plus 10.
				pos.x = width + imageEnd.width / 2 + 10;
				objectEnd.transform.localPosition = pos;
				width += imageEnd.width + 10;
			}
		}

		// Keeps the base's y and z and moves x to minus half the total; for example, width 200
		// puts the base at x = -100 so the row is centred on the original origin.
		pos = objectBase.transform.localPosition;
		pos.x = (-width) / 2;
		objectBase.transform.localPosition = pos;
	}
}
