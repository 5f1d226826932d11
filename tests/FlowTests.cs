/*
 * Exercises menus and scene flow: home stage selection, the game and logic controllers,
 * scene-ending components and fading UI panels. Each test builds the components, often with
 * targets made inactive by Hidden so their activation can be observed, then calls public methods,
 * taps objects or fires animation events through Host as a scene would. Results are read from
 * active flags, Image alpha after a given time, playing AudioSource or Animation clips,
 * PlayerPrefs keys and the active scene name given by Scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>L: level flow and menus, started as a UI button or an animation event starts them.</summary>
public class FlowTests : Level
{
    /// <summary>
    /// Name of the scene Host has loaded; after a reset that names no scene, L1 expects it to be
    /// empty until a stage loads.
    /// </summary>
    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Starts the object inactive, so a test can see the code under test switch it on.
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject obj = Obj(name);
        obj.SetActive(false);
        return obj;
    }

    [Fact]
    public void L1_HomeOpensThePassedStagesFadesInAndLoadsTheTappedStage()
    {
        // Passes are recorded for stages 1 and 3; stage2 is expected to open with number2 turned
        // white, while stage3 stays hidden and number3 gray.
        PlayerPrefs.SetInt("number1Pass", 1);
        PlayerPrefs.SetInt("number3Pass", 1);
        HomeAction home = Add<HomeAction>("home");
        home.mask = Hidden("mask");
        Image mask = home.mask.AddComponent<Image>();
        home.stage2 = Hidden("stage2");
        home.stage3 = Hidden("stage3");
        home.tipWords = Hidden("tipWords");
        home.number2 = Add<SpriteRenderer>("2");
        home.number3 = Add<SpriteRenderer>("3");
        home.number2.color = home.number3.color = Color.gray;
        StageOnClickListener stage = home.stage2.AddComponent<StageOnClickListener>();
        stage.home = home;
        stage.stageName = "mitu Q3";
        StageOnClickListener locked = home.stage3.AddComponent<StageOnClickListener>();
        locked.home = home;
        locked.stageName = "mitu Q5.1";
        Host.Step();
        Assert.True(home.stage2.activeSelf && home.tipWords.activeSelf);
        Assert.False(home.stage3.activeSelf);
        Assert.Equal(Color.white, home.number2.color);
        Assert.Equal(Color.gray, home.number3.color);
        // The mask fades out: alpha about 0.5 at 1.5 s, and the mask is switched off by 3.1 s.
        Host.Run(1.5f);
        Near(0.5f, mask.color.a, 0.02f);
        Host.Run(1.6f);
        Assert.False(home.mask.activeSelf);

        // Tapping the hidden stage3 must leave the mask off; tapping stage2 turns it on, fades it
        // halfway in 1 s and loads its stageName about 2 s after the tap.
        Host.Tap(locked.gameObject);
        Assert.False(home.mask.activeSelf);
        Host.Tap(stage.gameObject);
        Assert.True(home.mask.activeSelf);
        Host.Run(1);
        Near(0.5f, mask.color.a, 0.02f);
        Assert.Equal("", Scene());
        Host.Run(1.05f);
        Assert.Equal("mitu Q3", Scene());
    }

    [Fact]
    public void L2_GameControlShowsTheIntroFadesItAndShowsTheEndMask()
    {
        GameControl game = Add<GameControl>("game");
        game.mask = Hidden("mask");
        Animation mask = game.mask.AddComponent<Animation>();
        game.intruduce = Hidden("intro");
        Image intro = game.intruduce.AddComponent<Image>();
        game.intruduce.AddComponent<HideDiban>();
        Host.Step();
        Assert.True(game.mask.activeSelf && game.intruduce.activeSelf);
        // StartGame arrives as an animation event and must start the AudioSource on the game
        // object.
        Host.AnimationEvent(game.gameObject, "StartGame");
        Assert.True(game.GetComponent<AudioSource>().isPlaying);
        Host.Run(0.5f);
        // After 0.5 s the intro image is expected at alpha about 0.65.
        Near(0.65f, intro.color.a, 0.02f);
        game.ShowEndMask();
        Assert.True(mask.IsPlaying("EndScene"));
    }

    [Theory]
    [InlineData("mitu Q4.1", "number2Pass", "mitu Q00")]
    [InlineData("mitu Q6.1", "number3Pass", "mitu Q00")]
    [InlineData("mitu Q5.1", "", "mitu Q6.1")]
    public void L2_TheMaskEndsTheSceneSavingTheStageAndLoadingTheNext(string scene, string saved, string next)
    {
        Host.Reset(scene);
        GameControl game = Add<GameControl>("game");
        MaskAction mask = Add<MaskAction>("mask");
        mask.game = game;
        Host.AnimationEvent(mask.gameObject, "EndScene");
        Assert.Equal(next, Scene());
        Assert.Equal(saved == "" ? 0 : 1, PlayerPrefs.GetInt(saved));
    }

    [Fact]
    public void L3_SceneControlAndSceneEndLoadTheirScenes()
    {
        Host.Reset("mitu Q3");
        SceneControl control = Add<SceneControl>("control");
        // Ending mitu Q3 records number1Pass while ending mitu Q2 leaves it at 0; both return to
        // mitu Q00, and SceneEnd loads mitu Q3.
        control.EndScene();
        Assert.Equal(1, PlayerPrefs.GetInt("number1Pass"));
        Assert.Equal("mitu Q00", Scene());
        Host.Reset("mitu Q2");
        Add<SceneControl>("control").EndScene();
        Assert.Equal(0, PlayerPrefs.GetInt("number1Pass"));
        Assert.Equal("mitu Q00", Scene());
        Add<SceneEnd>("end").EndScene();
        Assert.Equal("mitu Q3", Scene());
    }

    [Fact]
    public void L4_GameLogicStartsFadesTheChapterAndExits()
    {
        GameObject chapter = Obj("章节介绍");
        Image image = chapter.AddComponent<Image>();
        chapter.AddComponent<HideDiban>();
        GameLogic logic = Add<GameLogic>("logic");
        logic.player = logic.gameObject;
        logic.tipMask = Hidden("tipMask");
        Host.Step();
        // StartGame, sent as an animation event, shows tipMask, and the chapter image is at alpha
        // about 0.3 one second later.
        Host.AnimationEvent(logic.gameObject, "StartGame");
        Assert.True(logic.tipMask.activeSelf);
        Host.Run(1);
        Near(0.3f, image.color.a, 0.02f);
        // The first AudioSource is stopped, so the check sees only the click sound, expected on
        // the second AudioSource found on the object and its children.
        logic.GetComponent<AudioSource>().Stop();
        logic.PlayMoonBtnClickAudio();
        Assert.True(logic.GetComponentsInChildren<AudioSource>()[1].isPlaying);
        logic.ExitGame();
        Assert.Equal("mitu Q00", Scene());
    }

    [Fact]
    public void L5_GameInitHidesTheRoadAndShowsItWithTheHint()
    {
        CommonBasicCube tile = CommonTile("tile", 0, 0, 0);
        GameInit init = Add<GameInit>("init");
        init.hitWords = Hidden("hint");
        // OnGameEnter hides the RoadCube-tagged tile; StartGame shows it again along with the hint
        // object.
        init.OnGameEnter();
        Assert.False(tile.gameObject.activeSelf);
        init.StartGame();
        Assert.True(tile.gameObject.activeSelf);
        Assert.True(init.hitWords.activeSelf);
    }

    [Fact]
    public void L6_HideDibanFadesItsImagesAndEndsWhenTheTextIsGone()
    {
        HideDiban panel = Add<HideDiban>("panel");
        Image image = panel.gameObject.AddComponent<Image>();
        GameObject picture = Obj("picture");
        picture.transform.SetParent(panel.transform);
        picture.AddComponent<Image>().color = new Color(1, 1, 1, 0.35f);
        GameObject words = Obj("words");
        words.transform.SetParent(panel.transform);
        Text text = words.AddComponent<Text>();
        // The fade is checked over time: the panel image near alpha 0.58 after 0.6 s with the
        // faint picture child already off, the Text child off by 1.5 s, and the panel destroyed by
        // 2.5 s.
        panel.StartHide();
        Host.Run(0.6f);
        Near(0.58f, image.color.a, 0.02f);
        Assert.False(picture.activeSelf);
        Assert.True(words.activeSelf);
        Host.Run(0.9f);
        Assert.False(words.activeSelf);
        // A destroyed Unity object converts to false, so this checks the panel still exists.
        Assert.True(panel);
        Host.Run(1);
        Assert.False(panel);
    }

    [Fact]
    public void L7_StartButtonsShowAndTheWordsMaskGoes()
    {
        ShowStartBtn show = Add<ShowStartBtn>("show");
        show.btn = Hidden("start");
        Image image = show.btn.AddComponent<Image>();
        // ShowBtn activates the button at alpha 0 and fades it in: about 0.5 at 0.5 s and exactly
        // 1 by 1.1 s.
        show.ShowBtn();
        Assert.True(show.btn.activeSelf);
        Assert.Equal(0, image.color.a);
        Host.Run(0.5f);
        Near(0.5f, image.color.a, 0.03f);
        Host.Run(0.6f);
        Assert.Equal(1, image.color.a);

        ShowStartBtn_mishi mishi = Add<ShowStartBtn_mishi>("mishi");
        mishi.btn = Hidden("mishi start");
        // The mishi variant instead switches its own object off and shows its button at once.
        mishi.ShowBtn();
        Assert.False(mishi.gameObject.activeSelf);
        Assert.True(mishi.btn.activeSelf);

        GameObject words = Obj("words");
        words.AddComponent<WordsMaskDestroy>();
        Host.AnimationEvent(words, "DestroyThis");
        // Destroy takes effect at the end of the frame, so one step passes before the check.
        Host.Step();
        Assert.False(words);
    }
}
