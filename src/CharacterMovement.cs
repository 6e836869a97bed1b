/*
 * Controls the player each frame. Q and D move and turn the sprite, Space jumps or climbs while
 * stuck, the scroll wheel cycles the selected bubble type and its HUD highlight, and the left
 * mouse button fires the selected bubble. Other scripts change its public state: mobs lower healt
 * and set isVunerability, sticky surfaces set isStick, teleporters clear islookPlayer, and bubbles
 * decrement currentbull when they disappear. Ground contact comes from trigger enter and exit with
 * ground or blue-paint objects, and reaching zero health reloads the active scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterMovement : MonoBehaviour
{

    public Rigidbody2D rb;
    public float moveSpeed = 5f;
    public float jumpForce = 1f;
    Vector2 movement;
    public bool isGround;
    public Animator animator;
    public GameObject[] prefabB;
    public GameObject yellowprefab;
    public int indexB;
    public Transform spawnPoint;
    /// <summary>
    /// maxbull caps how many bubbles can exist at once; currentbull counts the live ones.
    /// </summary>
    public int maxbull = 1;
    public int currentbull;
    public bool isStick;
    public bool isRebond;
    public bool isDead;
    [Space]
    public int healt = 1;
    public bool isVunerability;
    bool isVunerabilityWait;
    public bool islookPlayer = true;
    [Space]
    [Header ( "HUD")]
    public Image[] selectImage;
    private void Start()
    {
        // selectImage needs an entry for every index of prefabB; the starting selection is
        // highlighted red.
        selectImage[indexB].color = Color.red;
        rb = GetComponent<Rigidbody2D>();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

    }
    void Update()
    {
        if (isVunerability && !isVunerabilityWait)
        {
            // isVunerabilityWait keeps a second timer from starting while one is running; the
            // player stays invulnerable for ten seconds.
            StartCoroutine(vulnerabilityWait());
       }
        // When health is exactly zero the player is marked dead, and the scene is reloaded on that
        // same frame.
        if (healt == 0) {
            isDead = true;
        }
        if (isDead) {
            Time.timeScale = 0;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            Time.timeScale = 1;
        }
        float horizontal = 0f;
        if (Input.GetKey(KeyCode.Q)){ 
            // horizontal is already scaled by deltaTime, so it is a per-frame step rather than a
            // speed: at moveSpeed 5 and 60 frames per second it is about 0.083.
            horizontal = -1 * moveSpeed * Time.deltaTime;
            // Turning 180 degrees around Y mirrors the player, and BulleCollante reads this angle
            // to pick its direction.
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            animator.SetBool("isMarche", true);
        }
        else if (Input.GetKey(KeyCode.D))
        { 
            horizontal = 1 * moveSpeed * Time.deltaTime;
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            animator.SetBool("isMarche", true);
        }
        else
        {
            animator.SetBool("isMarche", false);
        }


        rb.velocity = new Vector2(horizontal, rb.velocity.y);
        // While stuck, StickyScript has turned gravity off, and holding Space raises the player by
        // 10 units per second instead of jumping.
        if (!isStick)
        {
            // GetKeyDown together with isGround allows one jump per press while the player touches
            // ground.
            if (Input.GetKeyDown(KeyCode.Space) && isGround)
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpForce);
                animator.SetBool("isJump", true);
            }
            else if (!Input.GetKey(KeyCode.Space) && isGround)
            {
                animator.SetBool("isJump", false);
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.Space))
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + 10 * Time.deltaTime, 0);
            }
        }

        // The horizontal step is also added straight to the position each frame.
        transform.position = new Vector2(transform.position.x + horizontal, transform.position.y);

        if (islookPlayer) {
            Camera.main.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.gameObject.transform.position.z);
        }

        float mouseScroll = Input.GetAxis("Mouse ScrollWheel");
        Debug.Log("mouseScroll: " + mouseScroll);
        if (mouseScroll > 0f)
        {
            // Scrolling wraps at both ends. With three types, scrolling up from index 2 goes to 0
            // and scrolling down from 0 goes to 2; the old icon turns white and the new one turns
            // red.
            if (indexB < prefabB.Length -1 )
            {
                selectImage[indexB].color = Color.white;
                indexB++;
                selectImage[indexB].color = Color.red;
            }

            else
            {
                selectImage[indexB].color = Color.white;
                indexB = 0;
                selectImage[indexB].color = Color.red;
            }
        }
        if (mouseScroll < 0f)
        {
            if (indexB > 0)
            {
                selectImage[indexB].color = Color.white;
                indexB--;
                selectImage[indexB].color = Color.red;
            }
            else
            {
                selectImage[indexB].color = Color.white;
                indexB =prefabB.Length-1 ;
                selectImage[indexB].color = Color.red;
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
        
            OnSpawnBulle();
        }
    }
    void OnSpawnBulle() {
        // A click is ignored while the count is at maxbull. The new bubble receives this transform
        // so it can read the facing and give the slot back.
        if (currentbull < maxbull) { 
        currentbull++;
            GameObject prefabInstance = Instantiate(prefabB[indexB], spawnPoint.transform.position, Quaternion.identity);
            prefabInstance.GetComponent<BulleCollante>().playerTransform = transform;

        }
    }
    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.gameObject.CompareTag("gound") || collider.gameObject.CompareTag("paint/blue"))
        {
            isGround = true;
        }
        if (collider.gameObject.CompareTag("paint/yellow"))
        {
                // Touching yellow paint copies the existing bubble types into a three-slot array,
                // puts yellowprefab in slot 2, shows its HUD icon and removes the pickup.
                GameObject[] newprefabB = new GameObject[3];
                selectImage[2].gameObject.SetActive(true);
                for (int i = 0; i < prefabB.Length; i++)
                {
                    newprefabB[i] = prefabB[i];
                }
                newprefabB[2] = yellowprefab;
                prefabB = newprefabB;
                Destroy(collider.gameObject);
        }
    }
    void OnTriggerExit2D(Collider2D collider) {
        if (collider.gameObject.CompareTag("gound") || collider.gameObject.CompareTag("paint/blue"))
        {
            isGround = false;
        }
    }

    IEnumerator vulnerabilityWait()
    {
        isVunerabilityWait = true;
        // After ten seconds, the red tint set by MobScriptManager is cleared and the player can be
        // hurt again.
        yield return new WaitForSeconds(10);
        isVunerability = false;
        isVunerabilityWait = false;
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;
    }


}
