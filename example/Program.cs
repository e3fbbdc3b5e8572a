/*
 * Runs the whole game against a local server in one process. It starts the server, builds the
 * installer and four screens, drives them with clicks and simulated frames, and prints what each
 * screen ends up showing.
 */
using MQ.View;
using UnityEngine;
using UnityEngine.UI;

new GameServer.Server("http://127.0.0.1:5100");
AchievementsView achievements = Scenes.Achievements(Scenes.Install("127.0.0.1:5100"));
AchievementSelectedView selected = Scenes.SelectedStrip();
ScreenshotTest screenshot = Scenes.Screenshot();
Test card = Scenes.CardFlip();
// This first frame gives each active behaviour its Start call before any of the Setup calls below.
Engine.Frame(0.02f);

achievements.Setup(Scenes.Groups("First steps", "Mind reader", "Regular"), new GameObject("profile").AddComponent<ProfileView>());
selected.Setup(Scenes.Groups("First steps", "Mind reader"));
RectTransform content = (RectTransform)achievements.transform.Find("content");
// GetChild(1) is the second row, so its button opens that row's info popup.
Scenes.Click(content.GetChild(1), "button");
content.anchoredPosition = new Vector2(-20, 0);
Scenes.Click(screenshot, "shareButton");
Scenes.Click(card, "flipButton");
// Fifteen frames of 0.02 seconds move the clock on by 0.3 seconds in all.
for (int frame = 0; frame < 15; frame++)
{
    Engine.Frame(0.02f);
}
Console.WriteLine("Achievements: " + string.Join(", ", Scenes.Names(content)) + "; second info popup open: " + content.GetChild(1).Find("infoPopup").gameObject.activeSelf + "; shadow shown: " + achievements.transform.Find("shadow").gameObject.activeSelf);
Console.WriteLine("Selected: " + string.Join(", ", Scenes.Names(selected.transform.Find("content"))));
Texture2D shown = screenshot.transform.Find("screenshotImage").GetComponent<Image>().sprite.texture;
Console.WriteLine("Screenshot shown: " + shown.width + "x" + shown.height);
Console.WriteLine("Card rotation y: " + card.transform.Find("content").eulerAngles.y + "; done button shown: " + card.transform.Find("doneButton").gameObject.activeSelf);
