/*
 * Runs the game scripts against the stubbed engine by building tagged objects by hand and calling
 * their message methods directly. Each test then checks active flags, texts, positions, textures
 * and Time.timeScale. The constructor resets the shared static scene and time before each test,
 * using half-second frames so one Update moves timers and angles by a readable amount. Tagged
 * makes an object named after its tag, and Timer wires a FailTimer with two texts, an inactive
 * YouFailed and an active Finish.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from an empty scene.
    /// </summary>
    public ScriptTests()
    {
        GameObject.all.Clear();
        Time.timeScale = 1;
        Time.unscaledDeltaTime = 0.5f;
    }

    static GameObject Tagged(string tag, bool active = true)
    {
        GameObject g = new GameObject(tag);
        g.tag = tag;
        g.activeSelf = active;
        return g;
    }

    static T Tagged<T>(string tag) where T : Component => Tagged(tag).AddComponent<T>();

    static FailTimer Timer(float seconds)
    {
        FailTimer timer = Tagged<FailTimer>("Timer");
        timer.timer = seconds;
        timer.displayText = timer.gameObject.AddComponent<Text>();
        timer.timeText = timer.gameObject.AddComponent<Text>();
        timer.YouFailed = Tagged("YouFailed", false);
        timer.FinalCheckPoint = Tagged("Finish");
        return timer;
    }

    [Fact]
    public void CheckPointTurnsOnTheNextOnlyForTheCar()
    {
        CheckPoint point = Tagged<CheckPoint>("CheckPoint");
        point.NextCheckPoint = Tagged("Next", false);
        point.DeActiveSelf = point.gameObject;
        // A collider whose tag is not Car Collider changes nothing; the car's collider hides this
        // gate and shows the next.
        point.OnTriggerEnter(Tagged<Collider>("Other"));
        Assert.True(point.gameObject.activeSelf && !point.NextCheckPoint.activeSelf);
        point.OnTriggerEnter(Tagged<Collider>("Car Collider"));
        Assert.True(!point.gameObject.activeSelf && point.NextCheckPoint.activeSelf);
    }

    [Fact]
    public void FinishShowsBackToMenuAndHidesTheCanvas()
    {
        FinishCheckPoint finish = Tagged<FinishCheckPoint>("Finish");
        finish.BackToMenu = Tagged("BackToMenu", false);
        GameObject canvas = Tagged("canvas");
        finish.OnTriggerEnter(Tagged<Collider>("Car Collider"));
        Assert.True(finish.BackToMenu.activeSelf && !canvas.activeSelf);
    }

    [Fact]
    public void FailTimerCountsDownAndShowsMinutesAndSeconds()
    {
        // 126.2 − 0.5 leaves 125.7 s, shown as 2 minutes and 5 whole seconds.
        FailTimer timer = Timer(126.2f);
        timer.Update();
        Assert.Equal("2 : 05", timer.displayText.text);
        Assert.Matches(@"^\d+:\d+:\d+$", timer.timeText.text);
        // Once the level is finished the countdown stops: the value stays at 125.7, and later
        // Updates only redraw the text from whatever timer holds.
        timer.isFinishedLevel = true;
        timer.Update();
        Assert.Equal(125.7f, timer.timer, 3);
        timer.timer = 70;
        timer.Update();
        Assert.Equal("1 : 10", timer.displayText.text);
        // 69.5 shows as 1 : 09, so seconds are cut off, not rounded.
        timer.timer = 69.5f;
        timer.Update();
        Assert.Equal("1 : 09", timer.displayText.text);
    }

    [Fact]
    public void FailTimerRunningOutFailsTheRace()
    {
        FailTimer timer = Timer(0.1f);
        GameObject canvas = Tagged("canvas");
        // 0.1 − 0.5 runs out within one frame; the second Update must not throw once the race has
        // failed.
        timer.Update();
        Assert.True(timer.YouFailed.activeSelf && !canvas.activeSelf && !timer.FinalCheckPoint.activeSelf);
        timer.Update();
    }

    [Fact]
    public void PauseFreezesTheTimerUntilResume()
    {
        PauseMenu pause = Tagged<PauseMenu>("Pause");
        Resume resume = pause.gameObject.AddComponent<Resume>();
        pause.Quit = resume.Quit = Tagged("Quit", false);
        pause.Resume = resume.PausePanel = Tagged("Resume", false);
        FailTimer timer = Timer(30);
        // While paused, a 0.5 s frame leaves the timer at 30; resuming brings timeScale back to 1
        // and hides both panels.
        pause.Pause();
        timer.Update();
        Assert.True(timer.timer == 30 && pause.Quit.activeSelf && pause.Resume.activeSelf);
        resume.TheResume();
        Assert.True(Time.timeScale == 1 && !pause.Quit.activeSelf && !pause.Resume.activeSelf);
    }

    [Fact]
    public void QuitToMenuDestroysThePersistentObjects()
    {
        foreach (bool paused in new[] { true, false })
        {
            // timeScale 0 stands for a paused game. The pause menu's quit restores it to 1 while
            // the back-to-menu script leaves it at 0, and both remove even the kept objects.
            Time.timeScale = 0;
            Application.loadedLevelName = null;
            Object.DontDestroyOnLoad(Tagged("Thingys"));
            Object.DontDestroyOnLoad(Tagged("canvas"));
            if (paused)
                Tagged<PauseQuit>("Quit").LoadLevel();
            else
                Tagged<LoadTheLevel>("BackToMenu").LoadLevel();
            Assert.Empty(GameObject.all);
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Equal(paused ? 1 : 0, Time.timeScale);
        }
    }

    [Fact]
    public void MenuKeepsTheCarsAndTheCanvasAcrossTheLoad()
    {
        DemoSceneBootstrap menu = Tagged<DemoSceneBootstrap>("Menu");
        menu.TheCars = Tagged("Thingys");
        menu.canvas = Tagged("canvas");
        menu.CarCamera = Tagged("CarCamera", false);
        // The camera is a child of TheCars, so it survives the load with it, while the unkept Menu
        // object is destroyed, leaving the other three in creation order.
        menu.CarCamera.transform.parent = menu.TheCars.transform;
        Application.loadedLevelName = "Menu";
        menu.Awake();
        menu.ActivateTheThingys();
        menu.LoadLevel();
        Assert.True(menu.CarCamera.activeSelf);
        Assert.Equal(new[] { menu.TheCars, menu.canvas, menu.CarCamera }, GameObject.all);
        Assert.NotEqual("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void MenuQuitRaisesQuitting()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Tagged<MenuQuit>("Menu").Quit();
        Assert.True(quit);
    }

    [Fact]
    public void LevelOneMovesTheCarToTheStartAndSetsTheCanvasMode()
    {
        GameObject car = Tagged("TheCar");
        TeleportOnLevelLoaded start = Tagged<TeleportOnLevelLoaded>("Start");
        start.Destination = start.transform;
        start.transform.position = new Vector3(5, 0, 20);
        CanvasRenderSetter setter = Tagged<CanvasRenderSetter>("canvas");
        Canvas canvas = setter.gameObject.AddComponent<Canvas>();
        setter.renderMode = RenderMode.ScreenSpaceCamera;
        // The enum order lets one loop check both levels: level 0 leaves the car at z 0 with
        // ScreenSpaceOverlay, and level 1 moves it to the start's z 20 with ScreenSpaceCamera.
        foreach (int level in new[] { 0, 1 })
        {
            start.OnLevelWasLoaded(level);
            setter.OnLevelWasLoaded(level);
            Assert.Equal(level * 20, car.transform.position.z);
            Assert.Equal((RenderMode)level, canvas.renderMode);
        }
    }

    [Fact]
    public void RotateTurnsBySpeedTimesTime()
    {
        Rotate prop = Tagged<Rotate>("Prop");
        prop.speed = new Vector3(10, 20, 0);
        prop.Start();
        Vector3 start = prop.transform.eulerAngles;
        Assert.InRange(start.x, 0, 10);
        // Start picks an angle proportional to speed, with x in 0..10 and y twice x; one 0.5 s
        // Update then adds speed × 0.5 = (5, 10, 0).
        Assert.Equal(start.x * 2, start.y, 3);
        prop.Update();
        Assert.Equal(start + new Vector3(5, 10, 0), prop.transform.eulerAngles);
    }

    [Fact]
    public void RealReflectionRendersTheCubemapOntoTheMaterials()
    {
        Camera main = Tagged<Camera>("MainCamera");
        main.clearFlags = CameraClearFlags.SolidColor;
        main.backgroundColor.b = 1;
        Renderer[] renderers = new Renderer[5];
        for (int i = 0; i < 5; i++)
        {
            renderers[i] = new GameObject("Renderer", typeof(Renderer)).GetComponent<Renderer>();
            renderers[i].materials = new[] { new Material(), new Material() };
            // i % 3 makes renderers 0 and 3 roots, 1 a child of 0, 2 a child of 1 and 4 a child of
            // 3.
            renderers[i].transform.parent = i % 3 == 0 ? null : renderers[i - 1].transform;
        }
        // With default settings, renderer 3 puts its cubemap on its own materials only, not on its
        // child 4.
        renderers[3].gameObject.AddComponent<RealReflection>().Start();
        RealReflection reflection = renderers[0].gameObject.AddComponent<RealReflection>();
        reflection.reflectLayers = 1 << 8;
        reflection.alsoOnChilds = reflection.oneFacePerFrame = true;
        reflection.Start();
        // The hidden camera made by the last Start is the newest object.
        Camera cam = GameObject.all.Last().GetComponent<Camera>();
        RenderTexture cube = renderers[0].materials[1].GetTexture("_Cube"), other = renderers[3].materials[1].GetTexture("_Cube");
        // A face mask of 63 sets all six face bits, so Start renders the whole cubemap once.
        Assert.True(cam.gameObject.hideFlags == HideFlags.HideAndDontSave && !cam.enabled && cam.cullingMask == 1 << 8
            && cam.farClipPlane == 50 && cam.clearFlags == CameraClearFlags.SolidColor && cam.backgroundColor.b == 1
            && cube.isCubemap && other.isCubemap && cube.faces == 63);
        // alsoOnChilds reaches only direct children: renderer 1 shares renderer 0's cubemap, while
        // grandchild 2 gets none.
        Assert.Equal(new[] { cube, cube, cube, cube, null, null, other, other, null, null },
            renderers.SelectMany(r => r.materials).Select(m => m.GetTexture("_Cube")));
        Time.frameCount = 8;
        reflection.LateUpdate();
        // With oneFacePerFrame, frame 8 renders only face bit 2.
        Assert.Equal(1 << 2, cube.faces);
        reflection.OnDisable();
        reflection.LateUpdate();
        // After OnDisable the camera's component is gone, and material 0 no longer holds the old
        // cubemap.
        Assert.False(cam.GetComponent<Camera>() || cube == renderers[0].materials[0].GetTexture("_Cube"));
        Assert.NotNull(GameObject.all.Last().GetComponent<Camera>());
    }
}
