using UnityEngine;

public static partial class Scenes
{
    /// <summary>The menu scene: the title, the menu screens, their entries and the camera.</summary>
    public static void Menu()
    {
        // The camera: the title music plays from it and the image settings apply to it.
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        var cameraSource = camera.AddComponent<AudioSource>();
        camera.AddComponent<RenderImage>();
        camera.transform.position = new Vector3(0, 0, -10);

        var loading = Label(null, "LoadingScreen", Vector3.zero);
        loading.AddComponent<textLocalizator>().text = "txtMenuCargando";
        loading.SetActive(false);

        // The screens stand side by side; the camera travels to the one shown.
        var flujo = new GameObject("MenuFlujoManager").AddComponent<MenuFlujoManager>();

        var start = MenuScreen<MenuStart>("menuStart", 0, loading, 1);
        start.startText = start.opcionesMenu[0];
        start.padObj = Label(start.transform, "padObj", Vector3.zero);
        start.padObj.AddComponent<textLocalizator>().text = "txtMenuPadStart";
        start.padObj.SetActive(false);
        start.sourceCamera = cameraSource;
        start.clipEpic = Resources.Load<AudioClip>("Sounds/menuEpic");

        // Play, chapters, options, quit.
        var juego = MenuScreen<MenuJuegoController>("menuJuego", 1, loading, 4);
        juego.subMenuPlayers = PlayersSelector(juego.transform);
        juego.endGameInfo = Notice(juego.transform, "endGameInfo", "txtMenuInfoJuegoCompletado");
        juego.allCollectiblesInfo = Notice(juego.transform, "allCollectiblesInfo", "txtMenuInfoColeccionables");

        // Ten chapters and back.
        var capitulos = MenuScreen<MenuCapitulosController>("menuCapitulos", 2, loading, 11);
        capitulos.title = Label(capitulos.transform, "title", new Vector3(0, 1, 0)).GetComponent<TextMesh>();
        capitulos.subMenuPlayers = PlayersSelector(capitulos.transform);
        capitulos.playersSelector = capitulos.subMenuPlayers.gameObject;

        // Controls, music, effects, contrast, saturation, brightness, language, credits, back.
        var opciones = MenuScreen<MenuOpcionesController>("menuOpciones", 3, loading, 9);
        // The slider moves its holder to the entry's height, so it sits under one.
        var sliderHolder = new GameObject("sliderHolder");
        sliderHolder.transform.SetParent(opciones.transform, false);
        sliderHolder.transform.localPosition = new Vector3(2, 0, 0);
        opciones.slider = new GameObject("slider", typeof(Animator)).AddComponent<MenuSliderController>();
        opciones.slider.transform.SetParent(sliderHolder.transform, false);
        opciones.slider.arrow = new GameObject("arrow");
        opciones.slider.arrow.transform.SetParent(opciones.slider.transform, false);
        opciones.slider.speed = 3;
        var language = new GameObject("optionSelector", typeof(Animator)).AddComponent<MenuOptionSelectorController>();
        language.transform.SetParent(opciones.transform, false);
        language.transform.localPosition = new Vector3(2, 0, 0);
        language.text = Label(language.transform, "text", Vector3.zero).GetComponent<TextMesh>();
        language.leftArrow = Child(language.transform, "leftArrow", new Vector3(-0.5f, 0, 0));
        language.rightArrow = Child(language.transform, "rightArrow", new Vector3(1.5f, 0, 0));
        opciones.optionSelector = language;

        flujo.menuStart = start;
        flujo.menuJuego = juego;
        flujo.menuCapitulos = capitulos;
        flujo.menuOpciones = opciones;
        // Only the title is shown at first: the other screens wake when they are reached.
        juego.gameObject.SetActive(false);
        capitulos.gameObject.SetActive(false);
        opciones.gameObject.SetActive(false);

        // The heroes on show: the broccoli's skin, the hermit's armour, the alternate-mode badge, and
        // the collectibles found.
        var hero = new GameObject("broccoliMenu").AddComponent<menuSkinController>();
        hero.visualMesh = new GameObject("mesh", typeof(MeshRenderer));
        hero.visualMesh.transform.SetParent(hero.transform, false);
        hero.baseSkin = Resources.Load<Texture>("Textures/broccoliBase");
        hero.proSkin = Resources.Load<Texture>("Textures/broccoliPro");
        new GameObject("ermitanoArmor", typeof(MeshRenderer)).AddComponent<ErmitañoArmorController>();
        new GameObject("proBadge", typeof(MeshRenderer)).AddComponent<modePROcontroller>();
        for (int i = 0; i < 16; i++)
        {
            var collectible = new GameObject("collectible" + i, typeof(MeshRenderer)).AddComponent<collectibleMenuController>();
            collectible.number = i;
            collectible.imgOK = Resources.Load<Texture>("Textures/collectibleOK");
            collectible.imgNO = Resources.Load<Texture>("Textures/collectibleNO");
        }
    }

    /// <summary>A screen at its place in the row, with its sound, selector, entries and camera mark.</summary>
    static T MenuScreen<T>(string name, int index, GameObject loading, int entries) where T : MenuBaseController
    {
        var screen = new GameObject(name, typeof(AudioSource)).AddComponent<T>();
        screen.transform.position = new Vector3(20 * index, 0, 0);
        screen.LoadingScreen = loading;
        screen.fx = Resources.Load<AudioClip>("Sounds/menuMove");
        screen.selectFx = Resources.Load<AudioClip>("Sounds/menuSelect");
        screen.selector = Child(screen.transform, "selector", Vector3.zero);
        for (int i = 0; i < entries; i++)
        {
            var entry = Child(screen.transform, "opcion" + i, new Vector3(0, -0.5f * i, 0));
            Label(entry.transform, "text", Vector3.zero);
            screen.opcionesMenu.Add(entry);
        }
        var mark = Child(screen.transform, "posicionCamara", new Vector3(0, 0, -10));
        screen.posicionCamara = mark.transform;
        screen.rotacionCamara = mark.transform;
        return screen;
    }

    /// <summary>The play-mode picker beside an entry: its text and two arrows.</summary>
    static MenuPlayersSelector PlayersSelector(Transform screen)
    {
        var picker = new GameObject("subMenuPlayers", typeof(Animator)).AddComponent<MenuPlayersSelector>();
        picker.transform.SetParent(screen, false);
        picker.transform.localPosition = new Vector3(2, 0, 0);
        picker.text = Label(picker.transform, "text", Vector3.zero).GetComponent<TextMesh>();
        picker.leftArrow = Child(picker.transform, "leftArrow", new Vector3(-0.5f, 0, 0));
        picker.rightArrow = Child(picker.transform, "rightArrow", new Vector3(1.5f, 0, 0));
        return picker;
    }

    /// <summary>A one-time notice, hidden until the main menu shows it.</summary>
    static GameObject Notice(Transform screen, string name, string key)
    {
        var notice = Label(screen, name, new Vector3(0, 1, -1));
        notice.AddComponent<textLocalizator>().text = key;
        notice.SetActive(false);
        return notice;
    }

    static GameObject Child(Transform parent, string name, Vector3 localPosition)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>A text; the scripts fill it in from the language file.</summary>
    static GameObject Label(Transform parent, string name, Vector3 localPosition)
    {
        var go = Child(parent, name, localPosition);
        go.AddComponent<TextMesh>();
        return go;
    }

    /// <summary>The screen on show and its highlighted entry, or null when none is; with the play-mode
    /// picker, the slider's value, the language or a notice when they are open.</summary>
    public static string DescribeMenu()
    {
        foreach (MenuBaseController screen in Object.FindObjectsOfType<MenuBaseController>())
        {
            if (!screen.isActive || screen.opcionesMenu.Count == 0) continue;
            int pos = Mathf.Clamp(screen.posMenu, 0, screen.opcionesMenu.Count - 1);
            string text = screen.opcionesMenu[pos].transform.GetChild(0).GetComponent<TextMesh>().text;
            // A screen just reached fills in its texts when it starts, in the next frame.
            if (string.IsNullOrEmpty(text)) return null;
            var start = screen as MenuStart;
            if (start != null && start.padObj != null && start.padObj.activeSelf)
                text = start.padObj.GetComponent<TextMesh>().text;
            string line = "menu: " + screen.GetType().Name + " > " + text;
            var juego = screen as MenuJuegoController;
            var capitulos = screen as MenuCapitulosController;
            var opciones = screen as MenuOpcionesController;
            MenuPlayersSelector players = juego != null ? juego.subMenuPlayers : capitulos != null ? capitulos.subMenuPlayers : null;
            if (players != null && players.active)
                line += " | players: " + players.text.text;
            if (juego != null && juego.intoGameInfoSkin)
                line += " | notice: " + juego.endGameInfo.GetComponent<TextMesh>().text;
            if (juego != null && juego.intoGameInfoColl)
                line += " | notice: " + juego.allCollectiblesInfo.GetComponent<TextMesh>().text;
            if (opciones != null && opciones.slider != null && opciones.slider.active)
                line += " | value: " + opciones.slider.actualValue.ToString("0.00");
            if (opciones != null && opciones.optionSelector != null && opciones.optionSelector.active)
                line += " | language: " + opciones.optionSelector.text.text;
            if (Mapper.opened)
                line += " | controls editor open";
            return line;
        }
        return DescribePause();
    }
}
