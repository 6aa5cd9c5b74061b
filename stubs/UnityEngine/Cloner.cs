// Stand-in for the Unity engine (not rebuilt): the copy Object.Instantiate makes, following Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject GameObjectOf(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null && o is Component)
			{
				go = ((Component)o).gameObject;
			}
			return go;
		}

		// A GameObject (or a component's GameObject) is copied with its children and components; references inside the copy point at the copies.
		internal static Object Clone(Object original, Transform parent, bool instantiateInWorldSpace, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = Cloner.GameObjectOf(original);
			if (source == null)
			{
				Object copy = original.CloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Cloner.CloneNode(source, null, map);
			root.name = source.name + "(Clone)";
			root.inScene = false;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform))
				{
					Cloner.CopyFields(from, pair.Value, from.GetType(), map, 0);
				}
			}
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			if (parent != null)
			{
				root.transform.SetParent(parent, instantiateInWorldSpace);
			}
			else
			{
				PlayerLoop.ChangeHierarchy(root, () => root.inScene = true);
			}
			root.inScene = true;
			return map[original];
		}

		private static GameObject CloneNode(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			map[source] = clone;
			clone.inScene = parent != null;
			clone.isPlaceholder = source.isPlaceholder;
			clone.SetActiveQuietly(source.activeSelf);
			clone.tag = source.tag;
			clone.layer = source.layer;
			Transform t = clone.transform;
			map[source.transform] = t;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null)
			{
				t.AttachQuietly(parent);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = GameObject.Construct(c.GetType(), clone);
				Behaviour behaviour = c as Behaviour;
				if (behaviour != null)
				{
					((Behaviour)copy).SetEnabledQuietly(behaviour.enabled);
				}
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				Cloner.CloneNode(child.gameObject, t, map);
			}
			return clone;
		}

		// Engine components keep all their state; scripts copy what Unity serializes: public or [SerializeField] fields of serializable types.
		private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(Cloner.DeclaredFields))
				{
					if (f.IsLiteral || (!engine && !Cloner.IsSerialized(f)))
					{
						continue;
					}
					f.SetValue(to, Cloner.CopyValue(f.GetValue(from), map, depth));
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Cloner.IsSerializable(f.FieldType);
		}

		private static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Cloner.IsSerializable(t.GetElementType());
			}
			if (t.IsGenericType)
			{
				return t.GetGenericTypeDefinition() == typeof(List<>) && Cloner.IsSerializable(t.GetGenericArguments()[0]);
			}
			if (t.IsValueType && t.Namespace == "UnityEngine")
			{
				return true;
			}
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly == typeof(Cloner).Assembly;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null value stays null in this stub, while Unity's serializer gives a serialized
			// field of a custom [Serializable] class type in the copy a new instance instead of
			// null.
			if (value == null)
			{
				return null;
			}
			Object o = value as Object;
			if (o != null)
			{
				Object copy;
				return map.TryGetValue(o, out copy) ? copy : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Array result = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					result.SetValue(Cloner.CopyValue(array.GetValue(i), map, depth), i);
				}
				return result;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList result = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					result.Add(Cloner.CopyValue(item, map, depth));
				}
				return result;
			}
			if (t.Assembly == typeof(Cloner).Assembly && t.Namespace != "UnityEngine" && t.IsDefined(typeof(SerializableAttribute), false) && depth < 7)
			{
				object result = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				Cloner.CopyFields(value, result, t, map, depth + 1);
				return result;
			}
			return value;
		}
	}
}
