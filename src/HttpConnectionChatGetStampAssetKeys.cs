/*
 * Request for chat/getStampAssetKeys that stores the reply's asset_keys as a list of strings,
 * replacing AssetKeys on each reply.
 */
using System.Collections;
using System.Collections.Generic;

public class HttpConnectionChatGetStampAssetKeys : ConnectionBase
{
    public List<string> AssetKeys 
    {
        get;
        private set;
    }

    public HttpConnectionChatGetStampAssetKeys() : base()
    {
    }
    
    public override string getModuleUrl()
    {
        return "chat/getStampAssetKeys";
    }

    public override bool reciveResultData(Hashtable i_reciveData)
    {
        AssetKeys = 
            JsonUtility.getByHashTableToStringList(i_reciveData, "asset_keys");
        return true;    
    }
}
