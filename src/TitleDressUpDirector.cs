/*
 * Chooses the title dress-up effect kit by number. None uses an empty name, and Carrot loads the
 * TitleDressUpCarrot prefab from the dress-up directory.
 */
using UnityEngine;

public class TitleDressUpDirector : Hijacker
{
    public enum EffectType
    {
        None,
        Carrot,
        exprosion,	// No kit is registered for it, so HijackStart shows nothing.
    }

    [SerializeField]
    private EffectType effectType;

    void Awake()
    {
        AddKitPair((int)EffectType.None, MakeKitPair<TitleDressUpEffectBase>(string.Empty));
        AddKitPair((int)EffectType.Carrot, MakeKitPair<TitleDressUpEffectCarrot>("TitleDressUpCarrot"));
    }

    protected override string GetRootDirectoryInstancePrefab()
    {
        return "prefabs/layers/layerTitle/dressUp/";
    }
}
