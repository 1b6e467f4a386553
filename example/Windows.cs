/*
 * Runs two scenes end to end against one temporary data folder. The map scene is started twice
 * with the privacy window's More and Accept clicked in between. The game scene then opens its exit
 * popup, cancels it, reopens it and confirms with Ok. Every scene is built in code: a SceneContext
 * and its installer, hidden views with named button children, and installer fields filled through
 * Engine.Set before Engine.Start. Results are read back from the views' active state and from the
 * saved data.json.
 */
using System;
using System.IO;
using Acme.Gui;
using Acme.Gui.Controllers;
using Survival.Controllers;
using Survival.Signals;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The map scene's privacy window at start, and the game scene's exit popup.
/// </summary>
public static class WindowsExample
{
    /// <summary>The host's probe: prints the Pause signal (a scene's script would listen so).</summary>
    public class PauseLog : MonoBehaviour
    {
        /// <summary>
        /// Prints each Pause value fired while this probe is in the scene, so pause and resume show
        /// up in the log next to the clicks.
        /// </summary>
        [Inject] private void Construct(Pause pause) => pause.Listen(on => Console.WriteLine($"Pause({on})"));
    }

    public static void Run()
    {
        // The folder name is a fresh GUID in "N" form (32 hex digits, no hyphens), so runs never
        // share saved data; it is deleted at the end of Run.
        var folder = Path.Combine(Path.GetTempPath(), "survival-example-" + Guid.NewGuid().ToString("N"));
        // Written with a separate LocalDataService before any scene starts, so the map scene finds
        // a stored version already present on the first start.
        new Acme.Cloud.DataService.LocalDataService(folder).SetString("Save.Version", "1.5");
        Console.WriteLine($"Stored version 1.5, Application.version {Application.version}");

        var view = MapScene(folder);
        Console.WriteLine($"Map scene started: privacy window open {view.gameObject.activeSelf}");
        Console.WriteLine("Click More");
        Click("more");
        Console.WriteLine("Click Accept");
        Click("accept");
        Console.WriteLine($"Privacy window open {view.gameObject.activeSelf}; data: {File.ReadAllText(Path.Combine(folder, "data.json"))}");

        // Reset clears the scene but keeps the folder, so this second start reads whatever the
        // first scene saved.
        Engine.Reset();
        view = MapScene(folder);
        Console.WriteLine($"Map scene started again: privacy window open {view.gameObject.activeSelf}");

        Engine.Reset();
        // Context puts the installer at Installers[0], which is why the installer's fields below
        // are set through that index.
        var context = Context(new GameObject("SceneContext").AddComponent<GameSceneInstaller>(), folder);
        new GameObject("Hud").AddComponent<UIHudController>();
        var popup = View<UIExitFromGameView>("UIExitFromGameView", "_close", "_cancel", "_ok");
        Engine.Set(popup, "_main", new GameObject("Main"));
        Engine.Set(popup, "_crossPromoMain", new GameObject("CrossPromo"));
        Engine.Set(popup, "_imageCrossPromo", new GameObject("CrossPromoImage").AddComponent<Image>());
        // Must be set before Engine.Start, because InstallBindings binds this field as an instance
        // when the scene starts.
        Engine.Set(context.Installers[0], "_exitFromGameView", popup);
        Engine.Start();
        var exit = context.Container.Resolve<WindowsController>().Window<ExitFromGameManager>();
        Console.WriteLine("Game scene: open the exit popup");
        exit.Fire();
        // One frame is stepped before the popup's state and parent are read.
        Engine.Step();
        Console.WriteLine($"Exit popup open {popup.gameObject.activeSelf}, under {popup.transform.parent.name}; click Cancel");
        Click("cancel");
        Console.WriteLine($"Exit popup open {popup.gameObject.activeSelf}; open it again");
        exit.Fire();
        // PlayerManager is bound AsSingle, so this changes the same data object the game scene's
        // services hold before Ok is clicked.
        context.Container.Resolve<PlayerManager>().GetPlayerJson().Dublon = 42;
        Console.WriteLine("The player has 42 dublons; click Ok");
        Click("ok");
        Console.WriteLine($"Saved data: {File.ReadAllText(Path.Combine(folder, "data.json"))}");
        Console.WriteLine($"Application calls: {string.Join(", ", Application.calls)}");
        // Recursive delete removes data.json together with the folder.
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// Same order as the game scene: context, hidden view, installer field, then Start, which runs
    /// the bindings.
    /// </summary>
    private static UIPrivacyUpdateView MapScene(string folder)
    {
        var context = Context(new GameObject("SceneContext").AddComponent<MapSceneInstaller>(), folder);
        var view = View<UIPrivacyUpdateView>("UIPrivacyUpdateView", "_accept", "_more");
        Engine.Set(context.Installers[0], "_privacyUpdateView", view);
        Engine.Start();
        return view;
    }

    private static SceneContext Context(MonoInstaller installer, string folder)
    {
        // The SceneContext sits on the installer's own GameObject.
        var context = installer.gameObject.AddComponent<SceneContext>();
        context.Installers.Add(installer);
        // The game and map installers bind this string only for LocalDataService, so every service
        // in the scene saves into this folder.
        Engine.Set(installer, "_dataFolder", folder);
        // Created before Engine.Start so the probe exists when the scene's objects are injected.
        new GameObject("PauseLog").AddComponent<PauseLog>();
        return context;
    }

    /// <summary>A window's view, hidden, with a button child for each named field.</summary>
    private static T View<T>(string name, params string[] buttons) where T : MonoBehaviour
    {
        var view = new GameObject(name).AddComponent<T>();
        foreach (var button in buttons)
        {
            // The leading underscore is trimmed so field "_accept" gives child "accept", the name
            // Click looks up.
            var child = new GameObject(button.TrimStart('_'));
            child.transform.parent = view.transform;
            Engine.Set(view, button, child.AddComponent<UISimpleButton>());
        }
        // Deactivating the view also hides its button children, so GameObject.Find cannot reach a
        // button until its window is shown.
        view.gameObject.SetActive(false);
        return view;
    }

    /// <summary>The player taps the shown button of that name.</summary>
    private static void Click(string button) => EventSystem.Click(GameObject.Find(button));
}
