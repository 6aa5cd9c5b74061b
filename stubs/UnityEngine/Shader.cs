// Stand-in for the Unity engine (not rebuilt): Shader, known only by its name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// The same name always gives the same shader, as a project's shader asset would.
		public static Shader Find(string name)
		{
			Shader shader;
			if (!Shader.shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				Shader.shaders[name] = shader;
			}
			return shader;
		}
	}
}
