/*
 * In-game pause menu reached through the static current instance set in Awake. Showing it
 * activates the whole object, hides the gallery and objective subpanels and, in free builds,
 * mirrors AdWhirl. Buttons are matched by their label text. Opening a subpanel hides the button
 * row and attaches a one-shot onClosed handler that brings the row back. The hardware back key
 * saves and returns to the main menu. showGallery and showObjective use the instance directly, so
 * they need Awake to have run first.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour
{
	public GUITexture
		logo,
		background;
	
	public GUIButton
		guiButtonBack;
	
	public GUIButtonsGrid
		menuButtons;
	
	public Gallery
		gallery;
	
	public Objective
		objective;
	
	static GameMenu
		gameMenu;
	
	readonly static string
		MAIN_MENU = "Main Menu",
		GALLERY = "Gallery",
		OBJECTIVE = "Objective";
	
	public static GameMenu current
	{
		get
		{
			return gameMenu;
		}
	}
	
	public static bool show
	{
		get
		{
			return gameMenu != null ? gameMenu.gameObject.active : false;
		}
		set
		{
			if(gameMenu != null)
			{
				gameMenu.gameObject.SetActiveRecursively(value);
				
				if(value)
				{
					// Every time the menu opens, only the button view is visible at first.
					gameMenu.gallery.show = false;
					gameMenu.objective.show = false;
				}
			
				if(Game.isFree)
				{
					AdWhirl.show = value;
				}
			}
		}
	}
	
	public bool showButtons
	{
		set
		{
			guiButtonBack.show = value;
			menuButtons.show = value;
		}
	}
	
	public static GUIButton buttonBack
	{
		get
		{
			return gameMenu != null ? gameMenu.guiButtonBack : null;	
		}
	}
	
	void Awake()
	{	
		gameMenu = this;
		
		registerMenuButtons();
		registerHWButtons();
	}
	
	void registerMenuButtons()
	{
		// Dispatch is by button text, so the grid's order can change without breaking the actions.
		menuButtons.onClicked += delegate(int index)
		{
			//main menu
			if(menuButtons.buttonsText[index] == MAIN_MENU)
			{
				DataStorage.save();
				showButtons = false;
				
				Loading.create();
				Game.mainMenu();
			}
			
			//gallery
			if(menuButtons.buttonsText[index] == GALLERY)
			{
				showButtons = false;
				
				gallery.showStatistic(HUD.statistic);
				// Each close handler removes itself, so opening the panel again does not stack
				// handlers.
				gallery.onClosed += onGalleryClosed;
			}
			
			//objective
			if(menuButtons.buttonsText[index] == OBJECTIVE)
			{
				showButtons = false;
				// type is set before showWithText because the Objective show setter reads it to
				// pick its buttons.
				gameMenu.objective.type = Objective.Type.BackOnly;
				objective.showWithText(Objectives.texts[Scenario.levelIndex]);
				objective.onClosed += onObjectiveClosed;
			}
		};
	}
	
	void registerHWButtons()
	{
		HardwareButtons.init().onBackClicked += delegate {
			
			// When the menu is closed the HUD is hidden and the menu is opened first; otherwise
			// any open subpanel is hidden. Both paths then save and leave for the main menu.
			if(!show)
			{
				HUD.show = false;
				show = true;
			}
			else
			{
				gallery.show = false;
				objective.show = false;
			}
			
			showButtons = false;
			
			DataStorage.save();
			Loading.create();
			
			Game.mainMenu();
		};
	}

	void onGalleryClosed()
	{
		gallery.onClosed -= onGalleryClosed;
		
		showButtons = true;
	}
	
	void onObjectiveClosed()
	{
		objective.onClosed -= onObjectiveClosed;
		
		showButtons = true;
	}

	public static void showGallery()
	{
		show = true;
		
		gameMenu.showButtons = false;
		
		gameMenu.gallery.showStatisticWithBonus(HUD.statistic);
		// Closing the end-of-level gallery goes on to the highscores screen with the current
		// result.
		gameMenu.gallery.onClosed += delegate {
			
			Loading.create();
			
			Game.highscores(HUD.statistic.result);
		};
	}
	
	public static void showObjective(Objective.Type type, int index)
	{
		show = true;
		
		gameMenu.showButtons = false;
		
		gameMenu.objective.type = type;
		gameMenu.objective.showWithText(Objectives.texts[index]);
	}
}
