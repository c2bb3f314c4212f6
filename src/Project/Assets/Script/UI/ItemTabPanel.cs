/*
 * Base for a tab panel that shows owned items in a cover-flow carousel and opens detail pages
 * through a child activator. Every frame, Update mirrors the carousel's selected entry into the
 * name, description and count labels. initialize must run before activate, because activate
 * returns early while the panel manager is unset and backFromChild uses it. activate stores the
 * item-to-count map, resets the view and finds the carousel; subclasses fill the carousel with
 * createCoverFlow and look up label text in getNameAndDesc. Each send method posts a network
 * message and stores its callback in one shared field, so a later send replaces the callback of an
 * earlier one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using UnityEngine;
using DataBase;

public abstract class ItemTabPanel : MonoBehaviour
{
	/// <summary>
	/// Completion signal for the send methods; true only when the server reply was a success.
	/// </summary>
	public delegate void OnMessageCompletedCallback(bool isSuccess);
	/// <summary>
	/// Supplied by subclasses to createCoverFlow: turns one item into the icon path, display name
	/// and id of its carousel entry.
	/// </summary>
	protected delegate void createCoverFlowCallback(DataBasis itemData, out string iconPath, out string name, out int id);

	/// <summary>
	/// Holder of the detail pages; initialize moves it under this panel, and backFromChild hides
	/// it.
	/// </summary>
	public ItemTabPanelChildActivator mItemTabPanelChildActivator;

    public Renderer mBgRenderer;
    public Texture2D mBgImage;
    public Label mNothing;

	public Label mItemName;
	public Label mItemDesc;
	public Label mItemCount;
	public GameObject mSelectButton;

	protected UIPanelManager mPanelManager;
	protected Camera mUiCamera;
	protected CoverFlowList mCoverFlow;
	/// <summary>
	/// Items to show, each mapped to its owned count. backFromChild and forceSelectItem index it by
	/// ItemData, so the item they open must be a key here or the indexer throws.
	/// </summary>
	protected Dictionary<DataBasis, int> mItemList;
	/// <summary>
	/// Reset to 0 by initialize; otherwise only written and read through the accessors below.
	/// </summary>
	protected int mSpecifiedItemId;
	/// <summary>
	/// When false, Update skips all label syncing and shows the nothing label only as
	/// mNothingVisible says.
	/// </summary>
	protected bool mUseCoverFlow = true;
	protected bool mNothingVisible = true;
	protected GameScene mPrevSecne = GameScene.Kind;

	/// <summary>
	/// One slot shared by every send method; the matching private callback invokes whatever was
	/// stored last.
	/// </summary>
	private OnMessageCompletedCallback mMessageOnCompletedCallback;

    public void Update()
    {
    	// Without the carousel, only the nothing label is maintained.
    	if (!mUseCoverFlow) {
			mNothing.SetVisible(mNothingVisible);
			return;
		}

		// -1 when there is no carousel or no selection; every id of 0 or below counts as no
		// selection.
		int id = this.getCoverFlowItemId();
		if (id > 0) {
			string name;
			string desc;
			int count;

			this.getNameAndDesc(id, out name, out desc, out count);
			if (mItemName != null) {
				mItemName.Text = name;
			}
			if (mItemDesc != null) {
				mItemDesc.Text = desc;
			}
			if (mItemCount != null) {
				mItemCount.Text = count.ToString();
			}
		}
		else {
			if (mItemName != null) {
				// Labels are cleared so text from the previous selection does not stay visible.
				mItemName.Text = null;
			}
			if (mItemDesc != null) {
				mItemDesc.Text = null;
			}
			if (mItemCount != null) {
				mItemCount.Text = null;
			}
		}

		// The nothing label shows exactly when no positive id is selected.
		mNothing.SetVisible(id <= 0);
    }

	public virtual void initialize(UIPanelManager panelManager, Camera uiCamera)
	{
		mSpecifiedItemId = 0;
		mPanelManager = panelManager;
		mUiCamera = uiCamera;

		if (mBgRenderer != null) {
			mBgRenderer.material.mainTexture = mBgImage;
		}

		mItemTabPanelChildActivator.gameObject.transform.parent = this.transform;
		mItemTabPanelChildActivator.initialize(panelManager);
	}

	public virtual void activate(Dictionary<DataBasis,int> itemList)
	{
		// Calls made before initialize are ignored.
		if( mPanelManager == null ) {
			return;
		}
		
		mItemList = itemList;

		// Runs after mItemList is set so the select button is shown or hidden for the new list.
		this.backFromChild();

		// Looked up again on each activate; if none is found, createCoverFlow only builds its
		// tables and the id getters return -1.
		mCoverFlow = gameObject.GetComponentInChildren<CoverFlowList>();
		if (mCoverFlow != null) {
			mCoverFlow.m_Camera = mUiCamera;
			mCoverFlow.scriptWithMethodToInvoke = this;
		}
	}

	public abstract void deleteItem(DataBasis itemData, int deleteCount);

	protected abstract ItemCategoryId getCategory();

	public virtual void backFromChild(int itemId = 0)
	{
		mPanelManager.BringIn(this.GetComponent<UIPanel>());
		// Both calls hide every detail page under the activator before any page is reopened.
		GameStateManager.DeactivateChildren(mItemTabPanelChildActivator.gameObject, false);
		mItemTabPanelChildActivator.gameObject.SetActiveRecursively(false);

		// The select button shows only when the list has at least one item; it is left alone while
		// no list has been set.
		if (mItemList != null && mSelectButton != null) {
			GameStateManager.DeactivateChildren(mSelectButton, mItemList.Count > 0);
			mSelectButton.SetActiveRecursively(mItemList.Count > 0);
		}

		// A positive id reopens that item's detail page with skip set to true; 0, the default,
		// just returns to the list.
		if (itemId > 0) {
			ItemData itemData = ManagerBase<ItemDataManager, ItemData>.Get(itemId);
			mItemTabPanelChildActivator.activate(this, itemData, mItemList[itemData], true);
		}
	}

	protected void createCoverFlow(Dictionary<DataBasis, int> itemList,
								   createCoverFlowCallback callback,
								   int selectIndex)
	{
		// One Hashtable per item, in dictionary enumeration order, so selectIndex counts positions
		// in that order.
		Hashtable[] coverflowItems = new Hashtable[itemList.Count];

		int i = 0;
		foreach (KeyValuePair<DataBasis, int> kv in itemList) {
			DataBasis itemData = kv.Key;

			string iconPath;
			string name;
			int id;
			callback(itemData, out iconPath, out name, out id);

			coverflowItems[i] = new Hashtable();
			coverflowItems[i].Add("Image", iconPath);
			coverflowItems[i].Add("Name", name);
			coverflowItems[i].Add("Id", id);
			coverflowItems[i].Add("Type", CoverFlowListItem.LIST_TYPE_ITEM);
			// "Id" and "SetItemID" both hold the id returned by the callback.
			coverflowItems[i].Add("SetItemID", id);

			i++;
		}

		if (mCoverFlow != null) {
			mCoverFlow.Clear();
			mCoverFlow.SetItem(typeof(CoverFlowListItem), coverflowItems);
			// Set after SetItem, once the entries exist.
			mCoverFlow.SelectIndex = selectIndex;
		}
	}

	/// <summary>
	/// Same lookup as getCoverFlowItemId, but also returns the selected icon path; -1 and null when
	/// nothing is selected.
	/// </summary>
	protected int getCoverFlowContext(out string iconPath)
	{
		int id = -1;
		iconPath = null;

		if (mCoverFlow != null) {
			Hashtable selectItemData = (Hashtable)mCoverFlow.SelectItemData;
			if (selectItemData != null) {
				// Unboxes the int that createCoverFlow stored under "Id".
				id = (int)selectItemData["Id"];
				iconPath = (string)selectItemData["Image"];
			}
		}

		return id;
	}

	protected int getCoverFlowItemId()
	{
		int id = -1;

		if (mCoverFlow != null) {
			Hashtable selectItemData = (Hashtable)mCoverFlow.SelectItemData;
			if (selectItemData != null) {
				id = (int)selectItemData["Id"];
			}
		}

		return id;
	}

	protected int onCoverFlowSelectedItem()
	{
		// Plays the selection sound, then returns the selected id (-1 when none).
		Sound.PlaySe(ItemConstants.SE_ITEM_SELECTED);
		return this.getCoverFlowItemId();
	}

	public static Boolean queryActiveItemTabPanelChild(UIPanelManager panelManager)
	{
		// Without the include-inactive flag, Unity returns only active components, so this is true
		// while any detail page under the manager is active.
		ItemTabPanelChild[] panelChilds = panelManager.gameObject.GetComponentsInChildren<ItemTabPanelChild>();
		return panelChilds.Length > 0 ? true : false;
	}

	protected abstract void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count);

	/// <summary>
	/// Coroutine: hides the first transform named "Layout" under this panel, waits one frame, then
	/// opens the item's detail page with skip false.
	/// </summary>
	protected IEnumerator forceSelectItem(int itemId) 
	{

		Transform[] trans = this.GetComponent<UIPanel>().gameObject.GetComponentsInChildren<Transform>();

		foreach( Transform tran in trans ) {
			if(tran.name.Equals("Layout") ) {
				GameStateManager.DeactivateChildren(tran.gameObject, false);
				tran.gameObject.SetActiveRecursively(false);
				break;
			}
		}

		// Yielding 0 resumes on the next frame, after the hide has taken effect.
		yield return 0;

		ItemData itemData = ManagerBase<ItemDataManager, ItemData>.Get(itemId);
		mItemTabPanelChildActivator.activate(this, itemData, mItemList[itemData], false);

	}

	public void setSpecifiedItemId(int specifiedItemId)
	{
		mSpecifiedItemId = specifiedItemId;
	}

	public int getSpecifiedItemId()
	{
		return mSpecifiedItemId;
	}

	public void setPrevScene(GameScene scene)
	{
		mPrevSecne = scene;
	}

	public GameScene getPrevScene()
	{
		return mPrevSecne;
	}

	/// <summary>
	/// On success, callbackSeveUser stores the returned user data before calling back with true.
	/// </summary>
	public void sendSeveUser(UserData userData, OnMessageCompletedCallback callback)
	{
		mMessageOnCompletedCallback = callback;
		new MessageSaveUser(this.callbackSeveUser, userData, null).Send();
	}

	private bool callbackSeveUser(Network.Message message)
	{
		// A reply for any other command returns false without calling back.
		if (message.Command == Command.SaveUser) {
			if (message.IsSuccess) {
				MessageSaveUser messageSaveUser = (MessageSaveUser)message;
				GameStateManager.UpdateUserAndTutorial2Data(messageSaveUser.UserData);
				mMessageOnCompletedCallback(true);
				return true;
			}

			// A failed save calls back with false.
			mMessageOnCompletedCallback(false);
		}

		return false;
	}

	public void sendUseItem(int itemId, OnMessageCompletedCallback callback)
	{
		mMessageOnCompletedCallback = callback;
		new MessageUseItem(this.callbackUseItem, itemId).Send();
	}

	private bool callbackUseItem(Network.Message message)
	{
		// A failed use returns false without invoking the callback, unlike the save callbacks.
		if (message.Command == Command.UseItem) {
			MessageUseItem messageUseItem = (MessageUseItem)message;
			if (message.IsSuccess) {
				UserData userData = messageUseItem.UserData;
				GameStateManager.UserData.UpdateData(userData);

				mMessageOnCompletedCallback(message.IsSuccess);
				return true;
			}
		}

		return false;
	}

	public void sendSellItem(MessageSellItem.ItemType type, int itemId, OnMessageCompletedCallback callback)
	{
		mMessageOnCompletedCallback = callback;
		new MessageSellItem(this.callbackSellItem, type, itemId).Send();
	}

	private bool callbackSellItem(Network.Message message)
	{
		// Only a successful sale invokes the callback; a failure returns false silently.
		if (message.Command == Command.SellItem) {
			if (message.IsSuccess) {
				mMessageOnCompletedCallback(message.IsSuccess);
				return true;
			}
		}

		return false;
	}

	public static string getFormatedText<T>(string textId, T arg)
	{
		// Looks up the text for textId and inserts arg at its {0} placeholder.
		return string.Format(TextDataManager.Change(textId), arg);
	}

	public void SendSaveUserEmblemUniform(int id, UniformItemSet field, UniformItemSet keeper, OnMessageCompletedCallback callback)
	{
		mMessageOnCompletedCallback = callback;
		new MessageSaveUserUniform(this.CallbackSaveUserUniform, id, field, keeper).Send();
	}

	private bool CallbackSaveUserUniform(Network.Message message)
	{
		// Same flow as callbackSeveUser: store user data, then report true; a failure reports
		// false.
		if (message.Command == Command.SaveUserUniform) {
			if (message.IsSuccess) {
				MessageSaveUserUniform messageSaveUser = (MessageSaveUserUniform)message;
				GameStateManager.UpdateUserAndTutorial2Data(messageSaveUser.UserData);
				mMessageOnCompletedCallback(true);
				return true;
			}
			mMessageOnCompletedCallback(false);
		}
		return false;
	}
}
