using System;

/// <summary>
/// Marks a public field that MonkeyLibrary fills with the component of its type found on the named
/// object; "Self" names the component's own object.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class AutoAssign : Attribute
{
	public string m_ObjectToSearch;

	public AutoAssign(string objectToSearch = "Self")
	{
		m_ObjectToSearch = objectToSearch;
	}
}
