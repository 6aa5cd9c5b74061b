/*
 * Gives a race horse and its jockey a random appearance. initialize draws a random index for each
 * piece of equipment, formats it as a padded number and loads the matching texture from Resources.
 * It then assigns each texture to a fixed material slot on the horse's and the jockey's renderer.
 * The mark and zekken textures are always the same files, and the colour constants are not read by
 * initialize.
 */
using UnityEngine;

public class RaceRandomTex

    {
    /// <summary>
    /// Resources-relative folders; file names are appended with no extension.
    /// </summary>
    private const string DIRECTORY_HORSE = "textures/horseAdult/";
    private const string DIRECTORY_JOCKEY = "textures/jockey/";

    private const string TEXTURE_SKIN_ADULT_CHESTNUT = "1";     // 栗毛テクスチャ
    private const string TEXTURE_SKIN_ADULT_DARKCHESTNUT = "2"; // 栗毛（濃）テクスチャ
    private const string TEXTURE_SKIN_ADULT_BAY = "3";          // 黒鹿毛テクスチャ
    private const string TEXTURE_SKIN_ADULT_DARKBAY = "4";      // 黒鹿毛(濃い)テクスチャ
    private const string TEXTURE_SKIN_ADULT_BROWN = "5";        // 鹿毛テクスチャ
    private const string TEXTURE_SKIN_ADULT_BLACK = "6";        // 青鹿毛テクスチャ
    private const string TEXTURE_SKIN_ADULT_GRAY = "7";         // 芦毛テクスチャ
    private const string TEXTURE_SKIN_ADULT_WHITE = "8";        // 白毛テクスチャ

    /// <summary>
    /// t must have the horse model at child 0 and the jockey model at child 2; GetChild fails if
    /// either index is out of range.
    /// </summary>
    public void initialize(Transform t)
    {
        // Count of variants for most parts; Next(12) returns 0 to 11, so after adding 1 the
        // numbers run 1 to 12.
        int num = 12;
        Transform mod_horse = t.GetChild(0);
        Transform mod_jockey = t.GetChild(2);

        System.Random r = new System.Random();

        int horse_menko = r.Next(num);
        horse_menko = horse_menko + 1;

        int horse_shadowRoll = r.Next(num);
        horse_shadowRoll = horse_shadowRoll + 1;

        int horse_vantage = r.Next(num);
        horse_vantage = horse_vantage + 1;

        int horse_number = r.Next(num);
        horse_number = horse_number + 1;

        // Body coats and helmets only have 8 variants, so these draw 1 to 8.
        int horse_body = r.Next(8);
        horse_body = horse_body + 1;

        int jockey_helmet = r.Next(8);
        jockey_helmet = jockey_helmet + 1;

        int jockey_tops = r.Next(num);
        jockey_tops = jockey_tops + 1;
        
        // The tops mark has two parts: a design number from 1 to 6 and a variant from 1 to 12.
        int jockey_topsmark = r.Next(6);
        jockey_topsmark = jockey_topsmark + 1;

        int jockey_topsmark2 = r.Next(12);
        jockey_topsmark2 = jockey_topsmark2 + 1;

       

        // D2 pads to two digits, e.g. 3 becomes "03", matching file names such as horse_menko_03.
        string menko = string.Format("{0:D2}", horse_menko);
        string shadowRoll = string.Format("{0:D2}", horse_shadowRoll);
        string vantage = string.Format("{0:D2}", horse_vantage);
        string number = string.Format("{0:D2}", horse_number);
        string body = string.Format("{0:D2}", horse_body);
        string helmet = string.Format("{0:D2}", jockey_helmet);
        string tops = string.Format("{0:D2}", jockey_tops);
        // D1 adds no padding, so the design number stays one digit, giving names like
        // jockey_topsmark_4_07.
        string topsMark = string.Format("{0:D1}", jockey_topsmark);
        string tm = string.Format("{0:D2}", jockey_topsmark2);


        // "as Texture" yields null when nothing loads or the asset is not a texture.
        Texture t1 = Resources.Load(DIRECTORY_HORSE + "body/Horse_body_"+body) as Texture;
        Texture t2 = Resources.Load(DIRECTORY_HORSE + "mark/horse_mark_00000") as Texture;
        Texture t3 = Resources.Load(DIRECTORY_HORSE + "menko/horse_menko_" + menko) as Texture;
        Texture t4 = Resources.Load(DIRECTORY_HORSE + "shadowRoll/Horse_ShadowRoll_" + shadowRoll) as Texture;
        Texture t5 = Resources.Load(DIRECTORY_HORSE + "vantage/horse_bandage_" + vantage) as Texture;
        Texture t6 = Resources.Load(DIRECTORY_HORSE + "zekken/horse_zekken_01") as Texture;
        Texture t7 = Resources.Load(DIRECTORY_HORSE + "number/horse_numberB_" + number) as Texture;
        Texture t8 = Resources.Load(DIRECTORY_JOCKEY + "jockey_helmet_" + helmet) as Texture;
        Texture t9 = Resources.Load(DIRECTORY_JOCKEY + "jockey_tops_" + tops) as Texture;
        Texture t10 = Resources.Load(DIRECTORY_JOCKEY + "jockey_topsmark_" + topsMark + "_" + tm) as Texture;

        // Both renderers are found by fixed child names inside each model's skeleton.
        Renderer parent = mod_horse.Find("HorseSkeleton2").Find("Reference").GetComponent<Renderer>();
        Renderer child = mod_jockey.Find("jockeySkeleton 2").Find("hips 2").GetComponent<Renderer>();

        // Slot map: 0 menko with shadow-roll decal, 1 bandage, 2 zekken with number decal, 3 body
        // with mark decal; Renderer.materials gives this renderer its own material instances, so
        // other horses are unaffected.
        parent.materials[1].SetTexture("_MainTex", t5);
        parent.materials[2].SetTexture("_MainTex", t6);
        parent.materials[2].SetTexture("_DecalTex", t7);
        parent.materials[3].SetTexture("_MainTex", t1);
        parent.materials[3].SetTexture("_DecalTex", t2);
        parent.materials[0].SetTexture("_MainTex", t3);
        parent.materials[0].SetTexture("_DecalTex", t4);

        // Jockey slots: 1 is the helmet, 2 is the tops with the tops-mark decal.
        child.materials[1].SetTexture("_MainTex", t8);
        child.materials[2].SetTexture("_DecalTex", t10);
        child.materials[2].SetTexture("_MainTex", t9);
    }

}
