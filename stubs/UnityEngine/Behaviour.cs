// Stand-in for UnityEngine.Behaviour (the Unity engine cannot be had here): a component that can be enabled
// and disabled; OnEnable/OnDisable follow the enabled flag while its GameObject is active.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool isEnabled = true;
		/// <summary>Awake has been sent (the object has been active once).</summary>
		internal bool awoken;
		/// <summary>Start has been sent (or is under way).</summary>
		internal bool started;
		/// <summary>OnEnable has been sent and OnDisable not since.</summary>
		internal bool enableSent;

		public bool enabled
		{
			get { return isEnabled; }
			set {
				if(isEnabled == value) {
					return;
				}
				isEnabled = value;
				if(destroyed || ReferenceEquals(gameObject, null) || !awoken || !gameObject.activeInHierarchy) {
					return;
				}
				if(value) {
					Player.sendEnable(this);
				} else {
					Player.sendDisable(this);
				}
			}
		}

		internal void setEnabledQuietly(bool value)
		{
			isEnabled = value;
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && !destroyed && gameObject.activeInHierarchy; }
		}
	}
}
