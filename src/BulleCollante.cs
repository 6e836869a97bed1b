/*
 * Drives a projectile fired by the player. Each frame it sets a horizontal velocity from the
 * player's facing, which is captured at spawn. On its first trigger contact with anything other
 * than the player or yellow paint, it applies its type's effect and destroys itself. Glue bubbles
 * spawn a sticky surface on pink paint, rebound bubbles spawn one on blue paint with its Animator
 * off, and attack bubbles damage mobs. Whether it hits something or times out, it decrements the
 * player's live bubble count, which CharacterMovement increments when firing.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class BulleCollante : MonoBehaviour
{
    public float speed = 2f;
    public float counterspawn = 5f;
    public GameObject stickySurfacePrefab;
    public Transform playerTransform;
    public Rigidbody2D rb;
    private float yRotation;
    [Space]
    public bool isGlue;
    public bool isAttaque;
    public bool isRebond;
    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        StartCoroutine(despawnWaiting());
        // Facing is read only once, so the bubble keeps its direction even if the player turns
        // afterward: an angle of 180 sends it left and 0 sends it right.
        yRotation = playerTransform.eulerAngles.y;
    }
    private void Update() {
        Vector2 move = new Vector2(0, 0); // Redéfinir à chaque frame
        // Rebound-only bubbles get zero velocity every frame, and so does any bubble whose facing
        // angle is neither 0 nor 180.
        if (isGlue || isAttaque)
        {
            if (Mathf.Approximately(yRotation, 180f)) {
                move = Vector2.left * speed;
            } else if (Mathf.Approximately(yRotation, 0f)) {
                move = Vector2.right * speed;
            }
        }
        rb.velocity = move;
    }

    IEnumerator despawnWaiting()
    {
        yield return new WaitForSeconds(counterspawn);
        // Giving the slot back here lets the player fire again after reaching maxbull.
        playerTransform.gameObject.GetComponent<CharacterMovement>().currentbull--;
        Destroy(gameObject);
    }
    void OnTriggerEnter2D (Collider2D collider){
        if (!collider.gameObject.CompareTag("Player") && !collider.gameObject.CompareTag("paint/yellow" )) {
            if (isRebond || isGlue) {
                if (collider.gameObject.CompareTag("paint/rose") && isGlue)
                {
                    GameObject prefabStick = Instantiate(stickySurfacePrefab, collider.gameObject.transform.position, Quaternion.identity);
                    // The sticky surface is placed one unit left of the struck object's position.
                    prefabStick.transform.position = new Vector2(prefabStick.transform.position.x - 1f, prefabStick.transform.position.y );
                }
                    if (collider.gameObject.CompareTag("paint/blue") && isRebond) {
                        GameObject prefabStick = Instantiate(stickySurfacePrefab, gameObject.transform.position, Quaternion.identity);
                        prefabStick.gameObject.transform.position = new Vector2(prefabStick.transform.position.x, prefabStick.transform.position.y - 1f);
                        prefabStick.GetComponent<Animator>().enabled = false;
                    }
            }   
            if (isAttaque)
            {
                    if (collider.gameObject.CompareTag("mob"))
                    {
                        collider.gameObject.GetComponent<MobScriptManager>().isTuch = true;
                    collider.gameObject.GetComponent<SpriteRenderer>().color = Color.red;
                        collider.gameObject.GetComponent<MobScriptManager>().healt -= 5;
                    }
            }
            playerTransform.gameObject.GetComponent<CharacterMovement>().currentbull--;
            Destroy(gameObject);
        }
    }
}
