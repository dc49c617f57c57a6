/*
 * Shows a button prompt on two billboard quads, one per player. Awake finds the quads and each
 * player's camera, hides both quads and loads five button materials once. The Enable, Disable and
 * Change methods then choose each quad's material by a Button value's integer and switch its
 * visibility. Update turns each active quad toward its own player's camera every frame.
 */
using UnityEngine;



public class QuadButton : MonoBehaviour {
    public GameObject quadOnion;
    public GameObject quadBroccoli;

    public Camera cameraOnion;
    public Camera cameraBroccoli;

    public bool quadOnionActive;
    public bool quadBroccoliActive;

    public Material[] materials;
    public Renderer quadOnionRend;
    public Renderer quadBroccoliRend;

    public Button buttonOnion;
    public Button buttonBroccoli;

    /// <summary>
    /// Makes Awake run its setup only once, so the repeated call from Start does nothing.
    /// </summary>
    [HideInInspector]
    public bool awaked = false;

    public void Awake()
    {
        if (!awaked)
        {
            quadOnion = transform.FindChild("QuadOnion").gameObject;
            quadBroccoli = transform.FindChild("QuadBroccoli").gameObject;
            quadOnionRend = quadOnion.GetComponent<Renderer>();
            quadBroccoliRend = quadBroccoli.GetComponent<Renderer>();

            cameraOnion = gameManager.getPlayer(true).GetComponent<basePlayerController>().usingCamera;
            cameraBroccoli = gameManager.getPlayer(false).GetComponent<basePlayerController>().usingCamera;

            quadOnionRend.enabled = false;
            quadBroccoliRend.enabled = false;

            // Order matters: a Button value cast to int indexes this array, so it must be 0 to 4.
            materials = new Material[5];
            materials[0] = Resources.Load("interface/Materials/btnA") as Material;
            materials[1] = Resources.Load("interface/Materials/btnB") as Material;
            materials[2] = Resources.Load("interface/Materials/btnX") as Material;
            materials[3] = Resources.Load("interface/Materials/btnY") as Material;
            materials[4] = Resources.Load("interface/Materials/btnQTE") as Material;

            awaked = true;
        }
    }

    void Start()
    {
        Awake();
    }

    void Update()
    {
        if (quadOnionActive)
        {
            // LookAt points the quad's forward at the camera; the 180° turn about its own up axis
            // then makes the opposite side face the camera.
            quadOnion.transform.LookAt(cameraOnion.transform.position);
            quadOnion.transform.Rotate(Vector3.up, 180f);
        }

        if (quadBroccoliActive)
        {
            quadBroccoli.transform.LookAt(cameraBroccoli.transform.position);
            quadBroccoli.transform.Rotate(Vector3.up, 180f);
        }

    }

    public void EnableQuadOnion()
    {
        // Uses the button last stored by ChangeQuadOnion, or the inspector value.
        quadOnionRend.material = materials[(int)buttonOnion];
        quadOnionActive = true;
        quadOnionRend.enabled = true;
    }

    public void EnableQuadBroccoli()
    {
        quadBroccoliRend.material = materials[(int)buttonBroccoli];
        quadBroccoliActive = true;
        quadBroccoliRend.enabled = true;
    }

    public void DisableQuadOnion()
    {
        quadOnionRend.enabled = false;
        quadOnionActive = false;
    }

    public void DisableQuadBroccoli()
    {
        quadBroccoliRend.enabled = false;
        quadBroccoliActive = false;
    }

    public void ChangeQuadOnion(Button button)
    {
        
        // Stored so a later EnableQuadOnion shows this button; the material changes even while the
        // quad is hidden.
        buttonOnion = button;
        quadOnionRend.material = materials[(int)buttonOnion];
    }

    public void ChangeQuadBroccoli(Button button)
    {
        buttonBroccoli = button;
        quadBroccoliRend.material = materials[(int)buttonBroccoli];
    }

    public bool bothBtnsActive()
    {
        // Reads renderer visibility, which the Enable and Disable methods keep in step with the
        // active flags.
        return (quadOnionRend.enabled && quadBroccoliRend.enabled);
    }
}
