/*
 * Reads the "device_model_info" array into a dictionary of DeviceModelInfo keyed by list position.
 * The static GetDeviceModelInfo does the parsing and accepts any response dictionary. The message
 * callback only stores its result in m_deviceModelInfo.
 */
using System.Collections;
using System.Collections.Generic;

[JsonSerializableAttribute]
public class DeviceModelInfo
{
  /// <summary>
  /// Filled by JsonHelper.FromJson from one element of the array.
  /// </summary>
  public int barcode_input_type;  //バーコード入力方法
}

namespace Network
{
public class MessageGetDeviceModelInfo : Message
{
  public MessageGetDeviceModelInfo( Callback callback, CallbackErrorDialog callbackErrorDialog = null )
    : base( Command.GetDeviceModelInfo, callback, callbackErrorDialog )
  {
  }

  #region 結果用メンバ変数
  public Dictionary<long, DeviceModelInfo> m_deviceModelInfo { get; private set; }
  #endregion

  protected override bool SendContent( ref string url, ref IDictionary data )
  {
    url = GetUrlWithStandardParam( Command );

    return true;
  }

  protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
  {
    //エラー判定
    if( !success )
    {
      return false;
    }


    Dictionary<long, DeviceModelInfo> deviceModelInfo;

    //デバイス情報を取得
    if( !GetDeviceModelInfo( data, out deviceModelInfo ) )
    {
      return false;
    }

    m_deviceModelInfo = deviceModelInfo;

    return true;
  }

  /// <summary>デバイスモデル情報を取得します</summary>
  /// <param name="data">通信データ</param>
  /// <param name="deviceModelInfo">デバイス情報</param>
  /// <returns>成否</returns>
  public static bool GetDeviceModelInfo(
                        IDictionary data, 
                        out Dictionary<long, DeviceModelInfo> deviceModelInfo )
  {
    // Stays null on every failure path, so callers must check the return value before using the
    // dictionary.
    deviceModelInfo = null;

    List<object> device_model_infoList;
    if( !GetData( data, "device_model_info", out device_model_infoList ) )
    {
      return false;
    }

    // Keys are zero-based positions: three entries become keys 0, 1 and 2, so Add never meets a
    // duplicate key.
    long i = 0;

    Dictionary<long, DeviceModelInfo> newDeviceModelInfo = new Dictionary<long, DeviceModelInfo>();

    // One element that is not an object, or that fails to deserialize, discards everything read so
    // far.
    foreach( object info in device_model_infoList )
    {
      IDictionary info_IDictionary = info as IDictionary;
      if( info_IDictionary == null )
      {
        return false;
      }

      DeviceModelInfo _info;
      if( !JsonHelper.FromJson( info_IDictionary, out _info ) )
      {
        return false;
      }

      newDeviceModelInfo.Add( i,_info );

      i++;
    }

    deviceModelInfo = newDeviceModelInfo;

    return true;
  }
}
}
