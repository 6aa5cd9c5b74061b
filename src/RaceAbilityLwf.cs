/*
 * Wraps one LWF animation for a cut-in type. Create loads the animation from the ability effects
 * folder under a parent, places it at the subclass's ViewPosition, and hides its GameObject once
 * the last frame is reached. Play then lets the subclass prepare and restarts the animation.
 * Subclasses also supply renderer callbacks: a handle built from them lets a horse texture
 * renderer set up a render and then hand back the texture. Type0 swaps that texture into its
 * animation and reports itself playable only afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// レースアビリティLwf
/// </summary>
public abstract class RaceAbilityLwf
{
    /// <summary>
    /// Null until Create runs, so Play needs Create first; ChangeLwfTexture checks for null
    /// instead.
    /// </summary>
    protected LWFAnimation animation;
    protected List<RaceAbility.CutinInformation> cutinInformations;
    /// <summary>
    /// Bits that subclasses set as their play requirements are met; IsPlayableCondition reads them.
    /// </summary>
    protected Flag playableCondition = new Flag();

    public bool IsPlayable {get{ return this.IsPlayableCondition(); }}

    /// <summary>
    /// 子クラスで再生条件を判定する
    /// </summary>
    public abstract bool IsPlayableCondition();

    /// <summary>
    /// LWFのファイルパス
    /// </summary>
    protected abstract string LwfFilePath { get; }

    /// <summary>
    /// LWF表示位置
    /// </summary>
    protected abstract Vector3 ViewPosition { get; }

    public LWFAnimation Animation
    {
        get { return this.animation; }
    }

    const string PATH_LFW_ABILITY = "effects/ability/";

    protected string MakeLwfPath()
    {
        // For example, Type0's path gives effects/ability/type_0/ability.
        return PATH_LFW_ABILITY + this.LwfFilePath;
    }

    /// <summary>
    /// LWFの作成
    /// </summary>
    public void Create(GameObject i_parent, List<RaceAbility.CutinInformation> i_cutinInformations)
    {
        this.animation = LWFAnimation.Create(this.MakeLwfPath(), i_parent, false);
        this.animation.transform.localPosition = this.ViewPosition;
        // Deactivating at the last frame hides the animation between plays.
        this.animation.OnArrivedTotalFramesEvent += () =>
            {
                this.animation.gameObject.SetActive(false);
            };

        this.cutinInformations = i_cutinInformations;

        this.OnCreate(this.cutinInformations);
    }

    /// <summary>
    /// LWF作成時のイベント
    /// </summary>
    protected virtual void OnCreate(List<RaceAbility.CutinInformation> i_cutinInformations) {}

    /// <summary>
    /// LWFの再生
    /// </summary>
    public void Play(RaceAbility.CutinInformation i_cutinInformation)
    {
        this.OnPreparePlay(i_cutinInformation);
    	this.animation.RestartPlay();
    }

    /// <summary>
    /// LWF再生準備時のイベント
    /// </summary>
    protected virtual void OnPreparePlay(RaceAbility.CutinInformation i_cutinInformation){}

    /// <summary>
    /// 指定したアニメーションのテクスチャを動的に置換する
    /// </summary>
    public void ChangeLwfTexture(Texture2D i_texture, string i_targetName)
    {
        if(this.animation == null) { return ;}
        this.animation.ChangeTexture(i_texture, i_targetName);
    }

    /// <summary>
    /// RaceHorseCutInTextureRendererHandle　を生成用関数
    /// </summary>
    RaceHorseCutInTextureRenderer.Handle MakeRaceHorseCutInTextureRendererHandle()
    {
        // A new handle is built on every read of RaceHorseCutinTextureRendererHandle; it wraps
        // this object's two callbacks.
        return new RaceHorseCutInTextureRenderer.Handle(this.OnRenderingPrepare, OnCutinHorseRenderPostRender);
    }

    /// <summary>
    /// RaceHorseCutInTextureRendererHandle取得用プロパティ
    /// </summary>
    public RaceHorseCutInTextureRenderer.Handle RaceHorseCutinTextureRendererHandle
    {
        get { return this.MakeRaceHorseCutInTextureRendererHandle(); }
    }

    /// <summary>
    /// 描画時の準備に使用するコンテキスト生成前に呼ばれる
    /// </summary>
    public abstract void OnRenderingPrepare(RaceHorseCutInTextureRenderer.RenderingPrepareSupporter i_supporter);

    /// <summary>
    /// 描画時の準備に使用するコンテキスト削除後に呼ばれる
    /// </summary>
    public abstract void OnCutinHorseRenderPostRender(Texture2D i_renderArtifact);
}

/// <summary>
/// レースアビリティLWF種類0
/// </summary>
public class RaceAbilityLwfType0: RaceAbilityLwf
{

    readonly Vector3    CameraPosition = new Vector3(-0.4f, 2.1f, 1.65f);
    readonly Vector3    CameraEuler = new Vector3(10.8f, 166f, 4.5f);
    readonly float      CameraSize = 0.5f;

    protected override string LwfFilePath
    {
        get { return "type_0/ability"; }
    }

    /// <summary> 再生条件 </summary>
    enum PlayableCondition
    {
        ChangeCutinTexture = (1 << 1),
    };

    protected override Vector3 ViewPosition
    {
        get { return new Vector3(0, 86, 0); }
    }

    public override void OnRenderingPrepare(RaceHorseCutInTextureRenderer.RenderingPrepareSupporter i_supporter)
    {
        // Asks for a 226 by 226 render texture, then a fixed camera and a horse pose for the
        // render.
        i_supporter.CreateNewRenderTexture(226, 226);
        i_supporter.CameraSetting(this.CameraPosition, Quaternion.Euler(CameraEuler), CameraSize);
        i_supporter.HorsePosing("horseJockeyRun", 0.2f);
    }

    public override void OnCutinHorseRenderPostRender(Texture2D i_renderArtifact)
    {
        this.ChangeLwfTexture(i_renderArtifact, "ability_1");
        // Marks the texture as applied, which is the only condition IsPlayableCondition checks.
        this.playableCondition.Add((uint)PlayableCondition.ChangeCutinTexture);
    }

    public override bool IsPlayableCondition()
    {
        var _conditions = new List<PlayableCondition>()
        {
            PlayableCondition.ChangeCutinTexture
        };

        // True only when every listed bit is on; with the single condition here, once the texture
        // has arrived.
        return _conditions.TrueForAll(x => this.playableCondition.IsOn((uint)x));
    }
}
