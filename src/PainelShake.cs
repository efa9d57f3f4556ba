/*
 * Shakes a panel sideways when Character3 raises the hit or counter flag matching this panel, then
 * eases it home. The panel clears the flag as it reacts, so the first matching panel to run
 * consumes it.
 */
using UnityEngine;

public class PainelShake : MonoBehaviour
{
    float shakeValue = 8.0f;
    float x;
    float timer;

    Vector3 shakePosition;
    Vector2 originalPosition;
    public bool HitPainel;
    public bool CounterPainel;

    private void Awake()
    {
        originalPosition = this.transform.position;
    }

    private void FixedUpdate()
    {
        if (Character3.shakeHitPainel == true && HitPainel == true)
        {
            Character3.shakeHitPainel = false;
            // The shake lasts 0.2 s of fixed steps, with four random x nudges of up to ±8 per
            // step.
            timer = 0.2f;
        }
        if (Character3.shakeCounterPainel == true && CounterPainel == true)
        {
            Character3.shakeCounterPainel = false;
            timer = 0.2f;
        }
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            Shake();
            Shake();
            Shake();
            Shake();
        }
        if (timer <= 0)
        {
            // Covers a quarter of the remaining gap per step; home is a Vector2, so z heads to 0.
            this.transform.position = Vector3.Lerp(this.transform.position, originalPosition, 0.25f);
        }
    }

    void Shake()
    {
        x = Random.Range(-shakeValue, shakeValue);
        // While the panel is more than 8 units off its home x, that nudge is zero.
        if (this.transform.position.x > originalPosition.x + 8 || this.transform.position.x < originalPosition.x - 8)
        {
            x = 0;
        }
        shakePosition = new Vector3(x, 0, 0);
        this.transform.position += shakePosition;

    }

}
