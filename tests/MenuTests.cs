/*
 * Covers the main menu, the pause and game-over screens, the sound toggle and the heart display,
 * using the same input commands and waits on a freshly built scene. Menu objects are looked up by
 * name through Program.Find. Results are judged by which GameObjects are active, which renderers
 * are enabled, which music is playing and what Host records for quit and URL requests.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuComesUpWithTheDotAndTheFloatingPlayButton()
    {
        // The Play button floats. Within 2.5 s it rises nearly a unit above its starting height,
        // then returns to it.
        Transform play = Program.Find("Play").transform;
        float y = play.position.y;
        Wait(0.1f);
        // The dot starts fully transparent. About 5 s later it sits at finalDotPosition with alpha
        // 1.
        Assert.Equal(0f, menu.dot.renderer.material.color.a);
        WaitFor(() => play.position.y > y + 0.95f, 2.5f);
        WaitFor(() => play.position.y < y + 0.05f, 2.5f);
        Wait(0.5f);
        Near(menu.finalDotPosition.localPosition.y, menu.dot.transform.localPosition.y, 0.01f);
        Near(1f, menu.dot.renderer.material.color.a, 0.01f);
        Assert.True(menu.mainMenu.activeInHierarchy);
        Assert.True(SoundManager.instance.musicMenu.isPlaying);
    }

    [Fact]
    public void PlayStartsTheGame()
    {
        Click("Play");
        Assert.False(menu.mainMenu.activeInHierarchy);
        // Play shows the game GUI with its hearts and points, resets health to 6 and points to 0,
        // switches from menu music to game music and gives the speed zone its on texture.
        Assert.True(menu.gameGUI.activeInHierarchy && menu.hearthParent.gameObject.activeInHierarchy && menu.pointsParent.gameObject.activeInHierarchy);
        Assert.True(hero.myRenderer.enabled);
        Assert.Equal(6f, hero.currentHealth);
        Assert.Equal("0", menu.pointsParent.GetComponent<TextMesh>().text);
        Assert.True(SoundManager.instance.music.isPlaying);
        Assert.False(SoundManager.instance.musicMenu.isPlaying);
        Assert.Same(BackCheck.instance.on, BackCheck.instance.renderer.sharedMaterial.mainTexture);
        // The GUI icons are still visible 2.5 s after Play. By 5.5 s the icons, texts and power-up
        // texts have all faded to alpha 0.
        FadeOut fade = menu.gameGUI.GetComponent<FadeOut>();
        Wait(2.5f);
        Assert.True(fade.iconsMaterial.color.a > 0f);
        Wait(3f);
        Assert.True(fade.iconsMaterial.color.a <= 0f && fade.textsMaterial.color.a <= 0f && fade.powerUpsTextMaterial.color.a <= 0f);
    }

    [Fact]
    public void DestroyedScriptsLeaveTheGameEvents()
    {
        Click("Play");
        // Destroying every root object must make each script leave the game events, so every
        // private static field of GameCommunication ends up null. The 0.1 s wait lets the
        // destruction take effect.
        foreach (Transform root in All<Transform>().Where(t => t.parent == null))
            Object.Destroy(root.gameObject);
        Wait(0.1f);
        foreach (FieldInfo field in typeof(GameCommunication).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            Assert.Null(field.GetValue(null));
    }

    [Fact]
    public void ButtonsAnswerTheMouse()
    {
        Transform play = Program.Find("Play").transform;
        // Hovering over Play turns its outline on and holds the button within 0.15 of its height
        // for a second. Moving away turns the outline off, and the button rises again.
        Run("wait 0.1", "point Play", "wait 0.1");
        PlayButtonScript playScript = play.GetComponent<PlayButtonScript>();
        Assert.True(playScript.outline.enabled);
        float y = play.position.y;
        Wait(1f);
        Near(y, play.position.y, 0.15f);
        Run("mouse 0 0", "wait 0.1");
        Assert.False(playScript.outline.enabled);
        Wait(1.3f);
        float paused = play.position.y;
        Wait(0.2f);
        Assert.True(play.position.y > paused);

        Transform credits = Program.Find("Credits").transform;
        // Holding the mouse down on Credits shrinks it below 95% of its scale of 3. Releasing the
        // button away from Credits restores the scale to 3.
        Run("point Credits", "press left", "wait 0.5");
        Assert.True(credits.localScale.x < 3f * 0.95f);
        Run("mouse 0 0", "release left", "wait 0.6");
        Near(3f, credits.localScale.x, 0.01f);

        Renderer highlight = Program.Find("ExitHighlight").renderer;
        // Pressing on Exit lights its highlight. Dragging off before the release turns the
        // highlight off and does not quit, so only a release over the button counts as a click.
        Run("point Exit", "press left", "wait 0.1");
        Assert.True(highlight.enabled);
        Run("mouse 0 0", "wait 0.1", "release left", "wait 0.1");
        Assert.False(highlight.enabled);
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void SoundButtonTogglesTheMenuMusicAndItsIcons()
    {
        // The Sound button's state starts true. Each click flips it, stops or restarts the menu
        // music and swaps the on and off icons.
        Button sound = Program.Find("Sound").GetComponent<Button>();
        Wait(0.1f);
        Assert.True(menu.soundOn.enabled && !menu.soundOff.enabled);
        Click("Sound");
        Assert.False(sound.state);
        Assert.False(SoundManager.instance.musicMenu.isPlaying);
        Assert.True(menu.soundOff.enabled && !menu.soundOn.enabled);
        Click("Sound");
        Assert.True(sound.state);
        Assert.True(SoundManager.instance.musicMenu.isPlaying);
        Assert.True(menu.soundOn.enabled && !menu.soundOff.enabled);

        // With sound turned off before Play, neither the game music nor, once the game ends, the
        // menu music starts.
        Click("Sound");
        Click("Play");
        Assert.False(SoundManager.instance.music.isPlaying);
        GameCommunication.CallGameEnd();
        Assert.False(SoundManager.instance.musicMenu.isPlaying);
    }

    [Fact]
    public void GameOverScreenPlaysAgainOrQuitsToTheMainMenu()
    {
        Click("Play");
        GameController.instance.enemiesKilled = 3;
        // Losing all six lives ends the game. The 5.1 s wait covers the death animation, after
        // which the game-over menu is shown.
        hero.LoseLive(6);
        Wait(5.1f);
        // Play Again restarts at once: the game GUI is back, health is 6, points are 0 and the
        // game is no longer paused.
        Click("Play Again");
        Assert.False(menu.gameoverMenu.activeInHierarchy);
        Assert.True(menu.gameGUI.activeInHierarchy);
        Assert.Equal(6f, hero.currentHealth);
        Assert.Equal(0, GameController.instance.points);
        Assert.False(GameCommunication.paused);

        // Quit on the next game-over screen returns to the main menu, and Play from there starts a
        // new game.
        GameCommunication.CallGameEnd();
        Wait(5.1f);
        Click("Quit");
        Assert.True(menu.mainMenu.activeInHierarchy);
        Assert.False(menu.gameoverMenu.activeInHierarchy);
        Click("Play");
        Assert.True(menu.gameGUI.activeInHierarchy);
        Assert.False(GameCommunication.paused);
    }

    [Fact]
    public void EscapePausesAndResumeRestoresTimeAndObstacleVelocity()
    {
        Click("Play");
        // An obstacle is placed 6 units right of and 6 units above the hero and pushed with
        // MoveInWorldSpace. Its velocity is saved so it can be compared after resuming.
        ObstacleObject obstacle = Spawn<ObstacleObject>(Resources.Load<GameObject>("Obstacles/Obstacle1").transform, hero.transform.position + new Vector3(6f, 6f, 0f));
        Wait(0.1f);
        obstacle.MoveInWorldSpace(150f);
        Wait(0.1f);
        Vector2 velocity = obstacle.Body2D.velocity;
        // Escape opens the pause menu and sets timeScale to 0. After that, Time.time and the
        // obstacle stay frozen, while hovering still animates the Resume button.
        Run("press escape", "wait 0.1", "release escape");
        Assert.True(menu.pauseMenu.activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);
        float time = Time.time;
        Vector3 position = obstacle.transform.position;
        Transform resume = Program.Find("Resume").transform;
        Vector3 resumeAt = resume.position;
        Run("point Resume", "wait 0.5");
        Assert.NotEqual(resumeAt, resume.position);
        Assert.Equal(time, Time.time);
        Assert.Equal(position, obstacle.transform.position);
        // The velocity is zeroed while paused, so the check after Resume proves that Resume puts
        // the saved velocity back rather than the body keeping its own.
        obstacle.Body2D.velocity = Vector2.zero;
        Wait(2f);
        Click("Resume");
        Assert.False(menu.pauseMenu.activeInHierarchy);
        Assert.Equal(1f, Time.timeScale);
        Near(velocity.x, obstacle.Body2D.velocity.x, 0.01f);
        Near(velocity.y, obstacle.Body2D.velocity.y, 0.01f);

        Run("press escape", "wait 0.1", "release escape");
        // Exit on the pause menu quits the game.
        Click("Pause Exit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void CreditsOpensTheVideoAndExitQuits()
    {
        Wait(0.1f);
        // The credits video texture is playing on the main menu. Clicking Credits makes Host open
        // a URL without quitting, and Exit quits.
        Assert.True(((MovieTexture)Program.Find("CreditsVideo").renderer.material.mainTexture).isPlaying);
        Click("Credits");
        Assert.Equal("http://credits.example/video", Host.OpenedURL);
        Assert.False(Host.QuitRequested);
        Click("Exit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SetLifesDrawsFullAndHalfHearts()
    {
        // Each row gives, for 0 to 6 lives, how many full and how many half heart renderers are
        // enabled, counted from the first heart. Full is lives/2 rounded down and half is lives/2
        // rounded up, so a half renderer stays on under each full one. For example, 3 lives turns
        // on full1, half1 and half2.
        int[,] expected = { { 0, 0 }, { 0, 1 }, { 1, 1 }, { 1, 2 }, { 2, 2 }, { 2, 3 }, { 3, 3 } };
        for (int lifes = 0; lifes <= 6; lifes++)
        {
            menu.SetLifes(lifes);
            Renderer[] full = { menu.full1, menu.full2, menu.full3 };
            Renderer[] half = { menu.half1, menu.half2, menu.half3 };
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(i < expected[lifes, 0], full[i].enabled);
                Assert.Equal(i < expected[lifes, 1], half[i].enabled);
            }
        }
    }
}
