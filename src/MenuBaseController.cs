/*
 * Holds the state that the title-screen menus share: the selector, the entry list, the
 * repeat-delay timer and the cursor index. It adds two methods that switch a menu off or on, and
 * an empty seleccionaOpcion that subclasses override.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBaseController : MonoBehaviour {

    public GameObject LoadingScreen;

    public GameObject selector;
    public List<GameObject> opcionesMenu = new List<GameObject>();
    public float timeWaitMenu = 0.2f; //tiempo que durara el retardo al ir de una opcion a otra
    public float timeWaitMenuAux; //tiempo auxiliar para calcular lo que hemos pasado en la espera

    public Transform posicionCamara;
    public Transform rotacionCamara;

    
    public AudioClip fx;
    public AudioClip selectFx;
    public AudioSource source;


    internal bool isActive;

    internal int _posMenu;

    public int posMenu
    {
        get { return _posMenu; }
        // The AudioSource on this object is fetched on the first assignment, and every assignment
        // plays the move sound.
        set
        {
            _posMenu = value;
            if (source == null)
            {
                source = GetComponent<AudioSource>();
            }
            source.PlayOneShot(fx);
        }
    }

    
    public void cambiaMenu()
    {
        isActive = false;
        selector.SetActive(false);
        posMenu = 0;
        gameObject.SetActive(false);
        
    }

    

    public void seleccionaMenu()
    {
        isActive = true;
        selector.SetActive(true);
        posMenu = 0;
        selector.transform.position = new Vector3(
                opcionesMenu[posMenu].transform.position.x, opcionesMenu[posMenu].transform.position.y,
                    opcionesMenu[posMenu].transform.position.z);
        // The selector sits 0.1 units back along its own up axis from the entry; the subclasses
        // repeat this offset after every move.
        selector.transform.position = selector.transform.position - selector.transform.up * 0.1f;
        // Enabling comes last, so a subclass OnEnable runs with isActive already true.
        gameObject.SetActive(true);
        
    }

    public virtual void seleccionaOpcion()
    {
        
    }

}
