/*
 * Fills a list with evenly spaced numbers: row i gets offset + i*step as its drag-drop data, and
 * the same number as text left-padded with zeros to zeroPaddingDigit characters.
 */
using UnityEngine;

/// <summary>
/// UIListObject用：数列領域リスト生成器
/// </summary>
public class CreateNumberListGenerator : ListGenerator
{
    /** アイテム数 */
    public int itemCount;
    /** オフセット */
    public int offset = 0;
    /** ステップ */
    public int step = 1;
    /** ゼロ埋め桁数 */
    public int zeroPaddingDigit = 2;
    
    public CreateNumberListGenerator(): base()
    {
    }


    #region 継承

    protected override int GetListCount()
    {
        return itemCount;
    }

    protected override void SetListItem(ref IUIListObject item)
    {
        (item as IEZDragDrop).Data = offset + item.Index*step;
        // Example: offset 5, step 10 and zeroPaddingDigit 3 give row 2 the text "025"; PadLeft
        // never truncates, so longer numbers keep all their digits.
        item.Text = (offset + item.Index*step).ToString().PadLeft(zeroPaddingDigit,'0');
    }

    #endregion

}
