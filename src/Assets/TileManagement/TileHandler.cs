/*
 * Runs a tile-pattern puzzle: Start picks a random index, replaces each placeholder in buttons
 * with the Resources prefab named by that combination's letters, and wires each new Tile back to
 * this handler. Each Tile toggle calls Check, which compares every tile's on state with the Y or N
 * at the same position in the matching combinationSolutions string, and opens the door once all of
 * them agree.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileHandler : MonoBehaviour
{
    public List<GameObject> allButtons;
    public List<GameObject> buttons;
    public string series;

    public List<string> uniqueList;
    int randomCombo;

    public Door door;
    public bool solved = false;

    public static List<string> combinations = new List<string>{
        {"A,B,C,D,E,F,G,H,I"},
        {"B,D,C,H,E,A,G,I,F"},
        {"A,D,G,E,B,F,C,I,H"},
        {"A,E,I,B,F,G,C,H,D"},
        {"G,F,I,B,H,A,C,E,D"},
        {"G,I,H,C,D,A,F,E,B"},
        {"I,H,G,D,F,A,C,B,E"},
        {"I,G,H,D,F,E,A,C,B"},
        {"E,D,F,I,G,C,A,H,B"},
        {"E,F,G,B,I,A,D,H,C"}
    };

    /// <summary>
    /// Entry n pairs with combinations entry n and holds one Y or N per placeholder position; Y
    /// means the tile at that position must be on.
    /// </summary>
    public static List<string> combinationSolutions = new List<string> {
        {"N,Y,N,Y,Y,N,Y,N,N"},
        {"Y,N,N,Y,N,N,N,Y,Y"},
        {"N,Y,Y,Y,Y,N,N,N,N"},
        {"N,N,Y,Y,Y,N,N,Y,N"},
        {"Y,Y,N,N,N,Y,N,N,Y"},
        {"N,N,N,Y,Y,N,Y,N,Y"},
        {"N,N,Y,N,N,Y,Y,N,Y"},
        {"Y,N,Y,N,N,N,Y,Y,N"},
        {"N,N,N,Y,Y,Y,N,Y,N"},
        {"N,N,N,N,N,Y,Y,Y,Y"}
    };
    
    public AudioClip clip;
    AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();

        randomCombo = Random.Range(0, combinations.Count);

        int i = 0;
        // Instantiate the sprite
        string[] allToSpawn = combinations[randomCombo].Split(',');
        // Iterating a copy lets the loop overwrite buttons[i] without invalidating the enumerator;
        // buttons may hold at most nine entries, one per letter.
        foreach (GameObject g in new List<GameObject>(buttons))
        {
            var thisButton = Instantiate(Resources.Load("Tiles/Icon Button " + allToSpawn[i], typeof(GameObject))) as GameObject;
            thisButton.transform.SetParent(transform, false);
            thisButton.transform.position = buttons[i].transform.position;
            thisButton.transform.rotation = buttons[i].transform.rotation;

            thisButton.GetComponent<Tile>().handler = this;

            Destroy(buttons[i]);

            buttons[i] = thisButton;
            i++;
        }
    }

    public void Check()
    {
        // Check if win
        if (!solved)
        {
            bool won = true;

            string[] solution = combinationSolutions[randomCombo].Split(',');

            int i = 0;
            foreach (GameObject g in buttons)
            {
                var thisTile = g.GetComponent<Tile>();

                bool isOn = true;
                // Example: with solution "N,Y,N,Y,Y,N,Y,N,N", tiles at positions 1, 3, 4 and 6
                // must be on and the other five off.
                if (solution[i].Equals("N"))
                {
                    isOn = false;
                }

                if (thisTile.on != isOn)
                {
                    won = false;
                }
                i++;
            }

            if (won)
            {
                door.Solve();
                audio.PlayOneShot(clip);
                solved = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
