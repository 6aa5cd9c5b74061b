using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ArrayList拡張
/// </summary>
public static class ArrayListExtension
{
	/// <summary>
	/// 要素をT型として詰めたリストを返す
	/// </summary>
	public static List<T> ToList<T>(this ArrayList i_list)
	{
		return i_list.Cast<T>().ToList();
	}
}
