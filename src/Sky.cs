/*
 * Builds the sky object from a prefab and applies a weather look. It picks a texture by weather or
 * night, adds an optional CameraFilter type for cloudy or rainy weather, and puts a Rain component
 * on the 3D camera when it is rainy. CreateSky is the entry point and applies the weather once,
 * and destroying the Sky removes the Rain it added.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 驟秘待ユ斤ョ匯、ャ夬貧匯徃冲冉庁勸勅。
/// </summary>
public class Sky : MonoBehaviour {

	private const string WETHER_TEXTURE_DIRECTORY = "textures/effects/";

	/// <summary>
	/// 驟秘待ユヨェる
	/// </summary>
	public enum Wether
	{
		Sunny,
		Cloudy,
		Rainy,
		Night,
	}



	/// <summary>
	/// 紹彜忽開箭。
	/// </summary>
	public static Sky CreateSky(Transform i_parent , Wether i_weather, bool i_isNight = false)
	{
		var _gameObject = Instantiate(Resources.Load("prefabs/race/courses/sky")) as GameObject;
		_gameObject.name = "Sky";
		_gameObject.transform.SetParent( i_parent);
		// AddComponent runs Awake at once on an active object, so skyMeshRenderer is set before
		// ChangeWeather uses it.
		var _sky = _gameObject.AddComponent<Sky>();
		_sky.ChangeWeather(i_weather , i_isNight);
		return _sky;
	}



	/// <summary>
	/// ユヤ基厚璌。
	/// </summary>
	#region field
	private MeshRenderer skyMeshRenderer;
	private Rain rain;
	#endregion

	/// <summary>
	/// Rainy reuses the cloudy texture; the filter and the rain are what set it apart.
	/// </summary>
	private Dictionary<Wether, string> wetherTextureTable = new Dictionary<Wether, string>(){
		{Wether.Sunny,	"SkySunny"},
		{Wether.Cloudy, "SkyCloudy"},
		{Wether.Rainy,	"SkyCloudy"},
		{Wether.Night,	"SkyNight"}
	};

	/// <summary>
	/// Sunny and Night have no entry, so they get no CameraFilter.
	/// </summary>
	private Dictionary<Wether, int> wetherCameraFilterTable = new Dictionary<Wether, int>(){
		{Wether.Cloudy	, 1},
		{Wether.Rainy	, 2}
	};



	#region public unityMethod
	/// <summary>
	/// イ戻炎。
	/// </summary>
	void Awake ()
	{
		//mmイ戻。
		skyMeshRenderer = GetComponent<MeshRenderer>();
	}

	void OnDestroy()
	{
		// rain is set only when ChangeWeather added a Rain to the camera. It stays null when the
		// weather was not Rainy or the camera already had a Rain.
		Destroy(rain);
	}
	#endregion

	#region private method
	/// <summary>
	/// ユ秘。
	/// </summary>
	private void ChangeWeather(Wether i_wether , bool i_isNight)
	{
		//冬の斤ユ斤ョ匯、ャ監賞殆泌寂
		string _textureName = string.Empty;
		// Night overrides only this texture key. The filter and rain below still follow i_wether,
		// so Rainy at night gets the night texture with filter 2 and rain.
		if(!wetherTextureTable.TryGetValue(i_isNight ? Wether.Night : i_wether , out _textureName)) return;

		//mn、ャ夥。
		var _texture = Resources.Load(WETHER_TEXTURE_DIRECTORY + _textureName) as Texture;
		// A missing texture returns before any filter or rain is added.
		if(_texture == null) return ;

		//mmユ我。
		skyMeshRenderer.material.SetTexture("_MainTex" , _texture);

		//ぷ、謄繁斤宴宀徃斤ネ謝悶強、ヌ繁。
		int _cameraFilterType = 0;
		CameraFilter _cameraFilter;
		// For example, Cloudy adds a CameraFilter with type 1 on the sky object itself.
		if(wetherCameraFilterTable.TryGetValue(i_wether , out _cameraFilterType))
		{
			_cameraFilter = gameObject.AddComponent<CameraFilter>();
			_cameraFilter.type = _cameraFilterType;
		}


		//恅廾秘ぷ、謄贋廣。
		GameObject _targetCamera = GameObject.FindGameObjectWithTag("Camera(3D)");

		//_ユ徃週強アタチ。
		if(i_wether == Wether.Rainy && _targetCamera.GetComponent<Rain>() == null)
			rain = _targetCamera.AddComponent<Rain>();
		
	}
	#endregion
}
