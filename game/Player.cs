/*
 * Drives the diver on each physics step. Joystick or tilt input turns and moves it, air drains
 * underwater and then costs health, and firing picks the fish nearest the aim line. Damage from
 * hits and from suffocation goes through hurt, which ends a life and, after a fade, opens the
 * game-over dialog to continue or exit. Other code listens through the static events and reaches
 * the single instance through current. save and load persist everything as one separated string.
 */
using UnityEngine;

public class Player : AObject, Storage
{
	public delegate void CaughtFish(Fish fish);
	public delegate void Missed();
	public delegate void Exit();
	
	public static event CaughtFish onCaughtFish;
	public static event Missed onMissed;
	public static event Exit onExit;
	
	static Player
		player;
	
	const string
		PLAYER = "Player";
	
	static readonly string
		separator = ";";
	
	static readonly int
		LIVES = 3;
	
	static readonly float
		MAX_HEALTH = 100,
		MAX_AIR = 100,
		AIR_REFILL = 25,
		SUFFOCATION = 10,
		BOUND = 400,
		SPEED = 1,
		BOOST_SPEED = 2.5f,
		BOOST_TIME = 3,
		TURN = 3,
		MAX_PITCH = 80,
		JOYSTICK_RADIUS = 50,
		TILT_RANGE = 40,
		TILT_DEAD_ZONE = 0.2f,
		REACH = 150,
		AIM_ANGLE = 10,
		FADE = 1;
	
	float
		health = MAX_HEALTH,
		air = MAX_AIR,
		boost;
	
	Vector2
		stick;
	
	bool
		isPressed,
		isSteering,
		isDead;
	
	public static Player current
	{
		get { return player; }
	}
	
	public override float bound
	{
		get { return BOUND; }
	}
	
	public bool steering
	{
		get { return isSteering; }
	}
	
	bool isUnderwater
	{
		get { return Map.updatePlayerPosition(position) == Map.PlayerPosition.UnderWater; }
	}
	
	protected override void onAwake()
	{
		// Static events outlive a scene reload, so they are cleared here to drop handlers left by
		// objects of a previous scene.
		player = this;
		onCaughtFish = null;
		onMissed = null;
		onExit = null;
		
		// Removing before adding keeps exactly one subscription of these static methods, however
		// often a Player wakes.
		Map.onPlayerPositionChange -= onPlayerPositionChange;
		Map.onPlayerPositionChange += onPlayerPositionChange;
		Map.onPlayerPositionChange -= onSurface;
		Map.onPlayerPositionChange += onSurface;
		
		HUD.statistic.lives = LIVES;
	}
	
	void Start()
	{
		GameMenu.show = false;
		HUD.showJoystick = Options.controlType == Options.ControlType.Joystick;
		onPlayerPositionChange(Map.updatePlayerPosition(position));
		
		HUD.joystick.onPressed += delegate(Vector2 vector) {
			// Dividing by the joystick radius maps a full deflection of 50 to a length of 1.
			stick = vector / JOYSTICK_RADIUS;
			isPressed = true;
		};
		HUD.joystick.onEnded += delegate {
			isPressed = false;
		};
		HUD.buttonFire.onClicked += fire;
		HUD.buttonBoost.onClicked += delegate {
			if(boost <= 0 && !isDead)
			{
				boost = BOOST_TIME;
				SoundManager.playOnce(SoundManager.Clip.Boost);
			}
		};
		HUD.buttonBack.onClicked += delegate {
			if(!isDead)
			{
				Game.pause = true;
				HUD.show = false;
				GameMenu.show = true;
			}
		};
		GameMenu.buttonBack.onClicked += delegate {
			GameMenu.show = false;
			HUD.show = true;
			Game.pause = false;
		};
	}
	
	void FixedUpdate()
	{
		if(isDead)
		{
			return;
		}
		
		// Tilt is divided by 40, so a tilt of 20 gives 0.5. Under tilt, steering starts only past
		// a length of 0.2; the joystick steers whenever it is pressed.
		Vector2 direction = Options.controlType == Options.ControlType.Tilt ? Accelerometer.value / TILT_RANGE : stick;
		isSteering = Options.controlType == Options.ControlType.Tilt ? direction.magnitude > TILT_DEAD_ZONE : isPressed;
		
		if(isSteering)
		{
			// Input longer than 1 is cut to length 1, so no input turns harder than full
			// deflection.
			swim(direction.magnitude > 1 ? direction.normalized : direction);
		}
		
		if(boost > 0)
		{
			boost -= Time.deltaTime;
		}
		
		if(isUnderwater)
		{
			// Air falls by MAX_AIR over one breath duration. With 60 seconds that is about 1.67
			// per second, and once air reaches 0, health drops by 10 per second, so full health
			// lasts 10 more seconds.
			air = Mathf.Max(0, air - MAX_AIR * Time.deltaTime / Options.breathDuration);
			
			if(air == 0)
			{
				hurt(SUFFOCATION * Time.deltaTime);
			}
		}
		else
		{
			air = Mathf.Min(MAX_AIR, air + AIR_REFILL * Time.deltaTime);
		}
		
		HUD.air = air;
		HUD.health = Mathf.CeilToInt(health);
		HUD.depth = (int)Mathf.Max(0, Map.water - position.y);
	}
	
	void swim(Vector2 direction)
	{
		Vector3 angles = rotation.eulerAngles;
		// Euler x comes back in the range 0 to 360. Mapping values over 180 to negatives (350
		// becomes -10) lets the pitch be clamped to plus or minus 80.
		float pitch = angles.x > 180 ? angles.x - 360 : angles.x;
		
		pitch = Mathf.Clamp(pitch - direction.y * TURN, -MAX_PITCH, MAX_PITCH);
		rotation = Quaternion.Euler(pitch, angles.y + direction.x * TURN, 0);
		
		// Moves a fixed distance each physics step along the facing direction: 2.5 while boost
		// time remains, otherwise 1. The map then adjusts the result.
		position = Map.checkPosition(position + forward * (boost > 0 ? BOOST_SPEED : SPEED));
	}
	
	void fire()
	{
		if(isDead)
		{
			return;
		}
		
		SoundManager.playOnce(SoundManager.Clip.Shot);
		
		Fish target = null;
		// Starting at AIM_ANGLE means only fish within 10 degrees of the facing direction and
		// closer than 150 qualify. Of fish at 4 and 7 degrees, the one at 4 degrees is chosen.
		float nearest = AIM_ANGLE;
		
		foreach(Fish fish in Map.visibleFish)
		{
			Vector3 vector = fish.position - position;
			float angle = Vector3.Angle(forward, vector);
			
			if(fish.enabled && vector.magnitude < REACH && angle < nearest)
			{
				target = fish;
				nearest = angle;
			}
		}
		
		// A miss is reported both when nothing is in aim and when the fish's hit returns false.
		if(target != null && target.hit(this))
		{
			HUD.statistic.addFish(target);
			
			if(onCaughtFish != null)
			{
				onCaughtFish(target);
			}
		}
		else if(onMissed != null)
		{
			onMissed();
		}
	}
	
	public void hit(int damage)
	{
		if(Options.vibration)
		{
			Handheld.Vibrate();
		}
		
		SoundManager.playOnce(SoundManager.Clip.MaleHurt);
		hurt(damage);
	}
	
	public void restore(float arg)
	{
		health = Mathf.Min(MAX_HEALTH, health + arg);
	}
	
	void hurt(float damage)
	{
		health -= damage;
		
		// The isDead check stops further damage during the fade from costing an extra life.
		if(health <= 0 && !isDead)
		{
			HUD.statistic.lives--;
			die();
		}
	}
	
	void die()
	{
		isDead = true;
		HUD.fadeOut(FADE);
		Invoke("gameOver", FADE);
	}
	
	void gameOver()
	{
		Game.pause = true;
		
		GameOverDialog dialog = GameOverDialog.create(HUD.statistic.lives > 0);
		
		dialog.onClicked += delegate(GameOverDialog.Button button) {
			dialog.close();
			
			if(button == GameOverDialog.Button.Continue)
			{
				health = MAX_HEALTH;
				air = MAX_AIR;
				isDead = false;
				
				HUD.fadeIn(FADE);
				Game.pause = false;
			}
			else
			{
				exit();
			}
		};
	}
	
	public void exit()
	{
		if(onExit != null)
		{
			onExit();
		}
		
		Destroy(FindObjectOfType(typeof(DataStorage)));
		Game.pause = true;
		HUD.show = false;
		GameMenu.showGallery();
	}
	
	static void onPlayerPositionChange(Map.PlayerPosition arg)
	{
		AmbientSound.clip = arg == Map.PlayerPosition.UnderWater ? AmbientSound.Clip.Underwater : AmbientSound.Clip.Surface;
	}
	
	static void onSurface(Map.PlayerPosition arg)
	{
		if(arg == Map.PlayerPosition.AboveWater)
		{
			SoundManager.playOnce(SoundManager.Clip.Oxygen);
		}
	}
	
	public void save()
	{
		PlayerPrefs.SetString(PLAYER, DataStorage.packingTransform(goTransform) + separator
		                      + health + separator
		                      + air + separator
		                      + HUD.statistic.lives + separator
		                      + HUD.statistic.packing());
	}
	
	public void load()
	{
		if(PlayerPrefs.HasKey(PLAYER))
		{
			// Load needs exactly five fields, so the statistics packing must not contain the
			// separator, or the saved data is ignored.
			string[] data = PlayerPrefs.GetString(PLAYER).Split(separator[0]);
			
			if(data.Length == 5)
			{
				DataStorage.unpackingTransform(goTransform, data[0]);
				health = float.Parse(data[1]);
				air = float.Parse(data[2]);
				HUD.statistic.lives = int.Parse(data[3]);
				HUD.statistic.unpacking(data[4]);
				
				onPlayerPositionChange(Map.updatePlayerPosition(position));
				
				// A save made with no health left goes straight to the death sequence without
				// taking another life.
				if(health <= 0)
				{
					die();
				}
			}
		}
	}
}
