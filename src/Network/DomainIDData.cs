/*
 * One domain-list entry marked JsonSerializable, carrying a single readonly integer domain_id.
 */
namespace Network
{
	/*
	 * ドメイン一覧の項目
	 */
	[JsonSerializable]
	public class DomainIDData
	{
		public readonly int domain_id;
	}
}
