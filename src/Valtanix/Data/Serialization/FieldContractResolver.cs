/*
 * Tells Newtonsoft which members to serialize, following Unity's field rules, and sends
 * ICustomJsonSerialization types through CustomJsonConverter; Json.Serializer uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace Valtanix.Data.Serialization {
	/// <summary>
	/// Serializes what Unity serializes: public fields and [SerializeField] fields, not properties,
	/// not [NonSerialized], readonly or engine-internal fields.
	/// </summary>
	internal class FieldContractResolver : DefaultContractResolver {
		protected override List<MemberInfo> GetSerializableMembers (Type objectType) {
			var members = new List<MemberInfo> ();
			// Walks up the base classes, gathering the fields each one declares. It stops at the
			// first engine type derived from UnityEngine.Object, so the fields of ScriptableObject
			// itself are left out.
			for (Type type = objectType; type != null && type != typeof (object); type = type.BaseType) {
				if (type.Assembly == typeof (UnityEngine.Object).Assembly && typeof (UnityEngine.Object).IsAssignableFrom (type)) {
					break;
				}
				members.AddRange (type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined (typeof (SerializeField), true))));
			}
			return members;
		}

		protected override JsonProperty CreateProperty (MemberInfo member, MemberSerialization memberSerialization) {
			JsonProperty property = base.CreateProperty (member, memberSerialization);
			// Every gathered field, private or public, is both read and written.
			property.Readable = true;
			property.Writable = true;
			return property;
		}

		protected override JsonContract CreateContract (Type objectType) {
			JsonContract contract = base.CreateContract (objectType);
			// Abstract types are left out because the converter creates an instance of the
			// requested type.
			if (typeof (ICustomJsonSerialization).IsAssignableFrom (objectType) && !objectType.IsAbstract) {
				contract.Converter = new CustomJsonConverter ();
			}
			return contract;
		}
	}
}
