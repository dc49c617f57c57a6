/*
 * Runs the in-game audio options: two sliders and a back entry, driven by either player's pad,
 * with delays counted in real time so the menu works while paused. Every frame the music and
 * effects slider values are copied into Loader.currentSettings, and the effects value is applied
 * to the parent's AudioSource. The settings are saved only when the menu is left, either with A on
 * entry 2 or with B, and leaving gives control back to pauseMain.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuOpcionesAudioController : MonoBehaviour {

    public MenuPauseController pauseMain;
    public GameObject selector;
    public List<GameObject> opcionesMenu = new List<GameObject>();
    public List<MenuSliderController> sliders = new List<MenuSliderController>();
    public float timeWaitMenu = 0.2f; //tiempo que durara el retardo al ir de una opcion a otra
    public float timeWaitMenuAux; //tiempo auxiliar para calcular lo que hemos pasado en la espera
    public AudioClip fx;
    public AudioClip selectFx;
    public AudioSource audio;

    public bool isActive;

    public float timeWaitValores = 0.1f;
    public float timeWaitValoresAux;

    public settings s;

    internal int _posMenu;

    public int posMenu
    {
        get { return _posMenu; }
        set
        {
            _posMenu = value;
            // The move sound plays only while the parent's source reports that it is not playing;
            // each step assigns the property three times, once for the move and once for each wrap
            // line.
            if (!transform.parent.GetComponent<AudioSource>().isPlaying)
            {
                transform.parent.GetComponent<AudioSource>().PlayOneShot(fx);
            }
        }
    }


    internal AudioSource source;
    void Start()
    {
        source = transform.parent.GetComponent<AudioSource>();

        // Slider 0 is set up with true and slider 1 with false, to match the cursor on entry 0.
        posMenu = 0;

        sliders[0].activateIngameMenu(true, Loader.currentSettings.musicVolume);

        sliders[1].activateIngameMenu(false, Loader.currentSettings.fxVolume);

        isActive = true;
        selector.transform.position = new Vector3(
                opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y,
                    opcionesMenu[posMenu].transform.position.z);
        
        timeWaitMenuAux = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (Time.realtimeSinceStartup > timeWaitMenu + timeWaitMenuAux && isActive)
        {
            navegacionMenu();
            seleccionaOpcion();
        }

        Loader.currentSettings.musicVolume = sliders[0].actualValue;

        Loader.currentSettings.fxVolume = sliders[1].actualValue;

        // The parent's source also plays the menu sounds, so they are heard at the effects level
        // being set.
        source.volume = sliders[1].actualValue;
    }

    public void navegacionMenu()
    {

        if(isActive){
            float arribaP1 = jInput.GetAxisRaw(Mapper.InputArray[jKeys.UP]);
            float arribaP2 = jInput.GetAxisRaw(Mapper.InputArray2p[jKeys.UP]);

            float abajoP1 = jInput.GetAxisRaw(Mapper.InputArray[jKeys.DOWN]);
            float abajoP2 = jInput.GetAxisRaw(Mapper.InputArray2p[jKeys.DOWN]);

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

                // These wrap lines go through the setter; with three entries, stepping down from 2
                // gives 3, which becomes 0.
                posMenu = ((posMenu > opcionesMenu.Count - 1) ? 0 : posMenu);
                posMenu = ((posMenu < 0) ? opcionesMenu.Count - 1 : posMenu);

                sliders[0].active = false;
                sliders[1].active = false;

                // Entries 0 and 1 map to sliders 0 and 1. Entry 2, the back entry, leaves both
                // sliders inactive.
                if (posMenu < 2)
                {
                    sliders[posMenu].active = true;
                }

                selector.transform.position = new Vector3(
        opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y,
            opcionesMenu[posMenu].transform.position.z);
                timeWaitMenuAux = Time.realtimeSinceStartup;

            }
        
        }
    }

    public void seleccionaOpcion()
    {
        if (jInput.GetKeyDown(Mapper.InputArray[jKeys.A]) || jInput.GetKeyDown(Mapper.InputArray2p[jKeys.A]))
        {
            switch (posMenu)
            {
                
                case 2:
                    Loader.saveSettings(Loader.currentSettings);
                    pauseMain.isActive = true;
                    gameObject.SetActive(false);
                    break;
            }
        }



        // B from either player leaves at once and saves, the same as the back entry.
        if (jInput.GetKeyDown(Mapper.InputArray[jKeys.B]) || jInput.GetKeyDown(Mapper.InputArray2p[jKeys.B]))
        {
            Loader.saveSettings(Loader.currentSettings);
            pauseMain.isActive = true;
            gameObject.SetActive(false);
        }
    }

}
