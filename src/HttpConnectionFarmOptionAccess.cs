/*
 * Reads option settings from farm/optionread and keeps two integer codes behind read-only
 * properties, so only reciveResultData can change them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// オプション情報(アクセス情報)
/// </summary>
public class HttpConnectionFarmOptionAccess : HttpConnectionScriptBase
{
	/// <summary>
	/// Values for ZaltevikIdResultCode: -1 for maintenance, 0 for not entered, 1 for already
	/// entered. The property returns a plain int, so compare against these values through a cast.
	/// </summary>
	public enum ATEAMID_RESULT_CODE
	{
		Maintenance = -1,
		NotEntry = 0,
		AlreadyEntry = 1
	}

	/// <summary>
	/// IDレスポンスコード
	/// </summary>
	private int zaltevikIdResultCode;
	public int ZaltevikIdResultCode
	{
		get {return zaltevikIdResultCode;}
	}
	/// <summary>
	/// コメント表示フラグ(配合)
	/// </summary>
	private int displayBreedComment;
	public int DisplayBreedComment
	{
		get {return displayBreedComment;}
	}
		
	public HttpConnectionFarmOptionAccess() 
	{
	}
	
	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL( "game", "farm/optionread" ) );

		Hashtable dataTable = new Hashtable();
		dataTable.Add( "dummy", "0" );
		setFormData( dataTable );

		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{
		// The default passed to the helper is string.Empty, and int.Parse of an empty string
		// throws FormatException. If the default is returned, the parse fails and the second code
		// is not assigned.
		this.zaltevikIdResultCode = int.Parse(JsonUtility.getByHashtableToString(reciveData, "zaltevik_id_resultcode", string.Empty));
		this.displayBreedComment = int.Parse(JsonUtility.getByHashtableToString(reciveData, "display_breedcomment", string.Empty));

		return true;
	}
}
