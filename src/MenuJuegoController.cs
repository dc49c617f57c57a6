/*
 * Runs the main game menu, whose four entries have the indices of menuJuegoEnum. On enable it may
 * raise one of two one-time notice panels, for a completed game and for all collectibles, and it
 * saves a flag so that each notice appears once. While a panel is up, A only dismisses it, and
 * dismissing the first panel can bring up the second. Otherwise input waits for the repeat delay;
 * Play then opens a player-count submenu, a second confirm loads the furthest open level, and the
 * other entries hand off to MenuFlujoManager or quit.
 */
using UnityEngine;

public class MenuJuegoController : MenuBaseController
{
    
    public enum menuJuegoEnum
    {
        JUGAR = 0,
        CAPITULOS = 1,
        OPCIONES = 2,
        SALIR = 3
    }

    public bool menuActive;
    public MenuPlayersSelector subMenuPlayers;

    public bool reloadLang;

    public GameObject endGameInfo;
    public GameObject allCollectiblesInfo;

    public bool intoGameInfoSkin;
    public bool intoGameInfoColl;

    void OnEnable()
    {
        // Only one panel is raised per enable. If both notices are due, the collectibles panel
        // waits until Update sees the end-game panel dismissed.
        if (Loader.currentSettings.gameCompleted && !Loader.currentSettings.showedInfoGameCompleted)
        {
            endGameInfo.SetActive(true);
            intoGameInfoSkin = true;
            Loader.currentSettings.showedInfoGameCompleted = true;
            // The shown flag is saved at once, so this notice is not raised on a later enable even
            // if the panel was never dismissed.
            Loader.saveSettings(Loader.currentSettings);
        }
        else if (
            Loader.currentSettings.allCollectibles &&
                Loader.currentSettings.gameCompleted && !Loader.currentSettings.showedInfoAllCollectibles)
        {
            allCollectiblesInfo.SetActive(true);
            intoGameInfoColl = true;
            Loader.currentSettings.showedInfoAllCollectibles = true;
            Loader.saveSettings(Loader.currentSettings);
        }

        // The AudioSource is cached here so the posMenu setter does not look it up.
        source = GetComponent<AudioSource>();

        opcionesMenu[(int)menuJuegoEnum.JUGAR].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuJuegoJugar");
        opcionesMenu[(int)menuJuegoEnum.CAPITULOS].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuJuegoCapitulos");
        opcionesMenu[(int)menuJuegoEnum.OPCIONES].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuJuegoOpciones");
        opcionesMenu[(int)menuJuegoEnum.SALIR].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuJuegoSalir");
    }

    void Update()
    {
        if (Mapper.opened)
            return;

        // The panel branches come first, so the A press that dismisses a panel is not also read as
        // a menu choice in that frame.
        if (intoGameInfoSkin)
        {
            if (jInput.GetButtonDown(Mapper.InputArray[jKeys.A]))
            {
                intoGameInfoSkin = false;
                endGameInfo.SetActive(false);

                if (Loader.currentSettings.allCollectibles &&
                Loader.currentSettings.gameCompleted && !Loader.currentSettings.showedInfoAllCollectibles)
                {
                    allCollectiblesInfo.SetActive(true);
                    intoGameInfoColl = true;
                    Loader.currentSettings.showedInfoAllCollectibles = true;
                    Loader.saveSettings(Loader.currentSettings);
                }
            }
        }
        else if (intoGameInfoColl)
        {
            if (jInput.GetButtonDown(Mapper.InputArray[jKeys.A]))
            {
                intoGameInfoColl = false;
                allCollectiblesInfo.SetActive(false);
            }
        }
        else if (Time.time > timeWaitMenu + timeWaitMenuAux && !MenuFlujoManager.instance.isDesplazandose && isActive)
        {
            // Selection runs before navigation, so a confirm acts on the entry the cursor was on
            // at the start of the frame.
            seleccionaOpcion();
            navegacionMenu();
        }
    }

    public void navegacionMenu()
    {
        float arriba = jInput.GetAxisRaw(Mapper.InputArray[jKeys.UP]);
        float abajo = jInput.GetAxisRaw(Mapper.InputArray[jKeys.DOWN]);

        if (arriba != 0.0f || abajo != 0.0f)
        {

            if (arriba > 0.0f) // hacia arriba
            {

                posMenu--;

            }
            else if (abajo > 0.0f) //hacia abajo
            {
                posMenu++;
            }

            _posMenu = ((posMenu > opcionesMenu.Count - 1) ? 0 : posMenu);
            _posMenu = ((posMenu < 0) ? opcionesMenu.Count - 1 : posMenu);

            selector.transform.position = new Vector3(
                    opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y,
                        opcionesMenu[posMenu].transform.position.z);

            selector.transform.position = selector.transform.position - selector.transform.up * 0.1f;

            timeWaitMenuAux = Time.time;

            // Moving to any entry other than Play closes the player submenu and cancels a pending
            // Play confirm.
            if (posMenu != (int)menuJuegoEnum.JUGAR)
            {
                subMenuPlayers.activate(false, 1, selector.transform.localPosition.y);
                menuActive = false;
            }
        }
    }

    public override void seleccionaOpcion()
    {
        if (jInput.GetKeyDown(Mapper.InputArray[jKeys.A]))
        {
            switch (posMenu)
            {
                case (int)menuJuegoEnum.JUGAR:

                    jugar();
                    reloadLang = true;
                    break;
                case (int)menuJuegoEnum.CAPITULOS:
                    MenuFlujoManager.instance.irACapitulos();
                    reloadLang = true;
                    break;
                case (int)menuJuegoEnum.OPCIONES:
                    MenuFlujoManager.instance.irAOpciones();
                    reloadLang = true;
                    break;
                case (int)menuJuegoEnum.SALIR:
                    Application.Quit();
                    reloadLang = true;
                    break;
            }
        }
    }

    void jugar()
    {
        // Play takes two steps: the first confirm opens the player submenu, and the second shows
        // the loading screen, hides the selector and this menu, then loads the level
        // asynchronously.
        if (menuActive)
        {
            Debug.Log("CARGANDO");
            Debug.Log("players: " + PlayerPrefs.GetInt("numberPlayers"));
            LoadingScreen.SetActive(true);
            selector.gameObject.SetActive(false);
            
            // With only level 1 open, the intro scene loads; otherwise the name is "LEVEL"
            // followed by maxLevelOpen in two digits, so 7 loads "LEVEL07".
            if (Loader.currentSettings.maxLevelOpen == 1)
            {
                gameObject.SetActive(false);
                Application.LoadLevelAsync("introLevel01");
            }
            else
            {
                gameObject.SetActive(false);
                Application.LoadLevelAsync("LEVEL" + Loader.currentSettings.maxLevelOpen.ToString("00"));
            }

        }
        else
        {
            menuActive = true;
            subMenuPlayers.activate(true, 1, selector.transform.localPosition.y);
        }
    }
}
