using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's own NGUI widgets: the typewriter, a button's click and the aligner. One frame is 1/30 s.
public class UiWidgetTests : EngineTest
{
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// LayerRoulette's and LayerClubTopNotJoin's comments: each is typed at 30 characters a second, the next
	// follows 2 s after the last finished, and the window tells its layer once the last one is shown.
	[Fact]
	public void FaceCommentWindowTypesItsCommentsAndTellsWhenDone()
	{
		GameObject root = new GameObject("FaceCommentWindow");
		root.SetActive(false);
		UILayoutFaceCommentWindow window = root.AddComponent<UILayoutFaceCommentWindow>();
		NGUILabelTypewriter typewriter = Child(root, "Comment").AddComponent<NGUILabelTypewriter>();
		Set(window, "commentTypewriter", typewriter);
		root.SetActive(true);
		int finished = 0;
		window.OnFinishedCommentEvent += () => finished++;

		window.SetComment(new[] { "ab", "cd" });
		PlayerLoop.RunFrames(2);
		Assert.Equal("ab", typewriter.GetComponent<UILabel>().text);
		PlayerLoop.RunFrames(61);
		Assert.Equal(0, finished);
		PlayerLoop.RunFrame();
		Assert.Equal("cd", typewriter.GetComponent<UILabel>().text);
		Assert.Equal(1, finished);
		PlayerLoop.RunFrames(90);
		Assert.Equal(1, finished);
	}

	// A colour code is shown whole with the character after it, and the callback comes with the last character.
	[Fact]
	public void TypewriterNeverCutsAColourCode()
	{
		NGUILabelTypewriter typewriter = new GameObject("Text").AddComponent<NGUILabelTypewriter>();
		int finished = 0;
		typewriter.SetText("ab[ff0000]cd[-]ef", () => finished++);

		List<string> shown = new List<string>();
		for (int i = 0; i < 6; i++)
		{
			Assert.False(typewriter.IsCompleteDisplayText);
			PlayerLoop.RunFrame();
			shown.Add(typewriter.GetComponent<UILabel>().text);
		}
		Assert.Equal(new[] { "a", "ab", "ab[ff0000]c", "ab[ff0000]cd", "ab[ff0000]cd[-]e", "ab[ff0000]cd[-]ef" }, shown);
		Assert.True(typewriter.IsCompleteDisplayText);
		Assert.Equal(1, finished);
	}

	// NGUI's OnClick on a stamp of a FramePackageLine reaches the line's selection handler with that stamp;
	// the empty slots that pad the line to four answer no click.
	[Fact]
	public void ClickOnAStampReachesTheSelectionHandler()
	{
		// The first scene's SoundManager for the click's sound; no frame runs, so no scene is pushed.
		Player.LoadFirstScene("sceneTitle");

		GameObject lineObject = new GameObject("FramePackageLine");
		lineObject.SetActive(false);
		FramePackageLine line = lineObject.AddComponent<FramePackageLine>();
		GameObject template = Child(lineObject, "Stamp");
		template.AddComponent<UIButtonAction>();
		GameObject image = Child(template, "Image");
		image.AddComponent<UITexture>();
		image.AddComponent<UISprite>();
		image.transform.localScale = new Vector3(50f, 50f, 1f);
		Transform alignRoot = Child(lineObject, "Stamps").transform;
		Set(line, "originStampObject", template);
		Set(line, "alignRoot", alignRoot);
		lineObject.SetActive(true);
		StampObject stamp = (StampObject)ScriptableObject.CreateInstance(typeof(StampObject));
		Set(stamp, "texture", new Texture2D(2, 2));
		Set(stamp, "textureFileExtension", ".png");
		List<(string, GameObject)> selected = new List<(string, GameObject)>();
		line.OnSelectedStampEvent += (mediaId, target) => selected.Add((mediaId, target));

		line.Apply(new List<StampObject> { stamp });
		Assert.Equal(4, alignRoot.childCount);
		GameObject first = alignRoot.GetChild(0).gameObject;
		first.SendMessage("OnClick");
		alignRoot.GetChild(1).gameObject.SendMessage("OnClick");

		Assert.Equal(new[] { (stamp.Guid + ".png", first) }, selected);
	}

	// BreedingChild's page counter: the marks are centred on the counter, one every mark width + 5.
	[Fact]
	public void PageCounterCentresItsMarks()
	{
		GameObject counterObject = new GameObject("PageCounter");
		counterObject.SetActive(false);
		UIPageCounter counter = counterObject.AddComponent<UIPageCounter>();
		GameObject mark = new GameObject("Mark");
		GameObject background = Child(mark, "Background");
		background.AddComponent<UISprite>();
		background.transform.localScale = new Vector3(20f, 20f, 1f);
		Set(counter, "markObjectOrigin", mark);
		counterObject.SetActive(true);

		counter.CreatePageCounter(3);

		Transform t = counterObject.transform;
		Assert.Equal(3, t.childCount);
		Assert.Equal(new Vector3(-25f, 0f, 0f), t.GetChild(0).localPosition);
		Assert.Equal(new Vector3(0f, 0f, 0f), t.GetChild(1).localPosition);
		Assert.Equal(new Vector3(25f, 0f, 0f), t.GetChild(2).localPosition);
	}

	// A scroll list's item of the given size: a UIScrollItem over one sprite scaled to it.
	static GameObject ScrollItem(float width, float height)
	{
		GameObject item = new GameObject("Item");
		Child(item, "Sprite").AddComponent<UISprite>().transform.localScale = new Vector3(width, height, 1f);
		item.AddComponent<UIScrollItem>();
		return item;
	}

	static UIScrollItemView ScrollList(UIScrollItemView.ItemAlignType align, float viewArea)
	{
		GameObject list = new GameObject("ScrollList");
		list.SetActive(false);
		UIScrollItemView view = list.AddComponent<UIScrollItemView>();
		Set(view, "itemAlign", align);
		list.SetActive(true);
		view.ViewAreaHeight = viewArea;
		return view;
	}

	// The town partners' horizontal lists: items in a row from x 0 under a clip that covers them and the
	// scrollable extra before them; a wider item pushes the next ones along the row, and a removal with
	// replace moves the ones after it back by its width.
	[Fact]
	public void HorizontalItemViewKeepsItsRowUnderTheClip()
	{
		UIScrollItemView view = ScrollList(UIScrollItemView.ItemAlignType.Horizon, 250f);
		GameObject[] items = { ScrollItem(100f, 20f), ScrollItem(100f, 20f), ScrollItem(100f, 20f) };
		foreach (GameObject item in items)
		{
			view.AddItem(item);
		}
		Assert.Equal(new Vector4(125f, 0f, 350f, 0f), view.GetComponent<UIPanel>().clipRange);

		items[0].transform.GetChild(0).localScale = new Vector3(150f, 20f, 1f);
		view.ResizeItem(items[0]);
		Assert.Equal(new[] { 0f, 150f, 250f }, System.Array.ConvertAll(items, x => x.transform.localPosition.x));
		Assert.Equal(0f, items[2].transform.localPosition.y);

		view.RemoveItem(items[1], false, true, true);
		Assert.Equal(150f, items[2].transform.localPosition.x);
	}

	// A vertical list: a new margin widens the scrollable part at once, and the only item's new height
	// places the next item below it.
	[Fact]
	public void VerticalItemViewFollowsItsMarginAndAResizedItem()
	{
		UIScrollItemView view = ScrollList(UIScrollItemView.ItemAlignType.Vertical, 100f);
		GameObject first = ScrollItem(50f, 80f);
		view.AddItem(first);
		view.ScrollFeasibleMargin = 50f;
		Assert.Equal(110f, view.GetComponent<UIPanel>().clipRange.w);

		first.transform.GetChild(0).localScale = new Vector3(50f, 120f, 1f);
		view.ResizeItem(first);
		GameObject second = ScrollItem(50f, 80f);
		view.AddItem(second);
		Assert.Equal(-120f, second.transform.localPosition.y);
	}
}
