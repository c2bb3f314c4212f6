/*
 * Builds the domain switch list: one row per domain id, each row's OP_DomainListPanel filled with
 * the user data whose domain_id matches, or with none. A panel tap passes index, domain id and
 * user data back through this generator to the callback given in SetList.
 */
using UnityEngine;

/// <summary>
/// UIListObject用：ドメインリスト生成器
/// </summary>
public class OP_DomainListGenerator : ListGenerator
{
	public delegate void Callback(int _index, int _domain_id, UserData _data);
	
	private Callback			callback;

	private UserData[]			dataList = new UserData[]{};
	private int[]				domainIDList = new int[]{};
	
	/// <summary>
	/// Constructor
	/// </summary>
	public OP_DomainListGenerator(): base()
	{
	}

	/// <summary>
	/// The row count and contents come from these arrays, so SetList must run before the list is
	/// built; it rebuilds the list at once.
	/// </summary>
	public void SetList(int[] _id_list, UserData[] _list, Callback _callback)
	{
		domainIDList = _id_list;
		dataList = _list;
		callback = _callback;
		
		SetupList ();
	}
	
	#region 継承
	
	protected override int GetListCount()
	{
		if (domainIDList != null) {
			return (domainIDList.Length);
		}
		return 0;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		if ((dataList != null) && (domainIDList != null)) {
			UIListItem	listItem = item as UIListItem;
			
			OP_DomainListPanel	panel = listItem.gameObject.GetComponent<OP_DomainListPanel>();
			if (panel != null) {
				// DomainListPanel内でsetActive(false)によって無効化しようと思ったが、
				// ListGeneratorが新たにList生成して描画されないので、Parent側でdestroyしてる
				int 	domain_id = domainIDList[item.Index];
				
				UserData	userData = null;
				// Linear search for the first non-null entry with a matching domain_id; if none
				// matches, userData stays null and the panel shows its no-data layout.
				for (int index=0; index<dataList.Length; index++) {
					if (dataList[index] == null) {
						continue;
					}
					
					if (domain_id == dataList[index].domain_id) {
						userData = dataList[index];
						break;
					}
				}
				
				panel.SetData(item.Index, domain_id, userData, CallbackDomainListGenerator);
			}
		}
	}
	
	/// <summary>
	/// Relays panel taps to the stored callback; does nothing if none was set.
	/// </summary>
	private void CallbackDomainListGenerator(int _index, int _domain_id, UserData _data)
	{
		if (callback != null) {
			callback(_index, _domain_id, _data);
		}
	}

	#endregion
}
