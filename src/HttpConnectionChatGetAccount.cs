/*
 * Request for chat/getAccount. It stores the user id, nickname and password from the reply as
 * strings (empty when missing) and wraps the reply's icon_data inside a new object under that same
 * key.
 */
using System.Collections;

public class HttpConnectionChatGetAccount : ConnectionBase
{
    public string UserId
    {
        get;
        private set;
    }

    public string Nickname
    {
        get;
        private set;
    }

    public string Password
    {
        get;
        private set;
    }
    
    public JSONObject IconData
    {
        get;
        private set;
    }

    public HttpConnectionChatGetAccount() : base()
    {
    }

    public override string getModuleUrl()
    {
        return "chat/getAccount";
    }

    public override bool reciveResultData(Hashtable i_reciveData)
    {
        UserId = JsonUtility.getByHashtableToString(i_reciveData, "user_id", string.Empty);
        Nickname = JsonUtility.getByHashtableToString(i_reciveData, "nickname", string.Empty);
        Password = JsonUtility.getByHashtableToString(i_reciveData, "password", string.Empty);
        // A new object is built on every reply, so IconData never shares its state with an earlier
        // one.
        IconData = new JSONObject(JSONObject.Type.OBJECT);
        IconData.SetField("icon_data", 
            JsonUtility.getByHashtableToJSONObject(i_reciveData,"icon_data"));
        return true;
    }
}
