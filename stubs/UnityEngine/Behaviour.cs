// Stand-in for the Unity engine (not rebuilt): Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return this.isEnabled; }
			set
			{
				if (this.isEnabled == value)
				{
					return;
				}
				this.isEnabled = value;
				this.EnabledChanged();
			}
		}

		internal void SetEnabledQuietly(bool value)
		{
			this.isEnabled = value;
		}

		public bool isActiveAndEnabled
		{
			get { return this.isEnabled && this.owner != null && this.owner.activeInHierarchy; }
		}

		// MonoBehaviour sends OnEnable/OnDisable from here.
		internal virtual void EnabledChanged()
		{
		}
	}
}
