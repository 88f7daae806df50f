/*
 * Handles first-person interaction: each frame it keeps the cursor locked unless Escape is held,
 * and on a left click past the cooldown it casts a ray from the main camera and passes the hit to
 * a Totem, NoteButton or Tile, in that order of preference. Walking into a TotemTile activates it
 * through the character controller's collision callback.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float cooldown = 0.1f;
    public float range = 0.1f;

    float cooldownRemaining = 0;
    Camera cam;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
        cam = Camera.main;
    }

    void HideCursor() {
        if (Input.GetKey(KeyCode.Escape)) {
            Screen.lockCursor = false;
        } else {
            Screen.lockCursor = true;
        }
    }

    /// <summary>
    /// Unity calls this when this object's CharacterController touches a collider while moving, so
    /// totem tiles fire on contact rather than on click.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit) {
        TotemTile totemTile = hit.collider.gameObject.GetComponent<TotemTile>();

        // You have hit a totem tile
        if (totemTile != null) {
            totemTile.Activate();
        }
    }

    // Update is called once per frame
    void Update()
    {
        HideCursor();

        cooldownRemaining -= Time.deltaTime;
        // cooldownRemaining falls by frame time and a click counts only once it reaches zero; with
        // cooldown 0.1, clicks within 0.1 s of an accepted one are ignored.
        if ((Input.GetMouseButtonDown(0)) && cooldownRemaining <= 0)
        {
            cooldownRemaining = cooldown;
            // On mouse click:
            RaycastHit hit;

            if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range)) {

                Debug.Log("Clicked " + hit.collider.gameObject.name);

                //Check if you've hit a totem
                Totem thisTotem = hit.collider.gameObject.GetComponent<Totem>();

                if (thisTotem != null) {
                    thisTotem.Turn();
                } else {
                    NoteButton noteButton = hit.collider.gameObject.GetComponent<NoteButton>();

                    if (noteButton != null) {
                        noteButton.Doot();
                    } else {
                        Tile tile = hit.collider.gameObject.GetComponent<Tile>();
                        if (tile != null) {
                            tile.Doot();
                        }
                    }
                }
            }
        }
    }
}
