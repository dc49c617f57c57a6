using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A level's pause menu: its list (continue, attacks, controls, options, return to menu), shown while the game
    /// is paused, and the screens it opens (audio options, attacks list, return to menu), hidden until picked. The
    /// holder's source plays the menu sounds. The list is built before its screens, so a screen that gives control
    /// back in a frame is not picked again by the same press. Level builds it before the heroes, so that picking
    /// "continue" flags them (enteringGameFromReturn) before they read the same press as a jump.
    /// </summary>
    static void PauseMenu()
    {
        Transform holder = new GameObject("pauseMenu", typeof(AudioSource)).transform;
        GameObject loading = Label(holder, "loadingPlane", Vector3.zero);
        loading.AddComponent<textLocalizator>().text = "txtMenuCargando";
        loading.SetActive(false);

        MenuPauseController pause = Child(holder, "menuPause", Vector3.zero).AddComponent<MenuPauseController>();
        GameObject list = Child(holder, "pauseList", Vector3.zero);
        pause.objs = new List<GameObject> { list };
        pause.backg = Child(list.transform, "backg", new Vector3(0, 0, 1));
        pause.selector = Child(list.transform, "selector", Vector3.zero);
        pause.opcionesMenu = PauseEntries(list.transform, null, null, null, null, null);
        pause.LoadingScreen = loading;
        pause.fx = Resources.Load<AudioClip>("Sounds/menuMove");
        pause.selectFx = Resources.Load<AudioClip>("Sounds/menuSelect");
        list.SetActive(false);

        // Music, effects, back; a slider beside each of the first two.
        MenuOpcionesAudioController audio = Child(holder, "menuOpcionesAudio", Vector3.zero).AddComponent<MenuOpcionesAudioController>();
        audio.pauseMain = pause;
        audio.selector = Child(audio.transform, "selector", Vector3.zero);
        audio.opcionesMenu = PauseEntries(audio.transform, "txtMenuOpcionesMusica", "txtMenuOpcionesEfectosSonido", "txtMenuVolver");
        for (int i = 0; i < 2; i++)
        {
            GameObject sliderHolder = Child(audio.transform, "sliderHolder" + i, new Vector3(2, -0.5f * i, 0));
            MenuSliderController slider = new GameObject("slider", typeof(Animator)).AddComponent<MenuSliderController>();
            slider.transform.SetParent(sliderHolder.transform, false);
            slider.arrow = Child(slider.transform, "arrow", Vector3.zero);
            slider.speed = 3;
            audio.sliders.Add(slider);
        }
        audio.fx = pause.fx;
        audio.selectFx = pause.selectFx;
        pause.optionsMenu = audio.gameObject;
        audio.gameObject.SetActive(false);

        // Back, then the attacks, each named "nivel" + the two-digit stage from which the heroes have it.
        MenuAtaquesController attacks = Child(holder, "menuAtaques", Vector3.zero).AddComponent<MenuAtaquesController>();
        attacks.pauseMain = pause;
        attacks.selector = Child(attacks.transform, "selector", Vector3.zero);
        attacks.opcionesMenu = PauseEntries(attacks.transform, "txtMenuVolver");
        attacks.levels = new List<GameObject>();
        string[,] known = { { "nivel01_ataque", "txtAtaqueBasico" }, { "nivel02_golpeFuerte", "txtAtaqueFuerteBrocoli" }, { "nivel05_carga", "txtAtaqueCargaCebolla" } };
        for (int i = 0; i < known.GetLength(0); i++)
        {
            GameObject attack = Label(attacks.transform, known[i, 0], new Vector3(0, 1 + 0.5f * i, 0));
            attack.AddComponent<textLocalizator>().text = known[i, 1];
            attacks.levels.Add(attack);
        }
        attacks.fx = pause.fx;
        attacks.selectFx = pause.selectFx;
        pause.attacksMenu = attacks.gameObject;
        attacks.gameObject.SetActive(false);

        // The question, then yes and no side by side.
        returnMenuController exit = Child(holder, "returnMenu", Vector3.zero).AddComponent<returnMenuController>();
        exit.pauseMain = pause;
        exit.LoadingScreen = loading;
        Label(exit.transform, "question", new Vector3(0, 1, 0)).AddComponent<textLocalizator>().text = "txtMenuPreguntaVolverMenu";
        exit.selector = Child(exit.transform, "selector", Vector3.zero);
        exit.opcionesMenu = PauseEntries(exit.transform, "txtMenuSi", "txtMenuNo");
        exit.opcionesMenu[1].transform.localPosition = new Vector3(2, 0, 0);
        exit.fx = pause.fx;
        exit.selectFx = pause.selectFx;
        pause.returnMenu = exit.gameObject;
        exit.gameObject.SetActive(false);
    }

    /// <summary>A pause screen's entries, one under another, each with its text (from the language file when a
    /// key is given; the pause list fills in its own).</summary>
    static List<GameObject> PauseEntries(Transform screen, params string[] keys)
    {
        var entries = new List<GameObject>();
        for (int i = 0; i < keys.Length; i++)
        {
            GameObject entry = Child(screen, "opcion" + i, new Vector3(0, -0.5f * i, 0));
            GameObject text = Label(entry.transform, "text", Vector3.zero);
            if (keys[i] != null) text.AddComponent<textLocalizator>().text = keys[i];
            entries.Add(entry);
        }
        return entries;
    }

    /// <summary>In a level, the pause screen on show and its highlighted entry, or null when the game runs: with
    /// the highlighted volume in the audio options and the attacks shown in the attacks list.</summary>
    static string DescribePause()
    {
        MenuPauseController pause = Object.FindObjectOfType<MenuPauseController>();
        if (pause == null || !lvlManagerController.isInPause) return null;
        string line;
        if (pause.optionsMenu.activeSelf)
        {
            MenuOpcionesAudioController audio = pause.optionsMenu.GetComponent<MenuOpcionesAudioController>();
            line = Entry("MenuOpcionesAudioController", audio.opcionesMenu, audio.posMenu);
            // The screen copies its sliders into the settings every frame once it has started.
            if (audio.posMenu < 2)
                line += " | value: " + (audio.posMenu == 0 ? Loader.currentSettings.musicVolume : Loader.currentSettings.fxVolume).ToString("0.00");
        }
        else if (pause.attacksMenu.activeSelf)
        {
            MenuAtaquesController attacks = pause.attacksMenu.GetComponent<MenuAtaquesController>();
            line = Entry("MenuAtaquesController", attacks.opcionesMenu, attacks.posMenu) + " | attacks:";
            foreach (GameObject attack in attacks.levels)
                if (attack.activeSelf) line += " " + attack.GetComponent<TextMesh>().text + ";";
        }
        else if (pause.returnMenu.activeSelf)
        {
            returnMenuController exit = pause.returnMenu.GetComponent<returnMenuController>();
            line = Entry("returnMenuController", exit.opcionesMenu, exit.posMenu);
        }
        else
            line = Entry("MenuPauseController", pause.opcionesMenu, pause.posMenu);
        if (Mapper.opened)
            line += " | controls editor open";
        return line;
    }

    static string Entry(string screen, List<GameObject> entries, int pos)
    {
        return "menu: " + screen + " > " + entries[Mathf.Clamp(pos, 0, entries.Count - 1)].transform.GetChild(0).GetComponent<TextMesh>().text;
    }
}
