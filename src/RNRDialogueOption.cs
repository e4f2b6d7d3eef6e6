/*
 * Serializable type with no fields or members.
 */
using System;
using UnityEngine;
using EventsDelegatesAndEnums;

[Serializable]
public class RNRDialogueOption
{
}
