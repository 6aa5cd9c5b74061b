using System.Linq;
using UnityEngine;
using Xunit;

// Taps from the touch screen stand-in, on the owner-name screen (no server needed until the name is sent)
// and on the web view.
public class TapTests : EngineTest
{
	// A tap on the comment window reaches Comment.push, which Comment.setFunctionButton wires in code:
	// the secretary's next line shows.
	[Fact]
	public void TapReachesAButtonWiredByCode()
	{
		Player.LoadFirstScene("sceneSetting");
		Taps.Add("CommonComment(Clone)/Panel/windowButton");

		Assert.True(RunUntil(() => Text("CommonComment(Clone)/Panel/Label") == "スタッフ一同オーナーを心待ちにしておりました♪"));
	}

	// The typed name goes into the input's label, and the Next button, which only the asset wires to
	// LayerSettingFarmName.pushButtonNext, sends it to the server.
	[Fact]
	public void TypedTextAndAButtonWiredByTheAssetSendTheName()
	{
		using (LocalServer server = new LocalServer(path => "{\"connection_result\":\"4\",\"connection_message\":\"\"}"))
		{
			Player.LoadFirstScene("sceneSetting");
			Taps.Add("Input(FarmName)=ABC");
			Taps.Add("layerSettingFarmName(Clone) pushButtonNext");

			Assert.True(RunUntil(() => server.Requests.Any(r => r.Contains("make/permitname"))));
			Assert.Equal("ABC", Text("Input(FarmName)/Label"));
			Assert.Equal("ABC", ((SceneSetting)Object.FindObjectOfType(typeof(SceneSetting))).FarmName);
		}
	}

	// The web view loads its page from the server (as webView.Launch names it); a message the page sends
	// names the game object and the function, and reaches it: the header's title changes.
	[Fact]
	public void PageMessageReachesItsGameObject()
	{
		using (LocalServer server = new LocalServer(path => "<html></html>"))
		{
			DataManager.Instance.webView.apps = "web";
			DataManager.Instance.webView.page = "info_title/index";
			Player.LoadFirstScene("sceneWebView");
			Taps.Add("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"setTitle\",\"__VALUES__\":{\"title\":\"Hello\"}}");

			Assert.True(RunUntil(() => Text("headerObject/Title/Label") == "Hello"));
			Assert.True(RunUntil(() => server.Requests.Any(r => r.StartsWith("/web/info_title/index"))));
		}
	}
}
