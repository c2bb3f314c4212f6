/*
 * Modal window for choosing a mixer rarity group. Show instantiates the prefab under a parent and
 * labels the buttons from the groups' descriptions. Each position button, and Close, reports a
 * group or null to the callback, then destroys the window.
 */
using UnityEngine;
using System;
using System.Linq;

public class GachaMixerRareWindow : MonoBehaviour
{
    public Label[] RarityButtonLabels;
    public GameObject ScreenMaskPrefab;

	GachaGroupData[] mMixerGroupDatas;
    Action<GachaGroupData> mOnSelectedCallback;

	void Awake ()
    {
        var mask = Instantiate (ScreenMaskPrefab) as GameObject;
        // The screen mask becomes a child of the window, so it is destroyed together with it.
        mask.transform.parent = this.transform;
    }

	public static void Show(GameObject prefab, GameObject parent, GachaGroupData[] mixerGroupDatas, Action<GachaGroupData> onSelectedCallback)
	{
		var obj = Instantiate (prefab) as GameObject;
		obj.transform.parent = parent.transform;
		var script = obj.GetComponent <GachaMixerRareWindow> ();
		script.Setup (mixerGroupDatas, onSelectedCallback);
	}

	void Setup (GachaGroupData[] mixerGroupDatas, Action<GachaGroupData> onSelectedCallback)
	{
		mMixerGroupDatas = mixerGroupDatas;
		mOnSelectedCallback = onSelectedCallback;

        GachaScene scene = GameObject.FindObjectOfType<GachaScene>();

        foreach (var groupData in mixerGroupDatas) {
                // position_id picks the label index, clamped to the array; e.g. with five labels,
                // position 1 goes to label 0 and position 7 to label 4. Groups that land on the
                // same label overwrite earlier ones.
                RarityButtonLabels[Mathf.Clamp(groupData.position_id - 1, 0, RarityButtonLabels.Length - 1)].Text = groupData.description;
        }
    }

    void Dismiss()
    {
        Destroy (this.gameObject);
        Resources.UnloadUnusedAssets ();
    }

    public void OnClick_Close ()
    {
        if (mOnSelectedCallback != null) {
            mOnSelectedCallback (null);
        }
        Dismiss ();
    }

    public void OnClick_Pos1()
    {
        SelectRarity (1);
    }

    public void OnClick_Pos2()
    {
		SelectRarity (2);
    }

    public void OnClick_Pos3()
    {
        SelectRarity (3);
    }

    public void OnClick_Pos4()
    {
        SelectRarity (4);
    }

    public void OnClick_Pos5()
    {
        SelectRarity (5);
    }

    void SelectRarity(int positionId)
    {
        if (mOnSelectedCallback != null) {
            // The first group with that position_id is passed on; when none matches, the callback
            // gets null, as it does on Close.
            var group = mMixerGroupDatas.FirstOrDefault (dto => dto.position_id == positionId);
            mOnSelectedCallback (group);
        }
        Dismiss ();
    }
}
