using System;

/// <summary>
/// アセットのパスを入れる文字列フィールドに付ける印
/// 
/// インスペクターでアセットを選んだ時のプロジェクト内パス("Assets/.../Resources/...")が入る。
/// 使う側で UtilityFunction.ConvertAbsoluteToResourcesPath を通して Resources.Load のパスにする。
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class PathAttribute : Attribute
{
}
