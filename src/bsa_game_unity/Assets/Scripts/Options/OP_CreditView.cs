/*
 * Modal credits window: OpendWindow adds a screen mask, activates the window, shows the master
 * data version and builds a help text view, which it hands to the scroll list's help generator.
 * CloseWindow destroys the mask, hides the window and reports result 0 to the stored callback.
 */
using UnityEngine;
using DataBase;

public class OP_CreditView : MonoBehaviour
{
	public delegate void Callback(int _result);
	
	private Callback			callback;

	public ScrollList			CreditList;
	
	public OP_HelpDataView		helpDataPrefab;
	OP_HelpDataView				helpDataObject;
	
	public Label				labelMasterDataVersion;
	
	public GameObject			prefabScreenMask;
	GameObject					objectScreenMask;
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public void OpendWindow(Callback _callback)
	{
		objectScreenMask = GameObject.Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;
		
		GameStateManager.DeactivateChildren(gameObject,true);
		gameObject.SetActiveRecursively(true);
		
		labelMasterDataVersion.Text = "DataVer:"+ TextDataManager.Instance.MasterVersion;
		
		SetupWindow();

		callback = _callback;
	}
	
	public void CloseWindow()
	{
		Destroy(objectScreenMask);
		GameStateManager.DeactivateChildren(gameObject,false);
		gameObject.SetActiveRecursively(false);

		if (callback != null) {
			callback(0);
		}
	}
	
	void SetupWindow()
	{
		// The help view is built only while helpDataObject is null, and CloseWindow leaves it set,
		// so later opens reuse the view built the first time.
		if (helpDataObject == null) {
			OP_HelpListGenerator	listGenerator = CreditList.GetComponent("OP_HelpListGenerator") as OP_HelpListGenerator;
			if(listGenerator != null) {
				// HelpTextData生成
				if (helpDataObject != null) {
					Destroy(helpDataObject);
					helpDataObject = null;
				}
				
				helpDataObject = GameObject.Instantiate(helpDataPrefab) as OP_HelpDataView;
				// Loads the help text entries for key -1 and lays them out left-aligned at text
				// size 40.
				helpDataObject.SetData(HelpTextDataManager.GetHelpTextDataList(-1) ,Label.Align.Left, 40);
				
				listGenerator.SetList(helpDataObject);
			}
		}
	}
	
	#region ボタン
	
	public void OnButtonClickCancel()
	{
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		CloseWindow();
	}
	
	#endregion
	
}
