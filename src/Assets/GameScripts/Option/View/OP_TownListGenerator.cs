/*
 * Fills a list with the hometowns of one area, taken from HometownDataManager, with a "please
 * select" entry before them.
 */
using System;
using UnityEngine;

public class OP_TownListGenerator : ListGenerator
{
    //都道府県ごとで検索された都道府県リストを入れる配列
    private HometownData[] dataList = new HometownData[0];
    
    //都道府県番号
    private int area;
    
    public OP_TownListGenerator() : base(false)
    {
    }
    public void SetArea(int area)
    {
        this.area = area;
        
        //出身地リストにマスターデータから出身地を入れる配列作り出し
        dataList = HometownDataManager.MakeList(this.area);
        
        SetupList();
    }
    
    protected override int GetListCount()
    {
        // One extra row holds the placeholder, so three towns give four rows.
        return dataList.Length + 1;
    }
    
    protected override void SetListItem(ref IUIListObject item)
    {
        // Row 0 is the placeholder with Data 0, and any row i above 0 reads dataList[i - 1], so
        // row 2 maps to dataList[1].
        int index = item.Index;
        
        //0番目はIndex=0が「選択してください」を入れる
        if(index == 0)
        {
            item.Text = TextDataManager.Change("C_OPTION_LISTITEM_SELECT_HOMETOWN");
            item.Data = 0;
        }
        else
        {
            //リストのデータ 都道府県ごとで検索された都道府県リスト
            HometownData data = dataList[index-1];
            
            //0番目以外のリストの名前は 都道府県名 を入れる
            item.Text = data.name;
            
            //リストのデータは出身地ID
            item.Data = data.id;
        }
        
    }
}
