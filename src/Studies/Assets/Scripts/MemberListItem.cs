/*
 * Fills one player row for personal training with name, total parameter, rarity stars and position
 * icon, and routes its buttons back to the owning SelfTrainingScene. SetParam must run first,
 * since it stores the index, id and scene the click handlers pass on and the bonus point that
 * Update uses every frame to pick which info button is active.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 個人トレーニング選手選択項目
/// </summary>
public class MemberListItem : MonoBehaviour
{
	private SelfTrainingScene scene;
	
	public UIButton button;
	public UIButton infoButtonA;
	public UIButton infoButtonB;
	private int index;
	/// <summary>
	/// Stays -1 until SetParam sets a real id.
	/// </summary>
	private long id = -1;
	
	public Label nameLabel;
	public GameObject positionIcon;
	private int rarityCount;
	private int bonus_point;
	public GameObject starPrefab;
	public Label playerParam;
	
	private List<GameObject> starList = new List<GameObject>();
	
	void Update()
	{
		// Exactly one info button is active: A when the bonus point is 0, B when it is positive.
		infoButtonA.gameObject.DeactivateChildren( bonus_point==0 );
		infoButtonB.gameObject.DeactivateChildren( bonus_point>0 );
		infoButtonA.gameObject.SetActiveRecursively(bonus_point == 0);
		infoButtonB.gameObject.SetActiveRecursively(bonus_point > 0);
	}
	
	public void SetParam(int _index, long _id, OwnedFootballerData _data, SelfTrainingScene _scene)
	{
		index = _index;
		id = _id;
		scene = _scene;
		nameLabel.Text = _data.commonData.name;

		UpdatePlayerParam( _data );

		Vector3 _pos = transform.position;
		
		RarityData rd = RarityDataManager.Get(_data.commonData.rarity_id);
		
		// The rarity record's id is used as the number of stars drawn.
		rarityCount = rd.id;
		
		for (int i=0; i<rarityCount; i++) 
		{
			GameObject starObj = (GameObject)Instantiate(starPrefab);
			starObj.transform.parent = this.transform;
			// Stars are laid 22.2 units apart starting 90 to the left, 13 below and 1 nearer than
			// the item, e.g. the third star is at x - 45.6.
			starObj.transform.position = new Vector3(_pos.x - 90f + 22.2f * i, _pos.y - 13f, _pos.z - 1f);
			starObj.layer = this.gameObject.layer;
			
			starList.Add(starObj);
		}
		
		positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath((int)_data.commonData.position_id, true), typeof(Texture2D)) as Texture2D;

		// Points the three buttons at this item so their clicks reach its handlers.
		button.scriptWithMethodToInvoke = this;
		infoButtonA.scriptWithMethodToInvoke = this;
		infoButtonB.scriptWithMethodToInvoke = this;

		SetInfoButton(_data.bonus_point);
	}
	
	public void OnClickButton()
	{
		// The last argument tells the scene whether the info button was pressed; without a scene
		// clicks are ignored.
		if (scene != null)
			scene.OnClickPanel(index, id, false);
	}

	public void OnClickInfoButton()
	{
		if (scene != null)
			scene.OnClickPanel(index, id, true);
	}

	public void SetInfoButton(int _point)
	{
		bonus_point = _point;
	}
	
	public long Id {
		get { return id; }
	}
	
	public void UpdatePlayerParam( OwnedFootballerData data )
	{
		playerParam.Text = data.GetTotal().ToString();
	}
}
