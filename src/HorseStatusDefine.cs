/*
 * Holds status threshold tables and the math that turns a status value into a rarity id, a
 * fractional position within its band, a capacity percentage and a rounded distance. Each rank
 * table is ascending, and index i pairs with RARE_ARRAY[i], so a value's band is the highest index
 * whose threshold it reaches. getRareId and getRarePercent take plain int arrays;
 * getRareSpeedArray supplies one copied from SPEED_RANK.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


    public static class HorseStatusDefine
    {
        /// <summary>
        /// CAPACITY_RANK and CLASS_RANK hold twelve thresholds, so they reach only the first twelve
        /// RARE_ARRAY ids; the other tables hold fourteen.
        /// </summary>
        public static readonly ReadOnlyCollection<int> CAPACITY_RANK = Array.AsReadOnly(new int[] {
            0, 301, 351, 401, 451, 501, 551, 601, 625, 650, 675, 700});

        public static readonly ReadOnlyCollection<int> CLASS_RANK = Array.AsReadOnly(new int[] {
            0, 301, 351, 401, 451, 501, 551, 601, 625, 650, 675, 700});

        public static readonly ReadOnlyCollection<int> SPEED_RANK = Array.AsReadOnly(new int[] {
            0, 205, 255, 305, 355, 405, 455, 505, 555, 605, 645, 685, 701, 730});

        public static readonly ReadOnlyCollection<int> STAMINA_RANK = Array.AsReadOnly(new int[] {
            0, 155, 255, 305, 355, 405, 505, 605, 705, 805, 905, 955, 1001, 1140});

        public static readonly ReadOnlyCollection<int> ACCELERATE_RANK = Array.AsReadOnly(new int[] {
            0, 75, 155, 235, 325, 405, 505, 605, 705, 805, 905, 955, 1001, 1140});

        public static readonly ReadOnlyCollection<int> SPIRIT_RANK = Array.AsReadOnly(new int[] {
            0, 75, 155, 235, 325, 405, 505, 605, 705, 805, 905, 945, 1001, 1140});

        public static readonly ReadOnlyCollection<int> TEMPERAMENT_RANK = Array.AsReadOnly(new int[] {
            0, 75, 155, 235, 325, 405, 505, 605, 705, 805, 905, 945, 1001, 1140});

        public static readonly ReadOnlyCollection<int> GATE_RANK = Array.AsReadOnly(new int[] {
            0, 75, 155, 235, 325, 405, 505, 605, 705, 805, 905, 945, 1001, 1140});

        public static readonly ReadOnlyCollection<int> RARE_ARRAY = Array.AsReadOnly(new int[] {
            10, 11, 20, 21, 30, 31, 40, 41, 42, 50, 51, 52, 53, 60 });

        //--------------------------------------------------------------
        /// <summary>
        /// ステータス上昇曲線が帯 に対応した値を返す
        /// </summary>
        /// <param name="rank">ステータステーブル 例：定義の下部 STAMINA_RANK  </param>
        public static int getRareId(int[] rank, int nowStatus)
        {
            // Scans from the top band down, and rank must not be longer than RARE_ARRAY. With
            // SPEED values, 360 reaches 355 at index 4 and returns 30. A value below rank[0] falls
            // through to RARE_ARRAY[0].
            for (int i = rank.Length - 1; i >= 0; --i)
            {
                if (nowStatus >= rank[i]) {
                    return RARE_ARRAY[i];
                }
            }
            return RARE_ARRAY[0];
        }

        public static float getRarePercent(
            int[] rank,
            int maxStatus,
            int nowStatus,
            int predictionStatus = -1)
        {
            int lower = 0;
            int upper = 0;
            float offset = 0f;
            if (predictionStatus == -1) {
                predictionStatus = nowStatus;
            }
            // The first index whose threshold predictionStatus reaches is its band; if nowStatus
            // is below that threshold, offset counts the bands climbed. With SPEED values, now 360
            // and prediction 410 give offset 5-4=1 and band 405..455, so the result is 1.1.
            // Without a prediction, 360 gives 0.1 in band 355..405.
            for (int i = rank.Length - 1; i >= 0; --i) {
                if (nowStatus < rank[i] && predictionStatus >= rank[i]) {
                    offset = 1f;
                    for (int n = i; n >= 0; --n) {
                        if (nowStatus >= rank[n]) {
                            offset = i - n;
                            break;
                        }
                    }
                }
                if (predictionStatus >= rank[i]) {
                    lower = rank[i];
                    if (i != rank.Length - 1) {
                        upper = rank[i + 1];
                        // The band of id 52 ends one below the next threshold, and the top band
                        // ends at maxStatus.
                        if (RARE_ARRAY[i] == 52) {
                            upper -= 1;
                        }
                    } else {
                        upper = maxStatus;
                    }
                    break;
                }
            }
            return getStatusPercent(predictionStatus, lower, upper) + offset;
        }

        /// <summary>
        /// 返却値はパーセント表示
        /// </summary>
        /// <param name="rankCapacity">選手のReleaseRank </param>
        public static int getRankCapacityPercent(int rankCapacity)
        {
            // Ids 41, 42, 50 and 51 map to 110 through 140, 52 and above map to 150, and every
            // other id, including 43 to 49, maps to 100.
            if (rankCapacity == 41) {
                return 110;
            }
            if (rankCapacity == 42) {
                return 120;
            }
            if (rankCapacity == 50) {
                return 130;
            }
            if (rankCapacity == 51) {
                return 140;
            }
            if (52 <= rankCapacity) {
                return 150;
            }
            return 100;
        }

        /// <summary>
        /// 乗馬する距離を計算し100m単位に切り捨てた値を返す
        /// </summary>
        /// <param name="distance">馬の距離ステータス値</param>
        /// <param name="minDistance">騎手の最小使用距離</param>
        /// <param name="intactFlag">切り捨てをするかしないか</param>
        public static int getDistance(int distance, int minDistance, bool intactFlag = false)
        {
            //馬の距離ステータス ✕ 2 + 200 + 調教騎手最小使用距離。
            int result = minDistance + distance * 2 + 200;

            //距離を100m単位に“切り捨て”る。
            if (intactFlag) {
                return result;
            }
            // result / 100 is already integer division, and an odd hundreds count drops by 100.
            // For example, distance 450 and minDistance 1000 give 2100 and then 2000, while
            // distance 400 gives 2000 unchanged.
            int target = (int)UnityEngine.Mathf.Floor(result / 100) * 100;
            if ((int)(target / 100.0f) % 2 != 0) {
                //偶数にして距離指定。
                target -= 100;
            }
            return target;
        }

        /// <summary>
        /// <param name="nowParam">現在のパラメータ</param>
        /// <param name="minParam">最小パラメータ</param>
        /// <param name="maxParam">最大パラメータ</param>
        /// </summary>
        public static float getStatusPercent(int nowParam, int minParam, int maxParam)
        {
            float a = nowParam - minParam;
            float c = maxParam - minParam;
            float result = a / c;
            // Truncates to three decimals: 480 between 451 and 500 gives 29/49, about 0.5918, so
            // 0.591. A value equal to maxParam reports 0.99 rather than 1.
            result = UnityEngine.Mathf.Floor(result * 1000) * 0.001f;
            if (nowParam == maxParam)
            {
                return 0.99f;
            }
            return result;
        }

        /// <summary>
        /// レア度計算用の“速さ”に対応した配列のコピーを返す
        /// </summary>
        public static int[] getRareSpeedArray()
        {
            // Returns a new array, so callers can pass it to the int[] methods without touching
            // the shared table.
            int[] rankArray = new int[SPEED_RANK.Count];

            SPEED_RANK.CopyTo(rankArray, 0);
            return rankArray;
        }
    }
