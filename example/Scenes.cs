// The host's part: the installer, and the four scenes' objects, each part named after its field.
using MQ.Data;
using MQ.Installers;
using MQ.Managers;
using MQ.View;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Each builder makes a bare object tree and writes each part into its owner's private field by
/// reflection, so part names must match field names exactly.
/// </summary>
public static class Scenes
{
    public static DiContainer Install(string address)
    {
        MainInstaller installer = make<MainInstaller>("installer", null);
        Engine.Set(installer, "restUrl", "http://" + address);
        Engine.Set(installer, "socketUrl", "ws://" + address + "/socket");
        installer.InstallBindings();
        return installer.Container;
    }

    public static AchievementsView Achievements(DiContainer container)
    {
        AchievementsView view = make<AchievementsView>("achievements", null);
        make<Image>("shadow", view, view);
        make<RectTransform>("content", view, view);
        // The row template is stored in the view's field but has no parent, so it is not among the
        // view's children and Find on the view never returns it.
        AchievementItem prefab = make<AchievementItem>("achievementItemPrefab", null, view);
        make<Text>("nameText", prefab, prefab);
        make<Button>("button", prefab, prefab);
        // The popup field holds a GameObject, so the Transform that make returns cannot be written
        // by name; it is set by hand from its gameObject.
        Transform popup = make<Transform>("infoPopup", prefab);
        Engine.Set(prefab, "infoPopup", popup.gameObject);
        make<Text>("descriptionText", popup, prefab);
        // Deactivated so that the frame loop skips the template; copies made from it also start
        // inactive, since cloning keeps activeSelf.
        prefab.gameObject.SetActive(false);
        // Calls the view's [Inject] methods with services from this container; a parameter type
        // the container lacks throws.
        container.Inject(view);
        return view;
    }

    public static AchievementSelectedView SelectedStrip()
    {
        AchievementSelectedView view = make<AchievementSelectedView>("selected", null);
        AchievementSelectedItem prefab = make<AchievementSelectedItem>("achievementItemPrefab", null, view);
        make<Text>("nameText", prefab, prefab);
        prefab.gameObject.SetActive(false);
        make<Transform>("content", view, view);
        return view;
    }

    public static ScreenshotTest Screenshot()
    {
        ScreenshotTest view = make<ScreenshotTest>("screenshot", null);
        make<Button>("shareButton", view, view);
        make<Image>("screenshotImage", view, view);
        // The manager is a second component on the view's own object, not a child.
        Engine.Set(view, "screenshotManager", view.gameObject.AddComponent<ScreenshotManager>());
        return view;
    }

    public static Test CardFlip()
    {
        Test view = make<Test>("card", null);
        make<Button>("flipButton", view, view);
        make<Button>("flipBackButton", view, view);
        make<Button>("doneButton", view, view);
        make<Transform>("content", view, view);
        return view;
    }

    /// <summary>
    /// Only names are set, so each group's description is null.
    /// </summary>
    public static List<AchievementGroup> Groups(params string[] names)
    {
        return names.Select(name => new AchievementGroup { name = name }).ToList();
    }

    /// <summary>
    /// Invokes the listeners directly. A missing child, or a child without a Button, throws
    /// NullReferenceException.
    /// </summary>
    public static void Click(Component root, string button)
    {
        root.transform.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// The children are read lazily, only when the result is enumerated, so later changes to
    /// content show up. Each row needs a nameText child that carries a Text.
    /// </summary>
    public static IEnumerable<string> Names(Transform content)
    {
        return content.Cast<Transform>().Select(item => item.Find("nameText").GetComponent<Text>().text);
    }

    /// <summary>
    /// Reuses a T already on the new object, and the only such component is its Transform:
    /// make&lt;Transform&gt; returns that Transform, while make&lt;RectTransform&gt; finds none and
    /// AddComponent swaps the Transform out. With an owner, a missing field or one of another type
    /// makes Engine.Set throw.
    /// </summary>
    private static T make<T>(string name, Component parent, Component owner = null) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        T component = gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        gameObject.transform.SetParent(parent?.transform);
        if (owner != null)
        {
            Engine.Set(owner, name, component);
        }
        return component;
    }
}
