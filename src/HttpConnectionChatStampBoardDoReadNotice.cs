/// <summary>
/// Request for chat/doReadStampBoardNotice that sends the call and returns true without reading
/// anything from the reply.
/// </summary>
public class HttpConnectionChatStampBoardDoReadNotice : ConnectionBase
{
    public HttpConnectionChatStampBoardDoReadNotice() : base()
    {
    }

    public override string getModuleUrl()
    {
        return "chat/doReadStampBoardNotice";
    }

    public override bool reciveResultData(System.Collections.Hashtable i_receiveData)
    {
        return true;
    }
}
