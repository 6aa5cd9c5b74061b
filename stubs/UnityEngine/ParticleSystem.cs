// Stand-in for the Unity engine (not rebuilt): ParticleSystem, which emits nothing but keeps its play state and the settings of the modules the game touches.
namespace UnityEngine
{
	public enum ParticleSystemAnimationType
	{
		WholeSheet,
		SingleRow
	}

	public class ParticleSystem : Component
	{
		// The module structs are views on these values, as Unity's are, so a setting made through a
		// copy of a module lands on the system.
		internal bool playOnAwake = true;

		internal bool sheetEnabled;

		internal bool sheetRandomRow = true;

		internal ParticleSystemAnimationType sheetAnimation;

		internal int sheetTilesX = 1;

		internal int sheetTilesY = 1;

		internal Mesh shapeMesh;

		internal float shapeMeshScale = 1f;

		private bool playing;

		public float time { get; set; }

		public float emissionRate { get; set; } = 10f;

		public Color startColor { get; set; } = Color.white;

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		public ShapeModule shape
		{
			get { return new ShapeModule(this); }
		}

		public TextureSheetAnimationModule textureSheetAnimation
		{
			get { return new TextureSheetAnimationModule(this); }
		}

		public void Play()
		{
			this.playing = true;
		}

		public void Stop()
		{
			this.playing = false;
		}

		// Removes the particles alive; there are none.
		public void Clear()
		{
		}

		public struct MainModule
		{
			private readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool playOnAwake
			{
				get { return this.system.playOnAwake; }
				set { this.system.playOnAwake = value; }
			}
		}

		public struct ShapeModule
		{
			private readonly ParticleSystem system;

			internal ShapeModule(ParticleSystem system)
			{
				this.system = system;
			}

			public Mesh mesh
			{
				get { return this.system.shapeMesh; }
			}

			public float meshScale
			{
				get { return this.system.shapeMeshScale; }
				set { this.system.shapeMeshScale = value; }
			}
		}

		public struct TextureSheetAnimationModule
		{
			private readonly ParticleSystem system;

			internal TextureSheetAnimationModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled
			{
				get { return this.system.sheetEnabled; }
				set { this.system.sheetEnabled = value; }
			}

			public bool useRandomRow
			{
				get { return this.system.sheetRandomRow; }
				set { this.system.sheetRandomRow = value; }
			}

			public ParticleSystemAnimationType animation
			{
				get { return this.system.sheetAnimation; }
				set { this.system.sheetAnimation = value; }
			}

			public int numTilesX
			{
				get { return this.system.sheetTilesX; }
				set { this.system.sheetTilesX = value; }
			}

			public int numTilesY
			{
				get { return this.system.sheetTilesY; }
				set { this.system.sheetTilesY = value; }
			}
		}
	}
}
