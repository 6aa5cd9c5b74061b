/*
 * Shows a two-message reminder that the farm contract (type 1) or the stable contract (type 2)
 * renews next month, then destroys itself. Show must be called first. Until it sets playFlag,
 * Update does nothing, and it also supplies the anchor that setComment parents each comment under.
 * Update then runs UpdateFarm or UpdateStable every frame, driven by step. Apart from the steps
 * that show a message, callBackNext, registered on each comment, is the only code that advances
 * step, so it moves the flow past the waiting steps. Destroying the object raises the home update
 * flag in DataManager.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ダイアログの前に厩舎・牧場の説明をする
/// </summary>
public class DialogHomeExtensionBefore : MonoBehaviour
{
    string str; // charaの名前

    int step;

    int commentIndex;

    int shell;

    int medal;

    /// <summary>
    /// Stays -1 until Show runs. Any value other than 1 or 2 makes Update destroy the object on its
    /// first active frame.
    /// </summary>
    int type = -1; // dialog type
    int lv = -1;

    bool playFlag = false;

    Hashtable raceInfo;

    GameObject commentObj;

    GameObject anchorUp;

    // ヘルプの切替
    Comment comment;

    /// <summary>
    /// info must hold boxed ints under "type", "lv", "shell" and "medal". A missing key or a value
    /// of another type makes the unboxing cast throw. It must run before the first comment is
    /// shown, because setComment falls back to the anchor set here.
    /// </summary>
    public void Show(GameObject layer, Hashtable info)
    {
        playFlag = true;
        anchorUp = layer;
        type = (int)info["type"];
        lv = (int)info["lv"];
        shell = (int)info["shell"];
        medal = (int)info["medal"];
    }

    // *コメントの位置を決める
    Vector3 commentPosition = new Vector3();

    /// <summary>
    /// 開始
    /// </summary>
    void Start()
    {
        // Start runs before this script's first Update, so the position is ready before step 0
        // uses it, even when Show is called right after instantiation.
        commentPosition = new Vector3(0, 700, -150);
    }

    /// <summary>
    /// Destroy this instance.
    /// </summary>
    void OnDestroy()
    {
        // Set on every destruction, including the default branch of Update for an unknown type.
        SingletonMonoBehaviour<DataManager>.Instance.appInfo.homeUpdateFlag = true;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        if (playFlag == false)
        {
            return;
        }
        switch (type)
        {
            case 1: // 牧場
                UpdateFarm();
                break;
            case 2: // 厩舎
                UpdateStable();
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// コメントを設定
    /// </summary>
    private void setComment(string[] strList, Vector3 pos, string character, Transform parent = null)
    {
        // A null parent falls back to anchorUp, which is only set once Show has run.
        if(parent == null) {
            parent = anchorUp.transform;
        }
        commentObj = Comment.start(parent.gameObject, pos.z, strList, character);
        commentObj.transform.localPosition = pos;
        comment = commentObj.GetComponent<Comment>();
        // Registers callBackNext by name on this object. That callback is what moves step off a
        // waiting case.
        comment.setCallBack(gameObject, "callBackNext");
    }

    /// <summary>
    /// 牧場
    /// </summary>
    private void UpdateFarm()
    {
        // Step 0 shows the first message and moves to 1. Step 1 waits until callBackNext makes it
        // 2. Step 2 shows the second message and moves to 3. Step 3 waits for the callback to make
        // it 4, and step 4 destroys the dialog.
        switch (step)
        {
            case 0:
                {
                    string str = "牧場の契約更新が来月に迫っています。";
                    string character = "common_message_face_0_0";
                    string[] strList = new string[] { str };
                    // *コメント
                    setComment(strList, commentPosition, character);
                    step++;
                }
                break;
            case 1:
                break;
            case 2:
                {
                    string str = "牧場の契約更新に向けて準備をしてくださいね。";
                    string character = "common_message_face_0_0";
                    string[] strList = new string[] { str };
                    // *コメント
                    setComment(strList, commentPosition, character);
                    step++;
                }
                break;
            case 3:
                break;
            case 4:
                // ダイアログ破棄
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// 厩舎
    /// </summary>
    private void UpdateStable()
    {
        // Same step sequence as UpdateFarm, with the stable wording.
        switch (step)
        {
            case 0:
                {
                    string str = "厩舎の契約更新が来月に迫っています。";
                    string character = "common_message_face_0_0";
                    string[] strList = new string[] { str };
                    // *コメント
                    setComment(strList, commentPosition, character);
                    step++;
                }
                break;
            case 1:
                break;
            case 2:
                {
                    string str = "厩舎の契約更新に向けて準備をしてくださいね。";
                    string character = "common_message_face_0_0";
                    string[] strList = new string[] { str };
                    // *コメント
                    setComment(strList, commentPosition, character);
                    step++;
                }
                break;
            case 3:
                break;
            case 4:
                // ダイアログ破棄
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Callbacks to share.
    /// </summary>
    void callBackNext()
    {
        commentIndex++;
        // Shared by both flows. Each finished comment causes one call, which moves step from 1 to
        // 2 or from 3 to 4.
        step++;
    }
}
