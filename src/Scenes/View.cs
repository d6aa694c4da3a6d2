using System.Reflection;
using UnityEngine;
using Valtanix.UI;

/// <summary>
/// Helpers of the view builders: what the editor does when an object is added to a scene or a
/// prefab.
/// </summary>
public static class View
{
	/// <summary>
	/// A new child object carrying the component.
	/// </summary>
	public static T Add<T>(Transform parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Gives each empty serialized reference of the script (a component or a GameObject) a blank
	/// child of the field's type, named after the field, and each empty serialized list, array or
	/// plain serializable class a blank value, as the editor does; returns the script.
	/// </summary>
	public static T Fill<T>(T script) where T : Component
	{
		for (var type = script.GetType(); type != null && type.Assembly == typeof(View).Assembly; type = type.BaseType)
		{
			foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || field.IsNotSerialized || field.GetValue(script) as Object != null)
				{
					continue;
				}
				if (field.FieldType == typeof(GameObject))
				{
					var go = new GameObject(field.Name);
					go.transform.SetParent(script.transform, false);
					field.SetValue(script, go);
				}
				else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
				{
					var child = new GameObject(field.Name);
					child.transform.SetParent(script.transform, false);
					field.SetValue(script, child.AddComponent(field.FieldType));
				}
				else if (field.GetValue(script) == null)
				{
					field.SetValue(script, Blank(field.FieldType, 3));
				}
			}
		}
		return script;
	}

	/// <summary>
	/// The editor's blank value of a serialized list, array or plain serializable class (whose own
	/// such fields get blank values too), or null for a type the editor does not serialize.
	/// </summary>
	static object Blank(System.Type type, int depth)
	{
		if (depth == 0 || type == typeof(string))
		{
			return type == typeof(string) ? string.Empty : null;
		}
		if (type.IsArray)
		{
			return System.Array.CreateInstance(type.GetElementType(), 0);
		}
		bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>);
		if (!list && (!type.IsClass || type.IsAbstract || !type.IsSerializable || typeof(Object).IsAssignableFrom(type)
			|| (type.Assembly != typeof(View).Assembly && type.Assembly != typeof(Object).Assembly) || type.GetConstructor(System.Type.EmptyTypes) == null))
		{
			return null;
		}
		var value = System.Activator.CreateInstance(type);
		for (var t = type; !list && t != null && t != typeof(object); t = t.BaseType)
		{
			foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsNotSerialized && !field.FieldType.IsValueType && field.GetValue(value) == null && !typeof(Object).IsAssignableFrom(field.FieldType))
				{
					field.SetValue(value, Blank(field.FieldType, depth - 1));
				}
			}
		}
		return value;
	}

	/// <summary>
	/// A new window object with its key, hidden unless shown is set.
	/// </summary>
	public static T Window<T>(Transform parent, string key, bool shown = false) where T : Window
	{
		var window = Add<T>(parent, key);
		window.SetKeyInternal(key);
		window.gameObject.SetActive(shown);
		return window;
	}

	/// <summary>
	/// A label showing the text of a locale key.
	/// </summary>
	public static Label Label(Transform parent, string name, string localeKey = null)
	{
		var label = Add<Label>(parent, name);
		if (localeKey != null)
		{
			label.SetText(localeKey);
		}
		return label;
	}

	/// <summary>
	/// A button with a label child, whose click calls the named method of the target.
	/// </summary>
	public static T Button<T>(Transform parent, string name, Object target = null, string method = null) where T : UnityEngine.UI.Button
	{
		var button = Add<T>(parent, name);
		Label(button.transform, "Label");
		if (target != null)
		{
			button.onClick.AddPersistentListener(target, method);
		}
		return button;
	}
}
