// Example host: does the engine's part for src/: builds the scenes, sends the messages, plays a race.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Console = System.Console;

// The first value is the FailTimer's starting seconds, and the second is the lap time by which the
// car reaches the last of the three gates. Arguments replace them in order, so passing only 30
// gives 30 and 45.
float[] times = { 60, 45 };
for (int i = 0; i < args.Length; i++)
    times[i] = float.Parse(args[i]);
// Holds the scripts that have already had Awake and Start. Loaded adds each script here, so
// objects kept across a load are not woken a second time.
HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
GameObject carCamera = null;
bool quit = false;
// MenuQuit raises quitting on the second menu visit, which ends this loop. Until then, the
// scripts' own LoadLevel calls switch loadedLevelName between the two scenes.
Application.quitting += () => quit = true;
Application.LoadLevel("Menu");
while (!quit)
    if (Application.loadedLevelName == "Menu")
        Menu();
    else
        Race();
Console.WriteLine("quit");

// Returns the enabled scripts on active objects, optionally only those on one object. It is called
// anew for each message, so objects switched on during a frame are reached.
MonoBehaviour[] Scripts(GameObject on = null) =>
    Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled && (on == null || s.gameObject == on)).ToArray();

// Calls a public method of that name by reflection, as the engine's messages do; a script without
// such a method is skipped.
void Send(MonoBehaviour[] scripts, string message, params object[] args)
{
    foreach (MonoBehaviour script in scripts)
        script.GetType().GetMethod(message)?.Invoke(script, args);
}

GameObject Make(string name, string tag = null, GameObject parent = null, bool active = true)
{
    GameObject g = new GameObject(name);
    g.tag = tag;
    g.activeSelf = active;
    g.transform.parent = parent?.transform;
    return g;
}

T Add<T>(string name, bool active = true) where T : Component => Make(name, null, null, active).AddComponent<T>();

void Loaded(int level)
{
    // started.Add returns true only the first time, so fresh holds the scripts new to this scene.
    // Awake runs on them, then OnLevelWasLoaded on every script, then Start on the new ones.
    MonoBehaviour[] fresh = Scripts().Where(started.Add).ToArray();
    Send(fresh, "Awake");
    Send(Scripts(), "OnLevelWasLoaded", level);
    Send(fresh, "Start");
    // The car and its camera are built only in Menu, so in the race they are found here only
    // because the menu script keeps their holder across the load.
    Console.WriteLine($"loaded {Application.loadedLevelName}: car at {GameObject.FindWithTag("TheCar").transform.position}, "
        + $"canvas {GameObject.FindWithTag("canvas").GetComponent<Canvas>().renderMode}, car camera on: {carCamera.activeSelf}");
}

void Menu()
{
    DemoSceneBootstrap menu = Add<DemoSceneBootstrap>("Menu");
    menu.TheCars = Make("TheCars", "Thingys");
    menu.TheCars.AddComponent<DontDestroyOnLoad>();
    Make("Car Collider", "Car Collider", Make("Car", "TheCar", menu.TheCars)).AddComponent<Collider>();
    menu.CarCamera = carCamera = Make("Car Camera", null, menu.TheCars, false);
    menu.canvas = Make("Canvas", "canvas");
    menu.canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
    menu.canvas.AddComponent<CanvasRenderSetter>();
    Loaded(0);
    // Only the race loop advances frameCount, so zero means the first menu visit, which starts the
    // race; later visits report what is left and quit.
    if (Time.frameCount == 0)
    {
        menu.ActivateTheThingys();
        menu.LoadLevel();
        return;
    }
    // Any race object still kept would add to these counts beside the one Thingys and one TheCar
    // just made.
    Console.WriteLine($"back in the menu: {GameObject.FindGameObjectsWithTag("Thingys").Length} Thingys, "
        + $"{GameObject.FindGameObjectsWithTag("TheCar").Length} TheCar");
    menu.gameObject.AddComponent<MenuQuit>().Quit();
}

void Race()
{
    Camera main = Make("Main Camera", "MainCamera").AddComponent<Camera>();
    main.clearFlags = CameraClearFlags.SolidColor;
    main.backgroundColor.b = 1;
    TeleportOnLevelLoaded start = Add<TeleportOnLevelLoaded>("Start");
    start.transform.position = new Vector3(0, 0, 100);
    start.Destination = start.transform;
    FinishCheckPoint finish = Add<FinishCheckPoint>("Finish", false);
    finish.BackToMenu = Add<LoadTheLevel>("Back To Menu", false).gameObject;
    CheckPoint first = Add<CheckPoint>("CheckPoint 1"), second = Add<CheckPoint>("CheckPoint 2", false);
    first.DeActiveSelf = first.gameObject;
    first.NextCheckPoint = second.DeActiveSelf = second.gameObject;
    second.NextCheckPoint = finish.gameObject;
    FailTimer timer = Add<FailTimer>("Timer");
    timer.FinalCheckPoint = finish.gameObject;
    timer.YouFailed = Make("You Failed", null, null, false);
    timer.timer = times[0];
    timer.displayText = timer.gameObject.AddComponent<Text>();
    timer.timeText = timer.gameObject.AddComponent<Text>();
    PauseMenu pause = Add<PauseMenu>("Pause");
    Resume resume = Add<Resume>("Resume", false);
    pause.Resume = resume.PausePanel = resume.gameObject;
    pause.Quit = resume.Quit = Add<PauseQuit>("Quit", false).gameObject;
    Rotate prop = Add<Rotate>("Prop");
    prop.speed = new Vector3(0, 90, 0);
    Renderer ball = Add<Renderer>("Ball");
    ball.gameObject.layer = 8;
    ball.materials = new[] { new Material(), new Material() };
    Make("Ball Child", null, ball.gameObject).AddComponent<Renderer>().materials = new[] { new Material() };
    RealReflection reflection = ball.gameObject.AddComponent<RealReflection>();
    reflection.alsoOnChilds = reflection.oneFacePerFrame = true;
    Loaded(1);

    GameObject[] gates = { first.gameObject, second.gameObject, finish.gameObject };
    Collider car = GameObject.FindWithTag("Car Collider").GetComponent<Collider>();
    // Frames are a fixed 0.02 s. Scaled time, and so lap, grows only while timeScale is above
    // zero.
    Time.unscaledDeltaTime = 0.02f;
    float lap = 0;
    int next = 0, pausedAt = 0;
    while (!finish.BackToMenu.activeSelf && !timer.YouFailed.activeSelf)
    {
        Time.frameCount++;
        lap += Time.deltaTime;
        // With the default 45 s lap the gates come at 15, 30 and 45 s. next++ runs only once a
        // gate's time is reached, and it advances even if that gate is inactive, so such a gate is
        // never entered.
        if (next < 3 && lap >= times[1] * (next + 1) / 3 && gates[next++].activeSelf)
        {
            Send(Scripts(gates[next - 1]), "OnTriggerEnter", car);
            Console.WriteLine($"passed {gates[next - 1].name} at {lap:F1} s");
        }
        Send(Scripts(), "Update");
        Send(Scripts(), "LateUpdate");
        // Prints every 250 frames, which is every 5 s of unscaled time.
        if (Time.frameCount % 250 == 0)
            Console.WriteLine($"timer {timer.displayText.text}, clock {timer.timeText.text}, prop at {prop.transform.eulerAngles}, "
                + $"cube faces {ball.materials[0].GetTexture("_Cube").faces}");
        // Pauses once at half the lap (22.5 s by default) and resumes 100 frames, or 2 s unscaled,
        // later; on every other frame continue skips the print.
        if (pausedAt == 0 && lap >= times[1] / 2)
        {
            pause.Pause();
            pausedAt = Time.frameCount;
        }
        else if (pausedAt > 0 && Time.frameCount == pausedAt + 100)
            resume.TheResume();
        else
            continue;
        Console.WriteLine($"{(pausedAt == Time.frameCount ? "paused" : "resumed")}: timeScale {Time.timeScale}, timer {timer.displayText.text}");
    }
    // BackToMenu being shown means the finish was reached; otherwise the timer ran out, and the
    // fail path leaves through the pause menu's quit.
    if (finish.BackToMenu.activeSelf)
    {
        Console.WriteLine($"finished with {timer.displayText.text} left");
        finish.BackToMenu.GetComponent<LoadTheLevel>().LoadLevel();
        return;
    }
    pause.Pause();
    Console.WriteLine($"failed at {lap:F1} s of the lap, paused: timeScale {Time.timeScale}");
    pause.Quit.GetComponent<PauseQuit>().LoadLevel();
}
