/*
 * Drives the pause menu of LEVEL02 with simulated key presses and checks its state after each
 * step. Every fact boots the level through Start, which returns the pause controller found in the
 * scene. Press, Hold and AssertPaused are the shared steps: keys go in one at a time with frames
 * run between them, and pause is checked from three separate places. The menu has five entries
 * indexed 0 to 4, and the facts pick them by moving from entry 0 with wrap: continue, attacks,
 * controls, audio options and return to menu.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 11, jobs 32 to 35: the pause menu of the level that play builds and the screens it opens (audio options,
/// attacks list, return to menu), driven by both players' keys while time stands still.
/// </summary>
public class PauseTests
{
    /// <summary>
    /// Looked up again on every access, so it always returns the controller of the level currently
    /// loaded; FindObjectOfType gives null when none exists.
    /// </summary>
    static MenuPauseController Pause { get { return Object.FindObjectOfType<MenuPauseController>(); } }

    /// <summary>
    /// The setup callback sets the player count and calls changeLanguage before the level is used;
    /// the facts then expect Spanish labels such as "Continuar".
    /// </summary>
    static MenuPauseController Start(bool twoPlayers = false)
    {
        World.StartAt("LEVEL02", s =>
        {
            if (twoPlayers) PlayerPrefs.SetInt("numberPlayers", 2);
            LocalizationManager.changeLanguage();
        });
        return Pause;
    }

    /// <summary>Presses the keys in turn, each time waiting past the menus' delay of 0.2 real seconds.</summary>
    static void Press(params string[] keys)
    {
        // Keys are pressed in array order, each as a separate press, so "W", "UpArrow", "UpArrow"
        // makes three moves.
        foreach (string key in keys) World.Press(key, 14);
    }

    /// <summary>
    /// Holding a key for a number of frames moves a slider by an amount that grows with that count;
    /// the trailing 14 frames keep the next press clear of the menu delay.
    /// </summary>
    static void Hold(string key, int frames)
    {
        Host.SetKey(key, true);
        World.Frames(frames);
        Host.SetKey(key, false);
        World.Frames(14);
    }

    /// <summary>
    /// Checks that three views of pause agree: the level manager's flag, Time.timeScale (0 when
    /// paused, 1 when running) and the first object in pause.objs.
    /// </summary>
    static void AssertPaused(MenuPauseController pause, bool paused)
    {
        Assert.Equal(paused, lvlManagerController.isInPause);
        Assert.Equal(paused ? 0f : 1f, Time.timeScale);
        Assert.Equal(paused, pause.objs[0].activeSelf);
    }

    [Fact]
    public void StartFromEitherPlayerPausesUpAndDownFromEitherMoveWithWrapAndStartResumes()
    {
        MenuPauseController pause = Start(true);
        AssertPaused(pause, false);
        Assert.Equal("Continuar", pause.opcionesMenu[0].transform.GetChild(0).GetComponent<TextMesh>().text);

        Press("Tab");
        AssertPaused(pause, true);
        // Kept to prove that the movement keys steer only the menu while paused and the onion does
        // not move.
        Vector3 onion = gameManager.instance.playerOne.transform.position;
        // One down move from each player: entry 0 becomes 2.
        Press("DownArrow", "S");
        Assert.Equal(2, pause.posMenu);
        // Three up moves from 2 go 1, 0, then wrap to the last of the five entries, 4.
        Press("W", "UpArrow", "UpArrow");
        Assert.Equal(4, pause.posMenu);
        // The selector follows the chosen entry to its position.
        Assert.Equal(pause.opcionesMenu[4].transform.position, pause.selector.transform.position);
        Assert.Equal(onion, gameManager.instance.playerOne.transform.position);

        // START from the other player closes it; the list starts over at "continue".
        Press("P");
        AssertPaused(pause, false);
        Assert.Equal(0, pause.posMenu);
        Press("P");
        AssertPaused(pause, true);
        // DescribeMenu begins with the controller's name and the current entry's label, so
        // reopening shows the menu back at "Continuar".
        Assert.StartsWith("menu: MenuPauseController > Continuar", Scenes.DescribeMenu());
    }

    [Fact]
    public void AFromEitherPlayerPicksEachEntryAndStartWaitsWhileAScreenIsOpen()
    {
        MenuPauseController pause = Start(true);
        // Continue: the heroes are told of the resume before they read the same A as a jump.
        Press("P", "Return");
        AssertPaused(pause, false);
        // The 30 frames give a jump time to show, so y staying at 0 (to 3 decimals) proves the A
        // was not taken as a jump.
        World.Frames(30);
        Assert.Equal(0f, gameManager.instance.playerOne.transform.position.y, 3);

        // Attacks: its screen takes over, START is ignored, B gives control back.
        Press("P", "DownArrow", "F");
        Assert.True(pause.attacksMenu.activeSelf);
        Assert.False(pause.isActive);
        Press("Tab");
        AssertPaused(pause, true);
        Press("Backspace");
        Assert.False(pause.attacksMenu.activeSelf);
        Assert.True(pause.isActive);

        // Controls: the key-configuration screen opens; the list waits until it closes.
        Press("S", "Return");
        Assert.True(Mapper.opened);
        // While that screen is open the list ignores movement: posMenu stays at 2.
        Press("DownArrow");
        Assert.Equal(2, pause.posMenu);
        Press("Escape");
        Assert.False(Mapper.opened);
        Assert.True(pause.isActive);

        // Down moves to entry 3, the audio options.
        Press("DownArrow", "Return");
        Assert.True(pause.optionsMenu.activeSelf);
        Press("G");
        Assert.False(pause.optionsMenu.activeSelf);

        // S moves to entry 4 and F opens the return-to-menu screen; the game stays paused beneath
        // it.
        Press("S", "F");
        Assert.True(pause.returnMenu.activeSelf);
        AssertPaused(pause, true);
    }

    [Fact]
    public void AudioSlidersChangeSaveAndApplyTheVolumesAndTheThirdEntryReturns()
    {
        MenuPauseController pause = Start();
        // From entry 0, two up moves wrap through 4 to 3, the audio options.
        Press("P", "UpArrow", "UpArrow", "Return");
        MenuOpcionesAudioController audio = pause.optionsMenu.GetComponent<MenuOpcionesAudioController>();
        Assert.True(audio.gameObject.activeSelf);
        Assert.Equal(1f, audio.sliders[0].actualValue);

        // Ten held frames lower the music; the range only bounds the step size, and the slider,
        // the saved settings and the music source must all end on the same value.
        Hold("LeftArrow", 10);
        float music = Loader.currentSettings.musicVolume;
        Assert.InRange(music, 0.3f, 0.9f);
        Assert.Equal(audio.sliders[0].actualValue, music);
        Assert.Equal(music, audioManager.instance.musicSource.volume);
        Assert.Equal(1f, Loader.currentSettings.fxVolume);

        // Down moves to the second slider, the sound effects, whose value is applied to
        // AudioListener.volume.
        Press("DownArrow");
        Hold("LeftArrow", 5);
        float fx = Loader.currentSettings.fxVolume;
        Assert.InRange(fx, 0.6f, 0.95f);
        Assert.Equal(music, Loader.currentSettings.musicVolume);
        Assert.Equal(fx, AudioListener.volume);
        Assert.StartsWith("menu: MenuOpcionesAudioController > Efectos de sonido | value: ", Scenes.DescribeMenu());

        // The third entry closes the screen and gives control back to the list at entry 3.
        Press("DownArrow", "Return");
        Assert.False(audio.gameObject.activeSelf);
        Assert.True(pause.isActive);
        Assert.Equal(3, pause.posMenu);
        // Clearing the cached settings makes the next read load them again, so matching values
        // show that the slider changes were kept.
        Loader.currentSettings = null;
        Assert.Equal(music, Loader.currentSettings.musicVolume);
        Assert.Equal(fx, Loader.currentSettings.fxVolume);
    }

    [Fact]
    public void AttacksListShowsOnlyTheAttacksOfStagesThePlayerOneHasReached()
    {
        MenuPauseController pause = Start();
        MenuAtaquesController attacks = pause.attacksMenu.GetComponent<MenuAtaquesController>();
        Press("P", "DownArrow", "Return");
        Assert.True(attacks.gameObject.activeSelf);
        // At the start only the first of the three stage groups is shown.
        Assert.Equal(new[] { true, false, false }, attacks.levels.ConvertAll(a => a.activeSelf).ToArray());
        Assert.Equal("Combo: X, X, X", attacks.levels[0].GetComponent<TextMesh>().text);
        // Return closes the attacks screen, and P then resumes play.
        Press("Return");
        Assert.False(attacks.gameObject.activeSelf);
        Press("P");

        // After gameManager.subirDeNivel(2) the second group shows too, and the third stays
        // hidden.
        gameManager.subirDeNivel(2);
        Press("P", "DownArrow", "Return");
        Assert.Equal(new[] { true, true, false }, attacks.levels.ConvertAll(a => a.activeSelf).ToArray());
    }

    [Fact]
    public void ReturnToMenuLeftRightChooseNoGivesBackThePauseAndYesLoadsTheMenu()
    {
        MenuPauseController pause = Start(true);
        returnMenuController exit = pause.returnMenu.GetComponent<returnMenuController>();
        // One up move from entry 0 wraps to entry 4, return to menu.
        Press("P", "UpArrow", "Return");
        Assert.True(exit.gameObject.activeSelf);
        Assert.Equal(0, exit.posMenu);
        // D moves right from the first choice to the second one.
        Press("D");
        Assert.Equal(1, exit.posMenu);
        Assert.Equal(exit.opcionesMenu[1].transform.position, exit.selector.transform.position);
        // Picking the second choice closes the dialog and leaves the game paused with the list
        // active.
        Press("Return");
        Assert.False(exit.gameObject.activeSelf);
        Assert.True(pause.isActive);
        AssertPaused(pause, true);

        // F reopens the dialog, because the list is still at entry 4; Left moves back to the first
        // choice.
        Press("F", "LeftArrow");
        Assert.Equal(0, exit.posMenu);
        Press("Return");
        // Time scale is back to 1 at once, before the menu scene finishes loading.
        Assert.Equal(1f, Time.timeScale);
        World.Until(() => Application.loadedLevelName == "menu");
        Assert.NotNull(Object.FindObjectOfType<MenuStart>());
    }
}
