/*
 * Displays one cost-player slot of the mixer. SetItem stores the footballer, marks the slot
 * selected when one is given, fills the labels, position icon and rarity stars, then applies the
 * toggle state. ToggleObject[0] stands for the empty slot and ToggleObject[1] for the filled one,
 * so the array needs at least two entries. The static helpers are shared with
 * GachaMixerPlayerItem.
 */
using UnityEngine;

public class GachaMixerCostPlayerItem : MonoBehaviour
{
    public Renderer PositionRenderer;
    public Label Name;
    public Label Year;
    public Label Level;
    public Label Present;
    public Label Place;
    public GameObject StarPrefab;
    public Label DescText;

    public GachaMixerActivateListItem[] ToggleObject;

    OwnedFootballerData mPlayerData;
    bool mIsSelected;

    /// <summary>
    /// 本コンポーネントで保持している、非同期実行を実現するための有効化状態を
    /// 実際のUnityのオブジェクトに反映する(マネージャで行ったら、2回目のLoading画面遷移以降、更新されない)
    /// </summary>
    public void OnEnable ()
    {
        UpdateToggleObject (false);
    }

    public void SetItem (OwnedFootballerData playerData, bool isCheckTrade)
    {
		mPlayerData = playerData;
		// A null player still reaches UpdateToggleObject, which shows the empty-slot object and
		// hides the filled one.
		mIsSelected = (playerData != null);

        if (playerData != null) 
        {
			Name.Text = playerData.commonData.name;
			Year.Text = playerData.commonData.playing_year;
			Level.Text = string.Format ("{0}{1}", TextDataManager.Change ("C_SELFTRAINING_LABEL_LV"), playerData.level);
			Present.Text = GetPresentTradeText (playerData, isCheckTrade);
			PositionRenderer.material.mainTexture = LoadPositionIcon (playerData); 
			// The stars are placed under the filled-slot object, so they hide together with it.
			CreateRarity (
				playerData,
				StarPrefab, 
				ToggleObject [1].gameObject,
				-84f,
				2f,
				-10f, 
				20f);
		}
		UpdateToggleObject (true);
        
    }

    public OwnedFootballerData PlayerData {
        get { return mPlayerData; }
    }

#region Static Functions

    public static void CreateRarity(OwnedFootballerData playerData, GameObject starPrefab, GameObject anchor, float x, float y, float z, float width)
    {
        var rarity = RarityDataManager.Get(playerData.commonData.rarity_id);

        // One star is placed per rarity id, each offset by width; e.g. rarity id 3 with x -84 and
        // width 20 gives offsets -84, -64 and -44 from the anchor.
        for (int i = 0; i < rarity.id; i++)
        {
            var star = Instantiate(starPrefab) as GameObject;
            star.transform.parent = anchor.transform;
            star.transform.position = anchor.transform.position + new Vector3(x + i * width, y, z);
            star.layer = anchor.layer;
        }
    }

    public static Texture2D LoadPositionIcon (OwnedFootballerData playerData)
    {
        string path = PlayerPositionIcon.GetIconPath2 ((int)playerData.commonData.position_id);
        // Barcode footballers with no owning user get a fixed barcode icon instead of the position
        // icon.
        if (playerData.user_id == 0 && playerData.footballer_type == OwnedFootballerType.Barcode)
        {
            path = "Inbox/barcode_icon";
        }
        return Resources.Load (path, typeof(Texture2D)) as Texture2D;
    }

    public static string GetPresentTradeText (OwnedFootballerData playerData, bool isCheckTrade)
    {
        string textId = null;

        // 贈呈可能なら、何も表示しないので、nullになっている
        if (GachaMixerPlayerListPanel.CanGift (playerData)) 
            return null;

        // Without the trade check, any player that cannot be gifted gets the plain NG text. With
        // the check, CanTrade chooses between that text and the trade-NG text.
        if (!isCheckTrade) {
            textId = "C_GACHA_MIXER_STATE_PRESENT_NG";
        } else {
            // 対象選手が交換条件.レアリティ(特レア以上のみx)を満たしているか
            bool isValidateTrade = GachaMixerPlayerListPanel.CanTrade (playerData);
            textId = isValidateTrade ? "C_GACHA_MIXER_STATE_PRESENT_NG" : "C_GACHA_MIXER_STATE_PRESENT_NG_TRADE_NG";
        }
        return TextDataManager.Change (textId);
    }

#endregion

#region Private Methods

    private void UpdateToggleObject (bool isApply)
    {
        ToggleObject [0].IsActive = !mIsSelected;
        ToggleObject [1].IsActive = mIsSelected;

        // With isApply false only the flags change, and each object applies its own flag the next
        // time it is enabled.
        if (isApply) 
        {
            
            foreach (var obj in ToggleObject) 
            {
                obj.gameObject.SetActive(obj.IsActive);
            }
        } 
    }

#endregion
}
