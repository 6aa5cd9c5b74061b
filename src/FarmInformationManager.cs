/*
 * Scrolls one label sideways in a repeating four-step cycle: slide in, pause, slide off by the
 * label's own width, then pause off-screen. The owner must call setLabel before setText or update,
 * because both use the cached label and object. update must then be called once per frame, since
 * every step counts frames in WaitTime. setText restarts the cycle and measures the new width
 * again.
 */
using UnityEngine;

public class FarmInformationManager {

    private GameObject StrObj;
    private UILabel Label;
    private float LabelWidth;
    private int Step;
    private int WaitTime;

    public FarmInformationManager() {
        Step = 0;
    }
    /// <summary>
    /// アニメーションさせるオブジェクトを渡す
    /// </summary>
    /// <param name="labelObj">アニメーションさせるオブジェクト</param>
    public void setLabel(GameObject labelObj) {
        StrObj = labelObj;
        Label = labelObj.GetComponent<UILabel>();

        calcStringWidth();
    }

    /// <summary>
    /// 文字列を入力する
    /// </summary>
    /// <param name="str">入力する文字列</param>
    public void setText(string str) {
        Step = 0;
        WaitTime = 0;
        Label.text = str;

        calcStringWidth();
    }

    /// <summary>
    /// 現在入力されている文字列を取得
    /// </summary>
    /// <returns>現在入力されている文字列を取得</returns>
    public string getText() {
        return Label.text;
    }

    /// <summary>
    /// アニメーションするオブジェクトの移動距離を計算する
    /// </summary>
    private void calcStringWidth() {
        if (StrObj != null) {
            Vector2 spr = Label.relativeSize;
            Vector3 scale = StrObj.transform.localScale;
            // The label's relative size times its local x scale gives its width in parent units;
            // step 2 uses this to decide how long the slide-off lasts.
            LabelWidth = spr.x * scale.x;
        }
    }

    /// <summary>
    /// アニメーション更新
    /// </summary>
    public void update() {
        // 新着アイコン
        float x = 0;
        int count = 0;
        switch (Step) {
        case 0: // 300～-300まで移動
            count = 60;
            WaitTime++;
            // Moves from 300 to -300 over 60 frames using integer maths before the result is
            // stored in the float. For example, WaitTime 30 gives 300 − 18000/60 = 0.
            x = 300 + -600 * WaitTime / count;
            if (WaitTime >= count) {
                WaitTime = 0;
                Step++;
            }
            break;
        case 1: // 停止
            x = -300;
            WaitTime++;
            // Holds at -300 until WaitTime passes 120, so the pause lasts 121 frames.
            if (WaitTime > 120) {
                WaitTime = 0;
                Step++;
            }
            break;
        case 2:
            // Keeps moving at 10 units per frame (600/60) for LabelWidth/10 frames, so the text
            // travels its own width. For example, a width of 450 gives 45 frames and ends at -750.
            count = (int)LabelWidth / 10;
            WaitTime++;
            x = -300 + -600 * WaitTime / 60;
            if (WaitTime >= count) {
                WaitTime = 0;
                Step++;
            }
            break;
        case 3: // 停止
            WaitTime++;
            // Parks the label at 320, to the right of the entry point, for 61 frames before going
            // back to step 0.
            x = 320;
            if (WaitTime > 60) {
                WaitTime = 0;
                Step = 0;
            }
            break;
        }

        // 移動する
        StrObj.transform.localPosition = new Vector3(x, 0, -1);
    }
}
