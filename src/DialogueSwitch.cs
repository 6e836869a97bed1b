/*
 * Runs a dialogue in which several characters take turns. On player contact it pauses the game,
 * hides the HUD, disables player movement and shows the lines of textstring one per left click.
 * Before each line, donnecharacter picks the speaker for the current index and that character's
 * object is shown. Once index passes the last line, a click ends the dialogue, restores time,
 * movement and the HUD, and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class CharacterSysteme {
    public GameObject character;
    /// <summary>
    /// Line indexes at which this character speaks.
    /// </summary>
    public int[] listToTalk;
}
public class DialogueSwitch : MonoBehaviour
{
    [SerializeField]
    private CharacterSysteme[] characterSysteme;
    public Image imageCharacter;
    public TMP_Text text;
    public string[] textstring;
    public int index;
    public GameObject dialogueUI;
    private bool isInDialogue = false;
    private CharacterMovement CharacterMovement;
    public GameObject HUDPanel;
    CharacterSysteme currentCharacter;

    private void Start()
    {
        dialogueUI.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            CharacterMovement = other.GetComponent<CharacterMovement>();
            if (CharacterMovement != null)
            {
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
            Debug.Log("EnterStart");
        currentCharacter = donnecharacter();
        // Update and mouse input keep running while timeScale is zero, so clicks still advance the
        // dialogue.
        Time.timeScale = 0f;
        currentCharacter.character.SetActive(true);
        text.text = textstring[index];
        index += 1;

    }

    private void Update()
    {
        if (index >= textstring.Length && Input.GetMouseButtonDown(0))
        {
            EndDialogue();
        }
        if (isInDialogue && Input.GetMouseButtonDown(0))
        {
            // Characters 1 and 2 are hidden before the next speaker is chosen; character 0 is not
            // hidden here.
            characterSysteme[1].character.SetActive(false);
            characterSysteme[2].character.SetActive(false);
            currentCharacter = donnecharacter();
            text.text = textstring[index];
            currentCharacter.character.SetActive(true);
            index += 1;

        }
    }
    /// <summary>
    /// Returns the first entry whose listToTalk contains index, or entry 0 if none does. For
    /// example, if entry 1 has {1,3}, index 3 selects entry 1.
    /// </summary>
    CharacterSysteme donnecharacter()
    {
        foreach (CharacterSysteme w in characterSysteme)
        {
            for (int j = 0; j < w.listToTalk.Length; j++)
            {
                if (w.listToTalk[j] == index)
                {
                    Debug.Log("choiceCharacter" + w.character);
                    return w;
                }

            }
        }
        return characterSysteme[0];
    }
    private void EndDialogue()
    {
        isInDialogue = false;
        dialogueUI.SetActive(false);

        if (CharacterMovement != null)
        {
            CharacterMovement.enabled = true;
        }
        HUDPanel.SetActive(true);
        Time.timeScale = 1f;
        Destroy(gameObject);
    }
}
