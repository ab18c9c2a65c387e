/*
 * New-game panel offering two modes by button index. Index 0 opens the level list, whose level
 * selection starts that level and whose close brings this panel back. Index 1 starts freestyle in
 * paid builds; free builds show an upgrade dialog, and either of its outcomes reshows this panel.
 */
using UnityEngine;

public class GameMode : MenuElement
{	
	public GUIButtonsGrid
		menuButtons;
	
	public Objectives
		objectives;
	
	protected override void onStart()
	{
		registerButtons();
	}
	
	void registerButtons()
	{
		objectives.onClosed += delegate {
			show = true;
		};
		
		objectives.onSelectedLevel += delegate(int index) {
			// Both panels are hidden before the load screen appears and the level starts.
			show = objectives.show = false;
			
			Loading.create();
		
			Game.startLevel(index);
		};
		
		menuButtons.onClicked += delegate(int index) {
			switch(index)
			{
				case 0:
					show = false;
					objectives.show = true;
					break;
				case 1:
					show = false;
					
					if(Game.isFree)
					{
						UpgradeDialog upgrade = UpgradeDialog.create("You must purchase the pro version to play this mode.");
			
						upgrade.onConfirm += delegate {
							Application.OpenURL(Game.ProVersionURL);
							show = true;
						};
					
						upgrade.onClosed += delegate {
							show = true;
						};
					}
					else
					{
						Loading.create();
						
						Game.startFreestyle();
					}
					break;
			}
		};
	}
}
