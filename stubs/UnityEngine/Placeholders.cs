// Stand-in for the Unity engine (not rebuilt): what the deserialisation of a prefab asset gives its scripts, the asset itself being missing.
// Each serialized field (public or [SerializeField], of a type Unity serializes) that the script leaves empty gets: an empty array or list,
// an empty string, a created [Serializable] class, and for an object reference a blank placeholder: a child object named after the field
// carrying the field's component type (the view's child of that name where it lists one), or a blank asset (texture, clip, material, atlas, font).
// A placeholder child is hidden from Find by path, which finds only what a view lists. A scene object a prefab cannot hold (a singleton) stays null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Placeholders
	{
		// Placeholder children nest at most this deep below the object the view lists; Unity's own limit for nested serializable classes is 7.
		private const int MaxDepth = 3;
		private const int MaxClassDepth = 7;

		// NGUI's atlas and font are assets that widgets point at, not objects of the prefab.
		private static readonly Type[] assetComponents = { typeof(UIAtlas), typeof(UIFont) };

		// The reference fields a view says the asset leaves empty ("= None"): no placeholder for them.
		internal static readonly List<KeyValuePair<object, string>> LeftEmpty = new List<KeyValuePair<object, string>>();

		// Fills the scripts of the prefab and of the objects its view lists.
		internal static void Fill(GameObject go)
		{
			Placeholders.Fill(go, 0);
			Placeholders.LeftEmpty.Clear();
		}

		// Fills a data asset (ScriptableObject) as its asset file would: its asset references get blank assets.
		internal static void Fill(ScriptableObject asset)
		{
			Placeholders.FillFields(asset, asset.GetType(), null, Placeholders.MaxDepth, 0);
		}

		private static void Fill(GameObject go, int depth)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && c.GetType().Namespace != "UnityEngine")
				{
					Placeholders.FillFields(c, c.GetType(), (MonoBehaviour)c, depth, 0);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (!child.gameObject.isPlaceholder)
				{
					Placeholders.Fill(child.gameObject, depth);
				}
			}
		}

		private static void FillFields(object target, Type type, MonoBehaviour owner, int depth, int classDepth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Cloner.IsSerialized(f))
					{
						continue;
					}
					object value = f.GetValue(target);
					if (value == null && !Placeholders.LeftEmpty.Exists(e => ReferenceEquals(e.Key, target) && e.Value == f.Name))
					{
						f.SetValue(target, Placeholders.Create(f.FieldType, f.Name, owner, depth, classDepth));
					}
					else if (classDepth < Placeholders.MaxClassDepth)
					{
						// The classes the code or the view created, and those in a list the view filled.
						foreach (object item in Placeholders.IsClass(f.FieldType) ? new[] { value } : value as IList ?? new object[0])
						{
							if (item != null && Placeholders.IsClass(item.GetType()))
							{
								Placeholders.FillFields(item, item.GetType(), owner, depth, classDepth + 1);
							}
						}
					}
				}
			}
		}

		private static object Create(Type type, string name, MonoBehaviour owner, int depth, int classDepth)
		{
			if (type == typeof(string))
			{
				return string.Empty;
			}
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (type.IsGenericType)
			{
				return Activator.CreateInstance(type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return Placeholders.CreateReference(type, name, owner, depth);
			}
			if (classDepth >= Placeholders.MaxClassDepth)
			{
				return null;
			}
			object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			Placeholders.FillFields(instance, type, owner, depth, classDepth + 1);
			return instance;
		}

		private static Object CreateReference(Type type, string name, MonoBehaviour owner, int depth)
		{
			if (type.IsAbstract || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || Placeholders.IsSingleton(type)
				|| (owner == null && Array.IndexOf(Placeholders.assetComponents, type) < 0 && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))))
			{
				return null;
			}
			if (Array.IndexOf(Placeholders.assetComponents, type) >= 0)
			{
				GameObject asset = new GameObject(name);
				asset.inScene = false;
				return asset.AddComponent(type);
			}
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				Object blank = Resources.CreatePlaceholder(type);
				blank.name = name;
				return blank;
			}
			// A script that points at a script of its own type, or of one of the objects it sits in, points at that one, as an asset does.
			for (Transform t = owner.transform; t != null && type != typeof(GameObject) && type != typeof(Transform); t = t.parent)
			{
				Component above = t.GetComponent(type);
				if (above != null)
				{
					return above;
				}
			}
			Transform child = null;
			foreach (Transform c in owner.transform.children)
			{
				if (!c.gameObject.isPlaceholder && string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase))
				{
					child = c;
				}
			}
			if (child == null)
			{
				if (depth >= Placeholders.MaxDepth)
				{
					return null;
				}
				child = new GameObject(name) { isPlaceholder = true }.transform;
				child.AttachQuietly(owner.transform);
			}
			if (type == typeof(GameObject))
			{
				return child.gameObject;
			}
			Component component = child.GetComponent(type);
			if (component == null)
			{
				component = child.gameObject.AddComponent(type);
				if (child.gameObject.isPlaceholder)
				{
					Placeholders.Fill(child.gameObject, depth + 1);
				}
			}
			return component;
		}

		// A [Serializable] class of the game's, which the script's field holds whether the code created it or not.
		private static bool IsClass(Type type)
		{
			return !type.IsValueType && type != typeof(string) && !type.IsArray && !type.IsGenericType && !typeof(Object).IsAssignableFrom(type);
		}

		private static bool IsSingleton(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SingletonMonoBehaviour<>))
				{
					return true;
				}
			}
			return false;
		}
	}
}
