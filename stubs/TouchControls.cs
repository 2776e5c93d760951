// Replacement for the third-party touch-controls asset (TouchController, TouchStick and the demo
// character script DemoRpgCharaCS), written from the game's calls. A touch held inside the
// bottom-left stick zone tilts the stick; DemoRpgCharaCS turns and drives the tank by it.
using System;
using UnityEngine;

public class TouchStick
{
	public float sizeCm = 2.5f;
	public int layoutBoxId;
	public bool Pressed;
	public Vector2 Tilt;
}

public class TouchController : MonoBehaviour
{
	[Serializable]
	public class LayoutBox
	{
		public float horzMarginMax = 0.5f;
		public float vertMarginMax = 0.5f;
	}

	public static TouchController Instance2;
	public LayoutBox[] layoutBoxes = { new LayoutBox() };
	public TouchStick[] sticks = { new TouchStick() };

	public TouchStick GetStick(int id) { return sticks[id]; }

	void Awake() { Instance2 = this; }

	void OnDisable() { foreach (TouchStick s in sticks) s.Pressed = false; }

	void Update()
	{
		foreach (TouchStick s in sticks)
		{
			LayoutBox box = layoutBoxes[s.layoutBoxId];
			// The same zone that the game keeps free of shots: the stick with its margins, trimmed.
			float w = (s.sizeCm + box.horzMarginMax * 2f) / 2.54f * Screen.dpi * 0.9f;
			float h = (s.sizeCm + box.vertMarginMax * 2f) / 2.54f * Screen.dpi * 0.8f;
			float radius = s.sizeCm / 2f / 2.54f * Screen.dpi;
			s.Pressed = false;
			foreach (Touch t in Input.touches)
			{
				if (t.position.x > w || t.position.y > h || t.phase == TouchPhase.Ended) continue;
				Vector3 tilt = new Vector3((t.position.x - w / 2) / radius, (t.position.y - h / 2) / radius, 0);
				if (tilt.magnitude > 1) tilt = tilt.normalized;
				s.Tilt = tilt;
				s.Pressed = true;
			}
		}
	}
}

public class DemoRpgCharaCS : MonoBehaviour
{
	public float angle;
	public float deadZone = 0.1f;
	/// <summary>The camera rig, told "MoveCam" after each move.</summary>
	public GameObject CameraRig;

	/// <summary>The speed the tank carries, wired by the scene.</summary>
	public Func<float> Speed;

	CharacterController cc;

	void Start()
	{
		cc = GetComponent<CharacterController>();
	}

	void Update()
	{
		TouchStick s = TouchController.Instance2 == null ? null : TouchController.Instance2.GetStick(0);
		if (s == null || !s.Pressed || s.Tilt.x * s.Tilt.x + s.Tilt.y * s.Tilt.y < deadZone * deadZone) return;
		angle = Mathf.Atan2(s.Tilt.x, s.Tilt.y) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(0, angle, 0);
		cc.Move(transform.forward * Speed() * Time.deltaTime);
		if (CameraRig != null) CameraRig.SendMessage("MoveCam");
	}
}
