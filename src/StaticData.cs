/*
 * Holds the game's global data in static fields: tuning constants, enemy stat tables per
 * difficulty, talent names, costs and bilingual texts, resource dictionaries loaded from
 * Resources, and the saved player data. Init must run before the tables are read. It loads the
 * player data from PlayerPrefs first, then fills the talent, prefab, texture, score and enemy
 * tables, and sets isInit last. The nested PlayerData struct clamps each setting in its property
 * setters, writes it straight to PlayerPrefs and raises ChangePlayerPrefs.Instance.IsChange; data
 * reaches disk only through SaveOnDisk.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public static class StaticData
{
	// Словарь префабов
	public static Dictionary<string, GameObject> Prefabs;

	// Словарь текстур
	public static Dictionary<string, Material> Materials;
	public static Dictionary<string, Sprite> Sprites;
	/// <summary>
	/// Filled by InitTextures with keys TankSkin0 to TankSkin6; an entry is null when the resource
	/// is missing or is not a Texture.
	/// </summary>
	public static Dictionary<string, Texture> Textures;

	// Словарь текста Талантов
	public static Dictionary<int, List<string[]>> TalentsTexts;

	// Вектор направления снарядов
	public static Vector3[] DirectionForBullets;

	// Масив очков за игровой поинт
	public static int[] pointsForGame;

	// Характиристики AI
	public static float SpeedBullets = 20.0f; // Скорость снаряда
	public static float SpeedTanks = 7.0f;
	public static float SpeedTanksPlayer = 7.0f; // Скорость танков
	public static float Reload = 3.0f;
	public static float ReloadPlayer = 0.2f; //Перезарядка
	public static float LifeOfBullet = 15.0f; //Время жизни пули
	public static int CountRicochet= 1; //Кол-во отскоков

	//Данные об игроке
	public static PlayerData PD = new PlayerData ();
	
	// Флаг был ли произведен старт
	public static bool isInit = false;
	
	// Количество уровней 30 + 10
	public static int CountLevels = 40;
	public static int CountBigLevels = 10;
	public static int CountLowLevels = 30;
	public static int CountLevelsTalents = 21;
	/// <summary>
	/// Sizes NameTalents, but TalentsTexts is filled by hand with seven keys, so changing this
	/// count alone adds no texts.
	/// </summary>
	public static int CountTalents = 7;
	
	// Количество команд
	public static int CountTeams = 2;

	// Максимал танков на уровни
	public static int CountTanksInTeam = 8;

	// Количество материалов для танка
	public static int CountTanksMaterials = 7;
	
	// Количество текстур танков
	public static int CountTanksTextures = 7;

	// Уровень сложности
	public static float[] SpeedBulletsEnemy;
	/// <summary>
	/// These enemy tables stay null until Init runs; InitData gives each of them four entries
	/// except ModeAttackEnemy.
	/// </summary>
	public static int[] DamageBulletEnemy;
	public static int[] HealthTankEnemy;
	public static float[] SpeedTankEnemy;
	public static float[] ReloadBulletEnemy;
	public static int[] ModeAttackEnemy;
	
	// Количество зон
	public static int CountZones = 4;
	
	// Теги на основные объекты
	public static string TagTeamUnit = "Team";
	public static string TagTeamBase = "TeamBase";
	public static string TagTeamBullets = "TeamBullets";
	
	// Версия игры
	public static string VersionGame = "110";
	/// <summary>
	/// Load compares this with the first two characters of the stored VersionGame string, so it has
	/// to match the first two digits of VersionGame.
	/// </summary>
	public static int VersionGameTwoNumber = 11;

	// TALENTS
	public static string[] NameTalents;
	public static int[] CostTalents;
	
	/************************************************************/
	/*  metod: Init
	 * 	input: null
	 * 	return: null
	 * 	description: Инициализирует все глобальные данные
	 */
	public static void Init(){
		// Player data is loaded before the tables; Load only reads constants such as CountLevels
		// and VersionGame, which field initializers already set.
		PD.Load();
		InitOther ();
		InitPrefabs ();
		InitTextures ();
		InitPointsGame ();
		InitData ();
		// Set last, so it stays false if any earlier step throws.
		isInit = true;
	}

	/************************************************************/
	/*  metod: InitData
	 * 	input: null
	 * 	return: null
	 * 	description: Инициализация характеристик противника по уровням сложности
	 */
	private static void InitData(){
		// The same index in each table is one difficulty step; for example, step 3 gives bullet
		// speed 27.5, damage 5, health 15, tank speed 13 and reload 2.
		SpeedBulletsEnemy = new float[4];
		SpeedBulletsEnemy[0] = 20;
		SpeedBulletsEnemy[1] = 22.5f;
		SpeedBulletsEnemy[2] = 25f;
		SpeedBulletsEnemy[3] = 27.5f;
		
		DamageBulletEnemy = new int[4];
		DamageBulletEnemy[0] = 1;
		DamageBulletEnemy[1] = 2;
		DamageBulletEnemy[2] = 3;
		DamageBulletEnemy[3] = 5;
		
		HealthTankEnemy = new int[4];
		HealthTankEnemy[0] = 2;
		HealthTankEnemy[1] = 3;
		HealthTankEnemy[2] = 8;
		HealthTankEnemy[3] = 15;
		
		SpeedTankEnemy = new float[4];
		SpeedTankEnemy[0] = 7.0f;
		SpeedTankEnemy[1] = 9.0f;
		SpeedTankEnemy[2] = 11.0f;
		SpeedTankEnemy[3] = 13.0f;

		ReloadBulletEnemy = new float[4];
		ReloadBulletEnemy[0] = 3.0f;
		ReloadBulletEnemy[1] = 2.0f;
		ReloadBulletEnemy[2] = 2.0f;
		ReloadBulletEnemy[3] = 2.0f;

		// Has three entries, unlike the four-entry tables above, and each value equals its index.
		ModeAttackEnemy = new int[3];
		ModeAttackEnemy[0] = 0; //SingleFire
		ModeAttackEnemy[1] = 1; // DoubleFire
		ModeAttackEnemy[2] = 2; // TripleFire
	}
	
	/************************************************************/
	/*  metod: initOther
	 * 	input: null
	 * 	return: null
	 * 	description: Инициализация объекта 
	 */
	private static void InitOther(){
		// Three unit directions in the XZ plane: straight along negative X, and the same direction
		// turned by 0.08726646 radians (about 5 degrees) each way. Index 1 is roughly (-0.9962, 0,
		// -0.0872) and index 2 mirrors its Z.
		DirectionForBullets = new Vector3[3];
		DirectionForBullets[0] = new Vector3(-1,0,0);//Base
		DirectionForBullets[1] = new Vector3(-Mathf.Cos(0.08726646f),0,-Mathf.Sin(0.08726646f));//5+
		DirectionForBullets[2] = new Vector3(-Mathf.Cos(-0.08726646f),0,-Mathf.Sin(-0.08726646f));//5-

		// This order is also the order of the TalentsTexts keys 0 to 6.
		NameTalents = new string[CountTalents];
		NameTalents[0] = "DamageBullet";
		NameTalents[1] = "ModeAttack";
		NameTalents[2] = "CountBullet";
		NameTalents[3] = "ReloadBullet";
		NameTalents[4] = "SpeedBullet";
		NameTalents[5] = "HealthTank";
		NameTalents[6] = "SpeedTank";
		
		CostTalents = new int[3];
		CostTalents[0] = 500;
		CostTalents[1] = 1000;
		CostTalents[2] = 1500;

		// temp is the talent key and goes up by one before each new group, so the keys follow the
		// NameTalents order.
		int temp = 0;

		// Each key maps to a list of three levels. Each level is a four-string array: Russian
		// title, Russian description, English title, English description. A caller therefore reads
		// indices 0 and 1 or 2 and 3, depending on language.
		TalentsTexts = new Dictionary<int, List<string[]>> ();
		TalentsTexts.Add (temp,new List <string[]>()); // BulletDamage
		TalentsTexts [temp].Add (new string[]{"Урон от снаряда (Ур.1)","Увеличение урона\nна 100%","Damage from bullets (L.1)","Damage increased\nby 100%"});
		TalentsTexts [temp].Add (new string[]{"Урон от снаряда (Ур.2)","Увеличение урона\nна 200%","Damage from bullets (L.2)","Damage increased\nby 200%"});
		TalentsTexts [temp].Add (new string[]{"Урон от снаряда (Ур.3)","Увеличение урона\nна 400%","Damage from bullets (L.3)","Damage increased\nby 400%"});

		temp++;
		TalentsTexts.Add (temp,new List <string[]>()); //ModeAttack
		TalentsTexts [temp].Add (new string[]{"Одиночный снаряд","Танк выстреливает один снаряд за подход","Single bullet","Tank fires one bullet at a time"});
		TalentsTexts [temp].Add (new string[]{"Двойной снаряд","Танк выстреливает два снаряда за подход.","Double bullet","Tank fires dobule bullets at a time"});
		TalentsTexts [temp].Add (new string[]{"Тройной снаряд","Танк выстреливает три снаряда за подход.","Triple bullet","Tank fires triple bullets at a time"});
		
		temp++;
		TalentsTexts.Add (temp,new List <string[]>()); // CountBullet
		TalentsTexts [temp].Add (new string[]{"Увеличение боезапаса (Ур.1)","Один дополнительный снаряд","Increases ammunition (L.1)","One additional bullet"});
		TalentsTexts [temp].Add (new string[]{"Увеличение боезапаса (Ур.2)","Два дополнительных снаряда","Increases ammunition (L.2)","Two additional bullets"});
		TalentsTexts [temp].Add (new string[]{"Увеличение боезапаса (Ур.3)","Три дополнительных снаряда","Increases ammunition (L.3)","Three additional bullets"});
		
		temp++;
		TalentsTexts.Add (temp,new List <string[]>()); // ReloadBullet
		TalentsTexts [temp].Add (new string[]{"Улучшенная ручная перезарядка","Увеличение скорости перезарядки снаряда на 25%","Improved manual reloading","Increasing the speed to reload a bullet by 25%"});
		TalentsTexts [temp].Add (new string[]{"Полуавтоматическая перезарядка","Увеличение скорости перезарядки снаряда на 50%","Semi-automatic reloading","Increasing the speed to reload a bullet by 50%"});
		TalentsTexts [temp].Add (new string[]{"Автоматическая перезарядка","Увеличение скорости перезарядки снаряда на 66%","Automatic reloading","Increasing the speed to reload a bullet by 66%"});
		
		temp++;
		TalentsTexts.Add (temp,new List <string[]>()); // BulletSpeed
		TalentsTexts [temp].Add (new string[]{"Стандартная танковая пушка","Увеличение скорости снаряда на 12.5%","Standard tank gun","Increasing the speed a bullet by 12.5%"});
		TalentsTexts [temp].Add (new string[]{"Улучшенная танковая пушка","Увеличение скорости снаряда на 25%","Improved tank gun","Increasing the speed a bullet by 25%"});
		TalentsTexts [temp].Add (new string[]{"Мощная танковая пушка","Увеличение скорости снаряда на 37.5%","Powerful tank gun","Increasing the speed a bullet by 37.5%"});

		temp++;
		TalentsTexts.Add (temp,new List <string[]>()); // HealthTank
		TalentsTexts [temp].Add (new string[]{"Тонкая танковая броня","Увеличение бронестойкости на 50%","Light tank armor","Increased armor protection by 50%"});
		TalentsTexts [temp].Add (new string[]{"Крепкая танковая броня","Увеличение бронестойкости на 300%","Medium tank armor","Increased armor protection by 300%"});
		TalentsTexts [temp].Add (new string[]{"Сверхмощная танковая броня","Увеличение бронестойкости на 650%","Heavy tank armor","Increased armor protection by 650%"});
		
		temp++;
		TalentsTexts.Add (temp,new List <string[]>()); // SpeedTank
		TalentsTexts [temp].Add (new string[]{"Модернизирует гусеницу танка","Увеличение скорости танка на 28.5%","Upgrades tank caterpillar","Increasing the speed of the tank by 28.5%"});
		TalentsTexts [temp].Add (new string[]{"Модернизация двителя танка","Увеличение скорости танка на 57%","Modernization of the tank engine","Increasing the speed of the tank by 57%"});
		TalentsTexts [temp].Add (new string[]{"Модернизация коробки передач","Увеличение скорости танка на 85.5%","Modernization of the transmission","Increasing the speed of the tank by 85.5%"});
	}
	
	
	/************************************************************/
	/*  metod: InitPrefabs
	 * 	input: null
	 * 	return: null
	 * 	description: Инициализация префабов
	 */
	private static void InitPrefabs(){
		// Dictionary.Add throws on a repeated key, so each name must be unique; a missing resource
		// is stored here as null rather than failing.
		Prefabs = new Dictionary<string, GameObject>();

		// Префабы на взрывы
		Prefabs.Add("ExplosionTank",LoadPrefab("Prefabs/Explosions/WFX_ExplosiveSmokeGround Big"));

		// Префабы на снаряды
		Prefabs.Add("BulletMyTank",LoadPrefab("Prefabs/Bullets/Bullet"));

		// Префабы на взрывы
		Prefabs.Add("BulletExplosion",LoadPrefab("Prefabs/Explosions/WFX_Explosion Simple"));

		// Префаб на игрока
		Prefabs.Add("Tank",LoadPrefab("Prefabs/Objects/TankAI"));

	}
	
	/************************************************************/
	/*  metod: InitMaterials
	 * 	input: null
	 * 	return: null
	 * 	description: Загружает материалы танков
	 */
	private static void InitMaterials(){
		Materials = new Dictionary<string, Material> ();
		
		for (int i=0;i<CountTanksMaterials;i++){
			// Keys run from Material0 to Material6, loaded from t0 to t6; a missing or
			// non-Material asset is stored as null.
			Materials.Add ("Material"+i, Resources.Load ("Tanks-Megapack/Materials/t"+i) as Material);
		}
	}
	
	/************************************************************/
	/*  metod: InitTextures
	 * 	input: null
	 * 	return: null
	 * 	description: Загружает текстуры танков
	 */
	private static void InitTextures(){
		Textures = new Dictionary<string, Texture> ();
		
		for(int i=0;i<CountTanksTextures;i++){
			Textures.Add ("TankSkin"+i, Resources.Load ("Models/Textures/t"+i) as Texture);
		}
	}
	
	/************************************************************/
	/*  metod: InitSprites
	 * 	input: null
	 * 	return: null
	 * 	description: Создает словарь спрайтов
	 */
	private static void InitSprites(){
		Sprites = new Dictionary<string, Sprite> ();
	}
	
	/************************************************************/
	/*  metod: InitPointsGame
	 * 	input: null
	 * 	return: void
	 * 	description: Инициализирует поинты за игровые очки
	 */
	private static void InitPointsGame(){
		// Sized by CountBigLevels but filled with exactly ten values, so the count must stay at
		// least ten. The values rise by 25 up to 200, then by 50.
		pointsForGame = new int[CountBigLevels];
		pointsForGame[0] = 25;
		pointsForGame[1] = 50;
		pointsForGame[2] = 75;
		pointsForGame[3] = 100;
		pointsForGame[4] = 125;
		pointsForGame[5] = 150;
		pointsForGame[6] = 175;
		pointsForGame[7] = 200;
		pointsForGame[8] = 250;
		pointsForGame[9] = 300;
	}
	
	/************************************************************/
	/*  metod: LoadPrefab
	 * 	input: string - путь prefab
	 * 	return: GameObject - объект prefab
	 * 	description: Loading Prefab
	 */
	private static GameObject LoadPrefab(string name){
		// The as cast yields null both when nothing is found at the path and when the asset is not
		// a GameObject.
		return Resources.Load (name) as GameObject;
	}
	
	#region Внутренний класс - плеер дата
	/************************************************************/
	/*  class PlayerData
	 * 	description: Хранит все связанное с игроком
	 */
	public struct PlayerData
	{
		// Массив уровней
		public int[] Levels;
		
		// Деньги
		private int money;
		/// <summary>
		/// Clamped to 0..9999999: setting -5 stores 0 and 12000000 stores 9999999. Each set also
		/// writes PlayerPrefs right away.
		/// </summary>
		public int Money
		{ get {return money;}
			set
			{
				if(value < 0) money = 0;
				else if(value > 9999999) money = 9999999;
				else money = value;
				PlayerPrefs.SetInt ("Money", money);
				// ChangePlayerPrefs.Instance must exist whenever a setter runs, including during
				// Load.
				ChangePlayerPrefs.Instance.IsChange = true;
			}
		}
		
		// Звук
		private float sound;
		/// <summary>
		/// Clamped to 0..1, so 1.5 becomes 1 before it is written under the Sound key.
		/// </summary>
		public float Sound
		{ get {return sound;}
			set
			{
				if(value < 0f) sound = 0f;
				else if(value > 1f) sound = 1f;
				else sound = value;
				PlayerPrefs.SetFloat ("Sound", sound);
				ChangePlayerPrefs.Instance.IsChange = true;
			}
		}
		
		// Music
		private float music;
		/// <summary>
		/// Same 0..1 clamp as Sound, stored under the Music key.
		/// </summary>
		public float Music
		{ get {return music;}
			set
			{
				if(value < 0f) music = 0f;
				else if(value > 1f) music = 1f;
				else music = value;
				PlayerPrefs.SetFloat ("Music", music);
				ChangePlayerPrefs.Instance.IsChange = true;
			}
		}
		
		// Vibration
		private int vibration;
		/// <summary>
		/// Only 0 or 1 is stored: any negative value becomes 0 and any value above 1 becomes 1.
		/// </summary>
		public int Vibration
		{ get {return vibration;}
			set
			{
				if(value < 0) vibration = 0;
				else if(value > 1) vibration = 1;
				else vibration = value;
				PlayerPrefs.SetInt ("Vibration", vibration);
				ChangePlayerPrefs.Instance.IsChange = true;
			}
		}

		/// <summary>
		/// Wipes every saved key, then writes the current version string so that the next Load sees
		/// a current version.
		/// </summary>
		private void ChangesNewVersion(){

			PlayerPrefs.DeleteAll();
			
			PlayerPrefs.SetString ("VersionGame",StaticData.VersionGame);

		}
		
		/************************************************************/
		/*  metod: Load
		 * 	input: null
		 * 	return: void
		 * 	description: Загружает данные из PlayerPrefs
		 */
		public void Load()
		{
			int i;

			// Проверка на новыю версию игры
			if (!PlayerPrefs.HasKey("VersionGame")) {
				// A missing version key clears all prefs and stores the current version; the
				// checks below then fall back to their defaults.
				PlayerPrefs.DeleteAll();

				PlayerPrefs.SetString ("VersionGame",StaticData.VersionGame);
			} else {
				string TempStr = PlayerPrefs.GetString ("VersionGame");
				// Only the first two characters count: a stored "110" becomes "11" and parses to
				// 11, which is not below 11, so the saves stay. A stored "105" gives 10 and
				// triggers the wipe.
				TempStr = "" + TempStr [0] + TempStr [1];
				int VersionGameNow = System.Convert.ToInt32(TempStr);

				if (VersionGameNow < StaticData.VersionGameTwoNumber){
					ChangesNewVersion ();
				}
			}

			// Загрузка уровней
			if(PlayerPrefs.HasKey("Levels")) StaticData.PD.Levels = DataParser.ReadIntMass(PlayerPrefs.GetString("Levels"));
			else
			{
				// With no saved levels, every one of the CountLevels entries starts at 0.
				StaticData.PD.Levels = new int[StaticData.CountLevels];
				for(i=0;i<StaticData.CountLevels;i++) StaticData.PD.Levels[i] = 0;
			}
			
			// Загрузка звика
			if(PlayerPrefs.HasKey("Vibration")) StaticData.PD.Vibration = PlayerPrefs.GetInt("Vibration");
			else StaticData.PD.Vibration = 1;
			
			// Values go through the setters, so an out-of-range stored value is clamped and
			// written back, and IsChange is raised for each one.
			if(PlayerPrefs.HasKey("Money")) StaticData.PD.Money = PlayerPrefs.GetInt("Money");
			else StaticData.PD.Money = 0;
			
			if(PlayerPrefs.HasKey("Sound")) StaticData.PD.Sound = PlayerPrefs.GetFloat("Sound");
			else StaticData.PD.Sound = 1f;

			if(PlayerPrefs.HasKey("Music")) StaticData.PD.Music = PlayerPrefs.GetFloat("Music");
			else StaticData.PD.Music = 1f;
		}
		
		/************************************************************/
		/*  metod: SaveLevels
		 * 	input: null
		 * 	return: void
		 * 	description: Сохраняет уровни
		 */
		public void SaveLevels()
		{
			
			// DataParser.WriteIntMass turns Levels into a single string; it is kept in PlayerPrefs
			// only until SaveOnDisk writes it to disk.
			PlayerPrefs.SetString("Levels", DataParser.WriteIntMass(Levels));
			ChangePlayerPrefs.Instance.IsChange = true;
		}
		
		/************************************************************/
		/*  metod: SaveAll
		 * 	input: null
		 * 	return: void
		 * 	description: Сохраняет все данные игрока
		 */
		public void SaveAll()
		{
			
			// Rewrites every setting that the setters already stored, then the levels string.
			PlayerPrefs.SetInt ("Vibration",Vibration);
			PlayerPrefs.SetInt ("Money",Money);
			PlayerPrefs.SetFloat ("Sound",Sound);
			PlayerPrefs.SetFloat ("Music",Music);

			PlayerPrefs.SetString("Levels", DataParser.WriteIntMass(Levels));
			ChangePlayerPrefs.Instance.IsChange = true;
		}
		
		public void SaveOnDisk(){
			// Writes all pending PlayerPrefs changes from the setters and Save methods to disk.
			PlayerPrefs.Save();
		}
	}
	#endregion
}
