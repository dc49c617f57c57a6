/*
 * Runs a list menu that sits under a pause menu: a selector jumps between the entries of
 * opcionesMenu when either player presses up or down, with a repeat delay counted in real seconds.
 * Enabling the menu puts the cursor back on the first entry and shows only the level objects whose
 * name-encoded number the first player has reached. Confirming entry 0, or releasing player one's
 * B, gives control back by setting pauseMain.isActive and disabling this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuAtaquesController : MonoBehaviour {

    public MenuPauseController pauseMain;
    public GameObject selector;
    public List<GameObject> opcionesMenu = new List<GameObject>();
    public List<GameObject> levels;
    public float timeWaitMenu = 0.2f; //tiempo que durara el retardo al ir de una opcion a otra
    public float timeWaitMenuAux; //tiempo auxiliar para calcular lo que hemos pasado en la espera
    public AudioClip fx;
    public AudioClip selectFx;

    public bool isActive;

    public float timeWaitValores = 0.1f;
    public float timeWaitValoresAux;

    public settings s;

    internal int _posMenu;

    public int posMenu
    {
        get { return _posMenu; }
        // Every assignment plays the move sound, including the reset on enable; the wrap-around
        // corrections write _posMenu, so one step plays it once.
        set
        {
            _posMenu = value;
            transform.parent.GetComponent<AudioSource>().PlayOneShot(fx);
        }
    }



    void OnEnable()
    {
        posMenu = 0;
        isActive = true;
        selector.transform.position = new Vector3(
                opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y,
                    opcionesMenu[posMenu].transform.position.z);
        
        // Time.realtimeSinceStartup keeps advancing when Time.timeScale is 0, so the delay still
        // runs out while the game is paused.
        timeWaitMenuAux = Time.realtimeSinceStartup;



        string number = string.Empty;
        int numberInt = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            // The two characters at index 5 of each name are read as a number; "07" gives 7, and
            // the object stays active only if playerOne.level is at least 7. A failed parse leaves
            // 0, which keeps the object shown, and a name shorter than seven characters makes
            // Substring throw.
            number = levels[i].name.Substring(5,2);
            int.TryParse(number, out numberInt);
            levels[i].SetActive(numberInt <= gameManager.instance.playerOne.level);
        }
    }

    void Update()
    {
        // The timer is reset only when a direction is read, so a held direction steps once per
        // timeWaitMenu seconds (0.2 by default).
        if (Time.realtimeSinceStartup > timeWaitMenu + timeWaitMenuAux && isActive)
        {
            navegacionMenu();
            seleccionaOpcion();
        }
    }

    public void navegacionMenu()
    {

        if(isActive){
            float arribaP1 = jInput.GetAxisRaw(Mapper.InputArray[jKeys.UP]);
            float arribaP2 = jInput.GetAxisRaw(Mapper.InputArray2p[jKeys.UP]);

            float abajoP1 = jInput.GetAxisRaw(Mapper.InputArray[jKeys.DOWN]);
            float abajoP2 = jInput.GetAxisRaw(Mapper.InputArray2p[jKeys.DOWN]);

            // The axes of both players are summed, so either pad moves the cursor; up wins when
            // both directions are non-zero.
            float arriba = arribaP1 + arribaP2;
            float abajo = abajoP1 + abajoP2;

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

                // With three entries, stepping down from 2 gives 3, which wraps to 0; stepping up
                // from 0 gives -1, which wraps to 2.
                _posMenu = ((posMenu > opcionesMenu.Count - 1) ? 0 : posMenu);
                _posMenu = ((posMenu < 0) ? opcionesMenu.Count - 1 : posMenu);

                selector.transform.position = new Vector3(
        opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y,
            opcionesMenu[posMenu].transform.position.z);
                timeWaitMenuAux = Time.realtimeSinceStartup;

            }
        
        }
    }

    public void seleccionaOpcion()
    {
        // A from either player always plays the select sound, but only entry 0 acts on it.
        if (jInput.GetKeyDown(Mapper.InputArray[jKeys.A])||jInput.GetKeyDown(Mapper.InputArray2p[jKeys.A]))
        {
            
            transform.parent.GetComponent<AudioSource>().PlayOneShot(selectFx);
            switch (posMenu)
            {
                case 0:


                    pauseMain.isActive = true;
                    gameObject.SetActive(false);
                    break;
            }

        }

        if (jInput.GetKeyUp(Mapper.InputArray[jKeys.B]))
        {
            pauseMain.isActive = true;
            gameObject.SetActive(false);
        }

    }

}
