/*
 * Narrows an object's x scale so text longer than BASE_TEXT_BYTES fits, applying the new scale a
 * few frames later. Scaling restores the original scale, stores the narrowed scale and arms a
 * countdown. LateUpdate applies the stored scale when the countdown reaches zero. For Left or
 * Right alignment, Scaling also moves x away from the original position.
 */
using UnityEngine;

public class LabelTextScaler : MonoBehaviour
{
    public Transform TargetLabel = null;
	public int BASE_TEXT_BYTES = 24;

	private Vector3 mOrgPosition;
	private Vector3 mAdjPosition;
	private Vector3 mOrgScale;
	private Vector3 mAdjScale;
	private int mUpdateCountDown;

	private void Awake()
	{
		mOrgPosition = transform.localPosition;
		mAdjPosition = mOrgPosition;
		mOrgScale = transform.localScale;
		mAdjScale = mOrgScale;
	}

	private void LateUpdate()
	{
		if(mUpdateCountDown > 0)
		{
			if(--mUpdateCountDown == 0)
			{
				transform.localScale = mAdjScale;
			}
		}
	}
	
	public void Scaling(string text, Label.Align align = Label.Align.Center, int countDown = 2)
	{
		transform.localScale = mOrgScale;
		int nameLength = PcFootballerDataManager.GetNameLength(text);
		// With BASE_TEXT_BYTES 24, a 48-byte name gives 1/(48/24) = 0.5, while a name of 24 bytes
		// or fewer clamps to 1.
		float scale = Mathf.Clamp((1f / ((float) nameLength / (float) BASE_TEXT_BYTES)), 0.1f, 1f);

		mAdjScale.x = mOrgScale.x * scale;
		mUpdateCountDown = countDown;
		
		if (TargetLabel != null && align != Label.Align.Center)
		{
			int alignDirection = align == Label.Align.Left ? 1 : -1;
			Vector3 pos = transform.localPosition;
			float posOffset = TargetLabel.localPosition.x - TargetLabel.localPosition.x * mAdjScale.x;
			float scaleOffset = (TargetLabel.localScale.x * mAdjScale.x - TargetLabel.localScale.x) * 0.5f;
			pos.x = mOrgPosition.x + (posOffset + scaleOffset) * alignDirection;
			transform.localPosition = pos;
		}
	}
}
