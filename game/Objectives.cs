/*
 * Drives the level-selection menu and links the level button grid to the objective panel. Clicking
 * a grid button hides the menu. In the free build, an index at or above Game.maxFreeLevel opens an
 * upgrade dialog instead; otherwise the index is remembered and the objective panel shows that
 * level's text. Confirming the objective shows the menu again and raises onSelectedLevel with the
 * remembered index, while closing it only shows the menu. onStart wires these handlers and then
 * disables buttons past the accessible level.
 */
using System;
using UnityEngine;

public class Objectives : MenuElement {

	/// <summary>
	/// Indexed by the grid's button index, so index 0 holds level 1's text; an index above 19 would
	/// be outside the array.
	/// </summary>
	public static readonly string[] texts = new string[] {
		"You need to catch 3 fish.",														//1
		"You need to catch fish which their total weight is over 70 lbs.",					//2
		"You need to catch 2 different types of fish.",										//3
		"You need to catch 3 different types of fish.",										//4
		"You need to catch 2 Grouper fish & 2 Red Snapper fish.",										//5
		"You need to catch 2 Grouper fish & 2 Red Snapper fish & 1 Yellowfin tuna.",						//6
		"You need to catch 3 Grouper fish & 3 Red Snapper fish & 3 Yellowfin tuna.",						//7
		"You need to catch fish which their total weight is over 150 lbs & 3 different types of fish.",									//8
		"You need to catch fish which their total weight is over 160 lbs & 3 Grouper fish & 3 Red Snapper fish & 3 Yellowfin tuna.",	//9
		"You need to catch fish which their total weight is over 300 lbs.",													//10
		"Catch 2 barracudas and 3 groupers. You have 10 shots.",												//11
		"Catch 3 blue marlins. You have 6 shots.",														//12
		"Catch 4 different types of fish. You have 7 shots.",												//13
		"Catch 2 blue marlins and 4 barracudas whose total weight is over 350 lbs.",												//14
		"Catch 5 different types of fish. You have 7 shots.",												//15
		"Catch 1 Red Snapper, 2 Grouper and 1 Blue Marlin. You have 4 shots.",									//16
		"Catch 4 different types of fish. You have 4 shots.",													//17
		"Catch 5 Barracudas, 1 Blue Marlin and 2 Yellowfin Tuna.",											//18
		"Kill 1 Shark in 4 shots.",															//19
		"Kill 3 Sharks."																	//20
	};

	public GUIButtonsGrid objButtons;
	public Objective objective;

	/// <summary>
	/// Carries the clicked index from the grid click to the later confirm on the objective panel.
	/// </summary>
	private int selectedLevel;

	public delegate void SelectedLevel( int index );
	public event SelectedLevel onSelectedLevel;

	protected override void onStart () {
		registerButtons();
		objButtons.disableAllFrom( Game.accessibleLevel + 1 );
	}

	void registerButtons () {
		objective.onClosed += delegate{ show = true; };
		// The Objective.Type argument is not used; only the remembered level is reported.
		objective.onConfirm += delegate( Objective.Type type ) {
			show = true;
			if ( onSelectedLevel != null ){
				onSelectedLevel( selectedLevel );
			}
		};

		objButtons.onClicked += delegate( int index ){
			show = false;
			// For example, if maxFreeLevel is 10, clicking index 10 or higher in the free build
			// opens the dialog instead of the objective.
			if ( index >= Game.maxFreeLevel && Game.isFree ){
				var dialog = UpgradeDialog.create( "Congratulations! You have completed all the levels of this version. Click 'Upgrade' to purchase the Pro version with more challenging levels, more fish types and freestyle mode." );
				dialog.onConfirm += delegate {
					Application.OpenURL( Game.ProVersionURL );
					show = true;
				};
				dialog.onClosed += delegate {
					show = true;
				};
				// Returning here leaves selectedLevel unchanged and the objective panel hidden.
				return;
			}
			selectedLevel = index;
			objective.showWithText( texts[ index ] );
		};
	}

}
