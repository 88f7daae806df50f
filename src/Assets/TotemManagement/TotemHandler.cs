/*
 * Runs a totem-stacking puzzle: Start picks one of ten letter triples at random and replaces the
 * placeholder totems with the Resources prefabs named Totem plus each letter. Check, called from
 * TotemTile, reads the rotate value of the three totems and compares them with the angles required
 * for the chosen triple. A full match opens the door, plays the clip and sets solved, after which
 * further Checks only replay the clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class TotemHandler : MonoBehaviour
{
    public List<GameObject> allTotems;
    public List<GameObject> totems;
    public string series;

    public List<string> uniqueList;
    int randomCombo;

    public Door door;
    public bool solved = false;

    public AudioClip clip;
    AudioSource audio;

    /// <summary>
    /// Each entry lists the totem letters bottom to top, and its index is the case number Check
    /// switches on, so reordering this list means reordering those cases too.
    /// </summary>
    public static List<string> combinations = new List<string>
    {
        {"A,E,C"},
        {"B,D,A"},
        {"D,B,E"},
        {"C,E,B"},
        {"F,A,E"},
        {"F,B,D"},
        {"B,E,C"},
        {"C,A,D"},
        {"D,E,B"},
        {"B,A,E"}
    };


    // Start is called before the first frame update
    void Start()
    {

        audio = GetComponent<AudioSource>();

       int i = 0;
       randomCombo = Random.Range(0, combinations.Count);
        // Instantiate the sprite
        string[] allToSpawn = combinations[randomCombo].Split(',');
        // Iterating a copy lets the loop overwrite totems[i] without invalidating the enumerator;
        // totems needs exactly three entries, since each triple has three letters and Check reads
        // indices 0 to 2.
        foreach (GameObject g in new List<GameObject>(totems))
        {
            var thisTotem = Instantiate(Resources.Load("Totem" + allToSpawn[i], typeof(GameObject))) as GameObject;
            thisTotem.transform.SetParent(transform, false);
            thisTotem.transform.position = totems[i].transform.position;
            thisTotem.transform.rotation = totems[i].transform.rotation;

            Destroy(totems[i]);

            totems[i] = thisTotem;
            i++;
        }
    }

    public void Check()
    {
        if (!solved)
        {
            List<int> values = new List<int>();
            Debug.Log("Entering:");
            // In the shown code rotate advances only when a Totem finishes its 30-frame turn, so a
            // totem still turning reads as its old angle.
            values.Insert(0, totems[0].GetComponent<Totem>().rotate);
            values.Insert(1, totems[1].GetComponent<Totem>().rotate);
            values.Insert(2, totems[2].GetComponent<Totem>().rotate);

            Debug.Log("Case is :" + randomCombo);
            Debug.Log("Bottom is : " + values[0]);
            Debug.Log("Mid is : " + values[1]);
            Debug.Log("Top is : " + values[2]);

            switch (randomCombo)
            {
                // Example: for triple A,E,C the door opens with bottom at 0, middle at 90 and top
                // at 90; any other angle leaves it shut until the next Check.
                case 0: // "A,E,C"
                    if (values[0] == 0 && values[1] == 90 && values[2] == 90)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
                case 1: // "B,D,A"
                    // Example: this case spawns TotemB, TotemD and TotemA and needs 270, 180 and
                    // 90 from bottom to top; each quarter-turn adds 90, so from 0 the bottom totem
                    // needs three turns.
                    if (values[0] == 270 && values[1] == 180 && values[2] == 90)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
                case 2: // "D,B,E"
                    if (values[0] == 180 && values[1] == 270 && values[2] == 90)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
                case 3: // "C,E,B"
                    if (values[0] == 90 && values[1] == 180 && values[2] == 180)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
                case 4: // "F,A,E"
                    if (values[0] == 270 && values[1] == 90 && values[2] == 90)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
                case 5: // "F,B,D"
                    if (values[0] == 90 && values[1] == 270 && values[2] == 270)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
                case 6: // "B,E,C"
                    if (values[0] == 90 && values[1] == 180 && values[2] == 270)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
                case 7: // "C,A,D"
                    if (values[0] == 180 && values[1] == 0 && values[2] == 90)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
                case 8: // "D,E,B"
                    if (values[0] == 0 && values[1] == 90 && values[2] == 180)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
                case 9: // "B,A,E"
                    if (values[0] == 0 && values[1] == 180 && values[2] == 180)
                    {
                        door.Solve();
                        audio.PlayOneShot(clip);
                        solved = true;
                    }
                    break;
            }
        } else
        {
            // Once solved, activating a tile only plays the success clip again and never re-tests
            // the angles.
            audio.PlayOneShot(clip);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
