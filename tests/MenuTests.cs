/*
 * Exercises menu-side behaviour: loading and caching avatars, stacked pop-ups, the sliding
 * heads-up level panel, signing in again after a long pause, the single set of network managers,
 * and several small UI components. The UI components are built by hand inside Host.Build, with
 * their private fields set by name through Host.Set, and then checked after calls or after running
 * time.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void AvatarsAreNoAvatarSignedOutAndLoadedOnceAndCachedSignedIn()
	{
		Texture mine = null, other = null;
		AvatarsLoader.Instance.GetMyAvatar(texture => mine = texture);
		AvatarsLoader.Instance.GetAvatar("7", texture => other = texture);
		// While signed out, both kinds of request answer immediately with the "noAvatar" texture.
		Assert.Equal("noAvatar", mine.name);
		Assert.Equal("noAvatar", other.name);

		FB.IsLoggedIn = true;
		Texture first = null, second = null, third = null;
		AvatarsLoader.Instance.GetAvatar("7", texture => first = texture);
		AvatarsLoader.Instance.GetAvatar("7", texture => second = texture);
		// Once signed in, loading is asynchronous, so the callback has not run yet. Both requests
		// for ID "7" receive the same texture, which means one load served both.
		Assert.Null(first);
		Assert.True(Scenes.RunUntil(() => first != null));
		Assert.Same(first, second);
		Assert.NotEmpty(first.data);
		AvatarsLoader.Instance.GetAvatar("7", texture => third = texture);
		// A request made after the load completes is answered at once from the cache, without
		// running any frames.
		Assert.Same(first, third);

		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		AvatarsLoader.Instance.GetAvatar("7", texture => third = texture);
		// After a scene load the cached texture is still returned at once. A different texture
		// arrives later, so the avatar is loaded again and calls back a second time.
		Assert.Same(first, third);
		Assert.True(Scenes.RunUntil(() => third != first));
		AvatarsLoader.Instance.GetMyAvatar(texture => mine = texture);
		Assert.True(Scenes.RunUntil(() => mine.name != "noAvatar"));
	}

	[Fact]
	public void PopUpsAnswerTheirCallbackAndClose()
	{
		PopUpWindow.Result answer = PopUpWindow.Result.cancel;
		PopUpsManger.Instance.ShowPopUp(new PopUpWindow.Info("Shop", "Not enough coins."), result => answer = result);
		PopUpsManger.Instance.ShowPopUp(new PopUpWindow.Info("Shop", "Bought."), result => { });
		var windows = Host.FindAll<PopUpWindow>();
		// Both pop-ups are open together, and each is parented under the manager.
		Assert.Equal(2, windows.Count);
		Assert.Equal("Not enough coins.", Scenes.TextOf(windows[0], "infoText"));
		Assert.Same(PopUpsManger.Instance.transform, windows[0].transform.parent);

		windows[0].OkPressed();
		// Pressing OK hands ok to that window's own callback and closes only that window.
		Assert.Equal(PopUpWindow.Result.ok, answer);
		Assert.Single(Host.FindAll<PopUpWindow>());
	}

	[Fact]
	public void HeadsUpLevelsSlideInAndRecordAOneVsOneMatch()
	{
		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		LevelTypesWindow.Instance.ShowLevels(LevelTypesWindow.LevelsOption.headsUp);
		// Choosing heads-up levels also records oneVsOne as the multiplayer type.
		Assert.Equal(MatchInfo.MultiplayerType.oneVsOne, MatchInfo.LastMultiplayerType);
		Assert.True(LevelTypesWindow.Instance.headsUpLevelsContain.activeInHierarchy);
		Scenes.Run(0.3f);
		// At 0.3 s the panel is still sliding, and by 0.6 s it has come to rest at y = 0.
		Assert.NotEqual(0f, LevelTypesWindow.Instance.headsUpLevelsContain.transform.localPosition.y);
		Scenes.Run(0.3f);
		Assert.Equal(0f, LevelTypesWindow.Instance.headsUpLevelsContain.transform.localPosition.y);
	}

	[Fact]
	public void OnlyAPauseLongerThan30SecondsInTheMenuSignsInAgain()
	{
		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		Host.Broadcast("OnApplicationPause", true);
		// The clock is advanced by hand while paused. A 10 s pause keeps the menu, while the 40 s
		// pause below returns to the preloader.
		Time.realtimeSinceStartup += 10;
		Host.Broadcast("OnApplicationPause", false);
		Assert.Equal(SceneInfo.MainMenuSceneIndex, Application.loadedLevel);

		Host.Broadcast("OnApplicationPause", true);
		Time.realtimeSinceStartup += 40;
		Host.Broadcast("OnApplicationPause", false);
		Assert.Equal(SceneInfo.PreloaderSceneIndex, Application.loadedLevel);
	}

	[Fact]
	public void LoadingTheFirstSceneAgainKeepsOneSetOfNetworkManagers()
	{
		NetworkCommunicator communicator = NetworkCommunicator.Instance;
		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		Application.LoadLevel(SceneInfo.PreloaderSceneIndex);
		Assert.Single(Host.FindAll<DontDestroyNetworkManagers>());
		Assert.Single(Host.FindAll<NetworkCommunicator>());
		// The communicator captured before the reloads is the one that survives, so a duplicate
		// made by the reload is not kept.
		Assert.Same(communicator, NetworkCommunicator.Instance);
	}

	[Fact]
	public void UiHelpersShowWhatTheyAreGiven()
	{
		RectTransform bar = null, layout = null, scrolled = null;
		CustomButton customButton = null;
		LayoutOptimizerElement[] elements = new LayoutOptimizerElement[4];
		GameObject spawned = Host.Prefab("Spawned");
		// Objects are created inside Host.Build so their Awake runs there. Host.Set takes private
		// field names and values in pairs.
		Host.Build(() =>
		{
			bar = new GameObject("Bar").AddComponent<RectTransform>();
			Host.Set(bar.gameObject.AddComponent<BarValue>(), "barTransform", bar);
			customButton = new GameObject("Button").AddComponent<CustomButton>();
			Host.Set(customButton, "button", customButton.gameObject.AddComponent<Button>(), "textGroup", customButton.gameObject.AddComponent<CanvasGroup>());
			layout = new GameObject("Layout").AddComponent<RectTransform>();
			layout.anchorMin = new Vector2(0, 0.2f);
			layout.anchorMax = new Vector2(1, 0.8f);
			Host.Set(layout.gameObject.AddComponent<LayoutResizer>(), "layoutRectTransform", layout, "maxNumberOfVisibleElements", 3);
			for (int i = 0; i < elements.Length; i++)
			{
				GameObject element = new GameObject("Element");
				RectTransform rect = element.AddComponent<RectTransform>();
				rect.sizeDelta = new Vector2(200, 100);
				Host.Set(elements[i] = element.AddComponent<LayoutOptimizerElement>(), "myTransform", rect, "insideObjects", new GameObject("Inside"));
			}
			scrolled = new GameObject("Scrolled").AddComponent<RectTransform>();
			Host.Set(scrolled.gameObject.AddComponent<LayoutGroupOptimizer>(), "scrollRect", scrolled.gameObject.AddComponent<ScrollRect>(), "elements", elements);
			new GameObject("Spawner").AddComponent<InstantiateOnAwake>().objects = new[] { spawned };
			new GameObject("Rotating").AddComponent<RotateObject>().axisSpeed = new Vector3(0, 90, 0);
		});

		bar.GetComponent<BarValue>().SetValue(1.5f);
		// A value of 1.5 is clamped to a full bar, with anchorMax.x at 1.
		Assert.Equal(1f, bar.anchorMax.x);
		// Without any call, the CustomButton has left its button not interactable and its text
		// group at alpha 0.5.
		Assert.False(Host.Get<Button>(customButton, "button").interactable);
		Assert.Equal(0.5f, Host.Get<CanvasGroup>(customButton, "textGroup").alpha);
		layout.GetComponent<LayoutResizer>().ResizeLayout(2);
		// The expected 0.4 is the 0.8 top minus two thirds of the 0.6 anchor span, for two of at
		// most three visible elements.
		Assert.Equal(0.4f, layout.anchorMin.y, 4);
		scrolled.localPosition = new Vector3(-500, 0, 0);
		scrolled.GetComponent<LayoutGroupOptimizer>().UpdateElements();
		// After scrolling 500 to the left, only the first element's inside objects are turned off.
		Assert.Equal(new[] { false, true, true, true }, System.Array.ConvertAll(elements, e => Host.Get<GameObject>(e, "insideObjects").activeSelf));
		// Exactly one copy of the prefab is spawned while the objects are built.
		Assert.Single(Host.FindAll<Transform>().FindAll(t => t.name == "Spawned"));
		Scenes.Run(1f);
		// At 90 degrees per second about y, one second of running leaves the object at 90 degrees.
		Assert.Equal(90f, Host.Find<RotateObject>().transform.eulerAngles.y, 2);
	}
}
