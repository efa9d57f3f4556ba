/*
 * While the defrost timer runs and the game is not paused, flashes the prompt every 0.15 seconds
 * between the left button alone and both buttons. When paused, when Frost ends or when the
 * player's life reaches zero, it hides both buttons and destroys itself.
 */
using UnityEngine;

public class DefrostAid : MonoBehaviour
{
    bool left = true;
    bool right;
    public GameObject LeftButton;
    public GameObject RightButton;
    float timer;

    void Update()
    {
        if (Character3.defrostTimer > 0 && Time.timeScale > 0)
        {
            if (left && timer <= 0)
            {
                RightButton.SetActive(false);
                LeftButton.SetActive(true);
                timer = .15f;
                left = false;
                right = true;
            }

            if (right && timer <= 0)
            {
                RightButton.SetActive(true);
                timer = .15f;
                left = true;
                right = false;
            }
        }

        if (Time.timeScale <= 0 || !Character3.Frost || Character3.playerLifeTotal <= 0)
        {
            RightButton.SetActive(false);
            LeftButton.SetActive(false);
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
    }
}
