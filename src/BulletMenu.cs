using UnityEngine;

/// <summary>
/// The intro's shell: flies from the gun to the camera, then hides and starts the glass-crack
/// animation.
/// </summary>
public class BulletMenu : MonoBehaviour
{
	public MenuAnimations MA;
	public float Speed = 30f;

	Vector3 dir;
	float distanceLeft;

	/// <summary>
	/// The shell covers the whole vector, so its length is the distance to the camera.
	/// </summary>
	public void Shoot(Vector3 direction)
	{
		dir = direction.normalized;
		distanceLeft = direction.magnitude;
	}

	void Update()
	{
		if (distanceLeft <= 0f)
		{
			return;
		}
		// The last step is cut short so the shell stops at the camera.
		float step = Speed * Time.deltaTime;
		if (step > distanceLeft)
		{
			step = distanceLeft;
		}
		transform.position += dir * step;
		distanceLeft -= step;
		if (distanceLeft <= 0f)
		{
			gameObject.SetActive(false);
			MA.AnimGrass();
		}
	}
}
