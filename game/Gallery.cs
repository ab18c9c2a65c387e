/*
 * Menu panel that shows the catch statistics and handles posting them to Facebook. The bonus path
 * offers a dialog before the panel appears; a successful post unlocks the bonus once and confirms
 * it with a dialog. Each Facebook instance gets its handlers attached before posting and detached
 * when it succeeds or fails.
 */
using UnityEngine;

public class Gallery : MenuElement
{
	public FishList
		fishList;
	
	public GUIButton
		buttonFacebook;
	
	public override bool show
	{
		get
		{
			return base.show;
		}
		set
		{
			base.show = value;
			
			if(Game.isFree)
			{
				// In free builds the AdWhirl display is the opposite of the panel's visibility.
				AdWhirl.show = !value;
			}
		}
	}
	
	protected override void onStart()
	{
		buttonFacebook.onClicked += postOnFacebook;
	}

	public void showStatistic(Statistic statistic)
	{
		show = true;
		
		if(statistic != null)
		{
			fishList.update(statistic);
		}
	}
	
	public void showStatisticWithBonus(Statistic statistic)
	{
		if(statistic != null)
		{
			fishList.update(statistic);
		}
		
		// The panel stays hidden while the bonus dialog is up; either dialog choice then shows it
		// and restores the logo.
		if(Game.bonus == Game.Bonus.Unavailable)
		{
			GameMenu.current.logo.enabled =  false;
			
			if(Game.isFree)
			{
				AdWhirl.show = false;
			}
			
			BonusDialog bonus = BonusDialog.create();
		
			bonus.onClicked += delegate(BonusDialog.Button arg) {
				if(arg == BonusDialog.Button.Post)
				{
					postOnFacebook();
				}
				else
				{
					// Any choice other than Post is stored by casting it, so the
					// BonusDialog.Button values must line up numerically with Game.Bonus.
					Game.bonus = (Game.Bonus)arg;
				}
				
				show = GameMenu.current.logo.enabled = true;
			};
		}
		else
		{
			show = true;
		}
	}

	void registerFacebookEvents(Facebook facebook)
	{
		facebook.onPosted += onFacebookPosted;
		facebook.onFailed += closeFacebook;
	}
	
	void unregisterFacebookEvents(Facebook facebook)
	{
		facebook.onPosted -= onFacebookPosted;
		facebook.onFailed -= closeFacebook;
	}

	void postOnFacebook()
	{
		Statistic statistic = HUD.statistic;

		// Without a current HUD statistic nothing is posted and no Facebook instance is created.
		if(statistic != null)
		{
			Facebook facebook = Facebook.create();
			
			registerFacebookEvents(facebook);
			
			facebook.post(string.Format("is playing Speargun Hunter 3D!\nCaught {0} fish and total weight of {1}Lbs. Beat that!", statistic.countText, statistic.weightText));
		}
	}
	
	void onFacebookPosted(Facebook facebook)
	{
		// Handlers are removed before closing, so the closed instance no longer calls back into
		// this panel.
		unregisterFacebookEvents(facebook);
		facebook.close();
		
		// The unlock dialog appears only the first time; later successful posts just close
		// quietly.
		if(Game.bonus != Game.Bonus.Activated)
		{
			Game.bonus = Game.Bonus.Activated;
			// The panel is hidden while the dialog is open and shown again when the dialog closes.
			show = false;
			
			SimpleDialog dialog = SimpleDialog.create("You have unlocked a bonus fish successfully.");
			
			dialog.onClosed += delegate {
				show = true;
			};
		}
	}

	void closeFacebook(Facebook facebook)
	{
		unregisterFacebookEvents(facebook);
		facebook.close();	
	}
}
