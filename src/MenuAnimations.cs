/*
 * Drives the intro before the menu and the switch to the game scene. On Start, AnimBeforeMenu
 * moves this object toward WayPoint each fixed step while aiming the tower, then fires the menu
 * bullet toward cama. AnimGrass flips through SpritesMenu every 0.1 s, then fades the logo in with
 * AnimAlphaShow. SkipAnimMenu stops the sounds and coroutines, starts loading the Game scene
 * asynchronously and shows the final frame, logo and sliders, while Update copies the load
 * progress into LoadSlider.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuAnimations : MonoBehaviour {
	
	public Transform WayPoint;
	public Transform Tower;
	public Transform Turrel;
	public Transform SpawnBullet;
	public Transform PointCAm;
	public Transform cama;

	public GameObject Bullet;
	public GameObject PS;

	public float Speed;
	
	public Sprite[] SpritesMenu;
	
	public Image TargetImage;
	
	public GameObject Logo;

	public AudioSource GrassAS;
	
	private Image AphaShow;
	/// <summary>
	/// Seconds for the logo fade: with fixedDeltaTime 0.02 the alpha rises by 0.04 per step, so it
	/// takes 25 steps from 0 to 1.
	/// </summary>
	private float timeAplha = 0.5f;

	public Slider LoadSlider;
	
	public GameObject[] SliderGO;

	private AsyncOperation asy;

	void Awake(){
		// Keeps the device screen awake during the intro and the scene loading.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	}
	
	
	// Запускаем анимацию
	void Start () {
		PlayAnimBeforeMenu();
	}

	public void SkipAnimMenu(){
		GrassAS.Stop ();
		GetComponent<AudioSource> ().Stop ();
		StopAllCoroutines ();
		asy = Application.LoadLevelAsync("Game");
		Bullet.SetActive(false);
		SliderGO [0].SetActive (true);
		SliderGO [1].SetActive (true);
		Logo.SetActive (true);
		TargetImage.gameObject.SetActive (true);
		// Shows the last sprite, the same frame animGrass ends on, so skipping lands on the
		// finished picture.
		TargetImage.sprite = SpritesMenu[SpritesMenu.Length-1];
	}
	
	public void AnimGrass(){
		StartCoroutine ("animGrass");
	}

	void Update(){
		// asy stays null until SkipAnimMenu starts the load, so the slider is left untouched
		// before then.
		if (asy != null) {
			LoadSlider.value = asy.progress;
		}
	}

	IEnumerator animGrass(){
		TargetImage.gameObject.SetActive(true);
		GrassAS.Play ();
		YieldInstruction yi_temp = new WaitForSeconds (0.1f);
		
		for (int i=0;i<SpritesMenu.Length;i++)
		{
			TargetImage.sprite = SpritesMenu[i];
			yield return yi_temp;
		}
		StopCoroutine ("animGrass");
		Logo.SetActive (true);
		AphaShow = Logo.GetComponent<Image>();
		Color tempColor = AphaShow.color;
		tempColor.a = 0;
		AphaShow.color = tempColor;
		StartCoroutine ("AnimAlphaShow");
	}

	IEnumerator AnimAlphaShow(){
		Color tempColor = AphaShow.color;
		// The step is computed once from the starting alpha, so the fade lasts timeAplha seconds
		// whatever alpha the logo starts at.
		float stepAlpha = (1.0f - tempColor.a)*Time.fixedDeltaTime/timeAplha;
		YieldInstruction yi_temp = new WaitForFixedUpdate ();
		while (tempColor.a<1){
			tempColor.a+=stepAlpha;
			AphaShow.color = tempColor;
			yield return yi_temp;
		}
		StopCoroutine ("AnimAlphaShow");
	}

	IEnumerator AnimBeforeMenu(){
		GetComponent<AudioSource>().Play();
		transform.LookAt(WayPoint.position);
		
		// Stops once the remaining distance fits within one step, so the object never passes the
		// way point; for example, Speed 10 and fixedDeltaTime 0.02 give 0.2 units per step.
		while (Vector3.Distance (transform.position,WayPoint.position)> Time.fixedDeltaTime*Speed)
		{
			transform.position += (WayPoint.position - transform.position).normalized*Time.fixedDeltaTime*Speed;
			Tower.LookAt(PointCAm.position);
			yield return new WaitForFixedUpdate(); 
		}
		
		GetComponent<Animator>().Stop();
		Tower.LookAt(PointCAm.position);
		Turrel.LookAt(PointCAm.position);
		
		GetComponent<AudioSource>().Stop();
		
		yield return new WaitForSeconds(0.5f);

		Bullet.SetActive (true);
		PS.SetActive (true);
		Bullet.transform.position = SpawnBullet.position;
		Bullet.transform.rotation = SpawnBullet.rotation;
		
		// The bullet is aimed from its spawn point at the camera point cama.
		Bullet.GetComponent<BulletMenu> ().Shoot (cama.position - SpawnBullet.position);
		StopCoroutine("AnimBeforeMenu");
	}
	
	public void PlayAnimBeforeMenu ()
	{
		StartCoroutine("AnimBeforeMenu");
	}
}
