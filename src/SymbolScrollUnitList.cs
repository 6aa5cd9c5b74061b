/*
 * A UIScrollItem with a public column number and a GameObject list for callers to fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolScrollUnitList : UIScrollItem
{
	public int		column;
	
	public	List<GameObject>		objectList = new List<GameObject>();

}
