/*
 * A floor pad that, on contact, asks its TotemHandler to check the totems and flashes
 * activateMaterial for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TotemTile : MonoBehaviour
{
    float counter = 0;
    public TotemHandler handler;
    public Material activateMaterial;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    IEnumerator ChangeMaterial()
    {
        var mat = GetComponent<Renderer>().material;
        GetComponent<Renderer>().material = activateMaterial;

        // Time to wait
        yield return new WaitForSeconds(1f);

        GetComponent<Renderer>().material = mat;
    }

    public void Activate()
    {
        // counter drops by one per FixedUpdate, so after firing the pad stays idle for 100 physics
        // steps, two seconds at Unity's default 0.02 s step.
        if (counter < 1)
        {
            handler.Check();
            StartCoroutine(ChangeMaterial());
            counter = 100;
        }
    }

    private void FixedUpdate()
    {
        if(counter >= 0)
        {
            counter -= 1;
        }
    }
}
