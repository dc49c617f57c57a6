using UnityEngine;

/// <summary>
/// Chapter intro: fades the title and name in, holds them, fades the plane and text out, then
/// activates the level objects once.
/// </summary>
public class chapterInitializer : externalActivationInterface {

    public bool fadeIn;
    public float waitForText;
    public float fadeDuration;//duración de cada uno de los fade: texto y capitulo
    public float textDuration;//duración del texto estático
    //variables auxiliares
    public float timeAux;
    private Color transpFactorPlane;
    private Color transpFactorText;
    private Color transpFactorTitle;
    public int step;
    private TextMesh title;
    private TextMesh nameText;
    private bool callDone;

    //recogemos en los On_Enable los parámetros necesarios del plano, textos, etc
    void OnEnable() {
        //recogemos algunas cosillas útiles
        title = transform.FindChild("text").GetComponent<TextMesh>();
        nameText = transform.FindChild("name").GetComponent<TextMesh>();

        callDone = false;

        //valor de transparencia de las distintas capas que aparecerán/desaparecerán
        transpFactorPlane = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        transpFactorText = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        //valores de transparencia incialmente
        transpFactorPlane.a = 1.0f;
        transpFactorText.a = 0.0f;
        transpFactorTitle.a = 0.0f;

        //asignamos dicho valor de transparencia
        title.GetComponent<Renderer>().material.color = transpFactorText;
        nameText.GetComponent<Renderer>().material.color = transpFactorText;
        GetComponent<Renderer>().material.color = transpFactorPlane;
        //initialize variables
        step = 0;
        // Restarts the sequence from step 0 with a fresh timer and localized text whenever the
        // object is enabled.
        setActive( active );
        //calculate audio properties from options menu
        audioManager.UpdateSFX();

        // Damage is switched off while the intro is playing.
        lvlManagerController.noDamage = true;
        lvlManagerController.cauliflowerDamage = false;
    }

    void Update() {
        //controlamos el tiempo que pasa, y las actualizaciones debidas.
        if (active) {
            if (Time.time > timeAux) {
                // Incrementamos el time contador.
                timeAux = Time.time + ((step == 0) ? textDuration : fadeDuration);
                step++;
                
                // callDone makes sure the objects are taken and activated only once, as soon as
                // step passes 1.
                if (step > 1 && !( callDone ))
                {
                    callDone = true;
                    ResetObjectManager.TakeObjects();
                    lvlManagerController.ActivateObjects(gameObject, true);                    
                }

            } else {
                // Aplico el fade para a continuación de transcurrir un tiempo.
                if (step == 0)  {
                    // The text alpha rises by 1 per waitForText seconds and is clamped at 1 after
                    // being applied, so one frame may draw it slightly above 1.
                    transpFactorText.a += Time.deltaTime / waitForText;
                    title.GetComponent<Renderer>().material.color = transpFactorText;
                    nameText.GetComponent<Renderer>().material.color = transpFactorText;
                    if (transpFactorText.a > 1) {
                        transpFactorText.a = 1;
                    }
                }
                if (step == 2)  {
                    transpFactorPlane.a -= Time.deltaTime / fadeDuration;
                    GetComponent<Renderer>().material.color = transpFactorPlane;
                    title.GetComponent<Renderer>().material.color = transpFactorPlane;
                    nameText.GetComponent<Renderer>().material.color = transpFactorPlane;
                    // Below 0.1 alpha the texts are hidden outright instead of fading to zero.
                    if (transpFactorPlane.a < 0.1f) {
                        title.gameObject.SetActive(false);
                        nameText.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public override void setActive(bool active) {
        base.setActive(active);
        timeAux = Time.time + waitForText;
        // Characters 5 and 6 of the scene name choose the localization keys, so scene names need
        // at least 7 characters.
        title.text = LocalizationManager.getText("txtL" + Application.loadedLevelName.Substring(5, 2) + "title");
        nameText.text = LocalizationManager.getText("txtL" + Application.loadedLevelName.Substring(5, 2) + "name");
        step = 0;
        GetComponent<AudioSource>().Play();
    }

    void OnLevelWasLoaded()
    {
        setActive( true );
    }
}
