/*
 * Runs a staged aim for a kick: a horizontal marker sweeps back and forth, then a vertical marker,
 * then a strength slider fills and wraps, then an arc value is taken. Update checks the flags isX,
 * isY and isZ in that order, so only the first stage whose flag is still false animates. Each
 * click handler sets its flag, stores its pick, hides its own button and shows the next stage's
 * button. The last handler hands off to the ball's Shoot component.
 */
using UnityEngine;

public class Aim : MonoBehaviour
{
    public GameObject aim_x;
    public GameObject aim_y;
    public GameObject strength;
    public GameObject radian;
    public GameObject x_button;
    public GameObject y_button;
    public GameObject z_button;
    public GameObject radian_button;
    public GameObject kick_button;
    MyBezier _myBezier;

    public float speed_x = 0.3f;
    public float speed_y = 0.15f;
    public bool isX = false;
    public bool isY = false;
    public bool isZ = false;
    public bool isRadian = false;

    /// <summary>
    /// x and y come from the markers' world positions, and z is the shot strength mapped by
    /// Z_Onclick.
    /// </summary>
    public Vector3 finalPos = new Vector3();
    public Vector3 startPos_x = new Vector3();
    public Vector3 startPos_y = new Vector3();
    public Vector3 realStartPos_y = new Vector3();
    /// <summary>
    /// Time accumulated since the last slider step.
    /// </summary>
    private float StrenTimer = 0;
    private GameObject theball;

    void Awake()
    {

        _myBezier = Camera.main.GetComponent<MyBezier>();
        theball = GameObject.FindGameObjectWithTag("Ball");
    }
    void Update()
    {
        if (isX == false)
        {
            aim_x.transform.Translate(speed_x, 0, 0);
            // Reverses direction once the marker's local x is 4 units or more from startPos_x on
            // either side.
            if (aim_x.transform.localPosition.x - startPos_x.x >= 4f || aim_x.transform.localPosition.x - startPos_x.x <= -4)
            {
                speed_x = -speed_x;
            }
        }
        else
        {
            if (isX == true && isY == false)
            {
                aim_y.transform.Translate(speed_y, 0, 0);
                // Bounces within ±1.3 of realStartPos_y along local z.
                if (aim_y.transform.localPosition.z - realStartPos_y.z >= 1.3f || aim_y.transform.localPosition.z - realStartPos_y.z <= -1.3f)
                {
                    speed_y = -speed_y;
                }
            }
            else
            {
                if (isY == true && isZ == false)
                {
                    // Adds 0.01 to the slider once at least 0.01 s has built up, so at 60 fps it
                    // gains one step per frame and fills in about 1.7 s. At 1 it wraps to 0.
                    StrenTimer += Time.deltaTime;
                    if (strength.GetComponent<UISlider>().value < 1f && StrenTimer >= 0.01f)
                    {
                        strength.GetComponent<UISlider>().value += 0.01f;
                        StrenTimer = 0;
                    }
                    else
                        if (strength.GetComponent<UISlider>().value >= 1 && StrenTimer >= 0.01f)
                            strength.GetComponent<UISlider>().value = 0;
                }

            }
        }
    }

    public void X_Onclick()
    {
        isX = true;
        finalPos.x = aim_x.transform.position.x;

        x_button.SetActive(false);
        y_button.SetActive(true);

    }

    public void Y_Onclick()
    {
        isY = true;
        finalPos.y = aim_y.transform.position.y;

        y_button.SetActive(false);
        z_button.SetActive(true);

        strength.SetActive(true);
    }

    public void Z_Onclick()
    {
        isZ = true;
        // Maps the slider's 0..1 onto 30..70; for example, 0.5 gives 50.
        finalPos.z = (strength.GetComponent<UISlider>().value) * 40 + 30;

        z_button.SetActive(false);

        strength.SetActive(false);

        radian_button.SetActive(true);
        radian.SetActive(true);
    }

    public void Radian_Onclick()
    {
        radian.GetComponent<ForRadianEvent>().StopAnimation();
        // The animation is stopped first so the value read is the one shown.
        _myBezier.hSliderValue0 = radian.GetComponent<ForRadianEvent>().Radian;
                
        isRadian = true;
        radian_button.SetActive(false);
        kick_button.SetActive(true);
    }

    public void ShootOnclick()
    {
        radian.SetActive(false);

        theball = GameObject.FindGameObjectWithTag("Ball");
        theball.GetComponent<Shoot>().isGetKey = true;

        kick_button.SetActive(false);
        this.GetComponent<GameManager>()._audioSource.PlayOneShot(this.GetComponent<GameManager>().Kick_chip);
        // Restores the starting speeds, because bouncing may have left them negative.
        speed_x = 0.3f;
        speed_y = 0.15f;
    }

}
