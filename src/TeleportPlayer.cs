/*
 * On player contact, this stops the main camera from following the player, switches from the main
 * camera to Camera2nd, and moves the player to pointDeTeleportation.
 */
using UnityEngine;

public class TeleportPlayer : MonoBehaviour
{
    [SerializeField]
    private Transform pointDeTeleportation;
    public GameObject Camera2nd;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<CharacterMovement>().islookPlayer = false;
            Camera.main.gameObject.SetActive(false);
            Camera2nd.SetActive(true);
            Debug.Log("Téléportation déclenchée !");
            other.gameObject.transform.position = pointDeTeleportation.position;
        }
    }
}
