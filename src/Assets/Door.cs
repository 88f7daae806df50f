using UnityEngine;

public class Door : MonoBehaviour
{
    // Opens the door: it steps out of the way.
    public void Solve()
    {
        // The host reports a door whose object is inactive as open.
        gameObject.SetActive(false);
    }
}
