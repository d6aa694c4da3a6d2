/*
 * Empty marker attribute that MailSystem places on its serialized list of mail objects.
 */
using UnityEngine;

public class IMailAttribute : PropertyAttribute {
}
