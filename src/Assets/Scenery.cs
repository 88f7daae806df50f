using UnityEngine;

public class Scenery : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes the upper bound, so rnd is 0, 1 or 2, and about a third of
        // scenery starts hidden.
        int rnd = Random.Range(0, 3);
        if(rnd == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
