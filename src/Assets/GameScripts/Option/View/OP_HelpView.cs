/*
 * Shows a help screen with a menu list on one side and, in a second scrolling list, the help text
 * for the selected menu entry. OpendWindow adds a full-screen mask, activates the view and calls
 * SetupWindow. SetupWindow loads all menu entries, drops those containing "バーコード" when the
 * MENU_ENABLE_BARCODE constant is not 1, and fills both lists starting at entry 0. ClickMenuPanel
 * rebuilds the text list when another menu entry is picked. CloseWindow tears the screen down and
 * reports result 0 through the stored callback.
 */
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;


public class OP_HelpView : MonoBehaviour
{
    
    public ScrollList HelpMenuList;
    
    public ScrollList HelpList;
        
    public GameObject prefabScreenMask;
	
	void Awake()
	{
	}
	
    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }
    
    private GameObject objectScreenMask = null;
    
    public delegate void Callback(int _result);
        
    private Callback callback = null;
        
    /// <summary>
    /// Menu entries after barcode filtering; list indices from HelpMenuList are used directly as
    /// indices into this array.
    /// </summary>
    private HelpMenuData[] menuList;
    
    private HelpTextData[] textList;
    
    private int selectIndex = 0;
    
    /// <summary>
    /// Input guard: OpendWindow clears it and CloseWindow sets it, so after closing, menu clicks
    /// and further closes are ignored until the next OpendWindow.
    /// </summary>
    private bool isPushButton;
    
    public OP_HelpDataView helpDataPrefab;
    
    private OP_HelpDataView helpDataObject;
    
    // ヘルプ画面のオープン(スタートアップなどから呼び出されるのはこちらだけ)
    public void OpendWindow(Callback _callback = null)
    {
        // 画面全体を覆うマスク
        objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
        objectScreenMask.transform.parent = transform;
        
        GameStateManager.DeactivateChildren(gameObject);
        gameObject.SetActiveRecursively(true);
        
        SetupWindow();
        this.callback = _callback;
        
        isPushButton = false;
    }
    
    public void CloseWindow()
    {
        // A second close is ignored, so the mask is destroyed and the callback fires at most once
        // per opening.
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;
        
        Destroy(objectScreenMask);
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
        
        if(callback != null)
        {
            callback(0);
        }
    }
    
    /**
     * 画面の表示を行う前の、ボタンの制御などの設定
     **/
    private void SetupWindow()
    {
        selectIndex = 0;
        
        menuList      = DataBase.ManagerBase<HelpMenuDataManager,     HelpMenuData>.AllDataToArray;
        
        //バーコード機能のオンオフ
        //バーコード機能が無効の時は、バーコードに関するメニューを表示しない
        bool isUsableBarcodeFunction = (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MENU_ENABLE_BARCODE").intValue==1);
        // Any constant value other than 1 counts as disabled, and an entry is removed if its text
        // contains the word anywhere.
        if(isUsableBarcodeFunction == false){
            Regex barcodeRelatedEntries = new Regex("バーコード");
            menuList = menuList.Where((entry) => !barcodeRelatedEntries.IsMatch(entry.text)).ToArray();
        }
        
        OP_HelpMenuListGenerator menuListGenerator
        = HelpMenuList.GetComponent("OP_HelpMenuListGenerator") as OP_HelpMenuListGenerator;
        if(menuListGenerator != null)
        {
            menuListGenerator.SetList(menuList);
        }
        
        OP_HelpListGenerator listGenerator
        = HelpList.GetComponent("OP_HelpListGenerator") as OP_HelpListGenerator;
        
        if(listGenerator != null)
        {
            if(helpDataObject != null)
            {
                Destroy(helpDataObject);
            }
            
            // Assumes at least one menu entry survives filtering; with an empty menuList this
            // index 0 lookup throws.
            textList = HelpTextDataManager.GetHelpTextDataList(menuList[selectIndex].help_id);
            
            helpDataObject = Instantiate(helpDataPrefab) as OP_HelpDataView;
            helpDataObject.SetData(textList, Label.Align.Left);
            
            listGenerator.SetList(helpDataObject);
        }
    }
    
    
    private void ClickCloseButton()
    {
        Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
        //閉じる処理の呼び出し
        CloseWindow();
    }
    
    private void ClickMenuPanel()
    {
        if(isPushButton == true)
        {
            return;
        }
        IUIListObject listItem = HelpMenuList.SelectedItem;
        int index = listItem.Index;
        // Clicking the entry that is already selected does nothing, so the text list is only
        // rebuilt on a real change.
        if(index != selectIndex)
        {
            selectIndex = index;
            
            OP_HelpListGenerator listGenerator
            = HelpList.GetComponent("OP_HelpListGenerator") as OP_HelpListGenerator;
            
            if(listGenerator != null)
            {
                textList = HelpTextDataManager.GetHelpTextDataList(menuList[selectIndex].help_id);
                
                OP_HelpDataView helpDataView = Instantiate(helpDataPrefab) as OP_HelpDataView;
                helpDataView.SetData(textList, Label.Align.Left);
                
                listGenerator.SetList(helpDataView);
            }
        }
    }
}
