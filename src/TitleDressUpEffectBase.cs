/*
 * Shared base type for title dress-up effects, adding nothing to HijackKit.
 */
using UnityEngine;

public class TitleDressUpEffectBase : HijackKit
{
}
