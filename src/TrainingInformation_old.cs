/*
 * Builds the training-information window and fills in fixed sample values. Awake instantiates the
 * window prefab from Resources, attaches it under the scene object named "Anchor(Up)", then looks
 * up seven rank and seven arrow objects by name. It stores them in hashtables keyed by stat name
 * and gives every arrow a TrainingArrowEffect. Each integer code passes through getRankTexture or
 * getArrowTexture to become a sprite name, and swapTexture applies that name. The lookups must run
 * after the prefab exists, and arrows must have their effect before swapArrow runs.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Script for initializing the normal parts of the training-information window.
/// </summary>

public class TrainingInformation_old : MonoBehaviour
{
    /// <summary>
    /// Rank codes are only switch keys for getRankTexture; nothing here compares them, so their
    /// numeric order carries no meaning.
    /// </summary>
    private const int RANK_A = 0;
    private const int RANK_AA = 1;
    private const int RANK_A_PLUS = 2;
    private const int RANK_B = 3;
    private const int RANK_B_PLUS = 4;
    private const int RANK_C = 5;
    private const int RANK_C_PLUS = 6;
    private const int RANK_D = 7;
    private const int RANK_D_PLUS = 8;
    private const int RANK_P = 9;
    private const int RANK_S = 10;
    private const int RANK_SPLUS = 11;
    private const int RANK_SS = 12;

    /// <summary>
    /// Arrow codes select a sprite in getArrowTexture and are also copied into
    /// TrainingArrowEffect.arrowType, so both scripts share these numbers.
    /// </summary>
    private const int ARROW_OFF = 0;
    private const int ARROW_YELLOW = 1;
    private const int ARROW_ORANGE = 2;
    private const int ARROW_RED = 3;

    /// <summary>
    /// Both tables map a stat name to its GameObject; values are untyped and must be cast back to
    /// GameObject on every read.
    /// </summary>
    private Hashtable arrows = new Hashtable();
    private Hashtable ranks = new Hashtable();



    // Use this for initialization
    // プレファブからオブジェクト生成して各種セッティングを行う。
    void Awake()
    {

        // 調教量表示に必要なプレファブをインスタンス化 //

        GameObject trainingInformation = (GameObject)Instantiate(Resources.Load("prefabs/training/trainingInformation"));
        GameObject ancup = GameObject.Find("Anchor(Up)").gameObject;
        // Assigning transform.parent keeps the world transform, so scale and local position are
        // reset explicitly afterwards.
        trainingInformation.transform.parent = ancup.transform;
        trainingInformation.transform.localScale = new Vector3(1f,1f,1f);
        trainingInformation.transform.localPosition = new Vector3(0f,-370f,0f);


        // ランクと矢印のインスタンスを生成 //
        ranks["speed"] = GameObject.Find("speedRank");
        ranks["stamina"] = GameObject.Find("staminaRank");
        ranks["explosiveness"] = GameObject.Find("explosivenessRank");
        ranks["nature"] = GameObject.Find("natureRank");
        ranks["temperament"] = GameObject.Find("temperamentRank");
        ranks["gate"] = GameObject.Find("gateRank");
        ranks["distance"] = GameObject.Find("distanceRank");

        arrows["speed"] = GameObject.Find("speedArrow");
        arrows["stamina"] = GameObject.Find("staminaArrow");
        arrows["explosiveness"] = GameObject.Find("explosivenessArrow");
        arrows["nature"] = GameObject.Find("natureArrow");
        arrows["temperament"] = GameObject.Find("temperamentArrow");
        arrows["gate"] = GameObject.Find("gateArrow");
        arrows["distance"] = GameObject.Find("distanceArrow");

        ((GameObject)arrows["speed"]).AddComponent<TrainingArrowEffect>();
        ((GameObject)arrows["stamina"]).AddComponent<TrainingArrowEffect>();
        ((GameObject)arrows["explosiveness"]).AddComponent<TrainingArrowEffect>();
        ((GameObject)arrows["nature"]).AddComponent<TrainingArrowEffect>();
        ((GameObject)arrows["temperament"]).AddComponent<TrainingArrowEffect>();
        ((GameObject)arrows["gate"]).AddComponent<TrainingArrowEffect>();
        ((GameObject)arrows["distance"]).AddComponent<TrainingArrowEffect>();

        // Sample values: speed gets RANK_SS (12), which getRankTexture turns into "rankSS".
        swapRank((GameObject)ranks["speed"], RANK_SS);
        swapRank((GameObject)ranks["stamina"], RANK_D);
        swapRank((GameObject)ranks["explosiveness"], RANK_C_PLUS);
        swapRank((GameObject)ranks["nature"], RANK_B);
        swapRank((GameObject)ranks["temperament"], RANK_A);
        swapRank((GameObject)ranks["gate"], RANK_A);
        swapRank((GameObject)ranks["distance"], RANK_P);

        // Runs after AddComponent so swapArrow can find the effect script and record the arrow
        // code on it.
        swapArrow((GameObject)arrows["speed"], ARROW_OFF);
        swapArrow((GameObject)arrows["stamina"], ARROW_YELLOW);
        swapArrow((GameObject)arrows["explosiveness"], ARROW_ORANGE);
        swapArrow((GameObject)arrows["nature"], ARROW_RED);
        swapArrow((GameObject)arrows["temperament"], ARROW_OFF);
        swapArrow((GameObject)arrows["gate"], ARROW_YELLOW);
        swapArrow((GameObject)arrows["distance"], ARROW_ORANGE);

    }


    /*
     * 矢印や表示テクスチャを変更するメソッド
     */
    void swapTexture(GameObject gameObject, string textureName)
    {
        // "off" is a sentinel: the object is hidden and its sprite left as it was; a later non-off
        // call reactivates it.
        if (textureName == "off")
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        
        UISprite sprite = gameObject.GetComponent<UISprite>();

        // Objects without a UISprite are still activated but keep their current appearance.
        if (sprite != null)
        {
            sprite.spriteName = textureName;
        }
    }

    void swapArrow(GameObject gameObject, int textureName)
    {
        swapTexture(gameObject, getArrowTexture(textureName));
        // Stores the integer code, not the sprite name, on the effect script.
        TrainingArrowEffect arrowScript = gameObject.transform.GetComponent<TrainingArrowEffect>();
        if (arrowScript != null)
        {
            arrowScript.arrowType = textureName;
        }
    }

    void swapRank(GameObject gameObject, int textureName)
    {
        swapTexture(gameObject, getRankTexture(textureName));
    }

    /*
     * 渡された整数から当てはまる文字列(スプライト名)を返す
     * 
     */

    string getArrowTexture(int textureInt)
    { 
        // Codes outside 0–3 return null, which swapTexture does not treat as "off".
        switch(textureInt)
        {
            case ARROW_OFF:
                return "off";
            case ARROW_YELLOW:
                return "arrowYellow";
            case ARROW_ORANGE:
                return "arrowOrange";
            case ARROW_RED:
                return "arrowRed";
        }
        return null;
    }

    string getRankTexture(int textureInt)
    {
        // Codes outside 0–12 return null; swapTexture then shows the object and assigns null as
        // its sprite name.
        switch (textureInt)
        {
            case RANK_A:
                return "rankA";
            case RANK_AA:
                return "rankAA";
            case RANK_A_PLUS:
                return "rankAPlus";
            case RANK_B:
                return "rankB";
            case RANK_B_PLUS:
                return "rankBPlus";
            case RANK_C:
                return "rankC";
            case RANK_C_PLUS:
                return "rankCPlus";
            case RANK_D:
                return "rankD";
            case RANK_D_PLUS:
                return "rankDPlus";
            case RANK_P:
                return "rankP";
            case RANK_S:
                return "rankS";
            case RANK_SPLUS:
                return "rankSPlus";
            case RANK_SS:
                return "rankSS";
        }
        return null;
    }
  
}
