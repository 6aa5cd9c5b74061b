namespace RaceAbility {
  /// <summary>
  /// カットインの種類
  /// EK・MP・S3・S4がType0
  /// 汎用がType_1
  /// </summary>
  public enum CutinType {
    NONE = -1,	// カットインなし（表示優先度に無いので選ばれない）
    Default = 0,
    /// <summary>
    /// Default and Type_0 share the value 0, so they are indistinguishable at run time.
    /// </summary>
    Type_0 = 0, Type_1 = 1
  }
}
