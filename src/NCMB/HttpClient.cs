namespace NCMB
{
  /// <summary>
  /// 通常のコールバック
  /// </summary>
  internal delegate void HttpClientCallback (int statusCode, string responseData, NCMBException e);

  /// <summary>
  /// バイナリ取得用コールバック
  /// </summary>
  internal delegate void HttpClientFileDataCallback (int statusCode, byte[] responseData, NCMBException e);
}

namespace NCMB.Internal
{
  /// <summary>
  /// 接続の種類
  /// </summary>
  internal enum ConnectType {
    /// <summary>
    /// Selects the HTTP method used for a request.
    /// </summary>
    GET,
    POST,
    PUT,
    DELETE,
  };
}
