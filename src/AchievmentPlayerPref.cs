/*
 * Turns game preference values into achievement submissions for the game services plugin. Each
 * entry in the four serialized lists wraps one kind of preference field and reports its value as
 * an int. Start hooks each entry to its field's change event and, in play mode, pushes the current
 * values once. Each change queues a submission closure on the shared instance. LateUpdate runs
 * that queue at most every five seconds, once CollectionEventManager has reported a sync. On
 * Amazon builds nothing is hooked and the queue never runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[ExecuteInEditMode]
public class AchievmentPlayerPref : MonoBehaviour
{
	public bool debug = false ;
	
	private static AchievmentPlayerPref i;
	
	public GameObject defaultObservable;
	
	
	[Serializable]
	public class A : ObservableRoot
	{
		public ScriptFieldIntObservable preference ;
		public A() : base()
		{
		}
		public override int getval()
		{
			return preference.f.Get() ;
		}
	}
	[Serializable]
	public class B : ObservableRoot
	{
		public ScriptFieldPlayerPreferenceArrayInt preference ;
		public int index ;
		/// <summary>
		/// Only changes to the element at index are passed on; other elements of the same array are
		/// ignored.
		/// </summary>
		public void onchange(int index,int v)
		{
			if(this.index!=index) return ;
			onchange(v) ;
		}
		public override int getval()
		{
			return preference.f[index] ;
		}
	}
	[Serializable]
	public class C : ObservableRoot
	{
		public ScriptFieldPlayerPreferenceArray2DInt preference ;
		public int index1 ;
		public int index2 ;
		public void onchange(int index1,int index2,int v)
		{
			if(this.index1!=index1 ||this.index2!=index2) return ;
			onchange(v) ;
		}
		public override int getval()
		{
			return preference.f[index1,index2] ;
		}
	}
	[Serializable]
	public class D : ObservableRoot
	{
		public ScriptFieldPlayerPreferenceBool preference ;
		public override int getval()
		{
			return preference.f.val ? 1 : 0 ;
		}
		/// <summary>
		/// True maps to 1 and false to 0, so with the default maximum of 1 the achievement is
		/// reached when the flag is set.
		/// </summary>
		public void onchange(bool b)
		{
			onchange(b?1:0) ;
		}
	}
	
	public abstract class ObservableRoot
	{
		[achievment]
		public string achievment ;
	
		public bool incremental = false; 
		public int maximum = 1 ;
		public int step = 1 ;
		
		public bool debug = false ;
		
		public void autocomplete()
		{
			if(incremental && maximum == 0)
			{
				maximum = PluginScript.Instance.GetAchievment(this.achievment).maximum ;
			}
		}
		
		/// <summary>
		/// Integer division by step, so v=25 with step=10 gives 2. Non-incremental entries act only
		/// once val reaches maximum, while incremental ones act on every change. onComplete fires
		/// at most once because it is cleared after the call. The earlier pending closure is
		/// removed before the new one is queued, so only the latest value of each entry is sent.
		/// </summary>
		public void onchange(int v)
		{
			var val = v / step ;
			if(debug && AchievmentPlayerPref.shared.debug) Debug.Log(achievment + " nouvelle valeur : " + val);
			if(val>=maximum && !incremental)
			{
				if(debug && AchievmentPlayerPref.shared.debug) Debug.Log("SCHEDULE : Envoie de l'achievment non incrémental : " + achievment + " => " + val);
				if(onComplete!=null)
				{
					onComplete();
					onComplete = null ;
				}
					
				AchievmentPlayerPref.shared.unSchedule(exTask);	
				exTask = delegate(){
					if(debug && AchievmentPlayerPref.shared.debug) Debug.Log("Envoie de l'achievment non incrémental : " + achievment + " => " + val);
					PluginScript.Instance.submitAchievement(achievment) ;
				};
				AchievmentPlayerPref.shared.schedule(exTask);
			}
			else if(incremental )
			{
				if(val>=maximum && onComplete!=null)
				{
					onComplete();
					onComplete = null ;
				}
				if(debug && AchievmentPlayerPref.shared.debug) Debug.Log("on veut probablement envoyer un achievment : " + achievment + " => " + val);
				AchievmentPlayerPref.shared.unSchedule(exTask);
				// Sends only the gain over the synchronised step, capped at maximum. With maximum
				// 3, val 5 and a synced step of 1, v_ is 3 and incr is 2. The stored step then
				// becomes 3, so a later run sends nothing. Achievements missing from the synced
				// steps are skipped.
				exTask = delegate(){
					if( CollectionEventManager.achievments_step.ContainsKey(achievment))
					{	
						if(debug && AchievmentPlayerPref.shared.debug) Debug.Log("on teste un achievment : " + achievment + " => " + val + " (synchronised value : " + CollectionEventManager.achievments_step[achievment] + " max=" + maximum + ") ");
						var v_ = Math.Min(maximum,val);
						if(CollectionEventManager.achievments_step[achievment]<v_)
						{
							var incr = Math.Max(0 , v_ - CollectionEventManager.achievments_step[achievment] );
							if(debug && AchievmentPlayerPref.shared.debug) Debug.Log("on envoie un achievment : " + achievment + " => " + val + " (synchronised value : " + CollectionEventManager.achievments_step[achievment] + " max=" + maximum + ") ");
							PluginScript.Instance.submitAchievementIncrement(achievment , incr);
							CollectionEventManager.achievments_step[achievment] = Math.Min(maximum,val);
						}
					}
				};
				AchievmentPlayerPref.shared.schedule(exTask);
			}
		}
		
		public event Action onComplete ;
		
		private Action exTask;
		public abstract int getval();
	}
	
	
#region variables

	public List<A> observers = new List<A>();
	public List<B> observersArrayInt = new List<B>();
	public List<C> observersArray2DInt = new List<C>();
	public List<D> observersBool = new List<D>();
	
#endregion


#region public

	/// <summary>
	/// Searches the scene when no instance has registered in Awake yet, and may still return null.
	/// </summary>
	public static AchievmentPlayerPref shared
	{
		get{
			if(i == null)
			{
				i = FindObjectOfType<AchievmentPlayerPref>() ;
			}
			return i ;
		}
	}
	
	public IEnumerable<ObservableRoot> observables()
	{
		foreach(var a in observers)
			yield return a ;
		foreach(var a in observersArrayInt)
			yield return a ;
		foreach(var a in observersArray2DInt)
			yield return a ;
		foreach(var a in observersBool)
			yield return a ;
	}

#endregion

#region private
	
	/// <summary>
	/// In play mode a second instance removes itself so that shared has a single owner; an instance
	/// on a root object survives scene loads.
	/// </summary>
	void Awake()
	{
		if(Application.isPlaying)
		{
			if(i!=null && i!=this)
			{
				Destroy(this);
				Destroy(this.gameObject);
				return ;
			}
			if(!transform.parent)
				DontDestroyOnLoad(this);
			i=this ;
		}
	}
	
	bool synchronised = false ;
	
	void Start()
	{
		CollectionEventManager.onAchievmentsSync += onSync ;
		
		if(AndroidPlugin.Core.IsAmazon())
		{
			return ;
		}
		
		foreach(var a in observers)
		{
			if(a.preference.f==null)
			{
				Debug.Log("achievment " + a.achievment + " has a bad configuration");
				continue ;
			}
			a.preference.f.addObserver(a.onchange);
		}
		
		foreach(var a in observersArrayInt)
		{
			a.preference.f.onchange += a.onchange;
		}
		
		foreach(var a in observersArray2DInt)
		{
			a.preference.f.onchange += a.onchange;
		}
		
		foreach(var a in observersBool)
		{
			a.preference.f.onchange += a.onchange;
		}
		
		// Queues thresholds already reached before this session.
		if(Application.isPlaying)
		foreach(var a in observables())
		{
			a.onchange(a.getval());
		}
	}
	
	void onSync()
	{
		synchronised = true ;
	}

	/// <summary>
	/// Starts as an empty delegate, so it can be invoked without a null check even after being
	/// reset.
	/// </summary>
	private Action sg = delegate(){} ;
	
	private event Action toSchedule
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add{ sg += value;}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove{ sg -= value;}
	}
	
	void schedule(Action a)
	{
		sg += a ;
	}
	
	void unSchedule(Action a)
	{
		sg -= a ;
	}
	
	/// <summary>
	/// Searches A, B, C, D entries in that order and returns the first match, or null.
	/// </summary>
	public ObservableRoot getAchiev(string achiev)
	{
		foreach(var a in observables())
		{
			if(a.achievment == achiev)
			{
				return a ;
			}
		}
		return null ;	
	}
	
	
	bool signedin = false ;
	private float lastcheck = 0 ;
	/// <summary>
	/// Closures queued before the first sync wait until it arrives. Achievements are loaded once,
	/// on the first check that finds the player signed in.
	/// </summary>
	void LateUpdate()
	{
		if(Time.time-lastcheck<5)
		{
			return ;
		}
		lastcheck=Time.time;
		
		if(AndroidPlugin.Core.IsAmazon())
		{
			return ;
		}
		
		if(synchronised)
		{
			sg();
			sg = delegate(){} ;
		}
		
		var b = AndroidPlugin.GameServices.isSignedIn();
		if(b && !signedin)
		{
			signedin = b ;
			if(b) AndroidPlugin.GameServices.Achievements.load();
		}
	}
	
#endregion
}
