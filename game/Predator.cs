/*
 * After a satiety countdown, the predator targets the first prey in vision and chases it through a
 * rally point parented to the target. It bites when the target is within reach of its jaw, and
 * three hits kill it.
 */
using UnityEngine;

public class Predator : Fish
{
	private static readonly int SATIETY = 20;
	private static readonly int LIVES = 3;
	
	private static readonly string AttackClip = "Attack";
	private static readonly string DeathClip = "Death";
	
	public Transform jaw;
	
	protected override float speed
	{
		get { return isBoost ? 3.0f : 2.0f; }
	}
	
	protected override float angle
	{
		get { return isBoost ? 0.15f : 0.08f; }
	}
	
	public bool isInjured
	{
		get { return lives < 2; }
	}
	
	private AObject target;
	private int satiety = SATIETY;
	private int lives = LIVES;
	
	protected override void init()
	{
		vision = 15000.0f;
		// The rally point counts as reached when it is as close as the jaw, so the bite check runs
		// at jaw range.
		rallyPoint.distance = (position - jaw.position).sqrMagnitude;
	}
	
	protected override void updateBehaviour()
	{
		// Called every 20 fixed steps, so with SATIETY 20 the predator waits 400 steps before
		// looking for prey again.
		if ((--satiety) > 0)
		{
			return;
		}
		if (target == null)
		{
			Prey[] preys = Map.preys;
			if (preys != null)
			{
				foreach(Prey prey in preys)
				{
					if (isNear(prey.position))
					{
						clearPath();
						setTarget(prey);
						break;
					}
				}
			}
		}
		else
		{
			if (!isNear(target.position))
				setTarget(null);
		}
	}
	
	protected override void updateMovement()
	{
		if (target != null)
		{
			if ((target.position - jaw.position).sqrMagnitude < target.bound)
			{
				Prey prey = target as Prey;
				if (prey != null)
				{
					prey.hit(this);
				}
				else
				{
					Player player = target as Player;
					if (player != null)
					{
						SoundManager.playOnce(SoundManager.Clip.Bite);
						player.hit(50);
					}
				}
				attack();
			}
			// Hit or miss, reaching the point ends the hunt and restarts the satiety wait.
			satiety = SATIETY;
			setTarget(null);
		}
		else
		{
			moveToNextPoint();
		}
	}
	
	public override bool hit(AObject offender)
	{
		if (isVisible)
		{
			bleed();
		}
		// Lives go from 3 to 2, then to 1 (injured), then to 0, which disables the fish, plays
		// agony and after TIME plays death.
		if ((--lives) > 0)
		{
			SoundManager.playOnce(SoundManager.Clip.Scary);
			clearPath();
			setTarget(offender);
			return false;
		}
		else
		{
			enabled = false;
			agony();
			Invoke("death", TIME);
			return true;
		}
	}
	
	private void setTarget(AObject arg)
	{
		target = arg;
		if (target != null)
		{
			rallyPoint.position = target.position;
			rallyPoint.parent = target.gameObject.transform;
		}
		else
		{
			// Placing the unparented point on the fish makes it near at once, so the next step
			// falls back to path following.
			rallyPoint.parent = null;
			rallyPoint.position = position;
		}
	}
	
	private void attack()
	{
		anim.wrapMode = WrapMode.Once;
		anim.Play(AttackClip);
		Invoke("swim", anim[AttackClip].length);
	}
	
	private void death()
	{
		anim.wrapMode = WrapMode.Once;
		anim.Play(DeathClip);
		die(3.0f);
	}
}
