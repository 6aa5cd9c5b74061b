using System;

/// <summary>
/// enum の値に別名の文字列を付ける属性 (EnumExtension.GetAlias で取得する)
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumAlias : Attribute
{
	public EnumAlias(string i_alias)
	{
		this.Alias = i_alias;
	}

	/// <summary>別名</summary>
	public string Alias { get; private set; }
}
