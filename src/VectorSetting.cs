/*
 * Serializable pair of a setting name and its Vector3 value, as public fields.
 */
using UnityEngine;
using System;
[Serializable]
public struct VectorSetting
{
	public string m_Name;
	public Vector3 m_Value;
}
