/*
 * Tests how the UI manager opens windows (load, show at the end of the frame, scale-in animation),
 * reuses them from its cache, hides and destroys them, and how the animation data and localized
 * text behave. Each test builds its own manager and UIRoot, under which the manager places opened
 * windows, and advances frames with EngineHost.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UIWindowTests : EngineTest
{
    readonly UIManager ui;

    public UIWindowTests()
    {
        // Each test gets a fresh manager with its own root object.
        ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.UIRoot = new GameObject("UIRoot");
    }

    /// <summary>
    /// Half a second covers both the load and the opening animation, so the dialog is ready when it
    /// is returned.
    /// </summary>
    DialogWindow OpenDialog()
    {
        ui.OpenWindow<DialogWindow>();
        EngineHost.Run(0.5f);
        return ui.GetUIWindowInCache<DialogWindow>();
    }

    [Fact]
    public void FirstOpenLoadsTheViewThenShowsItAtTheEndOfTheFrameAndAnimatesIt()
    {
        UIWindowBase opened = null;
        bool shownAtOpen = true;
        // The callback records the window and whether its root was already active when called.
        ui.OpenWindow<DialogWindow>(w => { opened = w; shownAtOpen = w.windowRoot.activeSelf; });
        // Opening does not call back during the call itself.
        Assert.Null(opened);
        EngineHost.Step();
        // The callback runs before the root is activated.
        Assert.False(shownAtOpen);
        Assert.Same(opened, ui.GetUIWindowInCache<DialogWindow>());
        Assert.Equal("DialogWindow", opened.name);
        Assert.Same(ui.UIRoot.transform, opened.transform.parent);
        Assert.True(opened.windowRoot.activeSelf);
        Assert.Equal(WindowState.Opening, opened.state);
        // During opening, the root is scaled below 1. After 0.5 s it is ready at full scale.
        Assert.True(opened.windowRoot.transform.localScale.x < 1f);
        EngineHost.Run(0.5f);
        Assert.Equal(WindowState.ready, opened.state);
        Assert.Equal(Vector3.one, opened.windowRoot.transform.localScale);
    }

    [Fact]
    public void SecondOpenReusesTheWindow()
    {
        DialogWindow first = OpenDialog();
        UIWindowBase again = null;
        ui.OpenWindow<DialogWindow>(w => again = w);
        Assert.Same(first, again);
    }

    [Fact]
    public void ASecondOpenBeforeTheViewLoadsGetsTheSameWindow()
    {
        UIWindowBase first = null, second = null;
        ui.OpenWindow<ShowWaringDialogWindow>(w => first = w);
        // Both opens are issued before the view has loaded.
        ui.OpenWindow<ShowWaringDialogWindow>(w => second = w);
        EngineHost.Run(0.5f);
        Assert.Same(first, second);
        // Only one window object is created under UIRoot.
        Assert.Single(ui.UIRoot.transform.Cast<Transform>());
    }

    [Fact]
    public void ATimeAnimationPlaysOnceAndStopsWhenDisabled()
    {
        GameObject go = new GameObject("anim");
        // The component is added while the object is inactive, so the animation starts only on
        // activation.
        go.SetActive(false);
        SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
        go.AddComponent<ColorAnimPlayObject>().animData = new ColorAnimData { toColor = Color.black, duration = 1f };
        go.SetActive(true);
        EngineHost.Run(0.2f);
        // Deactivating after 0.2 s stops the tween, so the color must not change after that.
        go.SetActive(false);
        Color stopped = sprite.color;
        EngineHost.Run(1f);
        Assert.Equal(stopped, sprite.color);
    }

    [Fact]
    public void ASettingRepeatedOnTheSameTargetActsOnce()
    {
        var item = new AnimationItemData("item");
        item.AddAnimData(AnimationMovementType.Color);
        item.AddAnimData(AnimationMovementType.Color);
        // Color is added twice, then removed once and killed, and it must no longer be present.
        item.RemoveAnimMovementData(AnimationMovementType.Color);
        item.Kill();
        Assert.False(item.isContains(AnimationMovementType.Color));

        SpriteRenderer sprite = new GameObject("sprite").AddComponent<SpriteRenderer>();
        var color = new ColorAnimData { toColor = Color.black, duration = 0.2f };
        color.SetTweenEndState(sprite.transform);
        // Setting the end state twice on the same target must still give exactly black after the
        // tween.
        color.SetTweenEndState(sprite.transform);
        color.Do(sprite.transform);
        EngineHost.Run(0.5f);
        Assert.Equal(Color.black, sprite.color);
    }

    [Fact]
    public void HideAndDestroyRunTheirCallbacks()
    {
        DialogWindow win = OpenDialog();
        bool hidden = false, destroyed = false;
        // Hiding plays out within 0.5 s, then runs the callback and deactivates the root.
        ui.HideWindow(win, () => hidden = true);
        EngineHost.Run(0.5f);
        Assert.True(hidden);
        Assert.False(win.windowRoot.activeSelf);
        // Destroying by name completes within one step. The window object then compares equal to
        // null, and the cache no longer holds it.
        ui.DestroyWindow("DialogWindow", () => destroyed = true);
        EngineHost.Step();
        Assert.True(destroyed);
        Assert.True(win == null);
        Assert.Null(ui.GetUIWindowInCache<DialogWindow>());
    }

    [Fact]
    public void SmallHintShowsItsLocalisedTextThenHidesItself()
    {
        UILangLocalManager.Initialize(SystemLanguage.English);
        // Shows the hint for 1 s, with the localized text filled in with 5.
        ui.OpenWindow<SmallHintWindow>(w => ((SmallHintWindow)w).Initialize(1f, UILangLocalManager.GetText("piecesUnclok", 5)));
        EngineHost.Run(0.5f);
        SmallHintWindow hint = ui.GetUIWindowInCache<SmallHintWindow>();
        Assert.Equal("Pass level 5 to unlock", hint.item.content_Text.text);
        // At 0.5 s the text is fully opaque. By 2 s the hint has hidden itself.
        Assert.Equal(1f, hint.item.content_Text.color.a);
        EngineHost.Run(1.5f);
        Assert.True(hint.isHide);
    }

    [Fact]
    public void GetTextFallsBackToEnglish()
    {
        // The key is expected to come back in English when Japanese is selected.
        UILangLocalManager.Initialize(SystemLanguage.Japanese);
        Assert.Equal("Level 3", UILangLocalManager.GetText("showLevel", 3));
    }
}
