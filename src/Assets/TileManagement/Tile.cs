/*
 * A toggle tile: Doot flips on, shows onMaterial or offMaterial to match, and asks its TileHandler
 * to re-check every tile.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public bool on;
    public TileHandler handler;
    public Material offMaterial;
    public Material onMaterial;

    bool materialChange = false;

    public void Doot()
    {
        if (on)
        {
            on = false;
        }
        else
        {
            on = true;
        }

        if (on)
        {
            GetComponent<Renderer>().material = onMaterial;
        }
        else
        {
            GetComponent<Renderer>().material = offMaterial;
        }

        handler.Check();
    }


    // Start is called before the first frame update
    void Start()
    {
        // Tiles always start off, whatever the Inspector value.
        on = false;
        handler = GetComponentInParent<TileHandler>();
    }
}
