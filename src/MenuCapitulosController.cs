/*
 * Runs the chapter-select menu: it labels one entry per chapter, greys out the chapters past
 * Loader.currentSettings.maxLevelOpen, and on a first confirm opens a player-count submenu. A
 * second confirm shows the loading screen and starts an asynchronous scene load. The label colour
 * doubles as the lock, because only an entry drawn in the selectable colour can be chosen. The
 * entry at index VOLVER goes back through MenuFlujoManager.
 */
using UnityEngine;

public class MenuCapitulosController : MenuBaseController
{
    public TextMesh title;

    public GameObject playersSelector;

    public enum menuCapitulosEnum
    {
        CAPITULO = 0,
        /// <summary>
        /// VOLVER is used as an index into opcionesMenu, so the list needs at least eleven entries.
        /// </summary>
        VOLVER = 10
    }


    public bool menuActive;
    public MenuPlayersSelector subMenuPlayers;
    public int maxLvl;

    public Color selectable = Color.black;
    public Color noSelectable = Color.gray;

    void Start()
    {
        menuActive = false;

        title.text = LocalizationManager.getText("txtMenuJuegoCapitulos");

        maxLvl = Loader.currentSettings.maxLevelOpen;


        // Entry i-1 gets the label for chapter i: for i = 3 the key is "txtL03name" and the text
        // is "3: " followed by that string, drawn grey when 3 exceeds maxLvl. The loop stops
        // before the last entry, which takes the back label.
        for (int i = 1; i < opcionesMenu.Count; i++)
        {
            opcionesMenu[i - 1].transform.GetChild(0).GetComponent<TextMesh>().text = i.ToString() + ": " + LocalizationManager.getText("txtL" + i.ToString("00") + "name");

            if (i > maxLvl)
            {
                opcionesMenu[i - 1].transform.GetChild(0).GetComponent<TextMesh>().color = noSelectable;
            }
            else
            {
                opcionesMenu[i - 1].transform.GetChild(0).GetComponent<TextMesh>().color = selectable;
            }
        }

        opcionesMenu[(int)menuCapitulosEnum.VOLVER].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuVolver");
    }

    void OnEnable()
    {
        // This repeats the labelling from Start, so the labels and lock colours are recomputed
        // from the current settings each time the menu is shown.
        title.text = LocalizationManager.getText("txtMenuJuegoCapitulos");

        maxLvl = Loader.currentSettings.maxLevelOpen;


        for (int i = 1; i < opcionesMenu.Count; i++)
        {
            opcionesMenu[i - 1].transform.GetChild(0).GetComponent<TextMesh>().text = i.ToString() + ": " + LocalizationManager.getText("txtL" + i.ToString("00") + "name");

            if (i > maxLvl)
            {
                opcionesMenu[i - 1].transform.GetChild(0).GetComponent<TextMesh>().color = noSelectable;
            }
            else
            {
                opcionesMenu[i - 1].transform.GetChild(0).GetComponent<TextMesh>().color = selectable;
            }
        }

        opcionesMenu[(int)menuCapitulosEnum.VOLVER].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuVolver");
    }

    void Update()
    {
        if (Mapper.opened)
            return;

        // Time.time is scaled game time. Input also waits while
        // MenuFlujoManager.instance.isDesplazandose is true.
        if (Time.time > timeWaitMenu + timeWaitMenuAux && !MenuFlujoManager.instance.isDesplazandose && isActive)
        {
            navegacionMenu();
            seleccionaOpcion();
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
                menuActive = false;
                // Any move closes the player submenu and cancels a pending confirm, passing the
                // selector's height from before the move.
                subMenuPlayers.activate(false, 1, selector.transform.localPosition.y);
            }
            else if (abajo > 0.0f) //hacia abajo
            {


                posMenu++;
                menuActive = false;
                subMenuPlayers.activate(false, 1, selector.transform.localPosition.y);

            }

            _posMenu = ((posMenu > opcionesMenu.Count - 1) ? 0 : posMenu);
            _posMenu = ((posMenu < 0) ? opcionesMenu.Count - 1 : posMenu);

            selector.transform.position = new Vector3(
    opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y,
        opcionesMenu[posMenu].transform.position.z);

            selector.transform.position = selector.transform.position - selector.transform.up * 0.1f;

            timeWaitMenuAux = Time.time;
        }
    }

    public override void seleccionaOpcion()
    {
        // This acts when A is released. A release on an unlocked chapter opens the player submenu
        // and sets menuActive, and the next release loads that chapter.
        if (jInput.GetKeyUp(Mapper.InputArray[jKeys.A]))
        {
            switch (posMenu)
            {
                case (int)menuCapitulosEnum.VOLVER:
                    MenuFlujoManager.instance.irAJugar();

                    return;
            }


            if (menuActive)
            {
                LoadingScreen.SetActive(true);
                selector.gameObject.SetActive(false);

                DisableTexts();

                // Entry 0 starts from "introLevel01"; any other index n loads "LEVEL" followed by
                // n+1 in two digits, so posMenu 4 loads "LEVEL05".
                if (posMenu == 0)
                {
                    gameObject.SetActive(false);
                    Application.LoadLevelAsync("introLevel01");
                }
                else
                {
                    gameObject.SetActive(false);
                    Application.LoadLevelAsync("LEVEL" + (posMenu + 1).ToString("00"));
                }
            }
            else
            {
                if (opcionesMenu[posMenu].transform.GetChild(0).GetComponent<TextMesh>().color == selectable)
                {
                    menuActive = true;
                    subMenuPlayers.activate(true, 1, selector.transform.localPosition.y);
                }
            }
        }
    }

    public void DisableTexts()
    {
        // The range is the same as the labelling loop, so the back entry keeps its colour.
        for (int i = 1; i < opcionesMenu.Count; i++)
        {
            opcionesMenu[i - 1].transform.GetChild(0).GetComponent<TextMesh>().color = Color.black;
        }
    }


}
