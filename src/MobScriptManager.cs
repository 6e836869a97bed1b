/*
 * Controls an enemy. Regular mobs patrol between StartPoint.x and EndPoint.x, bosses spawn a
 * projectile every three seconds, and projectiles (isCrass) move left until they pass StartPoint.x
 * and then vanish. Touching a player who is not already invulnerable costs one health and makes
 * the player invulnerable, and a projectile is destroyed by that hit. Attack bubbles set isTuch,
 * turn the mob red and lower healt; a two-second timer then resets the color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobScriptManager : MonoBehaviour
{
    public bool isHit = true;
    public float healt = 10;
    public bool isGoodShoot = true;
    public Transform spawnCrass;
    public GameObject CrassPrefab;
    [Space]
    public bool isLeft = true;
    [Space]
    public Vector2 StartPoint;
    public Vector2 EndPoint;
    public float moveSpeed = 10;
    public Rigidbody2D rb;
    public bool isBoss;
    public bool isCrass;
    public bool isTuch;
    bool isTuchWait;

    private void Update()
    {
        if (isHit)
        {


            if (!isBoss)
            {
                SwitchPoint();
            }
            // Health has to land exactly on zero: a bubble removes 5, so the default 10 dies on
            // the second hit.
            if (healt == 0)
            {
                Destroy(gameObject);
            }

        }
        if (isBoss && isGoodShoot)
        {
            // The coroutine clears isGoodShoot before waiting, so only one shot timer runs at a
            // time.
            StartCoroutine(WaittoShoot());
        }
        if (isCrass) { CrassVector(); }
        if (isTuch && !isTuchWait) { StartCoroutine(waitforHit()); }
    }
    void SwitchPoint() 
    {
        // The mob moves toward one end at moveSpeed; once it passes that end, its velocity is
        // zeroed for one frame and the direction flips.
        if (isLeft)
        {
            if (transform.position.x > StartPoint.x)
            {
                rb.velocity = new Vector2(-moveSpeed, rb.velocity.y);
                return;
            }
            rb.velocity = new Vector2(0, 0);
            isLeft = false;
        }
        else
        {
            if (transform.position.x < EndPoint.x)
            {
                rb.velocity = new Vector2(moveSpeed, rb.velocity.y);
                return;
            }
            rb.velocity = new Vector2(0, 0);
            isLeft = true;
        }
    }
    void CrassVector()
    {
        if (transform.position.x > StartPoint.x)
        {
            rb.velocity = new Vector2(-moveSpeed, rb.velocity.y);
            return;
        }
        else {
            Destroy(gameObject);
        }
    }
    IEnumerator WaittoShoot()
    {
        isGoodShoot = false;
        yield return new WaitForSeconds(3);
        // Random.Range with int arguments returns a whole number from -8 to 7, which becomes the
        // projectile's height.
        Instantiate(CrassPrefab, new Vector2(spawnCrass.position.x, Random.Range(-8, 8)), Quaternion.identity);
        isGoodShoot = true;
    }
    IEnumerator waitforHit()
    {
        isTuchWait = true;
        yield return new WaitForSeconds(2);
        isTuch = false;
        isTuchWait = false;
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (isHit||isCrass)
            {
                if (!other.gameObject.GetComponent<CharacterMovement>().isVunerability)
                {
                    other.gameObject.GetComponent<SpriteRenderer>().color = Color.red;
                    other.gameObject.GetComponent<CharacterMovement>().isVunerability = true;
                    other.gameObject.GetComponent<CharacterMovement>().healt--;
                    if(isCrass)
                        Destroy(gameObject);
                }
            }
        }
    }
}
