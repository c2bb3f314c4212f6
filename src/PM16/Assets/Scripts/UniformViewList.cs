/*
 * Shows one avatar per uniform set in a horizontal row that the user drags with the mouse, and
 * reports which set sits at the centre. SetupUniformViewList builds the avatars once into a static
 * array and starts their stand animation. While a press that began over objArea is held, Update
 * shifts the row by the mouse movement within limits. CheckUniformIndex then picks the avatar
 * nearest x = 0 and updates the label.
 */
using System;
using UnityEngine;

public class UniformViewList : MonoBehaviour
{
	public Transform uniformView = null;
	public Label uniformViewName = null;
	private UniformSetData[] dataList = null;
	
	// Uniformの項目の幅
	public float uniformViewW = 200.0f;
	// Uniformの項目の次の項目までの間隔
	public float uniformViewSpace = 50.0f;
	
	float uniformX;
	float modelY = -120.0f;
	float modelZ = 600.0f;
	private int uniformNum;
	private bool isPress;
	private Vector3 pressStartPos;
	/// <summary>
	/// Starts at -10 so the first check always sees a change, even when it finds nothing centred
	/// (-1).
	/// </summary>
	private int index = -10;
	public Camera mCamera = null;
	private Renderer mRenderer = null;
	public GameObject objArea = null;

	public void Awake()
	{
	}

	// Use this for initialization
	public void Start()
	{
		// objArea must carry a Renderer, because its bounds are the grab area tested in Update.
		mRenderer = objArea.GetComponent("Renderer") as Renderer;
	}

	// Update is called once per frame
	public void Update()
	{
		// Drag状態
		if(isPress)
		{
			if(Input.GetMouseButtonUp(0))
			{
				isPress = false;
			}
			else
			{
				// 項目の幅+間隔
				float w = uniformViewW + uniformViewSpace;
            
				// 左方向の限界：uniformNumにより変化
				float limitR = -(w * (uniformNum - 1));
				// 右方向の限界：常に0
				float limitL = 0.0f;
           
				float diff = Input.mousePosition.x - pressStartPos.x;
				uniformX += diff;

				if(uniformX > limitL)
				{
					uniformX = limitL;
				}
				else if(uniformX < limitR)
				{
					uniformX = limitR;
				}

				Vector3 pos = new Vector3(uniformX, modelY, modelZ);

				for(int i = 0; i < uniformNum; i++)
				{
					PlayerAvatarController pattern = uniformViewList[i];
					pattern.transform.position = pos;
					
					// 次のUniformへ移動
					pos.x += w;
				}
				// Moving the start point makes each frame apply only the movement since the
				// previous frame.
				pressStartPos = Input.mousePosition;
				
				CheckUniformIndex();
			}
		}
		else
		{
			if(Input.GetMouseButtonDown (0))
			{
				// マウスのクリックした２D座標を取得
				Vector3 scr = Input.mousePosition;
				// Takes objArea's depth so the world point lies in its plane for the bounds test.
				scr.z = objArea.transform.position.z;

				Vector3 worldPos = mCamera.ScreenToWorldPoint(scr);
				if(mRenderer.bounds.Contains(worldPos))
				{
					isPress = true;
					pressStartPos = scr;
				}
			}
		}
	}
	
	/// <summary>
	/// Static, so once it is built, later setup calls skip construction.
	/// </summary>
	public static PlayerAvatarController[] uniformViewList = null;
	
	// UniformListを組みたてる
	public void SetupUniformViewList()
	{
		if(uniformViewList == null)
		{
			this.dataList = UniformSetDataManager.AllDataToArray;
			this.uniformNum = dataList.Length;
			if( uniformNum > 0 )
			{
				uniformViewList = new PlayerAvatarController[uniformNum];
				
				// 項目の幅+間隔
				float w = uniformViewW + uniformViewSpace;
	            
				// uniformX(x座標)の初期値は「-(Uniformの数 - 1) / 2 * w」で表せる
				float limitR = -((uniformNum - 1) / 2.0f) * w;
	           	uniformX = limitR;
				
				for(int i = 0; i < uniformNum; i++)
				{
					Transform uniform = (Transform)Instantiate(uniformView, new Vector3(limitR, modelY, modelZ), new Quaternion(0, 180, 0, 1));

					if(uniform != null)
					{
						//ペアレントをこのスクリプトが付いているオブジェクトに変更
						uniform.parent = transform;
						
						GameStateManager.DeactivateChildren(uniform.gameObject, true );
						uniform.gameObject.SetActiveRecursively(true);
						
						uniformViewList[i] = uniform.GetComponent(typeof(PlayerAvatarController)) as PlayerAvatarController;
						
						// Looked up again by id to get its field_uniform for the avatar.
						UniformSetData data = UniformSetDataManager.Get( dataList[i].id );
						uniformViewList[i].Infomation.SetInfomation( data.field_uniform, null );
						uniformViewList[i].Generate();
					}
					
					// 次のUniformへ移動
					limitR += w;
				}
			}
		}
		
		// Updateで制御していると、モデルを読み込んだ時にアニメーションが付かないので、ここで制御させる
		for(int i = 0; i < this.uniformNum; i++)
		{
			PlayerAvatarController pattern = uniformViewList[i];
			pattern.PlayAnimation( PlayerAvatar.AnimationId.F_Stand, PlayMode.StopSameLayer );
		}
		
		// Uniform番号判定
		CheckUniformIndex();
	}
	
	public int GetSlectUniformIndex()
	{
		// Returns the centred set's id, or a negative value when none is centred.
		if( index >= 0 )
		{
			return dataList[ index ].id;
		}
		return index;
	}
	
	// UniformのIndex判定
	private void CheckUniformIndex()
	{
		int oldIndex = index;
		index = -1;
		
		for(int i = 0; i < uniformNum; i++)
		{
			PlayerAvatarController pattern = uniformViewList[i];
			float x = pattern.transform.position.x;
			
			// Centred means within a third of the item width of x = 0, such as ±66.7 for width
			// 200, and the first match wins.
			if(x < uniformViewW/3 && x > -uniformViewW/3)
			{
				index = i;
				break;
			}
		}
		
		// The label changes only when the centred item changes.
		if(index != oldIndex)
		{
			if(index >= 0)
			{
				uniformViewName.Text = "No." + dataList[index].id;
			}
			else
			{
				uniformViewName.Text = string.Empty;
			}
		}
	}
}
