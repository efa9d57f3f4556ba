using UnityEngine;

public class ShakeScript : MonoBehaviour
{
    private float shakeValue = 10f;
    private float x;
    private float y;
    private float z;
	private Vector3 shakePosition;
	private Vector3 originalPosition;

	private void Awake()
	{
		originalPosition = transform.position;
	}

	private void Update()
    {
        Shake();
    }

    public void Shake()
    {
        x = Random.Range(-shakeValue, shakeValue);
        y = Random.Range(-shakeValue, shakeValue);
        z = Random.Range(-shakeValue, shakeValue);
        shakePosition = new Vector3(x, y, z);
        //The multiplication ensures that the units are correct.
        transform.position += shakePosition * 1f * Time.deltaTime; 
        //Lerp magic to return to it's original position.
        transform.position = Vector3.Lerp(transform.position, originalPosition, 10f * Time.deltaTime);
    }
}
