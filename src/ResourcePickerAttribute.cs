/*
 * Empty marker attribute for serialized fields; it carries no data or logic itself.
 */
using UnityEngine;

public class ResourcePickerAttribute : PropertyAttribute {
}
