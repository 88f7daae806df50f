/*
 * A clickable note button: Doot sends its note to the parent ShrineHandler, plays its clip and
 * briefly shows activateMaterial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoteButton : MonoBehaviour
{
    public char note;
    public ShrineHandler handler;
    public Material activateMaterial;
    public AudioClip clip;
    AudioSource audio;

    bool materialChange = false;

    public void Doot()
    {
        handler.AddToSolution(note);
        audio.PlayOneShot(clip);
        // The flag blocks a second coroutine during the one-second flash, which would otherwise
        // save activateMaterial as the original and leave it showing.
        if (!materialChange)
        {
            materialChange = true;
            StartCoroutine(ChangeMaterial());
        }
    }

    IEnumerator ChangeMaterial()
    {
        var mat = GetComponent<Renderer>().material;
        GetComponent<Renderer>().material = activateMaterial;

        // Time to wait
        yield return new WaitForSeconds(1f);

        GetComponent<Renderer>().material = mat;

        // Is done
        materialChange = false;
    }


    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        // Overrides any handler set in the Inspector with the nearest ShrineHandler up the
        // hierarchy.
        handler = GetComponentInParent<ShrineHandler>();
    }
}
