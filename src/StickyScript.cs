/*
 * A surface the player can stick to or bounce on. A sticky one removes the player's gravity and
 * sets isStick while touched, then restores them on exit. A rebound one plays its animation and
 * sets the player's vertical velocity to jumpforceRebond.
 */
using UnityEngine;

public class StickyScript : MonoBehaviour
{
    public bool isStick;
    public bool isRebond;
    public float jumpforceRebond = 20;
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            if (isStick)
            {
                collider.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
                collider.gameObject.GetComponent<CharacterMovement>().isStick = true;
            }
            if (isRebond) {
                CharacterMovement Player = collider.gameObject.GetComponent<CharacterMovement>();
                gameObject.GetComponent<Animator>().enabled = true;
                Player.rb.velocity = new Vector2(Player.rb.velocity.x, jumpforceRebond);
            }
        }        
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        
        if (collider.gameObject.CompareTag("Player"))
        {
            if (isStick)
            {
                // Gravity is reset to 1, not to whatever value the player had before.
                collider.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
                collider.gameObject.GetComponent<CharacterMovement>().isStick = false;
            }
            if (isRebond)
            {
                gameObject.GetComponent<Animator>().enabled = false;
            }
        }
    }
}
