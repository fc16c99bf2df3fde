/*
 * Animates a coin from where it appears to the HUD coin counter, then credits it to both the run
 * and the saved total. Ordinary coins start moving at once. Pickup coins, whose names contain
 * "PickUp", wait until LaunchCoin runs on contact with the player. While
 * GameManager.MagnetActivated is set, nearby pickup coins take a three-stage path instead: a short
 * random pause, a glide onto the player, then a flight to the HUD. One static Random supplies
 * every coin's drift direction, drift width and arrival speed.
 */
using System;
using UnityEngine;

public class MoveCoin : MonoBehaviour
{
    //POSIZIONE DOVE MUOVERSI
    private GameObject positionHUD;
    public float speed;
    public bool pickUp;
    private bool move;
    private float timer;

    private static System.Random rnd = new System.Random();
    private int horizontalMovementDirection;
    private int randomIndex;

    private int magnetMovementStage; //0 -> waitTime 1 -> Second movement 2 -> Go to the HUD
    private double horizontalMovementAmplitude;
    private bool coinMovementDiceRolled;

    public AudioClip coinSound;

    void Start()
    {
        timer = 0.75f;
        coinMovementDiceRolled = false;
        // The HUD target is looked up by name once, and every flight path ends at it.
        positionHUD = GameObject.Find("CoinPosition");

        magnetMovementActivated = false;
        magnetWaitTimer = 0;

        // Pickup coins stay silent here and play their sound when collected.
        if(!pickUp)
            SoundManager.Instance.PlayOneShot(coinSound, 0.15f);
    }

    void Update()
    {
        //MAGNET MOVEMENT START
        if(GameManager.Instance.MagnetActivated && this.gameObject.name.Contains("PickUp"))
        {
            // A pickup within 3 units of the player on both axes is caught. A new wait between 0
            // and 1 s is drawn on each frame the coin stays in range.
            if(Mathf.Abs(GameManager.player.transform.position.x - this.transform.position.x) <= magnetHorizontalThreshold)
            {
                if (Mathf.Abs(GameManager.player.transform.position.y - this.transform.position.y) <= magnetVerticalThreshold)
                {
                    magnetWaitTime = (float)rnd.NextDouble();
                    magnetMovementActivated = true;
                }
            }
        }

        // Once caught, this branch owns the coin, and the launch movement below no longer runs.
        if (magnetMovementActivated)
        {
            if (magnetMovementStage == 0)
            {
                magnetWaitTimer += Time.deltaTime;
                if(magnetWaitTimer >= magnetWaitTime)
                {
                    SoundManager.Instance.PlayOneShot(coinSound, 0.15f);
                    magnetMovementStage++;
                }
            }
            else if (magnetMovementStage == 1)
            {
                // During a jump-pad jump the pull is five times faster: speed/3 against speed/15.
                if(GameManager.Instance.OnJumpPadJump)
                    transform.position = Vector3.MoveTowards(transform.position, GameManager.player.transform.position, speed / 3 * Time.deltaTime);
                else
                    transform.position = Vector3.MoveTowards(transform.position, GameManager.player.transform.position, speed / 15 * Time.deltaTime);
                // Within 0.1 units the coin counts as reaching the player and moves to the HUD
                // stage.
                if(Vector3.Distance(transform.position, GameManager.player.transform.position) < 0.1f)
                    magnetMovementStage++;
            }
            else if (magnetMovementStage == 2)
            {
                transform.position = Vector3.MoveTowards(transform.position, positionHUD.transform.position, speed / 3 * Time.deltaTime);
                if (Vector3.Distance(transform.position, positionHUD.transform.position) < 0.1f)
                {
                    GameManager.Instance.runCoins += 1;
                    PlayerData.Instance.coins += 1;
                    Destroy(this.gameObject);
                }
            }
        }
        //MAGNET MOVEMENT END

        else if(!coinMovementDiceRolled)
        {
            // Rolled once on the first ordinary frame. LaunchCoin rolls again on contact.
            RollDiceOnMovement();
            coinMovementDiceRolled = true;
        }
        else if(pickUp == false || (pickUp == true && move == true))
        {
            timer -= Time.deltaTime;
            if (timer > 0)
            {
                // For 0.75 s the coin drifts sideways at 0 to 4 units per second, rises at 5 units
                // per second and also moves along z.
                transform.position += new Vector3((float)( horizontalMovementDirection * horizontalMovementAmplitude * Time.deltaTime) , 5 * Time.deltaTime, Time.deltaTime);
            }
            else
            {
                // After that it homes on the HUD at speed*2 plus a value from 0 to 1. With speed
                // 10 and a roll of 0.3, that is 20.3 units per second.
                transform.position = Vector3.MoveTowards(transform.position, positionHUD.transform.position, (float)(speed * 2 + variationOfArrival) * Time.deltaTime);
            }

            // Within 0.1 units of the HUD the coin is credited once and then destroyed.
            if (Vector3.Distance(transform.position, positionHUD.transform.position) < 0.1f)
            {
                GameManager.Instance.runCoins += 1;
                PlayerData.Instance.coins += 1;
                Destroy(this.gameObject);
            }
        }
    }

    //MAGNET SECOND MOVEMENT VARIABLES START
    private float magnetVerticalThreshold = 3f;
    private float magnetHorizontalThreshold = 3f;
    private bool magnetMovementActivated;
    private double variationOfArrival;
    private float magnetWaitTime;
    private float magnetWaitTimer;
    //MAGNET SECOND MOVEMENT VARIABLES END

    public void OnTriggerEnter2D(Collider2D other)
    {
        // The move check stops repeated contacts from launching the coin twice.
        if (other.gameObject.tag == "Player" && move == false)
        {
            // While the magnet is on, pickup coins are left to the magnet path.
            if (!this.name.Contains("PickUp") || (this.name.Contains("PickUp") && !GameManager.Instance.MagnetActivated))
                LaunchCoin();
        }
    }

    public void LaunchCoin()
    {
        RollDiceOnMovement();
        ChallengesCounter.Instance.CoinPicked();
        move = true;
        SoundManager.Instance.PlayOneShot(coinSound,0.15f);
    }

    public void RollDiceOnMovement()
    {
        // Next(0, 2) returns 0 or 1, so each direction has even odds.
        randomIndex = rnd.Next(0, 2);
        if (randomIndex % 2 == 0)
        {
            horizontalMovementDirection = 1;
        }
        else
        {
            horizontalMovementDirection = -1;
        }

        // The width is a whole number from 0 to 4, and 0 gives a straight rise.
        horizontalMovementAmplitude = rnd.Next(0, 5);
        variationOfArrival = rnd.NextDouble();
    }
}
