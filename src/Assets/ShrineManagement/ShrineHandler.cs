/*
 * Runs a note-sequence puzzle: Start picks one of the fixed combinations at random and swaps the
 * placeholder iconButton for the matching Resources prefab. Each AddToSolution call from a
 * NoteButton appends a note to a rolling buffer of the most recent notes, and the door opens when
 * the buffer equals the chosen combination.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShrineHandler : MonoBehaviour
{
    public string solution = string.Empty;

    public List<GameObject> allIcons;
    public List<GameObject> buttons;
    public GameObject iconButton;
    public List<string> uniqueList;
    int randomCombo;

    public Door door;

    public AudioClip clip;
    AudioSource audio;

    public bool solved = false;


    // Will check for the combination
    public static List<string> combinations = new List<string>
    {
        {"LHMH"},
        {"HHLM"},
        {"MHLH"},
        {"MHHL"},
        {"LHML"},
        {"HLMH"},
        {"MLLH"},
        {"LMHL"},
        {"HMLM"},
        {"LHLH"},
    };


    // Start is called before the first frame update
    void Start()
    {

        audio = GetComponent<AudioSource>();

        // The same index picks the prefab, so the prefab named with index n must show combination
        // n.
        randomCombo = Random.Range(0, combinations.Count);


        // Instantiate the sprite
        var thisIconButton = Instantiate(Resources.Load("Icon Button " + randomCombo, typeof(GameObject))) as GameObject;
        thisIconButton.transform.SetParent(transform, false);
        thisIconButton.transform.position = iconButton.transform.position;
        thisIconButton.transform.rotation = iconButton.transform.rotation;

        Destroy(iconButton);
        iconButton = thisIconButton;
    }

    public void AddToSolution(char note)
    {
        Debug.Log(randomCombo);
        // The buffer is capped at the combination length, four: once it is full the oldest note is
        // dropped, so "LHMH" plus 'L' becomes "HMHL".
        if (solution.Length < combinations[0].Length)
        {
            solution += note;
            Debug.Log(solution);
        }
        else
        {
            solution = solution.Substring(1);
            solution += note;
            Debug.Log(solution);
        }

        if (solution.Equals(combinations[randomCombo]))
        {
            door.Solve();
            audio.PlayOneShot(clip);
            solved = true;
        }
    }

        // Update is called once per frame
        void Update()
    {
        
    }
}
