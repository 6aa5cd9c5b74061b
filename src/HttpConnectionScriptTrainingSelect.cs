/*
 * Requests training-selection data for one horse from training/trainingSelect. It exposes the held
 * and spent action points and a JSON of parameter multipliers through read-only properties.
 * Integers are read through JsonUtility.getByHashtableToStringWithParseInteger rather than direct
 * casts, with 0 passed for held points and 1 for spent points.
 */
using System;
using System.Collections;
using UnityEngine;

public class HttpConnectionScriptTrainingSelect : HttpConnectionScriptBase
{
	/// <summary>
	/// 所持AP
	/// </summary>
	private Int32 actionPoints;

	/// <summary>
	/// 消費AP
	/// </summary>
	private Int32 usePoints;
	
	/// <summary>
	/// Kept as the param_multiple JSONObject itself rather than unpacked into fields.
	/// </summary>
	private JSONObject paramMultipleJson;

	///////////////////////////////////////
	// Getter/Setter
	///////////////////////////////////////
	public Int32 ActionPoints {
		get {
			return actionPoints;
		}
	}

	public Int32 UsePoints {
		get {
			return this.usePoints;
		}
	}

	public JSONObject ParamMultipleJson {
		get {
			return this.paramMultipleJson;
		}
	}


	//#####################################################
	// 関数
	//#####################################################
	public bool initSendData (int i_selectedHorseId)
	{
		
		setUrl (UtilityFunction.makeURL ("game", "training/trainingSelect"));
		
		Hashtable sendForm = new Hashtable ();
		sendForm.Add ("horse_id", i_selectedHorseId);
		this.setFormData (sendForm);
		
		return true;
	}
	
	

	public override bool reciveResultData (Hashtable reciveData)
	{
		
		// 所持AP
		this.actionPoints = JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "action_points", 0);
		// 消費AP
		this.usePoints = JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "use_points", 1);

		// パラメータ補正値JSON
		this.paramMultipleJson = JsonUtility.getByHashtableToJSONObject(reciveData, "param_multiple");

		return true;
	}
}
