/*
 * Fires a short burst of arrows at the player who walked into the trigger. Entering sets the
 * target and activates the shooter; shoot resets the burst, and Update spawns arrows until the
 * count passes arrowNumber.
 */
using UnityEngine;

public class arrowShooterController : externalActivationInterface
{

    public bool timedShoot;
    public float timeInterval;
    public int arrowNumber;
    public GameObject arrow;
    bool shooting;
    float timeShootingAux;
    public Transform pointFrom;
    GameObject player;
    int count;
    void Start()
    {
    }
    void Update()
    {
        if (Time.time > timeShootingAux && shooting)
        {
            // The next-shot time moves on from its old value by 0–0.1 s, not from now, so when it
            // has fallen behind, shots come one per frame until it catches up.
            timeShootingAux += Random.Range(0f, 0.1f);
            Arrow arrowShooted = (Instantiate(arrow) as GameObject).GetComponent<Arrow>();
            // Each arrow spawns up to 2 units away from pointFrom on each axis and aims half a
            // unit above the player's origin.
            arrowShooted.transform.position = pointFrom.position + new Vector3(Random.Range(0f, 2f), Random.Range(0f, 2f), Random.Range(0f, 2f));
            arrowShooted.target = player;
            arrowShooted.SetPositionShoot(player.transform.position + new Vector3(0, 0.5f, 0));
            arrowShooted.Shoot();
            count++;

            // The count is checked after incrementing with a strict comparison, so arrowNumber 3
            // fires 4 arrows.
            if (count > arrowNumber)
            {
                shooting = false;
            }
        }
    }
    public override void setActive(bool active)
    {
        base.setActive(active);
        // Every activation restarts the burst, once a hero has entered to aim at.
        if (active && player != null)
            shoot();
    }
    public void shoot()
    {
        timeShootingAux = Time.time + Random.Range(0f, 0.1f);
        shooting = true;
        count = 0;
    }
    void OnTriggerEnter(Collider other)
    {
        // A player entering mid-burst does not retarget or restart the shooter.
        if (other.tag == "player" && !shooting)
        {
            player = other.gameObject;
            setActive(true);
        }
    }
}
