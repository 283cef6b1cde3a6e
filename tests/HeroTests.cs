/*
 * Checks the hero's walking, dash, firing, bullet hits and death by feeding input commands through
 * the GameTest helpers to a freshly built scene and then reading state from the hero, the camera,
 * the sound manager and the menu. Each test clicks Play before it checks anything that happens
 * during play, because the game starts paused. Waits are in simulated seconds, so the distances
 * and counts below follow from the speeds and delays the game uses.
 */
using UnityEngine;
using Xunit;

public class HeroTests : GameTest
{
    [Fact]
    public void HeroWalksOnlyWhilePlayingAndStandsStillOnSpace()
    {
        // The base constructor leaves the game paused, so holding d before Play must leave the
        // hero exactly at x 0.
        Run("press d", "wait 0.5", "release d");
        Assert.Equal(0f, hero.transform.position.x);
        Click("Play");
        // One second of d should carry the hero about four units right. The extra 0.1 s lets the
        // camera settle on the hero's x before that is compared.
        Run("press d", "wait 1", "release d", "wait 0.1");
        Near(4f, hero.transform.position.x, 0.2f);
        Near(hero.transform.position.x, CameraFollow.instance.transform.position.x, 0.1f);
        Vector3 at = hero.transform.position;
        // With space held, pressing w must not move the hero at all, so the position is compared
        // exactly rather than within a tolerance.
        Run("press space", "press w", "wait 0.5", "release w", "release space");
        Assert.Equal(at, hero.transform.position);
    }

    [Fact]
    public void DashRushesTowardTheMouseOncePerDashDelay()
    {
        Click("Play");
        MotionBlur blur = CameraFollow.instance.GetComponent<MotionBlur>();
        // Putting the mouse at 1280,360 aims to the hero's right. A right click starts a dash,
        // which sets the camera's blur to 0.8 and adds exactly one swoosh sound.
        Run("mouse 1280 360", "press right", "wait 0.1", "release right");
        Assert.Equal(0.8f, blur.blurAmount);
        Assert.Single(SoundManager.instance.sounds, s => s.clip == SoundManager.instance.swoosh);
        // About 0.4 s after the press, the dash is over: the blur is back to 0 and the hero has
        // covered roughly 4.2 units.
        Wait(0.3f);
        Assert.Equal(0f, blur.blurAmount);
        Near(4.2f, hero.transform.position.x, 0.4f);
        float x = hero.transform.position.x;
        // A second dash inside the dash delay must not move the hero. After 0.5 s more, a dash is
        // allowed again and carries the hero over 3 units.
        Run("press right", "wait 0.3", "release right");
        Assert.Equal(x, hero.transform.position.x);
        Wait(0.5f);
        Run("press right", "wait 0.3", "release right");
        Assert.True(hero.transform.position.x > x + 3f);
    }

    [Fact]
    public void FireSendsBulletsTowardTheAimAtMostEveryFireDelay()
    {
        Click("Play");
        // Holding fire for one second with the aim to the right should produce three or four
        // bullets, which bounds the fire delay. Each must be a player bullet moving right at more
        // than 20 units/s.
        Run("mouse 1280 360", "wait 0.3", "press left", "wait 1", "release left");
        Bullet[] bullets = All<Bullet>();
        Assert.InRange(bullets.Length, 3, 4);
        Assert.All(bullets, b => Assert.True(b.player && b.rigidbody2D.velocity.x > 20f));
        Wait(1.5f);
        Assert.Empty(All<Bullet>());
    }

    [Fact]
    public void BulletDiesAfterFiveHits()
    {
        Click("Play");
        // Six coins lie in a row at x -2, -4 and so on down to -12. The player bullet starts at x
        // 0 and flies left through them.
        for (int i = 1; i <= 6; i++)
            Spawn<BonusCoin>(GameController.instance.coinPrefab, new Vector3(-2f * i, 5f, 0f));
        Bullet bullet = Shoot(new Vector3(0f, 5f, 0f), new Vector3(1f, 5f, 0f), true);
        // The bullet should be destroyed at its fifth hit, near the coin at x -10, so it never
        // reaches the sixth coin. Bullet hits leave all six coins counted by the GameController.
        WaitFor(() => bullet == null, 1f);
        Assert.InRange(bullet.transform.position.x, -11f, -9f);
        Assert.Equal(6, GameController.instance.coins.Count);
    }

    [Fact]
    public void EnemyBulletTakesALifeAndTheLastOneEndsTheGame()
    {
        Click("Play");
        // An enemy bullet starting 3 units right of the hero and flying left hits it. Health drops
        // from 6 to 5, the third heart turns half, the hit animation runs at full weight, blood is
        // attached and the hero is knocked left.
        Shoot(new Vector3(3f, 0f, 0f), new Vector3(4f, 0f, 0f), false);
        Wait(0.3f);
        Assert.Equal(5f, hero.currentHealth);
        Assert.False(menu.full3.enabled);
        Assert.True(menu.half3.enabled);
        Assert.Equal(1f, hero.animation["hit"].weight);
        Assert.NotNull(hero.transform.FindChild("Blood(Clone)"));
        Assert.True(hero.transform.position.x < -0.1f);

        // The kills, dots and health are preset so that the next hit is lethal and the final
        // screen shows known numbers.
        GameController.instance.enemiesKilled = 2;
        GameController.instance.dotsGathered = 1;
        hero.currentHealth = 1f;
        Wait(2f);
        Shoot(hero.transform.position + new Vector3(3f, 0f, 0f), hero.transform.position + new Vector3(4f, 0f, 0f), false);
        Wait(0.3f);
        // The lethal hit ends the game: play is paused, the death effect and death sound appear,
        // the hero is hidden, every bullet is removed and the menu music replaces the game music.
        Assert.True(GameCommunication.paused);
        Assert.Contains(All<Transform>(), t => t.name == "HeroDeath(Clone)");
        Assert.Contains(SoundManager.instance.sounds, s => s.clip == SoundManager.instance.death);
        Assert.False(hero.myRenderer.enabled);
        Assert.Empty(All<Bullet>());
        Assert.True(SoundManager.instance.musicMenu.isPlaying && !SoundManager.instance.music.isPlaying);
        Assert.True(menu.youDiedAnimation.activeInHierarchy);
        Assert.False(menu.gameGUI.activeInHierarchy);
        // The "you died" animation is still shown about 4.9 s after the hit and gone 0.2 s later,
        // when the game-over menu appears.
        Wait(4.6f);
        Assert.True(menu.youDiedAnimation.activeInHierarchy);
        Wait(0.2f);
        Assert.False(menu.youDiedAnimation.activeInHierarchy);
        Assert.True(menu.gameoverMenu.activeInHierarchy);
        // With 2 kills and 1 dot after under three seconds of play, the screen must show a time of
        // 2 and 102 points.
        Assert.Equal("2", menu.killsText.text);
        Assert.Equal("1", menu.dotsText.text);
        Assert.Equal("2", menu.timeText.text);
        Assert.Equal("102", menu.pointsText.text);
    }

    [Fact]
    public void HudPointsFollowKillsAndDots()
    {
        // The HUD points follow the counters while playing. Here 1 kill and 2 dots must read 125,
        // within one 0.1 s wait.
        Click("Play");
        GameController.instance.enemiesKilled = 1;
        GameController.instance.dotsGathered = 2;
        Wait(0.1f);
        Assert.Equal("125", menu.pointsParent.GetComponent<TextMesh>().text);
    }
}
