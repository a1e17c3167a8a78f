/*
 * Moves a Rigidbody character toward one current destination and picks looping animations from the
 * speed that results. The SetDistination overloads build a CutsceneCharacterNavPoint and store it
 * in currentDestination. Update decides from the flat distance whether to force running, keeps the
 * body hovering at step height and turns it toward the destination or its lookAt. FixedUpdate
 * pushes the body toward the point with a force. Start must run first, because it caches the
 * capsule, its height and the Animation that the per-frame methods use without checks.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Character/Cutscene Character")]

[Serializable]
	public class CutsceneCharacter : MonoBehaviour
	{
		
		public float walkSpeed;
		public float walkAnimSpeed;
		public float runSpeed;
		public float runAnimSpeed;
		public float stopSpeed;
		/// <summary>
		/// Clearance kept between the capsule's bottom and the ground. The downward hover ray
		/// reaches half the capsule height plus 0.01 plus this value.
		/// </summary>
		public float stepHeight;
		[CutsceneEventOverrideName("Cutscene Character")]
		public Transform startDestinationPoint;
		public Transform startDestinationLookAt;
		
		public float turnSpeed;
		[HideInInspector]
		public CutsceneCharacterNavPoint currentDestination;
		public string idleAnimationName;
		public string walkAnimationName;
		public string overrideWalkAnimName;
		
		public string runAnimationName;
		public string overrideRunAnimName;
		[HideInInspector]
		public CapsuleCollider capsule;
		[HideInInspector]
		public float height;
		[HideInInspector]
		public int currentNavPoint;
		[HideInInspector]
		public Animation anim;
		[HideInInspector]
		public bool grounded;
		[HideInInspector]
		public bool forceRunning;
		[HideInInspector]
		public bool disableAnimations;
		/// <summary>
		/// When set, Update switches to runSpeed whenever the flat distance to the destination is
		/// above runDistanceThreshold, whatever speed the destination asked for.
		/// </summary>
		public bool useRunDistanceThreshold = true;
		public float runDistanceThreshold = 10;
		
		public CutsceneCharacter ()
		{
			walkSpeed = 1;
overrideWalkAnimName = string.Empty;
walkAnimSpeed = 1;
runAnimSpeed = 1;
overrideRunAnimName = string.Empty;

			runSpeed = 3;
			useRunDistanceThreshold = true;
			runDistanceThreshold = 10;
			stopSpeed = 10;
			stepHeight = 0.25f;
			turnSpeed = 2;
			// LoopAnim looks these names up as states of the cached Animation, so they must match
			// its clips.
			idleAnimationName = "Idle";
			walkAnimationName = "Walk";
			runAnimationName = "Run";
		}
		
		[CutsceneEventExclude]
		public void Start ()
		{
        
			// Requires a CapsuleCollider on the same object. Without one, reading height here
			// fails.
			this.capsule = (CapsuleCollider)this.gameObject.GetComponent(typeof(CapsuleCollider));
			this.height = this.capsule.height;
			// Searched on this object and its children. LoopAnim uses it without a null check.
			this.anim = (Animation)this.GetComponentInChildren(typeof(Animation));
			this.currentDestination = null;
			
			// An inspector start point becomes the first destination. Speed 0 makes it fall back
			// to walkSpeed.
			if (this.startDestinationPoint)
            {
            this.SetDistination(this.startDestinationPoint, this.startDestinationLookAt, 0);
            }
        
    }
		
		public void SetDistination (Transform destTransform, float speed)
		{
            this.SetDistination(destTransform, null, speed);
        
    }
		
		/// <summary>
		/// Replaces any earlier destination instead of queuing it. Any speed of zero or below
		/// becomes walkSpeed, so SetDistination(t, 0) with walkSpeed 1 moves at 1 unless running is
		/// forced.
		/// </summary>
		public void SetDistination (Transform destTransform, Transform lookAt, float speed)
		{
			CutsceneCharacterNavPoint point = new CutsceneCharacterNavPoint();
			
			point.transform = destTransform;
			point.lookAt = lookAt;
			point.speed = speed;
			// Needed because the nav point constructor sets dontUse to true, which would make
			// UpdateNav and UpdateLooking ignore the point.
			point.dontUse = false;
			
			if (speed <= 0)
            point.speed = this.walkSpeed;
            
			this.currentDestination = point;
		}
		
		public void SetDistination (Vector3 destVector, float speed)
		{
            this.SetDistination(destVector, null, speed);
        
    }
		
		/// <summary>
		/// With transform left null, GetPosition returns this fixed vector, so the target does not
		/// move.
		/// </summary>
		public void SetDistination (Vector3 destVector, Transform lookAt, float speed)
		{
			CutsceneCharacterNavPoint point = new CutsceneCharacterNavPoint();
			point.position = destVector;
			point.lookAt = lookAt;
			point.speed = speed;
			point.dontUse = false;
			
			if (speed <= 0)
            point.speed = this.walkSpeed;
            
			this.currentDestination = point;
		}

		public void ClearDestination ()
		{
			this.currentDestination = null;
		}

		[CutsceneEventExclude]
		public float GetDestinationDistance ()
		{
			float dist;
			
			if (this.currentDestination == null)
            {
            dist = 0;
            }
            else
            {
            Vector3 pos1 = this.transform.position;
            Vector3 pos2 = this.currentDestination.GetPosition();
            dist = Vector2.Distance(new Vector2(pos1.x, pos1.z), new Vector2(pos2.x, pos2.z));
            }
			
			return dist;
		}
		
		[CutsceneEventExclude]
		public void Update ()
		{
			
			// Recomputed each frame, so it stays true only while the distance check below passes.
			this.forceRunning = false;
			
			if (this.useRunDistanceThreshold)
            {
            this.forceRunning = false;
            
            if (this.currentDestination != null)
                {
                // With threshold 10, a target 12 units away forces runSpeed until the character
                // comes within 10.
                if (this.GetDestinationDistance() > this.runDistanceThreshold)
                {
                this.forceRunning = true;
                }
                
            }
            }
			
			this.UpdateHover();
			this.UpdateLooking();
		}
		
		[CutsceneEventExclude]
		public void FixedUpdate ()
		{
			// The push is applied here so that it follows the physics step.
			this.UpdateNav();
		}
		
		[CutsceneEventExclude]
		public void UpdateHover ()
		{
			
			RaycastHit hit = default(RaycastHit);
			
			// With height 2 and stepHeight 0.25, the ray reaches 1.26 below the pivot.
			if (Physics.Raycast(base.transform.position, new Vector3(0, - 1, 0), out hit, ((this.height * 0.5f) + 0.01f) + this.stepHeight))
			{
				
				// Snaps to the hit and then lifts by half height plus stepHeight, so ground at y 0
				// puts the pivot at 1.25.
				base.transform.position = hit.point;
				
				float y = base.transform.position.y + ((this.height * 0.5f) + this.stepHeight);
				Vector3 pos = base.transform.position;
				pos.y = y;
				base.transform.position = pos;
				
				Vector3 velocity = this.GetComponent<Rigidbody>().velocity;
				float y2 = 0;
				
				// Vertical velocity is cleared so the body carries no downward speed into the next
				// step.
				velocity.y = y2;
				this.GetComponent<Rigidbody>().velocity = velocity;
				
				this.grounded = true;
			}
			else
			{
				this.grounded = false;
			}
			
			if (this.grounded)
            {
            
            Vector3 v = this.GetComponent<Rigidbody>().velocity;
            // Each frame moves x and z toward 0 by the fraction deltaTime*stopSpeed. With
            // stopSpeed 10 and 0.02 s, that removes 20%. Mathf.Lerp clamps the fraction at 1.
            float x = Mathf.Lerp(v.x, 0, Time.deltaTime * this.stopSpeed);
            Vector3 v2 = this.GetComponent<Rigidbody>().velocity;
            v2.x = x;
            this.GetComponent<Rigidbody>().velocity = v2;
            Vector3 v4 = this.GetComponent<Rigidbody>().velocity;
            float z = Mathf.Lerp(v4.z, 0, Time.deltaTime * this.stopSpeed);
            Vector3 v5 = this.GetComponent<Rigidbody>().velocity;
            v5.z = z;
            this.GetComponent<Rigidbody>().velocity = v5;
            }
			
			// Flat speed sets the playback rate. At speed 3, with runSpeed 3 and runAnimSpeed 1,
			// the run clip plays at 1. The thresholds below use the full velocity.
			var v7 = Vector3.Scale(this.GetComponent<Rigidbody>().velocity, new Vector3(1, 0, 1));
			float movingSpeed = v7.magnitude;
			
			string animName	= null;
			
			
			if (this.GetComponent<Rigidbody>().velocity.magnitude >= 2.0f) {
				animName = this.runAnimationName;
				
				
				// A non-empty override name replaces the default run clip.
				if (this.overrideRunAnimName != string.Empty)
					animName = this.overrideRunAnimName;
				
				LoopAnim(animName, movingSpeed / this.runSpeed * this.runAnimSpeed);
			}
			else
			if (this.GetComponent<Rigidbody>().velocity.magnitude >= 0.25f) {
				animName = this.walkAnimationName;
			
				// A non-empty override name replaces the default walk clip.
				if (this.overrideWalkAnimName != string.Empty)
					animName = this.overrideWalkAnimName;
					
				LoopAnim(animName, movingSpeed / this.walkSpeed * this.walkAnimSpeed);
			}
			else
			{
				LoopAnim(this.idleAnimationName, 1f);
			}
		}
		
		[CutsceneEventExclude]
		public void UpdateLooking ()
		{
            // Aims at lookAt if it is set, otherwise at the destination. The direction is
            // flattened to XZ so that only yaw changes.
            if ((this.currentDestination != null) && (!this.currentDestination.dontUse))
			{
				
				Vector3 to = (this.currentDestination.GetPosition());
				
				if (this.currentDestination.lookAt) {
					to = (this.currentDestination.lookAt.position);
				}
				
				Vector3 from = this.transform.position;
				Vector3 dirVec = (to - from).normalized;
		
				var v2 = new Vector3(dirVec.x, 0, dirVec.z);
				Vector3 heading = v2.normalized;
				
				
				// Skipped when the target sits straight above, straight below or on the pivot,
				// where the flattened direction is zero.
				if (heading.magnitude != 0 && dirVec.magnitude != 0) {
				
					float instance = (this.turnSpeed * this.currentDestination.turnSpeedScaler) * Time.deltaTime;
					// The turn fraction is scaled from 0.5 when aligned to 1 when opposite. With
					// turnSpeed 2, dt 0.02 and a 90 degree gap, it is 0.04 * 0.75 = 0.03.
					instance *= Vector3.Angle(this.transform.forward, heading) / 180f * 0.5f + 0.5f;
					this.transform.forward = Vector3.Slerp(this.transform.forward, heading, instance);
				}
				
            }
		}
		
		[CutsceneEventExclude]
		public void UpdateNav ()
		{
			
			if ((this.currentDestination != null) && (!this.currentDestination.dontUse))
			{
				
				Vector3 from = this.transform.position;
				Vector3 to = (this.currentDestination.GetPosition());
				
				// Within 0.2 flat units no force is added. The destination stays set, so turning
				// still continues.
				if (GetDestinationDistance() >= 0.2f)
				{
					
					Vector3 dirVec = (to - from).normalized;
					
					if (this.currentDestination.instantMove) {
						// Teleports to the point, height included, and skips the force.
						this.transform.position = this.currentDestination.GetPosition();
						return;
					}
					
					if (this.grounded)
					{
						
						float speed = this.currentDestination.speed;
						
						if (this.forceRunning)
						{
							speed = this.runSpeed;
						}
						
						// The direction is a normalized 3D vector, so a target above or below
						// tilts the push. The force is speed times 5.
						this.GetComponent<Rigidbody>().AddForce((dirVec * speed) * 5);
						
					}
				}
				
			}
		}
		
		/// <summary>
		/// Passing false makes LoopAnim leave the Animation untouched.
		/// </summary>
		public void SetAnimationEnabledState (bool state)
		{
			this.disableAnimations = !state;
		}
		
		public void LoopAnim (string s, float speed)
		{
            if (!this.disableAnimations)
            {
            // Speed and loop mode are reapplied on every call, so the playback rate follows
            // movement each frame.
            this.anim[s].speed = speed;
            this.anim[s].wrapMode = WrapMode.Loop;
            
            if (this.anim.isPlaying)
                {
                // Cross-fades only when nothing is playing or the recorded clip differs. The line
                // after the fade records the new clip for this check.
                if (this.anim.clip.name == s)
                {
                return ;
                }
                
            }
            
            this.anim.CrossFade(s);
            this.anim.clip = this.anim[s].clip;
            }
        
    }
		
		[CutsceneEventExclude]
		public void OnDrawGizmos ()
		{
            // Runs only in play mode, because the capsule and destination are set up in Start.
            if (!Application.isPlaying)
			{	
				return;
			}
        
        CapsuleCollider cc = (CapsuleCollider)this.gameObject.GetComponent(typeof(CapsuleCollider));
        
        if (cc)
            {
            // Shows the ground probe: half the capsule height plus stepHeight below the pivot.
            Gizmos.DrawLine(base.transform.position, base.transform.position + new Vector3(0, - 1, 0) * (this.capsule.height * 0.5f) + new Vector3(0, - this.stepHeight, 0));
            }
        
        if (this.currentDestination != null)
            {
            if (this.currentDestination.dontUse)
            {
            return;
            }
        
            Gizmos.DrawLine(this.transform.position, this.currentDestination.GetPosition());
            
            if (this.currentDestination.lookAt)
                {
                Gizmos.DrawLine(this.transform.position, this.currentDestination.lookAt.position);
                }
            }
        
    }

}
