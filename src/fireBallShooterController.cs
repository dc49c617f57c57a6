/*
 * Fires a burst of fireballs from pointFrom toward the player who entered the trigger. Entering
 * sets the target and activates the shooter. Every setActive call restarts the burst, and Update
 * spawns a ball once the randomised next-shot time has passed.
 */
using UnityEngine;

public class fireBallShooterController : externalActivationInterface
{

    public bool timedShoot;
    public float timeInterval;
    public int fireBallNumber;
    public GameObject bolaFuegoSource;
    protected bool shooting;
    protected float timeShootingAux;
    public Transform pointFrom;
    protected GameObject player;
    protected int count;
    void Start()
    {

    }
    void Update()
    {
        if (Time.time > timeShootingAux && shooting)
        {
            // This advances from the previous shot time by up to 0.1 s, so a late timer gives one
            // shot per frame.
            timeShootingAux += Random.Range(0f, 0.1f);
            GameObject bolaF = Instantiate(bolaFuegoSource, pointFrom.transform.position, Quaternion.identity);
            // Each ball is only oriented toward the player's position when spawned. Its own
            // component handles any movement.
            bolaF.transform.LookAt(player.transform.position);
            count++;
            // The strict comparison after incrementing means fireBallNumber 2 spawns 3 balls.
            if (count > fireBallNumber)
            {
                shooting = false;
            }
        }
    }
    public override void setActive(bool active)
    {
        base.setActive(active);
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
        if (other.tag == "player" && !shooting)
        {
            player = other.gameObject;
            setActive(true);
        }
    }
}
