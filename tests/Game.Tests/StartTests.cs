using UnityEngine;
using Xunit;

public class StartTests : EngineTest
{
	// The start: the title scene is pushed, LayerTitle runs, and its first connection, with no game
	// server to answer, ends in LayerConnection's error dialog.
	[Fact]
	public void TitleSceneReachesTheConnectionErrorDialog()
	{
		Player.LoadFirstScene("sceneTitle");

		Assert.True(RunUntil(() => GameObject.Find("layerConnection(Clone)/CommonDialog(Clone)") != null));
		Assert.Equal(new[] { "sceneTitle(Clone)" }, SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames);
		Assert.NotNull(Object.FindObjectOfType(typeof(LayerTitle)));
		GameObject dialog = GameObject.Find("layerConnection(Clone)/CommonDialog(Clone)");
		Assert.StartsWith("通信に失敗しました", dialog.transform.Find("Panel/Label").GetComponent<UILabel>().text);
	}
}
