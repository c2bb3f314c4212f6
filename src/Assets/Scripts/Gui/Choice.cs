/*
 * A button that opens a ScrollList as a drop-down: pressing it shows the list and registers a
 * modal, and choosing an item hides the list, copies the item's text onto the button and calls a
 * named method on a target script only if the selected index changed. Start points the button and
 * list callbacks at this component, fills an empty list through its ListGenerator and hides the
 * list.
 */
using UnityEngine;

[AddComponentMenu("GUI/Parts/Choice")]
[RequireComponent(typeof(LabelButton))]
public class Choice : MonoBehaviour
{
    public string methodToInvokeOnChoice = string.Empty;
    private UIButton button;
    public ScrollList list;			//! リストへの参照
    public MonoBehaviour scriptWithMethodToInvoke;

	private bool isListVisible;
	/// <summary>
	/// Index of the item shown on the button, compared before and after a choice to detect a
	/// change.
	/// </summary>
	private int lastSelectItem;
    public Camera pAreaListCamera;
    public Camera pTownListCamera;
    // スクリプトのロードが完了したときに呼ばれる
    public void Awake()
    {
        button = GetComponent<UIButton>();
        if (button == null) {
            Debug.LogError("Choice#Awake not found button.");
        }
    }

    public void Start()
    {
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnButtonClick";
		if (list != null) {
			list.scriptWithMethodToInvoke = this;
			list.methodToInvokeOnSelect = "OnListSelect";
			// The list is filled through its ListGenerator only when it is empty, so items set up
			// elsewhere are kept.
			if (list.Count <= 0) {
				SetupList();
			}
			SetListVisible(false);
		}
	}

	public void OnBecameVisible()
	{
	}

	protected void SetListVisible(bool visible)
	{
		isListVisible = visible;
		GameStateManager.DeactivateChildren(list.gameObject, visible);
		list.gameObject.SetActiveRecursively(visible);
	}

	//! choiceに表示されている文字とデータを更新します
	public void UpdateButton()
	{
		lastSelectItem = 0;
		if (list != null) {
			IUIListObject item = list.SelectedItem;
			if (item != null) {
				button.Text = item.Text;
				lastSelectItem = item.Index;
			}
		}
		bool controlIsEnabled = false;
		if (list != null) {
			// The button can be pressed only when there are at least two choices.
			controlIsEnabled = (list.Count > 1);
		}
		button.controlIsEnabled = controlIsEnabled;
	}

	//! ボタンが押されたら呼び出しされます
	public void OnButtonClick()
	{
		if (list == null) {
			return;
		}
		// Each open adds a modal, and OnListSelect removes it again.
		SetListVisible(true);
		list.SetPositionToSelectedItem(false);
        CreateClubHomeCamRectForIPad(); // レイアウトの関係でリストカメラのレクトをいじります
		// ダイアログ表示中を記録しておくモーダル
		DialogManager.Instance.AddModal();
	}

	//! リストから選択されたら呼び出しされます
	public void OnListSelect()
	{
		DialogManager.Instance.SubModal();
		SetListVisible(false);
		int prevId = lastSelectItem;
		UpdateButton();
		// For example, switching from item 0 to item 2 calls the method, while picking the same
		// item again does not.
		bool selectItemChanged = prevId != lastSelectItem;
		if (selectItemChanged && scriptWithMethodToInvoke != null) {
			scriptWithMethodToInvoke.Invoke(methodToInvokeOnChoice, 0);
		}
	}

	public void SetupList()
	{
		if (list == null) {
			return;
		}
		ListGenerator listGenerator = list.GetComponent<ListGenerator>();
		if (listGenerator != null) {
			listGenerator.SetupList();
			UpdateButton();
		}
	}

	public void SetSelectedItem(int index)
	{
		if (list == null) {
			return;
		}
		list.SetSelectedItem(index);
		UpdateButton();
	}

	public void SetSelectedItemWithData(object data)
	{
		if (list == null) {
			return;
		}
		list.SetSelectedItemWithData(data);
		UpdateButton();
	}

    public void CreateClubHomeCamRectForIPad()
    {
        if (CameraUtility.CheckGameScreen())
        {
            if (pAreaListCamera != null)
            {
                // Viewport rects: the area list covers x 0.17 to 0.50 and the town list x 0.50 to
                // 0.83, both y 0.28 to 0.81.
                pAreaListCamera.rect = new Rect(0.17f, 0.28f, 0.33f, 0.53f);
            }
            if (pTownListCamera != null)
            {
                pTownListCamera.rect = new Rect(0.5f, 0.28f, 0.33f, 0.53f);
            }
        }
    }

}
