/*
 * Throws carrots in an endless loop from a left and a right origin along random Bezier arcs,
 * behind waves that start one after another. Awake clones injectMax carrots per side under the
 * bottom anchor. Each carrot is queued on its side's injector for the path and its rotator for the
 * spin, with one shared random duration. When a path ends, the carrot returns to its origin and is
 * queued again, and wave sprite depths bound the depth of each carrot sprite.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleDressUpEffectCarrot : TitleDressUpEffectBase
{
    [SerializeField]
    private List<BezierTransformer> waves = new List<BezierTransformer>();

    [SerializeField]
    private int injectMax = 20;

    [SerializeField]
    private GameObject leftSideThrowTargetOrigin;

    [SerializeField]
    private GameObject rightSideThrowTargetOrigin;

    /// <summary>
    /// Each throw lasts a random time between these bounds, in seconds.
    /// </summary>
    private const float FAST_TIME = 0.6f;
    private const float SLOW_TIME = 2.0f;

    private List<GameObject> leftSideCarrots = new List<GameObject>();

    private List<GameObject> rightSideCarrots = new List<GameObject>();

    private HijackUnit.BezierInjector leftSideCarrotInjector;

    private HijackUnit.BezierInjector rightSideCarrotInjector;

    private HijackUnit.BezierRotator leftSideCarrotRotator;

    private HijackUnit.BezierRotator rightSideCarrotRotator;

    [SerializeField]
    private float waveDelayTime;

    private Vector2 injectObjectDepthRange = Vector2.zero;

    protected override void Awake()
    {
        base.Awake();
        leftSideCarrotInjector = CreateBezierInjector();
        rightSideCarrotInjector = CreateBezierInjector();
        leftSideCarrotRotator = CreateBezierRotator();
        rightSideCarrotRotator = CreateBezierRotator();
        // With the default injectMax of 20, 40 carrots are created, and all are queued at once.
        for (var i = 0; i < injectMax; i++)
        {
            var targetL = CloneObject(leftSideThrowTargetOrigin, anchorBottomObject.transform);
            leftSideCarrots.Add(targetL);
            AddToUnit(leftSideCarrotInjector, leftSideCarrotRotator, targetL, leftSideThrowTargetOrigin,false);
        }
        leftSideCarrotInjector.OnFinishedUnitRequest += OnFinishedInjectionLeftSide;

        for (var i = 0; i < injectMax; i++)
        {
            var targetR = CloneObject(rightSideThrowTargetOrigin, anchorBottomObject.transform);
            rightSideCarrots.Add(targetR);
            AddToUnit(rightSideCarrotInjector, rightSideCarrotRotator, targetR, rightSideThrowTargetOrigin, true);
        }

        rightSideCarrotInjector.OnFinishedUnitRequest += OnFinishedInjectionRightSide;

        // Auto-start is turned off so that StartWave can start the waves one by one.
        waves.ForEach(x => x.autoStart = false);

        var waveSprites = new List<UISprite>();
        waves.ForEach(x => waveSprites.AddRange(x.GetComponentsInChildren<UISprite>()));

        if (waveSprites != null && waveSprites.Count > 0)
        {
            var depthList = waveSprites.Select(x => x.depth).ToList();
            var depthMin = depthList.Min();
            var depthMax = depthList.Max();
            var hwidth = (depthMax - depthMin);

            // Carrots get depths from the lowest wave depth minus the wave depth span up to one
            // below the highest; wave depths 10 to 14 give 6 to 13. Without wave sprites the range
            // stays 0 to 0.
            injectObjectDepthRange.x = depthMin - hwidth;
            injectObjectDepthRange.y = depthMax - 1;
        }

        /// 波アニメーション開始
        StartCoroutine(StartWave());
    }

    private IEnumerator StartWave()
    {
        foreach (var transfomer in waves)
        {
            // Each wave starts waveDelayTime seconds after the one before.
            transfomer.StartTransform();
            yield return new WaitForSeconds(waveDelayTime);
        }
    }

    private void AddToInjector(HijackUnit.BezierInjector i_injector, GameObject i_target, Vector3 i_start, float i_time)
    {
        // The path ends at a random x between -200 and 200 and a fixed y of -600.
        var romMiddle = new Vector2(UnityEngine.Random.Range(-200.0f, 200.0f), -600.0f);

        // 制御点
        var romMiddle_tangent = new Vector2((i_start.x + romMiddle.x) * 0.5f, i_start.y + UnityEngine.Random.Range(100.0f, 200.0f));

        var objSpr = i_target.GetComponentInChildren<UISprite>();
        if (objSpr != null)
        {
            // The float range is cast to int, so a new depth is drawn for each throw.
            objSpr.depth = (int)UnityEngine.Random.Range(injectObjectDepthRange.x, injectObjectDepthRange.y);
        }

        i_injector.Add(i_target, i_start, romMiddle, romMiddle_tangent, i_time);
    }

    private void AddToRotator(HijackUnit.BezierRotator i_rotator, GameObject i_target, float i_start, float i_time, bool i_isReverseRotation = false)
    {
        // Spin is -60 to -270 degrees, and its sign is flipped for the right side so both sides
        // turn outward the same way.
        var _angle = -UnityEngine.Random.Range(60.0f, 270.0f);

        _angle = !i_isReverseRotation ? _angle : -_angle;

        i_rotator.Add(i_target, i_start, _angle, i_time);
    }

    private void AddToUnit(HijackUnit.BezierInjector i_injector, HijackUnit.BezierRotator i_rotator, GameObject i_target, GameObject i_origin,bool i_isReverseRotation)
    {
        // The path and the spin share one duration so they finish together.
        var time = UnityEngine.Random.Range(FAST_TIME, SLOW_TIME);
        AddToInjector(i_injector, i_target, i_origin.transform.localPosition, time);
        AddToRotator(i_rotator, i_target, i_origin.transform.rotation.eulerAngles.z, time, i_isReverseRotation);

    }

    void OnFinishedInjectionLeftSide(HijackUnit.UnitBase<HijackUnit.BezierInjectorRequest> i_unit, GameObject i_target)
    {
        var unit = (HijackUnit.BezierInjector)i_unit;

        // The carrot is put back at its origin before the next throw is queued, which keeps the
        // loop going without end.
        i_target.transform.localPosition = leftSideThrowTargetOrigin.transform.localPosition;

        AddToUnit(unit, leftSideCarrotRotator, i_target, leftSideThrowTargetOrigin, false);
    }

    void OnFinishedInjectionRightSide(HijackUnit.UnitBase<HijackUnit.BezierInjectorRequest> i_unit, GameObject i_target)
    {
        var unit = (HijackUnit.BezierInjector)i_unit;
        
        i_target.transform.localPosition = rightSideThrowTargetOrigin.transform.localPosition;
        
        AddToUnit(unit, rightSideCarrotRotator, i_target, rightSideThrowTargetOrigin, true);
    }
}
