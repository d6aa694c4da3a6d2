// Stand-in for Unity's Instantiate: a deep copy of a GameObject tree, each component re-created by type with its serialized fields copied and references into the copied tree pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Hosting
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				CopyFields(so, copy, new Dictionary<object, object>(), false);
				copy.name = so.name + "(Clone)";
				return copy;
			}
			var sourceGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = null;
			Engine.Load(() =>
			{
				clone = CopyTree(sourceGo, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map, true);
				clone.name = sourceGo.name + "(Clone)";
				if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
				return clone;
			});
			return original is GameObject ? (Object)clone : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, source.transform is RectTransform);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfFlag = source.activeSelfFlag;
			go.transform.CopyFrom(source.transform);
			map[source.transform] = go.transform;
			foreach (var c in source.components)
			{
				if (c is Transform || !Object.IsAlive(c)) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
				map[c] = copy;
			}
			foreach (var child in source.transform.children)
			{
				var childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform) };

		static void CopyFields(object source, object target, Dictionary<object, object> map, bool serializedOnly)
		{
			for (var t = source.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || (!engineType && serializedOnly && !IsSerialized(f))) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map));
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			var type = value.GetType();
			// Structs come back as they are, so a struct's references to objects in the copied
			// tree still point at the originals. Unity re-points references inside serialized
			// structs at the copies.
			if (type.IsValueType) return value;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			// Dictionaries are copied entry by entry here. Unity does not serialize them, so a
			// Unity clone keeps only what the field's initializer or constructor gives.
			if (value is IDictionary dict)
			{
				var copy = (IDictionary)Activator.CreateInstance(type, true);
				foreach (DictionaryEntry e in dict) copy[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return copy;
			}
			if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				var copy = Activator.CreateInstance(type, true);
				// Recording the copy in the map makes two fields that share one plain object share
				// its copy too. Unity serializes such objects by value, so each field gets a copy
				// of its own.
				map[value] = copy;
				CopyFields(value, copy, map, false);
				return copy;
			}
			// Objects of any other class are shared between original and copy here. Unity does not
			// serialize them, so the clone keeps its initializer's value instead.
			return value;
		}
	}
}
