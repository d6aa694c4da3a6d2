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
	/// child of the field's type, named after the field; returns the script.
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
			}
		}
		return script;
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
