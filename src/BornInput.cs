/*
 * Runs the foal naming panel. Start reads a comma-separated name list from a text resource into
 * three pools: shared, male-only and female-only. It then fills the input with a random two-part
 * name and shows sex, age and crown name. The OK button checks the text locally, confirms it in a
 * dialog and sends it to the server. The server's answer either goes back to parentObj through
 * SendMessage with callBackName or becomes an error dialog. ResolutionSupport's update lock is
 * held while the panel lives and is released around the crown-name web view.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections;

#pragma warning disable 0219

public class BornInput : MonoBehaviour
{

    /// <summary>
    /// Receives the result through SendMessage(callBackName, resultNo), so callBackName must name a
    /// method on this object that takes an int.
    /// </summary>
    [HideInInspector] public GameObject parentObj;
    /// <summary>
    /// Where the crown name goes in a random name: 0 is the first part, 1 the second part, and 2
    /// lets makeRandomName pick either on each attempt.
    /// </summary>
    [HideInInspector] public int crownPos;
    /// <summary>
    /// 0 draws from the male pool and any other value from the female pool; it also indexes
    /// UtilityProject.SexString.
    /// </summary>
    [HideInInspector] public int sex;
    [HideInInspector] public int age;
    /// <summary>
    /// Message window owned by the caller. Start overwrites its text with the naming prompt, and
    /// nothing is done when it is null.
    /// </summary>
    [HideInInspector] public Comment comment;

    /// <summary>
    /// Name pools are filled once in Start. Names in nameBoth suit either sex and take the low
    /// indexes when a random draw is split between pools.
    /// </summary>
    private ArrayList nameBoth = new ArrayList();
    private ArrayList nameMale = new ArrayList();
    private ArrayList nameFemale = new ArrayList();

    public string callBackName = string.Empty;
    /// <summary>
    /// Sent unchanged with the name check request.
    /// </summary>
    public bool breedingCountFlag = true;

    private UILabel inputLabel;
    private UILabel crownNameLabel;

    /// <summary>
    /// Awake clears this, so callers must assign it after instantiation. makeRandomName reads it on
    /// every call, so setCrownName also changes later random names.
    /// </summary>
    [HideInInspector]
    public string crownName = string.Empty;
    [HideInInspector]
    public string motherName = string.Empty;
    [HideInInspector]
    public string fatherName = string.Empty;
    [HideInInspector]
    public int horseId = -1;
    /// <summary>
    /// Set only when the local check passes, before the confirm dialog, so the parent can read it
    /// once the callback arrives.
    /// </summary>
    [HideInInspector]
    public string horseName = string.Empty;

    private void Awake()
    {
        crownName = string.Empty;

        // The lock is held for the panel's life and released in OnDestroy and before the web view
        // is opened.
        ResolutionSupport.Instance().updateLock = true;
        ResolutionSupport.Instance().updateLockWait = 1;
    }
    private void Start()
    {
        var script0 = transform.Find("Input");

        var go = script0.Find("Label").gameObject;
        inputLabel = go.GetComponent<UILabel>();

        var go3 = transform.Find("Label(CrownName)").gameObject;
        crownNameLabel = go3.GetComponent<UILabel>();

        // Each line is "tag,name": an empty tag puts the name in nameBoth, 牡 in nameMale and 牝 in
        // nameFemale, and other tags are ignored. Lines with fewer than two fields or an empty
        // name are skipped. CRLF is folded to LF first so names don't keep a trailing carriage
        // return.
        var ta = (TextAsset)Resources.Load("text/HorseRandomName");
        string text = Regex.Replace(ta.text, @"\r\n", "\n");
        string[] strs = text.Split('\n');
        foreach (string str in strs)
        {
            string[] nameStrs = str.Split(',');
            if (nameStrs.Length < 2 || nameStrs[1].CompareTo(string.Empty) == 0)
            {
                continue;
            }

            if (nameStrs[0].CompareTo(string.Empty) == 0)
            {
                nameBoth.Add(nameStrs[1]);
            }
            else if (nameStrs[0].CompareTo("牡") == 0)
            {
                nameMale.Add(nameStrs[1]);
            }
            else if (nameStrs[0].CompareTo("牝") == 0)
            {
                nameFemale.Add(nameStrs[1]);
            }
        }
        // Relies on sex, crownName and crownPos being assigned before Start runs.
        inputLabel.text = makeRandomName(sex);

        var go2 = transform.Find("Label(Sex)").gameObject;
        var script2 = go2.GetComponent<UILabel>();
        script2.text = UtilityProject.SexString[sex] + age + "歳";

        // An empty crown name shows a dash placeholder instead of a blank label.
        if (crownName.CompareTo(string.Empty) == 0)
        {
            crownNameLabel.text = "－－－";
        }
        else
        {
            crownNameLabel.text = crownName;
        }

        if (comment != null)
        {
            string[] messageStrArray = { "馬名を付けてください。\n父：" + fatherName + "\n母：" + motherName };
            comment.setText(messageStrArray);
            comment.resetWindow();

            // カーソル解除
            comment.clearCursor();
        }
    }

    // GO破棄時　※おまじない
    private void OnDestroy()
    {
        ResolutionSupport.Instance().updateLock = false;
    }


    private void Update()
    {
    }

    // シーンがアクティベートされた
    // D.N.A　選択シーンから帰ってきた
    public void sceneActivated()
    {
        // Takes back the lock that pushButtonChange released before leaving for the web view.
        ResolutionSupport.Instance().updateLock = true;
        ResolutionSupport.Instance().updateLockWait = 1;

        if (crownName.CompareTo(string.Empty) == 0)
        {
            crownNameLabel.text = "－－－";
        }
        else
        {
            crownNameLabel.text = crownName;
        }
    }

    // チェンジボタン
    public void pushButtonChange()
    {
        SoundManager.playSe(SoundManager.SE.OK);

        // Released before the web view scene is pushed; sceneActivated takes it again when this
        // scene returns.
        ResolutionSupport.Instance().updateLock = false;

        SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "馬冠名の変更";
        SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
        SingletonMonoBehaviour<DataManager>.Instance.webView.page = "status/ownernamechange";
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;

        SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
        SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
    }

    // OKボタン
    public void pushButtonOK()
    {
        SoundManager.playSe(SoundManager.SE.OK);

        //2〜9文字＆全角カナかどうか判定
        bool Flag = true;
        // Matches only full-width katakana from ァ to ヴ plus the long-vowel mark ー, so spaces,
        // hiragana, kanji or half-width kana fail. Example: ナナシノゴンベ passes this and the 2–9 length
        // check, while ア fails the length check.
        Regex regex = new Regex(@"^[ァ-ヴー]+$");
        if (!regex.IsMatch(inputLabel.text))
        {
            Flag = false;
        }
        if (2 > inputLabel.text.Length || inputLabel.text.Length > 9)
        {
            Flag = false;
        }

        GameObject go = null;
        if (Flag)
        {
            horseName = inputLabel.text;
            // The OK_NG dialog names playerCheckCallBack as its callback. The plain OK error
            // dialog below has no callback, so nothing is sent in that case.
            go = Dialog.start(gameObject, -150, Dialog.STYLE.OK_NG, "「" + horseName + "」\nこの名前で良いですか？", "playerCheckCallBack", null);
        }
        else
        {
            go = Dialog.start(gameObject, -150, Dialog.STYLE.OK, "馬名に使用できるのは\n全角カタカナ2～9文字のみです。", string.Empty, null);
        }

        // Both dialog kinds get their Y position set to 0 after Dialog.start places them.
        go.transform.SetPositionY(0f);
    }

    // ランダムボタン
    public void pushButtonRandom()
    {
        SoundManager.playSe(SoundManager.SE.OK);
        inputLabel.text = makeRandomName(sex);
    }

    // プレイヤー確認のコールバック 
    private void playerCheckCallBack(Dialog.BUTTON ret)
    {
        // Any button other than OK drops the request, and the panel stays open for another edit.
        if (ret != Dialog.BUTTON.OK)
            return;

        // 馬名のチェック送信
        var script0 = new HttpConnectionScriptPonyName();
        // The label text is read again here and sent with the id and breeding flag; the reply goes
        // to checkHorseNameCallBack.
        script0.initSendData(horseId, inputLabel.text, breedingCountFlag);

        HttpConnection.CallBack scriptCallBack = checkHorseNameCallBack;
        LayerConnection.ConnectionStart((HttpConnectionScriptBase)script0, scriptCallBack);
    }

    // ランダムな適当な名前を作る
    private string makeRandomName(int sex)
    {
        // countAll is the pool size for this sex, with shared names first. Example: 3 shared and 2
        // male names with sex 0 give countAll 5. A draw of 4 is past the shared range, becomes 4 -
        // 3 = 1 and picks nameMale[1].
        int countAll = nameBoth.Count;
        // The ten-character seed only forces the first pass of the loop below.
        string returnStr2 = "0123456789";
        if (sex == 0)
        {
            countAll += nameMale.Count;
        }
        else
        {
            countAll += nameFemale.Count;
        }

        // Retries while the joined name is over 9 characters; loop reaches -1 after the 101st
        // attempt and stops.
        int loop = 100;
        while (returnStr2.Length > 9)
        {
            // Stays -1 when there is no crown name, so neither slot matches and both parts come
            // from the pools.
            int crownPosNum = -1;
            if (crownName.Length > 0)
            {
                if (crownPos == 2)
                {
                    crownPosNum = Random.Range(0, 2);
                }
                else
                {
                    crownPosNum = crownPos;
                }
            }

            returnStr2 = string.Empty;
            // Builds exactly two parts: the slot equal to crownPosNum gets the crown name and the
            // other gets a pool name.
            for (int count = 0; count < 2; count++)
            {
                if (crownPosNum == count)
                {
                    returnStr2 += crownName;
                }
                else
                {
                    int num = Random.Range(0, countAll);
                    if (num < nameBoth.Count)
                    {
                        returnStr2 += (string)nameBoth[num];
                    }
                    else
                    {
                        num -= nameBoth.Count;
                        if (sex == 0)
                        {
                            returnStr2 += (string)nameMale[num];
                        }
                        else
                        {
                            returnStr2 += (string)nameFemale[num];
                        }
                    }
                }
            }

            loop--;
            if (loop < 0)
            {
                break;
            }
        }
        // Fallback used when every attempt stayed too long, so the label never gets a random name
        // over the 9-character limit.
        if (returnStr2.Length > 9)
        {
            returnStr2 = "ナナシノゴンベ";
        }

        return returnStr2;
    }

    // 冠名をセットする
    public void setCrownName(string name)
    {
        // Updates the label and the field that makeRandomName reads, but leaves the current input
        // text as it is.
        crownNameLabel.text = name;
        crownName = name;
    }

    // 入力された名前を返す	
    public string getInputName()
    {
        return inputLabel.text;
    }

    // 馬名をチェックするコールバック
    public void checkHorseNameCallBack(HttpConnectionScriptBase script)
    {
        var realScript = (HttpConnectionScriptPonyName)script;

        // 0 and -1 mean the name was accepted and 100 means not enough money. All three are passed
        // up unchanged for the parent to act on.
        if (realScript.resultNo == 0 || realScript.resultNo == -1)
        {
            // 馬名が更新された
            parentObj.SendMessage(callBackName, realScript.resultNo);
        }
        else if (realScript.resultNo == 100)
        {
            // ゲンナリー!(お金が足りない)
            parentObj.SendMessage(callBackName, realScript.resultNo);
        }
        else
        {
            // 更新されていない
            var returnStr = string.Empty;
            // Rejection codes 1 to 5 map to these reasons: length, not katakana, unsuitable name,
            // same name already in the stable, and a name heard elsewhere. Any other code shows a
            // generic error.
            switch (realScript.resultNo)
            {
                case 1:
                    returnStr = "馬名は2～9文字までですよ。";
                    break;
                case 2:
                    returnStr = "馬名は全角カタカナを使用してください。";
                    break;
                case 3:
                    returnStr = "その馬名はちょっと問題があります。\n考えなおしてください。";
                    break;
                case 4:
                    returnStr = "同じ馬名の馬がうちにいますよ。\nしっかりしてください。";
                    break;
                case 5:
                    returnStr = "どこかで聞いた馬名ですね。\n考えなおしてください。";
                    break;
                default:
                    returnStr = "エラー";
                    break;
            }
            // Error dialog without a callback; the panel stays up for another attempt.
            Dialog.start(gameObject, -20, Dialog.STYLE.OK, returnStr, null, null);
        }
    }
}
