/*
 * Shows the picture for one domain id on this object's renderer, loading the texture from
 * resources by the domain's image id.
 */
using UnityEngine;

/// <summary>
/// ドメインアイコン
/// </summary>
public class DomainIcon : MonoBehaviour
{
	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/Domain/";	// ドメイン画像のリソースパス

	private int domainId = 0;

	public int DomainId { get { return domainId; } }

	/// <summary>
	/// ドメインIDのアイコンを表示する
	/// </summary>
	public void SetIcon(int _domainId)
	{
		// The id is kept even when no data or image exists, so DomainId still returns the
		// requested value.
		domainId = _domainId;
		DomainData data = DomainDataManager.ContainsId(_domainId.ToString()) ? DomainDataManager.Get(_domainId) : null;
		if (data == null || string.IsNullOrEmpty(data.image_id))
		{
			// Unknown ids and empty image ids hide the renderer rather than leaving an earlier
			// texture visible.
			renderer.enabled = false;
			return;
		}
		renderer.enabled = true;
		renderer.material.mainTexture = Resources.Load(RESOURCE_TEXTURE_PATH + data.image_id, typeof(Texture2D)) as Texture2D;
	}
}
