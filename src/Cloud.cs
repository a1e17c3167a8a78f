using System;
using UnityEngine;

namespace Cloud
{
	/// <summary>
	/// A record of saved data kept in the cloud. After a change registered through
	/// register_onchange, the record (length() bytes, written by fill) is saved once, at the end
	/// of the frame, through PluginScript.saveDataForCloud; data that arrives through
	/// PluginScript.CloudData goes to sync.
	/// </summary>
	public abstract class DataBehaviour : MonoBehaviour
	{
		public abstract int length();
		public abstract void fill(byte[] data, int start);
		public abstract void sync(byte[] data, int start, int size, DataVersion exVersion);
		public abstract void register_onchange(Action onchange);

		private bool changed;
		private PluginScript plugin;

		protected virtual void Start()
		{
			register_onchange(onchange);
			plugin = PluginScript.Instance;
			if (plugin != null)
				plugin.CloudData += onData;
		}

		protected virtual void OnDestroy()
		{
			if (plugin != null)
				plugin.CloudData -= onData;
		}

		void onchange()
		{
			changed = true;
		}

		protected virtual void LateUpdate()
		{
			if (!changed)
				return;
			changed = false;
			var data = new byte[length()];
			fill(data, 0);
			if (PluginScript.Instance != null)
				PluginScript.Instance.saveDataForCloud(data);
		}

		void onData(byte[] data)
		{
			sync(data, 0, data.Length, new DataVersion());
		}
	}

	/// <summary>
	/// The version of a record that incoming cloud data replaces.
	/// </summary>
	public class DataVersion
	{
	}
}
