/*
 * Drives the menu scene by keys and checks the title, the main menu, the play-mode picker, the
 * chapter list and the options, then the saved settings file and the language manager. Start loads
 * the title with settings changed by a callback and reloads the language from them. Press waits
 * after every key until MenuFlujoManager stops moving the camera, so each key acts on the screen
 * it lands on. Saved clears the cached settings, so what a screen wrote is read back from the
 * file. Several tests restart the scene partway through to try another starting setting.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Issues 2 and 3: the title, the main menu, the play-mode picker, the chapter list and the options, driven
/// through the menu scene that play builds; the settings file and the language manager.
/// </summary>
public class MenuTests
{
    static MenuFlujoManager Flow { get { return MenuFlujoManager.instance; } }

    /// <summary>Starts at the title with the given saved settings. The language manager is static and
    /// outlives scenes, so it loads the saved language as a fresh start of the program would.</summary>
    static void Start(Action<settings> saved = null)
    {
        World.StartAt("menu", s =>
        {
            if (saved != null) saved(s);
            // Runs inside the start callback after saved has edited the settings, so the language
            // from those edits is the one loaded.
            LocalizationManager.changeLanguage();
        });
    }

    /// <summary>Presses the keys in turn, each time waiting past the menus' delay and the camera's travel.</summary>
    static void Press(params string[] keys)
    {
        foreach (string key in keys)
        {
            World.Press(key, 20);
            World.Until(() => !Flow.isDesplazandose);
        }
    }

    /// <summary>
    /// Moves a slider for as long as the key stays down, then waits 14 frames. Unlike Press, it
    /// does not wait for the camera to stop.
    /// </summary>
    static void Hold(string key, int frames)
    {
        Host.SetKey(key, true);
        World.Frames(frames);
        Host.SetKey(key, false);
        World.Frames(14);
    }

    /// <summary>
    /// An entry's label is the TextMesh on its first child.
    /// </summary>
    static string Text(GameObject entry) { return entry.transform.GetChild(0).GetComponent<TextMesh>().text; }
    /// <summary>
    /// posMenu indexes opcionesMenu, giving the label of the highlighted entry.
    /// </summary>
    static string Highlighted(MenuBaseController screen) { return Text(screen.opcionesMenu[screen.posMenu]); }

    /// <summary>The settings as the file holds them.</summary>
    static settings Saved()
    {
        // Clearing the cache makes the next read of Loader.currentSettings load the file again, or
        // give the defaults if the file cannot be read.
        Loader.currentSettings = null;
        return Loader.currentSettings;
    }

    [Fact]
    public void TitleShowsItsPromptAndAnyKeyOpensTheMainMenu()
    {
        Start();
        Assert.True(Flow.menuStart.isActive);
        Assert.True(Flow.menuStart.startText.activeSelf);
        Assert.False(Flow.menuStart.padObj.activeSelf);
        // The default language is 0, whose texts are Spanish.
        Assert.Equal("Pulsa cualquier tecla", Highlighted(Flow.menuStart));
        Assert.False(Flow.menuJuego.gameObject.activeSelf);
        Press("Return");
        Assert.Same(Flow.menuJuego, Flow.menuActual);
        Assert.False(Flow.menuStart.gameObject.activeSelf);
        Assert.Equal("menu: MenuJuegoController > Jugar", Scenes.DescribeMenu());
        // The camera must have finished travelling to the main menu's position.
        Assert.Equal(Flow.menuJuego.posicionCamara.position, Camera.main.transform.position);

        // An xbox pad: the pad prompt; any key waits, its button 0 maps it to player one.
        Start();
        // Naming a pad after Start shows the pad prompt two frames later. Return no longer leaves
        // the title; joystick 2 button 0 does, and that button becomes A for player one.
        Host.SetJoystickNames("Controller (XBOX 360 For Windows)");
        World.Frames(2);
        Assert.True(Flow.menuStart.padObj.activeSelf);
        Assert.False(Flow.menuStart.startText.activeSelf);
        Assert.Equal("menu: MenuStart > Pulsa A en el mando", Scenes.DescribeMenu());
        Press("Return");
        Assert.Same(Flow.menuStart, Flow.menuActual);
        Press("joystick 2 button 0");
        Assert.Same(Flow.menuJuego, Flow.menuActual);
        Assert.Equal("joystick 2 button 0", Mapper.InputArray[jKeys.A]);

        // Escape restores the keyboard.
        Start();
        Host.SetJoystickNames("Xbox One pad");
        // Change1P(1) puts player one on the pad, so Escape must both leave the title and bring A
        // back to Return.
        Mapper.Change1P(1);
        World.Frames(2);
        Press("Escape");
        Assert.Same(Flow.menuJuego, Flow.menuActual);
        Assert.Equal("Return", Mapper.InputArray[jKeys.A]);
    }

    [Fact]
    public void SettingsFileRoundTrip()
    {
        // World.Fresh starts with no settings file: 1 level open, brightness 0.8, language 0 and
        // 16 collectibles.
        World.Fresh();
        settings s = Loader.currentSettings;
        Assert.Equal((1, 0.8f, 0, 16), (s.maxLevelOpen, s.brightness, s.language, s.collectibles.Count));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "settings.xml")));

        s.brightness = 1.25f;
        s.language = 1;
        s.maxLevelOpen = 7;
        s.collectibles[3] = true;
        s.gameCompleted = true;
        s.objectsTouched = 9;
        // saveSettings writes the file. Saved reads it back as a new object, which must hold every
        // changed field.
        Loader.saveSettings(s);
        settings read = Saved();
        Assert.NotSame(s, read);
        Assert.Equal((1.25f, 1, 7, 9), (read.brightness, read.language, read.maxLevelOpen, read.objectsTouched));
        Assert.True(read.collectibles[3] && read.collectibles.Count == 16 && read.gameCompleted);

        // An unreadable file gives the defaults again.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "settings.xml"), "<settings");
        Assert.Equal(1, Saved().maxLevelOpen);
    }

    [Fact]
    public void LanguageIndexWrapsAround()
    {
        World.Fresh();
        try
        {
            Loader.currentSettings.language = 2;
            // Language 2 is past the last of the two languages, so it wraps to 0. Below, -1 wraps
            // to 1, which gives English texts.
            LocalizationManager.changeLanguage();
            Assert.Equal(0, LocalizationManager.getcurrentLanguage());
            Assert.Equal("Jugar", LocalizationManager.getText("txtMenuJuegoJugar"));
            Loader.currentSettings.language = -1;
            LocalizationManager.changeLanguage();
            Assert.Equal(1, LocalizationManager.getcurrentLanguage());
            Assert.Equal("Play", LocalizationManager.getText("txtMenuJuegoJugar"));
            // A key with no text returns the string NULL.
            Assert.Equal("NULL", LocalizationManager.getText("noSuchKey"));
        }
        finally
        {
            // The finally puts language 0 back, so a failed check does not leave English loaded
            // for later code.
            Loader.currentSettings.language = 0;
            LocalizationManager.changeLanguage();
        }
    }

    [Fact]
    public void MainMenuMovesWithWrapAroundPlaysAndShowsTheNoticesOnce()
    {
        Start();
        Press("Return");
        MenuJuegoController menu = Flow.menuJuego;
        // Up from the first entry wraps to Salir, the last. Two downs from there pass Jugar and
        // land on Capítulos.
        Press("UpArrow");
        Assert.Equal("Salir", Highlighted(menu));
        Press("DownArrow", "DownArrow");
        Assert.Equal("Capítulos", Highlighted(menu));
        Press("Return");
        Assert.Same(Flow.menuCapitulos, Flow.menuActual);
        // From chapters, up wraps to Volver, which returns. Two downs then reach the options
        // entry.
        Press("UpArrow", "Return", "DownArrow", "DownArrow", "Return");
        Assert.Same(Flow.menuOpciones, Flow.menuActual);
        // In options, up wraps to Volver. Back in the main menu, up and A on Salir ask to quit.
        Press("UpArrow", "Return", "UpArrow", "Return");
        Assert.True(Host.QuitRequested);

        // A on Play opens the picker; a second A loads the furthest level open.
        Start(s => s.maxLevelOpen = 4);
        Press("Return", "Return");
        Assert.True(Flow.menuJuego.subMenuPlayers.active);
        Assert.Equal("menu", Application.loadedLevelName);
        World.Press("Return", 1);
        Assert.Equal("LEVEL04", Application.loadedLevelName);
        Start();
        Press("Return", "Return");
        World.Press("Return", 1);
        Assert.Equal("introLevel01", Application.loadedLevelName);

        // The notices: none marked shown on the title; then each once, in turn, holding the menu until A.
        Start(s => { s.gameCompleted = true; s.allCollectibles = true; });
        settings title = Saved();
        Assert.False(title.showedInfoGameCompleted || title.showedInfoAllCollectibles);
        Press("Return");
        menu = Flow.menuJuego;
        Assert.True(menu.endGameInfo.activeSelf);
        Assert.False(menu.allCollectiblesInfo.activeSelf);
        // While a notice is shown, DownArrow leaves the highlight on 0, and A closes that notice
        // rather than opening the picker.
        Press("DownArrow");
        Assert.Equal(0, menu.posMenu);
        Press("Return");
        Assert.False(menu.endGameInfo.activeSelf);
        Assert.True(menu.allCollectiblesInfo.activeSelf);
        Assert.False(menu.subMenuPlayers.active);
        Press("Return");
        Assert.False(menu.allCollectiblesInfo.activeSelf);
        Press("DownArrow");
        Assert.Equal(1, menu.posMenu);
        // Both shown flags are saved once the notices close, so after a restart through
        // Scenes.Start neither notice appears again.
        settings saved = Saved();
        Assert.True(saved.showedInfoGameCompleted && saved.showedInfoAllCollectibles);
        Scenes.Start();
        World.Until(() => Application.loadedLevelName == "menu");
        World.Frames(3);
        Press("Return");
        Assert.False(Flow.menuJuego.endGameInfo.activeSelf || Flow.menuJuego.allCollectiblesInfo.activeSelf);
    }

    [Fact]
    public void PlayersPickerChoosesTheCountAndTheAlternateModeOnlyWhenOpen()
    {
        Start();
        Press("Return", "Return");
        MenuPlayersSelector picker = Flow.menuJuego.subMenuPlayers;
        Assert.True(picker.active);
        Assert.Equal("1 jugador", picker.text.text);
        // Right moves to two players and writes 2 to numberPlayers. A further right stays on two
        // players, since without PRO that is the last value.
        Press("RightArrow");
        Assert.Equal("2 jugadores", picker.text.text);
        Assert.Equal(2, PlayerPrefs.GetInt("numberPlayers"));
        Press("RightArrow");
        Assert.Equal("2 jugadores", picker.text.text);
        Assert.False(Saved().playingPRO);
        Press("LeftArrow");
        Assert.Equal("1 jugador", picker.text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("numberPlayers"));
        Assert.Equal("menu: MenuJuegoController > Jugar | players: 1 jugador", Scenes.DescribeMenu());

        // With game and collectibles done and both notices already shown, the PRO values open up.
        // Values run 0 to 3: value 2 is one player PRO, saved as playingPRO, and 3 is the last,
        // two players PRO.
        Start(s => { s.gameCompleted = s.allCollectibles = s.showedInfoGameCompleted = s.showedInfoAllCollectibles = true; });
        Press("Return", "Return");
        picker = Flow.menuJuego.subMenuPlayers;
        Press("RightArrow", "RightArrow");
        Assert.Equal("1 jugador PRO", picker.text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("numberPlayers"));
        Assert.True(Saved().playingPRO);
        Press("RightArrow", "RightArrow");
        Assert.Equal(3, picker.actualValue);
        Assert.Equal("2 jugadores PRO", picker.text.text);
        Assert.Equal(2, PlayerPrefs.GetInt("numberPlayers"));
    }

    [Fact]
    public void ChapterListGreysClosedChaptersAndLoadsOpenOnes()
    {
        Start(s => s.maxLevelOpen = 3);
        Press("Return", "DownArrow", "Return");
        MenuCapitulosController chapters = Flow.menuCapitulos;
        // With 3 levels open, entries 0 to 2 take the selectable colour and entry 3 onward
        // noSelectable. There are 11 entries, the last being Volver.
        Assert.Equal(11, chapters.opcionesMenu.Count);
        Assert.Equal("Capítulos", chapters.title.text);
        Assert.Equal("3: Nivel 3", Text(chapters.opcionesMenu[2]));
        Assert.Equal("Volver", Text(chapters.opcionesMenu[10]));
        Assert.Equal(chapters.selectable, chapters.opcionesMenu[2].transform.GetChild(0).GetComponent<TextMesh>().color);
        Assert.Equal(chapters.noSelectable, chapters.opcionesMenu[3].transform.GetChild(0).GetComponent<TextMesh>().color);

        // Up wraps to Back, which returns to the main menu.
        Press("UpArrow");
        Assert.Equal("Volver", Highlighted(chapters));
        Press("Return");
        Assert.Same(Flow.menuJuego, Flow.menuActual);

        // Chapters reopen with the first entry highlighted. Three downs reach chapter 4, which is
        // closed, so A opens no picker and nothing loads. Up to chapter 3 and A open the picker,
        // and the next A loads LEVEL03.
        Press("DownArrow", "Return");
        Press("DownArrow", "DownArrow", "DownArrow", "Return", "Return");
        Assert.False(chapters.subMenuPlayers.active);
        Assert.Equal("menu", Application.loadedLevelName);
        Press("UpArrow", "Return");
        Assert.True(chapters.subMenuPlayers.active);
        World.Press("Return", 1);
        Assert.Equal("LEVEL03", Application.loadedLevelName);
    }

    [Fact]
    public void OptionsMoveTheSlidersSwitchLanguageAndOpenControlsAndCredits()
    {
        Start();
        // Options open on Controles, entry 0. The next entry down is the music volume slider.
        Press("Return", "DownArrow", "DownArrow", "Return");
        MenuOpcionesController options = Flow.menuOpciones;
        Assert.Equal("Controles", Highlighted(options));
        Press("DownArrow");
        Assert.True(options.slider.active);
        // Forty frames of LeftArrow take the slider to 0, and the move is saved as musicVolume.
        Hold("LeftArrow", 40);
        Press("DownArrow");
        Assert.Equal(0f, Saved().musicVolume);
        Press("DownArrow", "DownArrow");
        Hold("RightArrow", 40);
        Press("DownArrow");
        Hold("RightArrow", 40);
        Press("DownArrow");
        settings saved = Saved();
        // Saturation and brightness, both pushed right for 40 frames, reach 2 and 1.6, while
        // contrast stays at 0.5. The camera's RenderImage amounts are checked separately because
        // they differ from the saved brightness and contrast.
        Assert.Equal(2f, saved.saturation);
        Assert.Equal(1.6f, saved.brightness, 3);
        Assert.Equal(0.5f, saved.contrast);
        RenderImage image = Camera.main.GetComponent<RenderImage>();
        Assert.Equal(1.8f, image.brightnessAmount, 3);
        Assert.Equal(2f, image.saturationAmount);
        Assert.Equal(1f, image.contrastAmount);

        // The language picker: right is English, and the labels follow.
        Assert.True(options.optionSelector.active);
        // Right on the language picker saves language 1. The option's own text and the highlighted
        // label both switch to English at once.
        Press("RightArrow");
        Assert.Equal(1, Saved().language);
        Assert.Equal("English", options.optionSelector.text.text);
        Assert.Equal("Language", Highlighted(options));

        // Controls opens the key editor; the menu ignores input until it closes.
        Press("DownArrow", "DownArrow", "DownArrow");
        Assert.Equal("Controls", Highlighted(options));
        Press("Return");
        Assert.True(Mapper.opened);
        // While Mapper.opened is set, DownArrow leaves posMenu at 0.
        Press("DownArrow");
        Assert.Equal(0, options.posMenu);
        // Clearing Mapper.opened stands for the key editor closing; then up wraps to Back, and A
        // returns to the main menu.
        Mapper.opened = false;
        Press("UpArrow");
        Assert.Equal("Back", Highlighted(options));
        Press("Return");
        Assert.Same(Flow.menuJuego, Flow.menuActual);
        // Back in the main menu the labels are English too, starting with Play.
        Assert.Equal("Play", Highlighted(Flow.menuJuego));

        // Options reopen on entry 0, and two ups wrap to the credits entry; a one-frame A then
        // loads the credits scene.
        Press("DownArrow", "DownArrow", "Return", "UpArrow", "UpArrow");
        World.Press("Return", 1);
        Assert.Equal("credits", Application.loadedLevelName);
    }
}
