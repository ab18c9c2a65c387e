/*
 * Each fixed step the fish steers toward a RallyPoint it owns. Once that point is reached, it
 * hands control to the subclass's updateMovement, which usually takes the next waypoint from a
 * path built by Map. Every twentieth step it calls updateBehaviour for decisions, and boost counts
 * down in seconds. Death raises onDied, frees rally points parented to it, and destroys the object
 * either at once or after a delay.
 */
using UnityEngine;
using System.Collections;

public class Fish : AObject
{
	/// <summary>
	/// Must equal the number of Type members, because Statistic sizes its per-type arrays by it and
	/// indexes them with the enum value.
	/// </summary>
	public static readonly int TYPES = 8;
	
	public Type type;
	public GameObject blood;
	public float ratio;
	
	private static readonly string AgonyClip = "Agony";
	private static readonly string SwimClip = "Swim";
	
	public enum Type
	{
		Grouper,
		RedSnapper,
		YellowFinTuna,
		Barracuda,
		BlueMarlin,
		JimboPerch,
		WhiteShark,
		MantaRay,
	}
	
	/// <summary>
	/// The three base types are always included, two more unless Game.isFree, and JimboPerch only
	/// when the bonus is activated.
	/// </summary>
	public static Type[] preys
	{
		get
		{
			ArrayList types = new ArrayList(new Type[]
			{
				Type.Grouper,
				Type.RedSnapper,
				Type.YellowFinTuna,
			});
			if (!Game.isFree)
			{
				types.AddRange(new Type[]
				{
					Type.Barracuda,
					Type.BlueMarlin,
				});
			}
			if (Game.bonus == Game.Bonus.Activated)
			{
				types.Add(Type.JimboPerch);
			}
			return (Type[])types.ToArray(typeof(Type));
		}
	}
	
	public static Type[] predators
	{
		get { return new Type[]{Type.WhiteShark,Type.MantaRay}; }
	}
	
	public static Type[] types
	{
		get
		{
			ArrayList types = new ArrayList(preys);
			types.AddRange(predators);
			return (Type[])types.ToArray(typeof(Type));
		}
	}
	
	/// <summary>
	/// Uniform scale times ratio: size 2 and ratio 1.5 give weight 3.
	/// </summary>
	public float weight
	{
		get { return size * ratio; }
	}
	
	public bool isVisible
	{
		get { return fishRenderer.isVisible; }
	}
	
	public float size
	{
		get { return goTransform.localScale.x; }
		set { goTransform.localScale = Vector3.one * value; }
	}
	
	public bool render
	{
		// Before Start has cached fishRenderer, falls back to looking up the first
		// SkinnedMeshRenderer in the children.
		set
		{
			if (fishRenderer != null)
			{
				fishRenderer.enabled = value;
			}
			else
			{
				getSkinnedMeshRenderer.enabled = value;
			}
		}
	}
	
	public override float bound
	{
		get { return fishBound; }
	}
	
	protected SkinnedMeshRenderer getSkinnedMeshRenderer
	{
		get
		{
			Component[] components = gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
			return components[0] as SkinnedMeshRenderer;
		}
	}
	
	protected Animation anim
	{
		get
		{
			Component[] components = gameObject.GetComponentsInChildren(typeof(Animation));
			return components[0] as Animation;
		}
	}
	
	public delegate void Died(Fish fish);
	public event Died onDied;
	
	protected virtual bool isBoost
	{
		get { return boost > 0.0f; }
	}
	
	protected virtual float speed
	{
		get { return 1.0f; }
	}
	
	protected virtual float angle
	{
		get { return 0.05f; }
	}
	
	protected static int DELAY = 5;
	protected static int BEHAVIOR_DELAY = 20;
	protected static float TIME = 1.5f;
	
	protected float boost = 0.0f;
	protected float vision = 20000.0f;
	
	protected SkinnedMeshRenderer fishRenderer;
	protected RallyPoint rallyPoint;
	protected ArrayList path;
	protected float fishBound;
	
	protected override void onAwake()
	{
		path = new ArrayList();
		rallyPoint = RallyPoint.create(goTransform);
	}
	
	private void Start()
	{
		fishRenderer = getSkinnedMeshRenderer;
		// Stored squared, because callers compare it against squared distances such as (target -
		// jaw).sqrMagnitude.
		fishBound = fishRenderer.bounds.extents.y * fishRenderer.bounds.extents.y;
		init();
	}
	
	private int tick = 0;
	
	private void FixedUpdate()
	{
		tick++;
		if (rallyPoint.isNear)
		{
			updateMovement();
		}
		else if (isVisible)
		{
			// Pointing the rally point at the fish and then turning it half round gives the
			// heading from the fish to the point.
			if (tick % DELAY == 0)
			{
				rallyPoint.lookAt(position);
				rallyPoint.inverse();
			}
			rotation = Quaternion.Lerp(rotation, rallyPoint.rotation, angle);
			position += forward*speed;
		}
		else if (tick % DELAY == 0)
		{
			rallyPoint.lookAt(position);
			rallyPoint.inverse();
			// Off screen the fish updates only every DELAY ticks, with the turn and the step
			// scaled by DELAY to cover about the same ground: speed 1 moves 5 units once per 5
			// ticks.
			rotation = Quaternion.Lerp(rotation, rallyPoint.rotation, angle*DELAY);
			position += forward*speed*DELAY;
		}
		if (tick % BEHAVIOR_DELAY == 0)
		{
			updateBehaviour();
		}
		if (boost > 0.0f)
		{
			boost -= Time.deltaTime;
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		if (rallyPoint != null)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(position, rallyPoint.position);
		}
	}
	
	public void moveTo(Vector3 point)
	{
		Vector3[] points = Map.getPath(position, point);
		if (points != null)
		{
			path = new ArrayList(points);
			moveToNextPoint();
		}
	}
	
	public void destroy(float arg)
	{
		// Rally points of hunters parented to this fish are freed first so they survive its
		// destruction.
		removeRallyPoints();
		rallyPoint.destroy();
		// With a delay, removing this component stops movement at once, while the object stays
		// visible until arg seconds pass.
		if (arg > 0.0f)
		{
			Destroy(this);
			Destroy(gameObject, arg);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public virtual bool hit(AObject offender)
	{
		return false;
	}
	
	protected virtual void updateBehaviour()
	{
	}
	
	protected virtual void updateMovement()
	{
	}
	
	protected virtual void init()
	{
	}
	
	protected void moveToNextPoint()
	{
		if (path.Count > 0)
		{
			rallyPoint.position = (Vector3)path[0];
			path.RemoveAt(0);
		}
		else
		{
			// An empty path picks a random point and plans a new route, so the fish keeps roaming.
			moveTo(Map.randomPointOnMap(position));
		}
	}
	
	protected void clearPath()
	{
		path.Clear();
	}
	
	protected bool isNear(Vector3 point)
	{
		// vision is a squared distance: 20000 means about 141 units.
		return (point - position).sqrMagnitude < vision;
	}
	
	protected void die(float arg)
	{
		if (onDied != null)
		{
			onDied(this);
		}
		destroy(arg);
	}
	
	protected void die()
	{
		if (onDied != null)
		{
			onDied(this);
		}
		destroy(0.0f);
	}
	
	protected void removeRallyPoints()
	{
		Component[] points = gameObject.GetComponentsInChildren(typeof(RallyPoint));
		foreach(RallyPoint point in points)
		{
			point.parent = null;
			point.position = position;
		}
	}
	
	protected void agony()
	{
		anim.wrapMode = WrapMode.Once;
		anim.Play(AgonyClip);
	}
	
	protected void swim()
	{
		anim.wrapMode = WrapMode.Loop;
		anim.Play(SwimClip);
	}
	
	protected void bleed()
	{
		if (blood != null)
		{
			Instantiate(blood, position, rotation);
		}
	}
}
