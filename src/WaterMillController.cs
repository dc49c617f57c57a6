/*
 * Pushes player characters along the object's forward axis while they stand in its trigger and
 * spins the mill transform, both only while active. The trigger callbacks store each hero's
 * CharacterController and clear it on exit.
 */
using UnityEngine;

public class WaterMillController : externalActivationInterface
{
    private CharacterController pjBroccoli;
    private CharacterController pjOnion;
    public Collider forbidenPos;
    public Transform mill;
    private Vector3 oldPos;
    public float speed = 100;
    /// <summary>
    /// Multiplier on the mill's visual spin only. It leaves the push on the players unchanged.
    /// </summary>
    public float modificadorVelocidadVisual = 1;
    
    void Update()
    {
        if (active)
        {
            Move();
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (active && other.gameObject.tag == "player")
        {
            // Any player without an onion component is stored as the broccoli hero.
            if (other.GetComponent<onionController>() != null)
            {
                pjOnion = other.GetComponent<CharacterController>();
            }
            else
            {
                pjBroccoli = other.GetComponent<CharacterController>();
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (active && other.gameObject.tag == "player")
        {
            if (other.GetComponent<onionController>() != null)
            {
                pjOnion = other.GetComponent<CharacterController>();
            }
            else
            {
                pjBroccoli = other.GetComponent<CharacterController>();
            }
            // Each hero's own stay call pushes that hero alone.
            if (pjOnion != null && other == pjOnion)
            {
                // Push speed is speed/25 units per second, e.g. the default 100 gives 4.
                pjOnion.Move(transform.forward * speed / 25 * Time.deltaTime);
            }
            if (pjBroccoli != null && other == pjBroccoli)
            {
                pjBroccoli.Move(transform.forward * speed / 25 * Time.deltaTime);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other != null && other.GetComponent<onionController>() != null)
        {
            pjOnion = null;
        }
        // Clearing is by component, so a player without either hero component is never cleared
        // here.
        if (other != null && other.GetComponent<broccoliController>() != null)
        {
            pjBroccoli = null;
        }
    }
    void Move()
    {
        // Spins the mill about its local x axis at speed·modificadorVelocidadVisual degrees per
        // second.
        mill.Rotate(Vector3.right * Time.deltaTime * speed * modificadorVelocidadVisual);
    }
}
