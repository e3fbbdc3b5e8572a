/*
 * Tests the services and screens end to end against one in-process server on port 5101, which is
 * started once for the whole class. Each test gets a fresh container and captures the console, so
 * logged analytics and share calls can be checked. Every remote call here finishes inside its
 * request, which lets outcome read a task's result right after attaching handlers. Accounts and
 * engine objects are static, so they outlast each test; that is why every test signs up a name of
 * its own.
 */
using DCCommons.Utils;
using GameServer;
using MQ.Networking.Rest.Resquests;
using MQ.Service;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
    private static Server server;
    private StringWriter log = new StringWriter();
    /// <summary>
    /// Each test instance gets its own container and services. The static constructor has already
    /// started the server by the time this runs.
    /// </summary>
    private DiContainer container = Scenes.Install("127.0.0.1:5101");

    static Tests() => server = new Server("http://127.0.0.1:5101");

    public Tests() => Console.SetOut(log);

    /// <summary>
    /// The handlers set result only if the task has already ended, because late handlers run at
    /// once. "not ended" therefore means the task was still pending, and a failure gives the
    /// error's Message.
    /// </summary>
    private static string outcome(AsyncTask task)
    {
        string result = "not ended";
        task.OnSuccess(() => result = "done").OnFail(error => result = error.Message);
        return result;
    }

    private UserService signUp(string name)
    {
        UserService users = container.Resolve<UserService>();
        users.SignUpRequest = new SignUpRequest { username = name, email = name + "@mail.test", password = "secret" };
        Assert.Equal("done", outcome(users.SignUp()));
        return users;
    }

    [Fact]
    public void SignUpAndLogIn()
    {
        UserService users = signUp("ann");
        // A second install gives a separate UserService; its log-in still lands on ann's account,
        // as the matching id shows.
        UserService again = Scenes.Install("127.0.0.1:5101").Resolve<UserService>();
        Assert.Equal("done", outcome(again.LogIn()));
        Assert.Equal(("ann", users.User.id), (again.User.username, again.User.id));
        // With emojis cleared, the server answers the emoji fetch with 500 "No emojis", and
        // LogIn() fails with that message.
        server.Accounts.Find(a => a.username == "ann").emojis = null;
        Assert.Equal("No emojis", outcome(again.LogIn()));
        Assert.Equal("Wrong credentials", outcome(again.LogIn("ann@mail.test", "wrong")));
        Assert.Equal("done", outcome(again.LogIn("ann@mail.test", "secret")));
        Assert.Equal("done", outcome(again.GetMe()));
        // No email is given. The first log-in with this Facebook token creates an account from the
        // body, and the server skips null values.
        again.SignUpRequest = new SignUpRequest { username = "fb", fbToken = "facebook" };
        Assert.Equal("done", outcome(again.FbLogIn()));
        Assert.Equal("fb", again.User.username);
    }

    [Fact]
    public void EmailAndUsernameChecks()
    {
        UserService users = signUp("bob");
        Assert.Equal("done", outcome(users.CheckEmail("free@mail.test")));
        Assert.Equal("done", outcome(users.CheckUsername("free")));
        // The check route answers 409 with the field name plus " taken", which produces the two
        // messages here.
        Assert.Equal("email taken", outcome(users.CheckEmail("bob@mail.test")));
        Assert.Equal("username taken", outcome(users.CheckUsername("bob")));
    }

    [Fact]
    public void ProfileUpdate()
    {
        UserService users = signUp("cat");
        // Only firstName is given, and the server skips null body values, so the username stays
        // "cat".
        Assert.Equal("done", outcome(users.UpdateUser(firstName: "Cathy")));
        Assert.Equal(("cat", "Cathy"), (users.User.username, users.User.firstName));
        UserService other = Scenes.Install("127.0.0.1:5101").Resolve<UserService>();
        other.GetMe();
        Assert.Equal("done", outcome(other.UpdateUser(lastName: "Doe")));
        // users takes the User that other got back; it carries both names because both updates
        // changed the same stored account.
        users.UpdateUser(other.User);
        Assert.Equal(("Cathy", "Doe"), (users.User.firstName, users.User.lastName));
    }

    [Fact]
    public void SocketSignIn()
    {
        UserService users = signUp("dan");
        // The socket server accepts a username only together with that account's own token, so
        // "ann" is refused for dan whether or not ann exists.
        Assert.Equal("Sign in refused", outcome(users.SignIn("ann")));
        Assert.Equal("done", outcome(users.SignIn("dan")));
        Assert.True(users.SocketSignedIn);
    }

    [Fact]
    public void TokenWallet()
    {
        UserService users = signUp("eve");
        // A new account starts with 0 tokens, so deducting 1 gets 400; after that, 0 + 10 - 4 = 6.
        Assert.Equal("Not enough tokens", outcome(users.DeductCoin(1, "hint")));
        Assert.Equal("done", outcome(users.AddCoin(10)));
        Assert.Equal("done", outcome(users.DeductCoin(4, "hint")));
        Assert.Equal(6, users.User.token);
        // These lines reach log because the constructor redirected the console.
        Assert.Contains("Swrve currency 10 Tokens", log.ToString());
        Assert.Contains("Swrve purchase hint 4 Tokens", log.ToString());
    }

    [Fact]
    public void FreeEmojis()
    {
        UserService users = signUp("fay");
        // Accounts start with 3 free emojis, so one deduction leaves 2; at 0 the server answers
        // 400.
        Assert.Equal("done", outcome(users.DeductFreeEmojis()));
        Assert.Equal(2, users.User.emojisFreeCount);
        server.Accounts.Find(a => a.username == "fay").emojisFreeCount = 0;
        Assert.Equal("No free emojis left", outcome(users.DeductFreeEmojis()));
    }

    [Fact]
    public void Statistics()
    {
        signUp("gus");
        // Replaces gus's statistics on the server with an object that sets three of the fields.
        server.Accounts.Find(a => a.username == "gus").statistics = new { knowsWorstMe = new { username = "bob" }, predictionStreak = 3, maxPercentage = 87 };
        UserStatisticsService statistics = container.Resolve<UserStatisticsService>();
        int streak = 0;
        statistics.GetUserStatistics().OnSuccess(response => streak = response.predictionStreak);
        // Checks the service's stored fields and the response handed to OnSuccess together.
        Assert.Equal(("bob", 3, 87, 3), (statistics.knowsWorstMe.username, statistics.predictionStreak, statistics.maxPercentage, streak));
    }

    [Fact]
    public void AchievementsScreen()
    {
        AchievementsView view = Scenes.Achievements(container);
        GameObject shadow = view.transform.Find("shadow").gameObject;
        // The view's Start runs in this frame, because Engine.Frame starts each active behaviour
        // the first time it sees it.
        Engine.Frame(0.02f);
        Assert.Contains("Swrve event achievements_view_opened", log.ToString());
        Assert.False(shadow.activeSelf);
        view.Setup(Scenes.Groups("A", "B", "C"), null);
        RectTransform content = (RectTransform)view.transform.Find("content");
        Scenes.Click(content.GetChild(0), "button");
        // Clicking row 0 and then row 2 leaves only row 2's popup open, since each click clears
        // the others first.
        Scenes.Click(content.GetChild(2), "button");
        Assert.Equal(new[] { false, false, true }, content.Cast<Transform>().Select(item => item.Find("infoPopup").gameObject.activeSelf));
        // Moving content left to x = -8 shows the shadow by the next frame.
        content.anchoredPosition = new Vector2(-8, 0);
        Engine.Frame(0.02f);
        Assert.True(shadow.activeSelf);
        // old is kept to check that, once the frame ends, rows dropped by the next Setup are out
        // of content and the clear no longer reaches them.
        Transform old = content.GetChild(2);
        view.Setup(Scenes.Groups("D"), null);
        Engine.Frame(0.02f);
        view.ClearAchievementsPopusInfoViews();
        Assert.Equal(new[] { "D" }, Scenes.Names(content));
        Assert.True(old.Find("infoPopup").gameObject.activeSelf);
    }

    [Fact]
    public void SelectedStrip()
    {
        AchievementSelectedView view = Scenes.SelectedStrip();
        view.Setup(Scenes.Groups("A", "B"));
        Assert.Equal(new[] { "A", "B" }, Scenes.Names(view.transform.Find("content")));
    }

    [Fact]
    public void ScreenshotShare()
    {
        ScreenshotTest view = Scenes.Screenshot();
        Engine.Frame(0.02f);
        Scenes.Click(view, "shareButton");
        Assert.NotNull(view.transform.Find("screenshotImage").GetComponent<Image>().sprite.texture);
        // 1080x1920 is the fixed size of the captured texture, and "Share image" is the message
        // passed along with it.
        Assert.Contains("NatShare.Share 1080x1920 Share image", log.ToString());
    }

    [Fact]
    public void CardFlip()
    {
        Test view = Scenes.CardFlip();
        Transform content = view.transform.Find("content");
        GameObject done = view.transform.Find("doneButton").gameObject;
        Engine.Frame(0.02f);
        Scenes.Click(view, "flipButton");
        Engine.Frame(0.1f);
        Assert.True(done.activeSelf);
        // Frames add up: 0.1 + 0.2 = 0.3 seconds after the click, the card reads -180 on y and the
        // done button is hidden again.
        Engine.Frame(0.2f);
        Assert.Equal((-180f, false), (content.eulerAngles.y, done.activeSelf));
        Scenes.Click(view, "flipBackButton");
        // Another 0.3 seconds after flipping back brings y to 0 and shows the done button again.
        Engine.Frame(0.3f);
        Assert.Equal((0f, true), (content.eulerAngles.y, done.activeSelf));
    }
}
