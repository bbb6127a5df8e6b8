// The start: it does the engine's part, since Unity isn't here. It builds the scenes from code, takes the
// player's actions from standard input, one a line, runs frames and prints what the screen shows.
//   type <Login's InputField> <text>   click <button>   remember on|off   guest   facebook   wait <seconds>
//   closebonus   level <n>   message <text>   key <KeyCode>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    const float FrameSeconds = 0.1f;
    const float ActionSeconds = 3f; // long enough for a sign-in, shorter than a message's 3.5 s

    /// <summary>
    /// Every object made for the current scene, in creation order, which is the order Screen prints
    /// them in; Build empties it.
    /// </summary>
    static readonly List<GameObject> shown = new List<GameObject>();
    /// <summary>
    /// Name of the scene that shown was built for; Act compares it with the active scene to catch a
    /// load made during a frame.
    /// </summary>
    static string built;
    public static Login login;
    public static DailyBonus bonus;
    public static FoodCore food;
    public static bool quit;

    /// <summary>
    /// Application.Quit, as a script may call it, thus stops both Main's input loop and Act's frame
    /// loop.
    /// </summary>
    static Example() => Application.quitting += () => quit = true;

    static void Main()
    {
        Print(Begin());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Print(Act(line));
        }
    }

    static void Print(List<string> screen) => screen.ForEach(Console.WriteLine);

    // Starts the game at the login scene.
    public static List<string> Begin()
    {
        quit = false;
        // Loading first ends the previous scene's objects, so a second Begin starts over with a
        // fresh login scene.
        SceneManager.LoadScene("Login-C#");
        Build();
        // Runs exactly one frame: with 0.1 the loop's bound is 0.05, so only time 0 passes, which
        // lets each Start run.
        return Act("wait " + FrameSeconds);
    }

    // Does what the UI would for one action, then runs frames; gives each scene that was shown, as it was left.
    public static List<string> Act(string line)
    {
        // Split in two at most, so the argument keeps its spaces, as in a message text.
        string[] word = line.Split(' ', 2);
        string arg = word.Length > 1 ? word[1] : string.Empty;
        // The default runs 30 frames: time goes 0, 0.1, and so on up to 2.9 under the bound 2.95;
        // the half-frame margin keeps float rounding from adding a 31st.
        float seconds = ActionSeconds;
        switch (word[0])
        {
            case "type":
                // The first word names a public field of Login, found by reflection: "type
                // LoginAccountInput jan" sets that field's text to jan, and with no text after the
                // name it becomes empty.
                string[] field = arg.Split(' ', 2);
                ((InputField)typeof(Login).GetField(field[0]).GetValue(login)).text = field.Length > 1 ? field[1] : string.Empty;
                break;
            // Only an active object of that name counts, so a button on a hidden page isn't found
            // and Find gives null.
            case "click": login.LoginMenuButtonManager(shown.Find(o => o.name == arg && o.activeInHierarchy)); break;
            case "remember": login.RememberMeToggle.isOn = arg == "on"; login.RememberMeToggleChange(); break;
            case "guest": login.GuestLoginButtonFunc(); break;
            case "facebook": login.LoginFunc(); break;
            // Only changes how many frames run; the invariant culture reads 0.1 the same in every
            // locale.
            case "wait": seconds = float.Parse(arg, CultureInfo.InvariantCulture); break;
            case "closebonus": bonus.CloseObject(bonus.BonusUI); break;
            case "level": FoodCore.nowlevel = int.Parse(arg); break;
            case "message": FoodCore.showmessagestr = arg; break;
            // This extra frame comes before the 3 s that follow, and the key is up again for all
            // of those.
            case "key": // held down for one frame
                Input.SetKey(Enum.Parse<KeyCode>(arg), true);
                Engine.Step(FrameSeconds);
                Input.SetKey(Enum.Parse<KeyCode>(arg), false);
                break;
        }
        var screen = new List<string>();
        for (float time = 0; time < seconds - FrameSeconds / 2 && !quit; time += FrameSeconds)
        {
            Engine.Step(FrameSeconds);
            // The game loaded a scene during this frame: the old scene's screen is kept before
            // building the new one, so the result lists both.
            if (SceneManager.GetActiveScene().name != built)
            {
                screen.AddRange(Screen());
                Build();
            }
        }
        screen.AddRange(Screen());
        return screen;
    }

    // The scene, then each active object with its text, input or toggle.
    static List<string> Screen() =>
        shown.Where(o => o.activeInHierarchy).Select(o => o.name + Show(o)).Prepend("scene: " + built).ToList();

    /// <summary>
    /// Text shows as it is, an input field in brackets and a toggle as on or off, as in
    /// "LoginAccountInput: [jan]"; an object with none of these shows only its name.
    /// </summary>
    static string Show(GameObject o) =>
        o.GetComponent<Text>() is Text text ? ": " + text.text
        : o.GetComponent<InputField>() is InputField input ? ": [" + input.text + "]"
        : o.GetComponent<Toggle>() is Toggle toggle ? (toggle.isOn ? ": on" : ": off") : string.Empty;

    /// <summary>
    /// A scene name other than the two here builds nothing, so its screen is only the scene line.
    /// </summary>
    static void Build()
    {
        shown.Clear();
        built = SceneManager.GetActiveScene().name;
        if (built == "Login-C#")
        {
            BuildLogin();
        }
        else if (built == "LevelSelection-c#")
        {
            BuildLevelSelection();
        }
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        shown.Add(made);
        return made;
    }

    /// <summary>
    /// AddComponent already sends Awake, and OnEnable where the object is active, before the caller
    /// assigns any fields; Start only comes with the next Engine.Step, after they are set.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static void BuildLogin()
    {
        login = Add<Login>("Login");
        login.LoginPage = Make("LoginPage");
        login.LoginAccountInput = Add<InputField>("LoginAccountInput", login.LoginPage);
        login.LoginPasswordInput = Add<InputField>("LoginPasswordInput", login.LoginPage);
        login.RememberMeToggle = Add<Toggle>("RememberMeToggle", login.LoginPage);
        Make("Button-login", login.LoginPage);
        Make("Button-gosignup", login.LoginPage);
        login.CreatePage = Make("CreatePage");
        login.CreateAccountInput = Add<InputField>("CreateAccountInput", login.CreatePage);
        login.CreatePasswordInput = Add<InputField>("CreatePasswordInput", login.CreatePage);
        login.CreateNameInput = Add<InputField>("CreateNameInput", login.CreatePage);
        Make("Button-signup", login.CreatePage);
        Make("Button-gologin", login.CreatePage);
        login.MessageBack = Make("MessageBack");
        login.MessageText = Add<Text>("MessageText", login.MessageBack);
        // Hidden after their children are made, so those children drop out of the screen and the
        // login page is the one left showing.
        login.CreatePage.SetActive(false);
        login.MessageBack.SetActive(false);
        // Added to an already hidden object, so MessageObject gets Awake now but OnEnable only
        // once MessageBack is shown.
        login.MessageBack.AddComponent<MessageObject>();
    }

    static void BuildLevelSelection()
    {
        var moneyText = Add<Text>("MoneyText");
        var dreamCoinText = Add<Text>("DreamCoinText");
        bonus = Add<DailyBonus>("DailyBonus");
        // DailyBonus and FoodCore are given the same two text objects.
        bonus.MoneyText = moneyText;
        bonus.DreamCoinText = dreamCoinText;
        bonus.BonusUI = Make("BonusUI");
        Add<Text>("BonusText", bonus.BonusUI);
        bonus.BonusUI.SetActive(false);
        food = Add<FoodCore>("FoodCore");
        food.MoneyText = moneyText;
        food.DreamCoinText = dreamCoinText;
        food.checkobj = new[] { Make("MainMenu"), Make("ChooseLevel") };
        food.showlevelcost = Add<Text>("showlevelcost");
        food.messageobj = Make("messageobj");
        food.messagetext = Add<Text>("messagetext", food.messageobj);
        food.messageobj.SetActive(false);
        food.messageobj.AddComponent<MessageObject>();
    }
}
