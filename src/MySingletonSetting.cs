/*
 * Attributes hold flags and a name set on classes. The singleton setters read SignletonSetting
 * through reflection to decide persistence.
 */
using System;

/// <summary>
/// With Inherited true, a subclass of a marked class also reports its setting.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
public class SignletonSetting : Attribute
{
	public readonly bool Persistent;

	public SignletonSetting()
	{
		Persistent = false;
	}

	public SignletonSetting(bool isPersistent)
	{
		Persistent = isPersistent;
	}
}

[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class PrefabInfo : Attribute
{
	public readonly string Name;
	public readonly bool Persistent;

	public PrefabInfo(string name, bool persistent)
	{
		Name = name;
		Persistent = persistent;
	}

	public PrefabInfo(string name)
	{
		Name = name;
		Persistent = false;
	}
}
