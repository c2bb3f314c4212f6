/*
 * Implements the general message dialog that DialogManager creates. Setup stores the look, button
 * type, callback and message, pulls an optional item-image tag out of the message, and finds or
 * creates every label, button and list it needs under its own object, so it also works on a bare
 * GameObject. Each click handler maps its button to a Result value and calls Dialog.Close. OnClose
 * and OnDestroy both tell the manager to drop the dialog, so it leaves the manager's lists whether
 * it is closed or destroyed directly.
 */
using System;
using UnityEngine;

/// <summary>
/// 汎用ダイアログ(メッセージとボタン)
/// DialogManager.CallAppliDialog / CallSystemDialog で開く
/// </summary>
public class SystemDialog : Dialog
{
	/// <summary>
	/// 見た目の種類
	/// </summary>
	public enum AppearanceType
	{
		Warning,
		Infomation,
		Confirm,
		Error,
		Tutorial,
		Present,
		YesNo,
		LeagueUp,
		FormationGet,
		FootballerLevelUp,
		ClubLevelUp,
	}

	/// <summary>
	/// ボタンの種類
	/// </summary>
	public enum ButtonType
	{
		Ok,			// OK(Result.Ok)
		YesNo,		// はい(Result.Yes) / いいえ(Result.No)
		Yes,		// はい(Result.Yes)
		Cancel,		// キャンセル(Result.No)
	}

	/// <summary>
	/// 結果(Result と同じ値)
	/// </summary>
	public enum ReturnType
	{
		Ok	= Result.Ok,
		Yes	= Result.Yes,
		No	= Result.No,
	}

	/// <summary>
	/// はい・いいえボタン(Result と同じ値)
	/// </summary>
	public enum YesNoButton
	{
		Yes	= Result.Yes,
		No	= Result.No,
	}

	/// <summary>
	/// メッセージ中のアイテム画像指定 (CODE_ITEM_IMAGE_START + アイテムID + CODE_ITEM_IMAGE_END)
	/// </summary>
	public const string CODE_ITEM_IMAGE_START	= "<item_image>";
	public const string CODE_ITEM_IMAGE_END		= "</item_image>";

	public Label		labelMessage;		// メッセージ
	public LabelButton	buttonOk;			// OKボタン
	public LabelButton	buttonYes;			// はいボタン
	public LabelButton	buttonNo;			// いいえボタン
	public GameObject	itemImage;			// アイテム画像
	public ScrollList	listInfo;			// レベルアップ等の一覧
	public LevelUpReportListItem	prefabLevelUpListItemForFootballer;		// 選手レベルアップの一覧項目
	public LevelUpReportListItem	prefabLevelUpListItemForLeagueAward;	// リーグ報酬の一覧項目

	private AppearanceType	appearanceType	= AppearanceType.Infomation;
	private ButtonType		buttonType		= ButtonType.Ok;
	private string			message			= string.Empty;
	/// <summary>
	/// Zero means no item image; the value comes from the message tag, for example "Got
	/// &lt;item_image&gt;12&lt;/item_image&gt;!" gives 12 and the message "Got !".
	/// </summary>
	private int				itemImageId		= 0;

	public AppearanceType Appearance { get { return appearanceType; } }
	public ButtonType Buttons { get { return buttonType; } }
	public string Message { get { return message; } }
	public int ItemImageId { get { return itemImageId; } }

	/// <summary>
	/// 設定
	/// </summary>
	public void Setup(string _message, AppearanceType _appearanceType, ButtonType _buttonType, Callback _callback)
	{
		appearanceType	= _appearanceType;
		buttonType		= _buttonType;
		callback		= _callback;
		// The tag is parsed first so the label shows the message without it.
		message			= TakeItemImage(_message ?? string.Empty, out itemImageId);

		labelMessage = EnsurePart(labelMessage, "labelMessage");
		labelMessage.Text = message;

		// Cancel reuses buttonOk, and OnButtonClickOk then reports Result.No.
		buttonOk	= SetupButton(buttonOk, "buttonOk", "OnButtonClickOk", _buttonType == ButtonType.Ok || _buttonType == ButtonType.Cancel);
		buttonYes	= SetupButton(buttonYes, "buttonYes", "OnButtonClickYes", _buttonType == ButtonType.YesNo || _buttonType == ButtonType.Yes);
		buttonNo	= SetupButton(buttonNo, "buttonNo", "OnButtonClickNo", _buttonType == ButtonType.YesNo);
		// Cancel always overwrites the label; other types keep a label already set in the prefab
		// and fall back to the OK text only when it is empty.
		if (string.IsNullOrEmpty(buttonOk.Text) || _buttonType == ButtonType.Cancel)
		{
			buttonOk.Text = (_buttonType == ButtonType.Cancel) ? "キャンセル" : ChangeText("C_COMMON_BUTTON_OK", "OK");
		}
		if (string.IsNullOrEmpty(buttonYes.Text))
		{
			buttonYes.Text = "はい";
		}
		if (string.IsNullOrEmpty(buttonNo.Text))
		{
			buttonNo.Text = "いいえ";
		}

		if (itemImage != null)
		{
			// The image is shown for any nonzero id, but a texture is loaded only when that id
			// exists in the item data.
			itemImage.SetActive(itemImageId != 0);
			if (itemImageId != 0 && ItemDataManager.ContainsId(itemImageId.ToString()))
			{
				itemImage.renderer.material.mainTexture = ItemDataManager.Get(itemImageId).LoadIcon();
			}
		}
		// Created, if missing, so that the next lines have an object to hide or show.
		if (listInfo == null)
		{
			listInfo = EnsurePart(listInfo, "listInfo");
		}
		// Only FootballerLevelUp and LeagueUp show the list.
		bool isList = (_appearanceType == AppearanceType.FootballerLevelUp || _appearanceType == AppearanceType.LeagueUp);
		listInfo.gameObject.SetActive(isList);
	}

	/// <summary>
	/// ボタンの文字列を変更する
	/// </summary>
	/// <param name="_button">Result.Ok / Yes / No</param>
	public void SetButtonLabel(Result _button, string _label)
	{
		LabelButton button = GetButton(_button);
		if (button != null)
		{
			button.Text = _label;
		}
	}

	/// <summary>
	/// ボタン
	/// </summary>
	public LabelButton GetButton(Result _button)
	{
		switch (_button)
		{
		case Result.Ok:		return buttonOk;
		case Result.Yes:	return buttonYes;
		case Result.No:		return buttonNo;
		}
		// Values other than Ok, Yes and No give null, which SetButtonLabel skips.
		return null;
	}

	/// <summary>
	/// OK(キャンセル)ボタンが押された
	/// </summary>
	public void OnButtonClickOk()
	{
		// A Cancel dialog answers No from its single button, so ButtonType.Cancel gives result 2.
		Close((int)((buttonType == ButtonType.Cancel) ? Result.No : Result.Ok));
	}

	/// <summary>
	/// はいボタンが押された
	/// </summary>
	public void OnButtonClickYes()
	{
		Close((int)Result.Yes);
	}

	/// <summary>
	/// いいえボタンが押された
	/// </summary>
	public void OnButtonClickNo()
	{
		Close((int)Result.No);
	}

	protected override void OnClose(int result)
	{
		// Runs inside Dialog.Close before the callback, so the manager has already dropped this
		// dialog if the callback opens another one.
		Debug.Log("[dialog] closed (" + (Result)result + "): " + message);
		if (DialogManager.IsExistInstance)
		{
			DialogManager.Instance.OnCloseDialog(this);
		}
	}

	private void OnDestroy()
	{
		// Covers destruction without Close, for example through DestroyAppliDialog or a destroyed
		// parent; after Close the manager has already been told.
		if (!isClosed && DialogManager.IsExistInstance)
		{
			DialogManager.Instance.OnCloseDialog(this);
		}
	}

	private LabelButton SetupButton(LabelButton button, string objectName, string method, bool visible)
	{
		button = EnsurePart(button, objectName);
		// A button without a view gets a child Label named view, so Text reaches a visible label.
		if (button.view == null)
		{
			button.view = EnsureChild<Label>(button.gameObject, "view");
		}
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = method;
		button.gameObject.SetActive(visible);
		// Sets both the active state and LabelButton's own flag, so a hidden button also ignores
		// input.
		button.SetVisible(visible);
		return button;
	}

	private T EnsurePart<T>(T part, string objectName) where T : Component
	{
		if (part != null)
		{
			return part;
		}
		return EnsureChild<T>(gameObject, objectName);
	}

	private static T EnsureChild<T>(GameObject parent, string objectName) where T : Component
	{
		// Transform.Find with a plain name looks only at direct children.
		Transform child = parent.transform.Find(objectName);
		GameObject go;
		if (child != null)
		{
			go = child.gameObject;
		}
		else
		{
			go = new GameObject(objectName);
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		T component = go.GetComponent<T>();
		// An existing component is reused and one is added only when missing, so repeated Setup
		// calls do not duplicate parts.
		return (component != null) ? component : go.AddComponent<T>();
	}

	/// <summary>
	/// メッセージからアイテム画像の指定を取り出す
	/// </summary>
	private static string TakeItemImage(string text, out int itemId)
	{
		itemId = 0;
		int start = text.IndexOf(CODE_ITEM_IMAGE_START, StringComparison.Ordinal);
		if (start < 0)
		{
			return text;
		}
		int idStart = start + CODE_ITEM_IMAGE_START.Length;
		// The end tag is searched for only after the start tag, so an end tag earlier in the text
		// is ignored.
		int end = text.IndexOf(CODE_ITEM_IMAGE_END, idStart, StringComparison.Ordinal);
		if (end < 0)
		{
			// An unclosed start tag leaves the text as it is and the id at 0.
			return text;
		}
		// A non-numeric id leaves 0 from TryParse, but the tag is still removed from the text.
		int.TryParse(text.Substring(idStart, end - idStart).Trim(), out itemId);
		return text.Substring(0, start) + text.Substring(end + CODE_ITEM_IMAGE_END.Length);
	}

	private static string ChangeText(string id, string defaultText)
	{
		// A missing text id falls back to the given default, not to the raw id as Label does.
		return TextDataManager.ContainsId(id) ? TextDataManager.Change(id) : defaultText;
	}
}
