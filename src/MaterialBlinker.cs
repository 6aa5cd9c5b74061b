/*
 * Makes a renderer's materials blink through a shader. On Awake, every material is switched to
 * "Custom/Blink", its original shader is recorded by index, and blinking is stopped by setting
 * speed 0. BlinkStart and BlinkStop set the "_Speed" property on one material or on all.
 * ResetToDefaultShader puts the recorded shaders back by the same index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Z-Test、ブレンドに代わり、シェーダで見せるブリンク機能
/// グラデーション付きShaderがないと使えない(Custom/Blink)
/// </summary>
public class MaterialBlinker : MonoBehaviour
{
    [SerializeField] private new Renderer renderer;
    /// <summary>
    /// Indexed like renderer.materials; ResetToDefaultShader reads entry i for material i.
    /// </summary>
    private List<Shader> defaultShaders = new List<Shader>();
    private List<Material> materialList = new List<Material>();

    /// <summary>
    /// レンダラーの初期化と、初期状態でのブリンクのストップ
    /// </summary>
    void Awake()
    {
        this.InitializeMaterials();
        this.BlinkStop();
    }

    #region メソッド

    /// <summary>
    /// マテリアルの初期化
    /// </summary>
    public void InitializeMaterials()
    {

        this.materialList.Clear();

        // マテリアルの初期化
        foreach (var material in this.renderer.materials)
        {
            // デフォルトシェーダから変更する前、元の参照を必ず保持しておく。（工程上、materialのProperty→Source Materialからも参照が変わる情報が入力されているが、処理の都合上ここからは参照できないので注意*冗長な取得を行わないよう処理を分けている）
            this.defaultShaders.Add(material.shader);

            // 対象のシェーダに差し替え
            material.shader = Shader.Find("Custom/Blink");

            this.materialList.Add(material);
        }
    }
    
    public void ResetToDefaultShader(){
        for (int i = 0; i < this.renderer.materials.Length; i++){
            this.renderer.materials[i].shader = this.defaultShaders[i];
        }
    }
    #endregion

    #region ブリンク制御

    /// <summary>
    /// ブリンクスタート
    /// </summary>
    public void BlinkStart(float i_speed = 1.0f)
    {
        for (int nIndex = 0; nIndex < this.materialList.Count; nIndex++)
        {
            // Example: with three materials and speed 2, indices 0, 1 and 2 each get "_Speed" set
            // to 2.
            this.BlinkStart(nIndex, i_speed);
        }
    }
    /// <summary>
    /// ブリンクスタート
    /// </summary>
    public void BlinkStart(int i_index, float i_speed = 1.0f)
    {
        this.SetBlinkSpeed(i_index, i_speed);
    }

    /// <summary>
    /// ブリンクストップ
    /// </summary>
    public void BlinkStop()
    {
        for (int nIndex = 0; nIndex < this.materialList.Count; nIndex++)
        {
            this.SetBlinkSpeed(nIndex, 0f);
        }
    }

    /// <summary>
    /// ブリンクストップ
    /// </summary>
    public void BlinkStop(int i_index)
    {
        this.SetBlinkSpeed(i_index, 0f);
    }

    /// <summary>
    /// ブリンクの点滅速度を変更する
    /// </summary>
    private void SetBlinkSpeed(int i_index, float i_speed)
    {
        // Out-of-range indices are ignored; for example, index 3 with three materials changes
        // nothing.
        if (i_index < 0 || i_index >= this.materialList.Count)
        {
            return;
        }
        this.materialList[i_index].SetFloat("_Speed", i_speed);
    }
    #endregion
}
