/*
 * Checks the privacy-update window on the map scene and the exit popup on the game scene. Scene
 * builds an installer with its SceneContext, a PauseProbe, and an inactive view holding one
 * UISimpleButton child per named field. It then points the installer at this test's data folder
 * and the view, and starts the engine. Tests seed or read stored values through Data, press
 * buttons with Click, and check visibility, pause signals and recorded Application calls. Dispose
 * deletes the folder afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Acme.Cloud.DataService;
using Acme.Gui.Controllers;
using Survival.Controllers;
using Survival.Signals;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Zenject;

public class WindowsTests : IDisposable
{
    /// <summary>
    /// Static because the scene creates PauseProbe itself and its injected method cannot reach the
    /// test instance; the constructor clears it.
    /// </summary>
    private static readonly List<bool> Pauses = new List<bool>();
    /// <summary>
    /// A unique folder per test instance keeps stored values from leaking between tests.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "survival-tests-" + Guid.NewGuid().ToString("N"));

    public class PauseProbe : MonoBehaviour
    {
        /// <summary>
        /// Called by injection, it adds every Pause value to Pauses.
        /// </summary>
        [Inject] private void Construct(Pause pause) => pause.Listen(Pauses.Add);
    }

    public WindowsTests()
    {
        Engine.Reset();
        Pauses.Clear();
    }

    public void Dispose()
    {
        if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
    }

    /// <summary>
    /// A new service over the same folder each call, used to seed values before the scene and read
    /// them after.
    /// </summary>
    private LocalDataService Data() => new LocalDataService(_folder);

    private SceneContext Scene<TInstaller, TView>(string viewField, params string[] buttons)
        where TInstaller : MonoInstaller where TView : MonoBehaviour
    {
        var installer = new GameObject("SceneContext").AddComponent<TInstaller>();
        var context = installer.gameObject.AddComponent<SceneContext>();
        context.Installers.Add(installer);
        new GameObject("Probe").AddComponent<PauseProbe>();
        var view = new GameObject("View").AddComponent<TView>();
        foreach (var button in buttons)
        {
            var child = new GameObject(button);
            child.transform.parent = view.transform;
            // The child carries the field's name, so Click can find it by that name.
            Engine.Set(view, button, child.AddComponent<UISimpleButton>());
        }
        // Starts inactive, so Shown reports only whether the scene opened it; GameObject.Find
        // returns active objects only.
        view.gameObject.SetActive(false);
        Engine.Set(installer, "_dataFolder", _folder);
        Engine.Set(installer, viewField, view);
        Engine.Start();
        return context;
    }

    private static void Click(string button) => EventSystem.Click(GameObject.Find(button));

    private static bool Shown(string view) => GameObject.Find(view) != null;

    private SceneContext MapScene() =>
        Scene<MapSceneInstaller, UIPrivacyUpdateView>("_privacyUpdateView", "_accept", "_more");

    /// <summary>The game scene; its exit popup is opened through the windows controller.</summary>
    private SceneContext ExitScene()
    {
        var context = Scene<GameSceneInstaller, UIExitFromGameView>("_exitFromGameView", "_close", "_cancel", "_ok");
        context.Container.Resolve<WindowsController>().Window<ExitFromGameManager>().Fire();
        return context;
    }

    [Fact]
    public void PrivacyWindow_OpensAtStart_MoreOpensLink_AcceptStoresVersionAndCloses()
    {
        // A stored version of 1.5 makes the window open at start, pause the game and set the
        // ShowPrivacyWindow flag.
        Data().SetString("Save.Version", "1.5");
        MapScene();
        Assert.True(Shown("View"));
        Assert.Equal(new[] { true }, Pauses);
        Assert.True(Data().GetBool("ShowPrivacyWindow", false));

        Click("_more");
        Assert.Equal(new[] { "OpenURL http://terms-host.example/terms.php" }, Application.calls);
        Click("_accept");
        Assert.False(Shown("View"));
        Assert.Equal(new[] { true, false }, Pauses);
        Assert.False(Data().GetBool("ShowPrivacyWindow", true));
        // Accepting clears the flag and stores the running version.
        Assert.Equal(Application.version, Data().GetString("Save.Version"));
    }

    [Theory]
    [InlineData(true, "current", true)] // the flag alone
    [InlineData(false, "1.5", true)] // an older version up to 1.6
    [InlineData(false, "current", false)] // the same version
    [InlineData(false, "1.7", false)] // a stored version above 1.6
    [InlineData(false, "1.5.2", true)] // three parts
    [InlineData(false, "1.10", false)] // a two-digit minor number above 6
    [InlineData(false, null, false)] // none stored
    public void PrivacyWindow_ShowsOnlyForFlagOrOlderVersionUpTo16(bool flag, string stored, bool shows)
    {
        if (flag) Data().SetBool("ShowPrivacyWindow", true);
        if (stored != null) Data().SetString("Save.Version", stored == "current" ? Application.version : stored);
        MapScene();
        Assert.Equal(shows, Shown("View"));
        Assert.Equal(shows, Data().GetBool("ShowPrivacyWindow", false));
        // No pause signal is sent when the window stays hidden.
        Assert.Equal(shows ? new[] { true } : new bool[0], Pauses);
    }

    [Theory]
    [InlineData("_close")]
    [InlineData("_cancel")]
    public void ExitPopup_CloseAndCancel_UnpauseAndGoBack(string button)
    {
        ExitScene();
        Assert.True(Shown("View"));
        Assert.Equal(new[] { true }, Pauses);
        Click(button);
        Assert.False(Shown("View"));
        // Only the last pause value is checked, and it must be false.
        Assert.False(Pauses[^1]);
        Assert.Empty(Application.calls);
    }

    [Fact]
    public void ExitPopup_Ok_SavesPlayerAndQuits()
    {
        var context = ExitScene();
        // Changed before OK so the saved file must carry 42.
        context.Container.Resolve<PlayerManager>().GetPlayerJson().Dublon = 42;
        Click("_ok");
        Assert.Equal(new[] { "Quit" }, Application.calls);
        // A fresh PlayerManager reads the same folder, proving the player was written to it.
        var saved = new PlayerManager(Data());
        Assert.False(saved.IsNewPlayer);
        Assert.Equal(42, saved.GetPlayerJson().Dublon);
    }
}
