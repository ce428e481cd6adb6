// The scenes the host registers, each creating the root objects whose scripts the game expects to find there,
// with the inspector fields they need, as Unity's scene files would. Objects are built inactive and switched
// on once their fields are set, so Awake sees them.
using GALMETOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each scene is a method that builds its objects in code; a registered name is built when
/// SceneManager.LoadScene is given that name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each layer name pairs with the number at the same index, so the two arrays must stay the
    /// same length and order: "dizziness" gets 15 and "prop" 16, and 14 is left undefined.
    /// </summary>
    public static void Register()
    {
        // The project's layer numbers (Player tests some layers by number).
        string[] layers = { "map", "trap", "coin", "endPoint", "dead", "cutLine", "dizziness", "prop" };
        int[] numbers = { 8, 9, 10, 11, 12, 13, 15, 16 };
        for (int i = 0; i < layers.Length; i++) EngineHost.DefineLayer(numbers[i], layers[i]);
        SceneManager.Register("logo", Logo);
        SceneManager.Register("game", Game);
    }

    /// <summary>
    /// UI objects get a RectTransform from the start. Each object starts inactive, so none of its
    /// scripts wake before the caller sets their fields. SetParent with false keeps the local
    /// position, rotation and scale.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// The copy is renamed without "(Clone)", so it can be found by its plain name.
    /// </summary>
    static GameObject Place(string path, Transform parent = null)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(path), parent);
        go.name = go.name.Replace("(Clone)", "");
        return go;
    }

    static void Logo()
    {
        GameObject canvas = Make("Canvas", null, true);
        updateServiceUI ui = canvas.AddComponent<updateServiceUI>();
        ui.progressState_Text = Make("state", canvas.transform, true).AddComponent<Text>();
        ui.progressBar = Make("progress", canvas.transform, true).AddComponent<Slider>();
        ui.loading = Make("loading", canvas.transform, true);
        // The children are switched on while the canvas is still off, so they become active
        // together with it and its fields already point at them.
        foreach (Transform child in canvas.transform) child.gameObject.SetActive(true);
        GameObject logo = Make("Logo");
        logo.AddComponent<LogoShow>();
        GameObject service = Make("updateService");
        service.AddComponent<updateService>().ui = ui;
        // The canvas is switched on before updateService, so the UI that updateService is given is
        // already awake when updateService wakes.
        canvas.SetActive(true);
        logo.SetActive(true);
        service.SetActive(true);
    }

    static void Game()
    {
        // The prefab copy is renamed to "Main Camera".
        Place("Scene/MainCamera").name = "Main Camera";
        GameObject uiRoot = Make("UIRoot", null, true);
        uiRoot.layer = LayerMask.NameToLayer("UI");
        uiRoot.SetActive(true);
        GameObject events = Make("EventSystem");
        events.AddComponent<EventSystem>();
        events.SetActive(true);
        GameObject manager = Make("UIManager");
        UIManager ui = manager.AddComponent<UIManager>();
        // UIRoot is assigned before the manager is switched on, so UIManager's Awake can use it.
        ui.UIRoot = uiRoot;
        manager.SetActive(true);
        Place("Scene/GoIntoUIEffectShow", uiRoot.transform);
        // These objects need no fields, so they are created active.
        new GameObject("ObjectPool").AddComponent<ObjectPool>();
        new GameObject("InputServer").AddComponent<InputServer>();
        GameObject share = Make("ShareSDK");
        share.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
        // The platform is set before the object is switched on.
        share.AddComponent<ShareSDKController>().platformType = cn.sharesdk.unity3d.PlatformType.Facebook;
        share.SetActive(true);
        // GameManager is built last, once the UI, pool, input and share objects exist. Both of its
        // components are added before it is switched on.
        GameObject game = Make("GameManager");
        game.AddComponent<GameLogicManager>();
        game.AddComponent<GameManager>();
        game.SetActive(true);
    }
}
