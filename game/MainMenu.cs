/*
 * Main menu root, reachable through the static current instance. Start wires the buttons, drops
 * Resume when the stored scene is the main menu and drops Upgrade in paid builds, while free
 * builds create AdWhirl. Coming back with the Highscores parameter hides the menu and enters the
 * player's result. Each subpanel hides this menu when it opens and shows it again through its
 * onClosed event.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public GUIButton
		btHelp,
		btOptions,
		btMoreGame;
	
	public GUIButtonsGrid
		menuButtons;
	
	public Options
		options;

	public GameMode
		gameMode;
	
	public Highscores
		highscores;
	
	public static MainMenu
		mainMenu;
	
	readonly public static string
		RESUME_GAME = "Resume Game",
		NEW_GAME = "New Game",
		UPGRADE = "Upgrade",
		HIGHSCORES = "Highscores";
	
	public bool show
	{
		get
		{
			return gameObject.active;
		}
		set
		{	
			if(value)
			{
				// Showing the main menu brings back the logo, and the ad too in free builds.
				MenuImages.logo = true;
				
				if(Game.isFree)
				{
					AdWhirl.show = true;
				}
			}
			
			gameObject.SetActiveRecursively(value);
		}
	}
	
	public static MainMenu current
	{
		get
		{
			return mainMenu;
		}
	}
	
	void Awake()
	{
		mainMenu = this;

		Keyboard.fix();
	}
	
	void Start()
	{
		registerButtons();
		registerHWButtons();
		
		if(DataStorage.scene == Game.Scene.MainMenu)
		{
			menuButtons.removeButton(RESUME_GAME);
		}
		
		if(Game.isFree)
		{
			AdWhirl.create();
			AdWhirl.show = true;
		}
		else
		{
			menuButtons.removeButton(UPGRADE);
		}
		
		if(Game.param == Game.Param.Highscores)
		{
			show = false;
			// This also makes the highscores panel visible, because addPlayer sets its show.
			highscores.addPlayer(Game.playerResult);
		}
	}

	void registerHWButtons()
	{
		HardwareButtons.init().onBackClicked += delegate {
			
			// On the main menu the back key quits the application.
			Application.Quit();
		};
	}

	void registerButtons()
	{
		options.onClosed += delegate {
			show = true;
		};
		
		gameMode.onClosed += delegate {
			show = true;	
		};
		
		highscores.onClosed += delegate {
			show = true;	
		};
		
		btOptions.onClicked += delegate {
			// The assignment hides this menu and yields false, and negating that makes the options
			// panel visible.
			options.show = !(show = false);
		};
		
		btMoreGame.onClicked += delegate {
			Application.OpenURL(Game.MoreGameURL);
		};

		btHelp.onClicked += delegate {
			show = false;
			
			Loading.create();
			Game.startTutorial();
		};
		
		menuButtons.onClicked += delegate(int index) {
			
			//resume game button clicked
			if(menuButtons.buttonsText[index] == RESUME_GAME)
			{
				show = false;
				
				Loading.create();
				
				Game.resume(DataStorage.scene);
			}
			
			//new game button clicked
			if(menuButtons.buttonsText[index] == NEW_GAME)
			{	
				gameMode.show = !(show = false);
			}
			
			//highscores button clicked
			if(menuButtons.buttonsText[index] == HIGHSCORES)
			{
				highscores.show = !(show = false);
			}
			
			//upgrade button clicked
			if(menuButtons.buttonsText[index] == UPGRADE)
			{
				Application.OpenURL(Game.ProVersionURL);
			}
		};
	}
}
