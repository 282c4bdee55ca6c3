/*
 * End-of-stage trigger. On the first valid contact it makes the player kinematic, hides the shadow
 * sprites and records the touch point. Update then pulls the player from that point to the goal
 * over FallingTime seconds, spinning it and shrinking its scale to zero. Finally it calls
 * controller.Goal and destroys the player.
 */
using UnityEngine;

public class Goal : Item {
	const float FallingTime = 2;
	float RotCycle = 4;
	GameObject player;
	float sinceFallBegin;
	Vector3 touchPoint;
	Vector3 beginScale;
	
	bool alreadyGoaled;

	void OnTriggerEnter(Collider coll)
	{
		if(!shouldEffect(coll) || alreadyGoaled) return;
		
		alreadyGoaled = true;
		player = coll.gameObject;
		player.rigidbody.constraints = RigidbodyConstraints.None;
		player.rigidbody.isKinematic = true;
		touchPoint = player.transform.position;
		beginScale = player.transform.localScale;
		controller.soundManager.Play("al3_se_goal");
		
		SpriteRenderer[] shadows = GameObject.FindWithTag("PlayerShadow").GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer shadow in shadows)
		{
			shadow.enabled = false;
		}
	}

	void Update()
	{
		if(player!=null)
		{
			if(sinceFallBegin<FallingTime)
				sinceFallBegin += Time.deltaTime;
			else
			{
				controller.Goal();
				Destroy(player);
				return;
			}
			float term = sinceFallBegin/FallingTime;
			// Linear blend: at term 0.5 (1 s in), the player is midway and has turned 4 × 0.5 ×
			// 360 = 720 degrees about z.
			Vector3 targetPos = transform.position*term + (1-term)*touchPoint;
			player.transform.position = targetPos;
			
			Vector3 rot = player.transform.localEulerAngles;
			rot.z = RotCycle*term*360f;
			player.transform.localEulerAngles = rot;
			
			float s = 1-term;

			player.transform.localScale = beginScale * s;
		}
	}
}
