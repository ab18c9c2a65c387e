/*
 * A spinning pickup that is checked every tenth fixed step. Once the current player is within the
 * player's squared bound, it heals them, raises onUsed and destroys itself.
 */
using UnityEngine;

public class MedKit : AObject
{
	public delegate void Used(MedKit arg);
	public event Used onUsed;
	
	public float health = 30;
	
	private static int DELAY = 10;

	private Renderer medKitRenderer;
	private Player player;
	
	private bool isVisible
	{
		get { return medKitRenderer.isVisible; }
	}
	
	private bool isPlayerNear
	{
		get { return (player != null) ? (player.position - position).sqrMagnitude < player.bound :
				false; }
	}
	
	private void Start()
	{
		medKitRenderer = gameObject.renderer;
		player = Player.current;
	}
	
	private int tick = 0;
	
	private void FixedUpdate()
	{
		if (isVisible)
		{
			goTransform.Rotate(Vector3.up*30*Time.deltaTime);
		}
		// Post-increment means the first check happens on the very first step, then every DELAY
		// steps after that.
		if (tick++ % DELAY == 0)
		{
			if (isPlayerNear)
			{
				SoundManager.playOnce(SoundManager.Clip.Health);
				player.restore(health);
				destroy();
			}
		}
	}
	
	public void destroy()
	{
		if (onUsed != null)
		{
			onUsed(this);
		}
		Destroy(gameObject);
	}
}
