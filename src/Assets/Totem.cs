/*
 * A rotatable totem: Turn starts a quarter-turn only if none is running, and Update then eases it
 * about the vertical axis toward rotate + 90 degrees for 30 frames before advancing rotate.
 */
using UnityEngine;

public class Totem : MonoBehaviour
{
    public string character;

    bool turning = false;
    int rotateCounter = 30;
    public int rotate = 0;

    public AudioClip clip;
    AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

    public void Turn()
    {
        if (!turning)
        {
            turning = true;
            audio.PlayOneShot(clip);
        }

        else
        {
            Debug.Log("TURN DENIED.");
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (turning)
        {
            Rotate();
        }

        // After the 30th Rotate call the turn ends and rotate steps from 0 to 90 to 180 to 270 and
        // back to 0; each Slerp covers 10% of the remaining angle, so 30 frames close about 96% (1
        // − 0.9^30) of the gap.
        if ((rotateCounter) == 0)
        {
            turning = false;
            rotateCounter = 30;

            // INCREMENT ROTATE
            
            switch (rotate)
            {
                case 0:
                    rotate = 90;
                    break;
                case 90:
                    rotate = 180;
                    break;
                case 180:
                    rotate = 270;
                    break;
                case 270:
                    rotate = 0;
                    break;
            }

        }

    }

    void Rotate()
    {
        rotateCounter--;

        Quaternion targetRotation = Quaternion.AngleAxis(rotate + 90, Vector3.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 0.1f);
    }
}
