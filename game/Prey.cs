/*
 * Each behaviour step, the prey runs at triple speed for five seconds to a safe place away from
 * the player or from the first predator in vision. Otherwise it follows Map paths.
 */
using UnityEngine;

public class Prey : Fish
{
	protected override bool isBoost
	{
		get { return boost > 0.0f; }
	}
	
	protected override float speed
	{
		get { return isBoost ? 3.0f : 1.0f; }
	}
	
	protected override float angle
	{
		get { return isBoost ? 0.15f : 0.05f; }
	}
	
	protected override void updateBehaviour()
	{
		if (isBoost)
		{
			return;
		}
		if (isNear(Player.current.position))
		{
			boost = 5.0f;
			moveTo(Map.getSafePlace(position, Player.current.position));
		}
		else
		{
			Predator[] predators = Map.predators;
			if(predators != null)
			{
				foreach(Predator predator in predators)
				{
					if (isNear(predator.position))
					{
						boost = 5.0f;
						moveTo(Map.getSafePlace(position, predator.position));
						break;
					}
				}
			}
		}
	}
	
	protected override void updateMovement()
	{
		moveToNextPoint();
	}
	
	public override bool hit(AObject offender)
	{
		if (isVisible)
		{
			bleed();
		}
		// A predator kills it at once; any other offender leaves it in agony for TIME seconds,
		// though onDied is raised immediately.
		Predator predator = offender as Predator;
		if (predator != null)
		{
			die();
		}
		else
		{
			enabled = false;
			agony();
			die(TIME);
		}
		return true;
	}
}
