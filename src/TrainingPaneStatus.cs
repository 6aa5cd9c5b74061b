/*
 * Each frame, once the TrainingSelectData and TrainingSelect on the "trainingSelect" object are
 * found, recomputes seven gauges for the training at select.index. Six are rank gauges and one is
 * a distance gauge, and each gets its rank, its current and grown percent (gain clamped to the
 * stat's calc max), its max flags and its arrow. When runOneByOne is set, a 2-second wait is
 * followed by one gauge tween per second, in a fixed order, ending with distance. updateForRun
 * prepares the scale-in tween that Update applies, and finishParamUp mirrors the distance gauge's
 * finish flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainingPaneStatus : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start from the "trainingSelect" object. It supplies status plus the
    /// per-training gain table (getParamArray) and arrow table (arrowArray), both indexed by
    /// select.index.
    /// </summary>
    public TrainingSelectData data;
    public TrainingSelect select;
    /// <summary>
    /// Enables the timed, one-gauge-at-a-time animation at the end of Update; without it the gauges
    /// are only recomputed.
    /// </summary>
    public bool runOneByOne;

    /// <summary>
    /// Gauge roots resolved once in Awake under "container". The properties further down call
    /// GetComponent or Find on them at every access, so a missing child fails there rather than
    /// here.
    /// </summary>
    private Transform speedState;
    private Transform staminaState;
    private Transform spontaneityState;
    private Transform natureState;
    private Transform temperamentState;
    private Transform gateState;
    private Transform distanceState;

    /// <summary>
    /// Seconds accumulated only while runOneByOne is set. It covers the 2-second first wait, then
    /// is reset to 0 at each one-second gauge step.
    /// </summary>
    private float time;
    /// <summary>
    /// Index into the seven-entry order built in Update of the next gauge to animate. It runs from
    /// 0 to 7, and 7 means the distance gauge has been started and nothing remains.
    /// </summary>
    private int phase;

    /// <summary>
    /// Per-stat flag that is true when the selected training's gain fills all remaining room to the
    /// calc max. It is rewritten every frame by checkFirstTimeMax and read when a gauge's tween
    /// starts.
    /// </summary>
    private Hashtable firstTimeMax = new Hashtable();

    /// <summary>
    /// Distance gain after clamping to the remaining room. start and end hold the distance tween's
    /// endpoints, refreshed each frame and used only when the distance phase runs.
    /// </summary>
    private int addDistance;
    private int start;
    private int end;

    /// <summary>
    /// Stays true until the initial 2-second wait has elapsed. During that wait Update returns
    /// before any gauge tween starts.
    /// </summary>
    private bool firstPass = true;
    /// <summary>
    /// Scale-in tween created by updateForRun. It stays null until then, so the scaling in Update
    /// does nothing before that call.
    /// </summary>
    private GachaTween t;
    /// <summary>
    /// Copied from the distance gauge by receiveFinishParamUp and exposed through finishParamUp.
    /// </summary>
    private bool _finishLevelUp = false;

    void Awake()
    {
        speedState = transform.Find("container/speed");
        staminaState = transform.Find("container/stamina");
        spontaneityState = transform.Find("container/spontaneity");
        natureState = transform.Find("container/nature");
        temperamentState = transform.Find("container/temperament");
        gateState = transform.Find("container/gate");
        distanceState = transform.Find("container/distance");

        // Seeding every key means the (bool) unboxing in Update never meets a missing key, even on
        // frames where the recompute block was skipped.
        firstTimeMax["speed"] = false;
        firstTimeMax["stamina"] = false;
        firstTimeMax["spontaneity"] = false;
        firstTimeMax["nature"] = false;
        firstTimeMax["temperament"] = false;
        firstTimeMax["gate"] = false;
        firstTimeMax["distance"] = false;
    }

    // Use this for initialization
    void Start()
    {
        // Both references come from the same scene object. If it is absent, Find returns null and
        // this line throws.
        data = GameObject.Find("trainingSelect").GetComponent<TrainingSelectData>();
        select = GameObject.Find("trainingSelect").GetComponent<TrainingSelect>();
    }

    // Update is called once per frame
    void Update()
    {
        // The whole recompute is skipped until both components and the status exist. The
        // runOneByOne block below still runs on those frames.
        if ((data != null) && (data.status != null) && (select != null))
        {
            // Converts a raised destroyReadyFlag into destroyOkFlag exactly once, clearing the
            // ready flag so later frames do not repeat it.
            if (select.destroyReadyFlag == true)
            {
                select.destroyReadyFlag = false;
                select.destroyOkFlag = true;
            }

            //スピード
            int[] tmpArray;
            // Speed takes its thresholds from getRareSpeedArray and passes 800 to getRarePercent,
            // where the other five rank stats copy a rank collection and pass 1300.
            tmpArray = HorseStatusDefine.getRareSpeedArray();
            speedStateRank = HorseStatusDefine.getRareId(tmpArray, data.status.calc_speed);
            // Passing -1 as the last argument gives the percent for the current value alone. The
            // growth percent below passes the clamped post-training value instead.
            speedCurrentPercent = HorseStatusDefine.getRarePercent(tmpArray, 800, data.status.calc_speed, -1);

            // getParamArray column 0 is speed. The columns used here are 0 speed, 1 stamina, 2
            // spontaneity, 3 distance, 4 gate, 5 temperament, 6 nature.
            int speedAfterCalc = data.status.calc_speed + data.getParamArray(select.index, 0, data.attenuationFlag); //表示された「明ゲージ」の分を上乗せしたmax
            // The unclamped gain is compared with the room left. For example, calc_speed 700,
            // calc_max 750 and gain 60 give room 50, 60 >= 50, so the flag is true, and afterCalc
            // 760 is clamped to 750 below.
            checkFirstTimeMax("speed", data.getParamArray(select.index, 0, data.attenuationFlag), data.status.calc_max_speed - data.status.calc_speed);

            if (speedAfterCalc > data.status.calc_max_speed)
                speedAfterCalc = data.status.calc_max_speed;
            
            speedGrowthPercent = HorseStatusDefine.getRarePercent(tmpArray, 800, data.status.calc_speed, speedAfterCalc);

            // Forcing growth equal to current when the stat is already at its calc max makes
            // growthPercent > currentPercent false, so the sequential phase loop skips this gauge.
            if (data.status.calc_speed == data.status.calc_max_speed)
                speedGrowthPercent = speedCurrentPercent;

            // Max detection uses the raw (non-calc) speed values and the now/max difference, not
            // the calc values used for the percents.
            checkIfMaxed(speedStateScript, data.status.max_now_diff_speed, data.status.speed, data.status.max_speed);
            // A maxed or declining gauge gets arrow type and texture 0. Otherwise both take the
            // arrowArray value for this stat.
            if ((speedStateScript.max == true) || (speedStateScript.maxDecline == true))
            {
                speedStateArrow = 0;
                speedStateArrowTexture = 0;
            }
            else
            {
                int tmpItemId = getArrowInteger("speed");
                speedStateArrow = tmpItemId;
                speedStateArrowTexture = tmpItemId;
            }
 

            //スタミナ
            tmpArray = new int[HorseStatusDefine.STAMINA_RANK.Count];
            // Rank thresholds are copied into a fresh int[] sized to the collection, because
            // getRareId and getRarePercent take arrays. Temperament, gate and spirit repeat this
            // pattern.
            HorseStatusDefine.STAMINA_RANK.CopyTo(tmpArray, 0);
            staminaStateRank = HorseStatusDefine.getRareId(tmpArray, data.status.calc_stamina);
            staminaCurrentPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_stamina, -1);

            // Column 1 is stamina. Clamping, the at-max override and max detection below follow
            // the speed block exactly.
            int staminaAfterCalc = data.status.calc_stamina + data.getParamArray(select.index, 1, data.attenuationFlag); //表示された「明ゲージ」の分を上乗せしたmax
            checkFirstTimeMax("stamina", data.getParamArray(select.index, 1, data.attenuationFlag), data.status.calc_max_stamina - data.status.calc_stamina);

            if (staminaAfterCalc > data.status.calc_max_stamina)
                staminaAfterCalc = data.status.calc_max_stamina;
            
            staminaGrowthPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_stamina, staminaAfterCalc);
            
            if (data.status.calc_stamina == data.status.calc_max_stamina)
                staminaGrowthPercent = staminaCurrentPercent;
            
            checkIfMaxed(staminaStateScript, data.status.max_now_diff_stamina, data.status.stamina, data.status.max_stamina);
            if ((staminaStateScript.max == true) || (staminaStateScript.maxDecline == true))
            {
                staminaStateArrow = 0;
                staminaStateArrowTexture = 0;
            }
            else
            {
                int tmpItemId = getArrowInteger("stamina");
                staminaStateArrow = tmpItemId;
                staminaStateArrowTexture = tmpItemId;
            }
            
            //やる気
            tmpArray = new int[HorseStatusDefine.ACCELERATE_RANK.Count];
            // Spontaneity reads the accelerate fields of status (calc_accelerate, max_accelerate,
            // max_now_diff_accelerate).
            HorseStatusDefine.ACCELERATE_RANK.CopyTo(tmpArray, 0);
            spontaneityStateRank = HorseStatusDefine.getRareId(tmpArray, data.status.calc_accelerate);
            spontaneityCurrentPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_accelerate, -1);
            
            // Column 2 holds the spontaneity gain, added to calc_accelerate.
            int spontaneityAfterCalc = data.status.calc_accelerate + data.getParamArray(select.index, 2, data.attenuationFlag); //表示された「明ゲージ」の分を上乗せしたmax
            checkFirstTimeMax("spontaneity", data.getParamArray(select.index, 2, data.attenuationFlag), data.status.calc_max_accelerate - data.status.calc_accelerate);

            if (spontaneityAfterCalc > data.status.calc_max_accelerate)
                spontaneityAfterCalc = data.status.calc_max_accelerate;
            
            spontaneityGrowthPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_accelerate, spontaneityAfterCalc);

            if (data.status.calc_accelerate == data.status.calc_max_accelerate)
                spontaneityGrowthPercent = spontaneityCurrentPercent;

            checkIfMaxed(spontaneityStateScript, data.status.max_now_diff_accelerate, data.status.accelerate, data.status.max_accelerate);
            if ((spontaneityStateScript.max == true) || (spontaneityStateScript.maxDecline == true))
            {
                spontaneityStateArrow = 0;
                spontaneityStateArrowTexture = 0;
            }
            else
            {
                int tmpItemId = getArrowInteger("spontaneity");
                spontaneityStateArrow = tmpItemId;
                spontaneityStateArrowTexture = tmpItemId;
            }

            
            //距離ゲージ
            int tmpDistance1 = data.status.calc_max_distance - data.status.calc_distance;
            // Column 3 is distance. The gain is clamped to the room left (calc_max_distance -
            // calc_distance), so with room 30 and gain 50, addDistance becomes 30.
            addDistance = data.getParamArray(select.index, 3, data.attenuationFlag); //距離ゲージに最終的に足される値
            if (addDistance >= tmpDistance1)
                addDistance = tmpDistance1;

            // Gauge inputs: tmpStart is good_distance floored at 1000, and tmpDistance2 is the
            // displayed base capped at 3600. tmpDistance3 is the extension, twice the clamped
            // gain. tmpMax is raw max_distance capped at 3600.
            int tmpStart = data.status.good_distance; //固有値。触らない
            int tmpDistance2 = HorseStatusDefine.getDistance(data.status.calc_distance, data.status.good_distance, false); //ベースの見た目値。
            int tmpDistance3 = addDistance * 2;
            int tmpMax = data.status.max_distance; //calc_max。触らない
            int tmpNow = data.status.distance; //calc_distance。触らない
            int tmpGlobalMax = tmpDistance1; //max。触らない

            if (tmpStart <= 1000)
                tmpStart = 1000;
            if (tmpDistance2 >= 3600)
                tmpDistance2 = 3600;
            if (tmpMax >= 3600)
                tmpMax = 3600;
            // If base plus extension reaches 3600, tmpMax becomes the space left below 3600. For
            // example, base 3500 with extension 200 gives tmpMax 100.
            if (tmpDistance2 + tmpDistance3 >= 3600)
                tmpMax = 3600 - tmpDistance2;

            // Equivalent to peakOverFlg == 1; the initial true is always overwritten.
            bool triStateSwitch = true;
            if (data.status.peakOverFlg == 1)
                triStateSwitch = true;
            else
                triStateSwitch = false;

            // Tween endpoints: start is the unfloored good_distance, and end is the displayed
            // value after adding the clamped gain.
            start = data.status.good_distance;
            end = HorseStatusDefine.getDistance(data.status.calc_distance + addDistance, data.status.good_distance, false);

            // Same rule as the rank stats, using the unclamped column-3 gain against the calc
            // room.
            checkFirstTimeMax("distance", data.getParamArray(select.index, 3, data.attenuationFlag), data.status.calc_max_distance - data.status.calc_distance);

            // Only with zero room left is max re-evaluated, as raw distance plus extension
            // reaching tmpMax. With peak-over the extension is dropped and maxDecline set. With
            // room left, max is cleared and maxDecline keeps whatever value it had.
            if (tmpGlobalMax == 0) {
                distanceGadgeScript.max = (tmpNow + tmpDistance3 >= tmpMax) ? true : false;
                if (triStateSwitch)
                { // 3段階状態の時の処理
                    tmpDistance3 = 0;
                    distanceGadgeScript.maxDecline = true;
                }
                else
                {
                    distanceGadgeScript.maxDecline = false;
                }
            }
            else
                distanceGadgeScript.max = false;

            // Same value as tmpDistance2 before its 3600 cap.
            int tmpUnknown = HorseStatusDefine.getDistance(data.status.calc_distance, data.status.good_distance, false); //ゲージセットに必要な値と思われる
            // Both branches pass the floored start, the capped base, the uncapped base, and the
            // uncapped base plus the extension (0 when peak-over zeroed it).
            if (select.destroyOkFlag) {
                distanceGadgeScript.setRange(tmpStart, tmpDistance2, tmpUnknown, tmpUnknown + tmpDistance3);
            } else {
                distanceGadgeScript.setRange(tmpStart, tmpDistance2, tmpUnknown, tmpUnknown + tmpDistance3);
            }

            // Arrow hiding follows the same max/maxDecline rule as the rank gauges.
            if ((distanceGadgeScript.max == true) || (distanceGadgeScript.maxDecline == true))
            {
                distanceStateArrow = 0;
                distanceStateArrowTexture = 0;
            }
            else
            {
                int tmpItemId = getArrowInteger("distance");
                distanceStateArrow = tmpItemId;
                distanceStateArrowTexture = tmpItemId;
            }


            //根性
            tmpArray = new int[HorseStatusDefine.GATE_RANK.Count];
            HorseStatusDefine.GATE_RANK.CopyTo(tmpArray, 0);
            gateStateRank = HorseStatusDefine.getRareId(tmpArray, data.status.calc_gate);
            gateCurrentPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_gate, -1);
            
            // Column 4 is gate.
            int gateAfterCalc = data.status.calc_gate + data.getParamArray(select.index, 4, data.attenuationFlag); //表示された「明ゲージ」の分を上乗せしたmax
            checkFirstTimeMax("gate", data.getParamArray(select.index, 4, data.attenuationFlag), data.status.calc_max_gate - data.status.calc_gate);

            if (gateAfterCalc > data.status.calc_max_gate)
                gateAfterCalc = data.status.calc_max_gate;

            gateGrowthPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_gate, gateAfterCalc);

            if (data.status.calc_gate == data.status.calc_max_gate)
                gateGrowthPercent = gateCurrentPercent;

            checkIfMaxed(gateStateScript, data.status.max_now_diff_gate, data.status.gate, data.status.max_gate);
            if ((gateStateScript.max == true) || (gateStateScript.maxDecline == true))
            {
                gateStateArrow = 0;
                gateStateArrowTexture = 0;
            }
            else
            {
                int tmpItemId = getArrowInteger("gate");
                gateStateArrow = tmpItemId;
                gateStateArrowTexture = tmpItemId;
            }


            //気性
            tmpArray = new int[HorseStatusDefine.TEMPERAMENT_RANK.Count];
            HorseStatusDefine.TEMPERAMENT_RANK.CopyTo(tmpArray, 0);
            // Temperament uses column 5 and the temperament fields.
            temperamentStateRank = HorseStatusDefine.getRareId(tmpArray, data.status.calc_temperament);
            temperamentCurrentPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_temperament, -1);

            int temperamentAfterCalc = data.status.calc_temperament + data.getParamArray(select.index, 5, data.attenuationFlag); //表示された「明ゲージ」の分を上乗せしたmax
            checkFirstTimeMax("temperament", data.getParamArray(select.index, 5, data.attenuationFlag), data.status.calc_max_temperament - data.status.calc_temperament);

            if (temperamentAfterCalc > data.status.calc_max_temperament)
                temperamentAfterCalc = data.status.calc_max_temperament;

            temperamentGrowthPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_temperament, temperamentAfterCalc);

            if (data.status.calc_temperament == data.status.calc_max_temperament)
                temperamentGrowthPercent = temperamentCurrentPercent;

            checkIfMaxed(temperamentStateScript, data.status.max_now_diff_temperament, data.status.temperament, data.status.max_temperament);
            if ((temperamentStateScript.max == true) || (temperamentStateScript.maxDecline == true))
            {
                temperamentStateArrow = 0;
                temperamentStateArrowTexture = 0;
            }
            else
            {
                int tmpItemId = getArrowInteger("temperament");
                temperamentStateArrow = tmpItemId;
                temperamentStateArrowTexture = tmpItemId;
            }


            //精神
            tmpArray = new int[HorseStatusDefine.SPIRIT_RANK.Count];
            HorseStatusDefine.SPIRIT_RANK.CopyTo(tmpArray, 0);
            // The nature gauge is driven by the spirit fields of status and column 6.
            natureStateRank = HorseStatusDefine.getRareId(tmpArray, data.status.calc_spirit);
            natureCurrentPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_spirit, -1);

            int natureAfterCalc = data.status.calc_spirit + data.getParamArray(select.index, 6, data.attenuationFlag); //表示された「明ゲージ」の分を上乗せしたmax
            checkFirstTimeMax("nature", data.getParamArray(select.index, 6, data.attenuationFlag), data.status.calc_max_spirit - data.status.calc_spirit);

            if (natureAfterCalc > data.status.calc_max_spirit)
                natureAfterCalc = data.status.calc_max_spirit;

            natureGrowthPercent = HorseStatusDefine.getRarePercent(tmpArray, 1300, data.status.calc_spirit, natureAfterCalc);

            if (data.status.calc_spirit == data.status.calc_max_spirit)
                natureGrowthPercent = natureCurrentPercent;

            checkIfMaxed(natureStateScript, data.status.max_now_diff_spirit, data.status.spirit, data.status.max_spirit);
            if ((natureStateScript.max == true) || (natureStateScript.maxDecline == true))
            {
                natureStateArrow = 0;
                natureStateArrowTexture = 0;
            }
            else
            {
                int tmpItemId = getArrowInteger("nature");
                natureStateArrow = tmpItemId;
                natureStateArrowTexture = tmpItemId;
            }
        }

        // Sequential animation. The scale-in tween and the first wait run here even on frames
        // where the recompute block above was skipped.
        if (runOneByOne)
        {
            time += Time.deltaTime;

            // While the updateForRun tween is running, the pane is pinned at the world origin and
            // the container is scaled uniformly by the tween value (0 to 1).
            if (t != null)
                if (!t.ended)
                {
                    transform.gameObject.transform.position = new Vector3(0f, 0f, 0f);
                    transform.gameObject.transform.Find("container").localScale = new Vector3(t.value, t.value, t.value);
                }

            // The first 2 seconds end the frame here, which also skips receiveFinishParamUp.
            // finishParamUp therefore keeps its previous value during the wait.
            if (firstPass)
            {
                if (time > 2f)
                {
                    firstPass = false;
                }
                return; // 初回のみここで終了
            }

            /* ゲージアップさせるポイント関係の処理
             * 肝に届くまでのフラグをチェック
             * 終了時にチェックしたフラグとステータス値が超えていないかもチェック
             * おまけに現在の数値から増加値と増加元の数値が同じかチェック。同じなら「falseゲージ用の処理」呼ぶ
             * 同じでなければ「true」「false」それぞれ用の処理呼ぶ
             */
            if (phase < 7)
            {
                // At most one gauge is started per second, and the timer restarts after each step.
                if (time > 1f)
                {
                    time = 0;
                    // Phase order: speed, stamina, spontaneity, nature, temperament, gate,
                    // distance. This differs from the getArrowInteger order. scriptKey matches
                    // entries 0–5; distance has no key there and is handled by reference
                    // comparison.
                    Hashtable phaseHT = new Hashtable(7);
                    phaseHT[0] = speedStateScript;
                    phaseHT[1] = staminaStateScript;
                    phaseHT[2] = spontaneityStateScript;
                    phaseHT[3] = natureStateScript;
                    phaseHT[4] = temperamentStateScript;
                    phaseHT[5] = gateStateScript;
                    phaseHT[6] = distanceGadgeScript;
                    string[] scriptKey = {"speed", "stamina", "spontaneity", "nature", "temperament", "gate"};

                    // Scanning from phase, rank gauges with no growth are passed over within the
                    // same step, and the first that grows is started. For example, at phase 0 with
                    // only spontaneity growing, spontaneity tweens and phase becomes 3. Distance
                    // always tweens once reached.
                    for (int i = phase; i < phaseHT.Count; i++)
                    {
                        if (phaseHT[i] == distanceGadgeScript)
                        {
                            // End-of-tween flags: maxOnEnd is whether the gain fills the room,
                            // maxOnEndDecline is peakOverFlg == 1, and maxOnEndDeclineMax is
                            // whether the raw value already equals its raw max.
                            distanceGadgeScript.maxOnEnd = (bool)firstTimeMax["distance"];
                            distanceGadgeScript.maxOnEndDecline = (data.status.peakOverFlg == 1)? true: false;
                            distanceGadgeScript.maxOnEndDeclineMax = checkMaxParam("distance");

                            // The first tween argument is true when the distance param after the
                            // change differs from before it, and false when they match.
                            if (data.status.after_distance_param != data.status.before_distance_param)
                            { //もし上がった直後の値と直前の値が違ったら真
                                distanceGadgeScript.beginTween(true, start, end);
                            }
                            else
                            { //もし上がった直後の値と直前の値が同じだったら偽
                                distanceGadgeScript.beginTween(false, start, end);
                            }

                            phase = i + 1;
                            break;
                        }
                        else
                        {
                            TrainingSelectStatGadge phaseHTObj = (TrainingSelectStatGadge)phaseHT[i];
                            if (phaseHTObj.growthPercent > phaseHTObj.currentPercent)
                            {
                                phaseHTObj.maxOnEnd = (bool)firstTimeMax[scriptKey[i]];
                                phaseHTObj.maxOnEndDecline = (data.status.peakOverFlg == 1)? true: false;
                                phaseHTObj.maxOnEndDeclineMax = checkMaxParam(scriptKey[i]);
                                phaseHTObj.beginTween();
                                phase = i + 1;
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Runs on every frame except those ended early by the first-pass return above.
        receiveFinishParamUp();
    }

    // maxOnEndDeclineMax用の処理
    private bool checkMaxParam(string str)
    {
        // Compares raw (non-calc) values with their raw max. The keys are the scriptKey strings
        // plus "distance", and any other string returns false.
        if (str == "speed")
        {
            return (data.status.speed == data.status.max_speed)? true: false;
        }
        else if (str == "stamina")
        {
            return (data.status.stamina == data.status.max_stamina)? true: false;
        }
        else if (str == "spontaneity")
        {
            return (data.status.accelerate == data.status.max_accelerate)? true: false;
        }
        else if (str == "nature")
        {
            return (data.status.spirit == data.status.max_spirit)? true: false;
        }
        else if (str == "temperament")
        {
            return (data.status.temperament == data.status.max_temperament)? true: false;
        }
        else if (str == "gate")
        {
            return (data.status.gate == data.status.max_gate)? true: false;
        }
        else if (str == "distance")
        {
            return (data.status.distance == data.status.max_distance)? true: false;
        }

        return false;
    }
    
    /// <summary>
    /// Only when nowDiff is 0 are the flags set: max when param exactly equals max_param (float
    /// equality), maxDecline from peakOverFlg. Otherwise only max is cleared and maxDecline keeps
    /// its earlier value.
    /// </summary>
    private void checkIfMaxed(TrainingSelectStatGadge script, int nowDiff, float param, float max_param)
    {
        if (nowDiff == 0)
        {
            script.max = (param == max_param)? true: false;
            script.maxDecline = (data.status.peakOverFlg == 1)? true: false;
        }
        else
            script.max = false;
    }

    /// <summary>
    /// True only when room remains and the gain covers it. Gain 40 with room 40 gives true. Room 0,
    /// meaning already at calc max, gives false whatever the gain.
    /// </summary>
    private bool checkFirstTimeMax(string objName, int growthParam, int growthLeftToMax)
    {
        if ((growthLeftToMax > 0) && (growthParam >= growthLeftToMax))
            firstTimeMax[objName] = true;
        else
            firstTimeMax[objName] = false;

        return (bool)firstTimeMax[objName];
    }

    /// <summary>
    /// Translates the dictionary's numbering into arrowArray columns, which follow the
    /// getParamArray column order (temperament 5, nature 6, gate 4, distance 3). A null or unknown
    /// name returns 0, the same value used for a hidden arrow.
    /// </summary>
    private int getArrowInteger(string itemName) {
        int result = 0;
        if (itemName != null) {
            // Built lazily on first use and held in a static field, so every instance shares one
            // lookup table.
            if (atd == null)
                atd = new Dictionary<string, int>(7) {{"speed", 0}, {"stamina", 1}, {"spontaneity", 2}, {"temperament", 3}, {"nature", 4}, {"gate", 5}, {"distance", 6}};

            int nameValue;
            if (atd.TryGetValue(itemName, out nameValue)) {
                switch (nameValue) {
                    case 0:
                        result = data.arrowArray[select.index, 0];
                        break;
                    case 1:
                        result = data.arrowArray[select.index, 1];
                        break;
                    case 2:
                        result = data.arrowArray[select.index, 2];
                        break;
                    case 3:
                        result = data.arrowArray[select.index, 5];
                        break;
                    case 4:
                        result = data.arrowArray[select.index, 6];
                        break;
                    case 5:
                        result = data.arrowArray[select.index, 4];
                        break;
                    case 6:
                        result = data.arrowArray[select.index, 3];
                        break;
                    default: break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Static name-to-case map used only by getArrowInteger.
    /// </summary>
    static Dictionary<string, int> atd;
    #region スピード
    /// <summary>
    /// Each access runs GetComponent, and the arrow properties also run Find. Update reaches these
    /// several times per stat per frame.
    /// </summary>
    public TrainingSelectStatGadge speedStateScript {
        get {
            return speedState.GetComponent<TrainingSelectStatGadge>();
        }
    }
    
    /// <summary>
    /// Write-only; the rank is pushed to the gauge and never read back here.
    /// </summary>
    public int speedStateRank {
        set {
            speedState.GetComponent<TrainingSelectStatGadge>().rank = value;
         }
    }
    
    /// <summary>
    /// Speed's arrow properties alone have getters; the other stats' arrow properties are
    /// write-only.
    /// </summary>
    public int speedStateArrow {
        get {
            return speedState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType;
        }
        set {
            speedState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
        }
    }
    
    public int speedStateArrowTexture {
        get {
            return speedState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture;
        }
        set {
            speedState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
        }
    }
    
    public float speedCurrentPercent {
        get {
            return speedState.GetComponent<TrainingSelectStatGadge>().currentPercent;
        }
        set {
            speedState.GetComponent<TrainingSelectStatGadge>().currentPercent = value;
        }
    }
    
    /// <summary>
    /// Update sets this after currentPercent, and the phase loop compares the two through the gauge
    /// component directly.
    /// </summary>
    public float speedGrowthPercent {
        get {
            return speedState.GetComponent<TrainingSelectStatGadge>().growthPercent;
        }
        set {
            speedState.GetComponent<TrainingSelectStatGadge>().growthPercent = value;
        }
    }
    #endregion
    
    #region スタミナ
    /// <summary>
    /// Stamina wrappers mirror the speed set but without arrow getters.
    /// </summary>
    public TrainingSelectStatGadge staminaStateScript {
        get {
            return staminaState.GetComponent<TrainingSelectStatGadge>();
        }
    }
    
    public int staminaStateRank {
        set {
            staminaState.GetComponent<TrainingSelectStatGadge>().rank = value;
        }
    }
    
    public int staminaStateArrow {
        set {
            staminaState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
        }
    }
    
    public int staminaStateArrowTexture {
        set {
            staminaState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
        }
    }
    
    public float staminaCurrentPercent {
        get {
            return staminaState.GetComponent<TrainingSelectStatGadge>().currentPercent;
        }
        set {
            staminaState.GetComponent<TrainingSelectStatGadge>().currentPercent = value;
        }
    }
    
    public float staminaGrowthPercent {
        get {
            return staminaState.GetComponent<TrainingSelectStatGadge>().growthPercent;
        }
        set {
            staminaState.GetComponent<TrainingSelectStatGadge>().growthPercent = value;
        }
    }
    #endregion
    
    #region やる気
    /// <summary>
    /// Spontaneity wrappers, written from the accelerate fields in Update.
    /// </summary>
    public TrainingSelectStatGadge spontaneityStateScript {
        get {
            return spontaneityState.GetComponent<TrainingSelectStatGadge>();
        }
    }
    
    public int spontaneityStateRank {
        set {
            spontaneityState.GetComponent<TrainingSelectStatGadge>().rank = value;
        }
    }
    
    public int spontaneityStateArrow {
        set {
            spontaneityState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
        }
    }
    
    public int spontaneityStateArrowTexture {
        set {
            spontaneityState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
        }
    }
    
    public float spontaneityCurrentPercent {
        get {
            return spontaneityState.GetComponent<TrainingSelectStatGadge>().currentPercent;
        }
        set {
            spontaneityState.GetComponent<TrainingSelectStatGadge>().currentPercent = value;
        }
    }
    
    public float spontaneityGrowthPercent {
        get {
            return spontaneityState.GetComponent<TrainingSelectStatGadge>().growthPercent;
        }
        set {
            spontaneityState.GetComponent<TrainingSelectStatGadge>().growthPercent = value;
        }
    }
    #endregion
    
    #region 精神
    /// <summary>
    /// Nature wrappers, written from the spirit fields in Update.
    /// </summary>
    public TrainingSelectStatGadge natureStateScript {
        get {
            return natureState.GetComponent<TrainingSelectStatGadge>();
        }
    }
    
    public int natureStateRank {
        set {
            natureState.GetComponent<TrainingSelectStatGadge>().rank = value;
        }
    }
    
    public int natureStateArrow {
        set {
            natureState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
        }
    }
    
    public int natureStateArrowTexture {
        set {
            natureState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
        }
    }
    
    public float natureCurrentPercent {
        get {
            return natureState.GetComponent<TrainingSelectStatGadge>().currentPercent;
        }
        set {
            natureState.GetComponent<TrainingSelectStatGadge>().currentPercent = value;
        }
    }
    
    public float natureGrowthPercent {
        get {
            return natureState.GetComponent<TrainingSelectStatGadge>().growthPercent;
        }
        set {
            natureState.GetComponent<TrainingSelectStatGadge>().growthPercent = value;
        }
    }
    #endregion
    
    #region 気性
    /// <summary>
    /// Temperament wrappers; same shape as the other rank stats.
    /// </summary>
    public TrainingSelectStatGadge temperamentStateScript {
        get {
            return temperamentState.GetComponent<TrainingSelectStatGadge>();
        }
    }
    
    public int temperamentStateRank {
        set {
            temperamentState.GetComponent<TrainingSelectStatGadge>().rank = value;
        }
    }
    
    public int temperamentStateArrow {
        set {
            temperamentState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
        }
    }
    
    public int temperamentStateArrowTexture {
        set {
            temperamentState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
        }
    }
    
    public float temperamentCurrentPercent {
        get {
            return temperamentState.GetComponent<TrainingSelectStatGadge>().currentPercent;
        }
        set {
            temperamentState.GetComponent<TrainingSelectStatGadge>().currentPercent = value;
        }
    }
    
    public float temperamentGrowthPercent {
        get {
            return temperamentState.GetComponent<TrainingSelectStatGadge>().growthPercent;
        }
        set {
            temperamentState.GetComponent<TrainingSelectStatGadge>().growthPercent = value;
        }
    }
    #endregion
    
    #region 根性
    /// <summary>
    /// Gate wrappers; same shape as the other rank stats.
    /// </summary>
    public TrainingSelectStatGadge gateStateScript {
        get {
            return gateState.GetComponent<TrainingSelectStatGadge>();
        }
    }
    
    public int gateStateRank {
        set {
            gateState.GetComponent<TrainingSelectStatGadge>().rank = value;
        }
    }
    
    public int gateStateArrow {
        set {
            gateState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
        }
    }
    
    public int gateStateArrowTexture {
        set {
            gateState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
        }
    }
    
    public float gateCurrentPercent {
        get {
            return gateState.GetComponent<TrainingSelectStatGadge>().currentPercent;
        }
        set {
            gateState.GetComponent<TrainingSelectStatGadge>().currentPercent = value;
        }
    }
    
    public float gateGrowthPercent {
        get {
            return gateState.GetComponent<TrainingSelectStatGadge>().growthPercent;
        }
        set {
            gateState.GetComponent<TrainingSelectStatGadge>().growthPercent = value;
        }
    }
    #endregion

    #region 距離
    /// <summary>
    /// The distance child carries TrainingSelectDistanceGadge rather than the rank gauge type, so
    /// it has no rank or percent wrappers here.
    /// </summary>
    public TrainingSelectDistanceGadge distanceGadgeScript {
        get {
            return distanceState.GetComponent<TrainingSelectDistanceGadge>();
        }
    }
    
    public int distanceStateArrow {
        set {
            distanceState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
        }
    }
    
    public int distanceStateArrowTexture {
        set {
            distanceState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
        }
    }
    #endregion

    /// <summary>
    /// Reflects the distance gauge's finishParamUp as of the last frame that reached
    /// receiveFinishParamUp.
    /// </summary>
    public bool finishParamUp
    {
        get
        {
            return _finishLevelUp;
        }
    }
    
    /// <summary>
    /// Only the distance gauge's flag is read; it is the last gauge the phase loop starts.
    /// </summary>
    private void receiveFinishParamUp()
    {
        _finishLevelUp = distanceGadgeScript.finishParamUp;
    }

    /// <summary>
    /// Detaches the pane to the scene root, puts the container 100 plus the bottom-bar height up,
    /// zeroes its scale and anchors it to the bottom. It then starts a 0-to-1 tween that Update
    /// applies while runOneByOne. Each call adds another UIAnchor and GachaTween, and t keeps the
    /// newest.
    /// </summary>
    public void updateForRun() {
        transform.parent = null;
        Transform container = transform.Find("container");
        container.transform.position = new Vector3(0, 0, 0);
        container.transform.localPosition = new Vector3(0, 100 + ResolutionSupport.getBottomBarHeight(), 0);
        // A zero scale keeps the container invisible until Update starts applying the tween value.
        container.transform.localScale = new Vector3(0, 0, 0);
        gameObject.AddComponent<UIAnchor>().side = UIAnchor.Side.Bottom;
        t = gameObject.AddComponent<GachaTween>();
        t.tween(20, 0.0f, 1.0f, 1);
    }
}
