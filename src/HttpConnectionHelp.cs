/*
 * Asks help/index for the help image URLs of one selection number. Once the reply arrives, it
 * exposes them as a list of strings.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
///     ヘルプ画像情報を取得する
/// </summary>
public class HttpConnectionHelp : HttpConnectionScriptBase
{
    private List<string> imageUrls;

    /// <summary>
    /// Null until reciveResultData has run. The getter hands out the stored list instance itself
    /// rather than a copy.
    /// </summary>
    public List<string> ImageUrls { get { return this.imageUrls; } }

    /// <summary>
    ///     初期化処理
    /// </summary>
    public bool initSendData(int i_helpImgSelectID)
    {
        // URLの生成
        setUrl(UtilityFunction.makeURL("game", "help/index"));

        // POST用パラメータの生成
        Hashtable inputData = new Hashtable();
        inputData.Add("help_image_url_select_number", i_helpImgSelectID);
        setFormData(inputData);

        return true;
    }

    /// <summary>
    ///     応答データの受け取り処理
    /// </summary>
    public override bool reciveResultData(Hashtable reciveData)
    {
        this.imageUrls = JsonUtility.getByHashTableToStringList(reciveData, "help_image_url");
        return true;
    }
}
