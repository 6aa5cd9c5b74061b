/*
 * Back button: sends phase 0 to the LayerRaceInformation on layerGo, plays the close sound,
 * destroys the WebViewObject, pops the scene and disables the scene manager.
 */
using UnityEngine;
public class newspaperBackButton : MonoBehaviour {

	public GameObject layerGo;

	// Use this for initialization
	void Start () {


	}

	// Update is called once per frame
	void Update () {


	}

    public void pushButtonBack()
    {
        string str = "{\"phase\":" + 0 + "}";
        layerGo.GetComponent<LayerRaceInformation>().pushButton(str);

        SoundManager.playSe(SoundManager.SE.CLOSE);


        Destroy(GameObject.Find("WebViewObject"));
        SingletonMonoBehaviour<SceneManager>.Instance.pop();
        SingletonMonoBehaviour<SceneManager>.Instance.enable(false);
    }

}
