/*
 * Runs the options menu, whose nine entries have the indices of menuOpcionesEnum. One shared
 * slider serves music, effects, contrast, saturation and brightness, and one option selector
 * serves the language; each cursor move re-targets them and saves the settings. valores holds the
 * working value for each slider entry, cambiaValorSlider stores the slider's value for the current
 * entry, and Update copies valores into Loader.currentSettings every frame. Confirming the
 * controls entry opens the Mapper key editor, and input is ignored while it is open; the credits
 * and back entries save and leave.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuOpcionesController : MenuBaseController {

    public MenuSliderController slider;
    public MenuOptionSelectorController optionSelector;
    public float timeWaitValores = 0.1f;
    public float timeWaitValoresAux;

    public settings s;

    public enum menuOpcionesEnum
    {
        CONTROLES = 0,
        MUSICA = 1,
        EFECTOS_SONIDO = 2,
        CONTRASTE = 3,
        SATURACION = 4,
        BRILLO = 5,
        IDIOMA = 6,
        CREDITOS = 7,
        VOLVER = 8
    }

    /// <summary>
    /// The keys are menuOpcionesEnum values. Only CONTROLES through BRILLO get a key, with
    /// CONTROLES holding a -1 placeholder, so valores.Count is 6.
    /// </summary>
    public Dictionary<int, float> valores = new Dictionary<int, float>();
    

    void Start()
    {

        opcionesMenu[(int)menuOpcionesEnum.CONTROLES].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesControles");
        opcionesMenu[(int)menuOpcionesEnum.MUSICA].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesMusica");
        opcionesMenu[(int)menuOpcionesEnum.EFECTOS_SONIDO].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesEfectosSonido");
        opcionesMenu[(int)menuOpcionesEnum.CONTRASTE].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesContraste");
        opcionesMenu[(int)menuOpcionesEnum.SATURACION].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesSaturacion");
        opcionesMenu[(int)menuOpcionesEnum.BRILLO].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesBrillo");
        opcionesMenu[(int)menuOpcionesEnum.IDIOMA].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesIdioma");
        opcionesMenu[(int)menuOpcionesEnum.CREDITOS].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesCreditos");
        opcionesMenu[(int)menuOpcionesEnum.VOLVER].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuVolver");
        // valores starts from the saved settings.
        s = Loader.currentSettings;
        valores = new Dictionary<int,float>();
        valores.Add((int)menuOpcionesEnum.CONTROLES,-1);
        valores.Add((int)menuOpcionesEnum.MUSICA,s.musicVolume);
        valores.Add((int)menuOpcionesEnum.EFECTOS_SONIDO,s.fxVolume);
        valores.Add((int)menuOpcionesEnum.CONTRASTE,s.contrast);
        valores.Add((int)menuOpcionesEnum.SATURACION,s.saturation);
        valores.Add((int)menuOpcionesEnum.BRILLO,s.brightness);

    }

    void Update()
    {
        // Labels are fetched again every frame, so their text follows whatever
        // LocalizationManager.getText returns at that moment.
        opcionesMenu[(int)menuOpcionesEnum.CONTROLES].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesControles");
        opcionesMenu[(int)menuOpcionesEnum.MUSICA].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesMusica");
        opcionesMenu[(int)menuOpcionesEnum.EFECTOS_SONIDO].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesEfectosSonido");
        opcionesMenu[(int)menuOpcionesEnum.CONTRASTE].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesContraste");
        opcionesMenu[(int)menuOpcionesEnum.SATURACION].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesSaturacion");
        opcionesMenu[(int)menuOpcionesEnum.BRILLO].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesBrillo");
        opcionesMenu[(int)menuOpcionesEnum.IDIOMA].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesIdioma");
        opcionesMenu[(int)menuOpcionesEnum.CREDITOS].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuOpcionesCreditos");
        opcionesMenu[(int)menuOpcionesEnum.VOLVER].transform.GetChild(0).GetComponent<TextMesh>().text = LocalizationManager.getText("txtMenuVolver");

        for (int i = 0; i < transform.childCount; i++)
        {
            // The items hide while the key editor is open and show again once it closes.
            transform.GetChild(i).gameObject.SetActive(!Mapper.opened);
        }

        // Returning here keeps input from reaching this menu while the editor is open.
        if (Mapper.opened)
        {
            return;
        }

        // This check skips the copy until valores has been filled; the indexer throws if a key is
        // missing.
        if (valores != null && valores.Count > 0 && Loader.currentSettings != null)
        {
            Loader.currentSettings.musicVolume = valores[(int)menuOpcionesEnum.MUSICA];
            Loader.currentSettings.fxVolume = valores[(int)menuOpcionesEnum.EFECTOS_SONIDO];
            Loader.currentSettings.contrast = valores[(int)menuOpcionesEnum.CONTRASTE];
            Loader.currentSettings.saturation = valores[(int)menuOpcionesEnum.SATURACION];
            Loader.currentSettings.brightness = valores[(int)menuOpcionesEnum.BRILLO];
        }

        if (Time.time > timeWaitMenu + timeWaitMenuAux && !MenuFlujoManager.instance.isDesplazandose && isActive)
        {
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
                
                    // Each up or down step saves the current settings, so a slider change is
                    // stored once the cursor leaves that entry.
                    Loader.saveSettings(Loader.currentSettings);
                }
                else if (abajo > 0.0f) //hacia abajo
                {


                    posMenu++;
                    Loader.saveSettings(Loader.currentSettings);

                }

                // This switch reads the index before wrapping, but the out-of-range values -1 and
                // 9 match no case, and they wrap to CONTROLES or VOLVER, which show no slider. The
                // maximum is 1 for music, effects and contrast, 2 for saturation and 1.6 for
                // brightness.
                switch (posMenu)
                {
                    case (int)menuOpcionesEnum.MUSICA:
                        slider.maxValue = 1;
                        break;
                    case (int)menuOpcionesEnum.EFECTOS_SONIDO:
                        slider.maxValue = 1;
                        break;
                    case (int)menuOpcionesEnum.CONTRASTE:
                        slider.maxValue = 1.0f;
                        break;
                    case (int)menuOpcionesEnum.SATURACION:
                        slider.maxValue = 2f;
                        break;
                    case (int)menuOpcionesEnum.BRILLO:
                        slider.maxValue = 1.6f;
                        break;
                }

                _posMenu = ((posMenu > opcionesMenu.Count - 1) ? 0 : posMenu);
                _posMenu = ((posMenu < 0) ? opcionesMenu.Count - 1 : posMenu);

                selector.transform.position = new Vector3(
        opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y,
            opcionesMenu[posMenu].transform.position.z);

                selector.transform.position = selector.transform.position - selector.transform.up * 0.1f;

                timeWaitMenuAux = Time.time;

                // Entries 1 to 5 show the slider and entry 6 shows the language selector; the
                // other entries hide both.
                activateSlider((posMenu > (int)menuOpcionesEnum.CONTROLES) && (posMenu < (int)menuOpcionesEnum.IDIOMA));

                activateLanguaje(posMenu == (int)menuOpcionesEnum.IDIOMA);

            }
        
    }

    public void cambiaValorSlider()
    {
        // This stores the shared slider's value under the current entry, and Update copies it into
        // the settings on the next frame.
        valores[posMenu] = slider.actualValue;
    }

    public override void seleccionaOpcion()
    {
        if (jInput.GetKeyDown(Mapper.InputArray[jKeys.A]))
        {
            switch (posMenu)
            {
                case (int)menuOpcionesEnum.CONTROLES:

                    Mapper.openEditor();
                    break;

                case (int)menuOpcionesEnum.CREDITOS:

                    Loader.saveSettings(Loader.currentSettings);
                    PlayerPrefs.SetInt("credits", 0);
                    // The settings are saved before the load, because Application.LoadLevel
                    // replaces the current scene.
                    Application.LoadLevel("credits");
                    break;

                case (int)menuOpcionesEnum.VOLVER:
                    MenuFlujoManager.instance.irAJugar();
                    Loader.saveSettings(Loader.currentSettings);
                    break;
            }
        }
    }

    public void activateSlider(bool b)
    {


        // For CREDITOS (7) or VOLVER (8), 7 > 6, so the slider is hidden if it is showing and the
        // method returns. IDIOMA (6) is not above 6, so it falls through with b false.
        if (posMenu > valores.Count || posMenu > opcionesMenu.Count)
        {
            if (slider.active)
            {
                slider.activate(false, 0, 0);
            }
            return;
        }

        // valores is read only when b is true, which means entries 1 to 5, and all of them have
        // keys. The position passed is the entry's local z.
        if (b)
        {
            slider.activate(b, valores[posMenu], opcionesMenu[posMenu].transform.localPosition.z);
        }
        else
        {
            slider.activate(false, 0, opcionesMenu[posMenu].transform.localPosition.z);
        }



    }

    public void activateLanguaje(bool b)
    {
        // The selector starts from the current language setting. Leaving the entry hides the
        // selector only if it is showing.
        if (posMenu == (int)menuOpcionesEnum.IDIOMA)
        {
            optionSelector.activate(b, Loader.currentSettings.language, opcionesMenu[posMenu].transform.localPosition.z);
        }
        else
        {
            if (optionSelector.active)
            {
                optionSelector.activate(false, 0, 0);
            }
        }
        
    }

}
