/*
 * Lays out help entries as a vertical column of text labels and images under this object: SetData
 * stacks text, images and spaces top to bottom while summing their heights, then shifts every item
 * up by half the total so the column is centred on this object. The total is left in height, which
 * the help list generator uses as its row height. Created labels and images are tracked and
 * destroyed with this object.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class OP_HelpDataView : MonoBehaviour {

	private HelpTextData[]			dataList;
	
	public float					height;
	
	public GameObject				imgPrefab;
	public Label					textPrefab;
	
	private List<Label>				textList = new List<Label>();
	private List<GameObject>		imgList = new List<GameObject>();
	
	public float 					spaceImageText = 10f;
	public int						textSize = 32;
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}

	void OnDestroy()
	{
		for (int i=0; i<textList.Count; i++) {
			Destroy(textList[i]);
		}
		for (int i=0; i<imgList.Count; i++) {
			Destroy(imgList[i]);
		}
	}
	
	public void SetData(HelpTextData[] _data, Label.Align _align, int _textsize = 0)
	{
		dataList = _data;
		height = 0f;
		
		if (dataList == null) return;
		
		// Text GameObject生成
		for (int i = 0; i < dataList.Length; i++) {
			if (dataList[i].type == HelpTextData.TYPE.TEXT) {

				// A gap of spaceImageText is added only where text follows an image, or an image
				// follows text; consecutive items of the same type touch.
				if (i != 0 && dataList[i-1].type == HelpTextData.TYPE.IMAGE) {
					height += spaceImageText;
				}

				Label label = Instantiate(textPrefab) as Label;
				label.drawAlign = _align;
				label.Text = dataList[i].text;
				if (_textsize > 0) {
					label.textSize = _textsize;
				}

				int _textHeight = GetTextHeight(label);

				label.textHeight = _textHeight;
				label.UpdateView();
				
				label.gameObject.transform.parent = this.gameObject.transform;
				// Each item's centre goes half its height below the running total. Example: at
				// height 100 with a 64-high label, its centre sits 132 below the origin and height
				// becomes 164.
				label.gameObject.transform.position += new Vector3(0, -(height+_textHeight/2f), 0);
				
				textList.Add(label);
				
				height += _textHeight;
				
			} else if (dataList[i].type == HelpTextData.TYPE.IMAGE) {

				if (i != 0 && dataList[i-1].type == HelpTextData.TYPE.TEXT) {
					height += spaceImageText;
				}

				GameObject img = Instantiate(imgPrefab) as GameObject;
				
				string path = HelpTextData.IMAGE_PATH + dataList[i].image;
				Texture texture = Resources.Load(path) as Texture;
				// An image whose texture fails to load adds no height and is not added to imgList.
				if (texture != null) {
					
					int _imageHeight = texture.height;
					
					img.renderer.material.mainTexture = texture;
					
					// Scaled to the texture's width and height in pixels, matching the height
					// added to the total.
					img.transform.localScale = new Vector3(texture.width, texture.height, 1);
					img.transform.parent = this.gameObject.transform;
					img.transform.position += new Vector3(0, -(height+_imageHeight/2f), 0);
					
					imgList.Add(img);
					
					height += _imageHeight;
				}
			} else if (dataList[i].type == HelpTextData.TYPE.SPACE) {
				height += dataList[i].space;
			}
		}
		
		// Example: a total height of 300 moves every item up by 150, so the column spans from 150
		// above to 150 below this object.
		Vector3 diff = new Vector3(0, height/2, 0);
		for (int i=0; i<textList.Count; i++) {
			textList[i].gameObject.transform.position += diff;
		}
		for (int i=0; i<imgList.Count; i++) {
			imgList[i].gameObject.transform.position += diff;
		}
	}

	public int GetTextHeight(Label _label)
	{
		int textHeight = 0;

		//表示領域・ラベルが取得出来なかった場合は処理しない
		if (_label != null) {
			//文章全体の長さを取得
			int widthAllContents = SystemFontUtility.GetWidth(_label.Text, _label.textSize);
			
			//文章の長さから1行分の都度加算し行数を取得
			textHeight = widthAllContents/_label.textWidth;
			//1文字だけ溢れてしまうとアルファベットの場合行が変わってしまうので、
			//モロ被りしない余裕を持たせて行数を繰り上げる
			if (widthAllContents % _label.textWidth != 0) textHeight++;
			textHeight *= _label.textSize;
		}

		return textHeight;
	}
}
