/*------------------------------------------------
Jenum拡張
---------------------------------------*/

public static class EnumExtension
{
	/* property.instance		*/
	/*--------------------------------------------
	文字列を取得する
		i_self		Jenum
		戻り値		文字列
	-------------------------------------------*/
	public static string GetAlias<T>(this T i_self) {

		// ToString() gives the member name, which selects the enum's public static field of the
		// same name, where the attributes of enum members are attached.
		System.Reflection.FieldInfo info = typeof(T).GetField(i_self.ToString());

		System.Type att_type = typeof(EnumAlias);
		System.Attribute att = System.Attribute.GetCustomAttribute(info, att_type);
		EnumAlias attribute = att as EnumAlias;
		// A member without EnumAlias yields an empty string instead of null.
		if (attribute == null) { return string.Empty; }

		return attribute.Alias;
	}
}
