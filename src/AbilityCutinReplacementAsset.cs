/*
 * A ScriptableObject that holds a serialized list of pairs, each matching a source texture with
 * the name of the texture it replaces for the ability cut-in. The data can only be read through
 * getters; nothing here performs the swap.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アビリティカットイン用に高レアテクスチャを差し替えるためのアセット.
/// </summary>
public class AbilityCutinReplacementAsset : ScriptableObject
{
    [System.Serializable]
    public class ReplaceData
    {
        /// <summary>
        /// ソーステクスチャ.
        /// </summary>
        [SerializeField]
        private Texture2D sourceTexture;

        /// <summary>
        /// 差替え対象テクスチャ名.
        /// </summary>
        [SerializeField]
        private string destinateTextureName = string.Empty;

        public Texture2D SourceTexture
        {
            get { return this.sourceTexture; }
        }

        public string DestinateTextureName
        {
            get { return this.destinateTextureName; }
        }
    }

    /// <summary>
    /// アビリティカットイン用に高レアテクスチャを差し替えるデータ.
    /// </summary>
    [SerializeField]
    private List<ReplaceData> replaces = new List<ReplaceData>();

    /// <summary>
    /// Returns the asset's own list rather than a copy, so callers that add or remove entries
    /// change the asset's data.
    /// </summary>
    public List<ReplaceData> Replaces
    {
        get { return this.replaces; }
    }
}
