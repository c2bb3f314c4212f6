/*
 * Pages through the cup information of the caller's friends. limit and offset choose the page,
 * "total_count" gives the full size, and each "cup_info" element becomes a FriendCupInfo. A failed
 * read returns false before friendCupInfoList is assigned.
 */
#region Source
using System.Collections;
using System.Collections.Generic;

namespace Network {
  public class MessageGetFriendCupInfo : Message {
    public MessageGetFriendCupInfo( Callback callBack, int limit, int offset )
    : base( Command.GetFriendCupInfo, callBack) {
      this.limit = limit;
      this.offset = offset;
    }
    #region 結果用メンバ変数
    /// <summary>リクエスト内の上限数</summary>
    public int limit { get; private set; }
    /// <summary>リクエスト内のオフセット数</summary>
    public int offset { get; private set; }
    /// <summary>リクエストで取得できた総数</summary>
    public int totalCount { get; private set; }
    /// <summary>フレンドの大会情報</summary>
    public List<FriendCupInfo> friendCupInfoList { get; private set; }
    #endregion

    protected override bool SendContent(ref string url, ref IDictionary data) {
      url = GetUrlWithStandardParam(this.Command);

      //最大値指定
      if (0 < limit) {
        // Paging is sent only for a positive limit: limit 20 with offset 40 adds
        // "&limit=20&offset=40", while limit 0 sends neither value, so offset is dropped too.
        url += string.Format("&limit={0}&offset={1}", limit, offset);
      }

      return true;
    }

    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode) {
      //エラー判定
      if (!success) {
        return false;
      }

      // This local shadows the totalCount property, which is assigned only after the read
      // succeeds.
      int totalCount = 0;

      if (!GetData(data, "total_count", out totalCount)) {
        return false;
      }
      this.totalCount = totalCount;

      //大会情報一覧取得
      List<object> _datalist;
      if (!GetData(data, "cup_info", out _datalist)) {
        return false;
      }

      List<FriendCupInfo> _friendCupInfoList = new List<FriendCupInfo>();

      //データ取得
      if (_datalist != null) {
        // Items keep the server's order, and one element that fails to deserialize ends the parse
        // with false.
        foreach (object cup_data in _datalist) {
          IDictionary _friendData = cup_data as IDictionary;
          FriendCupInfo cup_info;
          if (!JsonHelper.FromJson(_friendData, out cup_info)) {
            return false;
          }
          _friendCupInfoList.Add(cup_info);
        }
      }

      friendCupInfoList = _friendCupInfoList;

      return true;
    }
  }
}
#endregion
