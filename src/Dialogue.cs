/*
 * Shows a dialogue box when the player enters this trigger, disabling player movement and the HUD.
 * The lines of dialogueLines appear one per left click. After the last line the box closes,
 * movement and the HUD come back, and this object is destroyed so the dialogue plays only once.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Dialogue : MonoBehaviour
{
    public GameObject dialogueUI;
    public Image characterImage;
    public TMP_Text dialogueText;
    public string[] dialogueLines;
    public Sprite characterSprite;

    private int currentLine = 0;
    private bool isInDialogue = false;
    private CharacterMovement CharacterMovement;
    public GameObject HUDPanel;

    private void Start()
    {
        dialogueUI.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            CharacterMovement = other.GetComponent<CharacterMovement>();
            if (CharacterMovement != null) {
                CharacterMovement.enabled = false;
            }
            HUDPanel.SetActive(false);
            StartDialogue();
        }
    }

    private void StartDialogue()
    {
        isInDialogue = true;
        dialogueUI.SetActive(true);
        characterImage.sprite = characterSprite;
        // dialogueLines needs at least one entry, since the first line is shown at once.
        dialogueText.text = dialogueLines[currentLine];
    }

    private void Update()
    {
        if (isInDialogue && Input.GetMouseButtonDown(0)) 
        {
            // Each click moves to the next line. With three lines, the third click sets
            // currentLine to 3, which ends the dialogue.
            currentLine++;
            if (currentLine < dialogueLines.Length)
            {
                dialogueText.text = dialogueLines[currentLine];
            }
            else
            {
                EndDialogue();
            }
        }
    }

    private void EndDialogue()
    {
        isInDialogue = false;
        dialogueUI.SetActive(false);
        currentLine = 0;

        if (CharacterMovement != null)
        {
            CharacterMovement.enabled = true;
        }
        HUDPanel.SetActive(true);
        Destroy(gameObject);
    }
}
