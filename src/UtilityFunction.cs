/*
 * Static helpers used across the game, grouped by region: building server and resource URLs,
 * creating and searching GameObjects, converting asset paths and textures, logging, device
 * settings, race frame colours, week arithmetic, string and JSON conversion, and TripleDES
 * encryption of data exchanged with the server. The methods hold no state of their own beyond
 * constants. The URL and encryption helpers read ConnectionData's singleton each time they are
 * called, so they reflect whatever domain or hash key it holds at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// ゲーム全体で使う便利関数
/// </summary>
public static class UtilityFunction
{
	/// <summary>開発環境のサーバー(環境名を後ろに付ける)</summary>
	private const string DEVELOPMENT_DOMAIN = "game.example/";
	/// <summary>Resources フォルダ</summary>
	private const string RESOURCES_DIRECTORY = "Resources/";
	/// <summary>UIカメラ</summary>
	private const string UI_CAMERA_PATH = "Camera(2D)/Camera(GUI)";
	/// <summary>枠の色(1枠～8枠)</summary>
	private static readonly string[] HELMET_COLORS = { "white", "black", "red", "blue", "yellow", "green", "orange", "pink" };
	/// <summary>馬の年齢(週)と日付(週)の差. 日付は生まれ年の1月から、年齢は生まれた週から数える</summary>
	private const int AGE_TO_DATE_OFFSET = 8;

	#region URL
	/// <summary>
	/// サーバーのURLを作る
	/// </summary>
	/// <param name="i_apps">アプリ区分 ("game" / "web")</param>
	/// <param name="i_path">ページのパス</param>
	public static string makeURL(string i_apps, string i_path)
	{
		// 開発環境が指定されていればそちらにつなぐ
		string domain = (AppEnvSettings.EnvName != string.Empty)
			? DEVELOPMENT_DOMAIN + AppEnvSettings.EnvName
			: ConnectionData.getInstance().getBaseDomain();
		return "http://" + domain + "/" + i_apps + "/" + i_path;
	}

	/// <summary>
	/// リソースサーバーのURLを作る
	/// </summary>
	public static string getResourceUrl(string i_path)
	{
		string url = "http://" + ConnectionData.getInstance().getResourceBaseDomein();
		// An empty path returns the bare domain with no trailing slash.
		if (i_path != string.Empty)
		{
			url += "/" + i_path;
		}
		return url;
	}
	#endregion

	#region GameObject
	/// <summary>
	/// プレハブを親の下に作る
	/// </summary>
	/// <returns>作ったオブジェクト. 読み込めなければ null</returns>
	public static GameObject createPrefab(string i_path, GameObject i_parent, Vector3 i_position)
	{
		GameObject prefabObject = UnityEngine.Object.Instantiate(Resources.Load(i_path)) as GameObject;
		// The cast gives null when the loaded asset is not a GameObject; that case is logged and
		// returns null.
		if (prefabObject == null)
		{
			errorLog("createPrefab : not found " + i_path);
			return null;
		}
		if (i_parent != null)
		{
			// SetParent keeps the world transform, so the next two lines overwrite it to place the
			// object relative to the parent and make it take on the parent's scale.
			prefabObject.transform.SetParent(i_parent.transform);
		}
		prefabObject.transform.localPosition = i_position;
		prefabObject.transform.localScale = Vector3.one;
		return prefabObject;
	}

	/// <summary>
	/// 子オブジェクトをパス("A/B")で探す. 無ければ null
	/// </summary>
	public static GameObject findChildGameObject(Transform i_parent, string i_path)
	{
		if (i_parent == null)
		{
			return null;
		}
		// Find follows the slash-separated path step by step from this parent; it does not search
		// the whole hierarchy for a bare name.
		Transform child = i_parent.Find(i_path);
		return (child != null) ? child.gameObject : null;
	}

	public static GameObject findChildGameObject(GameObject i_parent, string i_path)
	{
		return (i_parent != null) ? findChildGameObject(i_parent.transform, i_path) : null;
	}

	/// <summary>
	/// 子オブジェクトをパスで探し、そのコンポーネントを返す. 無ければ null
	/// </summary>
	public static T findChildComponent<T>(Transform i_parent, string i_path) where T : Component
	{
		GameObject child = findChildGameObject(i_parent, i_path);
		return (child != null) ? child.GetComponent<T>() : null;
	}

	/// <summary>
	/// 自分から親へ辿って最初に見つかったコンポーネントを返す. 無ければ null
	/// </summary>
	public static T findInParents<T>(Transform i_transform) where T : Component
	{
		// The walk starts at the transform itself, so a component on the object wins over one on
		// any parent.
		for (Transform current = i_transform; current != null; current = current.parent)
		{
			T component = current.GetComponent<T>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	/// <summary>
	/// 自分と子孫のコンポーネントをすべて集める
	/// </summary>
	/// <param name="i_root">探す起点</param>
	/// <param name="i_includeInactive">非アクティブなオブジェクトも含めるか</param>
	public static List<T> findInChildren<T>(this GameObject i_root, bool i_includeInactive = false) where T : Component
	{
		List<T> result = new List<T>();
		if (i_root != null)
		{
			collectInChildren(i_root.transform, i_includeInactive, result);
		}
		return result;
	}

	private static void collectInChildren<T>(Transform i_transform, bool i_includeInactive, List<T> o_result) where T : Component
	{
		// Returning here skips the whole subtree of an inactive object, and an inactive root gives
		// an empty list.
		if (!i_includeInactive && !i_transform.gameObject.activeSelf)
		{
			return;
		}
		// Components are gathered depth first: a parent's components come before those of its
		// children, and children follow their sibling order.
		o_result.AddRange(i_transform.gameObject.GetComponents<T>());
		for (int i = 0; i < i_transform.childCount; i++)
		{
			collectInChildren(i_transform.GetChild(i), i_includeInactive, o_result);
		}
	}

	/// <summary>
	/// 直下の子オブジェクト(孫は含まない)
	/// </summary>
	public static List<GameObject> getChildrenWithoutGrandchild(GameObject i_parent)
	{
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < i_parent.transform.childCount; i++)
		{
			children.Add(i_parent.transform.GetChild(i).gameObject);
		}
		return children;
	}

	/// <summary>
	/// 親から順にルートまでの先祖
	/// </summary>
	public static List<GameObject> getParents(GameObject i_object)
	{
		List<GameObject> parents = new List<GameObject>();
		// The walk starts at the parent, so the object itself is not in the list, and the nearest
		// parent comes first.
		for (Transform current = i_object.transform.parent; current != null; current = current.parent)
		{
			parents.Add(current.gameObject);
		}
		return parents;
	}

	/// <summary>
	/// 自分と子孫すべての描画レイヤーを設定する
	/// </summary>
	public static void setlayer(GameObject i_object, int i_layer)
	{
		i_object.layer = i_layer;
		for (int i = 0; i < i_object.transform.childCount; i++)
		{
			// The recursion reaches every descendant, active or not.
			setlayer(i_object.transform.GetChild(i).gameObject, i_layer);
		}
	}

	/// <summary>
	/// UIカメラに写る範囲から完全に外れているか
	/// </summary>
	/// <param name="i_transform">対象</param>
	/// <param name="i_size">対象の大きさ(ローカル座標)</param>
	/// <param name="i_pivotOffset">左上の角の位置を大きさに対する割合で. (-0.5, 0) なら横は中央、縦は上端が原点</param>
	public static bool IsScreenOutRectUICamera(Transform i_transform, Vector2 i_size, Vector2 i_pivotOffset)
	{
		GameObject cameraObject = GameObject.Find(UI_CAMERA_PATH);
		if (cameraObject == null)
		{
			// Without the UI camera the rect is treated as on screen.
			return false;
		}
		Camera uiCamera = cameraObject.GetComponent<Camera>();

		// Worked example: size (100, 50) with pivot offset (-0.5, 0) gives left -50 and top 0, so
		// the corners are (-50, 0) and (50, -50) in local space.
		float left = i_pivotOffset.x * i_size.x;
		float top = -i_pivotOffset.y * i_size.y;
		Vector3 topLeft = uiCamera.WorldToViewportPoint(i_transform.TransformPoint(new Vector3(left, top, 0f)));
		Vector3 bottomRight = uiCamera.WorldToViewportPoint(i_transform.TransformPoint(new Vector3(left + i_size.x, top - i_size.y, 0f)));

		// Min and max are taken because a rotated or flipped transform can swap which corner lands
		// on which side.
		float minX = Mathf.Min(topLeft.x, bottomRight.x);
		float maxX = Mathf.Max(topLeft.x, bottomRight.x);
		float minY = Mathf.Min(topLeft.y, bottomRight.y);
		float maxY = Mathf.Max(topLeft.y, bottomRight.y);
		// Only a rect lying wholly beyond one edge of the 0 to 1 viewport counts as out; a partly
		// visible rect returns false.
		return (maxX < 0f || minX > 1f || maxY < 0f || minY > 1f);
	}
	#endregion

	#region Asset
	/// <summary>
	/// アセットバンドル内で名前に指定の文字列を含む最初のアセット名. 無ければ空文字
	/// </summary>
	public static string FindAssetName(AssetBundle i_assetBundle, string i_keyword, bool i_ignoreCase = false)
	{
		StringComparison comparison = i_ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
		foreach (string assetName in i_assetBundle.GetAllAssetNames())
		{
			// Returns the first match in the order the bundle lists its names.
			if (assetName.IndexOf(i_keyword, comparison) >= 0)
			{
				return assetName;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// プロジェクト内のパス("Assets/.../Resources/xxx.prefab")を Resources.Load のパスにする
	/// </summary>
	/// <param name="i_absolutePath">プロジェクト内のパス</param>
	/// <param name="i_baseDirectory">さらに先頭から取り除くフォルダ (例 "prefabs/layers/")</param>
	public static string ConvertAbsoluteToResourcesPath(string i_absolutePath, string i_baseDirectory = "")
	{
		// Worked example: "Assets\Game\Resources\prefabs\layers\Top.prefab" with base
		// "prefabs/layers/" becomes "prefabs/layers/Top.prefab", then "prefabs/layers/Top", then
		// "Top".
		string path = i_absolutePath.Replace('\\', '/');

		int resourcesIndex = path.IndexOf(RESOURCES_DIRECTORY);
		if (resourcesIndex >= 0)
		{
			path = path.Substring(resourcesIndex + RESOURCES_DIRECTORY.Length);
		}

		// 拡張子を外す
		int extensionIndex = path.LastIndexOf('.');
		// Comparing with the last slash strips only a dot in the file name, so "a.v2/file" keeps
		// its text; with no dot, -1 is never greater than the slash index and nothing is cut.
		if (extensionIndex > path.LastIndexOf('/'))
		{
			path = path.Substring(0, extensionIndex);
		}

		if (i_baseDirectory != string.Empty && path.StartsWith(i_baseDirectory))
		{
			path = path.Substring(i_baseDirectory.Length);
		}
		return path;
	}

	/// <summary>
	/// RenderTexture の内容を読み出して Texture2D にする
	/// </summary>
	public static Texture2D ConvertRenderTextureToTexture2d(RenderTexture i_renderTexture)
	{
		RenderTexture old = RenderTexture.active;
		// ReadPixels reads from the active render texture, so it is swapped in here and the
		// previous one restored afterwards to leave other rendering unaffected.
		RenderTexture.active = i_renderTexture;

		Texture2D texture = new Texture2D(i_renderTexture.width, i_renderTexture.height, TextureFormat.RGBA32, false);
		texture.ReadPixels(new Rect(0, 0, i_renderTexture.width, i_renderTexture.height), 0, 0);
		// Apply uploads the read pixels to the GPU; the caller owns the returned texture.
		texture.Apply();

		RenderTexture.active = old;
		return texture;
	}

	/// <summary>
	/// クラス名からインスタンスを作る. 作れなければ null
	/// </summary>
	public static T CreateInstanceByClassName<T>(string i_className) where T : class
	{
		// Type.GetType with a plain name looks in the calling assembly and mscorlib, so the name
		// must include its namespace.
		Type type = Type.GetType(i_className);
		if (type == null)
		{
			errorLog("CreateInstanceByClassName : not found class " + i_className);
			return null;
		}
		// The result is also null when the created object is not a T.
		return Activator.CreateInstance(type) as T;
	}
	#endregion

	#region Log
	public static void debugLog(string i_message)
	{
		Debug.Log(i_message);
	}

	public static void errorLog(string i_message)
	{
		Debug.LogError(i_message);
	}

	public static void systemLog(string i_message)
	{
		Debug.Log(i_message);
	}
	#endregion

	#region Device
	/// <summary>
	/// Androidの戻るボタンが押されたか
	/// </summary>
	public static bool WhetherPushedAndroidBackbutton()
	{
		// Unity reports the Android back key as Escape; GetKeyUp is true only in the frame the key
		// is released.
		return Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape);
	}

	/// <summary>
	/// 画面をスリープさせない
	/// </summary>
	public static void setSleepNever()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// スリープを端末の設定に戻す
	/// </summary>
	public static void setSleepDefault()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	/// <summary>
	/// 描画品質を変える (Define.QUALITY_xxx)
	/// </summary>
	public static void changeQuality(int i_qualityLevel)
	{
		QualitySettings.SetQualityLevel(i_qualityLevel);
	}

	/// <summary>
	/// Facebook SDK が使えるか (Android のみ)
	/// </summary>
	public static bool isSupportFacebookSDK()
	{
		return Application.platform == RuntimePlatform.Android;
	}
	#endregion

	#region Race
	/// <summary>
	/// 馬番の枠の色
	/// 8頭以下は馬番がそのまま枠番。それより多い時は後ろの枠から順に一頭ずつ多く入る。
	/// </summary>
	/// <param name="i_number">馬番(1～)</param>
	/// <param name="i_horseCount">出走頭数</param>
	public static string getHelmetColor(int i_number, int i_horseCount)
	{
		int frameCount = HELMET_COLORS.Length;
		// Worked example with 10 horses: baseCount is 1 and moreFrames is 2, so frames 1 to 6 get
		// one horse and frames 7 and 8 two each.
		int baseCount = Math.Max(i_horseCount / frameCount, 1);
		int moreFrames = (i_horseCount > frameCount) ? (i_horseCount % frameCount) : 0;

		int lastNumber = 0;
		for (int frame = 0; frame < frameCount; frame++)
		{
			// For 10 horses lastNumber runs 1, 2, 3, 4, 5, 6, 8, 10, so horse 7 gets "orange" and
			// horse 10 "pink"; with 8 or fewer horses, horse n gets frame n.
			lastNumber += (frame >= frameCount - moreFrames) ? baseCount + 1 : baseCount;
			if (i_number <= lastNumber)
			{
				return HELMET_COLORS[frame];
			}
		}
		// A number above every frame's last number falls into the last frame.
		return HELMET_COLORS[frameCount - 1];
	}
	#endregion

	#region Date
	/// <summary>
	/// 日付(週)を馬の年齢(週)にする
	/// </summary>
	public static int getDateToAge(int i_date)
	{
		// Worked example: date week 20 gives age week 12, and getAgeToDate turns 12 back into 20.
		return i_date - AGE_TO_DATE_OFFSET;
	}

	/// <summary>
	/// 馬の年齢(週)を日付(週)にする
	/// </summary>
	public static int getAgeToDate(int i_age)
	{
		return i_age + AGE_TO_DATE_OFFSET;
	}

	/// <summary>
	/// 1970/1/1 からの経過ミリ秒
	/// </summary>
	public static long CurrentTimeMillis()
	{
		// Milliseconds since the Unix epoch, taken in UTC.
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	/// <summary>
	/// 秒を "時:分:秒" の文字列にする
	/// </summary>
	public static string ConvertSecToTimeFormat(float i_seconds)
	{
		// Negative input clamps to 0 and fractions are floored; hours do not wrap, so 90061
		// seconds gives "25:01:01".
		int seconds = Mathf.Max(Mathf.FloorToInt(i_seconds), 0);
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
	}
	#endregion

	#region String
	public static string BuildStringAsFormat(string i_format, params object[] i_args)
	{
		return new StringBuilder().AppendFormat(i_format, i_args).ToString();
	}

	/// <summary>
	/// 文字列(UTF-8)を Base64 にする
	/// </summary>
	public static string StringConvertBase64Encode(string i_string)
	{
		// Text is encoded as UTF-8 before Base64, so a non-ASCII character takes several bytes.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(i_string));
	}

	/// <summary>
	/// JSON のオブジェクトを Hashtable にする.
	/// 文字列・数値・真偽値は文字列、null は null、オブジェクトと配列は JSONObject のまま入れる.
	/// </summary>
	public static Hashtable jsonStringToHashtable(string i_json)
	{
		Hashtable table = new Hashtable();
		JSONObject json = new JSONObject(i_json);
		// Input that does not parse as a JSON object, such as an array, gives an empty table.
		if (json.type != JSONObject.Type.OBJECT)
		{
			return table;
		}
		// keys and list run in parallel; a repeated key keeps the last value.
		for (int i = 0; i < json.list.Count; i++)
		{
			JSONObject value = json.list[i];
			switch (value.type)
			{
				case JSONObject.Type.STRING:
					table[json.keys[i]] = value.str;
					break;
				case JSONObject.Type.NUMBER:
				case JSONObject.Type.BOOL:
					table[json.keys[i]] = value.ToString();
					break;
				case JSONObject.Type.NULL:
					table[json.keys[i]] = null;
					break;
				default:
					table[json.keys[i]] = value;
					break;
			}
		}
		return table;
	}
	#endregion

	#region Encrypt
	/// <summary>
	/// サーバーとやり取りするデータを暗号化する (TripleDES, キーはセッション開始時に受け取ったハッシュキー)
	/// </summary>
	/// <returns>暗号化したデータ(Base64)</returns>
	public static string tdesEncrypt(string i_plainText)
	{
		// A new cipher is built on each call from the current hash key, so a changed key applies
		// from the next call.
		using (TripleDES tdes = createTripleDES())
		using (ICryptoTransform encryptor = tdes.CreateEncryptor())
		{
			byte[] plain = Encoding.UTF8.GetBytes(i_plainText);
			// PKCS7 padding rounds the data up to whole 8-byte blocks: 5 bytes of text become 8
			// bytes, or 12 Base64 characters.
			return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
		}
	}

	/// <summary>
	/// サーバーから受け取った暗号化データ(Base64)を復号する
	/// </summary>
	public static string tdesDecrypt(string i_encryptedText)
	{
		using (TripleDES tdes = createTripleDES())
		using (ICryptoTransform decryptor = tdes.CreateDecryptor())
		{
			// Invalid Base64 throws FormatException, and data with wrong padding throws
			// CryptographicException.
			byte[] encrypted = Convert.FromBase64String(i_encryptedText);
			return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length));
		}
	}

	/// <summary>
	/// ハッシュキーの先頭24バイトを鍵にする. ECB モードなので IV は使わない
	/// </summary>
	private static TripleDES createTripleDES()
	{
		byte[] key = new byte[24];
		byte[] hashKey = Encoding.UTF8.GetBytes(ConnectionData.getInstance().getHashKey());
		// At most 24 bytes are copied, so a longer hash key is cut to its first 24 bytes.
		Array.Copy(hashKey, key, Math.Min(hashKey.Length, key.Length));

		TripleDES tdes = TripleDES.Create();
		// ECB encrypts each 8-byte block on its own; the server side must use the same mode,
		// padding and key.
		tdes.Mode = CipherMode.ECB;
		tdes.Padding = PaddingMode.PKCS7;
		tdes.Key = key;
		return tdes;
	}
	#endregion
}
