using UnityEngine;

public class ABTesting : MonoBehaviour
{
		
	public int ngroups = 1 ;
	public int[] repartitions = null ;
	private int group_ = 0 ;
	public string version = "";
	
	public int group
	{
		get{
			// Zero means "not yet loaded or assigned". A stored value is read once and then
			// reused.
			if(group_==0)
			{
				group_ = PlayerPrefs.GetInt("abtesting_group");
				if(group_==0)
				{
					int sum_ =0;
					foreach(int v in repartitions)
						sum_+=v ;
					
					// Weighted draw. With weights {1,3}, val falls in 0..3, so values 1..3 give
					// group 2 (odds 3 to 1). Groups count from 1: 0 is "not assigned".
					var val = UnityEngine.Random.Range(0,sum_);
					for(int i=0;i<ngroups;i++)
					{
						if(val<repartitions[i])
						{
							group_ = i + 1;
							break ;
						}
						val-=repartitions[i];
					}
					// Saved immediately so the player keeps the same group on later launches.
					PlayerPrefs.SetInt("abtesting_group",group_);
					PlayerPrefs.Save();
				}
			}
			return group_;
		}
	}
	
	void Awake()
	{
		PluginScript.Instance.track("ABTesting/group" + group + "/version" + version);
	}
	
}
