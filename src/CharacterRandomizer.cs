/*
 * Plays a scramble effect over hintedLetters. Each frame, with a chance that falls from 1 to 0
 * across duration, every non-space slot gets a random lowercase letter while the colour fades from
 * blue to translucent green. The object destroys itself when the effect ends. It also destroys
 * itself while any key is held, and in that case first asks GameLoop to update the displayed text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CharacterRandomizer : MonoBehaviour
{
    public string hintedLetters;
    public float duration = 0.6f;

    float time = 0f;
    TextMeshProUGUI TMPComponant;
    float letterChangeChance = 1.0f;
    System.Text.StringBuilder letterBlocks;
    Color startingColour = new Color(0.0f, 0.5f, 1.0f);


    void Start()
    {
        TMPComponant = GetComponent<TextMeshProUGUI>();
        TMPComponant.text = string.Empty;
        TMPComponant.color = startingColour;
        letterBlocks = new System.Text.StringBuilder(hintedLetters);
    }

    void Update()
    {
        if (time < 1)
        {
            if (Random.Range(0f,1f) <= letterChangeChance)
            {
                for (int i = 0; i < hintedLetters.Length; i++)
                {
                    if (hintedLetters[i] != ' ')
                    {
                        letterBlocks[i] = GetLetter();
                    }
                }
            }
            // A trailing space becomes an invisible underscore so the last monospaced slot still
            // takes width; the builder then ends in '_', so this runs once.
            if(letterBlocks[letterBlocks.Length-1] == ' ')
            {
                letterBlocks.Remove(letterBlocks.Length-1, 1);
                letterBlocks.Append("<alpha=#00>_");
            }
            TMPComponant.text = "<mspace=3.0em>" + letterBlocks + "</mspace>";
            letterChangeChance = Mathf.Lerp(1.0f,0.0f, time);
            TMPComponant.color = Color.Lerp(startingColour, new Color(0,1,0,0.6f), time);
            // time runs from 0 to 1 over duration seconds, e.g. with duration 0.6 at 60 fps it
            // gains about 0.028 per frame.
            time += Time.deltaTime / duration;
        }
        else
        {
            Destroy(gameObject);
        }

        if (Input.anyKey)
        {
            GameLoop.Instance.UpdateDisplayedText();
            Destroy(gameObject);
        }
    }

    public static char GetLetter()
    {
        // The integer Range excludes its maximum, so 0–25 maps to 'a' through 'z'.
        var letterIndex = Random.Range(0, 26);
        return (char)('a' + letterIndex);
    }
}
